/*
 * Defines five sample archive objects derived from HtlBase, each with fixed default field values,
 * plus a static registration class per object that records it with HtlBaseFactory under its type
 * string. Every object uses the same Save/Load pattern: reject a null node with 0, call the base
 * implementation, then move each field to or from the node with HtlMemVar, joining each call's
 * result into one Int32 with bitwise AND. TestObj01 holds only scalars and a string. TestObj02
 * nests a TestObj01, and TestObj03Vector, TestObj04Map and TestObj05Queue add a vector, a
 * GUID-keyed map or a queue of two preset TestObj01 items. Save writes nested objects and
 * containers only when blnWithSubObjects is true, while Load always reads every member.
 */
using System;
using System.Collections.Generic;

using HTLSharp.HtlArchive;
using HTLSharp.HtlBase;
using HTLSharp.HtlContainer;
using HTLSharp.HtlGlobal;
using HTLSharp.HtlGUID;

namespace HtlTestSuite.HtlTestArchive
{
    /// <summary>
    /// Flat object whose scalar and string fields are each moved by one HtlMemVar call per field.
    /// It is also the element type nested inside the other four objects.
    /// </summary>
    public class TestObj01 : HtlBase
    {
        public TestObj01()
        {
            // The type string set here matches the name this class is registered under,
            // "TestObj01".
            this.m_strType = "TestObj01";
            this.m_objType = HtlObjectType.HTL_USER_OBJECT_01;
        }

        /// <summary>
        /// Each field initializer differs from the value Reset assigns. A Reset followed by a Load
        /// therefore leaves a field at its Reset value only if that field was not read back.
        /// </summary>
        public bool m_myBool = true;
        public Int32 m_myInt01 = 150;
        public Int64 m_myLong02 = 99999999L;
        public Single m_mySingle03 = 3.1415925f; // Single
        public Double m_myDouble04 = 3.1415927410125732; // Double
        public String m_myString = "The quick brown fox jumped.";

        /// <summary>
        /// Sets every field to a value unlike its initializer (false, -1, -1.0, "Null"), putting
        /// the object into a known state before a Load.
        /// </summary>
        public void Reset()
        {
            m_myBool = false;
            m_myInt01 = -1;
            m_myLong02 = -1L;
            m_mySingle03 = -1.0f;
            m_myDouble04 = -1.0;
            m_myString = "Null";
        }

        /// <summary>
        /// Returns 0 at once for a null node; otherwise it returns the AND of all SetMemVar
        /// results, starting from 1.
        /// </summary>
        public override Int32 Save(
            ref HtlElement ptrCurrNode,
            ref String strMemVarName,
            Boolean blnWithSubObjects
            )
        {
            Int32 intResult = 1;
            if (ptrCurrNode == null)
            {
                return 0;
            }

            // The base part is written before the fields; its return value does not enter
            // intResult.
            base.Save(ref ptrCurrNode,ref strMemVarName,blnWithSubObjects);

            // blnWithSubObjects is ignored in this particular object.
            intResult &= HtlMemVar.SetMemVar<Boolean>(ref ptrCurrNode, "m_myBool", ref m_myBool);
            // Because &= does not short-circuit, a failing earlier call does not stop the later
            // fields from being written; it only forces the combined result to 0.
            intResult &= HtlMemVar.SetMemVar<Int32>(ref ptrCurrNode, "m_myInt01", ref m_myInt01);
            intResult &= HtlMemVar.SetMemVar<Int64>(ref ptrCurrNode, "m_myLong02", ref m_myLong02);
            intResult &= HtlMemVar.SetMemVar<Single>(ref ptrCurrNode, "m_mySingle03", ref m_mySingle03);
            intResult &= HtlMemVar.SetMemVar<Double>(ref ptrCurrNode, "m_myDouble04", ref m_myDouble04);
            intResult &= HtlMemVar.SetMemVar<String>(ref ptrCurrNode, "m_myString", ref m_myString);

            return intResult;
        }

        /// <summary>
        /// Mirrors Save field for field, using the same member names, so a node written by Save can
        /// be read back into these fields.
        /// </summary>
        public override Int32 Load(
            ref HtlElement ptrCurrNode,
            ref String strMemVarName
            )
        {
            Int32 intResult = 1;
            if (ptrCurrNode == null)
            {
                return 0;
            }

            base.Load(ref ptrCurrNode,ref strMemVarName);

            // GetMemVar takes the field by ref, so the value read from the node is assigned
            // straight into this object's member.
            intResult &= HtlMemVar.GetMemVar<Boolean>(ref ptrCurrNode, "m_myBool", ref m_myBool);
            intResult &= HtlMemVar.GetMemVar<Int32>(ref ptrCurrNode, "m_myInt01", ref m_myInt01);
            intResult &= HtlMemVar.GetMemVar<Int64>(ref ptrCurrNode, "m_myLong02", ref m_myLong02);
            intResult &= HtlMemVar.GetMemVar<Single>(ref ptrCurrNode, "m_mySingle03", ref m_mySingle03);
            intResult &= HtlMemVar.GetMemVar<Double>(ref ptrCurrNode, "m_myDouble04", ref m_myDouble04);
            intResult &= HtlMemVar.GetMemVar<String>(ref ptrCurrNode, "m_myString", ref m_myString);

            return intResult;
        }
    }

        /// <summary>
        /// A static constructor runs at most once, before the type is first used, so the
        /// registration below happens only when something triggers this class's initialization.
        /// </summary>
        public static class HtlTest_TestObj01_Register {

          static HtlTest_TestObj01_Register() {

            // The key "TestObj01" is the same string the TestObj01 constructor stores in
            // m_strType.
            HtlBaseFactory.Register<TestObj01>("TestObj01");
          }

        }

    /// <summary>
    /// Adds a nested TestObj01 to a smaller set of scalar fields, to exercise saving and loading
    /// one sub-object.
    /// </summary>
    public class TestObj02 : HtlBase
    {
        public TestObj02()
        {
            this.m_strType = "TestObj02";
            // Uses the same HTL_USER_OBJECT_01 object type as TestObj01; only the m_strType string
            // tells the two apart.
            this.m_objType = HtlObjectType.HTL_USER_OBJECT_01;
        }

        public bool m_myBool = true;
        public Int32 m_myInt01 = 255;
        public Double m_myDouble04 = 2.7182817459106445; // Double
        public String m_myString = "Programming is so much fun.";
        /// <summary>
        /// The field initializer ensures a TestObj01 instance exists before any Load passes this
        /// field by ref.
        /// </summary>
        public TestObj01 m_myTestObj = new TestObj01();

        public override Int32 Save(
            ref HtlElement ptrCurrNode,
            ref String strMemVarName,
            Boolean blnWithSubObjects
            )
        {
            Int32 intResult = 1;
            if (ptrCurrNode == null)
            {
                return 0;
            }

            // The base part is written first, then the scalar fields, then the nested object when
            // it is requested.
            base.Save(ref ptrCurrNode,ref strMemVarName,blnWithSubObjects);

            intResult &= HtlMemVar.SetMemVar<Boolean>(ref ptrCurrNode, "m_myBool", ref m_myBool);
            intResult &= HtlMemVar.SetMemVar<Int32>(ref ptrCurrNode, "m_myInt01", ref m_myInt01);
            intResult &= HtlMemVar.SetMemVar<Double>(ref ptrCurrNode, "m_myDouble04", ref m_myDouble04);
            intResult &= HtlMemVar.SetMemVar<String>(ref ptrCurrNode, "m_myString", ref m_myString);

            // When blnWithSubObjects is false, only the four scalar and string fields reach the
            // node, and m_myTestObj is left out.
            if (blnWithSubObjects == true)
            {
              // The flag is passed on, so the nested object receives the same sub-object setting
              // as its parent.
              intResult &= HtlMemVar.SetMemVar<TestObj01>(ref ptrCurrNode, "m_myTestObj", ref m_myTestObj,blnWithSubObjects);
            }

            return intResult;
        }

        /// <summary>
        /// Load has no sub-object flag, so it requests m_myTestObj every time, whatever setting
        /// Save used for this node.
        /// </summary>
        public override Int32 Load(
            ref HtlElement ptrCurrNode,
            ref String strMemVarName
            )
        {
            Int32 intResult = 1;
            if (ptrCurrNode == null)
            {
                return 0;
            }
            base.Load(ref ptrCurrNode,ref strMemVarName);

            intResult &= HtlMemVar.GetMemVar<Boolean>(ref ptrCurrNode, "m_myBool", ref m_myBool);
            intResult &= HtlMemVar.GetMemVar<Int32>(ref ptrCurrNode, "m_myInt01", ref m_myInt01);
            intResult &= HtlMemVar.GetMemVar<Double>(ref ptrCurrNode, "m_myDouble04", ref m_myDouble04);
            intResult &= HtlMemVar.GetMemVar<String>(ref ptrCurrNode, "m_myString", ref m_myString);
            // A failed read of the nested object gives a result of 0 even when all four scalar
            // reads succeeded.
            intResult &= HtlMemVar.GetMemVar<TestObj01>(ref ptrCurrNode, "m_myTestObj", ref m_myTestObj);

            return intResult;
        }
    }

        /// <summary>
        /// Registers TestObj02 under the name stored in its m_strType, using the same
        /// static-constructor pattern as the other registration classes.
        /// </summary>
        public static class HtlTest_TestObj02_Register
        {
          static HtlTest_TestObj02_Register() {

              HtlBaseFactory.Register<TestObj02>("TestObj02");
          }
        }

    /// <summary>
    /// Holds a vector of TestObj01 items along with a nested single object, to exercise saving and
    /// loading a sequence container.
    /// </summary>
    public class TestObj03Vector : HtlBase
    {
        public TestObj03Vector()
        {
            this.m_strType = "TestObj03Vector";
            this.m_objType = HtlObjectType.HTL_USER_OBJECT_01;

            // Field initializers run before this constructor body, so m_arrObjs already exists
            // when the two items are pushed.
            TestObj01 ptrTestObj = null;
            // Each item is a fresh TestObj01 with only m_myDouble04 and m_myLong02 changed. The
            // vector holds two items, in push order: (100.0, -1000) and then (452.0, -1234).
            ptrTestObj = new TestObj01();
            ptrTestObj.m_myDouble04 = 100.0;
            ptrTestObj.m_myLong02 = -1000L;
            m_arrObjs.PushBack(ptrTestObj);

            ptrTestObj = new TestObj01();
            ptrTestObj.m_myDouble04 = 452.0;
            ptrTestObj.m_myLong02 = -1234L;
            m_arrObjs.PushBack(ptrTestObj);
        }

        public bool m_myBool = true;
        public Int32 m_myInt01 = 326;
        public Double m_myDouble04 = 2.1234567165374756; // Double
        public String m_myString = "Vectors of Objects....";
        public TestObj01 m_myTestObj = new TestObj01();
        /// <summary>
        /// Its type argument matches the SetMemVar and GetMemVar calls below, which are
        /// HtlVector&lt;TestObj01&gt; in both directions.
        /// </summary>
        public HtlVector<TestObj01> m_arrObjs = new HtlVector<TestObj01>();

        public override Int32 Save(
            ref HtlElement ptrCurrNode,
            ref String strMemVarName,
            Boolean blnWithSubObjects
            )
        {
            Int32 intResult = 1;
            if (ptrCurrNode == null)
            {
                return 0;
            }

            base.Save(ref ptrCurrNode,ref strMemVarName,blnWithSubObjects);

            intResult &= HtlMemVar.SetMemVar<Boolean>(ref ptrCurrNode, "m_myBool", ref m_myBool);
            intResult &= HtlMemVar.SetMemVar<Int32>(ref ptrCurrNode, "m_myInt01", ref m_myInt01);
            intResult &= HtlMemVar.SetMemVar<Double>(ref ptrCurrNode, "m_myDouble04", ref m_myDouble04);
            intResult &= HtlMemVar.SetMemVar<String>(ref ptrCurrNode, "m_myString", ref m_myString);

            // The nested object and the whole vector are written only together, under the single
            // blnWithSubObjects check.
            if (blnWithSubObjects == true)
            {
              intResult &= HtlMemVar.SetMemVar<TestObj01>(ref ptrCurrNode, "m_myTestObj", ref m_myTestObj,blnWithSubObjects);
              intResult &= HtlMemVar.SetMemVar<HtlVector<TestObj01>>(ref ptrCurrNode, "m_arrObjs", ref m_arrObjs,blnWithSubObjects);
            }

            return intResult;
        }

        public override Int32 Load(
            ref HtlElement ptrCurrNode,
            ref String strMemVarName
            )
        {
            Int32 intResult = 1;
            if (ptrCurrNode == null)
            {
                return 0;
            }
            base.Load(ref ptrCurrNode,ref strMemVarName);

            intResult &= HtlMemVar.GetMemVar<Boolean>(ref ptrCurrNode, "m_myBool", ref m_myBool);
            intResult &= HtlMemVar.GetMemVar<Int32>(ref ptrCurrNode, "m_myInt01", ref m_myInt01);
            intResult &= HtlMemVar.GetMemVar<Double>(ref ptrCurrNode, "m_myDouble04", ref m_myDouble04);
            intResult &= HtlMemVar.GetMemVar<String>(ref ptrCurrNode, "m_myString", ref m_myString);
            intResult &= HtlMemVar.GetMemVar<TestObj01>(ref ptrCurrNode, "m_myTestObj", ref m_myTestObj);
            // The vector passed here already holds the two items from the constructor; what
            // happens to them when data is read into it depends on HtlMemVar and HtlVector.
            intResult &= HtlMemVar.GetMemVar<HtlVector<TestObj01>>(ref ptrCurrNode, "m_arrObjs", ref m_arrObjs);

            return intResult;
        }        
    }

        /// <summary>
        /// Registers TestObj03Vector under the same string its constructor assigns to m_strType.
        /// </summary>
        public static class HtlTest_TestObj03Vector_Register
        {
          static HtlTest_TestObj03Vector_Register() {

              HtlBaseFactory.Register<TestObj03Vector>("TestObj03Vector");
          }
        }


    /// <summary>
    /// Same members as TestObj03Vector, except that the TestObj01 items sit in an HtlMap keyed by
    /// HtlGUID256. The fields get their values in the constructor rather than from initializers.
    /// </summary>
    public class TestObj04Map : HtlBase
    {
        public TestObj04Map()
        {
            this.m_strType = "TestObj04Map";
            this.m_objType = HtlObjectType.HTL_USER_OBJECT_01;

            // These fields have no initializers, so this constructor is where they get their
            // values. m_arrObjs must be created at 265, before the Insert calls that follow it.
            m_myBool = true;
            m_myInt01 = 326;
            m_myDouble04 = 2.1234567165374756;
            // The string matches TestObj03Vector's m_myString value, not a map-specific one.
            m_myString = "Vectors of Objects....";
            m_myTestObj = new TestObj01();
            m_arrObjs = new HtlMap<HtlGUID256, TestObj01>();

            // Each item is inserted under its own newly created HtlGUID256 key; the keys depend on
            // what the HtlGUID256 constructor produces.
            HtlGUID256 guid01 = new HtlGUID256();
            TestObj01 ptrTestObj = null;
            ptrTestObj = new TestObj01();
            ptrTestObj.m_myDouble04 = 100.0;
            ptrTestObj.m_myLong02 = -1000L;
            // Insert takes the item by ref. ptrTestObj is then pointed at a new TestObj01 before
            // the second Insert, so the two entries are separate objects.
            m_arrObjs.Insert(guid01,ref ptrTestObj);

            HtlGUID256 guid02 = new HtlGUID256();
            ptrTestObj = new TestObj01();
            ptrTestObj.m_myDouble04 = 452.0;
            ptrTestObj.m_myLong02 = -1234L;
            m_arrObjs.Insert(guid02,ref ptrTestObj);
        }

        public bool m_myBool;
        public Int32 m_myInt01;
        public Double m_myDouble04; // Double
        public String m_myString;
        public TestObj01 m_myTestObj;
        /// <summary>
        /// Its key and value types must match the generic arguments used in the SetMemVar and
        /// GetMemVar calls for "m_arrObjs".
        /// </summary>
        public HtlMap<HtlGUID256, TestObj01> m_arrObjs;

        public override Int32 Save(
            ref HtlElement ptrCurrNode,
            ref String strMemVarName,
            Boolean blnWithSubObjects
            )
        {
            Int32 intResult = 1;
            if (ptrCurrNode == null)
            {
                return 0;
            }

            base.Save(ref ptrCurrNode,ref strMemVarName,blnWithSubObjects);

            intResult &= HtlMemVar.SetMemVar<Boolean>(ref ptrCurrNode, "m_myBool", ref m_myBool);
            intResult &= HtlMemVar.SetMemVar<Int32>(ref ptrCurrNode, "m_myInt01", ref m_myInt01);
            intResult &= HtlMemVar.SetMemVar<Double>(ref ptrCurrNode, "m_myDouble04", ref m_myDouble04);
            intResult &= HtlMemVar.SetMemVar<String>(ref ptrCurrNode, "m_myString", ref m_myString);

            // As in the other container objects, the nested object and the map are written only
            // when sub-objects are requested.
            if (blnWithSubObjects == true)
            {
              intResult &= HtlMemVar.SetMemVar<TestObj01>(ref ptrCurrNode, "m_myTestObj", ref m_myTestObj,blnWithSubObjects);
              intResult &= HtlMemVar.SetMemVar<HtlMap<HtlGUID256, TestObj01>>(ref ptrCurrNode, "m_arrObjs", ref m_arrObjs,blnWithSubObjects);
            }

            return intResult;
        }

        public override Int32 Load(
            ref HtlElement ptrCurrNode,
            ref String strMemVarName
            )
        {
            Int32 intResult = 1;
            if (ptrCurrNode == null)
            {
                return 0;
            }
            base.Load(ref ptrCurrNode,ref strMemVarName);

            intResult &= HtlMemVar.GetMemVar<Boolean>(ref ptrCurrNode, "m_myBool", ref m_myBool);
            intResult &= HtlMemVar.GetMemVar<Int32>(ref ptrCurrNode, "m_myInt01", ref m_myInt01);
            intResult &= HtlMemVar.GetMemVar<Double>(ref ptrCurrNode, "m_myDouble04", ref m_myDouble04);
            intResult &= HtlMemVar.GetMemVar<String>(ref ptrCurrNode, "m_myString", ref m_myString);
            intResult &= HtlMemVar.GetMemVar<TestObj01>(ref ptrCurrNode, "m_myTestObj", ref m_myTestObj);
            // The map already holds the two constructor entries when it is passed in to be loaded.
            intResult &= HtlMemVar.GetMemVar<HtlMap<HtlGUID256, TestObj01>>(ref ptrCurrNode, "m_arrObjs", ref m_arrObjs);

            return intResult;
        }

    }

        /// <summary>
        /// Registers TestObj04Map under the string "TestObj04Map", which matches its m_strType.
        /// </summary>
        public static class HtlTest_TestObj04Map_Register
        {
          static HtlTest_TestObj04Map_Register() {

              HtlBaseFactory.Register<TestObj04Map>("TestObj04Map");
          }
        }


    /// <summary>
    /// Holds a queue of TestObj01 items along with a nested single object, to exercise saving and
    /// loading a FIFO container.
    /// </summary>
    public class TestObj05Queue : HtlBase
    {
        public TestObj05Queue()
        {
            this.m_strType = "TestObj05Queue";
            this.m_objType = HtlObjectType.HTL_USER_OBJECT_01;
            // m_arrObjs is created by its field initializer, which runs before this body, so
            // Enqueue has a queue to add to.
            TestObj01 ptrTestObj = null;

            ptrTestObj = new TestObj01();
            ptrTestObj.m_myDouble04 = 100.0;
            // The int literals -1000 and -1234, and 452 further down, widen implicitly to Int64
            // and Double. The values match those used in TestObj03Vector and TestObj04Map.
            ptrTestObj.m_myLong02 = -1000;
            // Items are enqueued in order, so the item (100.0, -1000) sits at the front ahead of
            // (452.0, -1234).
            m_arrObjs.Enqueue(ptrTestObj);

            ptrTestObj = new TestObj01();
            ptrTestObj.m_myDouble04 = 452;
            ptrTestObj.m_myLong02 = -1234;
            m_arrObjs.Enqueue(ptrTestObj);
        }

        public bool m_myBool = true;
        public Int32 m_myInt01 = 326;
        public Double m_myDouble04 = 2.1234567165374756; // Double
        /// <summary>
        /// Only this string tells the queue object's scalar fields apart from the vector object's.
        /// </summary>
        public String m_myString = "Queue of Objects....";
        public TestObj01 m_myTestObj = new TestObj01();
        public HtlQueue<TestObj01> m_arrObjs = new HtlQueue<TestObj01>();

        public override Int32 Save(
            ref HtlElement ptrCurrNode,
            ref String strMemVarName,
            Boolean blnWithSubObjects
            )
        {
            Int32 intResult = 1;
            if (ptrCurrNode == null)
            {
                return 0;
            }

            base.Save(ref ptrCurrNode,ref strMemVarName,blnWithSubObjects);

            intResult &= HtlMemVar.SetMemVar<Boolean>(ref ptrCurrNode, "m_myBool", ref m_myBool);
            intResult &= HtlMemVar.SetMemVar<Int32>(ref ptrCurrNode, "m_myInt01", ref m_myInt01);
            intResult &= HtlMemVar.SetMemVar<Double>(ref ptrCurrNode, "m_myDouble04", ref m_myDouble04);
            intResult &= HtlMemVar.SetMemVar<String>(ref ptrCurrNode, "m_myString", ref m_myString);

            // The nested object and the queue are written only when blnWithSubObjects is true; the
            // scalar fields above are written in either case.
            if (blnWithSubObjects == true)
            {
              intResult &= HtlMemVar.SetMemVar<TestObj01>(ref ptrCurrNode, "m_myTestObj", ref m_myTestObj,blnWithSubObjects);
              intResult &= HtlMemVar.SetMemVar<HtlQueue<TestObj01>>(ref ptrCurrNode, "m_arrObjs", ref m_arrObjs,blnWithSubObjects);
            }

            return intResult;
        }

        public override Int32 Load(
            ref HtlElement ptrCurrNode,
            ref String strMemVarName
            )
        {
            Int32 intResult = 1;
            if (ptrCurrNode == null)
            {
                return 0;
            }
            base.Load(ref ptrCurrNode,ref strMemVarName);

            intResult &= HtlMemVar.GetMemVar<Boolean>(ref ptrCurrNode, "m_myBool", ref m_myBool);
            intResult &= HtlMemVar.GetMemVar<Int32>(ref ptrCurrNode, "m_myInt01", ref m_myInt01);
            intResult &= HtlMemVar.GetMemVar<Double>(ref ptrCurrNode, "m_myDouble04", ref m_myDouble04);
            intResult &= HtlMemVar.GetMemVar<String>(ref ptrCurrNode, "m_myString", ref m_myString);
            intResult &= HtlMemVar.GetMemVar<TestObj01>(ref ptrCurrNode, "m_myTestObj", ref m_myTestObj);
            // Reads into the queue that already holds the two constructor items, using the same
            // HtlQueue<TestObj01> type that Save wrote.
            intResult &= HtlMemVar.GetMemVar<HtlQueue<TestObj01>>(ref ptrCurrNode, "m_arrObjs", ref m_arrObjs);

            return intResult;
        }
    }

        /// <summary>
        /// Registers TestObj05Queue under "TestObj05Queue", again only once its static constructor
        /// has run.
        /// </summary>
        public static class HtlTest_TestObj05Queue_Register
        {
          static HtlTest_TestObj05Queue_Register() {

              HtlBaseFactory.Register<TestObj05Queue>("TestObj05Queue");
          }
        }   

}
