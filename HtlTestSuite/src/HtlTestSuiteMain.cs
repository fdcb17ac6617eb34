/*
 * Builds the root of the test tree from the RNG, archive, container and thread groups, then the
 * sprintf and sscanf tests, added as children in that order. Program runs this root with
 * PerformTest.
 */
using HTLSharp.HtlTest;
using HtlTestSuite.HtlTestRNG;
using HtlTestSuite.HtlTestContainer;
using HtlTestSuite.HtlTestArchive;
using HtlTestSuite.HtlTestThread;
using HtlTestSuite.HtlTestString;

namespace HtlTestSuite
{
    public class HtlTestSuiteMain : HtlTestNode
    {
        public HtlTestSuiteMain()
        {
            // One HtlTestNode local is reused because AddNode takes its argument by ref.
            HtlTestNode nodeBase = null;

            nodeBase = new HtlTestRNG.HtlTestRNG();
            AddNode(ref nodeBase);

            nodeBase = new HtlTestArchive.HtlTestArchive();
            AddNode(ref nodeBase);

            nodeBase = new HtlTestContainer.HtlTestContainer();
            AddNode(ref nodeBase);

            nodeBase = new HtlTestThread.HtlTestThread();
            AddNode(ref nodeBase);

            //Test the class 
            nodeBase = new HtlTest_sprintf();
            AddNode(ref nodeBase);
            nodeBase = new HtlTest_sscanf();
            AddNode(ref nodeBase);

        }
    }
}
