/*
 * An eight-slot identifier held as a char array, with a hyphenated hex text form. The default
 * constructor seeds a uniform generator and fills each slot from intNextAB(0, 255). The other
 * constructors build the slots from two 32-bit words, from text, or by copying another instance.
 * ToString prints the slots as two groups of four two-digit hex fields joined by a hyphen, and
 * FromString reads that shape back; Save and Load use this pair to store the identifier as a
 * node's text value.
 */
using System;
using HTLSharp.HtlBase;
using HTLSharp.HtlRandNumGen;
using HTLSharp.HtlString;
using HTLSharp.HtlArchive;

namespace HTLSharp.HtlGUID
{
    public class HtlGUID64: HtlBase.HtlBase
    {
        // public:
        public char this[int key] 
        { 
            get
            {
                // A key of 8 or more reads as '\0', and a write to it is ignored. A negative key
                // is not checked and reaches the array index, which throws
                // IndexOutOfRangeException.
                if (key < 8)
                {
                    return m_uchrData[key];
                }
                return '\0';
            }
            set 
            { 
                if (key < 8)
                {
                    m_uchrData[key] = value;
                }
            }
        }

        // private:
        private HtlUniform m_rng = new HtlUniform();
        private char[] m_uchrData = new char[8];
        private char m_chrNull = '\0';
        private string m_strData = string.Empty;

        /// <summary>
        /// Called only from the default constructor, after m_rng has been initialized.
        /// </summary>
        private void CreateGUID()
        {
            for (int i = 0; i < 8; i++)
            {
                m_uchrData[i] = (char)m_rng.intNextAB(0, 255);
            }
        }

        /// <summary>
        /// The text constructor and FromString call this first, so null input leaves no earlier
        /// slot values behind.
        /// </summary>
        public void SetNull()
        {
            m_uchrData[0] = '\0';
            m_uchrData[1] = '\0';
            m_uchrData[2] = '\0';
            m_uchrData[3] = '\0';
            m_uchrData[4] = '\0';
            m_uchrData[5] = '\0';
            m_uchrData[6] = '\0';
            m_uchrData[7] = '\0';
        }

        public override int Save(ref HtlArchive.HtlElement ptrCurrNode, ref string strMemVarName, bool blnWithSubObjects)
        {
            try
            {
                string strType = "HtlGUID64";
                string strConstant = "HTL_BASE";
                // set TAG info
                HtlArchive.HtlMemVarItem.SetAttribTypeInfo(ref ptrCurrNode,
                    ref strType, ref strConstant);
                // The stored value is the ToString text, and Load passes it back through
                // FromString.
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
                // Returns 0 for a null node, 1 after parsing, and -1 if an exception occurs.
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

        public HtlGUID64()
        {
            m_strType = "HtlGUID64";
            // This is the only constructor that initializes m_rng, and it must do so before
            // CreateGUID draws from it.
            m_rng.initialize();
            this.CreateGUID();
        }

        public HtlGUID64(uint w0, uint w1)
        {
            m_strType = "HtlGUID64";
            // Any failure while formatting or scanning is swallowed, and slots not yet assigned
            // keep the array's initial zero.
            try
            {
                HtlString.HtlString str = new HtlString.HtlString();
                string tmp = str.NewEmptyString();
                string fmt = "%08x";
                // With these formats, w0 is printed as eight hex digits and scanned back as four
                // two-digit fields, high byte first. For example, w0 = 0x0A0B0C0D gives slots 0 to
                // 3 the values 0x0A, 0x0B, 0x0C and 0x0D. w1 then fills slots 4 to 7 the same way.
                str.sprintf(ref tmp, fmt, w0);
                fmt = "%02x%02x%02x%02x";
                object[] args = new object[4];
                str.sscanf(ref tmp, fmt, ref args);
                m_uchrData[0] = Convert.ToChar(args[0]);
                m_uchrData[1] = Convert.ToChar(args[1]);
                m_uchrData[2] = Convert.ToChar(args[2]);
                m_uchrData[3] = Convert.ToChar(args[3]);

                fmt = "%08x";
                str.sprintf(ref tmp, fmt, w1);
                fmt = "%02x%02x%02x%02x";
                str.sscanf(ref tmp, fmt, ref args);
                m_uchrData[4] = Convert.ToChar(args[0]);
                m_uchrData[5] = Convert.ToChar(args[1]);
                m_uchrData[6] = Convert.ToChar(args[2]);
                m_uchrData[7] = Convert.ToChar(args[3]);

            }
            catch (Exception e)
            {
                
            }
        }

        public HtlGUID64(string ptrRHS)
        {
            m_strType = "HtlGUID64";

            try
            {
                this.SetNull();

                if (ptrRHS == null)
                {
                    return;
                }

                HtlString.HtlString str = new HtlString.HtlString();
                object[] args = new object[8];

                // "22ef908a-fcca428c"
                string fmt = "%02x%02x%02x%02x-%02x%02x%02x%02x";
                // Expects eight two-digit hex fields with a hyphen after the fourth, which is the
                // shape ToString writes.
                str.sscanf(ref ptrRHS, fmt, ref args);

                m_uchrData[0] = Convert.ToChar(args[0]);
                m_uchrData[1] = Convert.ToChar(args[1]);
                m_uchrData[2] = Convert.ToChar(args[2]);
                m_uchrData[3] = Convert.ToChar(args[3]);
                m_uchrData[4] = Convert.ToChar(args[4]);
                m_uchrData[5] = Convert.ToChar(args[5]);
                m_uchrData[6] = Convert.ToChar(args[6]);
                m_uchrData[7] = Convert.ToChar(args[7]);

            }
            catch (Exception e)
            {

            }

        }

        public HtlGUID64(ref HtlGUID64 ptrRHS)
        {
            m_strType = "HtlGUID64";

            for (int i = 0; i < 8; i++)
            {
                // Copies each of the eight slots through ptrRHS's indexer; a null ptrRHS throws
                // NullReferenceException.
                m_uchrData[i] = ptrRHS[i];
            }
        }

        public override string ToString()
        {
            HtlString.HtlString str = new HtlString.HtlString();
            object[] param = new object[8] { 
                m_uchrData[0],
                m_uchrData[1],
                m_uchrData[2],
                m_uchrData[3],

                m_uchrData[4],
                m_uchrData[5],
                m_uchrData[6],
                m_uchrData[7]
            };
            // "65C27D61-BF79E7B5"
            string fmt = "%02X%02X%02X%02X-%02X%02X%02X%02X";

            // The result is written into m_strData, so each call replaces the text returned by the
            // previous call.
            str.sprintf(ref m_strData, fmt, param);

            return m_strData;
        }

        public void FromString(ref string strRHS)
        {

            // Applies the same parsing as the text constructor to an existing instance. Errors are
            // swallowed, so bad text leaves zeros after SetNull in any slot not reached.
            try
            {
                this.SetNull();

                if (strRHS == null)
                {
                    return;
                }

                HtlString.HtlString str = new HtlString.HtlString();
                object[] args = new object[8];

                // "22ef908a-fcca428c"
                string fmt = "%02x%02x%02x%02x-%02x%02x%02x%02x";
                str.sscanf(ref strRHS, fmt, ref args);

                m_uchrData[0] = Convert.ToChar(args[0]);
                m_uchrData[1] = Convert.ToChar(args[1]);
                m_uchrData[2] = Convert.ToChar(args[2]);
                m_uchrData[3] = Convert.ToChar(args[3]);
                m_uchrData[4] = Convert.ToChar(args[4]);
                m_uchrData[5] = Convert.ToChar(args[5]);
                m_uchrData[6] = Convert.ToChar(args[6]);
                m_uchrData[7] = Convert.ToChar(args[7]);

            }
            catch (Exception e)
            {

            }

        }
    }
}
