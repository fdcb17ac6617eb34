/*
 * A growable list of T whose changes and sorts run under a spin lock, with archive save and load.
 * PushBack, PopBack, Erase, RemoveAt, Clear and every Sort overload lock with a freshly created
 * random key and unlock with that same key. The sorts unlock inside finally blocks, so a throwing
 * comparer still releases the lock. At, Size, Front and Back read the list directly. Save writes
 * the items in index order as IT_0, IT_1 and so on, and Load clears the list and appends the
 * children back in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HTLSharp.HtlGlobal;
using HTLSharp.HtlThread;
using HTLSharp.HtlArchive;
using HTLSharp.HtlGUID;

namespace HTLSharp.HtlContainer
{
    public class HtlVector<T>: HtlBase.HtlBase
    {
        // private:
        private HtlGUID128 m_password;
        private System.Collections.Generic.List<T> m_list = new System.Collections.Generic.List<T>();
        private HtlSpinLock m_lock = new HtlSpinLock();

        public HtlVector()
        {
            m_strType = "HtlVector";
            m_password = m_lock.GetPassword();
        }

        public T At(int index)
        {
            // For a List<T>, Enumerable.ElementAt uses the list indexer, so this is direct access.
            // An index outside 0..Size()-1 throws ArgumentOutOfRangeException.
            return m_list.ElementAt(index);
        }

        public int Size()
        {
            return m_list.Count;
        }

        public void PushBack(T obj)
        {
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            m_list.Add(obj);
            m_lock.Unlock(ref k);
        }

        public void PopBack()
        {
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            // An empty list is left as it is and does not throw.
            int len = m_list.Count;
            if (len > 0) m_list.RemoveAt(len - 1);
            m_lock.Unlock(ref k);
        }

        public void Erase(int index)
        {
            // Indices outside 0..Count-1 are ignored without an exception; for example, Erase(5)
            // on a three-item list does nothing.
            if ((index >= m_list.Count) || (index < 0))
            {
                return;
            }

            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            int len = m_list.Count;
            // The list may have shrunk since the check above, so the index is checked again here.
            if (index < len) m_list.RemoveAt(index);
            m_lock.Unlock(ref k);
        }

        /// <summary>
        /// Performs the same range checks and removal as Erase.
        /// </summary>
        public void RemoveAt(int index)
        {
            if ((index >= m_list.Count) || (index < 0))
            {
                return;
            }
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            int len = m_list.Count;
            // The list may have shrunk since the check above, so the index is checked again here.
            if (index < len) m_list.RemoveAt(index);
            m_lock.Unlock(ref k);
        }

        public void Clear()
        {
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            m_list.Clear();
            m_lock.Unlock(ref k);
        }

        public T Front()
        {
            // An empty list returns default(T) instead of throwing.
            if (m_list.Count > 0)
            {
                return m_list.ElementAt(0);
            }
            else
            {
                return default(T);
            }
        }

        public T Back()
        {
            // Same empty-list rule as Front; otherwise returns the item at Count-1.
            int len = m_list.Count;
            if (len > 0)
            {
                return m_list.ElementAt(len - 1);
            }
            else
            {
                return default(T);
            }
        }

        public void Sort()
        {
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            // Uses the default comparer. It throws InvalidOperationException when T has no
            // comparison of its own, and the lock is still released.
            try
            {
                m_list.Sort();
            }
            finally
            {
                m_lock.Unlock(ref k);
            }
        }

        /// <summary>
        /// A null Comparison makes List.Sort throw ArgumentNullException, and the finally block
        /// still unlocks.
        /// </summary>
        public void Sort(Comparison<T> comparer)
        {
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            try
            {
                m_list.Sort(comparer);
            }
            finally
            {
                m_lock.Unlock(ref k);
            }
        }

        /// <summary>
        /// A null IComparer makes List.Sort use the default comparer for T.
        /// </summary>
        public void Sort(IComparer<T> comparer)
        {
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            try
            {
                m_list.Sort(comparer);
            }
            finally
            {
                m_lock.Unlock(ref k);
            }
        }

        /// <summary>
        /// index and count must describe a range inside the list. With five items, Sort(2, 3, c)
        /// sorts items 2 to 4, while Sort(3, 3, c) throws ArgumentException. The lock is released
        /// either way.
        /// </summary>
        public void Sort(int index, int count, IComparer<T> comparer)
        {
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            try
            {
                m_list.Sort(index, count, comparer);
            }
            finally
            {
                m_lock.Unlock(ref k);
            }
        }

        public override int Save(ref HtlArchive.HtlElement ptrCurrNode, ref string strMemVarName, bool blnWithSubObjects)
        {
            
            // Returns 0 for a null node, 1 after every item is written, and -1 if an exception
            // occurs.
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
                    for (i = 0; i < n; i++)
                    {
                        strIndex = Convert.ToString(i);
                        strItemName = "IT_";
                        strItemName += strIndex;
                        T obj = At(i);
                        // Each item becomes a direct child of ptrCurrNode named IT_i, so index i
                        // in the list matches IT_i in the archive.
                        HtlArchive.HtlMemVar.SetMemVar(ref ptrCurrNode, strItemName, ref obj, blnWithSubObjects);
                    }
                }
                return 1;
            }
            catch (Exception e)
            {
                return -1;
            }
        }

        public override int Load(ref HtlArchive.HtlElement ptrCurrNode, ref string strMemVarName)
        {
            int intRet = 0;
            if (ptrCurrNode == null) return 0;

            int intLoadRet = 0, i, n;
            string strItemName, strItemType, strNodeName;
            HtlElement node = null;
            HtlAttribute attrib = null;

            try
            {
                strItemType = String.Empty;

                intRet = 1;
                intLoadRet = 1;

                this.Clear();

                n = ptrCurrNode.CountSubElements();
                for (i = 0; i < n; i++)
                {
                    node = ptrCurrNode.GetSubElement(i);
                    strNodeName = node.m_strName;
                    if (strNodeName.Contains("IT_"))
                    {
                        if (node != null)
                        {
                            strItemName = node.m_strName; // i.e. IT_5
                            strItemType = String.Empty;
                            // The type name is read from the T attribute on the item node, or else
                            // from its m_strType child, and HtlBaseCreator builds the object from
                            // it.
                            attrib = node.GetAttribute("T");
                            if (attrib != null)
                            {
                                strItemType = attrib.Get_strValue();
                            }

                            if (strItemType.Length <= 0)
                            {
                                HtlElement typeNode = null;
                                string strTypeElement = "m_strType";
                                typeNode = node.GetSubElement(strTypeElement);

                                if (typeNode != null)
                                {
                                    strItemType = typeNode.Get_strValue();
                                }
                            }

                            T obj = HtlArchive.HtlBaseCreator.Create<T>(strItemType);

                            // GetMemVar receives the parent node and the item's name, so the IT_i
                            // entry is located by name.
                            intLoadRet = HtlArchive.HtlMemVar.GetMemVar(ref ptrCurrNode, strItemName, ref obj);
                            // A failed item sets the result to -1, but the object is still
                            // appended, so later items keep their indices.
                            if (intLoadRet < 0) intRet = -1;
                            this.PushBack(obj);
                        }
                    }

                }

                return intRet;

            }
            catch (Exception e)
            {
                // Any exception returns -1, and the items appended before it remain in the list.
                return -1;
            }
        }
    }
}
