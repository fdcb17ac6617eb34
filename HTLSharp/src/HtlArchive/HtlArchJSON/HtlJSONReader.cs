using System.Globalization;

namespace HTLSharp.HtlArchive.HtlArchJSON
{
    /// <summary>
    /// A JSON reader that is simplified and HTL-specific - loads text written by HtlJSONWriter as a
    /// tree of elements in-memory. The one member of the outer object becomes the top element; an
    /// object becomes sub-elements, in order, and a string becomes the element's value.
    /// </summary>
    public class HtlJSONReader
    {
        #region ===== member variables =====

        //count of the length of the input string - we pre-count it instead of counting on every loop
        private int m_intStringSize = 0;

        #endregion

        #region ===== protected JSON file read methods =====

        /// <summary>
        /// Reads one "name": value member from m_intOpenTagStartPos into ptrElement. Afterwards the
        /// index holds the name's opening quote (m_intOpenTagStartPos), the colon
        /// (m_intOpenTagEndPos), the start of the value (m_intSubElementStartPos) and its closing
        /// quote or brace (m_intCloseTagEndPos), and m_blnObject tells whether the value was an
        /// object. Returns 1 when the member was read and -1 for malformed text.
        /// </summary>
        protected int LoadJSONElement(ref HtlElement ptrElement, ref string strInput, ref HTLSharp.HtlGlobal.HtlElementIndex objCurrElementIndex)
        {
            int intPos = 0;
            JSONNameValuePair objNameValue = new JSONNameValuePair();

            //the name - a string
            intPos = FindNextNWSChar(ref strInput, objCurrElementIndex.m_intOpenTagStartPos);
            if (intPos < 0)
            {
                return -1;
            }
            objCurrElementIndex.m_intOpenTagStartPos = intPos;

            intPos = LoadString(ref strInput, intPos, ref objNameValue.first);
            if (intPos < 0)
            {
                return -1;
            }
            objCurrElementIndex.m_intTagLength = intPos - objCurrElementIndex.m_intOpenTagStartPos + 1;

            //the colon between the name and the value
            intPos = FindNextNWSChar(ref strInput, intPos + 1);
            if (intPos < 0 || strInput[intPos] != ':')
            {
                return -1;
            }
            objCurrElementIndex.m_intOpenTagEndPos = intPos;

            intPos = FindNextNWSChar(ref strInput, intPos + 1);
            if (intPos < 0)
            {
                return -1;
            }
            objCurrElementIndex.m_intSubElementStartPos = intPos;

            ptrElement.m_strName = objNameValue.first;

            //an object holds the sub-elements
            if (strInput[intPos] == '{')
            {
                objCurrElementIndex.m_blnObject = true;
                return LoadSubElements(ref ptrElement, ref strInput, ref objCurrElementIndex);
            }

            //anything else must be a string, the value of the element
            objCurrElementIndex.m_blnObject = false;
            objCurrElementIndex.m_intCloseTagStartPos = intPos;

            intPos = LoadString(ref strInput, intPos, ref objNameValue.second);
            if (intPos < 0)
            {
                return -1;
            }
            objCurrElementIndex.m_intCloseTagEndPos = intPos;

            ptrElement.Set_strValue(objNameValue.second);

            return 1;
        }

        /// <summary>
        /// Reads the members of the object whose '{' is at m_intSubElementStartPos as new
        /// sub-elements of ptrElement, in order, and stores the position of its '}' in
        /// m_intCloseTagStartPos and m_intCloseTagEndPos. Returns 1, or -1 when a member is
        /// malformed or the object has no closing brace.
        /// </summary>
        protected int LoadSubElements(ref HtlElement ptrElement, ref string strInput, ref HTLSharp.HtlGlobal.HtlElementIndex objCurrElementIndex)
        {
            int intReturn = 0;
            int intPos = 0;

            intPos = FindNextNWSChar(ref strInput, objCurrElementIndex.m_intSubElementStartPos + 1);

            //an empty object has no sub-elements
            if (intPos >= 0 && strInput[intPos] == '}')
            {
                objCurrElementIndex.m_intCloseTagStartPos = intPos;
                objCurrElementIndex.m_intCloseTagEndPos = intPos;
                return 1;
            }

            while (intPos >= 0)
            {
                HTLSharp.HtlGlobal.HtlElementIndex tmpIndex = new HTLSharp.HtlGlobal.HtlElementIndex();

                tmpIndex.m_intOpenTagStartPos = intPos;

                HtlElement tmpElement = ptrElement.AddSubElement();

                intReturn = LoadJSONElement(ref tmpElement, ref strInput, ref tmpIndex);
                if (intReturn < 0)
                {
                    return -1;
                }

                //after a member comes either a comma and the next member, or the closing brace
                intPos = FindNextNWSChar(ref strInput, tmpIndex.m_intCloseTagEndPos + 1);
                if (intPos < 0)
                {
                    return -1;
                }

                if (strInput[intPos] == '}')
                {
                    objCurrElementIndex.m_intCloseTagStartPos = intPos;
                    objCurrElementIndex.m_intCloseTagEndPos = intPos;
                    return 1;
                }
                else if (strInput[intPos] != ',')
                {
                    return -1;
                }

                intPos = intPos + 1;
            }

            return -1;
        }

        /// <summary>
        /// Reads the string whose opening quote is at intStartPos into strValue, undoing the escapes
        /// \" \\ \/ \b \f \n \r \t and \uXXXX. Returns the position of the closing quote, or -1 when
        /// there is no opening or closing quote or an escape is malformed.
        /// </summary>
        protected int LoadString(ref string strInput, int intStartPos, ref string strValue)
        {
            int i = 0;
            int intCode = 0;

            if (strInput[intStartPos] != '\"')
            {
                return -1;
            }

            strValue = string.Empty;

            for (i = intStartPos + 1; i < m_intStringSize; i++)
            {
                if (strInput[i] == '\"')
                {
                    return i;
                }

                if (strInput[i] != '\\')
                {
                    strValue = strValue + strInput[i];
                    continue;
                }

                //an escape - the next character tells which one
                i++;
                if (i >= m_intStringSize)
                {
                    return -1;
                }

                switch (strInput[i])
                {
                    case 'b': strValue = strValue + '\b'; break;
                    case 'f': strValue = strValue + '\f'; break;
                    case 'n': strValue = strValue + '\n'; break;
                    case 'r': strValue = strValue + '\r'; break;
                    case 't': strValue = strValue + '\t'; break;
                    case 'u':
                        if (i + 4 >= m_intStringSize || !int.TryParse(strInput.Substring(i + 1, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out intCode))
                        {
                            return -1;
                        }
                        strValue = strValue + (char)intCode;
                        i = i + 4;
                        break;
                    //the quote, the backslash and the slash stand for themselves
                    default: strValue = strValue + strInput[i]; break;
                }
            }

            return -1;
        }

        #endregion

        #region ===== protected string parsing methods =====

        //finds the next char in the string that isnt whitespace or a control character
        protected int FindNextNWSChar(ref string strInput, int intStartPos)
        {
            int i = 0;

            for (i = intStartPos; i < m_intStringSize; i++)
            {
                //ascii for space is 32
                if (strInput[i] > ' ')
                {
                    return i;
                }
            }

            return -1;
        }

        #endregion

        #region ===== member methods =====

        /// <summary>
        /// Parses from objCurrElementIndex.m_intOpenTagStartPos into ptrCurrTop, which gets the name,
        /// value and sub-elements of the one member of the outer object. Returns 1 when it was read,
        /// 0 when there is nothing to read, and -1 for malformed text.
        /// </summary>
        public int LoadJSONTree(ref HtlElement ptrCurrTop, ref string strInput, ref HTLSharp.HtlGlobal.HtlElementIndex objCurrElementIndex)
        {
            int intReturn = 0;
            int intPos = 0;

            //get the size of the input string
            m_intStringSize = strInput.Length;

            //the opening brace of the outer object
            intPos = FindNextNWSChar(ref strInput, objCurrElementIndex.m_intOpenTagStartPos);
            if (intPos < 0)
            {
                return 0;
            }
            if (strInput[intPos] != '{')
            {
                return -1;
            }

            objCurrElementIndex.m_intOpenTagStartPos = intPos + 1;
            intReturn = this.LoadJSONElement(ref ptrCurrTop, ref strInput, ref objCurrElementIndex);
            if (intReturn < 0)
            {
                return -1;
            }

            //and its closing brace
            intPos = FindNextNWSChar(ref strInput, objCurrElementIndex.m_intCloseTagEndPos + 1);
            if (intPos < 0 || strInput[intPos] != '}')
            {
                return -1;
            }

            return 1;
        }

        #endregion
    }
}
