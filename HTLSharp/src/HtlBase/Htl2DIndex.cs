/*
 * Holds a two-part index of two long coordinates, X and Y, plus a link to an Htl1DIndex parent.
 * Equality and all four ordering operators compare X first and look at Y only when the X values
 * match. The parent link plays no part in comparison or hashing. Save and Load write and read
 * nothing, and both return 1.
 */
using HTLSharp.HtlArchive;
using System;

namespace HTLSharp.HtlBase
{
    public class Htl2DIndex
    {
        public long m_lngX;

        public long m_lngY;

        /// <summary>
        /// Parent link only; comparisons, Equals and GetHashCode ignore it.
        /// </summary>
        public Htl1DIndex m_ptrParent;

        public override bool Equals(Object obj)
        {
            Htl2DIndex compareTo = obj as Htl2DIndex;
            // ReferenceEquals is used because == is overloaded for this type, and that overload
            // reads fields from both sides.
            if (ReferenceEquals(compareTo, null))
            {
                return false;
            }

            return (this == compareTo);
        }

        public override int GetHashCode()
        {
            // Only X feeds the hash. Equal indexes always share X, so this stays consistent with
            // Equals, but (5,1) and (5,9) collide. Casting to int keeps only the low 32 bits.
            return (int)this.m_lngX;
        }

        public static bool operator ==(Htl2DIndex ptrLHS, Htl2DIndex ptrRHS)
        {
            if (ptrLHS.m_lngX != ptrRHS.m_lngX)
            {
                return false;
            }

            if (ptrLHS.m_lngY != ptrRHS.m_lngY)
            {
                return false;
            }

            return true;
        }

        public static bool operator !=(Htl2DIndex ptrLHS, Htl2DIndex ptrRHS)
        {
            if (ptrLHS.m_lngX != ptrRHS.m_lngX)
            {
                return true;
            }

            if (ptrLHS.m_lngY != ptrRHS.m_lngY)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Example: (1,9) &lt;= (2,0) is true because X decides it; (2,3) &lt;= (2,1) falls through
        /// to Y and is false.
        /// </summary>
        public static bool operator <=(Htl2DIndex ptrLHS, Htl2DIndex ptrRHS)
        {
            if (ptrLHS.m_lngX < ptrRHS.m_lngX)
            {
                return true;
            }

            if (ptrLHS.m_lngX != ptrRHS.m_lngX)
            {
                return false;
            }

            if (ptrLHS.m_lngY <= ptrRHS.m_lngY)
            {
                return true;
            }

            return false;
        }

        public static bool operator >=(Htl2DIndex ptrLHS, Htl2DIndex ptrRHS)
        {
            if (ptrLHS.m_lngX > ptrRHS.m_lngX)
            {
                return true;
            }

            if (ptrLHS.m_lngX != ptrRHS.m_lngX)
            {
                return false;
            }

            if (ptrLHS.m_lngY >= ptrRHS.m_lngY)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same order as &lt;= but strict: (2,3) &lt; (2,3) reaches the Y test and returns false.
        /// </summary>
        public static bool operator <(Htl2DIndex ptrLHS, Htl2DIndex ptrRHS)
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

            return false;
        }

        public static bool operator >(Htl2DIndex ptrLHS, Htl2DIndex ptrRHS)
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

            return false;
        }

        private void ClearParent()
        {
            this.m_ptrParent = null;
        }

        private void Clear()
        {
            this.m_ptrParent = null;
            // Clear sets both coordinates to -1, whereas Zero sets them to 0.
            m_lngX = -1;
            m_lngY = -1;
        }

        private void Zero()
        {
            this.m_ptrParent = null;
            m_lngX = 0;
            m_lngY = 0;
        }

        public virtual int Save(ref HtlArchive.HtlElement ptrCurrNode, ref string strMemVarName, bool blnWithSubObjects)
        {
            // Leaves the node untouched and reports 1, the value HtlBase.Save returns on success.
            return 1;
        }

        public virtual int Load(ref HtlArchive.HtlElement ptrCurrNode, ref string strMemVarName)
        {
            return 1;
        }
    }
}
