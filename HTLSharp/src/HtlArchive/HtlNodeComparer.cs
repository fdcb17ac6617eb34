/*
 * Orders HtlNode objects by their m_strName, for use when sorting nodes by name.
 */
using System;
using System.Collections.Generic;

namespace HTLSharp.HtlArchive
{
    public class HtlNodeComparer : IComparer<HtlNode>
    {
        public int Compare(HtlNode A, HtlNode B)
        {
            string aStr = A.m_strName;
            string bStr = B.m_strName;
            // String.CompareTo is culture-sensitive, so "a" sorts before "B", unlike an ordinal
            // comparison.
            return aStr.CompareTo(bStr);
        }
    }

 
   
}
