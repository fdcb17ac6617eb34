using System;
using HTLSharp.HtlContainer;
using HTLSharp.HtlGlobal;
using HTLSharp.HtlArchive.HtlArchJSON;

namespace HTLSharp.HtlArchive.HtlArchXML
{
    /// <summary>
    /// Parses text into an HtlElement tree by scanning index positions in strInput. All positions
    /// are zero-based indexes into strInput. Most Load methods return 1 on success, 0 when there
    /// was nothing to load, and -1 on failure.
    /// </summary>
    public class HtlXMLReader
    {
        /// <summary>
        /// Loads one element, scanning from objCurrElementIndex.m_intOpenTagStartPos. Returns 0 for
        /// a null element or empty input, -1 if any step failed, else 1. A failing step does not
        /// stop the later ones, so a partly loaded element is kept.
        /// </summary>
        protected int LoadXMLElement(ref HtlElement ptrElement, ref string strInput, ref HtlElementIndex objCurrElementIndex)
        {
            int intRes;
            bool blnNullElementReturn = false;
            string strTestVal = string.Empty;
            int intRetVal = 1;

            // the first open tag has already been found and
            // the m_intOpenTagStartPos has been set in objCurrElementIndex
            // as well as the element name in ptrElement

            if (ptrElement == null)
            {
                return 0;
            }

            // if we can't get the name of the element then we
            // somehow have a garbled element
            try
            {
                // This only reads the name. An exception here is reported as -1 before anything
                // else is touched.
                strTestVal = ptrElement.m_strName;
            }
            catch(Exception)
            {
                return -1;
            }

            m_intStringSize = strInput.Length;

            if (!(m_intStringSize > 0))
                return 0;

            // This must run first, because it sets the open tag start, end and m_intTagLength that
            // LoadAttributes and LoadValue index from.
            intRes = LoadOpenTag(ref ptrElement, ref strInput, ref objCurrElementIndex, ref blnNullElementReturn);       
            if (intRes < 0)
                intRetVal = -1;

            intRes = LoadAttributes(ref ptrElement, ref strInput, ref objCurrElementIndex);
            if (intRes < 0)
                intRetVal = -1;

            // If this is a comment or process block then the open tag
            // has encompassed the entire object and there is nothing
            // left to do since the load methods will call this method
            if (!blnNullElementReturn)
            {
               // Value and children are read only for a tag not ending in "/>", since a
               // self-closing tag has no body.
               intRes = LoadValue(ref ptrElement, ref strInput, ref objCurrElementIndex);
               if (intRes < 0)
                   intRetVal = -1;

               intRes = LoadSubNodes(ref ptrElement, ref strInput, ref objCurrElementIndex);
               if (intRes < 0)
                   intRetVal = -1;
            }

            // If it is a Null Element Here then we haven't set 
            // the CloseTagStartPos and CloseTagEndPose
            // correctly so we will fix this here
            else
            {
                // A self-closing tag has no close tag, so both close positions point at its '>'
                // and the parent's scan resumes right after it.
                objCurrElementIndex.m_intCloseTagStartPos = objCurrElementIndex.m_intOpenTagEndPos;
                objCurrElementIndex.m_intCloseTagEndPos = objCurrElementIndex.m_intOpenTagEndPos;

            }


            return intRetVal;
        }

        /// <summary>
        /// Scans forward from the open tag start to the first element tag and sets its name on
        /// ptrElement. Comments and processing instructions met on the way are loaded onto
        /// ptrElement and skipped. Returns 1 when an element tag is found, -1 if no '&lt;' or no
        /// '&gt;' follows, and 0 if the scan runs off the end.
        /// </summary>
        protected int LoadOpenTag(ref HtlElement ptrElement, ref string strInput, ref HtlElementIndex objCurrElementIndex, ref bool blnNullElementReturn)
        {
            int intRetVal;
            int intTagStartPos;
            int intTagEndPos;
            int intWSL;
            string strTagName = string.Empty;

            blnNullElementReturn = false;

            int j = 0;

            j = objCurrElementIndex.m_intOpenTagStartPos;


            // reset j to see if it is a comment node
            while (j<strInput.Length)
            {

                // Each pass looks for the next '<' from j; any text before it is passed over.
                intTagStartPos = FindNextChar(ref strInput, j, '<');
                if (intTagStartPos < strInput.Length && intTagStartPos >= 0)
                {
                    // see if we are on a new element
                    if (IsNodeComment(ref strInput,intTagStartPos))
                    {        
                        HtlElementIndex objTempIndex = new HtlElementIndex();
                        objTempIndex.m_intOpenTagStartPos = intTagStartPos;

                        intRetVal = LoadComment(ref ptrElement, ref strInput, ref objTempIndex);
                        if (intRetVal < 0)
                        {
                            j = intTagStartPos + 1;
                        }
                        else
                        {
                            // Resume at the comment's closing '>'.
                            j = objTempIndex.m_intOpenTagEndPos;
                        }

                    }
                    // reset j to see if it is a process node
                    else if(IsNodeProcess(ref strInput, intTagStartPos))
                    {
                        HtlElementIndex objTempIndex = new HtlElementIndex();
                        objTempIndex.m_intOpenTagStartPos = intTagStartPos;

                        intRetVal = LoadProcess(ref ptrElement, ref strInput, ref objTempIndex);
                        if (intRetVal < 0)
                        {
                            j = intTagStartPos + 1;
                        }
                        else
                        {
                            // Resume at the process's closing '>'.
                            j = objTempIndex.m_intOpenTagEndPos;
                        }
                    }
                    else if(IsNodeElement(ref strInput, intTagStartPos))
                    {
                       // The start moves to the '<' actually found, which may lie past the
                       // position passed in.
                       objCurrElementIndex.m_intOpenTagStartPos = intTagStartPos;
                       // The first '>' after the '<' ends the tag, so attribute values may not
                       // contain '>'.
                       intTagEndPos = FindNextChar(ref strInput, intTagStartPos, '>');
                       if(intTagEndPos < strInput.Length && intTagEndPos > 0)
                       {
                           // A '/' just before this '>' marks a self-closing element.
                           objCurrElementIndex.m_intOpenTagEndPos = intTagEndPos;
                           // need to check for Null Element here
                           if(strInput[intTagEndPos-1] == '/')
                           {
                                blnNullElementReturn = true;
                           }
                           else
                           {
                                blnNullElementReturn = false;
                           }


                       }
                       else
                           return -1;

                       // FindNextWSChar here because we must use the closing
                       // bracket as the indication of where the end of the 
                       // tag name is in case there are no attributes

                       intWSL = FindNextWSChar(ref strInput, intTagStartPos);
                       // The whitespace search is not bounded by the tag, so only a hit before the
                       // '>' means the name ends at whitespace.
                       if(intWSL < intTagEndPos && intWSL >= 0)
                       {
                           // The name runs from the character after '<' up to the whitespace. For
                           // example, "<abc x='1'>" at 0 has whitespace at 4, so 4 - 1 - 0 = 3
                           // gives "abc".
                           objCurrElementIndex.m_intTagLength = intWSL-1-intTagStartPos;
                       }
                       else
                       {
                           // need to check for null element
                           if (blnNullElementReturn)
                           {
                               // The '/' is left out of the name as well: "<abc/>" has '>' at 5,
                               // so 5 - 2 - 0 = 3.
                               objCurrElementIndex.m_intTagLength = intTagEndPos - 2 - intTagStartPos;
                           }
                           else
                           {
                               // "<abc>" has '>' at 4, so 4 - 1 - 0 = 3.
                               objCurrElementIndex.m_intTagLength = intTagEndPos - 1 - intTagStartPos;
                           }
                       }

                       strTagName = strInput.Substring(objCurrElementIndex.m_intOpenTagStartPos+1, objCurrElementIndex.m_intTagLength);
                       ptrElement.m_strName = strTagName;
                       return 1;
                    }
                    else
                    {
                        // we have a reference to a <xxx> or <XXX>
                        // which is acceptable in the construct of some
                        // xml notations and we need to return it as a value
                        // not as a node

                       j = intTagStartPos = intTagStartPos + 1;


                    }

                }
                else
                {
                    // No further '<' exists in the input.
                    return -1;
                }
            }

            return 0;
        }
        protected int LoadCloseTag(ref HtlElement ptrElement, ref string strInput, ref HtlElementIndex objCurrElementIndex)
        {
            return -1;
        }
        /// <summary>
        /// Collects name="value" pairs between the tag name and the open tag's '&gt;' and adds them
        /// to ptrElement in order. Pairs are added only after the whole tag is scanned, so any
        /// early return leaves the element with none of them.
        /// </summary>
        protected int LoadAttributes(ref HtlElement ptrElement, ref string strInput, ref HtlElementIndex objCurrElementIndex)
        {
            // <start attr1=" aatt "
            //        ^intOpenTagStartPos
            //         attr2="batt" 
            //  ^W1
            //         attrn="natt"
            // >
            // ^intOpenTagEndPos

            
            int i;
            int intNextNoneWS;
            int intPos;
            int intNextWS;
            int intNextEq;
            int intNextQuote;
            int intAttrSize;
            HtlAttribute objAttr = null;
            JSONNameValuePair objXMLNameValue = new JSONNameValuePair();
            HtlVector<JSONNameValuePair> aryXMLNameValue = new HtlVector<JSONNameValuePair>();


            // Starts at the last character of the tag name, because the name begins one past the
            // '<'. For "<abc x="1">" at 0 this is 3, and the search begins at 4.
            i = objCurrElementIndex.m_intOpenTagStartPos + objCurrElementIndex.m_intTagLength;

            while(i < objCurrElementIndex.m_intOpenTagEndPos)
            {
                // Whitespace and the characters ? \ / ! < > are skipped, so the '/' of "/>" never
                // starts a name.
                intNextNoneWS = FindNextNWSLChar(ref strInput, i+1);
                if (intNextNoneWS >= 0 && intNextNoneWS < objCurrElementIndex.m_intOpenTagEndPos && intNextNoneWS < strInput.Length)
                {
                    // This search and the ones below are not bounded by the tag end, so they can
                    // reach into later text.
                    intNextEq = FindNextChar(ref strInput, intNextNoneWS, '=');
                    if (intNextEq < 0)
                    {
                        // no equal sign cannot have an attribute
                        return -1;
                    }

                    intNextWS = FindNextWSChar(ref strInput, intNextNoneWS);

                    // Without whitespace before '=', the name ends just before it. In x="1" at 5,
                    // '=' is at 6 and the name is the single character at 5.
                    if (intNextWS < 0 || intNextWS > intNextEq)
                        intNextWS = intNextEq - 1;

                    // With whitespace, the name includes that whitespace character, for example "x
                    // " for x = "1". CleanNameString then removes spaces and '=' signs.
                    objXMLNameValue = new JSONNameValuePair();
                    objXMLNameValue.first = strInput.Substring(intNextNoneWS, intNextWS - intNextNoneWS + 1);

                    CleanNameString(ref objXMLNameValue.first);

                    // The opening quote may be ' or ", and the value ends at the next quote of
                    // the same kind.
                    intNextQuote = FindNextQuote(ref strInput, intNextEq);
                    if (intNextQuote < 0)
                    {
                        // if we don't find a quote here
                        // than we have garbled xml inside this element
                        // The > char has been found but not close tag so
                        // we don't know how long the error is
                        return -1;
                    }

                    // now that we have the quote we need to make sure we are not
                    // at the end of the element otherwise we will just not
                    // push back the pair since there is no value
                    if ((intNextQuote + 1) >= strInput.Length)
                    {
                        // return 0 because we are at the end of the element
                        // and exit the loop at zero to make sure we don't
                        // recurse again
                        return 0;
                    }


                    intPos = FindNextChar(ref strInput, intNextQuote + 1, strInput[intNextQuote]);
                    if (intPos < 0)
                    {
                       // cannot equal -1
                       return -1;
                    }


                    // check to see if the pair is "empty" i.e. nothing between the
                    // quotes
                    if ((intPos - 1) >= (intNextQuote + 1))
                    {
                        // The length is the count of characters between the quotes, so quotes at 7
                        // and 9 give Substring(8, 1).
                        objXMLNameValue.second = strInput.Substring(intNextQuote + 1, intPos - 1 - intNextQuote);
                        aryXMLNameValue.PushBack(objXMLNameValue);
                        i = intPos;
                    }
                    // check to see if the visited characters are zero
                    // this means that there was an empty string "" between quotes
                    else if ((intPos - intNextQuote - 1) == 0)
                    {
                        // Empty quotes still add the attribute.
                        aryXMLNameValue.PushBack(objXMLNameValue);
                        i = intPos;
                    }
                    // otherwise we won't add a value and just move on
                    // because there isn't one betwen the quotes(this probably
                    // just shouldn't happen but for some reason the check for
                    // intPos - 1 etc was failing
                    else
                    {
                        i = intPos;
                    }
                }
                else
                {
                    // done
                }
                // With i at the closing quote, the next name search starts two characters after
                // it.
                i++;
            }

            intAttrSize = aryXMLNameValue.Size();

            
            for (int k = 0; k < intAttrSize; ++k)
            {
                // use Add Attribute to make sure
                // the size is correct. This may not
                // be necessary since the resize is a method
                // of the vector we are getting the attrs from
                // but this is safer irregardless
                objAttr = ptrElement.AddAttribute();
                // A null from AddAttribute skips that pair without failing the method.
                if (objAttr != null)
                {
                    objAttr.m_strName = aryXMLNameValue.At(k).first;
                    objAttr.Set_strValue(aryXMLNameValue.At(k).second);
                }
            }

            return 1;
        }
        /// <summary>
        /// Stores the text between the open tag's '&gt;' and the next '&lt;' as the element value.
        /// Only text before the first child or close tag is read. Returns 1 when text was stored, 0
        /// otherwise.
        /// </summary>
        protected int LoadValue(ref HtlElement ptrElement, ref string strInput, ref HtlElementIndex objCurrElementIndex)
        {
            string strName = string.Empty;
            int intNextNonWS;

            intNextNonWS = objCurrElementIndex.m_intOpenTagEndPos;
            int tester = FindNextChar(ref strInput, intNextNonWS, '<');

            // A '<' right after the '>' or no '<' at all (-1) stores nothing and leaves the value
            // unchanged. Whitespace-only text is stored like any other.
            if (tester > objCurrElementIndex.m_intOpenTagEndPos + 1)
            {
                // "<a>hi</a>" has '>' at 2 and '<' at 5, giving Substring(3, 5 - 1 - 2 = 2) =
                // "hi".
                strName = strInput.Substring(objCurrElementIndex.m_intOpenTagEndPos + 1, 
                                             tester - 1 - objCurrElementIndex.m_intOpenTagEndPos);
        

                ptrElement.Set_strValue(strName);
                return 1;
            }

            return 0;

          

        }
        /// <summary>
        /// Walks the element body from the open tag's '&gt;', loading comments, processing
        /// instructions and child elements until the first "&lt;/". Always returns 1; a failed
        /// child only makes the scan step on.
        /// </summary>
        protected int LoadSubNodes(ref HtlElement ptrElement, ref string strInput, ref HtlElementIndex objCurrElementIndex)
        {
            ///////////////////////////////////////////////////////////////////////
            //
            //   Let's explain this at least here at the function start
            //
            //   The sub nodes of an xml element can be a sub element or a comment
            //   or a process pair or a string/value. Here we will find
            //   what the next xml node is and if it is a pair we will recurse
            //   through a LoadXMLElement call or a "Value" call
            //   to get that pair's attributes and values set properly
            //   before returning from this function to the Load method
            //
            //   Note that this syntax should appear impossible
            //   <parentNode>
            //      <childNode>
            //         <childsChildNodes>...</childsChildNodes>
            //      </childNode>
            //   </parentNode>
            //
            //   But is correct dispite the redundant close child nodes. Also note
            //   that the deliniations between the nodes (< >) are not followed sometimes
            //   I presume this is a mistyping but the code accounts for the error
            //   and only looks at the < and > for confirmation that there is a node
            //   but not for safety in reading the data
            //
            //   The parsing of the xml is difficult and unprecedented so please
            //   be careful when you edit the LoadXXXX methods as they are
            //   quite complicated and not written with error handling or
            //   prevenative safety in mind. They are written for xml data
            //   that can be accurately parsed correctly.
            //
            //
            //////////////////////////////////////////////////////////////////////

            int intRetVal;
            int intInputLength;
            int i;
            int intTestPos;
            bool blnIsComment;
            bool blnIsProcess;
            bool blnIsElement;
            bool blnDone = false;

            blnIsComment = false;
            blnIsProcess = false;
            blnIsElement = false;

            intInputLength = strInput.Length;
            i = objCurrElementIndex.m_intOpenTagEndPos;


            // keep reading to the EOF or until we find our
            // own corresponding close tag - when fileLength < index
            // is no longer true then we have reached the end of the
            // file and can stop because we have found the close tag
            while (!blnDone && i < intInputLength)
            {
                // clear at the beginning of each node iteration
                HtlArchNodeType intNodeType = HtlArchNodeType.NODE;

                // Find the next less-than
                // either the start of a new tag
                // or the end tag
                intTestPos = FindNextTagStart(ref strInput, ref i, ref blnDone);
                if (intTestPos < 0)
                {
                    // No '<' is left, so the input ended without a close tag.
                    break;
                }

                // if blnDone is true then we have a closing tag
                // of the same element again and can stop 
                if (!blnDone)
                {
                    // Only one kind is loaded per '<': comment first, then process, then element,
                    // each guarded by intNodeType still being NODE.
                    blnIsComment = IsNodeComment(ref strInput, intTestPos);
                    if (blnIsComment)
                    {
                        intNodeType = HtlArchNodeType.COMMENT;

                        HtlElementIndex objTempIndex = new HtlElementIndex();
                        objTempIndex.m_intOpenTagStartPos = intTestPos;

                        intRetVal = LoadComment(ref ptrElement, ref strInput, ref objTempIndex);
                        if (intRetVal < 0)
                        {
                            // On failure the scan steps one character. The same '<' is found again
                            // until i passes it, so the loop always advances.
                            i++;
                        }
                        else
                        {
                            // Resume at the comment's closing '>'.
                            i = objTempIndex.m_intOpenTagEndPos;
                        }

                    }

                    blnIsProcess = IsNodeProcess(ref strInput, intTestPos);

                    if (blnIsProcess && intNodeType == HtlArchNodeType.NODE)
                    {
                        // sanity - the node can't be both a Process
                        // Comment and Element - doesn't make sense
                        intNodeType = HtlArchNodeType.PROCESS;

                        HtlElementIndex objTempIndex = new HtlElementIndex();
                        objTempIndex.m_intOpenTagStartPos = intTestPos;

                        intRetVal = LoadProcess(ref ptrElement, ref strInput, ref objTempIndex);
                        if (intRetVal < 0)
                        {
                            // On failure the scan steps one character, as for comments.
                            i++;
                        }
                        else
                        {
                            i = objTempIndex.m_intOpenTagEndPos;
                        }
                    }

                    blnIsElement = IsNodeElement(ref strInput, intTestPos);
                    // see if the next char is a / which means the start of a close tag
                    // otherwise if it is not then we have a subelement we can recurse into
                    if (blnIsElement && intNodeType == HtlArchNodeType.NODE)
                    {
                        // sanity - the node can't be both a tag and
                        // the next thing to come in blnDone
                        intNodeType = HtlArchNodeType.ELEMENT;

                        // The child gets its own index so its positions do not overwrite the
                        // parent's.
                        HtlElementIndex objSubElementIndex = new HtlElementIndex();

                        objSubElementIndex.m_intOpenTagStartPos = intTestPos;
                        // use LoadSubElement instead of LoadXMLElement beause
                        // we need to add a child node first
                        intRetVal = LoadSubElement(ref ptrElement, ref strInput, ref objSubElementIndex);
                        if (intRetVal < 0)
                        {
                            i++;
                        }
                        else
                        {
                            // This is the logic that sets
                            // ensures that the text after a subelement
                            // after is recorded correctly.  This makes it so that
                            // the subelement's close statement is recorded as
                            // the end of the subelement instead of the parent 
                            // element so that the trailing text is recorded
                            // correctly when processing
                            //
                            //   blnCloseTagStartPos is the position of the first <
                            // of either </ or /> (the only value that will be found
                            // by that process)
                            i = objSubElementIndex.m_intCloseTagEndPos;

                            // It is possible that sometimes the close tag will be at
                            // the start of the object so we must then use the
                            // OpenTagEndPos because we stopped at the "If" above
                            // because it is starting at the end of the OpenTag and
                            // the EndTag is the StartTag we must make sure
                            // we start at the end of that primary tag and move
                            // on so we don't reprocess the same char over again
                            if (i < objSubElementIndex.m_intOpenTagStartPos)
                            {
                                // Resume at the open tag's '>' when the recorded close position
                                // lies before the child's start, so the scan never moves backward.
                                i = objSubElementIndex.m_intOpenTagEndPos;
                            }
                        }

                    }

                    if (!blnIsComment && !blnIsProcess && !blnIsElement)
                    {
                        // A '<' that starts none of the three kinds, such as "<>", is stepped over
                        // one character at a time.
                        i++;
                    }

                }
                else
                {
                    // Any "</" ends this element. The name after it is not compared with this
                    // element's name.
                    objCurrElementIndex.m_intCloseTagStartPos = intTestPos;
                    // The close tag runs to the next '>', or to the last character if no '>'
                    // follows.
                    objCurrElementIndex.m_intCloseTagEndPos = FindNextChar(ref strInput, intTestPos, '>');
                    if (objCurrElementIndex.m_intCloseTagEndPos < 0)
                    {
                        // if there is no close tag then the size of the input is the last char
                        objCurrElementIndex.m_intCloseTagEndPos = strInput.Length - 1;
                    }
                    return 1; // if we get a closing tag we are done, so return
                }
            }
            // The input ended without a close tag, and the close positions are left as they were.
            return 1;
        }

        /// <summary>
        /// Adds the child to ptrElement before parsing it, so the child stays in the tree even when
        /// its parse fails. Returns 1 when AddSubElement gives null.
        /// </summary>
        protected int LoadSubElement(ref HtlElement ptrElement, ref string strInput, ref HtlElementIndex objCurrElementIndex)
        {
            int intRes;
            int intRetVal = 1;

            // call onto our new child subelement
            
            HtlElement ptrSubElement = ptrElement.AddSubElement();
            if (ptrSubElement != null)
            {
                intRes = LoadXMLElement(ref ptrSubElement, ref strInput, ref objCurrElementIndex);
                if (intRes < 0)
                {
                    intRetVal = -1;
                }
            }

            return intRetVal;

        }

        /// <summary>
        /// Loads "&lt;!--text--&gt;" at m_intOpenTagStartPos into a new comment on ptrElement and
        /// records the closing '&gt;' as m_intOpenTagEndPos. Returns 0 when at least four
        /// characters remain and they are not "&lt;!--", and -1 for a malformed comment or one
        /// without text.
        /// </summary>
        protected int LoadComment(ref HtlElement ptrElement, ref string strInput, ref HtlElementIndex objCurrElementIndex)
        {
            string strComment = string.Empty;

            // Load the comment from the element
            // some hacker could have put in a <!-- and then a
            // close bracket without the two dashes so we need
            // to check for that too
            // Also: make sure we are at a comment before attempting comment
            // processing
            // the check should take place in IsNodeComment

            // we could have a <!-- that does have the -->
            // on the other side so we need to check
            // for that too and handle it appropriately

            int intRetVal = 1;
           

            // set j to the starting point of the element (which should
            // be the position of the <
            int j = objCurrElementIndex.m_intOpenTagStartPos;

            // check for the last character here, if it is an open
            // tag bracket then this is an invalid comment
            // but the 4-character length is enough to safely end the if
            // statement because after this comes the <> match up which will
            // also catch malformed comments and any other bad xml
            if (j+3 < strInput.Length)
            {
                if (strInput[j] == '<' && strInput[j+1] == '!' && strInput[j+2] == '-' && strInput[j+3] == '-')
                {
                    // this is a valid comment node
                    intRetVal = 1;
                }
                else
                {
                    return 0;
                }

            }

            // A starting comment that doesn't have an ending compatiriot
            // makes us exit badly because none of the ints we have for finiding
            // the pair will populate and thus we will crash when we
            // try to take the string from the middle of the input
            int i = FindNextChar(ref strInput, j, '>');

            // check here for match up of the starting comment -- is the ending
            // comment there or does this bracket mismatch up with the wrong comment?
            if (i > 0 && i > j && i-2 > 0)
            {
                // The first '>' after the start must be preceded by "--", so a '>' inside the
                // comment text makes the comment fail with -1.
                if (strInput[i] == '>' && strInput[i-1] == '-' && strInput[i-2] == '-')
                {
                    // For "<!--ab-->" at 0 this is 8, and the text taken below is Substring(4, 8 -
                    // 3 - 3 = 2) = "ab".
                    objCurrElementIndex.m_intOpenTagEndPos = i;
                    // this is a valid comment node
                    intRetVal = 1;
                }
                else
                {
                    return -1;
                }

            }
            else
            {
                return -1;
            }



            // we could have found the end bracket of a Processing
            // instruction node so we need to make sure we are not
            // mismatched
            if (intRetVal > 0)
            {


                // make sure we have data between the starting comment
                // and the ending comment - don't assume there is none
                if (j + 4 <= i - 3)
                {
                    // create a comment subnode here 
                    // so that we are not adding Comments to the 
                    // wrong place after the xml file is read fully
                    HtlComment ptrComment = ptrElement.AddComment();

                    // valid comment node so we can now read in the
                    // comment itself
                    // Note: j has not been moved yet and is still set to the
                    // position of the < char therefore we can capture all the
                    // comment contents as is and offset it by the two length of the comments
                    // start and end tags
                    strComment = strInput.Substring(j + 4, i - 3 - (j + 3));

                    // A null from AddComment returns 0 without storing the text.
                    if (ptrComment != null)
                    {
                        ptrComment.Set_strValue(strComment);
                        return 1;
                    }
                    else return 0;
                }
                else
                    return -1;// there was no comment data but the tags were present
            }

            return intRetVal;

        }

        /// <summary>
        /// Loads "&lt;?name attrs?&gt;" at m_intOpenTagStartPos into a new process on ptrElement,
        /// first the name and then the attributes. Records the closing '&gt;' as
        /// m_intOpenTagEndPos. Returns 0 if the text there is not "&lt;?", and -1 for a malformed
        /// tag.
        /// </summary>
        protected int LoadProcess(ref HtlElement ptrElement, ref string strInput, ref HtlElementIndex objCurrElementIndex)
        {
            ///////////////////////////////////////////////////////////////////////
            //
            //   NOTE:  This function does not properly define the layout of the
            //   xml File from the specs - it combines the abnormality with
            //   the xml file
            //   example: this function calls LoadAttributes LoadValue and
            //   sets the Process to have a value and attributes - however the
            //   spec does not define this so we are combining the conforming
            //   xml process instruction with the real world file
            //
            //   Let's explain this at least here at the function start
            //
            //   This specific method focuses on the xml abnormality but
            //   must be solid and not nullify the conforming xml file
            //
            //   We will also inspect the tag opening and closing tags
            //   manually - we are not putting them through LoadOpenTag
            //   or LoadCloseTag because they have a start ? so we can't just call
            //   LoadOpenTag without passing in another variable and we don't
            //   have a close below either so we would reach the EOF
            //   when looking for the close > of the element so we need
            //   to do this manually but limit the procedure to within this method
            //
            //
            //   The sub nodes of an xml element can be a sub element or a comment
            //   or a process pair or a string/value. Here we assume this is
            //   a process instruction
            //
            //
            //   The parsing of the xml is difficult and unprecedented so please
            //   be careful when you edit the LoadXXXX methods as they are
            //   quite complicated and not written with error handling or
            //   prevenative safety in mind. They are written for xml data
            //   that can be accurately parsed correctly.
            //
            //
            //////////////////////////////////////////////////////////////////////

            int intRetVal = 1;

            // we could be a process tag too - We must see if this tag is
            // the open tag that we need to check for process instructions
            // however some fools create garbage tags like <?>fhadjasdgudh geu <?,
            // and the < end does and doesn't matter like below
            int j = objCurrElementIndex.m_intOpenTagStartPos;

            // check for the last character here, if it is an open
            // tag bracket then this is an invalid comment
            // but the 2-character length is enough to safely end the if
            // statement because after this comes the <> match up which will
            // also catch malformed comments and any other bad xml
            if (j + 1 < strInput.Length)
            {
                if (strInput[j] == '<' && strInput[j + 1] == '?')
                {
                    // this is a valid comment node
                    intRetVal = 1;
                }
                else
                {
                    return 0;
                }
            }

            int i = FindNextChar(ref strInput, j, '>');

            // check here for match up of the starting comment -- is the ending
            // comment there or does this bracket mismatch up with the wrong comment?
            if (i > 0 && i > j && i - 1 > 0)
            {
                // The first '>' after "<?" must follow a '?', so "<?a>b?>" fails here.
                if (strInput[i] == '>' && strInput[i - 1] == '?')
                {
                    // For "<?xml?>" at 0 this is 6, and the body check below needs j + 2 < i - 2,
                    // here 2 < 4.
                    objCurrElementIndex.m_intOpenTagEndPos = i;
                    // this is a valid comment node
                    intRetVal = 1;
                }
                else
                {
                    return -1;
                }

            }
            else
            {
                return -1;
            }

            // we could have found the end bracket of a comment
            // node so we need to make sure we are not
            // mismatched
            if (intRetVal > 0)
            {


                // make sure we have data between the starting comment
                // and the ending comment - don't assume there is none
                if (j + 2 < i - 2)
                {
                    // create a comment subnode here 
                    // so that we are not adding Comments to the 
                    // wrong place after the xml file is read fully
                    m_ptrCurrProcess = ptrElement.AddProcess();
                    // m_ptrCurrProcess must be set before these calls, because they write the name
                    // and attributes into it, not into ptrElement.
                    intRetVal = LoadProcessOpenTag(ref ptrElement, ref strInput, ref objCurrElementIndex);

                    // We must break this up into different calls
                    // because we don't know the order of the tags -
                    // this is different than a subelement that we know will have
                    // an open, itself and then a close tag
                    intRetVal = LoadProcessAttributes(ref ptrElement, ref strInput, ref objCurrElementIndex);
                    // The value returned on this path is LoadProcessValue's 0, so callers see no
                    // failure whatever the two calls before it returned.
                    intRetVal = LoadProcessValue(ref ptrElement, ref strInput, ref objCurrElementIndex);
                }
                else
                    return -1;// there is comment data but the tags are not present
            }



            return intRetVal;
        }

        /// <summary>
        /// Reads the process name after "&lt;?" into m_ptrCurrProcess and sets m_intOpenTagEndPos
        /// and m_intTagLength. Returns 1 on success, 0 if the first '&lt;' found is not followed by
        /// '?', and -1 without a closing "?&gt;".
        /// </summary>
        protected int LoadProcessOpenTag(ref HtlElement ptrElement, ref string strInput, ref HtlElementIndex objCurrElementIndex)
        {
            int intRetVal;
            int intWSL;
            string strTagName = string.Empty;
            int intTagEndPos;

            int j = 0;

            j = objCurrElementIndex.m_intOpenTagStartPos;


            while (j < strInput.Length)
            {
                int intTagStartPos = FindNextChar(ref strInput, j, '<');
                if (intTagStartPos + 1 < strInput.Length && intTagStartPos >= 0)
                {
                    // see if we are on a process tag
                    if (strInput[intTagStartPos] == '<' && strInput[intTagStartPos + 1] == '?')
                    {
                        intRetVal = 1;
                    }
                    else
                    {
                        // we have a reference to a <xxx> or <XXX>
                        // which is acceptable in the construct of some
                        // xml notations and we need to return it as a value
                        // not as a node

                        return 0;
                    }
                }

                intTagEndPos = FindNextChar(ref strInput, intTagStartPos, '>');
                if (intTagEndPos > 0 && intTagEndPos > intTagStartPos && intTagEndPos - 1 > 0)
                {
                    if (strInput[intTagEndPos] == '>' && strInput[intTagEndPos - 1] == '?')
                    {
                        objCurrElementIndex.m_intOpenTagEndPos = intTagEndPos;
                        intRetVal = 1;
                    }
                    else
                    {
                        return -1;
                    }

                }
                else
                {
                    return -1;
                }

                // FindNextWSChar here because we must use the closing
                // bracket as the indication of where the end of the 
                // tag name is in case there are no attributes

                intWSL = FindNextWSChar(ref strInput, intTagStartPos);
                if (intWSL < intTagEndPos && intWSL >= 0)
                {
                    // The name starts two past the '<'. "<?xml v="1"?>" at 0 has whitespace at 5,
                    // so 5 - 1 - 1 = 3 gives "xml".
                    objCurrElementIndex.m_intTagLength = intWSL - 1 - (intTagStartPos + 1);
                }
                else
                {
                    // The name stops before "?>": "<?abc?>" has '>' at 6, so 6 - 2 - 1 = 3 gives
                    // "abc".
                    objCurrElementIndex.m_intTagLength = intTagEndPos - 2 - (intTagStartPos + 1);
                }

                // This uses the open tag start, which equals the '<' found only when the scan
                // began on that '<'.
                strTagName = strInput.Substring(objCurrElementIndex.m_intOpenTagStartPos + 2, objCurrElementIndex.m_intTagLength);

                // typically we would set the element name here but
                // in this case since we are dealing with the process tags
                // we don't want to set the element name - this could 
                // cause bugs and is a problem too since the open tag
                // signifies the element name

                // this is set here just like a comment
                // the value is set in the Inner Processing Instruction
                // tag after the DefaultAttrIdx set in the main
                // processing tag if there is one here - since we are
                // combining the standard xml process instructions
                // and the custom formatted xml process instructions
                m_ptrCurrProcess.m_strName = strTagName;
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Runs the same scan as LoadAttributes, but pairs go to m_ptrCurrProcess.
        /// </summary>
        protected int LoadProcessAttributes(ref HtlElement ptrElement, ref string strInput, ref HtlElementIndex objCurrElementIndex)
        {
            ///////////////////////////////////////////////////////////////////////
            //
            //   NOTE:  This function does not properly define the layout of the
            //   xml File from the specs - it combines the abnormality with
            //   the xml file
            //   therefore we are combining the conforming
            //   xml process instruction with the real world file
            //
            //   This specific method focuses on the xml abnormality but
            //   must be solid and not nullify the conforming xml file
            //
            //   We will also inspect the tag opening and closing tags
            //   manually - we are not putting them through LoadOpenTag
            //   or LoadCloseTag because they have a start ? so we can't just call
            //   LoadOpenTag without passing in another variable and we don't
            //   have a close below either so we would reach the EOF
            //   when looking for the close > of the element so we need
            //   to do this manually but limit the procedure to within this method
            //
            //   The sub nodes of an xml element can be a sub element or a comment
            //   or a process pair or a string/value. Here we assume this is
            //   a process instruction
            //
            //
            //   The parsing of the xml is difficult and unprecedented so please
            //   be careful when you edit the LoadXXXX methods as they are
            //   quite complicated and not written with error handling or
            //   prevenative safety in mind. They are written for xml data
            //   that can be accurately parsed correctly.
            // 
            ///////////////////////////////////////////////////////////////////////

            // <default attr1=" aatt "
            //        ^intOpenTagStartPos + 1 + strlen("xmlprocess");
            //         attr2="batt" 
            //  ^W1
            //         attrn="natt"
            // >
            // ^intOpenTagEndPos + 1 <--- this is because we don't set
            // the intOpenTagEndPos but we know that the end of the
            // Process tag is the close > tag

            int i;
            int intNextNoneWS;
            int intPos;
            int intNextWS;
            int intNextEq;
            int intNextQuote;
            int intAttrSize;
            HtlAttribute objAttr = null;
            JSONNameValuePair objXMLNameValue = new JSONNameValuePair();
            HtlVector<JSONNameValuePair> aryXMLNameValue = new HtlVector<JSONNameValuePair>();

            //we can't be certain of the length of the open tag name
            // so we must assume it is as long as the process identifier
            // thus we assume to start after the x m l p r o c e s s chars
            // there may be a danger here if someone forgets this chars
            // but is unlikely - a solution would be to check but we will not for
            // for now since we are sanitizing the file beforehand
            i = objCurrElementIndex.m_intOpenTagStartPos + 1 + objCurrElementIndex.m_intTagLength;

            // The scan starts at the last name character: "<?xml v="1"?>" at 0 gives 0 + 1 + 3 =
            // 4, and the search begins at 5. The '?' of "?>" is skipped by FindNextNWSLChar, so it
            // never starts a name.
            while (i < objCurrElementIndex.m_intOpenTagEndPos)
            {
                intNextNoneWS = FindNextNWSLChar(ref strInput, i + 1);
                if (intNextNoneWS >= 0 && intNextNoneWS < objCurrElementIndex.m_intOpenTagEndPos && intNextNoneWS < strInput.Length)
                {
                    intNextEq = FindNextChar(ref strInput, intNextNoneWS, '=');
                    if (intNextEq < 0)
                    {
                        // no equal sign cannot have an attribute
                        return -1;
                    }

                    intNextWS = FindNextWSChar(ref strInput, intNextNoneWS);

                    if (intNextWS < 0 || intNextWS > intNextEq)
                        intNextWS = intNextEq - 1;

                    objXMLNameValue = new JSONNameValuePair();
                    objXMLNameValue.first = strInput.Substring(intNextNoneWS, intNextWS - intNextNoneWS + 1);
                    CleanNameString(ref objXMLNameValue.first);

                    intNextQuote = FindNextQuote(ref strInput, intNextEq);
                    if (intNextQuote < 0)
                    {
                        // if we don't find a quote here
                        // than we have garbled xml inside this element
                        // The > char has been found but not close tag so
                        // we don't know how long the error is
                        return -1;
                    }

                    // now that we have the quote we need to make sure we are not
                    // at the end of the element otherwise we will just not
                    // push back the pair since there is no value
                    if ((intNextQuote + 1) >= strInput.Length)
                    {
                        // return 0 because we are at the end of the element
                        // and exit the loop at zero to make sure we don't
                        // recurse again
                        return 0;
                    }


                    intPos = FindNextChar(ref strInput, intNextQuote + 1, strInput[intNextQuote]);
                    if (intPos < 0)
                    {
                        // cannot equal -1
                        return -1;
                    }


                    // check to see if the pair is "empty" i.e. nothing between the
                    // quotes
                    if ((intPos - 1) >= (intNextQuote + 1))
                    {
                        objXMLNameValue.second = strInput.Substring(intNextQuote + 1, intPos - 1 - intNextQuote);
                        aryXMLNameValue.PushBack(objXMLNameValue);
                        i = intPos;
                    }
                    // check to see if the visited characters are zero
                    // this means that there was an empty string "" between quotes
                    else if ((intPos - intNextQuote - 1) == 0)
                    {
                        aryXMLNameValue.PushBack(objXMLNameValue);
                        i = intPos;
                    }
                    // otherwise we won't add a value and just move on
                    // because there isn't one betwen the quotes(this probably
                    // just shouldn't happen but for some reason the check for
                    // intPos - 1 etc was failing
                    else
                    {
                        i = intPos;
                    }
                }
                else
                {
                    // done
                }
                i++;
            }

            intAttrSize = aryXMLNameValue.Size();


            for (int k = 0; k < intAttrSize; ++k)
            {
                // use Add Attribute to make sure
                // the size is correct. This may not
                // be necessary since the resize is a method
                // of the vector we are getting the attrs from
                // but this is safer irregardless
                objAttr = m_ptrCurrProcess.AddAttribute();
                // A null from AddAttribute skips that pair.
                if (objAttr != null)
                {
                    objAttr.m_strName = aryXMLNameValue.At(k).first;
                    objAttr.Set_strValue(aryXMLNameValue.At(k).second);
                }
            }

            return 1;
        }

        
        /// <summary>
        /// Always returns 0, and LoadProcess returns this value.
        /// </summary>
        protected int LoadProcessValue(ref HtlElement ptrElement, ref string strInput, ref HtlElementIndex objCurrElementIndex)
        {
            // we don't need to do anything here
            // because this method has been "combined" with
            // LoadProcessAttributes and the caller just can't
            // call it by itself in this function
            return 0;
        }

        /// <summary>
        /// Returns the index of the next '&lt;' at or after intStartPos, or -1 if there is none.
        /// blnCloseTag is true only when that '&lt;' is followed by '/'. intStartPos is not
        /// changed.
        /// </summary>
        protected int FindNextTagStart(ref string strInput, ref int intStartPos, ref bool blnCloseTag)
        {
            int i;
            int intInputLength = strInput.Length;

            for (i = intStartPos; i < intInputLength; i++)
            {
                if (strInput[i] == '<')
                {
                    // test for the "/" to make sure we don't miss the close tags with this test
                    // so we need to set a bool option to say whether we are looking at a close
                    // tag or not - such that the Load XML can stop loading sometime soon
                    if ((i + 1) < strInput.Length)
                    {
                        if (strInput[i + 1] == '/')
                        {
                            blnCloseTag = true;
                        }
                        else
                        {
                            blnCloseTag = false;
                        }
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
        /// <summary>
        /// Returns the first index at or after intStartPos holding a character above space that is
        /// not ? \ / ! &lt; or &gt;, or -1 if there is none.
        /// </summary>
        protected int FindNextNWSLChar(ref string strInput, int intStartPos)
        {
            int i;
            int intInputLength = strInput.Length;

            for (i = intStartPos; i < intInputLength; i++)
            {
                if (strInput[i] > ' ' && strInput[i] != '?' && strInput[i] != '\\' && strInput[i] != '/' && strInput[i] != '!' &&
                    strInput[i] != '<' && strInput[i] != '>')
                {
                    return i;
                }

            }
            return -1;
        }
        /// <summary>
        /// Returns the first index whose character is at or above the space character, so a space
        /// itself matches, or -1 if there is none.
        /// </summary>
        protected int FindNextNWSChar(ref string strInput, int intStartPos)
        {
            int i;
            int intInputLength = strInput.Length;


            for (i = intStartPos; i < intInputLength; i++)
            {
                if (strInput[i] >= ' ')
                {
                    return i;
                }

            }
            return -1;

        }
        /// <summary>
        /// Any character at or below space counts here, including tab, CR and LF. Returns -1 if
        /// there is none.
        /// </summary>
        protected int FindNextWSChar(ref string strInput, int intStartPos)
        {
            int i;
            int intInputLength = strInput.Length;


            for (i = intStartPos; i < intInputLength; i++)
            {
                if (strInput[i] <= ' ')
                {
                    return i;
                }
            }

            return -1;

        }
        /// <summary>
        /// Matches either ' or ", whichever comes first.
        /// </summary>
        protected int FindNextQuote(ref string strInput, int intStartPos)
        {
            int i;
            int intInputLength = strInput.Length;


            for (i = intStartPos; i < intInputLength; i++)
            {
                if (strInput[i] == '\'' || strInput[i] == '\"')
                {
                    return i;
                }
            }


            return -1;


        }
        /// <summary>
        /// Returns -1 if the character is not found. A negative intStartPos throws once the loop
        /// indexes a non-empty string.
        /// </summary>
        protected int FindNextChar(ref string strInput, int intStartPos, char chrFind)
        {
            int i;
            int intInputLength = strInput.Length;


            for (i = intStartPos; i < intInputLength; i++)
            {
                if (strInput[i] == chrFind)
                {
                    return i;
                }
            }

            return -1;


        }

        /// <summary>
        /// True only for "&lt;!--" starting at intStartPos. Fewer than four characters left gives
        /// false.
        /// </summary>
        protected Boolean IsNodeComment(ref string strInput, int intStartPos)
        {
            // at least we are on an open bracket
            // so if we are at or near the end of the file
            // since we are not at the bracket pair <>
            // at least we are not in a comment
            // you can't have a comment ending the file
            // unless it is the treditional 
            // <parent> <child> <cchild>..</cchild></child></parent>
            //
            // Also note that since we are indexing from zero
            // InputStr.length() will get the random char after the end of the
            // string since there are Str.length() chars in the array and Str.length() doesn't exist
            // thus the minus one IS CORRECT here
            //
            // if we didn't catch this we would attempt if(i + 3 < Str.length)
            // we would find that 3+"the length of the string" correctly
            // shows the string.length() index of the nonexistant 4th
            // or in the case of non-comment nodes 2nd+ charactes

            if (intStartPos + 3 < strInput.Length)
            {
                if (strInput[intStartPos] == '<' && strInput[intStartPos + 1] == '!' && strInput[intStartPos + 2] == '-' && strInput[intStartPos + 3] == '-')
                {
                    // this is a valid comment node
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

        /// <summary>
        /// True for "&lt;?" at intStartPos, which needs two characters to remain.
        /// </summary>
        protected Boolean IsNodeProcess(ref string strInput, int intStartPos)
        {
            // We check for two characters so as to not allow the body of regular
            // xml that has < something > that could validate in our parser
            // however may be correct xml - it is natural language too
            // <command>hello there true>truth</command>
            // since the specs call for the <? no space no tag no nothing else
            // this should not crash our xml files

            // same as above for reasono behind intStartPos + 1 is correct
            if (intStartPos + 1 < strInput.Length)
            {
                if (strInput[intStartPos] == '<' && strInput[intStartPos + 1] == '?')
                {
                    // this is a valid process node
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

        /// <summary>
        /// True for '&lt;' followed by anything but ? ! \ / &lt; or &gt;. A space counts, so "&lt;
        /// a" is taken as an element start.
        /// </summary>
        protected Boolean IsNodeElement(ref string strInput, int intStartPos)
        {
            if (intStartPos + 1 < strInput.Length)
            {
                if (strInput[intStartPos] == '<' && strInput[intStartPos + 1] != '?' && strInput[intStartPos + 1] != '!' && strInput[intStartPos + 1] != '\\' &&
                    strInput[intStartPos + 1] != '/' && strInput[intStartPos + 1] != '<' && strInput[intStartPos + 1] != '>')
                {
                    // this is a valid element node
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

        // Name strings could be
        // <element         att1     ="my att value"

        // the DefaultAttrIdx attribute could have a ?>
        // <?xmlprocess DefaultAttrIdx ? say that this doesn't really matter
        //                            ^
        // but it does because we want to get a nice clean output
        // so we will not allow " " or "=" signs

        protected void CleanNameString(ref string strName)
        {
            int i;
            int intSize;
            string strTempName = string.Empty;
            intSize = strName.Length;
            // Only ' ' and '=' are removed; tabs and line breaks stay in the name.
            for (i = 0; i < intSize; ++i)
            {
                if (strName[i] != ' ' && strName[i] != '=')
                {
                    strTempName += strName[i];
                }
            }

            // An empty name is left as it is.
            if (intSize > 0)
            {
                strName = strTempName;
            }

        }

        /// <summary>
        /// Entry point: ptrCurrTop receives the first element found from
        /// objCurrElementIndex.m_intOpenTagStartPos, with its value and children. Comments and
        /// processes before that element attach to ptrCurrTop.
        /// </summary>
        public int LoadXMLTree(ref HtlElement ptrCurrTop, ref string strInput, ref HtlElementIndex objCurrElementIndex)
        {
            int intRes;

            intRes = LoadXMLElement(ref ptrCurrTop, ref strInput, ref objCurrElementIndex);

            return intRes;
        }

        private string m_str = string.Empty;
        /// <summary>
        /// Length of the last input given to LoadXMLElement, or -1 until then.
        /// </summary>
        private int m_intStringSize = -1;

        private HtlComment m_ptrCurrComment;
        /// <summary>
        /// The process being filled by LoadProcessOpenTag and LoadProcessAttributes, set by
        /// LoadProcess just before it calls them.
        /// </summary>
        private HtlProcess m_ptrCurrProcess;
    }
}
