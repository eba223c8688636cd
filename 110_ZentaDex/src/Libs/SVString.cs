/*
 * Exposes .NET string operations as static methods: most members forward their arguments unchanged
 * to the matching System.String static method, and instance methods of string are turned into
 * static ones that take the target string as the first parameter, source. The member with the most
 * logic of its own is Concat(object), which unpacks arrays and lists of several primitive element
 * types so that their elements, not the collection's type name, are concatenated. No state is
 * kept, so members are independent and can be called in any order. Errors come from the wrapped
 * call: where a wrapper calls a method on source, a null source throws NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZentaDex.Libs
{
    /// <summary>
    /// 字符串操作类
    /// </summary>
    [PhiSystemLibrary]
    public abstract class SVString
    {
        /// <summary>
        /// Culture-sensitive comparison using the current culture; returns a negative number, zero
        /// or a positive number, and a null string sorts before any non-null string, while two
        /// nulls compare equal.
        /// </summary>
        [PhiFunctionComments("int Compare(string strA, string strB)", "PHIFunctionLibrary_PHIString_Compare1")]
        public static int Compare(string strA, string strB)
        {
            return string.Compare(strA, strB);
        }

        /// <summary>
        /// With ignoreCase true, "abc" and "ABC" compare as 0; with false the current culture's
        /// case ordering decides the sign.
        /// </summary>
        [PhiFunctionComments("int Compare(string strA, string strB, bool ignoreCase)", "PHIFunctionLibrary_PHIString_Compare2")]
        public static int Compare(string strA, string strB, bool ignoreCase)
        {
            return string.Compare(strA, strB, ignoreCase);
        }

        /// <summary>
        /// Compares at most length characters, starting at indexA in strA and at indexB in strB, so
        /// Compare("xabc", 1, "abc", 0, 3) returns 0; a negative index or length throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [PhiFunctionComments("int Compare(string strA, int indexA, string strB, int indexB, int length)", "PHIFunctionLibrary_PHIString_Compare3")]
        public static int Compare(string strA, int indexA, string strB, int indexB, int length)
        {
            return string.Compare(strA, indexA, strB, indexB, length);
        }

        /// <summary>
        /// Same substring comparison as the overload above, with case ignored when ignoreCase is
        /// true.
        /// </summary>
        [PhiFunctionComments("int Compare(string strA, int indexA, string strB, int indexB, int length, bool ignoreCase)", "PHIFunctionLibrary_PHIString_Compare4")]
        public static int Compare(string strA, int indexA, string strB, int indexB, int length, bool ignoreCase)
        {
            return string.Compare(strA, indexA, strB, indexB, length, ignoreCase);
        }

        /// <summary>
        /// Compares the numeric char values, independent of culture: "a" (97) against "B" (66)
        /// gives a positive result, while the culture-sensitive Compare places "a" before "B".
        /// </summary>
        [PhiFunctionComments("int CompareOrdinal(string strA, string strB)", "PHIFunctionLibrary_PHIString_CompareOrdinal2")]
        public static int CompareOrdinal(string strA, string strB)
        {
            return string.CompareOrdinal(strA, strB);
        }

        /// <summary>
        /// Ordinal comparison restricted to length characters from indexA and indexB in the two
        /// strings.
        /// </summary>
        [PhiFunctionComments("int CompareOrdinal(string strA, int indexA, string strB, int indexB, int length)", "PHIFunctionLibrary_PHIString_CompareOrdinal1")]
        public static int CompareOrdinal(string strA, int indexA, string strB, int indexB, int length)
        {
            return string.CompareOrdinal(strA, indexA, strB, indexB, length);
        }

        /// <summary>
        /// Each element contributes its ToString() text with no separator, and null elements
        /// contribute nothing.
        /// </summary>
        [PhiFunctionComments("string Concat(object[] args)", "PHIFunctionLibrary_PHIString_Concat5")]
        public static string Concat(object[] args)
        {
            return string.Concat(args);
        }

        /// <summary>
        /// The sequence is enumerated once; null elements are skipped as empty text.
        /// </summary>
        [PhiFunctionComments("string Concat(IEnumerable<T> values)", "PHIFunctionLibrary_PHIString_Concat6")]
        public static string Concat(IEnumerable<object> values)
        {
            return string.Concat(values);
        }

        /// <summary>
        /// Returns the concatenated elements when arg0 is an array or List of bool, byte, char,
        /// decimal, double, float, int, long or short, and falls back to string.Concat(object) for
        /// everything else.
        /// </summary>
        [PhiFunctionComments("string Concat(object arg0)", "PHIFunctionLibrary_PHIString_Concat1")]
        public static string Concat(object arg0)
        {
            string str = null;
            // string.Concat(object) calls ToString on the collection itself, which for an int
            // array yields "System.Int32[]"; each branch therefore boxes the elements with
            // Cast<object>() so the generic Concat overload joins the element texts.
            if (arg0 is bool[])
            {
                bool[] t = arg0 as bool[];
                if (null != t)
                {
                    // Booleans render as "True" and "False", so { true, false } becomes
                    // "TrueFalse".
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is byte[])
            {
                byte[] t = arg0 as byte[];
                if (null != t)
                {
                    // Numbers are joined with no separator, so { 1, 255 } becomes "1255" and
                    // element boundaries cannot be recovered from the result.
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is char[])
            {
                char[] t = arg0 as char[];
                if (null != t)
                {
                    // Characters are joined in order, so { 'h', 'i' } becomes "hi".
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is decimal[])
            {
                decimal[] t = arg0 as decimal[];
                if (null != t)
                {
                    // Decimal and floating-point elements are formatted with the current culture,
                    // so the decimal separator in the result depends on the thread's culture.
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is double[])
            {
                double[] t = arg0 as double[];
                if (null != t)
                {
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is float[])
            {
                float[] t = arg0 as float[];
                if (null != t)
                {
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is int[])
            {
                int[] t = arg0 as int[];
                if (null != t)
                {
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is long[])
            {
                long[] t = arg0 as long[];
                if (null != t)
                {
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is short[])
            {
                short[] t = arg0 as short[];
                if (null != t)
                {
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is List<bool>)
            {
                // List branches behave like the array branches and keep list order; the tested
                // types are all distinct, so the order of the checks does not change which branch
                // runs.
                List<bool> t = arg0 as List<bool>;
                if (null != t)
                {
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is List<byte>)
            {
                List<byte> t = arg0 as List<byte>;
                if (null != t)
                {
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is List<char>)
            {
                List<char> t = arg0 as List<char>;
                if (null != t)
                {
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is List<decimal>)
            {
                List<decimal> t = arg0 as List<decimal>;
                if (null != t)
                {
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is List<double>)
            {
                List<double> t = arg0 as List<double>;
                if (null != t)
                {
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is List<int>)
            {
                List<int> t = arg0 as List<int>;
                if (null != t)
                {
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is List<long>)
            {
                List<long> t = arg0 as List<long>;
                if (null != t)
                {
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is List<short>)
            {
                List<short> t = arg0 as List<short>;
                if (null != t)
                {
                    str = string.Concat(t.Cast<object>());
                }
            }
            else if (arg0 is List<float>)
            {
                List<float> t = arg0 as List<float>;
                if (null != t)
                {
                    str = string.Concat(t.Cast<object>());
                }
            }
            else
            {
                // Reached for null, which yields an empty string, for a plain string, which is
                // returned as its own text, and for any other collection type such as string[] or
                // List<string>, which yields its ToString text, typically the type name.
                str = string.Concat(arg0);
            }
            return str;
        }

        /// <summary>
        /// Null arguments are treated as empty text, so Concat("a", null) returns "a".
        /// </summary>
        [PhiFunctionComments("string Concat(object arg0, object arg1)", "PHIFunctionLibrary_PHIString_Concat2")]
        public static string Concat(object arg0, object arg1)
        {
            return string.Concat(arg0, arg1);
        }

        [PhiFunctionComments("string Concat(object arg0, object arg1, object arg2)", "PHIFunctionLibrary_PHIString_Concat3")]
        public static string Concat(object arg0, object arg1, object arg2)
        {
            return string.Concat(arg0, arg1, arg2);
        }

        /// <summary>
        /// Joins the four arguments' ToString texts in order with no separator.
        /// </summary>
        [PhiFunctionComments("string Concat(object arg0, object arg1, object arg2, object arg3)", "PHIFunctionLibrary_PHIString_Concat4")]
        public static string Concat(object arg0, object arg1, object arg2, object arg3)
        {
            return string.Concat(arg0, arg1, arg2, arg3);
        }

        /// <summary>
        /// String.Clone returns the same instance, and ToString on a string returns itself, so the
        /// result is the same reference as str rather than a new string; a null str throws
        /// NullReferenceException.
        /// </summary>
        [PhiFunctionComments("string Copy(string str)", "PHIFunctionLibrary_PHIString_Copy")]
        public static string Copy(string str)
        {
            return (str.Clone()).ToString();
        }

        /// <summary>
        /// Ordinal, case-sensitive equality: two nulls are equal, and a null and a non-null string
        /// are not.
        /// </summary>
        [PhiFunctionComments("bool Equals(string a, string b)", "PHIFunctionLibrary_PHIString_Equals")]
        public static bool Equals(string a, string b)
        {
            return string.Equals(a, b);
        }

        /// <summary>
        /// Replaces the {0} placeholder with arg0's text; a placeholder index beyond the supplied
        /// arguments throws FormatException, and a null format throws ArgumentNullException.
        /// </summary>
        [PhiFunctionComments("string Format(string format, object arg0)", "PHIFunctionLibrary_PHIString_Format1")]
        public static string Format(string format, object arg0)
        {
            return string.Format(format, arg0);
        }

        /// <summary>
        /// Format("{0}-{1}", "a", "b") returns "a-b"; numeric arguments are formatted with the
        /// current culture.
        /// </summary>
        [PhiFunctionComments("string Format(string format, object arg0, object arg1)", "PHIFunctionLibrary_PHIString_Format2")]
        public static string Format(string format, object arg0, object arg1)
        {
            return string.Format(format, arg0, arg1);
        }

        [PhiFunctionComments("string Format(string format, object arg0, object arg1, object arg2)", "PHIFunctionLibrary_PHIString_Format3")]
        public static string Format(string format, object arg0, object arg1, object arg2)
        {
            return string.Format(format, arg0, arg1, arg2);
        }

        /// <summary>
        /// Element n of args fills placeholder {n}, so the array must hold at least as many items
        /// as the highest index used plus one.
        /// </summary>
        [PhiFunctionComments("string Format(string format, object[] args)", "PHIFunctionLibrary_PHIString_Format4")]
        public static string Format(string format, object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>
        /// Returns the runtime's pooled instance for this text, adding str to the pool if absent,
        /// so equal strings passed here come back as the same reference; null throws
        /// ArgumentNullException.
        /// </summary>
        [PhiFunctionComments("string Intern(string str)", "PHIFunctionLibrary_PHIString_Intern")]
        public static string Intern(string str)
        {
            return string.Intern(str);
        }

        /// <summary>
        /// Returns the pooled reference when the text is already interned and null otherwise,
        /// without adding anything to the pool.
        /// </summary>
        [PhiFunctionComments("string IsInterned(string str)", "PHIFunctionLibrary_PHIString_IsInterned")]
        public static string IsInterned(string str)
        {
            return string.IsInterned(str);
        }

        /// <summary>
        /// True for null and "", false for " " because whitespace counts as content here.
        /// </summary>
        [PhiFunctionComments("bool IsNullOrEmpty(string value)", "PHIFunctionLibrary_PHIString_IsNullOrEmpty")]
        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// True for null, "" and strings made only of whitespace such as " \t".
        /// </summary>
        [PhiFunctionComments("bool IsNullOrWhiteSpace(string value)", "PHIFunctionLibrary_PHIString_IsNullOrWhiteSpace")]
        public static bool IsNullOrWhiteSpace(string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Join(",", new object[] { 1, 2, 3 }) returns "1,2,3"; a null separator is treated as
        /// empty.
        /// </summary>
        [PhiFunctionComments("string Join(string separator, object[] values)", "PHIFunctionLibrary_PHIString_Join1")]
        public static string Join(string separator, object[] values)
        {
            return string.Join(separator, values);
        }

        /// <summary>
        /// The sequence is enumerated once and each element's ToString text is placed between
        /// separators.
        /// </summary>
        [PhiFunctionComments("string Join(string separator, IEnumerable<object> values)", "PHIFunctionLibrary_PHIString_Join2")]
        public static string Join(string separator, IEnumerable<object> values)
        {
            return string.Join(separator, values);
        }

        /// <summary>
        /// Joins count elements starting at startIndex, so Join(",", { "a", "b", "c" }, 1, 2)
        /// returns "b,c"; a range past the end of value throws ArgumentOutOfRangeException.
        /// </summary>
        [PhiFunctionComments("string Join(string separator, string[] value, int startIndex, int count)", "PHIFunctionLibrary_PHIString_Join3")]
        public static string Join(string separator, string[] value, int startIndex, int count)
        {
            return string.Join(separator, value, startIndex, count);
        }

        /// <summary>
        /// String.Clone returns the same instance, so the result is the input reference typed as
        /// object.
        /// </summary>
        [PhiFunctionComments("object Clone(string value)", "PHIFunctionLibrary_PHIString_Clone")]
        public static object Clone(string value)
        {
            return (value.Clone());
        }

        /// <summary>
        /// Ordinal, case-sensitive search; an empty value returns true and a null value throws
        /// ArgumentNullException.
        /// </summary>
        [PhiFunctionComments("bool Contains(string source, string value)", "PHIFunctionLibrary_PHIString_Contains")]
        public static bool Contains(string source, string value)
        {
            return (source.Contains(value));
        }

        /// <summary>
        /// Copies count chars from sourceIndex of source into destination at destinationIndex,
        /// writing into the caller's array in place; returning that same array lets the result be
        /// used directly, e.g. "hello" from 1 with count 3 into a 3-char array at 0 gives { 'e',
        /// 'l', 'l' }.
        /// </summary>
        [PhiFunctionComments("char[] CopyTo(string source, int sourceIndex, char[] destination, int destinationIndex, int count)", "PHIFunctionLibrary_PHIString_CopyTo")]
        public static char[] CopyTo(string source, int sourceIndex, char[] destination, int destinationIndex, int count)
        {
            source.CopyTo(sourceIndex, destination, destinationIndex, count);
            return destination;
        }

        [PhiFunctionComments("bool EndsWith(string source, string value)", "PHIFunctionLibrary_PHIString_EndsWith")]
        public static bool EndsWith(string source, string value)
        {
            // Culture-sensitive with the current culture; an empty value returns true.
            return (source.EndsWith(value));
        }

        /// <summary>
        /// Equal strings give equal hashes within one process, but the value is not guaranteed
        /// stable across processes or runtime versions, so it should not be stored.
        /// </summary>
        [PhiFunctionComments("int GetHashCode(string source)", "PHIFunctionLibrary_PHIString_GetHashCode")]
        public static int GetHashCode(string source)
        {
            return (source.GetHashCode());
        }

        /// <summary>
        /// Culture-sensitive search returning the first index or -1; an empty value returns 0, and
        /// IndexOf("banana", "na") returns 2.
        /// </summary>
        [PhiFunctionComments("int IndexOf(string source, string value)", "PHIFunctionLibrary_PHIString_IndexOf1")]
        public static int IndexOf(string source, string value)
        {
            return (source.IndexOf(value));
        }

        /// <summary>
        /// Searches from startIndex to the end, so IndexOf("banana", "na", 3) skips the match at 2
        /// and returns 4.
        /// </summary>
        [PhiFunctionComments("int IndexOf(string source, string value, int startIndex)", "PHIFunctionLibrary_PHIString_IndexOf2")]
        public static int IndexOf(string source, string value, int startIndex)
        {
            return (source.IndexOf(value, startIndex));
        }

        /// <summary>
        /// Searches only positions startIndex to startIndex + count - 1 and the whole match must
        /// fit there, so IndexOf("banana", "na", 3, 2) sees only "an" and returns -1.
        /// </summary>
        [PhiFunctionComments("int IndexOf(string source, string value, int startIndex, int count)", "PHIFunctionLibrary_PHIString_IndexOf3")]
        public static int IndexOf(string source, string value, int startIndex, int count)
        {
            return (source.IndexOf(value, startIndex, count));
        }

        /// <summary>
        /// Char searches are ordinal; IndexOf("banana", 'n') returns 2.
        /// </summary>
        [PhiFunctionComments("int IndexOf(string source, char value)", "PHIFunctionLibrary_PHIString_IndexOf4")]
        public static int IndexOf(string source, char value)
        {
            return (source.IndexOf(value));
        }

        /// <summary>
        /// Searches from startIndex to the end; startIndex past the string length throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [PhiFunctionComments("int IndexOf(string source, char value, int startIndex)", "PHIFunctionLibrary_PHIString_IndexOf5")]
        public static int IndexOf(string source, char value, int startIndex)
        {
            return (source.IndexOf(value, startIndex));
        }

        /// <summary>
        /// Limits the char search to count characters beginning at startIndex.
        /// </summary>
        [PhiFunctionComments("int IndexOf(string source, char value, int startIndex, int count)", "PHIFunctionLibrary_PHIString_IndexOf6")]
        public static int IndexOf(string source, char value, int startIndex, int count)
        {
            return (source.IndexOf(value, startIndex, count));
        }

        /// <summary>
        /// Returns the first position holding any of the listed chars, so IndexOfAny("banana", {
        /// 'n', 'b' }) returns 0.
        /// </summary>
        [PhiFunctionComments("int IndexOfAny(string source, char[] anyOf)", "PHIFunctionLibrary_PHIString_IndexOfAny1")]
        public static int IndexOfAny(string source, char[] anyOf)
        {
            return (source.IndexOfAny(anyOf));
        }

        [PhiFunctionComments("int IndexOfAny(string source, char[] anyOf, int startIndex)", "PHIFunctionLibrary_PHIString_IndexOfAny2")]
        public static int IndexOfAny(string source, char[] anyOf, int startIndex)
        {
            return (source.IndexOfAny(anyOf, startIndex));
        }

        [PhiFunctionComments("int IndexOfAny(string source, char[] anyOf, int startIndex, int count)", "PHIFunctionLibrary_PHIString_IndexOfAny3")]
        public static int IndexOfAny(string source, char[] anyOf, int startIndex, int count)
        {
            return (source.IndexOfAny(anyOf, startIndex, count));
        }

        /// <summary>
        /// startIndex may equal the length to append; Insert("abc", 1, "X") returns "aXbc".
        /// </summary>
        [PhiFunctionComments("string Insert(string source, int startIndex, string value)", "PHIFunctionLibrary_PHIString_Insert")]
        public static string Insert(string source, int startIndex, string value)
        {
            return (source.Insert(startIndex, value));
        }

        /// <summary>
        /// Checks Unicode normalization form C.
        /// </summary>
        [PhiFunctionComments("bool IsNormalized(string source)", "PHIFunctionLibrary_PHIString_IsNormalized")]
        public static bool IsNormalized(string source)
        {
            return (source.IsNormalized());
        }

        /// <summary>
        /// Returns the index of the last occurrence, or -1.
        /// </summary>
        [PhiFunctionComments("int LastIndexOf(string source, char value)", "PHIFunctionLibrary_PHIString_LastIndexOf4")]
        public static int LastIndexOf(string source, char value)
        {
            return (source.LastIndexOf(value));
        }

        /// <summary>
        /// Searches backward from startIndex toward the start, so LastIndexOf("abcabc", 'a', 2)
        /// returns 0.
        /// </summary>
        [PhiFunctionComments("int LastIndexOf(string source, char value, int startIndex)", "PHIFunctionLibrary_PHIString_LastIndexOf5")]
        public static int LastIndexOf(string source, char value, int startIndex)
        {
            return (source.LastIndexOf(value, startIndex));
        }

        /// <summary>
        /// Examines count characters ending at startIndex, moving backward: LastIndexOf("abcabc",
        /// 'a', 5, 2) checks only positions 5 and 4 and returns -1.
        /// </summary>
        [PhiFunctionComments("int LastIndexOf(string source, char value, int startIndex, int count)", "PHIFunctionLibrary_PHIString_LastIndexOf6")]
        public static int LastIndexOf(string source, char value, int startIndex, int count)
        {
            return (source.LastIndexOf(value, startIndex, count));
        }

        /// <summary>
        /// Culture-sensitive search for the last match of value.
        /// </summary>
        [PhiFunctionComments("int LastIndexOf(string source, string value)", "PHIFunctionLibrary_PHIString_LastIndexOf1")]
        public static int LastIndexOf(string source, string value)
        {
            return (source.LastIndexOf(value));
        }

        [PhiFunctionComments("int LastIndexOf(string source, string value, int startIndex)", "PHIFunctionLibrary_PHIString_LastIndexOf2")]
        public static int LastIndexOf(string source, string value, int startIndex)
        {
            return (source.LastIndexOf(value, startIndex));
        }

        [PhiFunctionComments("int LastIndexOf(string source, string value, int startIndex, int count)", "PHIFunctionLibrary_PHIString_LastIndexOf3")]
        public static int LastIndexOf(string source, string value, int startIndex, int count)
        {
            return (source.LastIndexOf(value, startIndex, count));
        }

        /// <summary>
        /// Returns the last position holding any of the listed chars, or -1.
        /// </summary>
        [PhiFunctionComments("int LastIndexOfAny(string source, char[] anyOf)", "PHIFunctionLibrary_PHIString_LastIndexOfAny1")]
        public static int LastIndexOfAny(string source, char[] anyOf)
        {
            return (source.LastIndexOfAny(anyOf));
        }

        [PhiFunctionComments("int LastIndexOfAny(string source, char[] anyOf, int startIndex)", "PHIFunctionLibrary_PHIString_LastIndexOfAny2")]
        public static int LastIndexOfAny(string source, char[] anyOf, int startIndex)
        {
            return (source.LastIndexOfAny(anyOf, startIndex));
        }

        [PhiFunctionComments("int LastIndexOfAny(string source, char[] anyOf, int startIndex, int count)", "PHIFunctionLibrary_PHIString_LastIndexOfAny3")]
        public static int LastIndexOfAny(string source, char[] anyOf, int startIndex, int count)
        {
            return (source.LastIndexOfAny(anyOf, startIndex, count));
        }

        /// <summary>
        /// Converts to Unicode normalization form C and returns a new string.
        /// </summary>
        [PhiFunctionComments("string Normalize(string source)", "PHIFunctionLibrary_PHIString_Normalize")]
        public static string Normalize(string source)
        {
            return (source.Normalize());
        }

        /// <summary>
        /// Pads with spaces on the left; a totalWidth not greater than the length returns the text
        /// unchanged, and a negative width throws ArgumentOutOfRangeException.
        /// </summary>
        [PhiFunctionComments("string PadLeft(string source, int totalWidth)", "PHIFunctionLibrary_PHIString_PadLeft1")]
        public static string PadLeft(string source, int totalWidth)
        {
            return (source.PadLeft(totalWidth));
        }

        /// <summary>
        /// PadLeft("7", 3, '0') returns "007".
        /// </summary>
        [PhiFunctionComments("string PadLeft(string source, int totalWidth, char paddingChar)", "PHIFunctionLibrary_PHIString_PadLeft2")]
        public static string PadLeft(string source, int totalWidth, char paddingChar)
        {
            return (source.PadLeft(totalWidth, paddingChar));
        }

        [PhiFunctionComments("string PadRight(string source, int totalWidth)", "PHIFunctionLibrary_PHIString_PadRight1")]
        public static string PadRight(string source, int totalWidth)
        {
            return (source.PadRight(totalWidth));
        }

        /// <summary>
        /// PadRight("ab", 4, '.') returns "ab..".
        /// </summary>
        [PhiFunctionComments("string PadRight(string source, int totalWidth, char paddingChar)", "PHIFunctionLibrary_PHIString_PadRight2")]
        public static string PadRight(string source, int totalWidth, char paddingChar)
        {
            return (source.PadRight(totalWidth, paddingChar));
        }

        /// <summary>
        /// Drops everything from startIndex to the end: Remove("abcdef", 2) returns "ab".
        /// </summary>
        [PhiFunctionComments("string Remove(string source, int startIndex)", "PHIFunctionLibrary_PHIString_Remove1")]
        public static string Remove(string source, int startIndex)
        {
            return (source.Remove(startIndex));
        }

        /// <summary>
        /// Remove("abcdef", 2, 3) drops "cde" and returns "abf".
        /// </summary>
        [PhiFunctionComments("string Remove(string source, int startIndex, int count)", "PHIFunctionLibrary_PHIString_Remove2")]
        public static string Remove(string source, int startIndex, int count)
        {
            return (source.Remove(startIndex, count));
        }

        /// <summary>
        /// Replaces every occurrence, so Replace("a-b-c", "-", "") returns "abc"; a null newValue
        /// also deletes matches, and an empty oldValue throws ArgumentException.
        /// </summary>
        [PhiFunctionComments("string Replace(string source, string oldValue, string newValue)", "PHIFunctionLibrary_PHIString_Replace1")]
        public static string Replace(string source, string oldValue, string newValue)
        {
            return (source.Replace(oldValue, newValue));
        }

        /// <summary>
        /// Replaces every occurrence of oldChar; the input is left unchanged.
        /// </summary>
        [PhiFunctionComments("string Replace(string source, char oldChar, char newChar)", "PHIFunctionLibrary_PHIString_Replace2")]
        public static string Replace(string source, char oldChar, char newChar)
        {
            return (source.Replace(oldChar, newChar));
        }

        /// <summary>
        /// Adjacent separators produce empty entries: Split("a,,b", { ',' }) gives { "a", "", "b"
        /// }; a null or empty separator array splits on whitespace.
        /// </summary>
        [PhiFunctionComments("string[] Split(string source, char[] separator)", "PHIFunctionLibrary_PHIString_Split1")]
        public static string[] Split(string source, char[] separator)
        {
            return (source.Split(separator));
        }

        /// <summary>
        /// Returns at most count parts with the remainder left in the last one: Split("a,b,c", {
        /// ',' }, 2) gives { "a", "b,c" }; a count of 0 gives an empty array and a negative count
        /// throws.
        /// </summary>
        [PhiFunctionComments("string[] Split(string source, char[] separator, int count)", "PHIFunctionLibrary_PHIString_Split2")]
        public static string[] Split(string source, char[] separator, int count)
        {
            return (source.Split(separator, count));
        }

        [PhiFunctionComments("bool StartsWith(string source, string value)", "PHIFunctionLibrary_PHIString_StartsWith")]
        public static bool StartsWith(string source, string value)
        {
            return (source.StartsWith(value));
        }

        /// <summary>
        /// Substring("hello", 1) returns "ello"; a startIndex equal to the length returns "".
        /// </summary>
        [PhiFunctionComments("string Substring(string source, int startIndex)", "PHIFunctionLibrary_PHIString_Substring1")]
        public static string Substring(string source, int startIndex)
        {
            return (source.Substring(startIndex));
        }

        /// <summary>
        /// Substring("hello", 1, 3) returns "ell"; a range past the end throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [PhiFunctionComments("string Substring(string source, int startIndex, int length)", "PHIFunctionLibrary_PHIString_Substring2")]
        public static string Substring(string source, int startIndex, int length)
        {
            return (source.Substring(startIndex, length));
        }

        /// <summary>
        /// Returns a new array each call, so changing it does not affect source.
        /// </summary>
        [PhiFunctionComments("char[] ToCharArray(string source)", "PHIFunctionLibrary_PHIString_ToCharArray1")]
        public static char[] ToCharArray(string source)
        {
            return (source.ToCharArray());
        }

        /// <summary>
        /// ToCharArray("hello", 1, 3) returns { 'e', 'l', 'l' }.
        /// </summary>
        [PhiFunctionComments("char[] ToCharArray(string source, int startIndex, int length)", "PHIFunctionLibrary_PHIString_ToCharArray2")]
        public static char[] ToCharArray(string source, int startIndex, int length)
        {
            return (source.ToCharArray(startIndex, length));
        }

        /// <summary>
        /// Uses invariant casing, so the result does not vary with the current culture, unlike
        /// ToLower.
        /// </summary>
        [PhiFunctionComments("string ToLowerInvariant(string source)", "PHIFunctionLibrary_PHIString_ToLowerInvariant")]
        public static string ToLowerInvariant(string source)
        {
            return (source.ToLowerInvariant());
        }

        /// <summary>
        /// Uses the current culture's casing rules, so results can differ between cultures, as with
        /// the Turkish dotted and dotless i.
        /// </summary>
        [PhiFunctionComments("string ToLower(string source)", "PHIFunctionLibrary_PHIString_ToLower")]
        public static string ToLower(string source)
        {
            return (source.ToLower());
        }

        [PhiFunctionComments("string ToUpperInvariant(string source)", "PHIFunctionLibrary_PHIString_ToUpperInvariant")]
        public static string ToUpperInvariant(string source)
        {
            return (source.ToUpperInvariant());
        }

        [PhiFunctionComments("string ToUpper(string source)", "PHIFunctionLibrary_PHIString_ToUpper")]
        public static string ToUpper(string source)
        {
            return (source.ToUpper());
        }

        /// <summary>
        /// Accepts any object, not only strings; a null source throws NullReferenceException.
        /// </summary>
        [PhiFunctionComments("string ToString(object source)", "PHIFunctionLibrary_PHIString_ToString")]
        public static string ToString(object source)
        {
            return (source.ToString());
        }

        [PhiFunctionComments("string Trim(string source)", "PHIFunctionLibrary_PHIString_Trim1")]
        public static string Trim(string source)
        {
            return (source.Trim());
        }

        /// <summary>
        /// Trim("--a--", { '-' }) returns "a"; a null or empty trimChars trims whitespace instead.
        /// </summary>
        [PhiFunctionComments("string Trim(string source, char[] trimChars)", "PHIFunctionLibrary_PHIString_Trim2")]
        public static string Trim(string source, char[] trimChars)
        {
            return (source.Trim(trimChars));
        }

        /// <summary>
        /// Removes the listed chars from the end only.
        /// </summary>
        [PhiFunctionComments("string TrimEnd(string source, char[] trimChars)", "PHIFunctionLibrary_PHIString_TrimEnd")]
        public static string TrimEnd(string source, char[] trimChars)
        {
            return (source.TrimEnd(trimChars));
        }

        /// <summary>
        /// Removes the listed chars from the start only.
        /// </summary>
        [PhiFunctionComments("string TrimStart(string source, char[] trimChars)", "PHIFunctionLibrary_PHIString_TrimStart")]
        public static string TrimStart(string source, char[] trimChars)
        {
            return (source.TrimStart(trimChars));
        }

        /// <summary>
        /// The parameter is string, which is sealed, so a non-null argument always yields
        /// typeof(string) and a null one throws; unlike the members above it carries no
        /// PhiFunctionComments attribute.
        /// </summary>
        public static Type GetType(string source)
        {
            return (source.GetType());
        }

        /// <summary>
        /// Returns TypeCode.String for any non-null source.
        /// </summary>
        public static TypeCode GetTypeCode(string source)
        {
            return (source.GetTypeCode());
        }
    }
}
