/*
 * Exercises HtlSpinLock the same way the mutex test exercises HtlMutex. Three threads feed the
 * records of three source lists through AddToFinal, which appends to the shared m_vectfinal
 * between Lock and Unlock. The constructor builds the lists, threads and spin lock with its own
 * HtlGUID128 key. SetupTest fills each source with 100 records, RunTest starts and joins the
 * threads, and PostProcessTest writes the merged list to HtlTestSpinLock.out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

using HTLSharp.HtlGUID;
using HTLSharp.HtlRandNumGen;
using HTLSharp.HtlThread;
using HTLSharp.HtlTest;

namespace HtlTestSuite.HtlTestThread
{
    public class TDataSpinLock
    {
        public int m_intTID;
        public int m_intData;
    }

    public class HtlTestSpinLock : HtlTestNode
    {
        public HtlTestSpinLock()
        {
            m_objRNG = new HtlUniform();
            m_vect01 = new List<TDataSpinLock>();
            m_vect02 = new List<TDataSpinLock>();
            m_vect03 = new List<TDataSpinLock>();

            m_vectfinal = new List<TDataSpinLock>();

            m_thread01 = new Thread(List01AddSL);
            m_thread02 = new Thread(List02AddSL);
            m_thread03 = new Thread(List03AddSL);
            key = new HtlGUID128();

            // The spin lock's key is made once here; callers of Lock and Unlock pass their own
            // separate IDs.
            m_spinlock = new HtlSpinLock(ref key);
        }

        public HtlUniform m_objRNG;

        public List<TDataSpinLock> m_vect01;
        public List<TDataSpinLock> m_vect02;
        public List<TDataSpinLock> m_vect03;

        public List<TDataSpinLock> m_vectfinal;


        private Thread m_thread01;
        private Thread m_thread02;
        private Thread m_thread03;

        private HtlGUID128 key;
        private HtlSpinLock m_spinlock;

        public override int SetupTest()
        {

            m_objRNG.initialize();
            for (int i = 0; i < 100; i++)
            {
                TDataSpinLock temp = new TDataSpinLock();
                temp.m_intTID = 1;
                temp.m_intData = m_objRNG.intNextAB(0, 100);
                m_vect01.Add(temp);
            }

            for (int i = 0; i < 100; i++)
            {
                TDataSpinLock temp = new TDataSpinLock();
                temp.m_intTID = 2;
                temp.m_intData = m_objRNG.intNextAB(100, 200);
                m_vect02.Add(temp);
            }

            for (int i = 0; i < 100; i++)
            {
                TDataSpinLock temp = new TDataSpinLock();
                temp.m_intTID = 3;
                temp.m_intData = m_objRNG.intNextAB(200, 300);
                m_vect03.Add(temp);
            }
            return 1;
        }

        public override int RunTest()
        {

            m_thread01.Start(this);
            m_thread02.Start(this);
            m_thread03.Start(this);

            // The joins make RunTest return only after every record has been appended.
            m_thread01.Join();
            m_thread02.Join();
            m_thread03.Join();
            return 1;
        }

        public void AddToFinal(TDataSpinLock data)
        {
            // A new ID is created per call, and that same object is passed to both Lock and
            // Unlock.
            HtlGUID128 thread_ID = new HtlGUID128();
            thread_ID.CreateGUID();

            m_spinlock.Lock(ref thread_ID);
            // List<T> is not safe for concurrent writers, so this Add must stay between Lock and
            // Unlock; moving it out lets the three threads race on the list.
            m_vectfinal.Add(data);
            m_spinlock.Unlock(ref thread_ID);



        }

        public override int PostProcessTest()
        {
            int i;
            int iSize;
            StreamWriter sw = new StreamWriter("HtlTestSpinLock.out");
            iSize = m_vectfinal.Count;
            for (i = 0; i < iSize; i++)
            {
                // The file order records how the three threads' appends interleaved; TID tells
                // which source list each line came from.
                string s = string.Format("TID {0:D}, Data {1:D}", m_vectfinal.ElementAt(i).m_intTID, m_vectfinal.ElementAt(i).m_intData);
                sw.WriteLine(s);
            }
            sw.Close();

            return 1;
        }

        /// <summary>
        /// Thread start method: casts the argument to HtlTestSpinLock and hands each m_vect01
        /// record, by reference, to AddToFinal. List02AddSL and List03AddSL do the same for
        /// m_vect02 and m_vect03.
        /// </summary>
        public static void List01AddSL(Object ptrThis)
        {
            HtlTestSpinLock ptr = (HtlTestSpinLock)ptrThis;
            int i;
            int iSize = ptr.m_vect01.Count;
            for (i = 0; i < iSize; i++)
            {
                TDataSpinLock temp = ptr.m_vect01.ElementAt(i);
                ptr.AddToFinal(temp);
            }
        }

        public static void List02AddSL(Object ptrThis)
        {
            HtlTestSpinLock ptr = (HtlTestSpinLock)ptrThis;
            int i;
            int iSize = ptr.m_vect02.Count;
            for (i = 0; i < iSize; i++)
            {
                TDataSpinLock temp = ptr.m_vect02.ElementAt(i);
                ptr.AddToFinal(temp);
            }
        }

        public static void List03AddSL(Object ptrThis)
        {
            HtlTestSpinLock ptr = (HtlTestSpinLock)ptrThis;
            int i;
            int iSize = ptr.m_vect03.Count;
            for (i = 0; i < iSize; i++)
            {
                TDataSpinLock temp = ptr.m_vect03.ElementAt(i);
                ptr.AddToFinal(temp);
            }
        }

    }
}
