/*
 * Entry point that builds the HtlTestSuiteMain test tree and runs it with one PerformTest call;
 * Main is void, so retVal does not become the exit code.
 */
using HTLSharp;

using HtlTestSuite.HtlTestRNG;
using HtlTestSuite.HtlTestContainer;
using HtlTestSuite.HtlTestArchive;
using HtlTestSuite.HtlTestThread;
using HtlTestSuite.HtlTestString;

namespace HtlTestSuite
{
    class Program
    {
        static void Main(string[] args)
        {
            HtlTestSuiteMain testNode = new HtlTestSuiteMain();
            int retVal = testNode.PerformTest();
        }
    }
}
