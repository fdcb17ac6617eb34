namespace HTLSharp.HtlArchive.HtlArchXDL
{
    /// <summary>
    /// An XML writer that is simplified and HTL-specific - saves a given file tree created by HtlXDLReader - preserving any comments, processes
    /// and white-space in the original designed file set
    /// </summary>
    public class HtlXDLWriter
    {
        #region ===== member variables =====

        private string m_str = string.Empty;

        //the number of indentation spaces on each lower level
        private int m_intNumIndentSpaces = 3;

        //an optional tree to write out if required - this can be used to write out modified trees - ie: you only have to RESAVE the 
        //file by manually altering a tree to save it out to disk again with the new changes, while preserving formatting
        private HtlElement m_ptrElement = null;

        #endregion

        #region ===== setters / getters =====

        public void Set_ptrElement(ref HtlElement ptrElement)
        {
            if (ptrElement != null)
            {
                this.m_ptrElement = ptrElement;
            }
            else
            {
                this.m_ptrElement = null;
            }
        }
        public HtlElement Get_ptrElement()
        {
            return this.m_ptrElement;
        }

        /// <summary>
        /// Values above 10 are capped at 10. Zero or negative values give no indentation.
        /// </summary>
        public void Set_intNumIndentSpaces(int intNum)
        {
            //do a bit of length checking - cap it if its too large
            if (intNum > 10)
            {
                this.m_intNumIndentSpaces = 10;
            }
            else
            {
                this.m_intNumIndentSpaces = intNum;
            }
        }

        public int Get_intNumIndentSpaces()
        {
            return this.m_intNumIndentSpaces;
        }

        #endregion

        #region ===== protected directive methods that determine and navigate the way through the heirarchy =====

        //main method that the other XDL writing methods feed into - this is the only part of these write functions that gets called repeatedly (recursively)
        protected int SaveXDLElement(ref HtlElement ptrElement, ref string strOutput, bool blnWithFormatting)
        {
            // Writes ptrElement and everything below it, appending to strOutput. Returns -1 if any
            // part failed, and 1 otherwise.
            int i = 0;
            int intComments = 0;
            int intProcesses = 0;
            int intSubelements = 0;
            int returnValue = 1;
            int intTemp = 0;
            bool blnNullTag = false;
            bool blnContentOnly = false;

            blnNullTag = ptrElement.IsNullNode();

            intComments = ptrElement.CountComments();
            intProcesses = ptrElement.CountProcesses();
            intSubelements = ptrElement.CountSubElements();

            // An element holding only a value and attributes stays on one line, e.g. "<a>hi</a>",
            // because its value and close tag are written without formatting below.
            if (intComments <= 0 && intProcesses <= 0 && intSubelements <= 0)
            {
                blnContentOnly = true;
            }

            //for the root node, output its processes before the open tag
            if (ptrElement.Get_blnRootNode() == true && intProcesses > 0)
            {
                // Root processes go before the open tag so that a "<?xml ...?>" line stays at the
                // top of the output.
                for (i = 0; i < intProcesses; i++)
                {
                    HtlProcess ptrTempProcess = ptrElement.GetProcess(i);
                    intTemp = WriteProcess(ref ptrTempProcess, ref strOutput, blnWithFormatting);
                    if (intTemp < 0)
                    {
                        returnValue = -1;
                    }
                }

                if (blnWithFormatting == true)
                {
                    strOutput = strOutput + "\r\n";
                }
            }

            //output the open tag for this current node
            intTemp = WriteOpenTag(ref ptrElement, ref strOutput, blnWithFormatting);
            if (intTemp < 0)
            {
                returnValue = -1;
            }

            // A null element such as "<a/>" has no value, children or close tag, so only its open
            // tag is written.
            if (blnNullTag == true)
            {
                return 1;
            }
            else
            {
                if (blnContentOnly)
                {
                    intTemp = WriteValue(ref ptrElement, ref strOutput, false);
                    if (intTemp < 0)
                    {
                        returnValue = -1;
                    }

                    intTemp = WriteCloseTag(ref ptrElement, ref strOutput, false);
                    if (intTemp < 0)
                    {
                        returnValue = -1;
                    }
                    return returnValue;
                }
                else
                {
                    // Output order is fixed as value, processes, comments, then sub-elements,
                    // whatever their order in the source text.
                    intTemp = WriteValue(ref ptrElement, ref strOutput, blnWithFormatting);
                    if (intTemp < 0)
                    {
                        returnValue = -1;
                    }

                    //if this isnt the root element, output the processes too - to keep them with their appropriate nodes
                    if (ptrElement.Get_blnRootNode() == false && intProcesses > 0)
                    {
                        for (i = 0; i < intProcesses; i++)
                        {
                            HtlProcess ptrTempProcess = ptrElement.GetProcess(i);

                            intTemp = WriteProcess(ref ptrTempProcess, ref strOutput, blnWithFormatting);
                            if (intTemp < 0)
                            {
                                returnValue = -1;
                            }
                        }
                    }

                    //output the nested comments
                    if (intComments > 0)
                    {
                        for (i = 0; i < intComments; i++)
                        {
                            HtlComment ptrTempComment = ptrElement.GetComment(i);

                            intTemp = WriteComment(ref ptrTempComment, ref strOutput, blnWithFormatting);
                            if (intTemp < 0)
                            {
                                returnValue = -1;
                            }
                        }
                    }

                    //output the nested elements - also recursively if need be
                    if (intSubelements > 0)
                    {
                        for (i = 0; i < intSubelements; i++)
                        {
                            HtlElement ptrTempSubelement = ptrElement.GetSubElement(i);
                            intTemp = SaveXDLElement(ref ptrTempSubelement, ref strOutput, blnWithFormatting);
                            if (intTemp < 0)
                            {
                                returnValue = -1;
                            }
                        }
                    }

                    //now output the close tag
                    intTemp = WriteCloseTag(ref ptrElement, ref strOutput, blnWithFormatting);
                    if (intTemp < 0)
                    {
                        returnValue = -1;
                    }

                    return returnValue;
                }

            }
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

        #region ===== methods that directly address writing the actual text out to file (XML file format) =====

        /// <summary>
        /// With formatting, every tag except the root's starts on a new line, so the root tag gets
        /// no line break of its own.
        /// </summary>
        protected int WriteOpenTag(ref HtlElement ptrElement, ref string strOutput, bool blnWithFormatting)
        {
            int i = 0;
            int intAttributes = 0;
            bool blnNullTag = false;
            bool blnRootNode = false;

            blnRootNode = ptrElement.IsRootNode();
            blnNullTag = ptrElement.IsNullNode();

            intAttributes = ptrElement.CountAttributes();

            //first lets add a line break
            if (blnRootNode == false && blnWithFormatting == true)
            {
                strOutput = strOutput + "\r\n";
            }

            if (blnWithFormatting == true)
            {
                WriteIndent(ref strOutput, ptrElement.m_intLevel);
            }

            //outputs the <elementname part in 
            strOutput = strOutput + "<";
            strOutput = strOutput + ptrElement.m_strName;

            //write out the key / value pairs with the tag
            if (intAttributes > 0)
            {
                for (i = 0; i < intAttributes; i++)
                {
                    strOutput = strOutput + " ";
                    strOutput = strOutput + ptrElement.GetAttribute(i).m_strName;
                    strOutput = strOutput + " = ";
                    strOutput = strOutput + "\"";
                    strOutput = strOutput + ptrElement.GetAttribute(i).Get_strValue();
                    strOutput = strOutput + "\"";
                }
            }

            //output the part that checks to see if its a NULL tag or not
            if (blnNullTag)
            {
                strOutput = strOutput + "/";
            }

            //and finish with the close bracket
            strOutput = strOutput + ">";

            return 1;
        }

        /// <summary>
        /// Empty and whitespace-only values are not written. The whitespace read between tags on
        /// load therefore does not add to the line breaks and indentation written here.
        /// </summary>
        protected int WriteValue(ref HtlElement ptrElement, ref string strOutput, bool blnWithFormatting)
        {
            string strTemp = string.Empty;

            //get the value of the element - this is usually whats stored inbetween the open tag and close tag
            strTemp = ptrElement.Get_strValue();

            //check to see if there is anything which ISNT whitespace - if not, dont add this in
            if (this.IsAllWhiteSpace(ref strTemp) == false && strTemp.Length > 0)
            {
                if (blnWithFormatting == true)
                {
                    strOutput = strOutput + "\r\n";
                }

                if (blnWithFormatting == true)
                {
                    this.WriteIndent(ref strOutput, ptrElement.m_intLevel);
                }

                //and write it as a value between the open tag and the close tag
                strOutput = strOutput + ptrElement.Get_strValue();
            }

            return 1;
        }

        /// <summary>
        /// The text is written between "&lt;!--" and "--&gt;" exactly as stored. Indentation uses
        /// the comment's own m_intLevel.
        /// </summary>
        protected int WriteComment(ref HtlComment ptrComment, ref string strOutput, bool blnWithFormatting)
        {
            //first lets add a line break
            if (blnWithFormatting == true)
            {
                strOutput = strOutput + "\r\n";
            }

            if (blnWithFormatting == true)
            {
                this.WriteIndent(ref strOutput, ptrComment.m_intLevel);
            }

            //and write it as a value between the open comment tag and the close comment tag
            strOutput = strOutput + "<!--";
            strOutput = strOutput + ptrComment.Get_strValue();
            strOutput = strOutput + "-->";

            return 1;
        }

        /// <summary>
        /// Each attribute is written as ' name = "value" ' in double quotes, whatever quote the
        /// source used. For example, `&lt;?xml version = "1.0" ?&gt;`.
        /// </summary>
        protected int WriteProcess(ref HtlProcess ptrProcess, ref string strOutput, bool blnWithFormatting)
        {
            int i = 0;
            int intAttributes = 0;
            string strTemp = string.Empty;

            //first lets add a line break
            if (blnWithFormatting == true)
            {
                strOutput = strOutput + "\r\n";
            }

            intAttributes = ptrProcess.CountAttributes();

            if (blnWithFormatting == true)
            {
                WriteIndent(ref strOutput, ptrProcess.m_intLevel);
            }

            //outputs the <? part in 
            strOutput = strOutput + "<?";
            strOutput = strOutput + ptrProcess.m_strName;

            //write out the key / value pairs with the tag
            if (intAttributes > 0)
            {
                for (i = 0; i < intAttributes; i++)
                {
                    strOutput = strOutput + " ";
                    strOutput = strOutput + ptrProcess.GetAttribute(i).m_strName;
                    strOutput = strOutput + " = ";
                    strOutput = strOutput + "\"";
                    strOutput = strOutput + ptrProcess.GetAttribute(i).Get_strValue();
                    strOutput = strOutput + "\" ";
                }
            }

            //get the value of the process
            strTemp = ptrProcess.Get_strValue();

            //check to see if there is anything which ISNT whitespace - if not, dont add this in
            if (this.IsAllWhiteSpace(ref strTemp) == false && strTemp.Length > 0)
            {
                if (blnWithFormatting == true)
                {
                    strOutput = strOutput + "\r\n";
                }

                if (blnWithFormatting == true)
                {
                    this.WriteIndent(ref strOutput, ptrProcess.m_intLevel);
                }

                //and write it as a value between open the open process tag, and the close process tag

                strOutput = strOutput + ptrProcess.Get_strValue();
            }

            //and finish with the close bracket
            strOutput = strOutput + "?>";

            return 1;
        }

        protected int WriteCloseTag(ref HtlElement ptrElement, ref string strOutput, bool blnWithFormatting)
        {
            if (blnWithFormatting == true)
            {
                strOutput = strOutput + "\r\n";
            }

            if (blnWithFormatting == true)
            {
                WriteIndent(ref strOutput, ptrElement.m_intLevel);
            }

            strOutput = strOutput + "</";
            strOutput = strOutput + ptrElement.m_strName;
            strOutput = strOutput + ">";

            return 1;
        }

        #endregion

        #region ===== miscellaneous protected supporting writing methods =====

        /// <summary>
        /// An empty string counts as all whitespace, as does any string made only of characters at
        /// or below space.
        /// </summary>
        protected bool IsAllWhiteSpace(ref string strInput)
        {
            int i;
            int intLength = strInput.Length;

            if (intLength > 0)
            {
                for (i = 0; i < intLength; i++)
                {
                    //ascii for space is 32
                    if (strInput[i] > ' ')
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Sets levels and row numbers from ptrCurrTop down, with ptrCurrTop at level 0, and
        /// WriteIndent uses these levels. Attributes share their element's level, and sub-elements
        /// are one level deeper, numbered from 0 in order.
        /// </summary>
        protected int UpdateIndexes(ref HtlElement ptrCurrTop)
        {
            int i;
            int intTempSubelements = 0;

            intTempSubelements = ptrCurrTop.CountAttributes();

            ptrCurrTop.m_intLevel = 0;

            //update the attributes with the correct level indicators and row counts
            for (i = 0; i < intTempSubelements; i++)
            {
                ptrCurrTop.GetAttribute(i).m_intLevel = ptrCurrTop.m_intLevel;
                ptrCurrTop.GetAttribute(i).m_intRow = i;
            }

            intTempSubelements = ptrCurrTop.CountSubElements();

            //update the subelements as well with the correct level indicators and row counts
            for (i = 0; i < intTempSubelements; i++)
            {
                ptrCurrTop.GetSubElement(i).m_intLevel = ptrCurrTop.m_intLevel + 1;
                ptrCurrTop.GetSubElement(i).m_intRow = i;

                //update these subelements within themselves as well
                ptrCurrTop.GetSubElement(i).UpdateIndexes();
            }

            return 1;
        }
        #endregion

        #region ===== public methods that interact directly with other objects =====

        /// <summary>
        /// Levels are refreshed first so that indentation matches the tree as it is now, including
        /// any edits. Output is appended to strOutput, so pass an empty string to get only this
        /// document.
        /// </summary>
        public int SaveXDLTree(ref HtlElement ptrCurrTop, ref string strOutput, bool blnWithFormatting)
        {
            int intReturn = 0;

            UpdateIndexes(ref ptrCurrTop);
            intReturn = this.SaveXDLElement(ref ptrCurrTop, ref strOutput, blnWithFormatting);

            return intReturn;
        }

        #endregion
    }
}
