/*
 * Base object that carries a type name string and an HtlObjectType value. It can copy itself
 * shallowly, and it writes both fields to an archive element and reads them back. Save and Load
 * report 1 for success and 0 for failure.
 */
using HTLSharp.HtlArchive;
using HTLSharp.HtlGlobal;
using System;

namespace HTLSharp.HtlBase
{
    public class HtlBase: ICloneable
    {
        public string m_strType;

        public HtlGlobal.HtlObjectType m_objType;

        public static HtlBase CreateInstance<T>() where T: HtlBase, new()
        {
            // Builds a T with its parameterless constructor and returns it typed as the base
            // class.
            T t = new T();
            return t;
        }

        public object Clone()
        {
            // Shallow copy: the string and enum fields are copied as values or shared immutable
            // references.
            return this.MemberwiseClone();
        }

        public virtual int Save(ref HtlArchive.HtlElement ptrCurrNode, ref string strMemVarName, bool blnWithSubObjects)
        {
            int ret = 1;

            // A null node fails with 0 before anything is written.
            if (ptrCurrNode == null)
            {
                return 0;
            }

            ptrCurrNode.m_strName = strMemVarName;

            string strObjType = m_objType.ToString();
            HtlArchive.HtlMemVarItem.SetAttribTypeInfo(ref ptrCurrNode, ref this.m_strType, ref strObjType);

            // The &= combining keeps ret at 1 only while every setter result has its low bit set;
            // a single 0 makes the whole call report 0.
            ret &= HtlArchive.HtlMemVar.SetMemVar(ref ptrCurrNode, "m_objType", ref strObjType, false);
            ret &= HtlArchive.HtlMemVar.SetMemVar(ref ptrCurrNode, "m_strType", ref this.m_strType, false);

            return (ret);
        }

        public virtual int Load(ref HtlArchive.HtlElement ptrCurrNode, ref string strMemVarName)
        {
            int ret = 1;

            if (ptrCurrNode == null)
            {
                return 0;
            }

            string strObjType = string.Empty;

            ret &= HtlArchive.HtlMemVar.GetMemVar(ref ptrCurrNode, "m_objType", ref strObjType);
            // The enum travels as the text from ToString and is parsed back here.
            m_objType = HtlEnumConverter.HtlObjectType_FromString(strObjType);
            ret &= HtlArchive.HtlMemVar.GetMemVar(ref ptrCurrNode, "m_strType", ref this.m_strType);

            return (ret);
        }
    }
}
