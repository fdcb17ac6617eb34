using System;


namespace HTLSharp.HtlArchive
{
    /// <summary>
    /// Static helpers that find or create a named element and write its type attributes. Each
    /// attribute is looked up by name and updated, or added if absent, so repeating a call updates
    /// that attribute rather than adding another.
    /// </summary>
    public class HtlMemVarItem
    {
        /// <summary>
        /// These names equal the public constants in HtlArchGlobal; both sets must change together
        /// or the two name the same attribute differently.
        /// </summary>
        private const string HTL_strTYPE = "T";
        private const string HTL_strBASETYPE = "BT";
        private const string HTL_strSUBOBJTYPE = "ST";
        private const string HTL_strSUBOBJBASETYPE = "SBT";
        private const string HTL_strINTNUMDIM = "N";
        private const string HTL_strITEM = "IT_";

        // Get the sub node named strMemVarName, or make it if it does not exist yet
        public static HtlElement GetOrMakeElement(ref HtlElement ptrCurrNode, ref string strMemVarName) 
        {
            
            // Checks if a node with the same name already exists in ptrCurrNode
            HtlElement ptrOwnNode = ptrCurrNode.GetSubElement(strMemVarName);
            // if not, make a new sub element.
            if (ptrOwnNode == null)
            {
                ptrOwnNode = ptrCurrNode.AddSubElement();
                // Setting the name lets a later GetSubElement with the same name find this element
                // instead of adding another one.
                ptrOwnNode.m_strName = strMemVarName;
                
            }
            // Null only if AddSubElement returned null; the callers then write nothing.
            return ptrOwnNode;
        }

        // If the node node exists, fill in the values; if not, make new attributes
        public static int SetAttribTypeInfo(ref HtlElement ptrCurrNode, ref string strType, ref string strBaseType)
        {
            // Always returns 1; when AddAttribute gives null that attribute is skipped with no
            // sign in the result.
            HtlAttribute ptrAttrib = null;
            // Sets the Type attribut of the node to the value of strType
            ptrAttrib = ptrCurrNode.GetAttribute(HTL_strTYPE);
            if (ptrAttrib != null)
            {
                ptrAttrib.Set_strValue(strType);
            }
            else 
            {
                ptrAttrib = ptrCurrNode.AddAttribute();
                if (ptrAttrib != null)
                {
                    ptrAttrib.m_strName = HTL_strTYPE;
                    ptrAttrib.Set_strValue(strType);
                }

            }
            
            // Sets the BaseType attribut of the node to the value of strBaseType
            ptrAttrib = ptrCurrNode.GetAttribute(HTL_strBASETYPE);
            if (ptrAttrib != null)
            {
                ptrAttrib.Set_strValue(strBaseType);
            }
            else
            {
                ptrAttrib = ptrCurrNode.AddAttribute();
                if (ptrAttrib != null)
                {
                    ptrAttrib.m_strName = HTL_strBASETYPE;
                    ptrAttrib.Set_strValue(strBaseType);
                }

            }
           
            return 1;
        }

        /// <summary>
        /// Writes T, BT, ST, SBT and N in that order, each updated in place or added when missing;
        /// always returns 1.
        /// </summary>
        public static int SetAttribTypeInfo(ref HtlElement ptrCurrNode, ref string strType, ref string strBaseType, ref string strSubObjType, 
            ref string strSubObjBaseType, ref string strIntNumDim)
        {
            HtlAttribute ptrAttrib = null;
            // Sets the Type attribut of the node to the value of strType
            ptrAttrib = ptrCurrNode.GetAttribute(HTL_strTYPE);
            if (ptrAttrib != null)
            {
                ptrAttrib.Set_strValue(strType);
            }
            else
            {
                ptrAttrib = ptrCurrNode.AddAttribute();
                if (ptrAttrib != null)
                {
                    ptrAttrib.m_strName = HTL_strTYPE;
                    ptrAttrib.Set_strValue(strType);
                    
                }

            }

            // Sets the BaseType attribut of the node to the value of strBaseType
            ptrAttrib = ptrCurrNode.GetAttribute(HTL_strBASETYPE);
            if (ptrAttrib != null)
            {
                ptrAttrib.Set_strValue(strBaseType);
            }
            else
            {
                ptrAttrib = ptrCurrNode.AddAttribute();
                if (ptrAttrib != null)
                {
                    ptrAttrib.m_strName = HTL_strBASETYPE;
                    ptrAttrib.Set_strValue(strBaseType);
                }

            }

            // Sets the SubObjType attribut of the node to the value of strSubObjType
            ptrAttrib = ptrCurrNode.GetAttribute(HTL_strSUBOBJTYPE);
            if (ptrAttrib != null)
            {
                ptrAttrib.Set_strValue(strSubObjType);
            }
            else 
            {
                ptrAttrib = ptrCurrNode.AddAttribute();
                if (ptrAttrib != null)
                {
                    ptrAttrib.m_strName = HTL_strSUBOBJTYPE;
                    ptrAttrib.Set_strValue(strSubObjType);
                }

            }

            // Sets the SubObjBaseType attribut of the node to the value of strSubObjBaseType
            ptrAttrib = ptrCurrNode.GetAttribute(HTL_strSUBOBJBASETYPE);
            if (ptrAttrib != null)
            {
                ptrAttrib.Set_strValue(strSubObjBaseType);
            }
            else
            {
                ptrAttrib = ptrCurrNode.AddAttribute();
                if (ptrAttrib != null)
                {
                    ptrAttrib.m_strName = HTL_strSUBOBJBASETYPE;
                    ptrAttrib.Set_strValue(strSubObjBaseType);
                }

            }
      
            // Sets the IntNumDim attribut of the node to the value of strIntNumDim
            ptrAttrib = ptrCurrNode.GetAttribute(HTL_strINTNUMDIM);
            if (ptrAttrib != null)
            {
                ptrAttrib.Set_strValue(strIntNumDim);
            }
            else 
            {
                ptrAttrib = ptrCurrNode.AddAttribute();
                if (ptrAttrib != null)
                {
                    ptrAttrib.m_strName = HTL_strINTNUMDIM;
                    ptrAttrib.Set_strValue(strIntNumDim);
                }

            }

            return 1;
        }
      

        /// <summary>
        /// Writes only ST, SBT and N and leaves T and BT as they are; always returns 1.
        /// </summary>
        public static int SetAttribSubTypeInfo(ref HtlElement ptrCurrNode, ref string strSubObjType, ref string strSubObjBaseType, ref string strIntNumDim)
        {
           
            HtlAttribute ptrAttrib = null;

            // Sets the SubObjType attribut of the node to the value of strSubObjType
            ptrAttrib = ptrCurrNode.GetAttribute(HTL_strSUBOBJTYPE);
            if (ptrAttrib != null)
            {
                ptrAttrib.Set_strValue(strSubObjType);
            }
            else 
            {
                ptrAttrib = ptrCurrNode.AddAttribute();
                if (ptrAttrib != null)
                {
                    ptrAttrib.m_strName = HTL_strSUBOBJTYPE;
                    ptrAttrib.Set_strValue(strSubObjType);
                }
            }

            // Sets the SubObjBaseType attribut of the node to the value of strSubObjBaseType
            ptrAttrib = ptrCurrNode.GetAttribute(HTL_strSUBOBJBASETYPE);
            if (ptrAttrib != null)
            {
                ptrAttrib.Set_strValue(strSubObjBaseType);
            }
            else 
            {
                ptrAttrib = ptrCurrNode.AddAttribute();
                if (ptrAttrib != null)
                {
                    ptrAttrib.m_strName = HTL_strSUBOBJBASETYPE;
                    ptrAttrib.Set_strValue(strSubObjBaseType);
                }

            }

            // Sets the IntNumDim attribut of the node to the value of strIntNumDim
            ptrAttrib = ptrCurrNode.GetAttribute(HTL_strINTNUMDIM);
            if (ptrAttrib != null)
            {
                ptrAttrib.Set_strValue(strIntNumDim);
            }
            else
            {
                ptrAttrib = ptrCurrNode.AddAttribute();
                if (ptrAttrib != null)
                {
                    ptrAttrib.m_strName = HTL_strINTNUMDIM;
                    ptrAttrib.Set_strValue(strIntNumDim);
                }

            }

            return 1;
        }

        // If the node node exists, fill in the values; if not, make new attributes
        public static int SetAttribType(ref HtlElement ptrCurrNode, ref string strType)
        {
            // Each single-attribute setter below touches only its own attribute and always returns
            // 1.
            HtlAttribute ptrAttrib;
            // Sets the Type attribut of the node to the value of strType
            ptrAttrib = ptrCurrNode.GetAttribute(HTL_strTYPE);
            if (ptrAttrib != null)
            {
                ptrAttrib.Set_strValue(strType);
            }
            else 
            {
                ptrAttrib = ptrCurrNode.AddAttribute();
                if (ptrAttrib != null)
                {
                    ptrAttrib.m_strName = HTL_strTYPE;
                    ptrAttrib.Set_strValue(strType);
                }

            }

            return 1;
        }

        // If the node node exists, fill in the values; if not, make new attributes
        public static int SetAttribBaseType(ref HtlElement ptrCurrNode, ref string strBaseType)
        {
            HtlAttribute ptrAttrib;
            // Sets the BaseType attribut of the node to the value of strBaseType
            ptrAttrib = ptrCurrNode.GetAttribute(HTL_strBASETYPE);
            if (ptrAttrib != null)
            {
                ptrAttrib.Set_strValue(strBaseType);
            }
            else
            {
                ptrAttrib = ptrCurrNode.AddAttribute();
                if (ptrAttrib != null)
                {
                    ptrAttrib.m_strName = HTL_strBASETYPE;
                    ptrAttrib.Set_strValue(strBaseType);
                }

            }
                
            return 1;
        }

        // If the node node exists, fill in the values; if not, make new attributes
        public static int SetAttribSubType(ref HtlElement ptrCurrNode, ref string strSubObjType)
        {
            HtlAttribute ptrAttrib = null;
            // Sets the SubObjType attribut of the node to the value of strSubObjType
            ptrAttrib = ptrCurrNode.GetAttribute(HTL_strSUBOBJTYPE);
            if (ptrAttrib != null)
            {
                ptrAttrib.Set_strValue(strSubObjType);
            }
            else
            {
                ptrAttrib = ptrCurrNode.AddAttribute();
                if (ptrAttrib != null)
                {
                    ptrAttrib.m_strName = HTL_strSUBOBJTYPE;
                    ptrAttrib.Set_strValue(strSubObjType);
                }

            }

            return 1;
        }

        // If the node node exists, fill in the values; if not, make new attributes
        public static int SetAttribSubBaseType(ref HtlElement ptrCurrNode, ref string strSubObjBaseType)
        {
            HtlAttribute ptrAttrib = null;

            // Sets the SubObjBaseType attribut of the node to the value of strSubObjBaseType
            ptrAttrib = ptrCurrNode.GetAttribute(HTL_strSUBOBJBASETYPE);
            if (ptrAttrib != null)
            {
                ptrAttrib.Set_strValue(strSubObjBaseType);
            }
            else
            {
                ptrAttrib = ptrCurrNode.AddAttribute();
                if (ptrAttrib != null)
                {
                    ptrAttrib.m_strName = HTL_strSUBOBJBASETYPE;
                    ptrAttrib.Set_strValue(strSubObjBaseType);
                }

            }

            return 1;
        }

        // If the node node exists, fill in the values; if not, make new attributes
        public static int SetAttribIntNumDim(ref HtlElement ptrCurrNode, ref string strIntNumDim)
        {
            HtlAttribute ptrAttrib;
            // Sets the IntNumDim attribut of the node to the value of strIntNumDim
            ptrAttrib = ptrCurrNode.GetAttribute(HTL_strINTNUMDIM);
            if (ptrAttrib != null)
            {
                ptrAttrib.Set_strValue(strIntNumDim);
            }
            else 
            {
                ptrAttrib = ptrCurrNode.AddAttribute();
                if (ptrAttrib != null)
                {
                    ptrAttrib.m_strName = HTL_strINTNUMDIM;
                    ptrAttrib.Set_strValue(strIntNumDim);
                }
                
            }

            return 1;
        }


        // Sets the default value of the KO, if possible
        public int SetDefaultVal<TObj>(ref TObj objItem)
        {
             // The fallback for types with no overload below: it changes nothing and returns 0.
             // From generic code with an unconstrained type parameter, overload resolution picks
             // this version at compile time, so it returns 0 even for bool or int.
             return 0;
        }

        /// <summary>
        /// The value type overloads set the zero value and return 1. There is none for string, so a
        /// string argument binds to the generic version and stays unchanged.
        /// </summary>
        public int SetDefaultVal(ref bool objItem)
        {
            objItem = false;
            return 1;
        }

        public int SetDefaultVal(ref char objItem)
        {
            objItem = '\0';
            return 1;
        }

        public int SetDefaultVal(ref short objItem)
        {
            objItem = 0;
            return 1;
        }

        public int SetDefaultVal(ref ushort objItem)
        {
            objItem = 0;
            return 1;
        }

        public int SetDefaultVal(ref int objItem)
        {
            objItem = 0;
            return 1;
        }

        public int SetDefaultVal(ref uint objItem)
        {
            objItem = 0;
            return 1;
        }

        public int SetDefaultVal(ref long objItem)
        {
            objItem = 0;
            return 1;
        }

        public int SetDefaultVal(ref ulong objItem)
        {
            objItem = 0;
            return 1;
        }

        public int SetDefaultVal(ref float objItem)
        {
            objItem = 0;
            return 1;
        }

        public int SetDefaultVal(ref double objItem)
        {
            objItem = 0;
            return 1;
        }
    }
}
