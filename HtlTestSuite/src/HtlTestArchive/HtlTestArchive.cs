/*
 * Round-trip tests for the archive layer: each test saves an object into an HtlElement tree under
 * the key "rootobject", renders the tree to text with a JSON, XDL or XML writer, and writes that
 * text to a .out file named after the test class. The matching reader then parses the same text
 * into a fresh tree, and the tree is loaded into an object. HtlTestArchive gathers the fifteen
 * tests as children, one per format and test object, covering plain fields, a nested object, and
 * vector, map and queue containers. Inside every RunTest the order is fixed: Save, UpdateIndexes,
 * writer, file output, reset of the target, reader, Load. The container tests also override
 * SetupTest to register TestObj01 with HtlBaseFactory under the name "TestObj01".
 */
using System;
using HTLSharp.HtlTest;
using HTLSharp.HtlGlobal;
using HTLSharp.HtlContainer;
using HTLSharp.HtlBase;
using HTLSharp.HtlArchive;
using HtlArchJSON = HTLSharp.HtlArchive.HtlArchJSON;
using HtlArchXDL = HTLSharp.HtlArchive.HtlArchXDL;
using HtlArchXML = HTLSharp.HtlArchive.HtlArchXML;
using System.IO;


namespace HtlTestSuite.HtlTestArchive
{

    //* canonical parent
    public class HtlTestArchive : HtlTestNode
    {
        /// <summary>
        /// Builds the suite by adding each test as a child: XML first, then XDL, then JSON, each
        /// format in the order simple, nested, vector, map, queue. That is the reverse of the order
        /// in which the classes are defined below.
        /// </summary>
        public HtlTestArchive()
        {
            // ptrChild is reused for every child, and AddNode takes it by ref, so a new test is
            // assigned to it right before each call instead of relying on what it holds afterward.
            HtlTestNode ptrChild = null;

            ptrChild = new HtlTestArch_XML_Obj01Simple();
            this.AddNode(ref ptrChild);

            ptrChild = new HtlTestArch_XML_Obj02Nested();
            this.AddNode(ref ptrChild);

            ptrChild = new HtlTestArch_XML_Obj03Vector();
            this.AddNode(ref ptrChild);

            ptrChild = new HtlTestArch_XML_Obj04Map();
            this.AddNode(ref ptrChild);

            ptrChild = new HtlTestArch_XML_Obj05Queue();
            this.AddNode(ref ptrChild);

            ptrChild = new HtlTestArch_XDL_Obj01Simple();
            this.AddNode(ref ptrChild);

            ptrChild = new HtlTestArch_XDL_Obj02Nested();
            this.AddNode(ref ptrChild);

            ptrChild = new HtlTestArch_XDL_Obj03Vector();
            this.AddNode(ref ptrChild);

            ptrChild = new HtlTestArch_XDL_Obj04Map();
            this.AddNode(ref ptrChild);

            ptrChild = new HtlTestArch_XDL_Obj05Queue();
            this.AddNode(ref ptrChild);

            ptrChild = new HtlTestArch_JSON_Obj01Simple();
            this.AddNode(ref ptrChild);

            ptrChild = new HtlTestArch_JSON_Obj02Nested();
            this.AddNode(ref ptrChild);

            ptrChild = new HtlTestArch_JSON_Obj03Vector();
            this.AddNode(ref ptrChild);

            ptrChild = new HtlTestArch_JSON_Obj04Map();
            this.AddNode(ref ptrChild);

            ptrChild = new HtlTestArch_JSON_Obj05Queue();
            this.AddNode(ref ptrChild);
        }
    }


    //* canonical test
    public class HtlTestArch_JSON_Obj01Simple : HtlTestNode
    {
        /// <summary>
        /// Saves a TestObj01 to JSON, then loads the text back into the same instance after
        /// overwriting its fields. The single return yields 0, and an exception from a save, load
        /// or file call propagates to the caller instead.
        /// </summary>
        public override int RunTest()
        {
            //* save objects
            TestObj01 objSave = new TestObj01();
            string finalDoc = String.Empty;
            // The same docKey variable is passed by ref to both Save and Load, so the loader looks
            // up the root entry under the key the saver used.
            string docKey = "rootobject";

            HtlArchJSON.HtlJSONWriter objJson = new HtlArchJSON.HtlJSONWriter();
            HtlElement objElement = new HtlElement();

            // Save fills objElement with the object's data under docKey, and UpdateIndexes runs
            // next, after the tree is complete and before the writer walks it.
            objSave.Save(ref objElement, ref docKey, true);
            objElement.UpdateIndexes();
            // The writer renders the tree into finalDoc, which starts as String.Empty and is
            // passed by ref. The load below parses finalDoc from memory, not from the file.
            objJson.SaveJSONTree(ref objElement, ref finalDoc, true);

            // The path is relative, so the file lands in the process's current directory, and this
            // StreamWriter constructor overwrites any existing file of that name. Close flushes
            // the text and releases the handle.
            StreamWriter objStream = new StreamWriter("HtlTestArch_JSON_Obj01Simple.out");
            objStream.Write(finalDoc);
            objStream.Close();

            //* load objects
            objSave.m_myBool = false;
            // Fields are overwritten before loading so they no longer carry the saved values, and
            // after Load each holds either what Load assigned or the value set here. m_myLong02
            // takes the int -1 widened to long, and m_myDouble04 takes -1.0f widened to double,
            // which is exactly -1.0.
            objSave.m_myInt01 = -1;
            objSave.m_myLong02 = -1;
            objSave.m_mySingle03 = -1.0f;
            objSave.m_myDouble04 = -1.0f;
            objSave.m_myString = "null";

            // A new element and a new index receive the parsed tree, so nothing built during the
            // save is reused by the load.
            HtlElementIndex objElementIndex = new HtlElementIndex();
            HtlArchJSON.HtlJSONReader objReader = new HtlArchJSON.HtlJSONReader();
            HtlElement objSaveElement = new HtlElement();

            // The reader parses finalDoc into objSaveElement and objElementIndex, then Load reads
            // the entry named by docKey back into objSave.
            objReader.LoadJSONTree(ref objSaveElement, ref finalDoc, ref objElementIndex);
            objSave.Load(ref objSaveElement, ref docKey);

            return (0);
        }
    }

    //* canonical test
    public class HtlTestArch_JSON_Obj02Nested : HtlTestNode
    {
        /// <summary>
        /// The same JSON round trip as the simple test, but for TestObj02, which also carries a
        /// nested m_myTestObj that is reset before loading.
        /// </summary>
        public override int RunTest()
        {
            //* save objects
            TestObj02 objSave = new TestObj02();
            string finalDoc = String.Empty;
            string docKey = "rootobject";

            HtlArchJSON.HtlJSONWriter objJson = new HtlArchJSON.HtlJSONWriter();
            HtlElement objElement = new HtlElement();

            objSave.Save(ref objElement, ref docKey, true);
            objElement.UpdateIndexes();
            objJson.SaveJSONTree(ref objElement, ref finalDoc, true);

            StreamWriter objStream = new StreamWriter("HtlTestArch_JSON_Obj02Nested.out");
            objStream.Write(finalDoc);
            objStream.Close();

            //* load objects
            objSave.m_myBool = false;
            // Only m_myBool, m_myInt01, m_myDouble04 and m_myString are overwritten here, so
            // fields of TestObj02 not assigned in this block keep their saved values into the
            // load.
            objSave.m_myInt01 = -1;
            objSave.m_myDouble04 = -1.0f;
            objSave.m_myString = "null";
            // Reset works through the nested object's own method, so after Load the nested state
            // is whatever Load assigned on top of that reset state.
            objSave.m_myTestObj.Reset();

            HtlElementIndex objElementIndex = new HtlElementIndex();
            HtlArchJSON.HtlJSONReader objReader = new HtlArchJSON.HtlJSONReader();
            HtlElement objSaveElement = new HtlElement();

            objReader.LoadJSONTree(ref objSaveElement, ref finalDoc, ref objElementIndex);
            objSave.Load(ref objSaveElement, ref docKey);

            return (0);
        }
    }


    //* canonical test
    public class HtlTestArch_JSON_Obj03Vector : HtlTestNode
    {

        /// <summary>
        /// Registers TestObj01 with HtlBaseFactory under the string "TestObj01", the same text as
        /// its class name. Among the tests here, only the vector, map and queue tests override
        /// SetupTest.
        /// </summary>
        public override int SetupTest()
        {
            HtlBaseFactory.Register <TestObj01> ("TestObj01");

            return (0);
        }

        /// <summary>
        /// Round trip for TestObj03Vector through JSON. Unlike the simple and nested tests, it
        /// loads into a second instance rather than the one that was saved.
        /// </summary>
        public override int RunTest()
        {
            //* save objects
            TestObj03Vector objSave = new TestObj03Vector();
            string finalDoc = String.Empty;
            string docKey = "rootobject";

            HtlArchJSON.HtlJSONWriter objJson = new HtlArchJSON.HtlJSONWriter();
            HtlElement objElement = new HtlElement();

            objSave.Save(ref objElement, ref docKey, true);
            objElement.UpdateIndexes();
            objJson.SaveJSONTree(ref objElement, ref finalDoc, true);

            StreamWriter objStream = new StreamWriter("HtlTestArch_JSON_Obj03Vector.out");
            objStream.Write(finalDoc);
            objStream.Close();

            //* load objects
            TestObj03Vector objSaveTest = new TestObj03Vector();
            // The freshly constructed instance has its m_arrObjs emptied, so every entry present
            // after Load was added by Load from the parsed document.
            objSaveTest.m_arrObjs.Clear();

            HtlElementIndex objElementIndex = new HtlElementIndex();
            HtlArchJSON.HtlJSONReader objReader = new HtlArchJSON.HtlJSONReader();
            HtlElement objSaveElement = new HtlElement();

            objReader.LoadJSONTree(ref objSaveElement, ref finalDoc, ref objElementIndex);
            objSaveTest.Load(ref objSaveElement, ref docKey);

            return (0);
        }
    }


	//* canonical test
    public class HtlTestArch_JSON_Obj04Map : HtlTestNode
    {
        /// <summary>
        /// The same registration as in the vector test; each container test repeats it in its own
        /// SetupTest rather than sharing one.
        /// </summary>
        public override int SetupTest()
        {
            HtlBaseFactory.Register<TestObj01>("TestObj01");

            return (0);
        }


        /// <summary>
        /// Round trip for TestObj04Map through JSON, following the vector test step for step with
        /// the map type.
        /// </summary>
        public override int RunTest()
        {
            //* save objects
            TestObj04Map objSave = new TestObj04Map();
            string finalDoc = String.Empty;
            string docKey = "rootobject";

            HtlArchJSON.HtlJSONWriter objJson = new HtlArchJSON.HtlJSONWriter();
            HtlElement objElement = new HtlElement();

            objSave.Save(ref objElement, ref docKey, true);
            objElement.UpdateIndexes();
            objJson.SaveJSONTree(ref objElement, ref finalDoc, true);

            StreamWriter objStream = new StreamWriter("HtlTestArch_JSON_Obj04Map.out");
            objStream.Write(finalDoc);
            objStream.Close();

            //* load objects
            TestObj04Map objSaveTest = new TestObj04Map();
            // Clearing the new instance's m_arrObjs removes whatever its constructor put there,
            // leaving Load as the only source of entries.
            objSaveTest.m_arrObjs.Clear();

            HtlElementIndex objElementIndex = new HtlElementIndex();
            HtlArchJSON.HtlJSONReader objReader = new HtlArchJSON.HtlJSONReader();
            HtlElement objSaveElement = new HtlElement();

            objReader.LoadJSONTree(ref objSaveElement, ref finalDoc, ref objElementIndex);
            objSaveTest.Load(ref objSaveElement, ref docKey);

            return (0);
        }
    }


	//* canonical test
    public class HtlTestArch_JSON_Obj05Queue : HtlTestNode
    {
        /// <summary>
        /// Registers TestObj01 under "TestObj01" for the queue round trip, as the other container
        /// tests do.
        /// </summary>
        public override int SetupTest()
        {
            HtlBaseFactory.Register<TestObj01>("TestObj01");

            return (0);
        }

        /// <summary>
        /// Queue variant of the JSON container round trip, writing to
        /// HtlTestArch_JSON_Obj05Queue.out.
        /// </summary>
        public override int RunTest()
        {
            //* save objects
            TestObj05Queue objSave = new TestObj05Queue();
            string finalDoc = String.Empty;
            string docKey = "rootobject";

            HtlArchJSON.HtlJSONWriter objJson = new HtlArchJSON.HtlJSONWriter();
            HtlElement objElement = new HtlElement();

            objSave.Save(ref objElement, ref docKey, true);
            objElement.UpdateIndexes();
            objJson.SaveJSONTree(ref objElement, ref finalDoc, true);

            StreamWriter objStream = new StreamWriter("HtlTestArch_JSON_Obj05Queue.out");
            objStream.Write(finalDoc);
            objStream.Close();

            //* load objects
            TestObj05Queue objSaveTest = new TestObj05Queue();
            // Emptied as in the vector and map tests, so the queue's contents after Load come only
            // from the document.
            objSaveTest.m_arrObjs.Clear();

            HtlElementIndex objElementIndex = new HtlElementIndex();
            HtlArchJSON.HtlJSONReader objReader = new HtlArchJSON.HtlJSONReader();
            HtlElement objSaveElement = new HtlElement();

            objReader.LoadJSONTree(ref objSaveElement, ref finalDoc, ref objElementIndex);
            objSaveTest.Load(ref objSaveElement, ref docKey);

            return (0);
        }
    }

    
    //* canonical test
    public class HtlTestArch_XDL_Obj01Simple : HtlTestNode
    {
        /// <summary>
        /// Same steps as the JSON simple test, but with the XDL writer and reader in place of the
        /// JSON pair; the output goes to HtlTestArch_XDL_Obj01Simple.out.
        /// </summary>
        public override int RunTest()
        {
            //* save objects
            TestObj01 objSave = new TestObj01();
            string finalDoc = String.Empty;
            string docKey = "rootobject";

            HtlArchXDL.HtlXDLWriter objXDL = new HtlArchXDL.HtlXDLWriter();
            HtlElement objElement = new HtlElement();

            objSave.Save(ref objElement, ref docKey, true);
            objElement.UpdateIndexes();
            // SaveXDLTree renders the indexed tree into finalDoc, and LoadXDLTree parses that
            // string back below. In every test here, text from one format's writer is read only by
            // the same format's reader.
            objXDL.SaveXDLTree(ref objElement, ref finalDoc, true);

            StreamWriter objStream = new StreamWriter("HtlTestArch_XDL_Obj01Simple.out");
            objStream.Write(finalDoc);
            objStream.Close();

            //* load objects
            objSave.m_myBool = false;
            // The same overwrite values as the JSON simple test, set on the saved instance before
            // it is reloaded from the XDL text.
            objSave.m_myInt01 = -1;
            objSave.m_myLong02 = -1;
            objSave.m_mySingle03 = -1.0f;
            objSave.m_myDouble04 = -1.0f;
            objSave.m_myString = "null";

            HtlElementIndex objElementIndex = new HtlElementIndex();
            HtlArchXDL.HtlXDLReader objReader = new HtlArchXDL.HtlXDLReader();
            HtlElement objSaveElement = new HtlElement();

            // A new element and index receive the parsed XDL tree, and Load then fills objSave
            // from the "rootobject" entry.
            objReader.LoadXDLTree(ref objSaveElement, ref finalDoc, ref objElementIndex);
            objSave.Load(ref objSaveElement, ref docKey);

            return (0);
        }
    }

    //* canonical test
    public class HtlTestArch_XDL_Obj02Nested : HtlTestNode
    {
        /// <summary>
        /// Nested-object round trip through XDL, mirroring the JSON nested test.
        /// </summary>
        public override int RunTest()
        {
            //* save objects
            TestObj02 objSave = new TestObj02();
            string finalDoc = String.Empty;
            string docKey = "rootobject";

            HtlArchXDL.HtlXDLWriter objXDL = new HtlArchXDL.HtlXDLWriter();
            HtlElement objElement = new HtlElement();

            objSave.Save(ref objElement, ref docKey, true);
            objElement.UpdateIndexes();
            objXDL.SaveXDLTree(ref objElement, ref finalDoc, true);

            StreamWriter objStream = new StreamWriter("HtlTestArch_XDL_Obj02Nested.out");
            objStream.Write(finalDoc);
            objStream.Close();

            //* load objects
            objSave.m_myBool = false;
            objSave.m_myInt01 = -1;
            objSave.m_myDouble04 = -1.0f;
            objSave.m_myString = "null";
            // The nested member is reset by its own Reset method before the load, as in the JSON
            // nested test.
            objSave.m_myTestObj.Reset();

            HtlElementIndex objElementIndex = new HtlElementIndex();
            HtlArchXDL.HtlXDLReader objReader = new HtlArchXDL.HtlXDLReader();
            HtlElement objSaveElement = new HtlElement();

            objReader.LoadXDLTree(ref objSaveElement, ref finalDoc, ref objElementIndex);
            objSave.Load(ref objSaveElement, ref docKey);

            return (0);
        }
    }


    //* canonical test
    public class HtlTestArch_XDL_Obj03Vector : HtlTestNode
    {

        /// <summary>
        /// Registers TestObj01 under the name "TestObj01" for the XDL vector round trip.
        /// </summary>
        public override int SetupTest()
        {
            HtlBaseFactory.Register<TestObj01>("TestObj01");

            return (0);
        }

        /// <summary>
        /// Vector round trip through XDL, saving one TestObj03Vector and loading into a second
        /// instance.
        /// </summary>
        public override int RunTest()
        {
            //* save objects
            TestObj03Vector objSave = new TestObj03Vector();
            string finalDoc = String.Empty;
            string docKey = "rootobject";

            HtlArchXDL.HtlXDLWriter objXDL = new HtlArchXDL.HtlXDLWriter();
            HtlElement objElement = new HtlElement();

            objSave.Save(ref objElement, ref docKey, true);
            objElement.UpdateIndexes();
            objXDL.SaveXDLTree(ref objElement, ref finalDoc, true);

            StreamWriter objStream = new StreamWriter("HtlTestArch_XDL_Obj03Vector.out");
            objStream.Write(finalDoc);
            objStream.Close();

            //* load objects
            TestObj03Vector objSaveTest = new TestObj03Vector();
            // Empties the target's m_arrObjs so entries after Load come only from the parsed XDL
            // text.
            objSaveTest.m_arrObjs.Clear();

            HtlElementIndex objElementIndex = new HtlElementIndex();
            HtlArchXDL.HtlXDLReader objReader = new HtlArchXDL.HtlXDLReader();
            HtlElement objSaveElement = new HtlElement();

            objReader.LoadXDLTree(ref objSaveElement, ref finalDoc, ref objElementIndex);
            objSaveTest.Load(ref objSaveElement, ref docKey);

            return (0);
        }
    }


    //* canonical test
    public class HtlTestArch_XDL_Obj04Map : HtlTestNode
    {
        /// <summary>
        /// Same factory registration as the other container tests, made in this test's own
        /// SetupTest.
        /// </summary>
        public override int SetupTest()
        {
            HtlBaseFactory.Register<TestObj01>("TestObj01");

            return (0);
        }


        /// <summary>
        /// Map round trip through XDL, mirroring the JSON map test.
        /// </summary>
        public override int RunTest()
        {
            //* save objects
            TestObj04Map objSave = new TestObj04Map();
            string finalDoc = String.Empty;
            string docKey = "rootobject";

            HtlArchXDL.HtlXDLWriter objXDL = new HtlArchXDL.HtlXDLWriter();
            HtlElement objElement = new HtlElement();

            objSave.Save(ref objElement, ref docKey, true);
            objElement.UpdateIndexes();
            objXDL.SaveXDLTree(ref objElement, ref finalDoc, true);

            StreamWriter objStream = new StreamWriter("HtlTestArch_XDL_Obj04Map.out");
            objStream.Write(finalDoc);
            objStream.Close();

            //* load objects
            TestObj04Map objSaveTest = new TestObj04Map();
            // Clears the constructor's contents from the new map instance before Load fills it.
            objSaveTest.m_arrObjs.Clear();

            HtlElementIndex objElementIndex = new HtlElementIndex();
            HtlArchXDL.HtlXDLReader objReader = new HtlArchXDL.HtlXDLReader();
            HtlElement objSaveElement = new HtlElement();

            objReader.LoadXDLTree(ref objSaveElement, ref finalDoc, ref objElementIndex);
            objSaveTest.Load(ref objSaveElement, ref docKey);

            return (0);
        }
    }


    //* canonical test
    public class HtlTestArch_XDL_Obj05Queue : HtlTestNode
    {
        /// <summary>
        /// Registers TestObj01 under "TestObj01" before the XDL queue round trip.
        /// </summary>
        public override int SetupTest()
        {
            HtlBaseFactory.Register<TestObj01>("TestObj01");

            return (0);
        }

        /// <summary>
        /// Queue round trip through XDL, writing to HtlTestArch_XDL_Obj05Queue.out.
        /// </summary>
        public override int RunTest()
        {
            //* save objects
            TestObj05Queue objSave = new TestObj05Queue();
            string finalDoc = String.Empty;
            string docKey = "rootobject";

            HtlArchXDL.HtlXDLWriter objXDL = new HtlArchXDL.HtlXDLWriter();
            HtlElement objElement = new HtlElement();

            objSave.Save(ref objElement, ref docKey, true);
            objElement.UpdateIndexes();
            objXDL.SaveXDLTree(ref objElement, ref finalDoc, true);

            StreamWriter objStream = new StreamWriter("HtlTestArch_XDL_Obj05Queue.out");
            objStream.Write(finalDoc);
            objStream.Close();

            //* load objects
            TestObj05Queue objSaveTest = new TestObj05Queue();
            // Emptied so the queue's contents after Load come only from the parsed document.
            objSaveTest.m_arrObjs.Clear();

            HtlElementIndex objElementIndex = new HtlElementIndex();
            HtlArchXDL.HtlXDLReader objReader = new HtlArchXDL.HtlXDLReader();
            HtlElement objSaveElement = new HtlElement();

            objReader.LoadXDLTree(ref objSaveElement, ref finalDoc, ref objElementIndex);
            objSaveTest.Load(ref objSaveElement, ref docKey);

            return (0);
        }
    }



      //* canonical test
    public class HtlTestArch_XML_Obj01Simple : HtlTestNode
    {
        /// <summary>
        /// Simple-object round trip through XML. Although it is the first child added to the suite,
        /// its steps match the JSON and XDL simple tests.
        /// </summary>
        public override int RunTest()
        {
            //* save objects
            TestObj01 objSave = new TestObj01();
            string finalDoc = String.Empty;
            string docKey = "rootobject";

            HtlArchXML.HtlXMLWriter objXML = new HtlArchXML.HtlXMLWriter();
            HtlElement objElement = new HtlElement();

            objSave.Save(ref objElement, ref docKey, true);
            objElement.UpdateIndexes();
            // SaveXMLTree renders the indexed tree into finalDoc, which LoadXMLTree parses back
            // below.
            objXML.SaveXMLTree(ref objElement, ref finalDoc, true);

            StreamWriter objStream = new StreamWriter("HtlTestArch_XML_Obj01Simple.out");
            objStream.Write(finalDoc);
            objStream.Close();

            //* load objects
            objSave.m_myBool = false;
            // Fields are overwritten before the reload, with the same int-to-long and
            // float-to-double widening as in the JSON simple test.
            objSave.m_myInt01 = -1;
            objSave.m_myLong02 = -1;
            objSave.m_mySingle03 = -1.0f;
            objSave.m_myDouble04 = -1.0f;
            objSave.m_myString = "null";

            HtlElementIndex objElementIndex = new HtlElementIndex();
            HtlArchXML.HtlXMLReader objReader = new HtlArchXML.HtlXMLReader();
            HtlElement objSaveElement = new HtlElement();

            // Parses the XML text into a fresh tree and index, then loads the "rootobject" entry
            // back into objSave.
            objReader.LoadXMLTree(ref objSaveElement, ref finalDoc, ref objElementIndex);
            objSave.Load(ref objSaveElement, ref docKey);

            return (0);
        }
    }

    //* canonical test
    public class HtlTestArch_XML_Obj02Nested : HtlTestNode
    {
        /// <summary>
        /// Nested-object round trip through XML, mirroring the JSON and XDL nested tests.
        /// </summary>
        public override int RunTest()
        {
            //* save objects
            TestObj02 objSave = new TestObj02();
            string finalDoc = String.Empty;
            string docKey = "rootobject";

            HtlArchXML.HtlXMLWriter objXML = new HtlArchXML.HtlXMLWriter();
            HtlElement objElement = new HtlElement();

            objSave.Save(ref objElement, ref docKey, true);
            objElement.UpdateIndexes();
            objXML.SaveXMLTree(ref objElement, ref finalDoc, true);

            StreamWriter objStream = new StreamWriter("HtlTestArch_XML_Obj02Nested.out");
            objStream.Write(finalDoc);
            objStream.Close();

            //* load objects
            objSave.m_myBool = false;
            objSave.m_myInt01 = -1;
            objSave.m_myDouble04 = -1.0f;
            objSave.m_myString = "null";
            // Resets the nested member so its state after Load reflects what Load assigned.
            objSave.m_myTestObj.Reset();

            HtlElementIndex objElementIndex = new HtlElementIndex();
            HtlArchXML.HtlXMLReader objReader = new HtlArchXML.HtlXMLReader();
            HtlElement objSaveElement = new HtlElement();

            objReader.LoadXMLTree(ref objSaveElement, ref finalDoc, ref objElementIndex);
            objSave.Load(ref objSaveElement, ref docKey);

            return (0);
        }
    }


    //* canonical test
    public class HtlTestArch_XML_Obj03Vector : HtlTestNode
    {

        /// <summary>
        /// Registers TestObj01 under "TestObj01" for the XML vector round trip.
        /// </summary>
        public override int SetupTest()
        {
            HtlBaseFactory.Register<TestObj01>("TestObj01");

            return (0);
        }

        /// <summary>
        /// Vector round trip through XML, loading into a second TestObj03Vector rather than the
        /// saved one.
        /// </summary>
        public override int RunTest()
        {
            //* save objects
            TestObj03Vector objSave = new TestObj03Vector();
            string finalDoc = String.Empty;
            string docKey = "rootobject";

            HtlArchXML.HtlXMLWriter objXML = new HtlArchXML.HtlXMLWriter();
            HtlElement objElement = new HtlElement();

            objSave.Save(ref objElement, ref docKey, true);
            objElement.UpdateIndexes();
            objXML.SaveXMLTree(ref objElement, ref finalDoc, true);

            StreamWriter objStream = new StreamWriter("HtlTestArch_XML_Obj03Vector.out");
            objStream.Write(finalDoc);
            objStream.Close();

            //* load objects
            TestObj03Vector objSaveTest = new TestObj03Vector();
            // Empties the target's m_arrObjs so Load is the only source of its entries.
            objSaveTest.m_arrObjs.Clear();

            HtlElementIndex objElementIndex = new HtlElementIndex();
            HtlArchXML.HtlXMLReader objReader = new HtlArchXML.HtlXMLReader();
            HtlElement objSaveElement = new HtlElement();

            objReader.LoadXMLTree(ref objSaveElement, ref finalDoc, ref objElementIndex);
            objSaveTest.Load(ref objSaveElement, ref docKey);

            return (0);
        }
    }


    //* canonical test
    public class HtlTestArch_XML_Obj04Map : HtlTestNode
    {
        /// <summary>
        /// Same registration as the other container tests, repeated in this test's SetupTest.
        /// </summary>
        public override int SetupTest()
        {
            HtlBaseFactory.Register<TestObj01>("TestObj01");

            return (0);
        }


        /// <summary>
        /// Map round trip through XML, mirroring the JSON and XDL map tests.
        /// </summary>
        public override int RunTest()
        {
            //* save objects
            TestObj04Map objSave = new TestObj04Map();
            string finalDoc = String.Empty;
            string docKey = "rootobject";

            HtlArchXML.HtlXMLWriter objXML = new HtlArchXML.HtlXMLWriter();
            HtlElement objElement = new HtlElement();

            objSave.Save(ref objElement, ref docKey, true);
            objElement.UpdateIndexes();
            objXML.SaveXMLTree(ref objElement, ref finalDoc, true);

            StreamWriter objStream = new StreamWriter("HtlTestArch_XML_Obj04Map.out");
            objStream.Write(finalDoc);
            objStream.Close();

            //* load objects
            TestObj04Map objSaveTest = new TestObj04Map();
            // Clears the new map instance's m_arrObjs before Load fills it from the XML text.
            objSaveTest.m_arrObjs.Clear();

            HtlElementIndex objElementIndex = new HtlElementIndex();
            HtlArchXML.HtlXMLReader objReader = new HtlArchXML.HtlXMLReader();
            HtlElement objSaveElement = new HtlElement();

            objReader.LoadXMLTree(ref objSaveElement, ref finalDoc, ref objElementIndex);
            objSaveTest.Load(ref objSaveElement, ref docKey);

            return (0);
        }
    }


    //* canonical test
    public class HtlTestArch_XML_Obj05Queue : HtlTestNode
    {
        /// <summary>
        /// Registers TestObj01 under "TestObj01" for the XML queue round trip.
        /// </summary>
        public override int SetupTest()
        {
            HtlBaseFactory.Register<TestObj01>("TestObj01");

            return (0);
        }

        /// <summary>
        /// Queue round trip through XML, and the last of the fifteen tests defined here.
        /// </summary>
        public override int RunTest()
        {
            //* save objects
            TestObj05Queue objSave = new TestObj05Queue();
            string finalDoc = String.Empty;
            string docKey = "rootobject";

            HtlArchXML.HtlXMLWriter objXML = new HtlArchXML.HtlXMLWriter();
            HtlElement objElement = new HtlElement();

            objSave.Save(ref objElement, ref docKey, true);
            objElement.UpdateIndexes();
            objXML.SaveXMLTree(ref objElement, ref finalDoc, true);

            StreamWriter objStream = new StreamWriter("HtlTestArch_XML_Obj05Queue.out");
            objStream.Write(finalDoc);
            objStream.Close();

            //* load objects
            TestObj05Queue objSaveTest = new TestObj05Queue();
            // Emptied so the queue's contents after Load come only from the parsed XML document.
            objSaveTest.m_arrObjs.Clear();

            HtlElementIndex objElementIndex = new HtlElementIndex();
            HtlArchXML.HtlXMLReader objReader = new HtlArchXML.HtlXMLReader();
            HtlElement objSaveElement = new HtlElement();

            objReader.LoadXMLTree(ref objSaveElement, ref finalDoc, ref objElementIndex);
            // Load reads the "rootobject" entry into the new queue instance, and the method then
            // returns 0.
            objSaveTest.Load(ref objSaveElement, ref docKey);

            return (0);
        }
    }
}
