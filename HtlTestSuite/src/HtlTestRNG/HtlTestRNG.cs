/*
 * Groups the uniform, Gaussian and exponential generator tests under one node, in that order.
 * AddNode takes its argument by ref, so each child goes through the HtlTestNode local.
 */
using HTLSharp.HtlTest;
using HtlTestSuite.HtlTestRNG;



namespace HtlTestSuite.HtlTestRNG
{
    public class HtlTestRNG : HtlTestNode
    {
        public HtlTestRNG()
        {
            HtlTestRNG_Uniform nodeUniform = new HtlTestRNG_Uniform();
            HtlTestNode nodeBase = nodeUniform;
            AddNode(ref nodeBase);

            HtlTestRNG_Gaussian nodeGaussian = new HtlTestRNG_Gaussian();
            nodeBase = nodeGaussian;
            AddNode(ref nodeBase);


            HtlTestRNG_Exponential nodeExponential = new HtlTestRNG_Exponential();
            nodeBase = nodeExponential;
            AddNode(ref nodeBase);
        }
        
        

    }
}
