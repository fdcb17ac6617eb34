/*
 * Generic factory that keeps a static table of named prototypes for each closed T. When
 * CreateInstance finds a name in that table, it returns a freshly constructed T rather than the
 * stored object, and it returns null otherwise.
 */
using System;
using System.Collections.Generic;

namespace HTLSharp.HtlBase{
public class HtlFactory<T>  where T: HtlBase, new()
{
    private static readonly object _padlock = new object();
    private static Dictionary<string, HtlBase> m_singletons
                                                    = new Dictionary<string, HtlBase>();

    private void Register<TNew>(string name) where TNew : HtlBase, new()
    {
        // Dictionary.Add throws ArgumentException on a duplicate name.
        m_singletons.Add(name, new TNew());
    }

    private T CreateInstance(string name)
    {
        if (m_singletons.ContainsKey(name))
        {
            Console.WriteLine("Item found");
            // Throws InvalidCastException if the registered prototype is not a T.
            T t = (T)(m_singletons[name]);
            return (T)HtlBase.CreateInstance<T>();
        }

        return null;
    }
}

}

namespace HTLSharp.HtlArchive {
public class HtlAttribute: HtlNode {
/// <summary>
/// The parameterless constructor passes a null parent to HtlNode.
/// </summary>
public HtlAttribute() : base(null) {}
public HtlAttribute(HtlNode ptrParent) : base(ptrParent) {}
}

public class HtlComment: HtlNode {
public HtlComment() : base(null) {}
public HtlComment(HtlNode ptrParent) : base(ptrParent) {}
}

public class HtlDocument: HtlElement {
public HtlDocument() : base(null) {}
public HtlDocument(HtlNode ptrParent) : base(ptrParent) {}
}

public class HtlProcess: HtlElement {
public HtlProcess() : base(null) {}
public HtlProcess(HtlNode ptrParent) : base(ptrParent) {}
}
}
