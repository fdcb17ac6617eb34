/*
 * A first-in, first-out queue of T guarded by a spin lock, with archive save and load. Enqueue,
 * Dequeue, Peek, Front, Back, Clear and ResizeClear each lock with a freshly created random key
 * and unlock with that same key. Reads from an empty queue return default(T) rather than throwing.
 * Save writes the items head first as children IT_0, IT_1 and so on. Load clears the queue and
 * enqueues the children in order, so the head item stays at the head.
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
    public class HtlQueue<T>: HtlBase.HtlBase
    {
        // private:
        private HtlGUID128 m_password;
        private Queue<T> m_queue = new Queue<T>();
        private HtlSpinLock m_lock = new HtlSpinLock();

        public HtlQueue()
        {
            m_strType = "HtlQueue";
            m_password = m_lock.GetPassword();
        }

        public T At(int index)
        {
            // ElementAt on a Queue enumerates from the head, so index 0 is the item Dequeue would
            // return next, and each call costs O(index).
            return m_queue.ElementAt(index);
        }

        public int Size()
        {
            return m_queue.Count;
        }

        // Note: Contents in the Queue will be deleted by calling this Method 
        public void ResizeClear(int index)
        {
            // Only a positive index empties the queue and replaces it with a new one of that
            // initial capacity. Zero or a negative index leaves the items in place.
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            if (index > 0)
            {
                m_queue.Clear();
                m_queue = new Queue<T>(index);
            }
            m_lock.Unlock(ref k);
        }

        public void Enqueue(T obj)
        {
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            m_queue.Enqueue(obj);
            m_lock.Unlock(ref k);
        }

        public T Dequeue()
        {
            T obj = default(T);
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            // When the queue is empty, obj stays default(T). A default result can therefore mean
            // either an empty queue or a default value that was enqueued.
            if (m_queue.Count > 0)
            {
                obj = m_queue.Dequeue();
            }
            m_lock.Unlock(ref k);
            return obj;
        }

        public T Peek()
        {
            T obj = default(T);
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);

            // The early return for an empty queue unlocks first; without that Unlock the lock
            // would stay held.
            if (m_queue.Count <= 0)
            {
                m_lock.Unlock(ref k);
                return obj;
            }

            obj = m_queue.Peek();
            m_lock.Unlock(ref k);
            return obj;
        }

        public void Clear()
        {
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            m_queue.Clear();
            m_lock.Unlock(ref k);
        }

        public T Front()
        {
            T varTmp;
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            if (m_queue.Count > 0)
            {
                // Gives the same item Peek would return.
                varTmp = m_queue.ElementAt(0);
            }
            else
            {
                varTmp = default(T);
            }
            m_lock.Unlock(ref k);
            return varTmp;
        }

        public T Back()
        {
            T varTmp;
            HtlGUID128 k = new HtlGUID128();
            k.CreateGUID();
            m_lock.Lock(ref k);
            int len = m_queue.Count;
            if (len > 0)
            {
                // Reaching the tail means enumerating all len items, so this costs O(n).
                varTmp = m_queue.ElementAt(len - 1);
            }
            else
            {
                varTmp = default(T);
            }
            m_lock.Unlock(ref k);
            return varTmp;
        }

        public override int Save(ref HtlArchive.HtlElement ptrCurrNode, ref string strMemVarName, bool blnWithSubObjects)
        {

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
                        // Each item becomes a direct child of ptrCurrNode named IT_i, written by
                        // SetMemVar under that name.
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
                            // The type name is read from the T attribute on the item node itself,
                            // or else from its m_strType child. HtlBaseCreator then builds the
                            // object from it.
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
                            // A failed item marks the whole load as -1, but the loop continues and
                            // the object is still enqueued, so later items keep their order.
                            if (intLoadRet < 0) intRet = -1;
                            this.Enqueue(obj);
                        }
                    }

                }

                return intRet;

            }
            catch (Exception e)
            {
                // Any exception returns -1, and the items enqueued before it remain in the queue.
                return -1;
            }
        }
    }
}
