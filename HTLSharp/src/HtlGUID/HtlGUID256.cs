/*
 * Keeps thirty-two random values as an identifier and moves them through the archive as text, in
 * the same way as HtlGUID128. The constructor fills them from its own generator. Save writes the
 * type attribute and the dashed hex text as the node value. Load passes that text to FromString,
 * which zeroes the values and then scans them back.
 */
using System;
using HTLSharp.HtlBase;
using HTLSharp.HtlRandNumGen;
using HTLSharp.HtlString;
using HTLSharp.HtlArchive;

namespace HTLSharp.HtlGUID
{
    /// <summary>
    /// Holds thirty-two values, each 0 to 255, stored as chars. The text form is eight groups of
    /// four two-digit hex values joined by dashes, as in HtlGUID128 with twice the groups.
    /// </summary>
    public class HtlGUID256: HtlBase.HtlBase
    {
        // private:
        private HtlUniform m_rng = new HtlUniform();
        private char[] m_uchrData = new char[32];
        private string m_strData = string.Empty;

        public void CreateGUID()
        {
            for (int i = 0; i < 32; i++)
            {
                // Each of the thirty-two values is drawn with bounds 0 and 255 and kept as a char.
                m_uchrData[i] = (char)m_rng.intNextAB(0, 255);
            }
        }

        public void SetNull()
        {
            for (int i = 0; i < 32; i++)
            {
                m_uchrData[i] = '\0';
            }
        }

        public override int Save(ref HtlArchive.HtlElement ptrCurrNode, ref string strMemVarName, bool blnWithSubObjects)
        {
            try
            {
                string strType = "HtlGUID256";
                // The constant is passed by ref to SetAttribTypeInfo, so it is held in a local
                // rather than written as a literal.
                string strConstant = "HTL_BASE";
                // set TAG info
                HtlArchive.HtlMemVarItem.SetAttribTypeInfo(ref ptrCurrNode,
                    ref strType, ref strConstant);
                string strVal = this.ToString();
                ptrCurrNode.Set_strValue(strVal);
            }
            catch (Exception e)
            {
                return -1;
            }
            return 1;
        }

        public override int Load(ref HtlArchive.HtlElement ptrCurrNode, ref string strMemVarName)
        {
            try
            {
                // A null node returns 0 and keeps the values already held.
                if (ptrCurrNode == null) return 0;

                string strHex = String.Empty;
                strHex = ptrCurrNode.Get_strValue();

                FromString(ref strHex);

                return 1;

            }
            catch (Exception e)
            {
                return -1;
            }

        }

        public HtlGUID256()
        {
            m_strType = "HtlGUID256";
            // Initializing before CreateGUID means each new instance holds random values, not
            // zeros.
            m_rng.initialize();
            this.CreateGUID();
        }

        public override string ToString()
        {
            HtlString.HtlString str = new HtlString.HtlString();
            object[] param = new object[32];
            // "65C27D61-BF79E7B5-...", eight groups in all
            string fmt = string.Empty;
            for (int i = 0; i < 32; i++)
            {
                param[i] = m_uchrData[i];
                // For i = 4, 8, and so on up to 28, the piece starts with a dash. That gives seven
                // dashes and eight groups of eight hex digits.
                fmt += ((i > 0 && i % 4 == 0) ? "-%02X" : "%02X");
            }

            // The formatted text goes into m_strData, which is also what is returned.
            str.sprintf(ref m_strData, fmt, param);

            return m_strData;
        }

        public void FromString(ref string strRHS)
        {

            try
            {
                // Everything is zeroed first, so null input or a scan that throws before the copy
                // leaves all thirty-two values at zero. The catch below means Load still returns 1
                // in those cases.
                this.SetNull();

                if (strRHS == null)
                {
                    return;
                }

                HtlString.HtlString str = new HtlString.HtlString();
                object[] args = new object[32];

                string fmt = string.Empty;
                for (int i = 0; i < 32; i++)
                {
                    fmt += ((i > 0 && i % 4 == 0) ? "-%02x" : "%02x");
                }
                str.sscanf(ref strRHS, fmt, ref args);

                for (int i = 0; i < 32; i++)
                {
                    m_uchrData[i] = Convert.ToChar(args[i]);
                }

            }
            catch (Exception e)
            {

            }

        }
    }
}
