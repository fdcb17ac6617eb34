/*
 * Writes 1000 draws from an initialized HtlGaussian, each narrowed to float, one per line to
 * HtlTestRNG_Gaussian.out. The text uses the current culture's number format.
 */
using System.IO;


using HTLSharp.HtlTest;
using HTLSharp.HtlRandNumGen;

namespace HtlTestSuite.HtlTestRNG
{
    public class HtlTestRNG_Gaussian : HtlTestNode
    {

        public override int RunTest()
        {
            StreamWriter sw = new StreamWriter("HtlTestRNG_Gaussian.out");

            HtlGaussian objRNG = new HtlGaussian();

            objRNG.initialize();

            for (int i = 0; i < 1000; i++)
            {
                float temp = (float)objRNG.next();
                string value = temp.ToString();

                sw.WriteLine(value);

            }
            sw.Close();
            return 1;
        }
    }
}
