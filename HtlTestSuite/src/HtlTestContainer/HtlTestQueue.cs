/*
 * Exercises HtlQueue: SetupTest fills three source queues with 100 random records each, and
 * RunTest has three threads append them into m_Queuefinal at once. The workers get this instance
 * through Thread.Start and read the sources by index with At. PostProcessTest then writes each
 * entry of m_Queuefinal to HtlTestQueue.out, printing NULL DATA where At returns null.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;

using HTLSharp.HtlRandNumGen;
using HTLSharp.HtlContainer;
using HTLSharp.HtlTest;

namespace HtlTestSuite.HtlTestContainer
{
    /// <summary>
    /// Record passed through the queues. It has no Clone, so m_Queuefinal receives the same objects
    /// that the source queues hold.
    /// </summary>
    public class TDataQueue
    {
        public int m_intTID;
        public int m_intData;
    }


    public class HtlTestQueue : HtlTestNode
    {

        public HtlUniform m_objRNG = new HtlUniform();
        public HtlQueue<HtlTestSuite.HtlTestContainer.TDataQueue> m_Queue01 = new HtlQueue<HtlTestSuite.HtlTestContainer.TDataQueue>();
        public HtlQueue<HtlTestSuite.HtlTestContainer.TDataQueue> m_Queue02 = new HtlQueue<HtlTestSuite.HtlTestContainer.TDataQueue>();
        public HtlQueue<HtlTestSuite.HtlTestContainer.TDataQueue> m_Queue03 = new HtlQueue<HtlTestSuite.HtlTestContainer.TDataQueue>();
        public HtlQueue<HtlTestSuite.HtlTestContainer.TDataQueue> m_Queuefinal = new HtlQueue<HtlTestSuite.HtlTestContainer.TDataQueue>();


        private Thread m_thread01 = new Thread(Queue01Add);
        private Thread m_thread02 = new Thread(Queue02Add);
        private Thread m_thread03 = new Thread(Queue03Add);

        public override int SetupTest()
        {

            m_objRNG.initialize();
            for (int i = 0; i < 100; i++)
            {
                TDataQueue temp = new TDataQueue();
                temp.m_intTID = 1;
                temp.m_intData = m_objRNG.intNextAB(0, 100);
                m_Queue01.Enqueue(temp);
            }

            for (int i = 0; i < 100; i++)
            {
                TDataQueue temp = new TDataQueue();
                temp.m_intTID = 2;
                temp.m_intData = m_objRNG.intNextAB(100, 200);
                m_Queue02.Enqueue(temp);
            }

            for (int i = 0; i < 100; i++)
            {
                TDataQueue temp = new TDataQueue();
                temp.m_intTID = 3;
                temp.m_intData = m_objRNG.intNextAB(200, 300);
                m_Queue03.Enqueue(temp);
            }
            // ResizeClear(400) is applied to the final queue before any thread enqueues into it.
            // PostProcessTest later walks whatever Size() reports.
            m_Queuefinal.ResizeClear(400);
            return 1;
        }

        public override int RunTest()
        {
            m_thread01.Start(this);
            m_thread02.Start(this);
            m_thread03.Start(this);

            // RunTest returns only after every worker has finished enqueuing, so PostProcessTest
            // reads the finished queue.
            m_thread01.Join();
            m_thread02.Join();
            m_thread03.Join();
            return 1;
        }
       

        public override 
        int PostProcessTest()
        {
            int i;
            int iSize ;
            StreamWriter sw = new StreamWriter("HtlTestQueue.out");
            iSize = m_Queuefinal.Size();
            for (i = 0; i < iSize; i++)
            {
                // Entries may be null, so each one is checked before its fields are read;
                // otherwise the format call would throw NullReferenceException.
                if (m_Queuefinal.At(i)!= null)
                {
                    string s = string.Format("TID {0:D}, Data {1:D}", m_Queuefinal.At(i).m_intTID, m_Queuefinal.At(i).m_intData);
                    sw.WriteLine(s);
                }
                else
                {
                    string s = "NULL DATA";
                    sw.WriteLine(s);
                }
            }
            sw.Close();

            return 1;
        }

        /// <summary>
        /// Thread start method: casts the argument to HtlTestQueue and enqueues each m_Queue01
        /// record into m_Queuefinal. The loop bound is the Size taken before the loop starts.
        /// Queue02Add and Queue03Add repeat this for their queues.
        /// </summary>
        public static void Queue01Add(Object ptrThis)
        {
            HtlTestSuite.HtlTestContainer.HtlTestQueue ptr = (HtlTestSuite.HtlTestContainer.HtlTestQueue)ptrThis;
            int i;
            int iSize = ptr.m_Queue01.Size();
            for (i = 0; i < iSize; i++)
            {
                HtlTestSuite.HtlTestContainer.TDataQueue temp = ptr.m_Queue01.At(i);
                ptr.m_Queuefinal.Enqueue(temp);
            }
        }

        public static void Queue02Add(Object ptrThis)
        {
            HtlTestSuite.HtlTestContainer.HtlTestQueue ptr = (HtlTestSuite.HtlTestContainer.HtlTestQueue)ptrThis;
            int i;
            int iSize = ptr.m_Queue02.Size();
            for (i = 0; i < iSize; i++)
            {
                HtlTestSuite.HtlTestContainer.TDataQueue temp = ptr.m_Queue02.At(i);
                ptr.m_Queuefinal.Enqueue(temp);
            }
        }

        public static void Queue03Add(Object ptrThis)
        {
            HtlTestSuite.HtlTestContainer.HtlTestQueue ptr = (HtlTestSuite.HtlTestContainer.HtlTestQueue)ptrThis;
            int i;
            int iSize = ptr.m_Queue03.Size();
            for (i = 0; i < iSize; i++)
            {
                HtlTestSuite.HtlTestContainer.TDataQueue temp = ptr.m_Queue03.At(i);
                ptr.m_Queuefinal.Enqueue(temp);
            }
        }
    }
}
