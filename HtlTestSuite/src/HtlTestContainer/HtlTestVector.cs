/*
 * Exercises HtlVector: SetupTest fills three vectors with 100 random records each, and RunTest has
 * three threads push clones of them into m_vectfinal. After the threads join, RunTest trims, reads
 * and sorts m_vect01. SetupTest must come first, because the workers read the sizes it produced.
 * PostProcessTest writes m_vectfinal to HtlTestVector.out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using HTLSharp.HtlContainer;
using HTLSharp.HtlBase;
using HTLSharp.HtlRandNumGen;
using HTLSharp.HtlString;
using HTLSharp.HtlTest;
using System.Threading;
using System.IO;

namespace HtlTestSuite.HtlTestContainer
{
    /// <summary>
    /// Record held in the vectors; Clone makes a new object with both int fields copied.
    /// </summary>
    public class TDataVector : ICloneable
    {
        public int m_intTID;
        public int m_intData;
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }


    /// <summary>
    /// Orders records by m_intData alone using int.CompareTo. Equal data compares as 0 whatever
    /// m_intTID is. Both arguments are dereferenced, so neither may be null.
    /// </summary>
    public class TDataVectorComparer : IComparer<TDataVector >
    {

        public int Compare(TDataVector x, TDataVector y)
        {
            return x.m_intData.CompareTo(y.m_intData);
        }
    }

    public class HtlTestVector : HtlTestNode
    {
        public HtlUniform m_objRNG = new HtlUniform();

        public HtlVector<TDataVector> m_vect01 = new HtlVector<TDataVector>();
        public HtlVector<TDataVector> m_vect02 = new HtlVector<TDataVector>();
        public HtlVector<TDataVector> m_vect03 = new HtlVector<TDataVector>();
        public HtlVector<TDataVector> m_vectfinal = new HtlVector<TDataVector>();

        /// <summary>
        /// Built once per instance, so RunTest can run only once per HtlTestVector; restarting a
        /// Thread throws ThreadStateException.
        /// </summary>
        private Thread m_thread01 = new Thread(Vector01Add);
        private Thread m_thread02 = new Thread(Vector02Add);
        private Thread m_thread03 = new Thread(Vector03Add);

        public override int SetupTest()
        {
            m_objRNG.initialize();

            for (int i = 0; i < 100; i++)
            {
                TDataVector objData = new TDataVector();
                objData.m_intTID = 1;
                objData.m_intData = m_objRNG.intNextAB(0, 100);
                m_vect01.PushBack(objData);
            }

            for (int i = 0; i < 100; i++)
            {
                TDataVector objData = new TDataVector();
                objData.m_intTID = 2;
                objData.m_intData = m_objRNG.intNextAB(100, 200);
                m_vect02.PushBack(objData);
            }

            for (int i = 0; i < 100; i++)
            {
                TDataVector objData = new TDataVector();
                objData.m_intTID = 3;
                objData.m_intData = m_objRNG.intNextAB(200, 300);
                m_vect03.PushBack(objData);
            }

            return (1);
        }

        public override int RunTest()
        {
            m_thread01.Start(this);
            m_thread02.Start(this);
            m_thread03.Start(this);

            m_thread01.Join();
            m_thread02.Join();
            m_thread03.Join();

            // These edits run after the joins, so the workers have already copied all 100 entries
            // of m_vect01. PopBack leaves 99 entries, and then Erase(5) and RemoveAt(10) run on
            // that shortened vector.
            m_vect01.PopBack();
            m_vect01.Erase(5);
            m_vect01.RemoveAt(10);

            TDataVector front = m_vect01.Front();
            TDataVector back = m_vect01.Back();

            // TDataVectorComparer sorts m_vect01 by m_intData. m_vectfinal and the output file are
            // unaffected.
            m_vect01.Sort(new TDataVectorComparer());

            return (1);
        }

        public override int PostProcessTest()
        {
            StreamWriter objStream = new StreamWriter("HtlTestVector.out");

            int i;
            int reps = m_vectfinal.Size();
            for (i = 0; i < reps; ++i)
            {
                String str = String.Format("TID {0:D}, Data {1:D}", m_vectfinal.At(i).m_intTID, m_vectfinal.At(i).m_intData);
                objStream.WriteLine(str);
            }
            objStream.Close();

            return (1);
        }

        //*************************************************************************
        //* For Multiple Thread Testing

        public static void Vector01Add(Object ptrThis)
        {
            // The parameter is the HtlTestVector passed to Thread.Start. Vector02Add and
            // Vector03Add repeat this loop for m_vect02 and m_vect03.
            HtlTestVector objPtr = (HtlTestVector)ptrThis;

            int i;
            int reps = objPtr.m_vect01.Size();
            for (i = 0; i < reps; ++i)
            {
                // The clone gives m_vectfinal separate record objects from the ones m_vect01
                // holds.
                TDataVector tdata = (TDataVector) objPtr.m_vect01.At(i).Clone();
                objPtr.m_vectfinal.PushBack(tdata);
            }
        }

        public static void Vector02Add(Object ptrThis)
        {
            HtlTestVector objPtr = (HtlTestVector)ptrThis;

            int i;
            int reps = objPtr.m_vect02.Size();
            for (i = 0; i < reps; ++i)
            {
                TDataVector tdata = (TDataVector)objPtr.m_vect02.At(i).Clone();
                objPtr.m_vectfinal.PushBack(tdata);
            }
        }

        public static void Vector03Add(Object ptrThis)
        {
            HtlTestVector objPtr = (HtlTestVector)ptrThis;

            int i;
            int reps = objPtr.m_vect03.Size();
            for (i = 0; i < reps; ++i)
            {
                TDataVector tdata = (TDataVector)objPtr.m_vect03.At(i).Clone();
                objPtr.m_vectfinal.PushBack(tdata);
            }
        }
    }

}
