/*
 * Groups the mutex and spin lock tests under one node, added as children in that order.
 */
using HTLSharp.HtlTest;

namespace HtlTestSuite.HtlTestThread
{
    class HtlTestThread : HtlTestNode
    {
        public HtlTestThread() {

            HtlTestNode nodeBase = null;
            nodeBase = new HtlTestMutex();
            AddNode(ref nodeBase);

            nodeBase = new HtlTestSpinLock();
            AddNode(ref nodeBase);
        }
      
    }
}
