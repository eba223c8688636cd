using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers
{
    [Route("[controller]")]
    [ApiController]
    public class SVStringController : ControllerBase
    {
        [HttpPost("Compare1")]
        public int Compare1([FromBody] SVStringModel model)
        {
            var res = ZentaDex.Libs.SVString.Compare(model.StrA, model.StrB);
            return res;
        }

        [HttpPost("Compare2")]
        public int Compare2([FromBody] SVStringModel model)
        {
            var res = ZentaDex.Libs.SVString.Compare(model.StrA, model.StrB, model.IgnoreCase);
            return res;
        }

        [HttpPost("Compare3")]
        public int Compare3([FromBody] SVStringModel model)
        {
            var res = ZentaDex.Libs.SVString.Compare(model.StrA, model.IndexA, model.StrB, model.IndexB, model.Length);
            return res;
        }

        [HttpPost("Compare4")]
        public int Compare4([FromBody] SVStringModel model)
        {
            var res = ZentaDex.Libs.SVString.Compare(model.StrA, model.IndexA, model.StrB, model.IndexB, model.Length, model.IgnoreCase);
            return res;
        }

        [HttpPost("CompareOrdinal1")]
        public int CompareOrdinal1([FromBody] SVStringModel model)
        {
            var res = ZentaDex.Libs.SVString.CompareOrdinal(model.StrA, model.StrB);
            return res;
        }

        [HttpPost("CompareOrdinal2")]
        public int CompareOrdinal2([FromBody] SVStringModel model)
        {
            var res = ZentaDex.Libs.SVString.CompareOrdinal(model.StrA, model.IndexA, model.StrB, model.IndexB, model.Length);
            return res;
        }

        [HttpPost("Concat1")]
        public string Concat1([FromBody] ArgsModel model)
        {
            var arg0 = JsonHelper.GetValue(model.Arg0);

            if (arg0 is object[])
            {
                var arg01 = arg0 as object[];
                var res1 = ZentaDex.Libs.SVString.Concat(arg01!);
                return res1;
            }

            if (arg0 is IEnumerable<object>)
            {
                var arg01 = arg0 as IEnumerable<object>;
                var res1 = ZentaDex.Libs.SVString.Concat(arg01!);
                return res1;
            }

            var res2 = ZentaDex.Libs.SVString.Concat(arg0);
            return res2;
        }

        [HttpPost("Concat2")]
        public string Concat2([FromBody] ArgsModel model)
        {
            var arg0 = JsonHelper.GetValue(model.Arg0);
            var arg1 = JsonHelper.GetValue(model.Arg1);

            var res = ZentaDex.Libs.SVString.Concat(arg0, arg1);
            return res;
        }

        [HttpPost("Concat3")]
        public string Concat3([FromBody] ArgsModel model)
        {
            var arg0 = JsonHelper.GetValue(model.Arg0);
            var arg1 = JsonHelper.GetValue(model.Arg1);
            var arg2 = JsonHelper.GetValue(model.Arg2);

            var res = ZentaDex.Libs.SVString.Concat(arg0, arg1, arg2);
            return res;
        }

        [HttpPost("Concat4")]
        public string Concat4([FromBody] ArgsModel model)
        {
            var arg0 = JsonHelper.GetValue(model.Arg0);
            var arg1 = JsonHelper.GetValue(model.Arg1);
            var arg2 = JsonHelper.GetValue(model.Arg2);
            var arg3 = JsonHelper.GetValue(model.Arg3);

            var res = ZentaDex.Libs.SVString.Concat(arg0, arg1, arg2, arg3);
            return res;
        }

        [HttpPost("Copy")]
        public string Copy([FromBody] SVStringModel model)
        {
            var res = ZentaDex.Libs.SVString.Copy(model.StrA);
            return res;
        }

        [HttpPost("Equals")]
        public bool Equals([FromBody] SVStringModel model)
        {
            var res = ZentaDex.Libs.SVString.Equals(model.StrA, model.StrB);
            return res;
        }

        [HttpPost("Format1")]
        public string Format1([FromBody] ArgsModel model)
        {
            if (model.Arg0 != null)
            {
                var arg0 = JsonHelper.GetValue(model.Arg0);
                var res = ZentaDex.Libs.SVString.Format(model.Format, arg0);
                return res;
            }
            if (model.Args != null)
            {
                var args = new object[model.Args.Length];
                for (int i = 0; i < model.Args.Length; i++)
                {
                    args[i] = JsonHelper.GetValue(model.Args[i]);
                }
                var res = ZentaDex.Libs.SVString.Format(model.Format, args);
                return res;
            }

            return ZentaDex.Libs.SVString.Format(model.Format, "");
        }

        [HttpPost("Format2")]
        public string Format2([FromBody] ArgsModel model)
        {
            var arg0 = JsonHelper.GetValue(model.Arg0);
            var arg1 = JsonHelper.GetValue(model.Arg1);

            var res = ZentaDex.Libs.SVString.Format(model.Format, arg0, arg1);
            return res;
        }

        [HttpPost("Format3")]
        public string Format3([FromBody] ArgsModel model)
        {
            var arg0 = JsonHelper.GetValue(model.Arg0);
            var arg1 = JsonHelper.GetValue(model.Arg1);
            var arg2 = JsonHelper.GetValue(model.Arg2);

            var res = ZentaDex.Libs.SVString.Format(model.Format, arg0, arg1, arg2);
            return res;
        }

        [HttpPost("Intern")]
        public string Intern([FromBody] SVStringModel model)
        {
            var res = ZentaDex.Libs.SVString.Intern(model.StrA);
            return res;
        }

        [HttpPost("IsInterned")]
        public string IsInterned([FromBody] SVStringModel model)
        {
            var res = ZentaDex.Libs.SVString.IsInterned(model.StrA);
            return res;
        }

        [HttpPost("IsNullOrEmpty")]
        public bool IsNullOrEmpty([FromBody] SVStringModel model)
        {
            var res = ZentaDex.Libs.SVString.IsNullOrEmpty(model.StrA);
            return res;
        }

        [HttpPost("IsNullOrWhiteSpace")]
        public bool IsNullOrWhiteSpace([FromBody] SVStringModel model)
        {
            var res = ZentaDex.Libs.SVString.IsNullOrWhiteSpace(model.StrA);
            return res;
        }

        [HttpPost("Join1")]
        public string Join1([FromBody] JoinModel model)
        {
            var value = JsonHelper.GetValue(model.Values);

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
            var value = new string[model.Value.Length];
            for (int i = 0; i < model.Value.Length; i++)
            {
                value[i] = model.Value[i];
            }
            var res = ZentaDex.Libs.SVString.Join(model.Separator, value, model.StartIndex, model.Count);
            return res;
        }

        [HttpPost("Clone")]
        public object Clone([FromBody] SVStringModel model)
        {
            var res = ZentaDex.Libs.SVString.Clone(model.StrA);
            return res;
        }

        [HttpPost("Contains")]
        public bool Contains([FromBody] SVStringModel model)
        {
            var res = ZentaDex.Libs.SVString.Contains(model.StrA, model.StrB);
            return res;
        }

        [HttpPost("CopyTo")]
        public string CopyTo([FromBody] CopyToModel model)
        {
            var destination = new char[model.Destination.Length];
            for (int i = 0; i < model.Destination.Length; i++)
            {
                if (model.Destination[i] == null)
                {
                    destination[i] = ' ';
                }
                else
                {
                    destination[i] = model.Destination[i][0];
                }
            }

            char[] res = ZentaDex.Libs.SVString.CopyTo(model.Source, model.SourceIndex, destination, model.DestinationIndex, model.Count);
            return JsonHelper.ConvertToJsonString(res);
        }

        [HttpPost("EndsWith")]
        public bool EndsWith([FromBody] SVStringModel model)
        {
            var res = ZentaDex.Libs.SVString.EndsWith(model.StrA, model.StrB);
            return res;
        }

        [HttpPost("GetHashCode")]
        public int GetHashCode([FromBody] SVStringModel model)
        {
            var res = ZentaDex.Libs.SVString.GetHashCode(model.StrA);
            return res;
        }

        [HttpPost("IndexOf1")]
        public int IndexOf1([FromBody] IndexModel model)
        {
            var res = ZentaDex.Libs.SVString.IndexOf(model.Source, model.Value);
            return res;
        }

        [HttpPost("IndexOf2")]
        public int IndexOf2([FromBody] IndexModel model)
        {
            var res = ZentaDex.Libs.SVString.IndexOf(model.Source, model.Value, model.StartIndex);
            return res;
        }

        [HttpPost("IndexOf3")]
        public int IndexOf3([FromBody] IndexModel model)
        {
            var res = ZentaDex.Libs.SVString.IndexOf(model.Source, model.Value, model.StartIndex, model.Count);
            return res;
        }

        [HttpPost("IndexOfAny1")]
        public int IndexOfAny1([FromBody] IndexModel model)
        {
            var res = ZentaDex.Libs.SVString.IndexOfAny(model.Source, model.AnyOf);
            return res;
        }

        [HttpPost("IndexOfAny2")]
        public int IndexOfAny2([FromBody] IndexModel model)
        {
            var res = ZentaDex.Libs.SVString.IndexOfAny(model.Source, model.AnyOf, model.StartIndex);
            return res;
        }

        [HttpPost("IndexOfAny3")]
        public int IndexOfAny3([FromBody] IndexModel model)
        {
            var res = ZentaDex.Libs.SVString.IndexOfAny(model.Source, model.AnyOf, model.StartIndex, model.Count);
            return res;
        }

        [HttpPost("Insert")]
        public string InsertString([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.Insert(model.Source, model.StartIndex, model.Value);
            return res;
        }

        [HttpPost("IsNormalized")]
        public bool IsNormalized([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.IsNormalized(model.Source);
            return res;
        }

        [HttpPost("LastIndexOf1")]
        public int LastIndexOf1([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.LastIndexOf(model.Source, model.Value);
            return res;
        }

        [HttpPost("LastIndexOf2")]
        public int LastIndexOf2([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.LastIndexOf(model.Source, model.Value, model.StartIndex);
            return res;
        }

        [HttpPost("LastIndexOf3")]
        public int LastIndexOf3([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.LastIndexOf(model.Source, model.Value, model.StartIndex, model.Count);
            return res;
        }

        [HttpPost("LastIndexOfAny1")]
        public int LastIndexOfAny1([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.LastIndexOfAny(model.Source, model.AnyOf);
            return res;
        }

        [HttpPost("LastIndexOfAny2")]
        public int LastIndexOfAny2([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.LastIndexOfAny(model.Source, model.AnyOf, model.StartIndex);
            return res;
        }

        [HttpPost("LastIndexOfAny3")]
        public int LastIndexOfAny3([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.LastIndexOfAny(model.Source, model.AnyOf, model.StartIndex, model.Count);
            return res;
        }

        [HttpPost("Normalize")]
        public string Normalize([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.Normalize(model.Source);
            return res;
        }

        [HttpPost("PadLeft1")]
        public string PadLeft1([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.PadLeft(model.Source, model.TotalWidth);
            return res;
        }

        [HttpPost("PadLeft2")]
        public string PadLeft2([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.PadLeft(model.Source, model.TotalWidth, model.PaddingChar);
            return res;
        }

        [HttpPost("PadRight1")]
        public string PadRight1([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.PadRight(model.Source, model.TotalWidth);
            return res;
        }

        [HttpPost("PadRight2")]
        public string PadRight2([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.PadRight(model.Source, model.TotalWidth, model.PaddingChar);
            return res;
        }

        [HttpPost("Remove1")]
        public string Remove1([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.Remove(model.Source, model.StartIndex);
            return res;
        }

        [HttpPost("Remove2")]
        public string Remove2([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.Remove(model.Source, model.StartIndex, model.Count);
            return res;
        }

        [HttpPost("Replace")]
        public string Replace([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.Replace(model.Source, model.OldValue, model.NewValue);
            return res;
        }

        [HttpPost("Split1")]
        public string Split1([FromBody] SourceModel model)
        {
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
            var res = ZentaDex.Libs.SVString.StartsWith(model.Source, model.Value);
            return res;
        }

        [HttpPost("Substring1")]
        public string Substring1([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.Substring(model.Source, model.StartIndex);
            return res;
        }

        [HttpPost("Substring2")]
        public string Substring2([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.Substring(model.Source, model.StartIndex, model.Len);
            return res;
        }

        [HttpPost("ToCharArray1")]
        public string ToCharArray1([FromBody] SourceModel model)
        {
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
            var res = ZentaDex.Libs.SVString.ToLowerInvariant(model.Source);
            return res;
        }

        [HttpPost("ToLower")]
        public string ToLower([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.ToLower(model.Source);
            return res;
        }

        [HttpPost("ToUpperInvariant")]
        public string ToUpperInvariant([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.ToUpperInvariant(model.Source);
            return res;
        }

        [HttpPost("ToUpper")]
        public string ToUpper([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.ToUpper(model.Source);
            return res;
        }

        [HttpPost("ToString")]
        public string ToString([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.ToString(JsonHelper.GetValue(model.SourceObject));
            return res;
        }

        [HttpPost("Trim1")]
        public string Trim1([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.Trim(model.Source);
            return res;
        }

        [HttpPost("Trim2")]
        public string Trim2([FromBody] SourceModel model)
        {
            char[] chars = new char[model.TrimChars.Length];
            for (int i = 0; i < model.TrimChars.Length; i++)
            {
                chars[i] = model.TrimChars[i][0];
            }
            var res = ZentaDex.Libs.SVString.Trim(model.Source, chars);
            return res;
        }

        [HttpPost("TrimEnd")]
        public string TrimEnd([FromBody] SourceModel model)
        {
            char[] chars = new char[model.TrimChars.Length];
            for (int i = 0; i < model.TrimChars.Length; i++)
            {
                chars[i] = model.TrimChars[i][0];
            }
            var res = ZentaDex.Libs.SVString.TrimEnd(model.Source, chars);
            return res;
        }

        [HttpPost("TrimStart")]
        public string TrimStart([FromBody] SourceModel model)
        {
            char[] chars = new char[model.TrimChars.Length];
            for (int i = 0; i < model.TrimChars.Length; i++)
            {
                chars[i] = model.TrimChars[i][0];
            }
            var res = ZentaDex.Libs.SVString.TrimStart(model.Source, chars);
            return res;
        }

        [HttpPost("GetType")]
        public Type GetType([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.GetType(model.Source);
            return res;
        }

        [HttpPost("GetTypeCode")]
        public TypeCode GetTypeCode([FromBody] SourceModel model)
        {
            var res = ZentaDex.Libs.SVString.GetTypeCode(model.Source);
            return res;
        }
    }
}
