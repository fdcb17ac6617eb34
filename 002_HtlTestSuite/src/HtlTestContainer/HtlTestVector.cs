using System;
using System.Collections.Generic;

using HTLSharp.HtlContainer;
using HTLSharp.HtlRandNumGen;
using HTLSharp.HtlString;
using HTLSharp.HtlTest;

namespace HtlTestSuite.HtlTestContainer
{
    /// <summary>
    /// Shallow clone; the record holds only value fields.
    /// </summary>
    public class TDataVector : ICloneable
    {
        public int m_intTID;
        public int m_intData;
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }


    /// <summary>
    /// Orders records by m_intData only, so records with equal data compare as 0 whatever their
    /// TID. A null argument throws.
    /// </summary>
    public class TDataVectorComparer : IComparer<TDataVector >
    {

        public int Compare(TDataVector x, TDataVector y)
        {
            return x.m_intData.CompareTo(y.m_intData);
        }
    }


}
