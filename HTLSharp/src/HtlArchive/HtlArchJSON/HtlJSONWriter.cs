namespace HTLSharp.HtlArchive.HtlArchJSON
{
    /// <summary>
    /// A JSON writer that is simplified and HTL-specific - saves a given element tree as
    /// {"topname": ...}. An element with sub-elements becomes an object of its sub-elements, in
    /// order; any other element becomes a string holding its value. Attributes, comments and
    /// processes are not written: loads find item types through the m_strType members.
    /// </summary>
    public class HtlJSONWriter
    {
        #region ===== member variables =====

        //the number of indentation spaces on each lower level
        private int m_intNumIndentSpaces = 3;

        #endregion

        #region ===== protected directive methods that determine and navigate the way through the heirarchy =====

        //main method that the other JSON writing methods feed into - this is the only part of these write functions that gets called repeatedly (recursively)
        protected int SaveJSONElement(ref HtlElement ptrElement, ref string strOutput, bool blnWithFormatting)
        {
            // Writes "name": and then the value or the object of sub-elements, appending to
            // strOutput. Returns -1 if any part failed, and 1 otherwise.
            int i = 0;
            int intSubelements = 0;
            int returnValue = 1;
            int intTemp = 0;

            intSubelements = ptrElement.CountSubElements();

            intTemp = WriteName(ref ptrElement, ref strOutput, blnWithFormatting);
            if (intTemp < 0)
            {
                returnValue = -1;
            }

            if (intSubelements <= 0)
            {
                intTemp = WriteValue(ref ptrElement, ref strOutput);
                if (intTemp < 0)
                {
                    returnValue = -1;
                }
                return returnValue;
            }

            //output the nested elements - also recursively if need be, separated by commas
            strOutput = strOutput + "{";
            for (i = 0; i < intSubelements; i++)
            {
                if (i > 0)
                {
                    strOutput = strOutput + ",";
                }

                HtlElement ptrTempSubelement = ptrElement.GetSubElement(i);
                intTemp = SaveJSONElement(ref ptrTempSubelement, ref strOutput, blnWithFormatting);
                if (intTemp < 0)
                {
                    returnValue = -1;
                }
            }

            //now close the object, lined up with its name
            if (blnWithFormatting == true)
            {
                strOutput = strOutput + "\r\n";
                WriteIndent(ref strOutput, ptrElement.m_intLevel + 1);
            }
            strOutput = strOutput + "}";

            return returnValue;
        }

        /// <summary>
        /// Appends intLevel * m_intNumIndentSpaces spaces, so level 2 with 3 spaces gives 6.
        /// </summary>
        protected void WriteIndent(ref string strOutput, int intLevel)
        {
            int i;
            int j;

            for (i = 0; i < intLevel; i++)
            {
                for (j = 0; j < this.m_intNumIndentSpaces; j++)
                {
                    strOutput = strOutput + " ";
                }
            }

            return;
        }
        #endregion

        #region ===== methods that directly address writing the actual text out to file (JSON file format) =====

        /// <summary>
        /// With formatting, every name starts on a new line, indented one level deeper than its
        /// element's level because the top element sits inside the outer object.
        /// </summary>
        protected int WriteName(ref HtlElement ptrElement, ref string strOutput, bool blnWithFormatting)
        {
            if (blnWithFormatting == true)
            {
                strOutput = strOutput + "\r\n";
                WriteIndent(ref strOutput, ptrElement.m_intLevel + 1);
            }

            strOutput = strOutput + "\"" + EscapeString(ptrElement.m_strName) + "\": ";

            return 1;
        }

        protected int WriteValue(ref HtlElement ptrElement, ref string strOutput)
        {
            strOutput = strOutput + "\"" + EscapeString(ptrElement.Get_strValue()) + "\"";

            return 1;
        }

        #endregion

        #region ===== miscellaneous protected supporting writing methods =====

        /// <summary>
        /// Escapes '"', '\' and the control characters, so that HtlJSONReader reads back the same
        /// text. For example, a"b with a line break gives a\"b\n.
        /// </summary>
        protected string EscapeString(string strInput)
        {
            string strReturn = string.Empty;
            int i;

            for (i = 0; i < strInput.Length; i++)
            {
                char chr = strInput[i];

                if (chr == '\"' || chr == '\\')
                {
                    strReturn = strReturn + "\\" + chr;
                }
                else if (chr == '\n')
                {
                    strReturn = strReturn + "\\n";
                }
                else if (chr == '\r')
                {
                    strReturn = strReturn + "\\r";
                }
                else if (chr == '\t')
                {
                    strReturn = strReturn + "\\t";
                }
                //the other control characters, below the ascii space, as their code
                else if (chr < ' ')
                {
                    strReturn = strReturn + "\\u" + ((int)chr).ToString("X4");
                }
                else
                {
                    strReturn = strReturn + chr;
                }
            }

            return strReturn;
        }

        #endregion

        #region ===== public methods that interact directly with other objects =====

        /// <summary>
        /// Levels are refreshed first, with ptrCurrTop at level 0, so that indentation matches the
        /// tree as it is now. Output is appended to strOutput, so pass an empty string to get only
        /// this document.
        /// </summary>
        public int SaveJSONTree(ref HtlElement ptrCurrTop, ref string strOutput, bool blnWithFormatting)
        {
            int intReturn = 0;

            ptrCurrTop.m_intLevel = 0;
            ptrCurrTop.UpdateIndexes();

            //the top element is the one member of the outer object
            strOutput = strOutput + "{";
            intReturn = this.SaveJSONElement(ref ptrCurrTop, ref strOutput, blnWithFormatting);
            if (blnWithFormatting == true)
            {
                strOutput = strOutput + "\r\n";
            }
            strOutput = strOutput + "}";

            return intReturn;
        }

        #endregion
    }
}
