/*
 * Parses three strings with HtlString.sscanf, using the same formats as the sprintf test, and
 * converts the parsed objects in objVect to int or float with Convert. The same objVect is reused
 * for every call, so each parse's values are read right after that call. A static constructor
 * registers the test with HtlTestFactory.
 */
using System;

using HTLSharp.HtlTest;
using HTLSharp.HtlString;


namespace HtlTestSuite.HtlTestString
{
    public class HtlTest_sscanf : HtlTestNode
    {
        public override int RunTest()
        {
            int iRetval = 1;
            HTLSharp.HtlString.HtlString ptrString = new HTLSharp.HtlString.HtlString();
            float Float1 = -1.0f;
            float Float2 = -1.0f;
            int Int1 = -1;
            String TestString= string.Empty;
            object[] objVect = new object[10];


            TestString = "2345.1243, 987654, 123.334";
            ptrString.sscanf(ref TestString, "%6.3f, %d, %4.2f", ref objVect);
            Float1 = (float)Convert.ToDouble(objVect[0]);
            Int1 = Convert.ToInt32(objVect[1]);
            Float2 = (float)Convert.ToDouble(objVect[2]);
            

            TestString = "0024, 2345.1";
            ptrString.sscanf(ref TestString, "%04d, %4.1f", ref objVect);
            Int1 = Convert.ToInt32(objVect[0]);
            Float1 = (float)Convert.ToDouble(objVect[1]);
            
            TestString = "FF420A-0044";
            // If the fields are read as hex, they give 255, 66, 10 and 68. Casting Y and W to char
            // then turns 66 and 68 into 'B' and 'D'.
            ptrString.sscanf(ref TestString, "%02X%02X%02X-%04X", ref objVect);
            Int32 X = Convert.ToInt16(objVect[0]);
            Int32 Y = Convert.ToInt16(objVect[1]);
            Int32 Z= Convert.ToInt16(objVect[2]);
            Int32  W = Convert.ToInt16(objVect[3]);
            char tempChar1 = (char)Y;
            char tempChar2 = (char)W;

            return iRetval;
        }
    }

    public static class HtlTest_sscanf_Register
    {
        static HtlTest_sscanf_Register()
        {
            HtlTestFactory.Register<HtlTest_sscanf>("HtlTest_sscanf");
        }
    }
}
