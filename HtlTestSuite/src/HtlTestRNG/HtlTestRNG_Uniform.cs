/*
 * Writes 1000 integers from HtlUniform.intNextAB(0, 100) one per line to HtlTestRNG_Uniform.out,
 * so their spread over that range can be inspected. initialize must run before drawing.
 */
using System.IO;

using HTLSharp.HtlRandNumGen;
using HTLSharp.HtlTest;

namespace HtlTestSuite.HtlTestRNG
{
    public class HtlTestRNG_Uniform : HtlTestNode
    {

        public override int RunTest()
        {
            StreamWriter sw = new StreamWriter("HtlTestRNG_Uniform.out");

            HtlUniform objRNG = new HtlUniform();

            objRNG.initialize();

            for (int i =0; i < 1000; i++)
            {
                int temp = objRNG.intNextAB(0, 100);
                string value = temp.ToString();

                sw.WriteLine(value);
               
            }
            sw.Close();
            return 1;
        }



    }
}
