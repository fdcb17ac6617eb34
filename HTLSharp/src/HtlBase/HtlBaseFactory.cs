using System;
using System.Collections.Generic;

namespace HTLSharp.HtlBase
{
    public static class HtlBaseFactory
    {
        private static readonly object _padlock = new object();
        private static Dictionary<string, HtlBase> m_singletons
                                                        = new Dictionary<string, HtlBase>();

        /// <summary>
        /// The first registration for a name wins, and later calls with that name are ignored. A
        /// null name throws ArgumentNullException.
        /// </summary>
        public static void Register<TNew>(string name) where TNew : HtlBase, new()
        {
            if (m_singletons.ContainsKey(name) == false)
            {
                m_singletons.Add(name, new TNew());
            }
        }

        public static HtlBase CreateInstance(string name)
        {
            if (m_singletons.ContainsKey(name))
            {
                Console.WriteLine("Item found");
                // Each call returns a new shallow copy of the registered prototype, with the same
                // runtime type.
                HtlBase t =(HtlBase)m_singletons[name].Clone();
                return t;
            }

            return null;
        }

        public static T CreateInstance<T>(string name) where T: HtlBase, new()
        {
            if (m_singletons.ContainsKey(name))
            {
                Console.WriteLine("Item found");
                // As above, each call returns a new shallow copy of the registered prototype, so
                // changes made through it leave the prototype as it was. Throws
                // InvalidCastException if it is not a T.
                T t = (T)(m_singletons[name].Clone());
                return t;
            }

            return null;
        }
    }

}
