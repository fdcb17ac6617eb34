using System;
using HTLSharp.HtlArchive.HtlArchJSON;

namespace HTLSharp.HtlArchive.HtlArchXDL
{
    /// <summary>
    /// An XML reader that is simplified and HTL-specific - loads an XML-formatted file as a tree of elements in-memory
    /// Note that the comments, processes and white-space will all be preserved and written back out to file unaltered on save
    /// </summary>
    public class HtlXDLReader
    {
        #region ===== member variables =====

        //count of the length of the input string - we pre-count it instead of counting on every loop
        private int m_intStringSize = 0;

        private string m_str = string.Empty;

        //the comment node we're currently working on reading
        private HtlComment m_ptrCurrComment = null;

        //the process node we're currently working on reading
        private HtlProcess m_ptrCurrProcess = null;

        #endregion

        #region ===== protected XDL file read methods =====

        //read the xml data using the main or the alternative method
        protected int LoadXDLElement(ref HtlElement ptrElement, ref string strInput, ref HTLSharp.HtlGlobal.HtlElementIndex objCurrElementIndex)
        {
            // Returns 0 for a null element or empty input, -1 if any step failed, and 1 otherwise.
            // A failed step does not stop the later steps from running.
            int intReturn = 0;
            int intReturnVal = 1;
            bool blnNullElementReturn = false;

            //check for invalid parameters
            if (ptrElement == null)
            {
                return 0;
            }

            //check if its already pointing to something
            try
            {
                string str = ptrElement.m_strName;
            }
            catch (Exception)
            {
                //dont bother with logging, because can end up being called from a log function - deadlock
                return -1;
            }

            //get the size of the input string
            m_intStringSize = strInput.Length;

            // Empty input is not an error. Nothing is read and 0 is returned.
            if (m_intStringSize <= 0)
            {
                return 0;
            }

            //calculate the open tag
            intReturn = LoadOpenTag(ref ptrElement, ref strInput, ref objCurrElementIndex, ref blnNullElementReturn);

            if (intReturn < 0)
            {
                intReturnVal = -1;
            }

            intReturn = LoadAttributes(ref ptrElement, ref strInput, ref objCurrElementIndex);
            if (intReturn < 0)
            {
                intReturnVal = -1;
            }

            //if this element is a null element - has no closing tag - dont bother with it
            if(blnNullElementReturn == false)
            {
                //this will be the value of the element returned in-betwen the open tag and closing tag - if there is no other elements
                intReturn = LoadValue(ref ptrElement, ref strInput, ref objCurrElementIndex);
                if (intReturn < 0)
                {
                    intReturnVal = -1;
                }

                //if any of the above sub-elements exist, load the actual element names - or just figure out the close tag
                intReturn = LoadSubNodes(ref ptrElement, ref strInput, ref objCurrElementIndex);
                if (intReturn < 0)
                {
                    intReturnVal = -1;
                }
            }
            else
            {
                //set the position of where the close tag should be the same as the position of the open tag=
                objCurrElementIndex.m_intCloseTagStartPos = objCurrElementIndex.m_intOpenTagEndPos;
                objCurrElementIndex.m_intCloseTagEndPos = objCurrElementIndex.m_intOpenTagEndPos;
            }

            return intReturnVal;
        }

        /// <summary>
        /// Scans from m_intOpenTagStartPos to the first element tag, and any comments and processes
        /// met on the way are attached to ptrElement. It records the tag's '&lt;' and '&gt;'
        /// positions and its name length in objCurrElementIndex, names the element, and sets
        /// blnNullElementReturn for "&lt;name/&gt;". Returns 1 when a tag was read, and -1 when no
        /// '&lt;' remains or the tag has no '&gt;'.
        /// </summary>
        protected int LoadOpenTag(ref HtlElement ptrElement, ref string strInput, ref HtlGlobal.HtlElementIndex objCurrElementIndex, ref bool blnNullElementReturn)
        {
            int intReturn = 0;
            int start = 0;
            int tagStart = 0;
            int tagEnd = 0;
            string strTemp = string.Empty;

            blnNullElementReturn = false;

            start = objCurrElementIndex.m_intOpenTagStartPos;

            //loop through the string until start is set equal to a position where a XDL element begins
            while (start < strInput.Length)
            {
                tagStart = FindNextChar(ref strInput, start, '<');

                //once we've found a shell - lets figure out what type of node it is - alternatively, all we have to do is find a shell
                if (tagStart < strInput.Length && tagStart >= 0)
                {
                    //if its a comment node, then instantiate an XDLComment object, and load that
                    if (IsNodeComment(ref strInput, tagStart))
                    {
                        HtlGlobal.HtlElementIndex tmpIndex = new HTLSharp.HtlGlobal.HtlElementIndex();

                        tmpIndex.m_intOpenTagStartPos = tagStart;

                        intReturn = LoadComment(ref ptrElement, ref strInput, ref tmpIndex);

                        if (intReturn < 0)
                        {
                            // Step one past a '<' whose comment failed to load, so the same '<' is
                            // not examined again.
                            start = tagStart + 1;

                        }
                        else
                        {
                            // Resume at the comment's closing '>'. FindNextChar searches on from
                            // there for the next '<'.
                            start = tmpIndex.m_intOpenTagEndPos;
                        }
                    }
                    //else if its a process node, then instantiate an XDLProcess object, and load that
                    else if (IsNodeProcess(ref strInput, tagStart))
                    {
                        HtlGlobal.HtlElementIndex tmpIndex = new HTLSharp.HtlGlobal.HtlElementIndex();

                        tmpIndex.m_intOpenTagStartPos = tagStart;

                        intReturn = LoadProcess(ref ptrElement, ref strInput, ref tmpIndex);

                        if (intReturn < 0)
                        {
                            // As with comments, step one past a '<' whose process failed to load.
                            start = tagStart + 1;

                        }
                        else
                        {
                            start = tmpIndex.m_intOpenTagEndPos;
                        }
                    }
                    //else if its an element node, then instantiate an XDLElement object, and load that
                    else if (IsNodeElement(ref strInput, tagStart))
                    {
                        //this should always exist as its a part of the element class
                        objCurrElementIndex.m_intOpenTagStartPos = tagStart;

                        //try to determine the end of the open tag that we're currently on
                        tagEnd = FindNextChar(ref strInput, tagStart, '>');

                        // tagEnd must be greater than 0 so that tagEnd - 1 below is a valid index.
                        if (tagEnd < strInput.Length && tagEnd > 0)
                        {
                            objCurrElementIndex.m_intOpenTagEndPos = tagEnd;

                            //figure out if this is a NULL tag or not
                            if (strInput[tagEnd - 1] == '/')
                            {
                                blnNullElementReturn = true;
                            }
                            else
                            {
                                blnNullElementReturn = false;
                            }

                        }
                        else
                        {
                            //return a null error as there's no element, nothing to read
                            return -1;
                        }

                        //covert to a string - could probably choose a better way of doing the whole thing
                        //find the end of the element tag string - either a whitespace seperation or an end tag
                        intReturn = FindNextWSChar(ref strInput, tagStart);

                        // Whitespace ends the name only if it comes before the tag's '>'.
                        // FindNextWSChar is not bounded by the tag and may return a position in
                        // the content after it. For example, "<ab c='1'>" has tagStart 0 and whitespace
                        // at 3, so the length is 3 - 1 - 0 = 2 and the name is "ab".
                        if (intReturn < tagEnd && intReturn >= 0)
                        {
                            objCurrElementIndex.m_intTagLength = intReturn - 1 - tagStart;
                        }
                        else
                        {
                            //if the tag is a closing tag - then ignore the / end / beginning backslash thing
                            if (blnNullElementReturn)
                            {
                                // Drop the trailing '/'. "<ab/>" has '>' at 4, giving 4 - 2 - 0 =
                                // 2.
                                objCurrElementIndex.m_intTagLength = tagEnd - 2 - tagStart;
                            }
                            else
                            {
                                // "<ab>" has '>' at 3, giving 3 - 1 - 0 = 2.
                                objCurrElementIndex.m_intTagLength = tagEnd - 1 - tagStart;
                            }
                        }

                        // The name starts one character past '<'.
                        strTemp = strInput.Substring(objCurrElementIndex.m_intOpenTagStartPos + 1, objCurrElementIndex.m_intTagLength);
                        ptrElement.m_strName = strTemp;

                        return 1;
                    }
                    else
                    {
                        // A '<' that starts none of the three node kinds, such as "</" or "<>", is
                        // passed over one character at a time.
                        start = ++tagStart;

                    }
                }
                else
                {
                    // No '<' is left before an element was found.
                    return -1;
                }
            }

            return 0;
        }

        protected int LoadCloseTag(ref HtlElement ptrElement, ref string strInput, ref HtlGlobal.HtlElementIndex objCurrElementIndex)
        {
            return -1;
        }

        /// <summary>
        /// Reads name='value' pairs between the element name and the tag's '&gt;' by the same rules
        /// as LoadProcessAttributes. Pairs are gathered in a temporary list and only added to
        /// ptrElement after the whole tag is read, so an early return adds none of them.
        /// </summary>
        protected int LoadAttributes(ref HtlElement ptrElement, ref string strInput, ref HtlGlobal.HtlElementIndex objCurrElementIndex)
        {
            int i = 0;
            int nameEnd = 0;
            int nameStart = 0;
            int valueStart = 0;
            int valueEnd = 0;
            int attributeCount = 0;
            int end = 0;
            JSONNameValuePair attribute = new JSONNameValuePair();

            HtlAttribute attrib = null;
            HtlContainer.HtlVector<JSONNameValuePair> ptrTempList = new HtlContainer.HtlVector<JSONNameValuePair>();

            // This is the position of the name's last character, and the search for the first pair
            // starts one past it.
            end = objCurrElementIndex.m_intOpenTagStartPos + objCurrElementIndex.m_intTagLength;

            while (end < objCurrElementIndex.m_intOpenTagEndPos) // until the end of this tag
            {
                nameStart = FindNextNWSLChar(ref strInput, end + 1);

                if (nameStart >= 0 && nameStart < objCurrElementIndex.m_intOpenTagEndPos && nameStart < strInput.Length)
                {
                    valueStart = FindNextChar(ref strInput, nameStart, '=');
                    if (valueStart < 0)
                    {
                        return -1; // misnamed attribute
                    }

                    nameEnd = FindNextWSChar(ref strInput, nameStart);

                    if (nameEnd < 0 || nameEnd > valueStart)
                    {
                        nameEnd = valueStart - 1;
                    }
                    else
                    {
                        nameEnd = nameEnd - 1;
                    }


                    attribute = new JSONNameValuePair();
                    attribute.first = strInput.Substring(nameStart, nameEnd - nameStart + 1);

                    valueStart = FindNextQuote(ref strInput, valueStart);

                    // not finding the quote means no value stored
                    if (valueStart < 0)
                    {
                        return -1;
                    }
                    else if (valueStart + 1 >= strInput.Length)
                    {
                        return 0; // no room for an ending quote
                    }
                    valueEnd = FindNextChar(ref strInput, valueStart + 1, strInput[valueStart]);

                    if (valueEnd < 0)
                    {
                        return -1;
                    }
                    if (valueEnd - 1 >= (valueStart + 1))
                    {
                        attribute.second = strInput.Substring((valueStart + 1), (valueEnd - 1 - valueStart));
                        ptrTempList.PushBack(attribute);

                        end = valueEnd;
                    }
                    else if ((valueEnd - valueStart - 1) == 0)
                    {
                        // add the attribute, but there's no value stored - just whitespace
                        ptrTempList.PushBack(attribute);

                        end = valueEnd;
                    }
                    else
                    {
                        end = valueEnd;
                    }

                }

                end++;
            }

            attributeCount = ptrTempList.Size();

            for (i = 0; i < attributeCount; i++)
            {
                attrib = ptrElement.AddAttribute();

                if (attrib != null)
                {
                    attrib.m_strName = ptrTempList.At(i).first;
                    attrib.Set_strValue(ptrTempList.At(i).second);
                }
            }

            return 1;
        }

        /// <summary>
        /// Takes the text from just after the open tag's '&gt;' up to the next '&lt;' as the
        /// element's value. For example, "&lt;a&gt;hi&lt;/a&gt;" has '&gt;' at 2 and '&lt;' at 5,
        /// giving Substring(3, 2) = "hi". Text that follows a child element is not read here.
        /// Returns 0 when there is no such text or no later '&lt;'.
        /// </summary>
        protected int LoadValue(ref HtlElement ptrElement, ref string strInput, ref HtlGlobal.HtlElementIndex objCurrElementIndex)
        {
            string strTemp = string.Empty;
            int valueStart = 0;
            int end = 0;

            end = objCurrElementIndex.m_intOpenTagEndPos;

            valueStart = FindNextChar(ref strInput, end, '<');

            if (valueStart > objCurrElementIndex.m_intOpenTagEndPos + 1)
            {
                strTemp = strInput.Substring(objCurrElementIndex.m_intOpenTagEndPos + 1, valueStart - 1 - objCurrElementIndex.m_intOpenTagEndPos);
                ptrElement.Set_strValue(strTemp);

                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads children after the open tag until the first "&lt;/", whose name is not compared
        /// with this element's. Comments and processes found here are attached to ptrElement, and
        /// elements become its sub-elements. The close tag's '&lt;' and '&gt;' positions are stored
        /// in objCurrElementIndex so the caller can resume after them.
        /// </summary>
        protected int LoadSubNodes(ref HtlElement ptrElement, ref string strInput, ref HtlGlobal.HtlElementIndex objCurrElementIndex)
        {
            int intReturn = 0;
            int tagStart = 0;
            int curr = 0;
            int inputLength = 0;
            bool blnCloseTagFound = false;
            bool blnComment = false;
            bool blnProcess = false;
            bool blnElement = false;

            blnComment = false;
            blnProcess = false;
            blnElement = false;

            inputLength = strInput.Length;

            curr = objCurrElementIndex.m_intOpenTagEndPos;
            while (!blnCloseTagFound && curr < inputLength)
            {
                HtlGlobal.HtlArchNodeType eNodeType = HTLSharp.HtlGlobal.HtlArchNodeType.NODE;

                tagStart = FindNextTagStart(ref strInput, curr, ref blnCloseTagFound);
                if (tagStart < 0)
                {
                    // No '<' is left, so the input ended without a close tag.
                    break;
                }

                if (!blnCloseTagFound)
                {
                    blnComment = IsNodeComment(ref strInput, tagStart);
                    if (blnComment)
                    {
                        eNodeType = HTLSharp.HtlGlobal.HtlArchNodeType.COMMENT;

                        HtlGlobal.HtlElementIndex tmpIndex = new HTLSharp.HtlGlobal.HtlElementIndex();

                        tmpIndex.m_intOpenTagStartPos = tagStart;

                        intReturn = LoadComment(ref ptrElement, ref strInput, ref tmpIndex);

                        if (intReturn < 0)
                        {
                            curr++;

                        }
                        else
                        {
                            curr = tmpIndex.m_intOpenTagEndPos;
                        }
                    }

                    blnProcess = IsNodeProcess(ref strInput, tagStart);
                    // Each later check also requires eNodeType to still be NODE, so a single '<'
                    // is handled by at most one loader.
                    if (blnProcess && eNodeType == HTLSharp.HtlGlobal.HtlArchNodeType.NODE)
                    {
                        eNodeType = HTLSharp.HtlGlobal.HtlArchNodeType.PROCESS;

                        HtlGlobal.HtlElementIndex tmpIndex = new HTLSharp.HtlGlobal.HtlElementIndex();

                        tmpIndex.m_intOpenTagStartPos = tagStart;

                        intReturn = LoadProcess(ref ptrElement, ref strInput, ref tmpIndex);

                        if (intReturn < 0)
                        {
                            curr++;

                        }
                        else
                        {
                            curr = tmpIndex.m_intOpenTagEndPos;
                        }
                    }

                    blnElement = IsNodeElement(ref strInput, tagStart);
                    if (blnElement && eNodeType == HTLSharp.HtlGlobal.HtlArchNodeType.NODE)
                    {
                        eNodeType = HTLSharp.HtlGlobal.HtlArchNodeType.ELEMENT;

                        HtlGlobal.HtlElementIndex tmpIndex = new HTLSharp.HtlGlobal.HtlElementIndex();

                        tmpIndex.m_intOpenTagStartPos = tagStart;

                        intReturn = LoadSubElement(ref ptrElement, ref strInput, ref tmpIndex);

                        if (intReturn < 0)
                        {
                            curr++;

                        }
                        else
                        {
                            // Continue after the child's close tag. If that position lies behind
                            // the child's open tag, fall back to the open tag's '>' so the scan
                            // never moves backwards.
                            curr = tmpIndex.m_intCloseTagEndPos;
                            if (curr < tmpIndex.m_intOpenTagStartPos)
                            {
                                curr = tmpIndex.m_intOpenTagEndPos;
                            }
                        }
                    }

                    // A '<' of no known kind, such as "<>", is stepped over so the loop always
                    // advances.
                    if (blnComment == false && blnProcess == false && blnElement == false)
                    {
                        curr++;
                    }
                }
                else
                {
                    objCurrElementIndex.m_intCloseTagStartPos = tagStart;
                    // A close tag with no '>' is taken to run to the end of the input.
                    objCurrElementIndex.m_intCloseTagEndPos = FindNextChar(ref strInput, tagStart, '>');

                    if (objCurrElementIndex.m_intCloseTagEndPos < 0)
                    {
                        objCurrElementIndex.m_intCloseTagEndPos = strInput.Length - 1;
                    }

                    return 1;
                }
            }

            // Reaching the end of the input without a "</" still returns 1, and the close
            // positions are then left as they were.
            return 1;
        }

        /// <summary>
        /// Adds a new child to ptrElement and parses it recursively from the '&lt;' in
        /// objCurrElementIndex. Afterwards the index holds the child's close tag positions for
        /// LoadSubNodes. Returns -1 only if loading the child failed, and a null child gives 1.
        /// </summary>
        protected int LoadSubElement(ref HtlElement ptrElement, ref string strInput, ref HtlGlobal.HtlElementIndex objCurrElementIndex)
        {
            int intReturnVal = 1;
            int intReturn = 0;

            HtlElement tmpElement = ptrElement.AddSubElement();

            if (tmpElement != null)
            {
                intReturn = LoadXDLElement(ref tmpElement, ref strInput, ref objCurrElementIndex);

                if (intReturn < 0)
                {
                    intReturnVal = -1;
                }
            }

            return intReturnVal;

        }

        /// <summary>
        /// Reads "&lt;!--text--&gt;" from the '&lt;' in objCurrElementIndex and attaches the text
        /// to ptrElement. The first '&gt;' after the start must follow "--", so a '&gt;' inside the
        /// comment text makes it return -1. On success the '&gt;' position is stored as
        /// m_intOpenTagEndPos for the caller to resume from.
        /// </summary>
        protected int LoadComment(ref HtlElement ptrElement, ref string strInput, ref HTLSharp.HtlGlobal.HtlElementIndex objCurrElementIndex)
        {
            string strTemp = string.Empty;
            int returnValue = 1;
            int start = objCurrElementIndex.m_intOpenTagStartPos;

            //the three dots for a comment <!--, the first of them will always exist - only test the doubly
            if (start + 3 < strInput.Length)
            {
                if (strInput[start] == '<' && strInput[start + 1] == '!' && strInput[start + 2] == '-' && strInput[start + 3] == '-')
                {
                    returnValue = 1;
                }
                else
                {
                    return 0;
                }
            }

            int end = this.FindNextChar(ref strInput, start, '>');

            if (end > 0 && end > start && (end - 2) > 0)
            {
                //check to see if its a closing comment type node
                if (strInput[end] == '>' && strInput[end - 1] == '-' && strInput[end - 2] == '-')
                {
                    objCurrElementIndex.m_intOpenTagEndPos = end;
                    returnValue = 1;
                }
                else
                {
                    //invalid closing tag
                    return -1;
                }
            }
            else
            {
                return -1; //invalid closing tag
            }

            if (returnValue > 0)
            {
                // The text lies between start + 4 and end - 3 inclusive, so its length is end -
                // start - 6. For example, "<!--xy-->" has start 0 and end 8, and yields "xy".
                if (start + 4 <= end - 3)
                {
                    HtlComment ptrComment = ptrElement.AddComment();

                    strTemp = strInput.Substring(start + 4, (end - 3) - (start + 3));

                    if (ptrComment != null)
                    {
                        //sets the calculated value of the comment node using the string in between the open tag and close tag
                        ptrComment.Set_strValue(strTemp);
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    returnValue = -1;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Reads "&lt;?name attr='v'?&gt;" from the '&lt;' in objCurrElementIndex and adds it to
        /// ptrElement as a process. The first '&gt;' after the start must follow '?'.
        /// </summary>
        protected int LoadProcess(ref HtlElement ptrElement, ref string strInput, ref HTLSharp.HtlGlobal.HtlElementIndex objCurrElementIndex)
        {
            int returnValue = 1;
            int start = objCurrElementIndex.m_intOpenTagStartPos;

            //counts for the << of a process includes the | <>? | - both parts are counted to ensure its a legit process node
            if (start + 1 < strInput.Length)
            {
                if (strInput[start] == '<' && strInput[start + 1] == '?')
                {
                    returnValue = 1;
                }
                else
                {
                    return 0;
                }
            }

            int end = this.FindNextChar(ref strInput, start, '>');

            if (end > 0 && end > start && (end - 1) > 0)
            {
                //check to see if its a closing processing type node
                if (strInput[end] == '>' && strInput[end - 1] == '?')
                {
                    objCurrElementIndex.m_intOpenTagEndPos = end;
                    returnValue = 1;
                }
                else
                {
                    //invalid closing tag
                    return -1;
                }
            }
            else
            {
                return -1; //invalid closing tag
            }

            //load the attributes now
            if (returnValue > 0)
            {
                // For example, "<?ab?>" has start 0 and end 5, which passes because 2 < 3.
                if (start + 2 < end - 2)
                {
                    // The new process must exist before the calls below, because they write its
                    // name and attributes through m_ptrCurrProcess.
                    this.m_ptrCurrProcess = ptrElement.AddProcess();

                    returnValue = LoadProcessOpenTag(ref ptrElement, ref strInput, ref objCurrElementIndex);
                    returnValue = LoadProcessAttributes(ref ptrElement, ref strInput, ref objCurrElementIndex);
                    // Only the last result is kept, and LoadProcessValue always returns 0. The
                    // callers shown treat that as success because they test only for a negative
                    // value.
                    returnValue = LoadProcessValue(ref ptrElement, ref strInput, ref objCurrElementIndex);

                }
                else
                {
                    return -1;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Sets the name of m_ptrCurrProcess from the text after "&lt;?", and stores the tag's
        /// '&gt;' position and name length in objCurrElementIndex. The loop body always returns, so
        /// it runs at most once.
        /// </summary>
        protected int LoadProcessOpenTag(ref HtlElement ptrElement, ref string strInput, ref HtlGlobal.HtlElementIndex objCurrElementIndex)
        {
            int intReturn = 0;
            int intReturnVal = 0;
            int start = 0;
            int tagStart = 0;
            int tagEnd = 0;
            string strTemp = string.Empty;

            start = objCurrElementIndex.m_intOpenTagStartPos;

            //find the next <
            while (start < strInput.Length)
            {
                tagStart = FindNextChar(ref strInput, start, '<');

                if (tagStart + 1 < strInput.Length && tagStart >= 0)
                {
                    if (strInput[tagStart] == '<' && strInput[tagStart + 1] == '?')
                    {
                        intReturnVal = 1;
                    }
                    else
                    {
                        return 0;
                    }
                }

                tagEnd = FindNextChar(ref strInput, tagStart, '>');

                if (tagEnd > 0 && tagEnd > tagStart && (tagEnd - 1) > 0)
                {
                    //check to see if its a closing processing type node
                    if (strInput[tagEnd] == '>' && strInput[tagEnd - 1] == '?')
                    {
                        objCurrElementIndex.m_intOpenTagEndPos = tagEnd;
                        intReturnVal = 1;
                    }
                    else
                    {
                        //invalid closing tag
                        return -1;
                    }
                }
                else
                {
                    return -1; //invalid closing tag
                }


                //find the end of the process tag string - either a whitespace seperation or an end tag
                intReturn = FindNextWSChar(ref strInput, tagStart);

                // Whitespace counts only if it comes before '>'. Otherwise the '?' before '>' is
                // dropped: "<?ab?>" has '>' at 5, giving 5 - 2 - 1 = 2 and the name "ab".
                if (intReturn < tagEnd && intReturn >= 0)
                {
                    // The length is measured from tagStart + 1. "<?xml v='1'?>" has whitespace at 5,
                    // giving 5 - 1 - 1 = 3 and the name "xml".
                    objCurrElementIndex.m_intTagLength = intReturn - 1 - (tagStart + 1);
                }
                else
                {
                    //havent found a whitespace - which means there arent any attributes
                    objCurrElementIndex.m_intTagLength = tagEnd - 2 - (tagStart + 1);
                }

                // The name begins two characters past '<', after "<?".
                strTemp = strInput.Substring(objCurrElementIndex.m_intOpenTagStartPos + 2, objCurrElementIndex.m_intTagLength);
                this.m_ptrCurrProcess.m_strName = strTemp;

                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Reads name='value' pairs between the process name and its "?&gt;" into m_ptrCurrProcess.
        /// Pairs are gathered in a temporary list and only added once the whole tag is read, so a
        /// -1 or 0 return adds none of them.
        /// </summary>
        protected int LoadProcessAttributes(ref HtlElement ptrElement, ref string strInput, ref HtlGlobal.HtlElementIndex objCurrElementIndex)
        {
            int i = 0;
            int nameEnd = 0;
            int nameStart = 0;
            int valueStart = 0;
            int valueEnd = 0;
            int attributeCount = 0;
            int end = 0;
            JSONNameValuePair attribute = new JSONNameValuePair();

            HtlAttribute attrib = null;
            HtlContainer.HtlVector<JSONNameValuePair> ptrTempList = new HtlContainer.HtlVector<JSONNameValuePair>();

            // start + 1 + length is the name's last character. With "<?xml v='1'?>" that is 0 + 1
            // + 3 = 4, and the search below starts at 5.
            end = objCurrElementIndex.m_intOpenTagStartPos + (1 + objCurrElementIndex.m_intTagLength); //start after the <?

            while (end < objCurrElementIndex.m_intOpenTagEndPos) // until the end of this tag
            {
                // FindNextNWSLChar skips whitespace and '?', '/', '\\', '!', '<' and '>'. After
                // the last pair the search therefore runs past the tag's '>', and the bounds check
                // below rejects the result.
                nameStart = this.FindNextNWSLChar(ref strInput, end + 1);

                if (nameStart >= 0 && nameStart < objCurrElementIndex.m_intOpenTagEndPos && nameStart < strInput.Length)
                {
                    valueStart = FindNextChar(ref strInput, nameStart, '=');
                    if (valueStart < 0)
                    {
                        return -1; // misnamed attribute
                    }

                    nameEnd = FindNextWSChar(ref strInput, nameStart);

                    // The name ends at the first whitespace or just before '=', whichever comes
                    // first, so both "v = '1'" and "v='1'" give "v".
                    if (nameEnd < 0 || nameEnd > valueStart)
                    {
                        nameEnd = valueStart - 1;
                    }
                    else
                    {
                        nameEnd = nameEnd - 1;
                    }


                    attribute = new JSONNameValuePair();
                    attribute.first = strInput.Substring(nameStart, nameEnd - nameStart + 1);

                    // The value starts at the first quote after '='. It is closed by the next
                    // quote of the same kind.
                    valueStart = FindNextQuote(ref strInput, valueStart);

                    // not finding the quote means no value stored
                    if (valueStart < 0)
                    {
                        return -1;
                    }
                    else if (valueStart + 1 >= strInput.Length)
                    {
                        return 0; // no room for an ending quote
                    }
                    valueEnd = FindNextChar(ref strInput, valueStart + 1, strInput[valueStart]);

                    if (valueEnd < 0)
                    {
                        return -1;
                    }
                    if (valueEnd - 1 >= (valueStart + 1))
                    {
                        // For example, "'1'" with quotes at 8 and 10 gives Substring(9, 10 - 1 -
                        // 8) = "1".
                        attribute.second = strInput.Substring((valueStart + 1), (valueEnd - 1 - valueStart));
                        ptrTempList.PushBack(attribute);

                        // Resume at the closing quote so that quoted text is never read as another
                        // name.
                        end = valueEnd;
                    }
                    else if ((valueEnd - valueStart - 1) == 0)
                    {
                        // add the attribute, but there's no value stored - just whitespace
                        ptrTempList.PushBack(attribute);

                        end = valueEnd;
                    }
                    else
                    {
                        end = valueEnd;
                    }
                }

                // Advance even when no name was found, so the loop always reaches the tag's '>'
                // and ends.
                end++;
            }

            attributeCount = ptrTempList.Size();

            for (i = 0; i < attributeCount; i++)
            {
                attrib = this.m_ptrCurrProcess.AddAttribute();

                if (attrib != null)
                {
                    attrib.m_strName = ptrTempList.At(i).first;
                    attrib.Set_strValue(ptrTempList.At(i).second);
                }
            }

            return 1;
        }

        protected int LoadProcessValue(ref HtlElement ptrElement, ref string strInput, ref HtlGlobal.HtlElementIndex objCurrElementIndex)
        {
            //the XDL file format does not support reading a value between a process node
            return 0;
        }

        #endregion

        #region ===== protected string parsing methods =====

        //finds the next opening bracket in the string and flags whether it starts a closing tag
        protected int FindNextTagStart(ref string strInput, int intStartPos, ref bool blnCloseTag)
        {
            // Returns -1 with the flag false when no '<' remains. A '<' that is the last character
            // is not flagged as a close tag.
            int i = 0;
            int inputLength = strInput.Length;
            blnCloseTag = false;

            for (i = intStartPos; i < inputLength; i++)
            {
                if (strInput[i] == '<')
                {
                    if (i + 1 < strInput.Length && strInput[i + 1] == '/')
                    {
                        blnCloseTag = true;
                    }
                    else
                    {
                        blnCloseTag = false;
                    }

                    return i;
                }
            }
            blnCloseTag = false;
            return -1;
        }

        //finds the next char in the string that isnt whitespace, a control character or a tag symbol
        protected int FindNextNWSLChar(ref string strInput, int intStartPos)
        {
            int i = 0;
            int inputLength = strInput.Length;

            for (i = intStartPos; i < inputLength; i++)
            {
                if (strInput[i] > ' ' && strInput[i] != '?' && strInput[i] != '\\' && strInput[i] != '/' && strInput[i] != '!' && strInput[i] != '<' && strInput[i] != '>')
                {
                    return i;
                }
            }

            return -1;
        }

        protected int FindNextNWSChar(ref string strInput, int intStartPos)
        {
            int i = 0;
            int inputLength = strInput.Length;

            for (i = intStartPos; i < inputLength; i++)
            {
                if (strInput[i] >= ' ')
                {
                    return i;
                }
            }

            return -1;
        }

        //finds the next whitespace or control character in the string
        protected int FindNextWSChar(ref string strInput, int intStartPos)
        {
            int i = 0;
            int inputLength = strInput.Length;

            for (i = intStartPos; i < inputLength; i++)
            {
                //ascii for space is 32
                if (strInput[i] <= ' ')
                {
                    return i;
                }
            }

            return -1;
        }

        //finds the next quote in the string
        protected int FindNextQuote(ref string strInput, int intStartPos)
        {
            int i = 0;
            int inputLength = strInput.Length;

            for (i = intStartPos; i < inputLength; i++)
            {
                if (strInput[i] == '\'' || strInput[i] == '\"')
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Like the other Find methods, the search includes intStartPos itself and returns -1 when
        /// nothing matches. intStartPos must not be negative.
        /// </summary>
        protected int FindNextChar(ref string strInput, int intStartPos, char chrFind)
        {
            int i = 0;
            int inputLength = strInput.Length;

            for (i = intStartPos; i < inputLength; i++)
            {
                if (strInput[i] == chrFind)
                {
                    return i;
                }
            }

            return -1;
        }

        #endregion

        #region ===== protected node type checker methods =====

        //returns whether this is an xml comment node or not
        protected bool IsNodeComment(ref string strInput, int intStartPos)
        {
            // All four characters of "<!--" must lie within the string.
            if ((intStartPos + 3) < strInput.Length)
            {
                //check for the opening bracket and the exclamation mark
                if (strInput[intStartPos] == '<' && strInput[intStartPos + 1] == '!' && strInput[intStartPos + 2] == '-' && strInput[intStartPos + 3] == '-')
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //returns whether this is an xml process node or not
        protected bool IsNodeProcess(ref string strInput, int intStartPos)
        {
            if ((intStartPos + 1) < strInput.Length)
            {
                //check for the opening bracket and the question mark
                if (strInput[intStartPos] == '<' && strInput[intStartPos + 1] == '?')
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //returns whether this is anxml element node or not
        protected bool IsNodeElement(ref string strInput, int intStartPos)
        {
            // Any character after '<' other than the listed punctuation starts an element. This
            // keeps close tags, comments and processes out.
            if ((intStartPos + 1) < strInput.Length)
            {
                //return the code given everything in the greater if clause satisfied
                if (strInput[intStartPos] == '<' && strInput[intStartPos + 1] != '?' && strInput[intStartPos + 1] != '!' && strInput[intStartPos + 1] != '\\' && strInput[intStartPos + 1] != '/' && strInput[intStartPos + 1] != '<' && strInput[intStartPos + 1] != '>')
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region ===== member methods =====

        //load the XDL tree
        public int LoadXDLTree(ref HtlElement ptrCurrTop, ref string strInput, ref HtlGlobal.HtlElementIndex objCurrElementIndex)
        {
            // Parses from objCurrElementIndex.m_intOpenTagStartPos into ptrCurrTop. Comments and
            // processes before the first tag, such as a "<?xml ...?>" line, are attached to
            // ptrCurrTop.
            int intReturn = 0;

            intReturn = this.LoadXDLElement(ref ptrCurrTop, ref strInput, ref objCurrElementIndex);

            return intReturn;
        }

        #endregion
    }
}
