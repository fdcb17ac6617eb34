using HTLSharp.HtlArchive;

namespace HTLSharp.HtlBase
{
    /// <summary>
    /// Equality, ordering and hashing use only m_lngX and ignore m_ptrParent, so nodes with the
    /// same index under different parents compare as equal.
    /// </summary>
    public class Htl1DIndex
    {
        // public:
        public long m_lngX; // iIndex_x, node index. INVALID_VALUE: redundant node, blank node
        public Htl1DIndex m_ptrParent; // this pointer to itself if it is root

        public override bool Equals(object obj)
        {
            Htl1DIndex ptr = obj as Htl1DIndex;
            // null, or an object that is not an Htl1DIndex, is never equal.
            if ((object)ptr == null) return false;
            return this.m_lngX == ptr.m_lngX;
        }

        public override int GetHashCode()
        {
            int intHash = 0;
            // Only the low 32 bits are kept. For example, 0x100000005 and 5 both hash to 5, and
            // equal indexes still give equal hashes.
            intHash = (int)(this.m_lngX);
            return intHash;
        }

        public static bool operator ==(Htl1DIndex ptrLHS, Htl1DIndex ptrRHS)
        {
            // Both operands are dereferenced, so a null on either side throws
            // NullReferenceException.
            return ptrLHS.m_lngX == ptrRHS.m_lngX;
        }

        public static bool operator !=(Htl1DIndex ptrLHS, Htl1DIndex ptrRHS)
        {
            return ptrLHS.m_lngX != ptrRHS.m_lngX;
        }

        public static bool operator <=(Htl1DIndex ptrLHS, Htl1DIndex ptrRHS)
        {
            return ptrLHS.m_lngX <= ptrRHS.m_lngX;
        }

        public static bool operator >=(Htl1DIndex ptrLHS, Htl1DIndex ptrRHS)
        {
            return ptrLHS.m_lngX >= ptrRHS.m_lngX;
        }

        public static bool operator <(Htl1DIndex ptrLHS, Htl1DIndex ptrRHS)
        {
            return ptrLHS.m_lngX < ptrRHS.m_lngX;
        }

        public static bool operator >(Htl1DIndex ptrLHS, Htl1DIndex ptrRHS)
        {
            return ptrLHS.m_lngX > ptrRHS.m_lngX;
        }

        private void ClearParent()
        {
            m_ptrParent = null;// this pointer to itself if it is root
        }

        private void Clear()
        {
            m_ptrParent = null;// this pointer to itself if it is root
            // -1 is the invalid index named at the field. Zero instead sets index 0, which is a
            // normal index.
            m_lngX = -1L; // ix, node index. INVALID_VALUE: redundant node, blank node
        }

        private void Zero()
        {
            m_ptrParent = null;// this pointer to itself if it is root
            m_lngX = 0;  // ix, node index. INVALID_VALUE: redundant node, blank node      
        }

        /// <summary>
        /// Does nothing and reports success (1). The method is virtual so a derived class can
        /// persist its own fields.
        /// </summary>
        public virtual int Save(ref HtlElement ptrCurrNode, ref string strMemVarName, bool blnWithSubObjects)
        {
            return 1;
        }

        public virtual int Load(ref HtlElement ptrCurrNode, ref string strMemVarName)
        {
            return 1;
        }
    }

}
