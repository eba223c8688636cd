namespace ConfigSuite.Internationalization {
    using System;
    
    
    public partial class StringTable_pt_BR {

        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Contains.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Contains {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Contains", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Copy.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Copy {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Copy To.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_CopyTo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_CopyTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Ends With.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_EndsWith {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_EndsWith", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Equals.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Equals {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Equals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Format.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Format1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Format1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Format.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Format2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Format2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Format.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Format3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Format3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Format.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Format4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Format4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Get Hash Code.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_GetHashCode {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_GetHashCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Get Type.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_GetType {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_GetType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Get Type Code.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_GetTypeCode {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_GetTypeCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Index Of.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_IndexOf1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_IndexOf1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Index Of.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_IndexOf2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_IndexOf2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Index Of.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_IndexOf3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_IndexOf3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Index Of.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_IndexOf4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_IndexOf4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Index Of.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_IndexOf5 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_IndexOf5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Index Of.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_IndexOf6 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_IndexOf6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Index Of Any.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_IndexOfAny1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_IndexOfAny1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Index Of Any.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_IndexOfAny2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_IndexOfAny2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Index Of Any.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_IndexOfAny3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_IndexOfAny3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Insert.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Insert {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Insert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Intern.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Intern {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Intern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Is Interned.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_IsInterned {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_IsInterned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Is Normalized.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_IsNormalized {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_IsNormalized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Is Null Or Empty.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_IsNullOrEmpty {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_IsNullOrEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Is Null Or White Space.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_IsNullOrWhiteSpace {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_IsNullOrWhiteSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Join.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Join1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Join1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Join.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Join2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Join2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Join.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Join3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Join3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Last Index Of.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_LastIndexOf1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_LastIndexOf1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Last Index Of.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_LastIndexOf2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_LastIndexOf2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Last Index Of.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_LastIndexOf3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_LastIndexOf3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Last Index Of.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_LastIndexOf4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_LastIndexOf4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Last Index Of.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_LastIndexOf5 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_LastIndexOf5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Last Index Of.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_LastIndexOf6 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_LastIndexOf6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Last Index Of Any.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_LastIndexOfAny1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_LastIndexOfAny1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Last Index Of Any.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_LastIndexOfAny2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_LastIndexOfAny2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Last Index Of Any.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_LastIndexOfAny3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_LastIndexOfAny3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Normalize.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Normalize {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Normalize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Pad Left.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_PadLeft1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_PadLeft1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Pad Left.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_PadLeft2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_PadLeft2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Pad Right.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_PadRight1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_PadRight1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Pad Right.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_PadRight2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_PadRight2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Remove.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Remove1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Remove1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Remove.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Remove2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Remove2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Replace.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Replace1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Replace1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Replace.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Replace2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Replace2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Split.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Split1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Split1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Split.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Split2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Split2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Starts With.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_StartsWith {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_StartsWith", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Substring.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Substring1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Substring1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Substring.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Substring2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Substring2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Sum.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Sum {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Sum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a To Char Array.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_ToCharArray1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_ToCharArray1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a To Char Array.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_ToCharArray2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_ToCharArray2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a To Lower.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_ToLower {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_ToLower", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a To Lower Invariant.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_ToLowerInvariant {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_ToLowerInvariant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a To String.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_ToString {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_ToString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a To Upper.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_ToUpper {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_ToUpper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a To Upper Invariant.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_ToUpperInvariant {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_ToUpperInvariant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Trim.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Trim1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Trim1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Trim.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_Trim2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_Trim2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Trim End.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_TrimEnd {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_TrimEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Trim Start.
        /// </summary>
        public static string PHIFunctionLibrary_PHIString_TrimStart {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIString_TrimStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Add Dynamic Tag.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_AddDynamicTag1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_AddDynamicTag1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag.AddDynamicTag.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_AddDynamicTag2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_AddDynamicTag2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Add Dynamic Tag.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_AddDynamicTag3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_AddDynamicTag3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag.AddDynamicTag.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_AddDynamicTagUserFunction {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_AddDynamicTagUserFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Change Tag Property.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_ChangeTagProperty1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_ChangeTagProperty1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a When Changed, make the Tag {0}.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_ChangeTagProperty2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_ChangeTagProperty2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag.ChangeTagProperty.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_ChangeTagPropertyUserFunction1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_ChangeTagPropertyUserFunction1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a When Changed, make the Tag {3}.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_ChangeTagPropertyUserFunction2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_ChangeTagPropertyUserFunction2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Clear Dynamic Tag.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_ClearDynamicTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_ClearDynamicTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Create.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Copy {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Create.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Create {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Create Array.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_CreateArray {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_CreateArray", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag.CreateTag.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_CreateTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_CreateTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Delete Tag.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DeleteTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DeleteTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Disable Boolean False.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableBooleanFalse {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableBooleanFalse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Disable Boolean True.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableBooleanTrue {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableBooleanTrue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Disable Deviation.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableDeviation {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableDeviation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Disable Freeze.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableFreeze {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableFreeze", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Disable Hi.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableHi {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableHi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Disable Hi Hi.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableHiHi {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableHiHi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Disable Lo.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableLo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableLo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Disable Lo Lo.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableLoLo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableLoLo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Disable Watchdog.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DisableWatchDog {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DisableWatchDog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Dynamic Length.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_DynamicLength {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_DynamicLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Enable Boolean False.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableBooleanFalse1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableBooleanFalse1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag {0}.EnableBooleanFalse.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableBooleanFalse2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableBooleanFalse2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Enable Boolean True.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableBooleanTrue1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableBooleanTrue1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag {0}.EnableBooleanTrue.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableBooleanTrue2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableBooleanTrue2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Enable Deviation.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableDeviation1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableDeviation1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag {0}.EnableDeviation.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableDeviation2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableDeviation2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Enable Freeze.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableFreeze1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableFreeze1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag {0}.EnableFreeze.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableFreeze2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableFreeze2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Enable Hi.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableHi1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableHi1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag {0}.EnableHi.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableHi2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableHi2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Enable Hi Hi.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableHiHi1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableHiHi1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag {0}.EnableHiHi.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableHiHi2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableHiHi2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Enable Lo.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableLo1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableLo1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag {0}.EnableLo.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableLo2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableLo2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Enable Lo Lo.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableLoLo1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableLoLo1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag {0}.EnableLoLo.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableLoLo2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableLoLo2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Enable Watchdog.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableWatchDog1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableWatchDog1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag {0}.EnableWatchDog.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_EnableWatchDog2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_EnableWatchDog2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Filter.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Filter {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Filter.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_Filter1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_Filter1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Get Value.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_GetValue {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_GetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Remove Dynamic Tag.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_RemoveDynamicTag2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_RemoveDynamicTag2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag.StartTagSimulation.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_StartTagSimulation {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_StartTagSimulation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag.StopTagSimulation.
        /// </summary>
        public static string PHIFunctionLibrary_PHITag_StopTagSimulation {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHITag_StopTagSimulation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Shutdown Windows.
        /// </summary>
        public static string PHIFunctionLibrary_ShutdownWindows {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_ShutdownWindows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Sleep.
        /// </summary>
        public static string PHIFunctionLibrary_Sleep {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_Sleep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Phi Suite Function.
        /// </summary>
        public static string PHIFunctionLibraryEditor_Name {
            get {
                return ResourceManager.GetString("PHIFunctionLibraryEditor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a The format name is empty.
        /// </summary>
        public static string PHIReport_Error_ChangeFormat_EmptyFormat {
            get {
                return ResourceManager.GetString("PHIReport_Error_ChangeFormat_EmptyFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Please set the a valid format path.
        /// </summary>
        public static string PHIReport_Error_ChangeFormat_EmptyPath {
            get {
                return ResourceManager.GetString("PHIReport_Error_ChangeFormat_EmptyPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Exception.
        /// </summary>
        public static string PHIReport_Error_ChangeFormat_Exception {
            get {
                return ResourceManager.GetString("PHIReport_Error_ChangeFormat_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Format or site does not exist.
        /// </summary>
        public static string PHIReport_Error_ChangeFormat_NotFound {
            get {
                return ResourceManager.GetString("PHIReport_Error_ChangeFormat_NotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a The report format is not supported on Change Format Command.
        /// </summary>
        public static string PHIReport_Error_ChangeFormat_WrongFormat {
            get {
                return ResourceManager.GetString("PHIReport_Error_ChangeFormat_WrongFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Exception.
        /// </summary>
        public static string PHIReport_Error_Print_Exception {
            get {
                return ResourceManager.GetString("PHIReport_Error_Print_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Printer configuration file not found.
        /// </summary>
        public static string PHIReport_Error_Print_NotFound {
            get {
                return ResourceManager.GetString("PHIReport_Error_Print_NotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a ConfigSuite 4.1.
        /// </summary>
        public static string PhiSuite_Version {
            get {
                return ResourceManager.GetString("PhiSuite_Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura a cadeia de caracteres localizada do aviso de direitos autorais.
        /// </summary>
        public static string PhiSuiteRights {
            get {
                return ResourceManager.GetString("PhiSuiteRights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Start date is invalid.
        /// </summary>
        public static string PI_EndDate_InvalidDate {
            get {
                return ResourceManager.GetString("PI_EndDate_InvalidDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Error!.
        /// </summary>
        public static string PI_Error_Item {
            get {
                return ResourceManager.GetString("PI_Error_Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Server field was not informed.
        /// </summary>
        public static string PI_Error_Server {
            get {
                return ResourceManager.GetString("PI_Error_Server", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Server field is blank.
        /// </summary>
        public static string PI_Error_Server_Blank {
            get {
                return ResourceManager.GetString("PI_Error_Server_Blank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Cannot connect to Pi Server. 
        ///Please check the IP, PORT, USER and PASSWORD fields and try again!.
        /// </summary>
        public static string PI_ErrorConnection {
            get {
                return ResourceManager.GetString("PI_ErrorConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Unable to connect to PI SDK caused by.
        /// </summary>
        public static string PI_MessageBoxError {
            get {
                return ResourceManager.GetString("PI_MessageBoxError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a PI Data Archive Manager is not installed on your machine.
        /// </summary>
        public static string PI_NotInstalled {
            get {
                return ResourceManager.GetString("PI_NotInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Password.
        /// </summary>
        public static string PI_Password {
            get {
                return ResourceManager.GetString("PI_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Refresh time.
        /// </summary>
        public static string PI_RefreshTime {
            get {
                return ResourceManager.GetString("PI_RefreshTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a PI Data Archive Manager is not installed on your machine.
        /// </summary>
        public static string PI_SDK_NotInstalled {
            get {
                return ResourceManager.GetString("PI_SDK_NotInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Start date is invalid.
        /// </summary>
        public static string PI_StartDate_InvalidDate {
            get {
                return ResourceManager.GetString("PI_StartDate_InvalidDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a User.
        /// </summary>
        public static string PI_User {
            get {
                return ResourceManager.GetString("PI_User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a PI Archive.
        /// </summary>
        public static string PIArchive {
            get {
                return ResourceManager.GetString("PIArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Historical Archive.
        /// </summary>
        public static string PIEditor_Name {
            get {
                return ResourceManager.GetString("PIEditor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Abort.
        /// </summary>
        public static string PISearchPoints_Abort {
            get {
                return ResourceManager.GetString("PISearchPoints_Abort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Alarm.
        /// </summary>
        public static string PISearchPoints_Alarm {
            get {
                return ResourceManager.GetString("PISearchPoints_Alarm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a All Connected Servers.
        /// </summary>
        public static string PISearchPoints_AllConnectedServers {
            get {
                return ResourceManager.GetString("PISearchPoints_AllConnectedServers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Any Float.
        /// </summary>
        public static string PISearchPoints_AnyFloat {
            get {
                return ResourceManager.GetString("PISearchPoints_AnyFloat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Any Integer.
        /// </summary>
        public static string PISearchPoints_AnyInteger {
            get {
                return ResourceManager.GetString("PISearchPoints_AnyInteger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Base.
        /// </summary>
        public static string PISearchPoints_Base {
            get {
                return ResourceManager.GetString("PISearchPoints_Base", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Blob.
        /// </summary>
        public static string PISearchPoints_Blob {
            get {
                return ResourceManager.GetString("PISearchPoints_Blob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Cancel.
        /// </summary>
        public static string PISearchPoints_Cancel {
            get {
                return ResourceManager.GetString("PISearchPoints_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Classic.
        /// </summary>
        public static string PISearchPoints_Classic {
            get {
                return ResourceManager.GetString("PISearchPoints_Classic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Connection.
        /// </summary>
        public static string PISearchPoints_Connection {
            get {
                return ResourceManager.GetString("PISearchPoints_Connection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Default Server.
        /// </summary>
        public static string PISearchPoints_DefaultServer {
            get {
                return ResourceManager.GetString("PISearchPoints_DefaultServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Descriptor.
        /// </summary>
        public static string PISearchPoints_Descriptor {
            get {
                return ResourceManager.GetString("PISearchPoints_Descriptor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Descriptor:.
        /// </summary>
        public static string PISearchPoints_DG_Descriptor {
            get {
                return ResourceManager.GetString("PISearchPoints_DG_Descriptor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Server:.
        /// </summary>
        public static string PISearchPoints_DG_Server {
            get {
                return ResourceManager.GetString("PISearchPoints_DG_Server", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag Name:.
        /// </summary>
        public static string PISearchPoints_DG_Tag {
            get {
                return ResourceManager.GetString("PISearchPoints_DG_Tag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Digital.
        /// </summary>
        public static string PISearchPoints_Digital {
            get {
                return ResourceManager.GetString("PISearchPoints_Digital", resourceCulture);
            }
        }
    }
}
