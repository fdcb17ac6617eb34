/*
 * Converts HtlObjectType, HtlLockMode and HtlArchNodeType values to their member names and back,
 * using the enum's ToString for one direction and Enum.TryParse for the other.
 */
using System;

namespace HTLSharp.HtlGlobal
{
    public class HtlEnumConverter
    {
        public static string HtlObjectType_ToString(HtlObjectType var)
        {
            return var.ToString();
        }

        public static HtlObjectType HtlObjectType_FromString(string strVal)
        {
            HtlObjectType enumVal = HtlObjectType.HtlUnknownType;
            // Enum.TryParse matches member names case-sensitively and also accepts numeric text
            // such as "1".
            Enum.TryParse(strVal, out enumVal);
            return enumVal;
        }

        public static string HtlLockMode_ToString(HtlLockMode var)
        {
            return var.ToString();
        }

        public static HtlLockMode HtlLockMode_FromString(string strVal)
        {
            HtlLockMode enumVal = HtlLockMode.ScopedLock;
            Enum.TryParse(strVal, out enumVal);
            return enumVal;
        }

        public static string HtlArchNodeType_ToString(HtlArchNodeType var)
        {
            return var.ToString();
        }

        public static HtlArchNodeType HtlArchNodeType_FromString(string strVal)
        {
            HtlArchNodeType enumVal = HtlArchNodeType.NODE;
            Enum.TryParse(strVal, out enumVal);
            return enumVal;
        }
    }
}
