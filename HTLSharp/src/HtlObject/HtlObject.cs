/*
 * Saves this object's GUID to an archive element under the name "m_objGUID", and Load reads it
 * back from there. In both directions HtlBase.HtlBase handles the element first and the GUID comes
 * second. The parent link, the owner link and the changed flag are never written or read, so they
 * are not kept across a save and load.
 */
using HTLSharp.HtlBase;
using System;
namespace HTLSharp.HtlObject
{
    public class HtlObject : HtlBase.HtlBase
    {
		/// <summary>
		/// These are plain references. Save does not write them and Load does not restore them.
		/// </summary>
		public HtlObject m_ptrParent = null;
		public HtlObject m_ptrOwner = null;
		public HtlGUID.HtlGUID128 m_objGUID = new HtlGUID.HtlGUID128();
		public bool m_blnChanged = false;
		//##########################################################
		public override int Save(ref HTLSharp.HtlArchive.HtlElement ptrCurrNode, ref string strMemVarName, bool blnWithSubObjects)
		{
			// retCode starts at 1 and is combined with &=, so a 0 from the GUID gives 0.
			Int32 retCode = 1;
			// A null element returns 0 before the base class runs, so nothing at all is written.
			if ( ptrCurrNode == null ) { return 0; }
			// The base result is discarded, so only the GUID's result decides the return value.
			base.Save(ref ptrCurrNode, ref strMemVarName, blnWithSubObjects);
			retCode &= HTLSharp.HtlArchive.HtlMemVar.SetMemVar<HTLSharp.HtlGUID.HtlGUID128>(ref ptrCurrNode, "m_objGUID", ref m_objGUID, true);
			if ( blnWithSubObjects ) { }
			return retCode;
		}

		public override int Load(ref HTLSharp.HtlArchive.HtlElement ptrCurrNode, ref string strMemVarName)
		{
			Int32 retCode = 1;
			if ( ptrCurrNode == null ) { return 0; }
			// Load mirrors Save, so the key "m_objGUID" must stay the same in both.
			base.Load(ref ptrCurrNode, ref strMemVarName);
			retCode &= HTLSharp.HtlArchive.HtlMemVar.GetMemVar< HTLSharp.HtlGUID.HtlGUID128 >( ref ptrCurrNode, "m_objGUID", ref m_objGUID);
			return retCode;
		}
	}
}
