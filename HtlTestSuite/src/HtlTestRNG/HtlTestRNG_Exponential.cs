/*
 * Draws 1000 values from an initialized HtlExponential, narrows each to float and writes it one
 * per line to HtlTestRNG_Exponential.out. float.ToString formats with the current culture.
 */
using System.IO;


using HTLSharp.HtlRandNumGen;
using HTLSharp.HtlTest;

namespace HtlTestSuite.HtlTestRNG
{
    public class HtlTestRNG_Exponential : HtlTestNode
    {

        public override int RunTest()
        {
            StreamWriter sw = new StreamWriter("HtlTestRNG_Exponential.out");

            HtlExponential objRNG = new HtlExponential();

            objRNG.initialize();

            for (int i = 0; i < 1000; i++)
            {
                float temp =(float) objRNG.next();
                string value = temp.ToString();

                sw.WriteLine(value);

            }
            sw.Close();
            return 1;
        }
    }
}
