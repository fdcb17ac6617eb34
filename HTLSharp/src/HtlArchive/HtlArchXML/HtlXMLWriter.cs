namespace HTLSharp.HtlArchive.HtlArchXML
{
    /// <summary>
    /// Writes an HtlElement tree as text, appending to a string supplied by the caller. With
    /// formatting, every node starts on a new line indented by its level times
    /// m_intNumIndentSpaces.
    /// </summary>
    public class HtlXMLWriter
    {
        public void Set_ptrElement(ref HtlElement ptrElement)
        {
            if ( ptrElement != null)
            {
                m_ptrElement = ptrElement;
            }
            else
            {
                m_ptrElement = null;
            }

        }

        public HtlElement Get_ptrElement()
        {
            return m_ptrElement;

        }

        /// <summary>
        /// Values above 10 are capped at 10. Smaller values, including negatives, are stored as
        /// given, and a negative count writes no indent.
        /// </summary>
        public void Set_intNumIndentSpaces(int intNum)
        {
            // I know that this by default can hold more but
            // I'm setting an arbitrary limit on this right now
            // so that we aren't indenting too much

            if (intNum > 10)
            {
                m_intNumIndentSpaces = 10;
            }
            else
            {
                m_intNumIndentSpaces = intNum;
            }
        }

        public int Get_intNumIndentSpaces()
        {
            return m_intNumIndentSpaces;
        }

        /// <summary>
        /// Writes one element and its subtree in this order: root processes (before the root's open
        /// tag), open tag, value, non-root processes, comments, children, close tag. All comments
        /// are written before any child, whatever their order in the input. Returns -1 if any write
        /// reported failure; a null element always returns 1.
        /// </summary>
        protected int SaveXMLElement(ref HtlElement ptrElement, ref string strOutput, bool blnWithFormatting)
        {
            int i;
            int intRes;
            int intComments;
            int intProcesses;
            int intSubElements;
            bool blnIsNullNode = false;
            bool blnIamAValuedPair = false;
            int intRetVal = 1;


            // see if this is a null element
            blnIsNullNode = ptrElement.IsNullNode();

            // count stuff
            intComments = ptrElement.CountComments();
            intProcesses = ptrElement.CountProcesses();
            intSubElements = ptrElement.CountSubElements();

            // see if this is a pair with no sub nodes post the open tag (which will be at the end of this function)
            if (intComments <= 0 && intProcesses <=0 && intSubElements <= 0)
            {
                // An element with no comments, processes or children is written on one line as
                // <a>value</a>, even with formatting.
                blnIamAValuedPair = true;
            }

            // The first class that calls this will be the root element
            // this is how we will save the file - open tag and then go into
            // all the sub structures and come back out to add the close elements
            // until we reach the end of the document.
            // Also we set Standalone to yes here
            //
            // Note that the GetProcess will return "xmlprocess" as the name of the process
            // somewhere it must convert it to ?xml (which it doesn't) so we specify the
            // default xml process information here
            if (ptrElement.Get_blnRootNode()  && intProcesses > 0)
            {
                // Root processes go before the root's open tag and are followed by an extra line
                // break when formatting.
                for (i = 0; i < intProcesses; ++i)
                {
                    HtlProcess ptrProcess = ptrElement.GetProcess(i);
                    intRes = WriteProcess(ref ptrProcess, ref strOutput, blnWithFormatting);
                    if (intRes < 0)
                        intRetVal = -1;
                }

                if (blnWithFormatting)
                {
                    strOutput = strOutput + "\r\n";
                }
            }

            intRes = WriteOpenTag(ref ptrElement, ref strOutput, blnWithFormatting);
            if (intRes < 0)
                intRetVal = -1;

            // This check comes after the root processes, so a self-closing root still gets them.
            // Nothing is written after the "/>".
            if (blnIsNullNode)
            {
                return 1;
            }

            if (blnIamAValuedPair)
            {
                // write value tag here because we are a valued pair
                intRes = WriteValue(ref ptrElement, ref strOutput, false);
                if (intRes < 0)
                    intRetVal = -1;

                intRes = WriteCloseTag(ref ptrElement, ref strOutput, false);
                if (intRes < 0)
                    intRetVal = -1;

                return intRetVal;
            }
            else
            {
                // With child nodes, the value goes on its own indented line before them.
                intRes = WriteValue(ref ptrElement, ref strOutput, blnWithFormatting);
                if (intRes < 0)
                    intRetVal = -1;

                // write our processes here -- but specifcally not for the
                // root element because we are writing those up above
                if (!ptrElement.Get_blnRootNode() && intProcesses > 0)
                {
                    for (i = 0; i < intProcesses; ++i)
                    {
                        HtlProcess ptrProcess = ptrElement.GetProcess(i);
                        intRes = WriteProcess(ref ptrProcess, ref strOutput, blnWithFormatting);
                        if (intRes < 0)
                            intRetVal = -1;
                    }
                }

                if (intComments > 0)
                {
                    for (i = 0; i < intComments; ++i)
                    {
                        HtlComment ptrComment = ptrElement.GetComment(i);
                        intRes = WriteComment(ref ptrComment, ref strOutput, blnWithFormatting);
                        if (intRes < 0)
                            intRetVal = -1;

                    }
                }

                if (intSubElements > 0)
                {
                    for (i = 0; i < intSubElements; ++i)
                    {

                        // get my children for example the top element
                        // would be "formfindorder" and the subElements
                        // are all its children

                        // Note: in order to split the structure up like this
                        // we have to check for the key value pairs so we don't
                        // recurse into a leaf node and get stuck in infinite recursion
                        // we have that available here in the if statement above
                        HtlElement ptrSubElement = ptrElement.GetSubElement(i);
                        // Recursion stops at elements with no sub elements.
                        intRes = SaveXMLElement(ref ptrSubElement, ref strOutput, blnWithFormatting);
                        if (intRes < 0)
                            intRetVal = -1;

                    }

                }
            }

            intRes = WriteCloseTag(ref ptrElement, ref strOutput, blnWithFormatting);
            if (intRes < 0)
                intRetVal = -1;

            // we are the bottom of the element in this tree
            // so return one level up at the end of this round
            return intRetVal;

        }

        /// <summary>
        /// Writes intLevel * m_intNumIndentSpaces spaces; level 2 with the default 3 gives 6.
        /// </summary>
        protected void WriteIndent(ref string strOutput, int intLevel)
        {
            int i;

            for (i = 0; i < intLevel; ++i)
            {
                for (int j = 0; j < m_intNumIndentSpaces; j++)
                {
                    strOutput = strOutput + " ";
                }
            }

        }

        protected int WriteOpenTag(ref HtlElement ptrElement, ref string strOutput, bool blnWithFormatting)
        {
            int i, intAttrs;
            bool blnIsNullNode = false;
            bool blnIamRoot = false;

            blnIamRoot = ptrElement.IsRootNode();
            blnIsNullNode = ptrElement.IsNullNode();
            intAttrs = ptrElement.CountAttributes();


            // this is so we don't put a newline by the start of the file
            if (!blnIamRoot & blnWithFormatting)
            {
                strOutput = strOutput + "\r\n";
            }

            if (blnWithFormatting)
            {
                WriteIndent(ref strOutput, ptrElement.m_intLevel);
            }

            strOutput = strOutput + "<";
            strOutput = strOutput + ptrElement.m_strName;




            if (intAttrs > 0)
            {
                // Each attribute is written as name = "value", with the value unchanged; no
                // characters are escaped.
                for (i = 0; i < intAttrs; i++)
                {
                    strOutput = strOutput + " ";
                    strOutput = strOutput + ptrElement.GetAttribute(i).m_strName;
                    strOutput = strOutput + " = ";
                    strOutput = strOutput + "\"";
                    strOutput = strOutput + ptrElement.GetAttribute(i).Get_strValue();
                    strOutput = strOutput + "\"";
                }
            }

            // indicate a null element here
            if (blnIsNullNode)
            {
                // This produces "<a/>" for a null element, and SaveXMLElement writes nothing more
                // for it.
                strOutput = strOutput + "/";
            }

            strOutput = strOutput + ">";

            return 1;

        }

        protected int WriteValue(ref HtlElement ptrElement, ref string strOutput, bool blnWithFormatting)
        {

            // check for our formatted value first
            string strValue = string.Empty;

            strValue = ptrElement.Get_strValue();
            // Empty or whitespace-only values are not written, so whitespace read between tags
            // does not come back out.
            if (!IsAllWhiteSpace(ref strValue) && strValue.Length > 0)
            {

                if (blnWithFormatting)
                {
                    strOutput = strOutput + "\r\n";
                }

                if (blnWithFormatting)
                {
                    WriteIndent(ref strOutput, ptrElement.m_intLevel);
                }

                strOutput = strOutput + ptrElement.Get_strValue();

            }
            

            return 1;

        }

        /// <summary>
        /// Writes &lt;!--text--&gt; with the text unchanged, on its own indented line when
        /// formatting.
        /// </summary>
        protected int WriteComment(ref HtlComment ptrComment, ref string strOutput, bool blnWithFormatting)
        {
            if (blnWithFormatting)
            {
                strOutput = strOutput + "\r\n";
            }

            if (blnWithFormatting)
            {
                WriteIndent(ref strOutput, ptrComment.m_intLevel);
            }

            strOutput = strOutput + "<!--";
            strOutput = strOutput + ptrComment.Get_strValue();
            strOutput = strOutput + "-->";

            return 1;

        }

        /// <summary>
        /// Writes &lt;?name name = "value" ... ?&gt;, with a space after each attribute. The
        /// process value is written only when there is at least one attribute.
        /// </summary>
        protected int WriteProcess(ref HtlProcess ptrProcess, ref string strOutput, bool blnWithFormatting)
        {
            int i, intAttrs;



            if (blnWithFormatting)
            {
                strOutput = strOutput + "\r\n";
            }

            intAttrs = ptrProcess.CountAttributes();

            if (blnWithFormatting)
            {
                WriteIndent(ref strOutput, ptrProcess.m_intLevel);
            }

            strOutput = strOutput + "<?";
            strOutput = strOutput + ptrProcess.m_strName;

            if (intAttrs > 0)
            {
                for (i = 0; i < intAttrs; i++)
                {
                    strOutput = strOutput + " ";
                    strOutput = strOutput + ptrProcess.GetAttribute(i).m_strName;
                    strOutput = strOutput + " = ";
                    strOutput = strOutput + "\"";
                    strOutput = strOutput + ptrProcess.GetAttribute(i).Get_strValue();
                    strOutput = strOutput + "\" ";
                }
            }

            string strValue = string.Empty;

            strValue = ptrProcess.Get_strValue();
            if (!IsAllWhiteSpace(ref strValue) && strValue.Length > 0)
            {

                if (blnWithFormatting)
                {
                    strOutput = strOutput + "\r\n";
                }

                if (blnWithFormatting)
                {
                    WriteIndent(ref strOutput, ptrProcess.m_intLevel);
                }

                strOutput = strOutput + ptrProcess.Get_strValue();

            }

            strOutput = strOutput + "?>";

            return 1;

        }

        protected int WriteCloseTag(ref HtlElement ptrElement, ref string strOutput, bool blnWithFormatting)
        {
            if (blnWithFormatting)
            {
                strOutput = strOutput + "\r\n";
            }

            if( blnWithFormatting)
            {
                WriteIndent(ref strOutput, ptrElement.m_intLevel);
            }

            strOutput = strOutput + "</";
            strOutput = strOutput + ptrElement.m_strName;
            strOutput = strOutput + ">";

            return 1;

        }

        /// <summary>
        /// True for an empty string or one holding only characters at or below space.
        /// </summary>
        protected bool IsAllWhiteSpace(ref string strInput)
        {
            int i;
            int intStrSize = strInput.Length;
            if (intStrSize > 0)
            {
                for (i = 0; i < intStrSize; ++i)
                {
                    if (strInput[i] > ' ')
                    {
                        return false;
                    }
                }
                // make sure there is nothing in there

                return true;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Sets ptrCurrTop to level 0, numbers its attributes and direct children by row, and gives
        /// those children level 1. Deeper levels are not set in this method.
        /// </summary>
        protected int UpdateIndexes(ref HtlElement ptrCurrTop)
        {
            int i;
           

            // update the Row by counting up the attributes and
            // update the position to be zero

            int intAttrs = ptrCurrTop.CountAttributes();
            ptrCurrTop.m_intLevel = 0;

            for (i = 0; i < intAttrs; ++i)
            {
                ptrCurrTop.GetAttribute(i).m_intLevel = ptrCurrTop.m_intLevel;
                ptrCurrTop.GetAttribute(i).m_intRow = i;
            }

            // now recurse into the subelements
             
            int intSubElements = ptrCurrTop.CountSubElements();

            for (i = 0; i < intSubElements; ++i)
            {
                ptrCurrTop.GetSubElement(i).m_intLevel = ptrCurrTop.m_intLevel + 1;
                ptrCurrTop.GetSubElement(i).m_intRow = i;
                ptrCurrTop.GetSubElement(i).UpdateIndexes();
            }


            return 1;
        }

        /// <summary>
        /// Appends the tree to strOutput without clearing it. ptrCurrTop becomes level 0 whatever
        /// its depth.
        /// </summary>
        public int SaveXMLTree(ref HtlElement ptrCurrTop, ref string strOutput, bool blnWithFormatting)
        {
            int intRes = 0;

            // Levels must be set before saving, because indentation is taken from m_intLevel.
            UpdateIndexes(ref ptrCurrTop);
            intRes = SaveXMLElement(ref ptrCurrTop, ref strOutput, blnWithFormatting);

            return intRes;

        }

        private string m_str = string.Empty;
        /// <summary>
        /// Default number of indent spaces per level.
        /// </summary>
        private int m_intNumIndentSpaces = 3;
        private HtlElement m_ptrElement;
    }
}
