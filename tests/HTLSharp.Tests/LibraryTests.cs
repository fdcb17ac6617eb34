/*
 * Checks several library parts through xUnit facts. Random distributions must stay in range and
 * reach their expected means, and a seeded Mersenne generator must give fixed outputs. GUID types
 * must print as uppercase hex groups and survive a write and read through an archive element. The
 * facts also cover sprintf and sscanf under the invariant culture and a comma-decimal culture, the
 * test tree's combining of results and its node lookup, and the test and base factories.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using HTLSharp.HtlArchive;
using HTLSharp.HtlBase;
using HTLSharp.HtlGUID;
using HTLSharp.HtlRandNumGen;
using HTLSharp.HtlString;
using HTLSharp.HtlTest;
using HtlTestSuite.HtlTestArchive;
using HtlTestSuite.HtlTestString;
using Xunit;

namespace HtlSharpTests
{
    public class LibraryTests
    {
        [Fact]
        public void DistributionsStayInTheirRanges()
        {
            HtlUniform objUniform = new HtlUniform();
            // Assert.InRange is inclusive, so draws from intNextAB(0, 100) may be 0 or 100 but
            // nothing outside.
            int[] arrDraws = Enumerable.Range(0, 5000).Select(i => objUniform.intNextAB(0, 100)).ToArray();
            Assert.All(arrDraws, x => Assert.InRange(x, 0, 100));

            HtlGaussian objGaussian = new HtlGaussian();
            objGaussian.m_dblMean = 10.0;
            objGaussian.m_dblSigma = 2.0;
            // With sigma 2, the mean of 5000 draws has a standard error of about 2 / 70.7 = 0.028,
            // so a window of ±0.5 fails only if the mean itself is off.
            Assert.InRange(Enumerable.Range(0, 5000).Average(i => objGaussian.next()), 9.5, 10.5);

            HtlExponential objExponential = new HtlExponential();
            Assert.All(Enumerable.Range(0, 5000).Select(i => objExponential.next()), x => Assert.True(x >= 0.0));

            // Each integer of a range, the end values included, comes up about equally often.
            int[] arrCounts = new int[4];
            // Counts are indexed by the drawn value 1 to 3, so slot 0 stays unused and is skipped
            // below; each end value is expected 10000 times, give or take 1000.
            for (int i = 0; i < 30000; i++) { arrCounts[objUniform.intNextAB(1, 3)]++; }
            Assert.All(arrCounts.Skip(1), n => Assert.InRange(n, 9000, 11000));

            // The stream index comes from the uniform draw, whatever values the distribution has.
            objGaussian.m_dblMean = 1000.0;
            // The ±50 window is centred on the mean just set to 1000, so nextStream must follow
            // m_dblMean.
            Assert.InRange(objGaussian.nextStream(), 950.0, 1050.0);

            // With beta = 1 + alpha/e the samples have mean alpha.
            HtlGamma objGamma = new HtlGamma();
            objGamma.m_dblAlpha = 0.5;
            // Here beta is 1 + 0.5 / 2.718 ≈ 1.184, and the expected mean of the samples is 0.5.
            objGamma.m_dblBeta = 1.0 + 0.5 / Math.E;
            // 20000 draws keep the average within ±0.03 of 0.5.
            Assert.InRange(Enumerable.Range(0, 20000).Average(i => objGamma.next()), 0.47, 0.53);

            // A set seed gives the Mersenne Twister sequence of its first state word, here the
            // low 32 bits of 2^30 * 999999999999.
            HtlMersenneGenerator objMersenne = new HtlMersenneGenerator();
            objMersenne.Set_dblSeed(0.5);
            // Scaling next() by 2^32 and casting to uint turns each draw into the 32-bit words
            // compared here.
            Assert.Equal(1288940985u, (uint)(objMersenne.next() * 4294967296.0));
            Assert.Equal(1291244094u, (uint)(objMersenne.next() * 4294967296.0));
            // Random seeds give different sequences.
            double dblFirst = new HtlMersenneGenerator().next();
            // Two unseeded generators must not start with the same draw.
            Assert.NotEqual(dblFirst, new HtlMersenneGenerator().next());
        }

        /// <summary>
        /// Writes objGuid under the name "guid" into a fresh element and reads it back into
        /// objLoaded; both calls must return 1, and the two must print the same text.
        /// </summary>
        private static void AssertArchiveRoundTrip<T>(T objGuid, T objLoaded) where T : HtlBase
        {
            HtlElement objNode = new HtlElement();
            Assert.Equal(1, HtlMemVar.SetMemVar(ref objNode, "guid", ref objGuid));
            Assert.Equal(1, HtlMemVar.GetMemVar(ref objNode, "guid", ref objLoaded));
            Assert.Equal(objGuid.ToString(), objLoaded.ToString());
        }

        [Fact]
        public void GuidTextAndArchiveRoundTrips()
        {
            // Each part prints as eight uppercase hex digits, padded with zeros, high part first:
            // 0x1F becomes 0000001F.
            Assert.Equal("22EF908A-0000001F", new HtlGUID64(0x22EF908A, 0x1F).ToString());
            Assert.Equal("0000ABCD-DEADBEEF", new HtlGUID64(0x0000ABCD, 0xDEADBEEF).ToString());

            AssertArchiveRoundTrip(new HtlGUID64(0x22EF908A, 0x1F), new HtlGUID64());
            // Default-built GUIDs are round-tripped too, whatever value they hold.
            AssertArchiveRoundTrip(new HtlGUID128(), new HtlGUID128());
            AssertArchiveRoundTrip(new HtlGUID256(), new HtlGUID256());

            // A 128-bit GUID prints as four 8-digit groups and a 256-bit one as eight.
            Assert.Matches("^([0-9A-F]{8}-){3}[0-9A-F]{8}$", new HtlGUID128().ToString());
            Assert.Matches("^([0-9A-F]{8}-){7}[0-9A-F]{8}$", new HtlGUID256().ToString());
        }

        [Fact]
        public void SprintfMatchesAndSscanfReadsBack()
        {
            // The invariant culture keeps decimal output the same on every machine; the finally
            // block restores the old culture even when an assert fails.
            CultureInfo objOld = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // The suite's own sprintf test node must report success (1).
                Assert.Equal(1, new HtlTest_sprintf().RunTest());

                HtlString objString = new HtlString();
                object[] arrArgs = new object[10];
                string strOut = string.Empty;
                // %04X prints -1 as FFFFFFFF: the width is only a minimum, and the negative int
                // shows as its 32-bit two's complement.
                objString.sprintf(ref strOut, "%X|%08x|%04X", 255, 0xDEADBEEFu, -1);
                Assert.Equal("FF|DEADBEEF|FFFFFFFF", strOut);
                string strIn = "2345.1243, 987654, 123.334";
                // Parsed values land in arrArgs in specifier order, so index 1 holds the %d value.
                objString.sscanf(ref strIn, "%6.3f, %d, %4.2f", ref arrArgs);
                Assert.Equal(987654, Convert.ToInt32(arrArgs[1]));
                strIn = "0024, 2345.1";
                objString.sscanf(ref strIn, "%04d, %4.1f", ref arrArgs);
                Assert.Equal(24, Convert.ToInt32(arrArgs[0]));
                strIn = "FF420A-0044";
                // Trace: the fixed-width fields split FF420A into FF, 42 and 0A, and 0044 follows
                // the dash, giving 255, 66, 10 and 68.
                objString.sscanf(ref strIn, "%02X%02X%02X-%04X", ref arrArgs);
                Assert.Equal(new[] { 255, 66, 10, 68 }, arrArgs.Take(4).Select(x => Convert.ToInt32(x)));

                // "%%" prints one '%', a '%' before plain text or at the end is no specifier, and
                // neither swallows the text after it.
                Task<string> objPrint = Task.Run(() =>
                {
                    string strText = string.Empty;
                    objString.sprintf(ref strText, "%d%% done, 5% left at 100%", 95);
                    return strText;
                });
                Assert.True(objPrint.Wait(TimeSpan.FromSeconds(10)), "sprintf did not finish");
                // %d gives 95 and %% gives one '%', while the lone '%' after 5 and at the end drop
                // out of the output.
                Assert.Equal("95% done, 5 left at 100", objPrint.Result);

                // Hex with no width reads the run of hex digits, %d reads a sign, and a float
                // width needs no precision.
                strIn = "ff,1A,-42,2.5";
                objString.sscanf(ref strIn, "%x,%X,%d,%10f", ref arrArgs);
                // The comparison is over objects, so hex and %d fields must come back as int and
                // %f as double.
                Assert.Equal(new object[] { 255, 26, -42, 2.5 }, arrArgs.Take(4));
            }
            finally
            {
                CultureInfo.CurrentCulture = objOld;
            }

            // A dotted decimal reads the same under a culture with a decimal comma.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                object[] arrArgs = new object[1];
                string strIn = "2.5";
                new HtlString().sscanf(ref strIn, "%4.1f", ref arrArgs);
                Assert.Equal(2.5, arrArgs[0]);
            }
            finally
            {
                CultureInfo.CurrentCulture = objOld;
            }
        }

        /// <summary>
        /// A node whose RunTest returns the value it was built with while every other stage returns
        /// 1, so each tree test sets pass or fail per node.
        /// </summary>
        private class FixedNode : HtlTestNode
        {
            private int m_intRun;
            public FixedNode(string strName, int intRun) { m_strTestName = strName; m_intRun = intRun; }
            public override int SetupTest() { return 1; }
            public override int PreProcessTest() { return 1; }
            public override int RunTest() { return m_intRun; }
            public override int PostProcessTest() { return 1; }
            public override int ClearTest() { return 1; }
        }

        [Fact]
        public void TestTreeCombinesResultsAndFindsNodes()
        {
            HtlTestNode objRoot = new FixedNode("root", 1);
            HtlTestNode objOne = new FixedNode("one", 1);
            HtlTestNode objBad = new FixedNode("bad", 0);
            objRoot.AddNode(ref objOne);
            // A root with one passing child gives 1; adding the failing child turns the whole
            // tree's result to 0.
            Assert.Equal(1, objRoot.PerformTest());
            objRoot.AddNode(ref objBad);
            Assert.Equal(0, objRoot.PerformTest());
            Assert.Equal(0, new FixedNode("failing", 0).PerformTest());
            // Results of both 0 and -1 from RunTest make PerformTest return 0.
            Assert.Equal(0, new FixedNode("negative", -1).PerformTest());

            Assert.Same(objBad, objRoot.GetNode("bad"));
            // GetNode finds children by name and by index, in the order they were added.
            Assert.Same(objOne, objRoot.GetNode(0));
            // DeleteNode returns 0 for an unknown name or for index 1 once a single child is left,
            // and 1 when it removes a child.
            Assert.Equal(0, objRoot.DeleteNode("none"));
            Assert.Equal(1, objRoot.DeleteNode("bad"));
            Assert.Equal(1, objRoot.PerformTest());
            Assert.Equal(0, objRoot.DeleteNode(1));
            Assert.Equal(1, objRoot.DeleteNode(0));
            Assert.Null(objRoot.GetNode(0));

            // CreateInstance returns the same object twice for one registered name, so this
            // factory shares one node per name, and it returns null for a name never registered.
            HtlTestFactory.Register<HtlTest_sprintf>("TreeTest_sprintf");
            HtlTest_sprintf objNode = HtlTestFactory.CreateInstance<HtlTest_sprintf>("TreeTest_sprintf");
            Assert.NotNull(objNode);
            Assert.Same(objNode, HtlTestFactory.CreateInstance<HtlTest_sprintf>("TreeTest_sprintf"));
            Assert.Null(HtlTestFactory.CreateInstance<HtlTest_sprintf>("TreeTest_none"));
        }

        [Fact]
        public void FactoriesCreateByTypeName()
        {
            HtlBaseFactory.Register<TestObj01>("FactoryTest_first");
            // Registering a second type under a taken name leaves the first in place, so
            // CreateInstance still builds TestObj01.
            HtlBaseFactory.Register<TestObj02>("FactoryTest_first");
            HtlBase objMade = HtlBaseFactory.CreateInstance("FactoryTest_first");
            Assert.IsType<TestObj01>(objMade);
            // Each call builds a new object, so the field changed on one instance doesn't reach
            // the next, which still holds 150.
            Assert.NotSame(objMade, HtlBaseFactory.CreateInstance("FactoryTest_first"));
            Assert.Null(HtlBaseFactory.CreateInstance("FactoryTest_none"));
            TestObj01 objChanged = HtlBaseFactory.CreateInstance<TestObj01>("FactoryTest_first");
            objChanged.m_myInt01 = -5;
            Assert.Equal(150, HtlBaseFactory.CreateInstance<TestObj01>("FactoryTest_first").m_myInt01);

            Assert.IsType<TestObj01>(HtlBaseCreator.Create<TestObj01>("FactoryTest_first"));
            // Asking Create for a type other than the one registered under the name yields null,
            // and the name "int" yields 0.
            Assert.Null(HtlBaseCreator.Create<TestObj02>("FactoryTest_first"));
            Assert.Equal(0, HtlBaseCreator.Create<int>("int"));
        }
    }
}
