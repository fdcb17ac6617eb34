using System;
using System.Globalization;

using HTLSharp.HtlBase;
using HTLSharp.HtlGlobal;

namespace HTLSharp.HtlArchive
{
    /// <summary>
    /// Base of every archive node: a name, a value held as text, and its place in the tree. Values
    /// are written and read in the invariant culture, and float and double text reads back to the
    /// same value.
    /// </summary>
    public class HtlNode
    {
        public HtlNode m_ptrParent;
        public string m_strName = string.Empty;
        public string m_strValue = string.Empty;
        public int m_intLevel;
        public int m_intRow;
        public Htl3DIndex m_objIndex;
        public HtlArchNodeType m_objNodeType;

        public HtlNode(HtlNode ptrParent)
        {
            m_ptrParent = ptrParent;
        }

        public string Get_strValue()
        {
            return m_strValue;
        }

        // A null string is kept as empty text, which the writers can always print.
        public void Set_strValue(string varVal) { m_strValue = varVal ?? string.Empty; }
        public void Set_strValue(bool varVal) { m_strValue = Convert.ToString(varVal, CultureInfo.InvariantCulture); }
        public void Set_strValue(char varVal) { m_strValue = Convert.ToString(varVal, CultureInfo.InvariantCulture); }
        public void Set_strValue(short varVal) { m_strValue = varVal.ToString(CultureInfo.InvariantCulture); }
        public void Set_strValue(ushort varVal) { m_strValue = varVal.ToString(CultureInfo.InvariantCulture); }
        public void Set_strValue(int varVal) { m_strValue = varVal.ToString(CultureInfo.InvariantCulture); }
        public void Set_strValue(uint varVal) { m_strValue = varVal.ToString(CultureInfo.InvariantCulture); }
        public void Set_strValue(long varVal) { m_strValue = varVal.ToString(CultureInfo.InvariantCulture); }
        public void Set_strValue(ulong varVal) { m_strValue = varVal.ToString(CultureInfo.InvariantCulture); }
        // "R" gives the shortest text that parses back to the same bits.
        public void Set_strValue(float varVal) { m_strValue = varVal.ToString("R", CultureInfo.InvariantCulture); }
        public void Set_strValue(double varVal) { m_strValue = varVal.ToString("R", CultureInfo.InvariantCulture); }

        /// <summary>
        /// Text that does not parse as the type throws, which the HtlMemVar getters turn into -1.
        /// </summary>
        public void Get_strValue(ref string varVal) { varVal = m_strValue; }
        public void Get_strValue(ref bool varVal) { varVal = Convert.ToBoolean(m_strValue, CultureInfo.InvariantCulture); }
        public void Get_strValue(ref char varVal) { varVal = Convert.ToChar(m_strValue, CultureInfo.InvariantCulture); }
        public void Get_strValue(ref short varVal) { varVal = short.Parse(m_strValue, CultureInfo.InvariantCulture); }
        public void Get_strValue(ref ushort varVal) { varVal = ushort.Parse(m_strValue, CultureInfo.InvariantCulture); }
        public void Get_strValue(ref int varVal) { varVal = int.Parse(m_strValue, CultureInfo.InvariantCulture); }
        public void Get_strValue(ref uint varVal) { varVal = uint.Parse(m_strValue, CultureInfo.InvariantCulture); }
        public void Get_strValue(ref long varVal) { varVal = long.Parse(m_strValue, CultureInfo.InvariantCulture); }
        public void Get_strValue(ref ulong varVal) { varVal = ulong.Parse(m_strValue, CultureInfo.InvariantCulture); }
        public void Get_strValue(ref float varVal) { varVal = float.Parse(m_strValue, CultureInfo.InvariantCulture); }
        public void Get_strValue(ref double varVal) { varVal = double.Parse(m_strValue, CultureInfo.InvariantCulture); }
    }
}
