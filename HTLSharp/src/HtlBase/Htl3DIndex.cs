/*
 * Htl3DIndex holds a three-part coordinate and an optional link to another Htl3DIndex, and gives
 * it value equality and a lexicographic order. Equals checks the type with as, then defers to ==,
 * so every equality path compares only X, Y and Z. The four ordering operators walk X, then Y,
 * then Z, and decide at the first coordinate that differs. Only the last coordinate uses the
 * inclusive or strict test that names the operator. Because the operators read fields directly,
 * null operands throw, while Equals accepts null.
 */
using HTLSharp.HtlArchive;
using System;

namespace HTLSharp.HtlBase
{
    /// <summary>
    /// Three-dimensional index. Unlike Htl2DIndex, its parent reference is another Htl3DIndex.
    /// </summary>
    public class Htl3DIndex
    {
        public long m_lngX;

        public long m_lngY;

        public long m_lngZ;

        /// <summary>
        /// No operator, Equals or the hash looks at this link, so indexes with the same X, Y and Z
        /// but different parents compare equal.
        /// </summary>
        public Htl3DIndex m_ptrParent;

        public override bool Equals(Object obj)
        {
            Htl3DIndex compareTo = obj as Htl3DIndex;
            // ReferenceEquals bypasses the overloaded ==, which dereferences both operands and
            // would throw on null.
            if (ReferenceEquals(compareTo, null))
            {
                return false;
            }

            return (this == compareTo);
        }

        public override int GetHashCode()
        {
            // Only the low 32 bits of X reach the hash. X = 4294967296 hashes to 0, the same as X
            // = 0.
            return (int)this.m_lngX;
        }

        /// <summary>
        /// Neither operand may be null. Fields are checked in the order X, Y, Z, and the first
        /// mismatch returns false.
        /// </summary>
        public static bool operator ==(Htl3DIndex ptrLHS, Htl3DIndex ptrRHS)
        {
            if (ptrLHS.m_lngX != ptrRHS.m_lngX)
            {
                return false;
            }

            if (ptrLHS.m_lngY != ptrRHS.m_lngY)
            {
                return false;
            }

            if (ptrLHS.m_lngZ != ptrRHS.m_lngZ)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This is the exact negation of ==. It returns true as soon as any of X, Y or Z differs.
        /// </summary>
        public static bool operator !=(Htl3DIndex ptrLHS, Htl3DIndex ptrRHS)
        {
            if (ptrLHS.m_lngX != ptrRHS.m_lngX)
            {
                return true;
            }

            if (ptrLHS.m_lngY != ptrRHS.m_lngY)
            {
                return true;
            }

            if (ptrLHS.m_lngZ != ptrRHS.m_lngZ)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The order is lexicographic: (1, 5, 9) &lt;= (2, 0, 0) is decided true at X, and (1, 2,
        /// 9) &lt;= (1, 2, 9) reaches Z and is true because Z is compared with &lt;=.
        /// </summary>
        public static bool operator <=(Htl3DIndex ptrLHS, Htl3DIndex ptrRHS)
        {
            if (ptrLHS.m_lngX < ptrRHS.m_lngX)
            {
                return true;
            }

            if (ptrLHS.m_lngX != ptrRHS.m_lngX)
            {
                return false;
            }

            if (ptrLHS.m_lngY < ptrRHS.m_lngY)
            {
                return true;
            }

            // This is reached only when the X values match and the LHS Y is not smaller, so a
            // mismatch here means the LHS Y is greater and the result is false before Z is read.
            if (ptrLHS.m_lngY != ptrRHS.m_lngY)
            {
                return false;
            }

            if (ptrLHS.m_lngZ <= ptrRHS.m_lngZ)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This mirrors &lt;=: (3, 1, 0) &gt;= (3, 2, 0) stops at Y and returns false, and equal
        /// triples return true.
        /// </summary>
        public static bool operator >=(Htl3DIndex ptrLHS, Htl3DIndex ptrRHS)
        {
            if (ptrLHS.m_lngX > ptrRHS.m_lngX)
            {
                return true;
            }

            if (ptrLHS.m_lngX != ptrRHS.m_lngX)
            {
                return false;
            }

            if (ptrLHS.m_lngY > ptrRHS.m_lngY)
            {
                return true;
            }

            if (ptrLHS.m_lngY != ptrRHS.m_lngY)
            {
                return false;
            }

            if (ptrLHS.m_lngZ >= ptrRHS.m_lngZ)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This is the strict version: equal triples fall through all three tests and return false,
        /// so exactly one of &lt;, == and &gt; holds for any two non-null indexes.
        /// </summary>
        public static bool operator <(Htl3DIndex ptrLHS, Htl3DIndex ptrRHS)
        {
            if (ptrLHS.m_lngX < ptrRHS.m_lngX)
            {
                return true;
            }

            if (ptrLHS.m_lngX != ptrRHS.m_lngX)
            {
                return false;
            }

            if (ptrLHS.m_lngY < ptrRHS.m_lngY)
            {
                return true;
            }

            if (ptrLHS.m_lngY != ptrRHS.m_lngY)
            {
                return false;
            }

            if (ptrLHS.m_lngZ < ptrRHS.m_lngZ)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// (2, 7, 1) &gt; (2, 7, 0) reaches Z and returns true, while (2, 6, 9) &gt; (2, 7, 0)
        /// returns false at Y without looking at Z.
        /// </summary>
        public static bool operator >(Htl3DIndex ptrLHS, Htl3DIndex ptrRHS)
        {
            if (ptrLHS.m_lngX > ptrRHS.m_lngX)
            {
                return true;
            }

            if (ptrLHS.m_lngX != ptrRHS.m_lngX)
            {
                return false;
            }

            if (ptrLHS.m_lngY > ptrRHS.m_lngY)
            {
                return true;
            }

            if (ptrLHS.m_lngY != ptrRHS.m_lngY)
            {
                return false;
            }

            if (ptrLHS.m_lngZ > ptrRHS.m_lngZ)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the link is cleared; X, Y and Z keep their values.
        /// </summary>
        private void ClearParent()
        {
            this.m_ptrParent = null;
        }

        private void Clear()
        {
            this.m_ptrParent = null;
            m_lngX = -1;
        }

        private void Zero()
        {
            this.m_ptrParent = null;
            m_lngX = 0;
        }

        public virtual int Save(ref HtlArchive.HtlElement ptrCurrNode, ref string strMemVarName, bool blnWithSubObjects)
        {
            return 1;
        }

        public virtual int Load(ref HtlArchive.HtlElement ptrCurrNode, ref string strMemVarName)
        {
            return 1;
        }
    }
}
