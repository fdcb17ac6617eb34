/*
 * Holds a set of integer positions and lengths plus two flags for one element, all as public
 * fields.
 */
namespace HTLSharp.HtlGlobal
{
    public class HtlElementIndex
    {
        public bool m_blnObject;
        public bool m_blnCloseTagClaimed;
        public int m_intOpenTagStartPos;
        public int m_intTagLength;
        public int m_intOpenTagEndPos;
        public int m_intSubElementStartPos;
        public int m_intCloseTagStartPos;
        public int m_intCloseTagEndPos;

        public HtlElementIndex() 
        {
            Reset();
        }

        /// <summary>
        /// Returns the object to its new state: every position is 0, m_blnObject is true and
        /// m_blnCloseTagClaimed is false. The constructor calls this method.
        /// </summary>
        public void Reset()
        {
            m_blnObject = true;
            m_blnCloseTagClaimed = false;
            m_intOpenTagStartPos = 0;
            m_intTagLength = 0;
            m_intOpenTagEndPos = 0;
            m_intSubElementStartPos = 0;
            m_intCloseTagStartPos = 0;
            m_intCloseTagEndPos = 0;
        }
    }
}
