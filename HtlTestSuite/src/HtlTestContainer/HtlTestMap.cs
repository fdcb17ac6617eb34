/*
 * Exercises HtlMap keyed by HtlGUID128: SetupTest fills four source maps with 100 random records
 * each, then RunTest has three threads copy the first three maps into m_mapfinal at once.
 * SetupTest must run first, because the workers read the sizes and entries it inserted. The
 * workers reach the maps through the HtlTestMap instance passed to Thread.Start, and they insert
 * clones. After the joins, RunTest checks lookup and removal on m_map04, and PostProcessTest
 * writes m_mapfinal to HtlTestMap.out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

using HTLSharp.HtlGUID;
using HTLSharp.HtlRandNumGen;
using HTLSharp.HtlContainer;
using HTLSharp.HtlString;
using HTLSharp.HtlTest;

namespace HtlTestSuite.HtlTestContainer
{
    /// <summary>
    /// Record stored in the maps: m_intTID marks the fill loop that made it and m_intData holds the
    /// random value. MemberwiseClone copies both int fields into a new object.
    /// </summary>
    public class TDataMap : ICloneable
    {
        public int m_intTID;
        public int m_intData;
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    public class HtlTestMap : HtlTestNode
    {

        /// <summary>
        /// Shared by every fill loop in SetupTest; initialize must be called before intNextAB.
        /// </summary>
        public HtlUniform m_objRNG = new HtlUniform();
       

        public HtlMap<HtlGUID128, HtlTestSuite.HtlTestContainer.TDataMap> m_map01 = new HtlMap<HtlGUID128, HtlTestSuite.HtlTestContainer.TDataMap>();
        public HtlMap<HtlGUID128, HtlTestSuite.HtlTestContainer.TDataMap> m_map02 = new HtlMap<HtlGUID128, HtlTestSuite.HtlTestContainer.TDataMap>();
        public HtlMap<HtlGUID128, HtlTestSuite.HtlTestContainer.TDataMap> m_map03 = new HtlMap<HtlGUID128, HtlTestSuite.HtlTestContainer.TDataMap>();
        public HtlMap<HtlGUID128, HtlTestSuite.HtlTestContainer.TDataMap> m_map04 = new HtlMap<HtlGUID128, HtlTestSuite.HtlTestContainer.TDataMap>();

        
        /// <summary>
        /// Destination that all three worker threads insert into during RunTest; PostProcessTest
        /// reads it back by index.
        /// </summary>
        public HtlMap<HtlGUID128, HtlTestSuite.HtlTestContainer.TDataMap> m_mapfinal = new HtlMap<HtlGUID128, HtlTestSuite.HtlTestContainer.TDataMap>();
        

        /// <summary>
        /// Each Thread is built once per instance, so RunTest can start it only once; a second
        /// RunTest on the same instance throws ThreadStateException.
        /// </summary>
        private Thread m_thread01 = new Thread(Map01Add);
        private Thread m_thread02 = new Thread(Map02Add);
        private Thread m_thread03 = new Thread(Map03Add);

        public override int SetupTest()
        {
           
            m_objRNG.initialize();
            HtlGUID128 temp_ID = null;
            for (int i = 0; i < 100; i++)
            {
                temp_ID = new HtlGUID128();
                TDataMap temp = new TDataMap();
                temp.m_intTID = 1;
                // The value bands start at 0, 100, 200 and 300 across the four loops.
                temp.m_intData = m_objRNG.intNextAB(0, 100);
                // Insert takes the value by ref, so it must be passed through a local variable
                // rather than a new expression.
                m_map01.Insert(temp_ID, ref temp);
            }

            for (int i = 0; i < 100; i++)
            {
                temp_ID = new HtlGUID128();
                TDataMap temp = new TDataMap();
                temp.m_intTID = 2;
                temp.m_intData = m_objRNG.intNextAB(100, 200);
                m_map02.Insert(temp_ID, ref temp);
            }

            for (int i = 0; i < 100; i++)
            {
                temp_ID = new HtlGUID128();
                TDataMap temp = new TDataMap();
                temp.m_intTID = 3;
                temp.m_intData = m_objRNG.intNextAB(200, 300);
                m_map03.Insert(temp_ID, ref temp);
            }

            for (int i = 0; i < 100; i++)
            {
                temp_ID = new HtlGUID128();
                TDataMap temp = new TDataMap();
                temp.m_intTID = 3;
                temp.m_intData = m_objRNG.intNextAB(300, 400);
                m_map04.Insert(temp_ID, ref temp);
            }
            return 1;
        }

        public override int RunTest()
        {
            m_thread01.Start(this);
            m_thread02.Start(this);
            m_thread03.Start(this);

            // All three joins finish before m_map04 is touched and before PostProcessTest reads
            // m_mapfinal.
            m_thread01.Join();
            m_thread02.Join();
            m_thread03.Join();

            // AtKey(10) needs at least 11 entries, and SetupTest gives m_map04 100. Find, Remove,
            // then Find again looks up that key, deletes it, and looks once more, leaving 99
            // entries.
            HtlGUID128 temp_ID = m_map04.AtKey(10);
            TDataMap outdata = null;
            bool retval =  m_map04.Find(temp_ID, ref outdata);
            m_map04.Remove(temp_ID);
            bool retval1 = m_map04.Find(temp_ID, ref outdata);
            return 1;
        }


        public override
        int PostProcessTest()
        {
            int i;
            int iSize ;
            // The StreamWriter(path) constructor overwrites any existing file in the working
            // directory.
            StreamWriter sw = new StreamWriter("HtlTestMap.out");
            iSize = m_mapfinal.Size();
            for (i = 0; i < iSize; i++)
            {
                // At(i) and AtKey(i) use the same index, so each line pairs a record with its own
                // key.
                string s = string.Format("TID {0:D},Key{1:S}, Data {2:D}", m_mapfinal.At(i).m_intTID, m_mapfinal.AtKey(i).ToString(), m_mapfinal.At(i).m_intData);
                sw.WriteLine(s);
            }
            sw.Close();

            return 1;
        }

        /// <summary>
        /// Thread start method: casts the argument back to HtlTestMap and copies each m_map01 entry
        /// into m_mapfinal under the same key. Map02Add and Map03Add do the same for their own
        /// maps.
        /// </summary>
        public static void Map01Add(Object ptrThis)
        {
            HtlTestSuite.HtlTestContainer.HtlTestMap ptr = (HtlTestSuite.HtlTestContainer.HtlTestMap)ptrThis;
            int i;
            int iSize = ptr.m_map01.Size();
            for (i = 0; i < iSize; i++)
            {
                HtlGUID128 temp_ID = ptr.m_map01.AtKey(i);
                // The clone gives m_mapfinal its own record object, separate from the one m_map01
                // holds.
                HtlTestSuite.HtlTestContainer.TDataMap temp = (HtlTestSuite.HtlTestContainer.TDataMap)ptr.m_map01.At(i).Clone();
                ptr.m_mapfinal.Insert(temp_ID, ref temp);
            }
        }

        public static void Map02Add(Object ptrThis)
        {
            HtlTestSuite.HtlTestContainer.HtlTestMap ptr = (HtlTestSuite.HtlTestContainer.HtlTestMap)ptrThis;
            int i;
            int iSize = ptr.m_map02.Size();
            for (i = 0; i < iSize; i++)
            {
                HtlGUID128 temp_ID = ptr.m_map02.AtKey(i);
                HtlTestSuite.HtlTestContainer.TDataMap temp = (HtlTestSuite.HtlTestContainer.TDataMap)ptr.m_map02.At(i).Clone();
                ptr.m_mapfinal.Insert(temp_ID, ref temp);
            }
        }

        public static void Map03Add(Object ptrThis)
        {
            HtlTestSuite.HtlTestContainer.HtlTestMap ptr = (HtlTestSuite.HtlTestContainer.HtlTestMap)ptrThis;
            int i;
            int iSize = ptr.m_map03.Size();
            for (i = 0; i < iSize; i++)
            {
                HtlGUID128 temp_ID = ptr.m_map03.AtKey(i);
                HtlTestSuite.HtlTestContainer.TDataMap temp = (HtlTestSuite.HtlTestContainer.TDataMap)ptr.m_map03.At(i).Clone();
                ptr.m_mapfinal.Insert(temp_ID, ref temp);
            }
        }
    }

}
