namespace HTLSharp.HtlArchive
{    
    //! Defines global constants.
    public class HtlArchGlobal
    {
        //! Pi
        public const double PI = 3.1415926;

        // Names of the attributes that identify a variable
        public const string HTL_strTYPE = "T";
        /// <summary>
        /// Same values as the private copies in HtlMemVarItem, which writes these attributes; keep
        /// both in step.
        /// </summary>
        public const string HTL_strBASETYPE = "BT";
        public const string HTL_strSUBOBJTYPE = "ST";
        public const string HTL_strSUBOBJBASETYPE = "SBT";
        public const string HTL_strINTNUMDIM = "N";
        public const string HTL_strITEM = "IT_";


        //! Name of the Source code structure definition dummy part, to identify a variable
        public const string HTL_strTYPE_ELEMENT = "m_strType";
    }
}
