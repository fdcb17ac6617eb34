/*
 * Groups the vector, map and queue container tests under one test node by creating each child and
 * registering it through AddNode in that order.
 */
using HTLSharp.HtlContainer;
using HTLSharp.HtlTest;

namespace HtlTestSuite.HtlTestContainer
{
    public class HtlTestContainer : HtlTestNode
    {
        public HtlTestContainer()
        {
            HtlTestVector nodeVector = new HtlTestVector();
            HtlTestNode nodeBase = nodeVector;
            AddNode(ref nodeBase);

            HtlTestMap nodeMap = new HtlTestMap();
            nodeBase = nodeMap;
            AddNode(ref nodeBase);

            HtlTestQueue nodeQueue = new HtlTestQueue();
            nodeBase = nodeQueue;
            AddNode(ref nodeBase);
        }
    }
}
