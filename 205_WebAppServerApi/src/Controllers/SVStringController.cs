/*
 * Exposes string operations as HTTP POST endpoints. Each action binds the JSON body to a model
 * type, takes the fields its chosen overload needs and hands them to the matching static method on
 * SVString. Most actions return that result directly. Concat, Format, Join1 and ToString first
 * pass loosely typed fields through JsonHelper.GetValue. CopyTo, Split and ToCharArray turn their
 * resulting array into a string with JsonHelper.ConvertToJsonString. The controller keeps no
 * fields, so actions share no state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers
{
    /// <summary>
    /// The [controller] token resolves to the class name without its Controller suffix, so every
    /// action is reached as POST /SVString/{name}. [ApiController] makes the framework bind complex
    /// parameters from the body and answer with a 400 when model validation fails, before the
    /// action runs.
    /// </summary>
    [Route("[controller]")]
    [ApiController]
    public class SVStringController : ControllerBase
    {
        /// <summary>
        /// The numeric suffixes give each overload its own route, because one URL cannot map to two
        /// actions. This one uses only StrA and StrB. Any other fields in the body are bound but
        /// ignored.
        /// </summary>
        [HttpPost("Compare1")]
        public int Compare1([FromBody] SVStringModel model)
        {
            return ZentaDex.Libs.SVString.Compare(model.StrA, model.StrB);
        }

        [HttpPost("Compare2")]
        public int Compare2([FromBody] SVStringModel model)
        {
            return ZentaDex.Libs.SVString.Compare(model.StrA, model.StrB, model.IgnoreCase);
        }

        /// <summary>
        /// Compares a window of each string, starting at IndexA and IndexB and spanning Length
        /// characters. Range checking on these values is left to SVString.
        /// </summary>
        [HttpPost("Compare3")]
        public int Compare3([FromBody] SVStringModel model)
        {
            return ZentaDex.Libs.SVString.Compare(model.StrA, model.IndexA, model.StrB, model.IndexB, model.Length);
        }

        [HttpPost("Compare4")]
        public int Compare4([FromBody] SVStringModel model)
        {
            return ZentaDex.Libs.SVString.Compare(model.StrA, model.IndexA, model.StrB, model.IndexB, model.Length, model.IgnoreCase);
        }

        /// <summary>
        /// Same split as Compare1 and Compare3, but it calls the CompareOrdinal overloads instead
        /// of Compare.
        /// </summary>
        [HttpPost("CompareOrdinal1")]
        public int CompareOrdinal1([FromBody] SVStringModel model)
        {
            return ZentaDex.Libs.SVString.CompareOrdinal(model.StrA, model.StrB);
        }

        [HttpPost("CompareOrdinal2")]
        public int CompareOrdinal2([FromBody] SVStringModel model)
        {
            return ZentaDex.Libs.SVString.CompareOrdinal(model.StrA, model.IndexA, model.StrB, model.IndexB, model.Length);
        }

        [HttpPost("Concat1")]
        public string Concat1([FromBody] ArgsModel model)
        {
            // GetValue turns the raw JSON field into a CLR value. The type tests below then pick
            // the Concat overload from that value's runtime type.
            var arg0 = JsonHelper.GetValue(model.Arg0);

            // The array test must come first. An object[] also implements IEnumerable<object>
            // through array covariance, so if the order were swapped, arrays would take the
            // enumerable overload instead of the params one.
            if (arg0 is object[])
            {
                var arg01 = arg0 as object[];
                // After a successful is-test, the as-cast cannot yield null, so the null-forgiving
                // operator only quiets the compiler warning.
                var res1 = ZentaDex.Libs.SVString.Concat(arg01!);
                return res1;
            }

            // Catches enumerables that are not object[], such as a list of objects. A string does
            // not match here: it is IEnumerable<char>, and covariance does not apply to a value
            // type like char.
            if (arg0 is IEnumerable<object>)
            {
                var arg01 = arg0 as IEnumerable<object>;
                var res1 = ZentaDex.Libs.SVString.Concat(arg01!);
                return res1;
            }

            // Anything that is neither an object array nor an enumerable of objects, including a
            // null result, goes to the single-object overload.
            var res2 = ZentaDex.Libs.SVString.Concat(arg0);
            return res2;
        }

        [HttpPost("Concat2")]
        public string Concat2([FromBody] ArgsModel model)
        {
            // Each argument is unwrapped on its own and goes to the fixed-arity overload. Nothing
            // is checked for null, so absent fields arrive as whatever GetValue returns for them.
            var arg0 = JsonHelper.GetValue(model.Arg0);
            var arg1 = JsonHelper.GetValue(model.Arg1);

            return ZentaDex.Libs.SVString.Concat(arg0, arg1);
        }

        [HttpPost("Concat3")]
        public string Concat3([FromBody] ArgsModel model)
        {
            var arg0 = JsonHelper.GetValue(model.Arg0);
            var arg1 = JsonHelper.GetValue(model.Arg1);
            var arg2 = JsonHelper.GetValue(model.Arg2);

            return ZentaDex.Libs.SVString.Concat(arg0, arg1, arg2);
        }

        [HttpPost("Concat4")]
        public string Concat4([FromBody] ArgsModel model)
        {
            var arg0 = JsonHelper.GetValue(model.Arg0);
            var arg1 = JsonHelper.GetValue(model.Arg1);
            var arg2 = JsonHelper.GetValue(model.Arg2);
            var arg3 = JsonHelper.GetValue(model.Arg3);

            return ZentaDex.Libs.SVString.Concat(arg0, arg1, arg2, arg3);
        }

        [HttpPost("Copy")]
        public string Copy([FromBody] SVStringModel model)
        {
            return ZentaDex.Libs.SVString.Copy(model.StrA);
        }

        /// <summary>
        /// This and the GetHashCode, ToString and GetType actions take a model parameter. That
        /// makes them overloads, not overrides of the object members with the same names, and their
        /// routes come only from the attributes.
        /// </summary>
        [HttpPost("Equals")]
        public bool Equals([FromBody] SVStringModel model)
        {
            return ZentaDex.Libs.SVString.Equals(model.StrA, model.StrB);
        }

        [HttpPost("Format1")]
        public string Format1([FromBody] ArgsModel model)
        {
            // The test is on the raw field, not the unwrapped value. When Arg0 is present it wins
            // and Args is ignored, even if both are sent.
            if (model.Arg0 != null)
            {
                var arg0 = JsonHelper.GetValue(model.Arg0);
                return ZentaDex.Libs.SVString.Format(model.Format, arg0);
            }
            if (model.Args != null)
            {
                // Builds a fresh object[] of the same length as Args, unwrapping each element in
                // order. The whole array then goes to Format as its argument list.
                var args = new object[model.Args.Length];
                for (int i = 0; i < model.Args.Length; i++)
                {
                    args[i] = JsonHelper.GetValue(model.Args[i]);
                }
                return ZentaDex.Libs.SVString.Format(model.Format, args);
            }

            // With neither Arg0 nor Args supplied, Format still gets one argument, an empty
            // string, so the format string is never passed alone.
            return ZentaDex.Libs.SVString.Format(model.Format, "");
        }

        [HttpPost("Format2")]
        public string Format2([FromBody] ArgsModel model)
        {
            // Same pattern as Format1's single-argument branch but with fixed arity. There is no
            // fallback here: missing fields are unwrapped and passed as they come.
            var arg0 = JsonHelper.GetValue(model.Arg0);
            var arg1 = JsonHelper.GetValue(model.Arg1);

            return ZentaDex.Libs.SVString.Format(model.Format, arg0, arg1);
        }

        [HttpPost("Format3")]
        public string Format3([FromBody] ArgsModel model)
        {
            var arg0 = JsonHelper.GetValue(model.Arg0);
            var arg1 = JsonHelper.GetValue(model.Arg1);
            var arg2 = JsonHelper.GetValue(model.Arg2);

            return ZentaDex.Libs.SVString.Format(model.Format, arg0, arg1, arg2);
        }

        [HttpPost("Intern")]
        public string Intern([FromBody] SVStringModel model)
        {
            return ZentaDex.Libs.SVString.Intern(model.StrA);
        }

        [HttpPost("IsInterned")]
        public string IsInterned([FromBody] SVStringModel model)
        {
            return ZentaDex.Libs.SVString.IsInterned(model.StrA);
        }

        [HttpPost("IsNullOrEmpty")]
        public bool IsNullOrEmpty([FromBody] SVStringModel model)
        {
            return ZentaDex.Libs.SVString.IsNullOrEmpty(model.StrA);
        }

        [HttpPost("IsNullOrWhiteSpace")]
        public bool IsNullOrWhiteSpace([FromBody] SVStringModel model)
        {
            return ZentaDex.Libs.SVString.IsNullOrWhiteSpace(model.StrA);
        }

        [HttpPost("Join1")]
        public string Join1([FromBody] JoinModel model)
        {
            // Values is unwrapped first. The branch below picks the Join overload from the
            // resulting runtime type.
            var value = JsonHelper.GetValue(model.Values);

            // object[] values also pass this test through array covariance, so arrays take the
            // enumerable overload along with lists.
            if (value is IEnumerable<object>)
            {
                var res1 = ZentaDex.Libs.SVString.Join(model.Separator, (IEnumerable<object>)value);
                return res1;
            }
            else
            {
                var res2 = ZentaDex.Libs.SVString.Join(model.Separator, (object[])value!);
                return res2;
            }
        }

        [HttpPost("Join2")]
        public string Join2([FromBody] JoinModel model)
        {
            // Copies Value element by element into a new string[] of the same length. StartIndex
            // and Count are then passed with it, and their bounds are left to SVString.
            var value = new string[model.Value.Length];
            for (int i = 0; i < model.Value.Length; i++)
            {
                value[i] = model.Value[i];
            }
            return ZentaDex.Libs.SVString.Join(model.Separator, value, model.StartIndex, model.Count);
        }

        [HttpPost("Clone")]
        public object Clone([FromBody] SVStringModel model)
        {
            return ZentaDex.Libs.SVString.Clone(model.StrA);
        }

        [HttpPost("Contains")]
        public bool Contains([FromBody] SVStringModel model)
        {
            return ZentaDex.Libs.SVString.Contains(model.StrA, model.StrB);
        }

        [HttpPost("CopyTo")]
        public string CopyTo([FromBody] CopyToModel model)
        {
            // Builds the destination buffer from one-character strings, one entry per slot.
            // Example: Destination [null, "xy", "z"] becomes [' ', 'x', 'z']. A null entry becomes
            // a space, and only the first character of any other entry is kept.
            var destination = new char[model.Destination.Length];
            for (int i = 0; i < model.Destination.Length; i++)
            {
                if (model.Destination[i] == null)
                {
                    destination[i] = ' ';
                }
                else
                {
                    // Reads index 0, so every non-null entry must contain at least one character.
                    destination[i] = model.Destination[i][0];
                }
            }

            // SVString.CopyTo returns a char array, which is serialized to a JSON string rather
            // than returned as an array.
            char[] res = ZentaDex.Libs.SVString.CopyTo(model.Source, model.SourceIndex, destination, model.DestinationIndex, model.Count);
            return JsonHelper.ConvertToJsonString(res);
        }

        [HttpPost("EndsWith")]
        public bool EndsWith([FromBody] SVStringModel model)
        {
            return ZentaDex.Libs.SVString.EndsWith(model.StrA, model.StrB);
        }

        [HttpPost("GetHashCode")]
        public int GetHashCode([FromBody] SVStringModel model)
        {
            return ZentaDex.Libs.SVString.GetHashCode(model.StrA);
        }

        [HttpPost("IndexOf1")]
        public int IndexOf1([FromBody] IndexModel model)
        {
            // The IndexOf and IndexOfAny actions bind IndexModel, while the LastIndexOf family
            // further down binds SourceModel. Changing the field names in one model does not
            // affect the other group.
            return ZentaDex.Libs.SVString.IndexOf(model.Source, model.Value);
        }

        [HttpPost("IndexOf2")]
        public int IndexOf2([FromBody] IndexModel model)
        {
            return ZentaDex.Libs.SVString.IndexOf(model.Source, model.Value, model.StartIndex);
        }

        [HttpPost("IndexOf3")]
        public int IndexOf3([FromBody] IndexModel model)
        {
            return ZentaDex.Libs.SVString.IndexOf(model.Source, model.Value, model.StartIndex, model.Count);
        }

        [HttpPost("IndexOfAny1")]
        public int IndexOfAny1([FromBody] IndexModel model)
        {
            // AnyOf is passed straight through without the per-entry conversion used by the Trim
            // actions.
            return ZentaDex.Libs.SVString.IndexOfAny(model.Source, model.AnyOf);
        }

        [HttpPost("IndexOfAny2")]
        public int IndexOfAny2([FromBody] IndexModel model)
        {
            return ZentaDex.Libs.SVString.IndexOfAny(model.Source, model.AnyOf, model.StartIndex);
        }

        [HttpPost("IndexOfAny3")]
        public int IndexOfAny3([FromBody] IndexModel model)
        {
            return ZentaDex.Libs.SVString.IndexOfAny(model.Source, model.AnyOf, model.StartIndex, model.Count);
        }

        /// <summary>
        /// The route comes from the attribute, so the URL stays /SVString/Insert even though the
        /// method is named InsertString.
        /// </summary>
        [HttpPost("Insert")]
        public string InsertString([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.Insert(model.Source, model.StartIndex, model.Value);
        }

        [HttpPost("IsNormalized")]
        public bool IsNormalized([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.IsNormalized(model.Source);
        }

        /// <summary>
        /// Same shape as the IndexOf family, but it reads Source, Value, StartIndex and Count from
        /// SourceModel.
        /// </summary>
        [HttpPost("LastIndexOf1")]
        public int LastIndexOf1([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.LastIndexOf(model.Source, model.Value);
        }

        [HttpPost("LastIndexOf2")]
        public int LastIndexOf2([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.LastIndexOf(model.Source, model.Value, model.StartIndex);
        }

        [HttpPost("LastIndexOf3")]
        public int LastIndexOf3([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.LastIndexOf(model.Source, model.Value, model.StartIndex, model.Count);
        }

        [HttpPost("LastIndexOfAny1")]
        public int LastIndexOfAny1([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.LastIndexOfAny(model.Source, model.AnyOf);
        }

        [HttpPost("LastIndexOfAny2")]
        public int LastIndexOfAny2([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.LastIndexOfAny(model.Source, model.AnyOf, model.StartIndex);
        }

        [HttpPost("LastIndexOfAny3")]
        public int LastIndexOfAny3([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.LastIndexOfAny(model.Source, model.AnyOf, model.StartIndex, model.Count);
        }

        [HttpPost("Normalize")]
        public string Normalize([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.Normalize(model.Source);
        }

        /// <summary>
        /// PadLeft and PadRight each come in two forms. The second adds PaddingChar, and the first
        /// leaves the pad character to SVString.
        /// </summary>
        [HttpPost("PadLeft1")]
        public string PadLeft1([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.PadLeft(model.Source, model.TotalWidth);
        }

        [HttpPost("PadLeft2")]
        public string PadLeft2([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.PadLeft(model.Source, model.TotalWidth, model.PaddingChar);
        }

        [HttpPost("PadRight1")]
        public string PadRight1([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.PadRight(model.Source, model.TotalWidth);
        }

        [HttpPost("PadRight2")]
        public string PadRight2([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.PadRight(model.Source, model.TotalWidth, model.PaddingChar);
        }

        /// <summary>
        /// Remove1 passes only StartIndex, and Remove2 adds Count. Both take their values from
        /// SourceModel.
        /// </summary>
        [HttpPost("Remove1")]
        public string Remove1([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.Remove(model.Source, model.StartIndex);
        }

        [HttpPost("Remove2")]
        public string Remove2([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.Remove(model.Source, model.StartIndex, model.Count);
        }

        [HttpPost("Replace")]
        public string Replace([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.Replace(model.Source, model.OldValue, model.NewValue);
        }

        [HttpPost("Split1")]
        public string Split1([FromBody] SourceModel model)
        {
            // The split parts are returned as a single JSON string, produced by
            // ConvertToJsonString, rather than as a serialized array.
            string[] res = ZentaDex.Libs.SVString.Split(model.Source, model.Separator);
            return JsonHelper.ConvertToJsonString(res);
        }

        [HttpPost("Split2")]
        public string Split2([FromBody] SourceModel model)
        {
            string[] res = ZentaDex.Libs.SVString.Split(model.Source, model.Separator, model.Count);
            return JsonHelper.ConvertToJsonString(res);
        }

        [HttpPost("StartsWith")]
        public bool StartsWith([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.StartsWith(model.Source, model.Value);
        }

        [HttpPost("Substring1")]
        public string Substring1([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.Substring(model.Source, model.StartIndex);
        }

        [HttpPost("Substring2")]
        public string Substring2([FromBody] SourceModel model)
        {
            // Uses the Len field for the length, not Count, so callers must send Len for this and
            // ToCharArray2.
            return ZentaDex.Libs.SVString.Substring(model.Source, model.StartIndex, model.Len);
        }

        [HttpPost("ToCharArray1")]
        public string ToCharArray1([FromBody] SourceModel model)
        {
            // Same conversion as Split: the character array leaves as a JSON string.
            char[] res = ZentaDex.Libs.SVString.ToCharArray(model.Source);
            return JsonHelper.ConvertToJsonString(res);
        }

        [HttpPost("ToCharArray2")]
        public string ToCharArray2([FromBody] SourceModel model)
        {
            char[] res = ZentaDex.Libs.SVString.ToCharArray(model.Source, model.StartIndex, model.Len);
            return JsonHelper.ConvertToJsonString(res);
        }

        [HttpPost("ToLowerInvariant")]
        public string ToLowerInvariant([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.ToLowerInvariant(model.Source);
        }

        [HttpPost("ToLower")]
        public string ToLower([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.ToLower(model.Source);
        }

        [HttpPost("ToUpperInvariant")]
        public string ToUpperInvariant([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.ToUpperInvariant(model.Source);
        }

        [HttpPost("ToUpper")]
        public string ToUpper([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.ToUpper(model.Source);
        }

        [HttpPost("ToString")]
        public string ToString([FromBody] SourceModel model)
        {
            // Reads SourceObject rather than Source and unwraps it with GetValue, so any JSON
            // value can be turned into a string, not only a string field.
            return ZentaDex.Libs.SVString.ToString(JsonHelper.GetValue(model.SourceObject));
        }

        [HttpPost("Trim1")]
        public string Trim1([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.Trim(model.Source);
        }

        [HttpPost("Trim2")]
        public string Trim2([FromBody] SourceModel model)
        {
            // Each TrimChars entry contributes its first character, so ["x", "yz"] trims the set
            // {'x', 'y'}. Unlike CopyTo there is no null handling, so every entry must be non-null
            // and non-empty.
            char[] chars = new char[model.TrimChars.Length];
            for (int i = 0; i < model.TrimChars.Length; i++)
            {
                chars[i] = model.TrimChars[i][0];
            }
            return ZentaDex.Libs.SVString.Trim(model.Source, chars);
        }

        [HttpPost("TrimEnd")]
        public string TrimEnd([FromBody] SourceModel model)
        {
            // Same character extraction as Trim2, here applied only to the end of Source.
            char[] chars = new char[model.TrimChars.Length];
            for (int i = 0; i < model.TrimChars.Length; i++)
            {
                chars[i] = model.TrimChars[i][0];
            }
            return ZentaDex.Libs.SVString.TrimEnd(model.Source, chars);
        }

        [HttpPost("TrimStart")]
        public string TrimStart([FromBody] SourceModel model)
        {
            // Same character extraction as Trim2, here applied only to the start of Source.
            char[] chars = new char[model.TrimChars.Length];
            for (int i = 0; i < model.TrimChars.Length; i++)
            {
                chars[i] = model.TrimChars[i][0];
            }
            return ZentaDex.Libs.SVString.TrimStart(model.Source, chars);
        }

        /// <summary>
        /// Returns the Type object from SVString, and the framework's output formatter serializes
        /// it as the response body.
        /// </summary>
        [HttpPost("GetType")]
        public Type GetType([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.GetType(model.Source);
        }

        /// <summary>
        /// Returns the TypeCode enum value from SVString. How it appears in the response depends on
        /// the app's JSON serializer settings.
        /// </summary>
        [HttpPost("GetTypeCode")]
        public TypeCode GetTypeCode([FromBody] SourceModel model)
        {
            return ZentaDex.Libs.SVString.GetTypeCode(model.Source);
        }
    }
}
