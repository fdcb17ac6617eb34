/*
 * Exercises HtlMutex: three threads append the records of three source lists to one shared List,
 * and AddToFinal wraps every Add between Lock and Unlock. The constructor builds the lists,
 * threads and the mutex with its own HtlGUID128 key. SetupTest fills each source list with 100
 * records, RunTest starts and joins the threads, and PostProcessTest writes m_vectfinal to
 * HtlTestMutex.out.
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
    public class TDataMutex
    {
        public int m_intTID;
        public int m_intData;
    }

    public class HtlTestMutex : HtlTestNode
    {
        public HtlTestMutex()
        {
            m_objRNG = new HtlUniform();
            m_vect01 = new List<TDataMutex>();
            m_vect02 = new List<TDataMutex>();
            m_vect03 = new List<TDataMutex>();

            m_vectfinal = new List<TDataMutex>();

            m_thread01 = new Thread(List01AddMTX);
            m_thread02 = new Thread(List02AddMTX);
            m_thread03 = new Thread(List03AddMTX);
            key = new HtlGUID128();

            // The mutex gets its own key here, separate from the per-call IDs that AddToFinal
            // hands to Lock and Unlock.
            m_mutex = new HtlMutex(ref key);
        }

        public HtlUniform m_objRNG;

        public List<TDataMutex> m_vect01;
        public List<TDataMutex> m_vect02;
        public List<TDataMutex> m_vect03;

        public List<TDataMutex> m_vectfinal;


        private Thread m_thread01;
        private Thread m_thread02;
        private Thread m_thread03;

        private HtlGUID128 key;
        private HtlMutex m_mutex;

        public override int SetupTest()
        {

            m_objRNG.initialize();
            for (int i = 0; i < 100; i++)
            {
                TDataMutex temp = new TDataMutex();
                temp.m_intTID = 1;
                temp.m_intData = m_objRNG.intNextAB(0, 100);
                m_vect01.Add(temp);
            }

            for (int i = 0; i < 100; i++)
            {
                TDataMutex temp = new TDataMutex();
                temp.m_intTID = 2;
                temp.m_intData = m_objRNG.intNextAB(100, 200);
                m_vect02.Add(temp);
            }

            for (int i = 0; i < 100; i++)
            {
                TDataMutex temp = new TDataMutex();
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

            // RunTest returns only after all three workers are done, so m_vectfinal holds their
            // appends before PostProcessTest reads it.
            m_thread01.Join();
            m_thread02.Join();
            m_thread03.Join();
            return 1;
        }

        public void AddToFinal( TDataMutex data)
        {
            // Each call makes a fresh ID with CreateGUID and passes that same object to both Lock
            // and Unlock.
            HtlGUID128 thread_ID = new HtlGUID128();
            thread_ID.CreateGUID();
            
            m_mutex.Lock(ref thread_ID);
            // List<T>.Add is not thread-safe, so the three workers' appends must go through this
            // lock; unguarded concurrent Adds can lose entries or corrupt the list.
            m_vectfinal.Add(data);
            m_mutex.Unlock(ref thread_ID);
          


        }

        public override int PostProcessTest()
        {
            int i;
            int iSize ;
            StreamWriter sw = new StreamWriter("HtlTestMutex.out");
            iSize = m_vectfinal.Count;
            for (i = 0; i < iSize; i++)
            {
                // On a List, ElementAt uses the indexer. The line order shows how the three
                // threads' appends interleaved.
                string s = string.Format("TID {0:D}, Data {1:D}", m_vectfinal.ElementAt(i).m_intTID, m_vectfinal.ElementAt(i).m_intData);
                sw.WriteLine(s);
            }
            sw.Close();

            return 1;
        }

        /// <summary>
        /// Thread start method: casts the argument back to HtlTestMutex and passes each m_vect01
        /// record to AddToFinal, locking once per record. List02AddMTX and List03AddMTX do the same
        /// for their lists.
        /// </summary>
        public static void List01AddMTX(Object ptrThis)
        {
            HtlTestMutex ptr = (HtlTestMutex)ptrThis;
            int i;
            int iSize = ptr.m_vect01.Count;
            for (i = 0; i < iSize; i++)
            {
                // The stored reference is added, not a copy.
                TDataMutex temp = ptr.m_vect01.ElementAt(i);
                ptr.AddToFinal(temp); 
            }
        }

        public static void List02AddMTX(Object ptrThis)
        {
            HtlTestMutex ptr = (HtlTestMutex)ptrThis;
            int i;
            int iSize = ptr.m_vect02.Count;
            for (i = 0; i < iSize; i++)
            {
                TDataMutex temp = ptr.m_vect02.ElementAt(i);
                ptr.AddToFinal(temp);
            }
        }

        public static void List03AddMTX(Object ptrThis)
        {
            HtlTestMutex ptr = (HtlTestMutex)ptrThis;
            int i;
            int iSize = ptr.m_vect03.Count;
            for (i = 0; i < iSize; i++)
            {
                TDataMutex temp = ptr.m_vect03.ElementAt(i);
                ptr.AddToFinal(temp);
            }
        }

    }
}
