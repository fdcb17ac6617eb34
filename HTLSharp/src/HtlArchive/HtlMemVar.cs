using System;
using System.Linq;
using HTLSharp.HtlBase;


namespace HTLSharp.HtlArchive
{
    /// <summary>
    /// Static helpers that store one named member value as a sub element of an archive node and
    /// read it back. Each returns 1 on success. A Get method returns 0 when the node or the named
    /// sub element is missing. Any method returns -1 when an exception was caught or the type is
    /// not handled.
    /// </summary>
    public class HtlMemVar
    {
        /*! Set the value of a Bool variable to the CurrNode.
            This method writes the value as a string,
            and the type info as attributes of the element.
        */
        // Fill an "element" with the node of name "MemVar.strName"
        // or transform the node into an "element" node of name "MemVar.strName"
        // Set the value strValue of the "element" node on varVal
        public static int SetMemVar_Bool(ref HtlElement ptrCurrNode, ref string strMemVarName, bool varVal)
        {
            // The try turns any exception into -1, including a null ptrCurrNode, which fails
            // inside GetOrMakeElement. So a null node gives -1 here but 0 in the matching Get
            // method.
            try 
            {
                // An existing sub element with this name is reused, so writing the same name twice
                // updates one element instead of adding a second.
                HtlElement ptrOwnNode = HtlMemVarItem.GetOrMakeElement(ref ptrCurrNode, ref strMemVarName);

                // Values are written only when an element came back; without one nothing is stored
                // and the method still returns 1.
                if (ptrOwnNode != null)
                {
                    // Inserts type info    
                    string strType = "bool";
                    // T holds the readable type name and BT the base type tag. Both are
                    // overwritten if the element already had them, so a name first stored as
                    // another type is retagged.
                    string strBaseType = "CPP_BOOL";
                    HtlMemVarItem.SetAttribTypeInfo(ref ptrOwnNode, ref strType, ref strBaseType);

                    // inserts the value
                    ptrOwnNode.Set_strValue(varVal);

                }                 

            }
            catch (Exception) 
            {
                return -1;
            }
            return 1;
        }


        // Reads the value of the sub element strMemVarName into varVal.
        public static int GetMemVar_Bool(ref HtlElement ptrCurrNode, ref string strMemVarName, ref bool varVal)
        {
            try
            {
                if (ptrCurrNode == null)
                {   // If the node ptrCurrNode has not been defined, can't define the variable either, return 0
                    return 0;
                }
                HtlElement ptrElement = null;

                // Get the element pointer to the node for saving the variable:
                ptrElement = ptrCurrNode.GetSubElement(strMemVarName);
                // A missing element returns 0 and leaves varVal as the caller passed it; only the
                // generic GetMemVar resets it to a default.
                if (ptrElement != null)
                {
                    ptrElement.Get_strValue(ref varVal);
                    return 1;
                }
                else 
                {
                    return 0;
                }

            }
            catch (Exception)
            {
                return -1;
            }
        }
       

        // Char
        public static int SetMemVar_Char(ref HtlElement ptrCurrNode, ref string strMemVarName, char varVal)
        {
            try
            {
                // Same steps as SetMemVar_Bool; only the two type tags and the Set_strValue
                // overload chosen by the parameter type differ.
                HtlElement ptrOwnNode = HtlMemVarItem.GetOrMakeElement(ref ptrCurrNode, ref strMemVarName);

                if (ptrOwnNode != null)
                {
                    // Inserts type info    
                    string strType = "char";
                    // Value types get a CPP_ base type tag, while strings get HTL_STRING and
                    // objects HTL_BASE.
                    string strBaseType = "CPP_CHAR";
                    HtlMemVarItem.SetAttribTypeInfo(ref ptrOwnNode, ref strType, ref strBaseType);

                    // inserts the value
                    ptrOwnNode.Set_strValue(varVal);
                    
                }
            }
            catch (Exception)
            {
                return -1;
            }
            return 1;
        }          


        // Reads the value of the sub element strMemVarName into varVal.
        public static int GetMemVar_Char(ref HtlElement ptrCurrNode, ref string strMemVarName, ref char varVal)
        {
            try
            {
                if (ptrCurrNode == null)
                {   // If the node ptrCurrNode has not been defined, can't define the variable either, return 0
                    return 0;
                }
                HtlElement ptrElement = null;

                // Get the element pointer to the node for saving the variable:
                ptrElement = ptrCurrNode.GetSubElement(strMemVarName);
                // The lookup is by name only and the T and BT attributes are not checked, so an
                // element stored as another type is still handed to the char overload of
                // Get_strValue.
                if (ptrElement != null)
                {
                    ptrElement.Get_strValue(ref varVal);
                    return 1;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception)
            {
                return -1;
            }
        }
       

        // Short
        public static int SetMemVar_Short(ref HtlElement ptrCurrNode, ref string strMemVarName, short varVal)
        {
            try
            {
                HtlElement ptrOwnNode = HtlMemVarItem.GetOrMakeElement(ref ptrCurrNode, ref strMemVarName);

                if (ptrOwnNode != null)
                {
                    // Inserts type info    
                    string strType = "short";
                    string strBaseType = "CPP_SHORT";
                    HtlMemVarItem.SetAttribTypeInfo(ref ptrOwnNode, ref strType, ref strBaseType);

                    // inserts the value
                    ptrOwnNode.Set_strValue(varVal);
                }
            }
            catch (Exception)
            {
                return -1;
            }
            return 1;
        }


        // Reads the value of the sub element strMemVarName into varVal.
        public static int GetMemVar_Short(ref HtlElement ptrCurrNode, ref string strMemVarName, ref short varVal)
        {
            try
            {
                if (ptrCurrNode == null)
                {   // If the node ptrCurrNode has not been defined, can't define the variable either, return 0
                    return 0;
                }
                HtlElement ptrElement = null;

                // Get the element pointer to the node for saving the variable:
                ptrElement = ptrCurrNode.GetSubElement(strMemVarName);
                if (ptrElement != null)
                {
                    ptrElement.Get_strValue(ref varVal);
                    return 1;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception)
            {
                return -1;
            }
        }
       


        // UShort
        public static int SetMemVar_UShort(ref HtlElement ptrCurrNode, ref string strMemVarName, ushort varVal)
        {
            try
            {
                HtlElement ptrOwnNode = HtlMemVarItem.GetOrMakeElement(ref ptrCurrNode, ref strMemVarName);

                if (ptrOwnNode != null)
                {
                    // Inserts type info    
                    string strType = "ushort";
                    string strBaseType = "CPP_USHORT";
                    HtlMemVarItem.SetAttribTypeInfo(ref ptrOwnNode, ref strType, ref strBaseType);

                    // inserts the value
                    ptrOwnNode.Set_strValue(varVal);
                }
            }
            catch (Exception)
            {
                return -1;
            }
            return 1;
        }


        // Reads the value of the sub element strMemVarName into varVal.
        public static int GetMemVar_UShort(ref HtlElement ptrCurrNode, ref string strMemVarName, ref ushort varVal)
        {
            try
            {
                if (ptrCurrNode == null)
                {   // If the node ptrCurrNode has not been defined, can't define the variable either, return 0
                    return 0;
                }
                HtlElement ptrElement = null;

                // Get the element pointer to the node for saving the variable:
                ptrElement = ptrCurrNode.GetSubElement(strMemVarName);
                if (ptrElement != null)
                {
                    ptrElement.Get_strValue(ref varVal);
                    return 1;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception)
            {
                return -1;
            }
        }       



        // Int
        public static int SetMemVar_Int(ref HtlElement ptrCurrNode, ref string strMemVarName, int varVal)
        {
            try
            {
                HtlElement ptrOwnNode = HtlMemVarItem.GetOrMakeElement(ref ptrCurrNode, ref strMemVarName);

                if (ptrOwnNode != null)
                {
                    // Inserts type info    
                    string strType = "int";
                    string strBaseType = "CPP_INT";
                    HtlMemVarItem.SetAttribTypeInfo(ref ptrOwnNode, ref strType, ref strBaseType);

                    // inserts the value
                    ptrOwnNode.Set_strValue(varVal);
                }
            }
            catch (Exception)
            {
                return -1;
            }
            return 1;
        }


        // Reads the value of the sub element strMemVarName into varVal.
        public static int GetMemVar_Int(ref HtlElement ptrCurrNode, ref string strMemVarName, ref int varVal)
        {
            try
            {
                if (ptrCurrNode == null)
                {   // If the node ptrCurrNode has not been defined, can't define the variable either, return 0
                    return 0;
                }
                HtlElement ptrElement = null;

                // Get the element pointer to the node for saving the variable:
                ptrElement = ptrCurrNode.GetSubElement(strMemVarName);
                if (ptrElement != null)
                {
                    ptrElement.Get_strValue(ref varVal);
                    return 1;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception)
            {
                return -1;
            }
        }       


        // Uint
        public static int SetMemVar_UInt(ref HtlElement ptrCurrNode, ref string strMemVarName, uint varVal)
        {
            try
            {
                HtlElement ptrOwnNode = HtlMemVarItem.GetOrMakeElement(ref ptrCurrNode, ref strMemVarName);

                if (ptrOwnNode != null)
                {
                    // Inserts type info    
                    string strType = "uint";
                    string strBaseType = "CPP_UINT";
                    HtlMemVarItem.SetAttribTypeInfo(ref ptrOwnNode, ref strType, ref strBaseType);

                    // inserts the value
                    ptrOwnNode.Set_strValue(varVal);
                }
            }
            catch (Exception)
            {
                return -1;
            }
            return 1;
        }


        // Reads the value of the sub element strMemVarName into varVal.
        public static int GetMemVar_UInt(ref HtlElement ptrCurrNode, ref string strMemVarName, ref uint varVal)
        {
            try
            {
                if (ptrCurrNode == null)
                {   // If the node ptrCurrNode has not been defined, can't define the variable either, return 0
                    return 0;
                }
                HtlElement ptrElement = null;

                // Get the element pointer to the node for saving the variable:
                ptrElement = ptrCurrNode.GetSubElement(strMemVarName);
                if (ptrElement != null)
                {
                    ptrElement.Get_strValue(ref varVal);
                    return 1;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception)
            {
                return -1;
            }
        }       


        // Long
        public static int SetMemVar_Long(ref HtlElement ptrCurrNode, ref string strMemVarName, long varVal)
        {
            try
            {
                HtlElement ptrOwnNode = HtlMemVarItem.GetOrMakeElement(ref ptrCurrNode, ref strMemVarName);

                if (ptrOwnNode != null)
                {
                    // Inserts type info    
                    string strType = "long";
                    string strBaseType = "CPP_LONG";
                    HtlMemVarItem.SetAttribTypeInfo(ref ptrOwnNode, ref strType, ref strBaseType);

                    // inserts the value
                    ptrOwnNode.Set_strValue(varVal);
                }
            }
            catch (Exception)
            {
                return -1;
            }
            return 1;
        }


        // Reads the value of the sub element strMemVarName into varVal.
        public static int GetMemVar_Long(ref HtlElement ptrCurrNode, ref string strMemVarName, ref long varVal)
        {
            try
            {
                if (ptrCurrNode == null)
                {   // If the node ptrCurrNode has not been defined, can't define the variable either, return 0
                    return 0;
                }
                HtlElement ptrElement = null;

                // Get the element pointer to the node for saving the variable:
                ptrElement = ptrCurrNode.GetSubElement(strMemVarName);
                if (ptrElement != null)
                {
                    ptrElement.Get_strValue(ref varVal);
                    return 1;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception)
            {
                return -1;
            }
        }       


        // ULong
        public static int SetMemVar_ULong(ref HtlElement ptrCurrNode, ref string strMemVarName, ulong varVal)
        {
            try
            {
                HtlElement ptrOwnNode = HtlMemVarItem.GetOrMakeElement(ref ptrCurrNode, ref strMemVarName);

                if (ptrOwnNode != null)
                {
                    // Inserts type info    
                    string strType = "ulong";
                    string strBaseType = "CPP_ULONG";
                    HtlMemVarItem.SetAttribTypeInfo(ref ptrOwnNode, ref strType, ref strBaseType);

                    // inserts the value
                    ptrOwnNode.Set_strValue(varVal);
                }
            }
            catch (Exception)
            {
                return -1;
            }
            return 1;
        }


        // Reads the value of the sub element strMemVarName into varVal.
        public static int GetMemVar_ULong(ref HtlElement ptrCurrNode, ref string strMemVarName, ref ulong varVal)
        {
            try
            {
                if (ptrCurrNode == null)
                {   // If the node ptrCurrNode has not been defined, can't define the variable either, return 0
                    return 0;
                }
                HtlElement ptrElement = null;

                // Get the element pointer to the node for saving the variable:
                ptrElement = ptrCurrNode.GetSubElement(strMemVarName);
                if (ptrElement != null)
                {
                    ptrElement.Get_strValue(ref varVal);
                    return 1;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception)
            {
                return -1;
            }
        }       

        // Float
        public static int SetMemVar_Float(ref HtlElement ptrCurrNode, ref string strMemVarName, float varVal)
        {
            try
            {
                HtlElement ptrOwnNode = HtlMemVarItem.GetOrMakeElement(ref ptrCurrNode, ref strMemVarName);

                if (ptrOwnNode != null)
                {
                    // Inserts type info    
                    string strType = "float";
                    string strBaseType = "CPP_FLOAT";
                    HtlMemVarItem.SetAttribTypeInfo(ref ptrOwnNode, ref strType, ref strBaseType);

                    // inserts the value
                    ptrOwnNode.Set_strValue(varVal);
                }
            }
            catch (Exception)
            {
                return -1;
            }
            return 1;
        }


        // Reads the value of the sub element strMemVarName into varVal.
        public static int GetMemVar_Float(ref HtlElement ptrCurrNode, ref string strMemVarName, ref float varVal)
        {
            try
            {
                if (ptrCurrNode == null)
                {   // If the node ptrCurrNode has not been defined, can't define the variable either, return 0
                    return 0;
                }
                HtlElement ptrElement = null;

                // Get the element pointer to the node for saving the variable:
                ptrElement = ptrCurrNode.GetSubElement(strMemVarName);
                if (ptrElement != null)
                {
                    ptrElement.Get_strValue(ref varVal);
                    return 1;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception)
            {
                return -1;
            }
        }       


        // Double
        public static int SetMemVar_Double(ref HtlElement ptrCurrNode, ref string strMemVarName, double varVal)
        {
            try
            {
                HtlElement ptrOwnNode = HtlMemVarItem.GetOrMakeElement(ref ptrCurrNode, ref strMemVarName);

                if (ptrOwnNode != null)
                {
                    // Inserts type info    
                    string strType = "double";
                    string strBaseType = "CPP_DOUBLE";
                    HtlMemVarItem.SetAttribTypeInfo(ref ptrOwnNode, ref strType, ref strBaseType);

                    // inserts the value
                    ptrOwnNode.Set_strValue(varVal);
                }
            }
            catch (Exception)
            {
                return -1;
            }
            return 1;
        }


        // Reads the value of the sub element strMemVarName into varVal.
        public static int GetMemVar_Double(ref HtlElement ptrCurrNode, ref string strMemVarName, ref double varVal)
        {
            try
            {
                if (ptrCurrNode == null)
                {   // If the node ptrCurrNode has not been defined, can't define the variable either, return 0
                    return 0;
                }
                HtlElement ptrElement = null;

                // Get the element pointer to the node for saving the variable:
                ptrElement = ptrCurrNode.GetSubElement(strMemVarName);
                if (ptrElement != null)
                {
                    ptrElement.Get_strValue(ref varVal);
                    return 1;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception)
            {
                return -1;
            }
        }       

        //################## String
        public static int SetMemVar_String(ref HtlElement ptrCurrNode, ref string strMemVarName, string varVal)
        {
            try
            {
                HtlElement ptrOwnNode = HtlMemVarItem.GetOrMakeElement(ref ptrCurrNode, ref strMemVarName);

                if (ptrOwnNode != null)
                {
                    // Inserts type info    
                    string strType = "string";
                    // Strings are tagged with HTL_STRING, not with a CPP_ tag like the value
                    // types.
                    string strBaseType = "HTL_STRING";
                    HtlMemVarItem.SetAttribTypeInfo(ref ptrOwnNode, ref strType, ref strBaseType);

                    // inserts the value
                    ptrOwnNode.Set_strValue(varVal);

                }                  
                
            }
            catch (Exception)
            {
                return -1;
            }
            return 1;
        }


        // Reads the value of the sub element strMemVarName into varVal.
        public static int GetMemVar_String(ref HtlElement ptrCurrNode, ref string strMemVarName, ref string varVal)
        {
            try
            {
                if (ptrCurrNode == null)
                {   // If the node ptrCurrNode has not been defined, can't define the variable either, return 0
                    return 0;
                }
                
                HtlElement ptrElement = null;

                // Get the element pointer to the node for saving the variable:
                ptrElement = ptrCurrNode.GetSubElement(strMemVarName);
                if (ptrElement != null)
                {
                    // varVal is replaced by what the element holds; a missing element leaves the
                    // caller's string, null included, as it was.
                    ptrElement.Get_strValue(ref varVal);
                    return 1;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception)
            {
                return -1;
            }
        }


        // HtlBase
        public static int SetMemVar_HtlBase(ref HtlElement ptrCurrNode, ref string strMemVarName, ref HtlBase.HtlBase varVal, bool blnWithSubObjects)
        {
            // Unlike the value setters, the return 1 sits inside the try; the outcome is the same.
            try
            {
                HtlElement ptrOwnNode = HtlMemVarItem.GetOrMakeElement(ref ptrCurrNode, ref strMemVarName);

                if (ptrOwnNode != null)
                {
                    // Inserts type info    
                    string strType = varVal.m_strType;
                    string strBaseType = "HTL_BASE";
                    HtlMemVarItem.SetAttribTypeInfo(ref ptrOwnNode, ref strType, ref strBaseType);

                    // With blnWithSubObjects false only T and BT are written and the object's
                    // content is not saved, yet the method still returns 1.
                    if (blnWithSubObjects == true)
                    {
                        // Save the object:
                        varVal.Save(ref ptrOwnNode, ref strMemVarName, blnWithSubObjects);
                        
                    }

                }

                return 1;
            }
            catch (Exception)
            {
                return -1;
            }
 
        }


        // Loads the object from the sub element strMemVarName.
        public static int GetMemVar_HtlBase(ref HtlElement ptrCurrNode, ref string strMemVarName, ref HtlBase.HtlBase varVal)
        {
            try
            {
                if (ptrCurrNode == null)
                {   // If the node ptrCurrNode has not been defined, can't define the variable either, return 0
                    return 0;
                }
                HtlElement ptrElement = null;

                // Get the element pointer to the node for saving the variable:
                ptrElement = ptrCurrNode.GetSubElement(strMemVarName);
                // Load fills the object varVal already refers to, so the caller must pass a
                // constructed instance; a null varVal throws and returns -1. A missing element
                // returns 0 before Load is reached.
                if (ptrElement != null)
                {
                    // Load the object:
                    varVal.Load(ref ptrElement, ref strMemVarName);
                    return 1;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception)
            {
                return -1;
            }
        }       

                
        // T single
        // U generic type
        public static U ConvertValue<T, U>(T value) where U : IConvertible
        {
            // Converts to T, then unboxes to U. The unboxing only succeeds when the converted
            // value is exactly a U, which SetMemVar ensures by calling this only after testing T
            // against U.
            return (U)Convert.ChangeType(value, typeof(T));
        }

        // T single
        // U generic type
        public static T ConvertValueBack<T,U>(U value) where U : IConvertible
        {
            // Mirror of ConvertValue: converts to U and unboxes to T. It is only used after
            // GetMemVar has established that T and U are the same type.
            return (T)Convert.ChangeType(value, typeof(U));
        }

        // T single
        // U generic type
        public static HtlBase.HtlBase ConvertValue_HtlBase<T>(T value) where T : HtlBase.HtlBase
        {
            // An upcast that cannot fail; a null value gives null.
            return value;
        }


        // Stores varVal as the sub element strMemVarName, depending on its type.
        public static int SetMemVar<T>(ref HtlElement ptrCurrNode, string strMemVarName, ref T varVal, bool blnWithSubObjects = true)
        {

            // Non-nullable variable:
            if (typeof(T) == typeof(Boolean))
            {
                // Cast:
                bool var = ConvertValue<T, bool>(varVal);
                // Every branch hands a copy onward and varVal is never assigned here, so the
                // caller's variable keeps its value.
                return HtlMemVar.SetMemVar_Bool(ref ptrCurrNode, ref strMemVarName, var);
            }
            else if (typeof(T) == typeof(char))
            {
                char var = ConvertValue<T, char>(varVal);
                return HtlMemVar.SetMemVar_Char(ref ptrCurrNode, ref strMemVarName, var);
            }
            else if (typeof(T) == typeof(short))
            {
                short var = ConvertValue<T, short>(varVal);
                return HtlMemVar.SetMemVar_Short(ref ptrCurrNode, ref strMemVarName, var);
            }
            else if (typeof(T) == typeof(ushort))
            {
                ushort var = ConvertValue<T, ushort>(varVal);
                return HtlMemVar.SetMemVar_UShort(ref ptrCurrNode, ref strMemVarName, var);
            }
            else if (typeof(T) == typeof(int))
            {
                int var = ConvertValue<T, int>(varVal);
                return HtlMemVar.SetMemVar_Int(ref ptrCurrNode, ref strMemVarName, var);
            }
            else if (typeof(T) == typeof(uint))
            {
                uint var = ConvertValue<T, uint>(varVal);
                return HtlMemVar.SetMemVar_UInt(ref ptrCurrNode, ref strMemVarName, var);
            }
            else if (typeof(T) == typeof(long))
            {
                long var = ConvertValue<T, long>(varVal);
                return HtlMemVar.SetMemVar_Long(ref ptrCurrNode, ref strMemVarName, var);
            }
            else if (typeof(T) == typeof(ulong))
            {
                ulong var = ConvertValue<T, ulong>(varVal);
                return HtlMemVar.SetMemVar_ULong(ref ptrCurrNode, ref strMemVarName, var);
            }
            else if (typeof(T) == typeof(float))
            {
                float var = ConvertValue<T, float>(varVal);
                return HtlMemVar.SetMemVar_Float(ref ptrCurrNode, ref strMemVarName, var);
            }
            else if (typeof(T) == typeof(double))
            {
                double var = ConvertValue<T, double>(varVal);
                return HtlMemVar.SetMemVar_Double(ref ptrCurrNode, ref strMemVarName, var);
            }
            else if (typeof (T) == typeof(string))
            {
                string var = ConvertValue<T, string>(varVal);
                return HtlMemVar.SetMemVar_String(ref ptrCurrNode, ref strMemVarName, var);
            }
            else if (typeof(T).IsSubclassOf(typeof(HtlBase.HtlBase)))
            {
                // var refers to the same object, so Save can change the object's state but not
                // reassign the caller's variable.
                HtlBase.HtlBase var = varVal as HtlBase.HtlBase;
                return HtlMemVar.SetMemVar_HtlBase(ref ptrCurrNode, ref strMemVarName, ref var, blnWithSubObjects);
            }
            else
            {
                // Reached for every T not listed above, because the tests are exact. That includes
                // nullable, byte, sbyte, decimal and enum types, and HtlBase itself, since
                // IsSubclassOf is false for the type itself.
                return -1;

            }
        }
        

        // Reads the sub element strMemVarName into varVal, depending on its type.
        public static int GetMemVar<T>(ref HtlElement ptrCurrNode, string strMemVarName, ref T varVal)
        {
            // Non-nullable variable:
            if (typeof(T) == typeof(Boolean))
            { 
                // The local starts at the type's default and is copied into varVal whatever the
                // result. So a 0 return also resets varVal, to false here or to '\0', 0 or
                // String.Empty in the branches below.
                int ret = 0;
                bool var = false;
                ret = HtlMemVar.GetMemVar_Bool(ref ptrCurrNode, ref strMemVarName, ref var);
                varVal = ConvertValueBack<T, bool>(var);
                return ret;
            }
            else if (typeof(T) == typeof(char))
            { 
                int ret = 0;
                char var = '\0'; 
                ret = HtlMemVar.GetMemVar_Char(ref ptrCurrNode, ref strMemVarName, ref var);
                varVal = ConvertValueBack<T, char>(var);
                return ret;
            }
            else if (typeof(T) == typeof(short))
            { 
                int ret = 0;
                short var = 0;
                ret = HtlMemVar.GetMemVar_Short(ref ptrCurrNode, ref strMemVarName, ref var);
                varVal = ConvertValueBack<T, short>(var);
                return ret;
            }
            else if (typeof(T) == typeof(ushort))
            { 
                int ret = 0;
                ushort var = 0;
                ret = HtlMemVar.GetMemVar_UShort(ref ptrCurrNode, ref strMemVarName, ref var);
                varVal = ConvertValueBack<T, ushort>(var);
                return ret;
            }
            else if (typeof(T) == typeof(int))
            { 
                int ret = 0;
                int var = 0; 
                ret = HtlMemVar.GetMemVar_Int(ref ptrCurrNode, ref strMemVarName, ref var);
                varVal = ConvertValueBack<T, int>(var);
                return ret;
            }
            else if (typeof(T) == typeof(uint))
            { 
                int ret = 0;
                uint var = 0;
                ret = HtlMemVar.GetMemVar_UInt(ref ptrCurrNode, ref strMemVarName, ref var);
                varVal = ConvertValueBack<T, uint>(var);
                return ret;
            }
            else if (typeof(T) == typeof(long))
            {
                int ret = 0;
                long var = 0;
                ret = HtlMemVar.GetMemVar_Long(ref ptrCurrNode, ref strMemVarName, ref var);
                varVal = ConvertValueBack<T, long>(var);
                return ret;
            }
            else if (typeof(T) == typeof(ulong))
            { 
                int ret = 0;
                ulong var = 0;
                ret = HtlMemVar.GetMemVar_ULong(ref ptrCurrNode, ref strMemVarName, ref var);
                varVal = ConvertValueBack<T, ulong>(var);
                return ret;
            }
            else if (typeof(T) == typeof(float))
            { 
                int ret = 0;
                float var = 0;
                ret = HtlMemVar.GetMemVar_Float(ref ptrCurrNode, ref strMemVarName, ref var);
                varVal = ConvertValueBack<T, float>(var);
                return ret;
            }
            else if (typeof(T) == typeof(double))
            { 
                int ret = 0;
                double var = 0; 
                ret = HtlMemVar.GetMemVar_Double(ref ptrCurrNode, ref strMemVarName, ref var);
                varVal = ConvertValueBack<T, double>(var);
                return ret;
            }
            else if (typeof(T) == typeof(string))
            { 
                int ret = 0;
                // A missing string entry leaves String.Empty in varVal, not null.
                string var = String.Empty;
                ret = HtlMemVar.GetMemVar_String(ref ptrCurrNode, ref strMemVarName, ref var);
                varVal = ConvertValueBack<T, string>(var);
                return ret;
            }
            else if (typeof(T).IsSubclassOf(typeof(HtlBase.HtlBase)))
            {
                // Unlike the value branches, the object is loaded in place and varVal keeps
                // referring to the same instance. A missing element leaves the object unchanged
                // and returns 0.
                HtlBase.HtlBase var = varVal as HtlBase.HtlBase;

                return HtlMemVar.GetMemVar_HtlBase(ref ptrCurrNode, ref strMemVarName, ref var);
            }
            else
            {
                // The same unsupported types as in SetMemVar end here, HtlBase itself included.
                return -1;
            }
            
        }
        
    }
}
