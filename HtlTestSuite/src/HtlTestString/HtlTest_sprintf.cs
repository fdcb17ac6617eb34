/*
 * Checks HtlString.sprintf against three format strings with expected text, and registers the test
 * with HtlTestFactory under its class name. iRetval starts at 1 and is ANDed with 0 on any
 * mismatch, so RunTest returns 1 only when all three outputs match.
 */
using System;

using HTLSharp.HtlTest;
using HTLSharp.HtlString;


namespace HtlTestSuite.HtlTestString
{
    public class HtlTest_sprintf : HtlTestNode
    {
        public override int RunTest()
        {
            int iRetval = 1;
            HTLSharp.HtlString.HtlString ptrString = new HTLSharp.HtlString.HtlString();
            float Float1 = 2345.1235f;
            float Float2 = 123.3333333f;
            int Int1 = 987654;
            String TestString = string.Empty;
            
            ptrString.sprintf(ref TestString, "%6.3f, %d, %4.2f", Float1, Int1, Float2);
            if (TestString == "2345.124, 987654, 123.33")
            {
                iRetval &= 1;
            }
            else
            {
                iRetval &= 0;
            }
            Int1 = 24;
            ptrString.sprintf(ref TestString, "%04d, %4.1f", Int1, Float1);
            if (TestString == "0024, 2345.1")
            {
                iRetval &= 1;
            }
            else
            {
                iRetval &= 0;
            }
            Int1 = 24;
            // %02X pads to two uppercase hex digits, so 255, 66 and 10 become FF, 42 and 0A, and
            // %04X turns 68 into 0044.
            ptrString.sprintf(ref TestString, "%02X%02X%02X-%04X", 255, 66, 10, 68);
            if (TestString == "FF420A-0044")
            {
                iRetval &= 1;
            }
            else
            {
                iRetval &= 0;
            }
            return iRetval;
        }
    }

    public static class HtlTest_sprintf_Register
    {
        /// <summary>
        /// A static constructor runs only when its class is first accessed, so this registration
        /// waits until something touches the type.
        /// </summary>
        static HtlTest_sprintf_Register()
        {
            HtlTestFactory.Register<HtlTest_sprintf>("HtlTest_sprintf");
        }
    }


}
