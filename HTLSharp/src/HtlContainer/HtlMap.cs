/*
 * Keeps key-value pairs in a Dictionary behind a spin lock, and can write them to an archive
 * element tree and read them back. Clear, the key lookups and the changing calls each create a
 * fresh random key, pass it to Lock and hand that same key to Unlock. Save walks the entries by
 * position and writes one IT_i child per entry, which holds an m_objKey child and an m_objValue
 * child. Load clears the map and rebuilds it through Insert, creating each value from the type
 * name stored beside it. Positions follow the dictionary's enumeration order, so they only hold
 * while the map is not changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HTLSharp.HtlGlobal;
using HTLSharp.HtlArchive;
using HTLSharp.HtlGUID;
using HTLSharp.HtlThread;

namespace HTLSharp.HtlContainer
{
    /// <summary>
    /// The new() constraint on K lets CreateKey build a key with new K() when Load needs an
    /// instance to fill.
    /// </summary>
    public class HtlMap<K, T>: HtlBase.HtlBase where K: new()
    {
        // private:
        private Dictionary<K, T> m_map = new Dictionary<K, T>();
        
        // native c++ class can share the same lock object
        // but C# not.
        // We need create a new lock object for each new object
        private HtlSpinLock m_lock = new HtlSpinLock();
        private HtlGUID128 m_password = new HtlGUID128();

        public HtlMap() 
        { 
            m_strType = "HtlMap";
            m_password = m_lock.GetPassword();
        }

        public int Size()
        {
            return m_map.Count;
        }

        public bool IsEmpty()
        {
            return m_map.Count <= 0;
        }

        public void Clear()
        {
            HtlGUID128 key = new HtlGUID128();
            key.CreateGUID();
            m_lock.Lock(ref key);
            m_map.Clear();
            m_lock.Unlock(ref key);
        }

        public T At(int i)
        {
            // ElementAt on a Dictionary enumerates from the start up to position i, so each call
            // costs O(i). An index outside 0..Size()-1 throws ArgumentOutOfRangeException.
            return m_map.ElementAt(i).Value;
        }

        public K AtKey(int i)
        {
            // Uses the same enumeration order as At, so At(i) and AtKey(i) refer to the same entry
            // as long as nothing changes between the two calls.
            return m_map.ElementAt(i).Key;
        }

        public T this[int index]
        {
            get
            {
                return m_map.ElementAt(index).Value;
            }
        }

        public bool ContainsKey(K key)
        {
            bool blnRet = false;
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            blnRet = m_map.ContainsKey(key);
            m_lock.Unlock(ref k);
            return blnRet;
        }

        public bool Find(K key, ref T varVal)
        {
            bool blnRet = false;
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            // TryGetValue sets varVal to default(T) when the key is absent, so the caller's
            // variable is overwritten whether or not the key is found.
            blnRet = m_map.TryGetValue(key, out varVal);
            m_lock.Unlock(ref k);
            return blnRet;
        }

        /// <summary>
        /// Returns true when the key was already present and its value was replaced, and false when
        /// a new entry was added. For example, on an empty map Insert(a, x) returns false, then
        /// Insert(a, y) returns true and leaves y under a.
        /// </summary>
        public bool Insert(K key, ref T varVal)
        {
            bool blnRet = false;
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
           blnRet = m_map.ContainsKey(key);
           if(!blnRet)
           {
               m_map.Add(key, varVal);
           }else{
               m_map[key] = varVal;
           }
            m_lock.Unlock(ref k);
            return blnRet;
        }

        /// <summary>
        /// Runs the same add-or-replace steps as Insert and gives the same return value.
        /// </summary>
        public bool Update(K key, ref T varVal)
        {
            bool blnRet = false;
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            blnRet = m_map.ContainsKey(key);
            if(!blnRet)
            {
                m_map.Add(key, varVal);
            }else{
                m_map[key] = varVal;
            }
            m_lock.Unlock(ref k);
            return blnRet;
        }

        public bool Remove(K key)
        {
            bool blnRet = false;
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            // Dictionary.Remove returns false for a key that is not present and leaves the map
            // unchanged.
            blnRet = m_map.Remove(key);
            m_lock.Unlock(ref k);
            return blnRet;
        }

        public override int Save(ref HtlArchive.HtlElement ptrCurrNode, ref string strMemVarName, bool blnWithSubObjects)
        {
            // Returns 0 for a null node before any attribute is written, 1 after every entry is
            // written, and -1 if an exception occurs.
            if (ptrCurrNode == null) return 0;

            string strDim = "1"; // by index 
            // set TAG info
            HtlArchive.HtlMemVarItem.SetAttribIntNumDim(ref ptrCurrNode, ref strDim);
            try
            {
                int i, n;
                string strIndex = String.Empty;
                string strItemName = String.Empty;

                i = 0;
                if (ptrCurrNode != null)
                {
                    n = Size();
                    // With three entries this writes IT_0, IT_1 and IT_2 in enumeration order. The
                    // number only orders the items; the key itself is stored inside each item.
                    for (i = 0; i < n; i++)
                    {
                        strIndex = Convert.ToString(i);
                        strItemName = "IT_";
                        strItemName += strIndex;
                        T obj = At(i);
                        K key = AtKey(i);
                        HtlArchive.HtlElement itemNode = ptrCurrNode.AddSubElement();
                        itemNode.m_strName = strItemName;
                        if (itemNode != null)
                        {
                            HtlArchive.HtlMemVar.SetMemVar(ref itemNode, "m_objKey", ref key, blnWithSubObjects);
                            HtlArchive.HtlMemVar.SetMemVar(ref itemNode, "m_objValue", ref obj, blnWithSubObjects);
                        }
                    }
                }
                return 1;
            }
            catch (Exception e)
            {
                return -1;
            }
        }

        private T0 CreateKey<T0>()  where T0 : new()
        {
            return new T0();
        }

        public override int Load(ref HtlArchive.HtlElement ptrCurrNode, ref string strMemVarName)
        {
            int intRet = 0;
            if (ptrCurrNode == null) return 0;

            int i, n;
            string strItemName, strItemType, strNodeName;
            HtlElement node = null;
            HtlAttribute attrib = null;

            try
            {
                strItemType = String.Empty;

                intRet = 1;

                this.Clear();

                n = ptrCurrNode.CountSubElements();
                for (i = 0; i < n; i++)
                {
                    node = ptrCurrNode.GetSubElement(i);
                    strNodeName = node.m_strName;
                    // Uses Contains rather than StartsWith, so any child whose name includes IT_
                    // anywhere is read as an entry. Children without IT_ in their name are
                    // skipped.
                    if (strNodeName.Contains("IT_"))
                    {
                        if (node != null)
                        {
                            HtlElement subNode = node.GetSubElement("m_objValue");

                            strItemName = node.m_strName; // i.e. IT_5
                            strItemType = String.Empty;
                            // The value's type name comes from the T attribute of m_objValue, or
                            // else from the text of its m_strType child. HtlBaseCreator uses that
                            // name to build the object that GetMemVar then fills.
                            attrib = subNode.GetAttribute("T");
                            if (attrib != null)
                            {
                                strItemType = attrib.Get_strValue();
                            }

                            if (strItemType.Length <= 0)
                            {
                                HtlElement typeNode = null;
                                string strTypeElement = "m_strType";
                                typeNode = subNode.GetSubElement(strTypeElement);

                                if (typeNode != null)
                                {
                                    strItemType = typeNode.Get_strValue();
                                }
                            }

                            T obj = HtlBaseCreator.Create<T>(strItemType);

                            // in C# the K must be an object ( must be inherited from HtlBase )
                            K key = default(K);
                            // A fresh key instance is made only when K derives from HtlBase, so
                            // GetMemVar has an object to fill. Any other key type starts from
                            // default(K).
                            if (typeof(K).IsSubclassOf(typeof(HTLSharp.HtlBase.HtlBase)))
                            {
                               key = CreateKey<K>(); 
                            }  

                            HtlArchive.HtlMemVar.GetMemVar(ref node, "m_objKey", ref key);
                            HtlArchive.HtlMemVar.GetMemVar(ref node, "m_objValue", ref obj);
                            // Insert replaces the value for an equal key, so if two archive items
                            // carry the same key, the later one wins.
                            this.Insert(key, ref obj);
                        }
                    }

                }

                return intRet;

            }
            catch (Exception e)
            {
                // Any exception returns -1. Because Clear has already run, the map keeps only the
                // entries inserted before the failure.
                return -1;
            }
        }
    }
}
