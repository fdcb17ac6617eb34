/*
 * Checks the archive layer with xUnit. Objects are saved into element trees, written as XML, XDL
 * or JSON, read back and loaded into second objects whose fields are then compared. RoundTrip
 * carries each object through a writer and a reader. Containers can recreate their items only
 * after the item types are registered with HtlBaseFactory, so that registration comes before the
 * container round trips. Other tests cover JSON escapes and malformed text, HtlMemVar on missing
 * names and unsupported types, element tree editing and levels, index comparisons, enum text
 * fallbacks, and how the XML and XDL readers handle declarations, attributes and quoting.
 */
using System;
using System.Threading.Tasks;
using HTLSharp.HtlArchive;
using HTLSharp.HtlArchive.HtlArchJSON;
using HTLSharp.HtlArchive.HtlArchXDL;
using HTLSharp.HtlArchive.HtlArchXML;
using HTLSharp.HtlBase;
using HTLSharp.HtlGlobal;
using HTLSharp.HtlGUID;
using HTLSharp.HtlObject;
using HtlTestSuite.HtlTestArchive;
using Xunit;

namespace HtlSharpTests
{
    public class ArchiveTests
    {
        /// <summary>
        /// Saves objSave as the suite's archive nodes do, writes it in strFormat, reads the text
        /// back into a fresh element and loads objLoad from it.
        /// </summary>
        private static void RoundTrip(string strFormat, HtlBase objSave, HtlBase objLoad)
        {
            // The top element is saved under this name, and the check after the read expects the
            // reader to restore it.
            string strKey = "rootobject";
            string strDoc = string.Empty;
            HtlElement objElement = new HtlElement();
            HtlElement objRead = new HtlElement();
            HtlElementIndex objIndex = new HtlElementIndex();

            Assert.Equal(1, objSave.Save(ref objElement, ref strKey, true));
            // Levels and indexes are refreshed before any writer runs; the JSON writer repeats
            // this itself.
            objElement.UpdateIndexes();
            if (strFormat == "XML")
            {
                // The XML and XDL writers' return values are not checked here; only the reads must
                // return 1.
                new HtlXMLWriter().SaveXMLTree(ref objElement, ref strDoc, true);
                Assert.Equal(1, new HtlXMLReader().LoadXMLTree(ref objRead, ref strDoc, ref objIndex));
            }
            else if (strFormat == "XDL")
            {
                new HtlXDLWriter().SaveXDLTree(ref objElement, ref strDoc, true);
                Assert.Equal(1, new HtlXDLReader().LoadXDLTree(ref objRead, ref strDoc, ref objIndex));
            }
            else
            {
                Assert.Equal(1, new HtlJSONWriter().SaveJSONTree(ref objElement, ref strDoc, true));
                Assert.Equal(1, new HtlJSONReader().LoadJSONTree(ref objRead, ref strDoc, ref objIndex));
            }
            Assert.Equal(strKey, objRead.m_strName);
            // Load gets the element rebuilt from text, not the one Save filled, so it sees only
            // what survived the format.
            Assert.Equal(1, objLoad.Load(ref objRead, ref strKey));
        }

        /// <summary>
        /// An item type that only its m_strType names, where the JSON form has no "T" attribute.
        /// </summary>
        private class ChildObj : TestObj01
        {
            /// <summary>
            /// Because this type name differs from TestObj01, the IsType checks on loaded
            /// containers show that each item was recreated from its saved type name.
            /// </summary>
            public ChildObj() { m_strType = "ChildObj"; }
        }

        /// <summary>
        /// Reads strDoc with the XML or the XDL reader, failing if the read takes more than a few
        /// seconds instead of hanging the run.
        /// </summary>
        private static HtlElement Read(bool blnXml, string strDoc)
        {
            HtlElement objTop = new HtlElement();
            // The lambda captures objTop and strDoc, so the ref arguments reach the same variables
            // that are returned below. If the wait times out, the task is left running.
            Task<int> objRead = Task.Run(() =>
            {
                HtlElementIndex objIndex = new HtlElementIndex();
                return blnXml ? new HtlXMLReader().LoadXMLTree(ref objTop, ref strDoc, ref objIndex)
                              : new HtlXDLReader().LoadXDLTree(ref objTop, ref strDoc, ref objIndex);
            });
            Assert.True(objRead.Wait(TimeSpan.FromSeconds(10)), "the read did not finish");
            // Result is read only after Wait succeeded, so it does not block.
            Assert.Equal(1, objRead.Result);
            return objTop;
        }

        /// <summary>
        /// Single and double fields are compared exactly. This holds because HtlNode writes them
        /// with the "R" format, which parses back to the same value.
        /// </summary>
        private static void AssertObj01(TestObj01 objExpected, TestObj01 objActual)
        {
            Assert.NotNull(objActual);
            Assert.Equal(objExpected.m_myBool, objActual.m_myBool);
            Assert.Equal(objExpected.m_myInt01, objActual.m_myInt01);
            Assert.Equal(objExpected.m_myLong02, objActual.m_myLong02);
            Assert.Equal(objExpected.m_mySingle03, objActual.m_mySingle03);
            Assert.Equal(objExpected.m_myDouble04, objActual.m_myDouble04);
            Assert.Equal(objExpected.m_myString, objActual.m_myString);
        }

        [Theory]
        [InlineData("XML")]
        [InlineData("XDL")]
        [InlineData("JSON")]
        public void TestObjectsRoundTripFieldByField(string strFormat)
        {
            // As the suite's SetupTest does, so the containers can create their items by name.
            HtlBaseFactory.Register<TestObj01>("TestObj01");
            // ChildObj is registered under the same name its constructor sets in m_strType, which
            // is the name its container saves for it.
            HtlBaseFactory.Register<ChildObj>("ChildObj");
            // It is typed as TestObj01 so it fits the containers of TestObj01 and can be passed by
            // ref to Insert.
            TestObj01 objChild = new ChildObj();

            TestObj01 obj01 = new TestObj01();
            TestObj01 obj01Load = new TestObj01();
            obj01Load.Reset();
            RoundTrip(strFormat, obj01, obj01Load);
            AssertObj01(obj01, obj01Load);

            TestObj02 obj02 = new TestObj02();
            TestObj02 obj02Load = new TestObj02();
            // The load target starts from these values, so a field that Load did not fill shows up
            // as a mismatch, unless the saved value happens to be the same.
            obj02Load.m_myBool = false;
            obj02Load.m_myInt01 = -1;
            obj02Load.m_myDouble04 = -1.0;
            obj02Load.m_myString = "null";
            obj02Load.m_myTestObj.Reset();
            RoundTrip(strFormat, obj02, obj02Load);
            Assert.Equal(obj02.m_myBool, obj02Load.m_myBool);
            Assert.Equal(obj02.m_myInt01, obj02Load.m_myInt01);
            Assert.Equal(obj02.m_myDouble04, obj02Load.m_myDouble04);
            Assert.Equal(obj02.m_myString, obj02Load.m_myString);
            AssertObj01(obj02.m_myTestObj, obj02Load.m_myTestObj);

            TestObj03Vector obj03 = new TestObj03Vector();
            TestObj03Vector obj03Load = new TestObj03Vector();
            // Emptying the target means the count afterwards comes only from loading. The two
            // items the saved container already holds plus objChild give 3, with objChild at index
            // 2.
            obj03Load.m_arrObjs.Clear();
            obj03.m_arrObjs.PushBack(objChild);
            RoundTrip(strFormat, obj03, obj03Load);
            Assert.Equal(3, obj03Load.m_arrObjs.Size());
            Assert.IsType<ChildObj>(obj03Load.m_arrObjs.At(2));
            AssertObj01(obj03.m_arrObjs.At(0), obj03Load.m_arrObjs.At(0));
            AssertObj01(obj03.m_arrObjs.At(1), obj03Load.m_arrObjs.At(1));

            TestObj04Map obj04 = new TestObj04Map();
            TestObj04Map obj04Load = new TestObj04Map();
            obj04Load.m_arrObjs.Clear();
            // The key is a new HtlGUID256 with random values, so keys are compared by their text
            // after the load. Only the first two items get field checks; the third is checked only
            // for its type.
            obj04.m_arrObjs.Insert(new HtlGUID256(), ref objChild);
            RoundTrip(strFormat, obj04, obj04Load);
            Assert.Equal(3, obj04Load.m_arrObjs.Size());
            Assert.IsType<ChildObj>(obj04Load.m_arrObjs.At(2));
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal(obj04.m_arrObjs.AtKey(i).ToString(), obj04Load.m_arrObjs.AtKey(i).ToString());
                AssertObj01(obj04.m_arrObjs.At(i), obj04Load.m_arrObjs.At(i));
            }

            TestObj05Queue obj05 = new TestObj05Queue();
            TestObj05Queue obj05Load = new TestObj05Queue();
            obj05Load.m_arrObjs.Clear();
            obj05.m_arrObjs.Enqueue(objChild);
            RoundTrip(strFormat, obj05, obj05Load);
            Assert.Equal(3, obj05Load.m_arrObjs.Size());
            Assert.IsType<ChildObj>(obj05Load.m_arrObjs.At(2));
            AssertObj01(obj05.m_arrObjs.At(0), obj05Load.m_arrObjs.At(0));
            AssertObj01(obj05.m_arrObjs.At(1), obj05Load.m_arrObjs.At(1));
        }

        [Fact]
        public void HtlObjectGuidRoundTripsThroughXml()
        {
            // Equal GUID text after the load shows that objLoad took its GUID from the XML.
            HtlObject objSave = new HtlObject();
            HtlObject objLoad = new HtlObject();
            RoundTrip("XML", objSave, objLoad);
            Assert.Equal(objSave.m_objGUID.ToString(), objLoad.m_objGUID.ToString());

            HtlBase objBase = new HtlBase();
            HtlElement objNode = new HtlElement();
            string strName = "base";
            // A plain HtlBase saves and loads on the same node directly, with no writer or reader
            // in between.
            Assert.Equal(1, objBase.Save(ref objNode, ref strName, true));
            Assert.Equal(1, objBase.Load(ref objNode, ref strName));
        }

        [Fact]
        public void JsonEscapesReadBackAndMalformedTextFails()
        {
            TestObj01 objSave = new TestObj01();
            objSave.m_myString = "say \"hi\" \\ C:\\dir\r\nnext\tline\u0001";
            TestObj01 objLoad = new TestObj01();
            objLoad.Reset();
            RoundTrip("JSON", objSave, objLoad);
            Assert.Equal(objSave.m_myString, objLoad.m_myString);

            HtlJSONReader objReader = new HtlJSONReader();
            // The first text lacks the outer closing brace, so the search after the inner '}'
            // finds nothing and gives -1. The second has '{' where the colon after the name must
            // be.
            foreach (string strBad in new[] { "{\"rootobject\": {\"a\": \"1\"}", "{\"rootobject\" {\"a\": \"1\"}}" })
            {
                string strInput = strBad;
                HtlElement objTop = new HtlElement();
                HtlElementIndex objIndex = new HtlElementIndex();
                Assert.Equal(-1, objReader.LoadJSONTree(ref objTop, ref strInput, ref objIndex));
            }
            string strEmpty = string.Empty;
            HtlElement objEmpty = new HtlElement();
            HtlElementIndex objEmptyIndex = new HtlElementIndex();
            // Text with no non-whitespace character at all returns 0, not -1.
            Assert.Equal(0, objReader.LoadJSONTree(ref objEmpty, ref strEmpty, ref objEmptyIndex));
        }

        [Fact]
        public void MemVarMissingNamesAndUnsupportedTypes()
        {
            HtlElement objNode = new HtlElement();
            int intVal = 42;
            // A missing name returns 0 and still overwrites the 42 with 0.
            Assert.Equal(0, HtlMemVar.GetMemVar<int>(ref objNode, "missing", ref intVal));
            Assert.Equal(0, intVal);

            HtlObjectType enmVal = HtlObjectType.HTL_USER_OBJECT_01;
            decimal decVal = 1.5m;
            // An enum and a decimal are not supported, so both return -1. As the count below
            // shows, neither adds a sub-element.
            Assert.Equal(-1, HtlMemVar.SetMemVar(ref objNode, "enum", ref enmVal));
            Assert.Equal(-1, HtlMemVar.SetMemVar(ref objNode, "decimal", ref decVal));
            Assert.Equal(0, objNode.CountSubElements());
        }

        [Fact]
        public void ElementTreeFindDeleteSortAndLevels()
        {
            HtlElement objRoot = new HtlElement();
            objRoot.Set_blnRootNode(true);
            // A level of 7 on the root shows that UpdateIndexes resets it to 0 and sets each child
            // one deeper than its parent: a at 1, c at 2.
            objRoot.m_intLevel = 7;
            HtlElement objB = objRoot.AddSubElement();
            objB.m_strName = "b";
            HtlElement objA = objRoot.AddSubElement();
            objA.m_strName = "a";
            HtlElement objC = objA.AddSubElement();
            objC.m_strName = "c";
            HtlAttribute objAttr = objRoot.AddAttribute();
            objAttr.m_strName = "T";

            Assert.Equal(1, objRoot.UpdateIndexes());
            Assert.Equal(0, objRoot.m_intLevel);
            Assert.Equal(1, objA.m_intLevel);
            Assert.Equal(2, objC.m_intLevel);

            // b was added first, so finding a at index 0 after sorting shows the order changed,
            // while the lookup by name still finds b.
            Assert.Equal(1, objRoot.SortSubElements());
            Assert.Same(objA, objRoot.GetSubElement(0));
            Assert.Same(objB, objRoot.GetSubElement("b"));
            Assert.Equal(1, objRoot.DeleteSubElement("b"));
            Assert.Null(objRoot.GetSubElement("b"));
            // Only a is left, so index 3 is out of range and gives 0 without deleting anything.
            Assert.Equal(0, objRoot.DeleteSubElement(3));
            Assert.Equal(1, objRoot.DeleteSubElement(0));
            Assert.False(objRoot.HasSubElements());

            Assert.Same(objAttr, objRoot.GetAttribute("T"));
            Assert.Same(objAttr, objRoot.GetAttribute(0));
            // No attribute is named BT, so nothing is deleted and 0 comes back.
            Assert.Equal(0, objRoot.DeleteAttribute("BT"));
            Assert.Equal(1, objRoot.DeleteAttribute(0));
            Assert.Null(objRoot.GetAttribute("T"));

            Htl3DIndex objIdx1 = new Htl3DIndex { m_lngX = 1, m_lngY = 2, m_lngZ = 3 };
            Htl3DIndex objIdx2 = new Htl3DIndex { m_lngX = 1, m_lngY = 2, m_lngZ = 3 };
            // Separately built indexes with the same X, Y and Z compare equal with ==.
            Assert.True(objIdx1 == objIdx2);
            objIdx2.m_lngZ = 4;
            Assert.False(objIdx1 == objIdx2);
            Assert.True(objIdx1 != objIdx2);
            Assert.False(objIdx1.Equals(objIdx2));
            // Indexes order by X first, then Y, then Z.
            Htl3DIndex objIdx3 = new Htl3DIndex { m_lngX = 2, m_lngY = 0, m_lngZ = 0 };
            // (1,2,3) is below (2,0,0) because X alone decides, even though Y and Z are larger on
            // the left.
            Assert.True(objIdx1 < objIdx3 && objIdx1 <= objIdx3 && objIdx3 > objIdx1 && objIdx3 >= objIdx1);
            Assert.False(objIdx3 < objIdx1 || objIdx3 <= objIdx1 || objIdx1 > objIdx3 || objIdx1 >= objIdx3);
            Htl2DIndex obj2D1 = new Htl2DIndex { m_lngX = 1, m_lngY = 5 };
            Htl2DIndex obj2D2 = new Htl2DIndex { m_lngX = 1, m_lngY = 6 };
            Assert.False(obj2D1.Equals(obj2D2));
            obj2D2.m_lngX = 2;
            obj2D2.m_lngY = 0;
            // The 2D case works the same way: (1,5) is below (2,0) by X.
            Assert.True(obj2D1 < obj2D2 && obj2D1 <= obj2D2 && obj2D2 > obj2D1 && obj2D2 >= obj2D1);
            Assert.False(obj2D2 < obj2D1 || obj2D2 <= obj2D1 || obj2D1 > obj2D2 || obj2D1 >= obj2D2);

            string strType = HtlEnumConverter.HtlObjectType_ToString(HtlObjectType.HTL_USER_OBJECT_01);
            Assert.Equal(HtlObjectType.HTL_USER_OBJECT_01, HtlEnumConverter.HtlObjectType_FromString(strType));
            // Unknown text falls back to the first member of each enum: HtlUnknownType and NODE.
            Assert.Equal(HtlObjectType.HtlUnknownType, HtlEnumConverter.HtlObjectType_FromString("no such type"));
            Assert.Equal(HtlArchNodeType.NODE, HtlEnumConverter.HtlArchNodeType_FromString("no such node"));
        }

        [Fact]
        public void ReadersKeepEveryAttributeAndRewriteTheSameXml()
        {
            // The document mixes a declaration, a comment, attributes on the top element and on a
            // sub-element, and a sub-element with no attributes.
            string strDoc = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<!-- a note -->\n" +
                "<shelf colour=\"red\" width=\"120\"><book lang=\"en\">One</book><book>Two</book></shelf>";
            // Nothing follows the last attribute names here, so no whitespace ends them.
            string strXdl = "<?xml version=\"1.0\" encoding=\"utf-8\"?><shelf>One</shelf>";
            // The same short document is read once as XDL and once as XML, to compare the
            // declaration each reader keeps.
            string strLine = strXdl;
            string strFirst = string.Empty;
            string strSecond = string.Empty;
            HtlElement objXml = new HtlElement();
            HtlElement objXdl = new HtlElement();
            HtlElement objAgain = new HtlElement();
            HtlElement objLine = new HtlElement();
            HtlElementIndex objIndex = new HtlElementIndex();

            Assert.Equal(1, new HtlXMLReader().LoadXMLTree(ref objXml, ref strDoc, ref objIndex));
            Assert.Equal("red", objXml.GetAttribute("colour").Get_strValue());
            Assert.Equal("120", objXml.GetAttribute("width").Get_strValue());
            Assert.Equal("en", objXml.GetSubElement(0).GetAttribute("lang").Get_strValue());
            Assert.Equal("Two", objXml.GetSubElement(1).Get_strValue());
            objIndex = new HtlElementIndex();
            Assert.Equal(1, new HtlXDLReader().LoadXDLTree(ref objXdl, ref strXdl, ref objIndex));
            objIndex = new HtlElementIndex();
            Assert.Equal(1, new HtlXMLReader().LoadXMLTree(ref objLine, ref strLine, ref objIndex));
            foreach (HtlElement objRead in new[] { objXml, objXdl, objLine })
            {
                // Each reader keeps the declaration as process 0, with version and encoding as its
                // attributes.
                Assert.Equal("1.0", objRead.GetProcess(0).GetAttribute("version").Get_strValue());
                Assert.Equal("utf-8", objRead.GetProcess(0).GetAttribute("encoding").Get_strValue());
            }

            objXml.Set_blnRootNode(true);
            // Writing, reading back and writing again must give identical text, so a second pass
            // through the XML writer and reader changes nothing.
            new HtlXMLWriter().SaveXMLTree(ref objXml, ref strFirst, true);
            objIndex = new HtlElementIndex();
            Assert.Equal(1, new HtlXMLReader().LoadXMLTree(ref objAgain, ref strFirst, ref objIndex));
            objAgain.Set_blnRootNode(true);
            new HtlXMLWriter().SaveXMLTree(ref objAgain, ref strSecond, true);
            Assert.Equal(strFirst, strSecond);
            // The writer puts spaces around '=' in attributes, and the declaration's encoding
            // survives both passes.
            Assert.Contains("encoding = \"utf-8\"", strSecond);
            Assert.Contains("lang = \"en\"", strSecond);

            // The XDL writer and reader keep element attributes too.
            string strXdlOut = string.Empty;
            new HtlXDLWriter().SaveXDLTree(ref objXml, ref strXdlOut, true);
            // Read applies the time limit, so a hanging XDL read fails the test instead of
            // stalling it.
            HtlElement objXdlBack = Read(false, strXdlOut);
            Assert.Equal("red", objXdlBack.GetAttribute("colour").Get_strValue());
            Assert.Equal("en", objXdlBack.GetSubElement(0).GetAttribute("lang").Get_strValue());

            foreach (bool blnXml in new[] { true, false })
            {
                // A comment or process that fails to load before the top element is passed over.
                Assert.Equal("x", Read(blnXml, "<!----><r>x</r>").Get_strValue());
                Assert.Equal("x", Read(blnXml, "<?x?><r>x</r>").Get_strValue());
                // Text with no close tag and no later '<' ends the element.
                Assert.Equal("1", Read(blnXml, "<r><a>1</a>tail").GetSubElement(0).Get_strValue());
                // A value ends at the quote that opened it, and an empty value stays empty.
                HtlElement objQuotes = Read(blnXml, "<r a=\"it's\" b='say \"hi\"' c=\"\">x</r>");
                // Inside double quotes the apostrophe is kept as text, and inside single quotes
                // the double quotes are kept.
                Assert.Equal("it's", objQuotes.GetAttribute("a").Get_strValue());
                Assert.Equal("say \"hi\"", objQuotes.GetAttribute("b").Get_strValue());
                Assert.Equal(string.Empty, objQuotes.GetAttribute("c").Get_strValue());
            }
        }
    }
}
