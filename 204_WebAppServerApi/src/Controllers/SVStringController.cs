/*
 * Exposes SVString string operations over HTTP, with each action a POST that binds a JSON body to
 * a model, hands its fields to the matching SVString call and returns the result. Actions with
 * plain string and number fields forward them unchanged. Actions with loosely typed arguments
 * first pass each field through JsonHelper.GetValue, and the runtime type of the decoded value
 * picks the overload. Character lists arrive as arrays of strings and are reduced to one char per
 * entry, and array results go back to the caller as JSON text from JsonHelper.ConvertToJsonString.
 * The controller has no fields, so no state carries between requests.
 */
using System;
using ServiceCommonTypes;
using Microsoft.AspNetCore.Mvc;
using PHIFunctionLibrary.Contracts;
using System.Collections.Generic;
using System.Linq;
using ZentaDex.Libs;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers;

/// <summary>
/// The [controller] token resolves to SVString, so each action is reached at SVString/ plus the
/// name in its HttpPost attribute. ApiController answers with a 400 when the body cannot be bound.
/// </summary>
[Route("[controller]")]
[ApiController]
public class SVStringController : ControllerBase
{
    /// <summary>
    /// Compare1 to Compare4 differ only in which model fields they forward, so fields an action
    /// does not read, such as IgnoreCase here, are ignored even when sent.
    /// </summary>
    [HttpPost("Compare1")]
    public int Compare1([FromBody] SVStringModel model)
    {
        return SVString.Compare(model.StrA, model.StrB);
    }

    [HttpPost("Compare2")]
    public int Compare2([FromBody] SVStringModel model)
    {
        return SVString.Compare(model.StrA, model.StrB, model.IgnoreCase);
    }

    /// <summary>
    /// IndexA, IndexB and Length are forwarded as given, with no range check in this action.
    /// </summary>
    [HttpPost("Compare3")]
    public int Compare3([FromBody] SVStringModel model)
    {
        return SVString.Compare(model.StrA, model.IndexA, model.StrB, model.IndexB, model.Length);
    }

    [HttpPost("Compare4")]
    public int Compare4([FromBody] SVStringModel model)
    {
        return SVString.Compare(
            model.StrA,
            model.IndexA,
            model.StrB,
            model.IndexB,
            model.Length,
            model.IgnoreCase);
    }

    /// <summary>
    /// CompareOrdinal1 and CompareOrdinal2 do not forward IgnoreCase.
    /// </summary>
    [HttpPost("CompareOrdinal1")]
    public int CompareOrdinal1([FromBody] SVStringModel model)
    {
        return SVString.CompareOrdinal(model.StrA, model.StrB);
    }

    [HttpPost("CompareOrdinal2")]
    public int CompareOrdinal2([FromBody] SVStringModel model)
    {
        return SVString.CompareOrdinal(model.StrA, model.IndexA, model.StrB, model.IndexB, model.Length);
    }
    
    [HttpPost("Concat1")]
    public string Concat1([FromBody] ArgsModel model)
    {
        // The runtime type of the value GetValue decodes from Arg0 decides which Concat overload
        // runs below.
        object anyObj = JsonHelper.GetValue(model.Arg0);
        // The array test must come first because an object[] also satisfies IEnumerable<object>,
        // so with the tests swapped, arrays would go to the enumerable overload.
        if (anyObj is object[] typedArray)
        {
            return SVString.Concat(typedArray);
        }
        if (anyObj is IEnumerable<object> typedEnumerable)
        {
            return SVString.Concat(typedEnumerable);
        }
        // Anything else, a null or a scalar included, goes to Concat as a single object.
        return SVString.Concat(anyObj);
    }

    [HttpPost("Concat2")]
    public string Concat2([FromBody] ArgsModel model)
    {
        // Each argument is decoded on its own, so arguments of different JSON kinds can be mixed.
        // Concat3 and Concat4 repeat this with more slots.
        var obj0 = JsonHelper.GetValue(model.Arg0);
        var obj1 = JsonHelper.GetValue(model.Arg1);

        return SVString.Concat(obj0, obj1);
    }
    
    [HttpPost("Concat3")]
    public string Concat3([FromBody] ArgsModel model)
    {
        var obj0 = JsonHelper.GetValue(model.Arg0);
        var obj1 = JsonHelper.GetValue(model.Arg1);
        var obj2 = JsonHelper.GetValue(model.Arg2);

        return SVString.Concat(obj0, obj1, obj2);
    }

    [HttpPost("Concat4")]
    public string Concat4([FromBody] ArgsModel model)
    {
        var obj0 = JsonHelper.GetValue(model.Arg0);
        var obj1 = JsonHelper.GetValue(model.Arg1);
        var obj2 = JsonHelper.GetValue(model.Arg2);
        var obj3 = JsonHelper.GetValue(model.Arg3);

        return SVString.Concat(obj0, obj1, obj2, obj3);
    }
    
    
    [HttpPost("Copy")]
    public string Copy([FromBody] SVStringModel model)
    {
        return SVString.Copy(model.StrA);
    }

    /// <summary>
    /// Because it takes a model, this is an overload beside the inherited object.Equals, not an
    /// override, and the route comes from the attribute.
    /// </summary>
    [HttpPost("Equals")]
    public bool Equals([FromBody] SVStringModel model)
    {
        return SVString.Equals(model.StrA, model.StrB);
    }

    [HttpPost("Format1")]
    public string Format1([FromBody] ArgsModel model)
    {
        // Three cases. When Arg0 and Args are both null, Format gets an empty string as its only
        // argument. When Arg0 is null and Args is present, every Args entry is decoded and the
        // array becomes the argument list. When Arg0 is present it alone is used and Args is
        // ignored.
        if (model.Arg0 is null)
        {
            if (model.Args is null)
            {
                return SVString.Format(model.Format, "");
            }
            else
            {
                // Example: Args holding two JSON values yields a two-element object array, decoded
                // in order, so argument positions follow Args order.
                var argsParsed = new object[model.Args!.Length];
                for (int i = 0; i < model.Args!.Length; i++)
                {
                    argsParsed[i] = JsonHelper.GetValue(model.Args[i]);
                }
                return SVString.Format(model.Format, argsParsed);
            }
        }

        var o0 = JsonHelper.GetValue(model.Arg0);
        return  SVString.Format(model.Format, o0);
    }
    
    [HttpPost("Format2")]
    public string Format2([FromBody] ArgsModel model)
    {
        // Format2 reads only Arg0 and Arg1, and Format3 adds Arg2. Any Args array sent to them is
        // ignored.
        var o0 = JsonHelper.GetValue(model.Arg0);
        var o1 = JsonHelper.GetValue(model.Arg1);

        return  SVString.Format(model.Format, o0, o1);
    }

    [HttpPost("Format3")]
    public string Format3([FromBody] ArgsModel model)
    {
        var o0 = JsonHelper.GetValue(model.Arg0);
        var o1 = JsonHelper.GetValue(model.Arg1);
        var o2 = JsonHelper.GetValue(model.Arg2);

        return  SVString.Format(model.Format, o0, o1, o2);
    }
    
    [HttpPost("Intern")]
    public string Intern([FromBody] SVStringModel model)
    {
        return SVString.Intern(model.StrA);
    }

    [HttpPost("IsInterned")]
    public string IsInterned([FromBody] SVStringModel model)
    {
        return SVString.IsInterned(model.StrA);
    }
    [HttpPost("IsNullOrEmpty")]
    public bool IsNullOrEmpty([FromBody] SVStringModel model)
    {
        return SVString.IsNullOrEmpty(model.StrA);
    }
    
    [HttpPost("IsNullOrWhiteSpace")]
    public bool IsNullOrWhiteSpace([FromBody] SVStringModel model)
    {
        return SVString.IsNullOrWhiteSpace(model.StrA);
    }
    
    [HttpPost("Join1")]
    public string Join1([FromBody] JoinModel model)
    {
        // An object[] also passes the IEnumerable<object> test, so arrays take the first branch,
        // and the cast below is reached only by values that fail it. A non-null value of another
        // type makes that cast throw InvalidCastException.
        var anyObj = JsonHelper.GetValue(model.Values);

        if (anyObj is IEnumerable<object> typedEnumerable)
        {
            return SVString.Join(model.Separator,typedEnumerable);
        }
        return SVString.Join(model.Separator, (object[])anyObj);
    }

    [HttpPost("Join2")]
    public string Join2([FromBody] JoinModel model)
    {
        // Copies Value element by element into a new array of the same length, so Join receives an
        // array separate from the model's. StartIndex and Count are forwarded unchecked.
        var value = new string[model.Value.Length];
        for (int i = 0; i < model.Value.Length; i++)
        {
            value[i] = model.Value[i];
        }
        
        return SVString.Join(model.Separator, value, model.StartIndex, model.Count);
    }
    
    /// <summary>
    /// The return type is object, so the response is built from whatever runtime type
    /// SVString.Clone returns.
    /// </summary>
    [HttpPost("Clone")]
    public object Clone([FromBody] SVStringModel model)
    {
        return SVString.Clone(model.StrA);
    }

    [HttpPost("Contains")]
    public bool Contains([FromBody] SVStringModel model)
    {
        return SVString.Contains(model.StrA,model.StrB);
    }
    
    [HttpPost("CopyTo")]
    public string CopyTo([FromBody] CopyToModel model)
    {
        // Each Destination entry is a string standing for one char. A non-null entry gives its
        // first character and a null entry becomes a space, so ["xy", null, "z"] gives {'x', ' ',
        // 'z'}. An empty string entry throws IndexOutOfRangeException at [0].
        var destination = new char[model.Destination.Length];
        for (int i = 0; i < model.Destination.Length; i++)
        {
            if (model.Destination[i] is not null)
            {
                destination[i] = model.Destination[i][0];
            }
            else
            {
                destination[i] = ' ';
            }
        }
        var response = SVString.CopyTo(model.Source, model.SourceIndex, destination, model.DestinationIndex,
            model.Count);
        // The CopyTo result is turned into JSON text before it is returned, as in the Split and
        // ToCharArray actions.
        return JsonHelper.ConvertToJsonString(response);
    }
    
    [HttpPost("EndsWith")]
    public bool EndsWith([FromBody] SVStringModel model)
    {
        return SVString.EndsWith(model.StrA, model.StrB);
    }

    /// <summary>
    /// Because it takes a model, this is an overload, and the inherited parameterless GetHashCode
    /// still applies to the controller instance.
    /// </summary>
    [HttpPost("GetHashCode")]
    public int GetHashCode([FromBody] SVStringModel model)
    {
        return SVString.GetHashCode(model.StrA);
    }

    /// <summary>
    /// IndexOf1 to IndexOf3 add StartIndex and then Count. The IndexOfAny actions follow the same
    /// pattern with AnyOf, which is forwarded without conversion.
    /// </summary>
    [HttpPost("IndexOf1")]
    public int IndexOf1([FromBody] IndexModel model)
    {
        return SVString.IndexOf(model.Source, model.Value);
    }

    [HttpPost("IndexOf2")]
    public int IndexOf2([FromBody] IndexModel model)
    {
        return SVString.IndexOf(model.Source, model.Value, model.StartIndex);
    }
    
    [HttpPost("IndexOf3")]
    public int IndexOf3([FromBody] IndexModel model)
    {
        return SVString.IndexOf(model.Source, model.Value, model.StartIndex, model.Count);
    }
    
    [HttpPost("IndexOfAny1")]
    public int IndexOfAny1([FromBody] IndexModel model)
    {
        return SVString.IndexOfAny(model.Source,model.AnyOf);
    }

    [HttpPost("IndexOfAny2")]
    public int IndexOfAny2([FromBody] IndexModel model)
    {
        return SVString.IndexOfAny(model.Source, model.AnyOf, model.StartIndex);
    }

    [HttpPost("IndexOfAny3")]
    public int IndexOfAny3([FromBody] IndexModel model)
    {
        return SVString.IndexOfAny(model.Source, model.AnyOf, model.StartIndex, model.Count);
    }
    
    /// <summary>
    /// The method is named InsertString, but the attribute fixes the route at Insert.
    /// </summary>
    [HttpPost("Insert")]
    public string InsertString([FromBody] SourceModel model)
    {
        return SVString.Insert(model.Source, model.StartIndex, model.Value);
    }
    
    [HttpPost("IsNormalized")]
    public bool IsNormalized([FromBody] SourceModel model)
    {
        return SVString.IsNormalized(model.Source);
    }

    /// <summary>
    /// The LastIndexOf and LastIndexOfAny actions bind SourceModel, while IndexOf and IndexOfAny
    /// bind IndexModel. StartIndex and Count are forwarded unchecked.
    /// </summary>
    [HttpPost("LastIndexOf1")]
    public int LastIndexOf1([FromBody] SourceModel model)
    {
        return SVString.LastIndexOf(model.Source, model.Value);
    }

    [HttpPost("LastIndexOf2")]
    public int LastIndexOf2([FromBody] SourceModel model)
    {
        return SVString.LastIndexOf(model.Source, model.Value, model.StartIndex);
    }

    [HttpPost("LastIndexOf3")]
    public int LastIndexOf3([FromBody] SourceModel model)
    {
        return SVString.LastIndexOf(model.Source, model.Value, model.StartIndex, model.Count);
    }

    [HttpPost("LastIndexOfAny1")]
    public int LastIndexOfAny1([FromBody] SourceModel model)
    {
        return SVString.LastIndexOfAny(model.Source, model.AnyOf);
    }
    
    [HttpPost("LastIndexOfAny2")]
    public int LastIndexOfAny2([FromBody] SourceModel model)
    {
        return SVString.LastIndexOfAny(model.Source, model.AnyOf, model.StartIndex);
    }

    [HttpPost("LastIndexOfAny3")]   
    public int LastIndexOfAny3([FromBody] SourceModel model)
    {
        return SVString.LastIndexOfAny(model.Source,model.AnyOf, model.StartIndex, model.Count);
    }
    
    [HttpPost("Normalize")]
    public string Normalize([FromBody] SourceModel model)
    {
        return SVString.Normalize(model.Source);
    }
    
    /// <summary>
    /// PaddingChar is read only by PadLeft2 and PadRight2, and the one-argument forms ignore it
    /// even when sent.
    /// </summary>
    [HttpPost("PadLeft1")]
    public string PadLeft1([FromBody] SourceModel model)
    {
        return SVString.PadLeft(model.Source, model.TotalWidth);
    }
    [HttpPost("PadLeft2")]
    public string PadLeft2([FromBody] SourceModel model)
    {
        return SVString.PadLeft(model.Source, model.TotalWidth, model.PaddingChar);
    }
    
    [HttpPost("PadRight1")]
    public string PadRight1([FromBody] SourceModel model)
    {
        return SVString.PadRight(model.Source, model.TotalWidth);
    }
    
    [HttpPost("PadRight2")]
    public string PadRight2([FromBody] SourceModel model)
    {
        return SVString.PadRight(model.Source, model.TotalWidth, model.PaddingChar);
    }
    
    [HttpPost("Remove1")]
    public string Remove1([FromBody] SourceModel model)
    {
        return SVString.Remove(model.Source, model.StartIndex);
    }   
    
    /// <summary>
    /// Remove2 adds Count, while Remove1 passes only StartIndex.
    /// </summary>
    [HttpPost("Remove2")]
    public string Remove2([FromBody] SourceModel model)
    {
        return SVString.Remove(model.Source, model.StartIndex, model.Count);
    }

    [HttpPost("Replace")]
    public string Replace([FromBody] SourceModel model)
    {
        return SVString.Replace(model.Source, model.OldValue, model.NewValue);
    }   
    
    /// <summary>
    /// Separator is forwarded as the model holds it, and the resulting array is returned as JSON
    /// text.
    /// </summary>
    [HttpPost("Split1")]
    public string Split1([FromBody] SourceModel model)
    {
        var response = SVString.Split(model.Source, model.Separator);
        return JsonHelper.ConvertToJsonString(response);
    }
    
    [HttpPost("Split2")]
    public string Split2([FromBody] SourceModel model)
    {
        // Split2 also forwards Count, from the same field the range actions use.
        var response = SVString.Split(model.Source, model.Separator, model.Count);
        return JsonHelper.ConvertToJsonString(response);
    }

    [HttpPost("StartsWith")]
    public bool StartsWith([FromBody] SourceModel model)
    {
        return SVString.StartsWith(model.Source, model.Value);
    }
    
    [HttpPost("Substring1")]
    public string Substring1([FromBody] SourceModel model)
    {
        return SVString.Substring(model.Source, model.StartIndex);
    }

    /// <summary>
    /// Substring2 and ToCharArray2 take their length from Len, not Count.
    /// </summary>
    [HttpPost("Substring2")]
    public string Substring2([FromBody] SourceModel model)
    {
        return SVString.Substring(model.Source, model.StartIndex, model.Len);
    }

    [HttpPost("ToCharArray1")]
    public string ToCharArray1([FromBody] SourceModel model)
    {
        // The char array result is turned into JSON text before it is returned.
        return JsonHelper.ConvertToJsonString(SVString.ToCharArray(model.Source));
    }
    
    [HttpPost("ToCharArray2")]
    public string ToCharArray2([FromBody] SourceModel model)
    {
        return JsonHelper.ConvertToJsonString(SVString.ToCharArray(model.Source,model.StartIndex,model.Len));
    }

    [HttpPost("ToLowerInvariant")]
    public string ToLowerInvariant([FromBody] SourceModel model)
    {
        return SVString.ToLowerInvariant(model.Source);
    }
    
    [HttpPost("ToLower")]
    public string ToLower([FromBody] SourceModel model)
    {
        return SVString.ToLower(model.Source);
    }

    [HttpPost("ToUpperInvariant")]
    public string ToUpperInvariant([FromBody] SourceModel model)
    {
        return SVString.ToUpperInvariant(model.Source);
    }
    
    [HttpPost("ToUpper")]
    public string ToUpper([FromBody] SourceModel model)
    {
        return SVString.ToUpper(model.Source);
    }

    /// <summary>
    /// This overload sits beside the inherited parameterless ToString. SourceObject is decoded by
    /// GetValue first, so any JSON kind can be sent.
    /// </summary>
    [HttpPost("ToString")]
    public string ToString([FromBody] SourceModel model)
    {
        object o = JsonHelper.GetValue(model.SourceObject);
        return SVString.ToString(o);
    }

    [HttpPost("Trim1")]
    public string Trim1([FromBody] SourceModel model)
    {
        return SVString.Trim(model.Source);
    }
    
    [HttpPost("Trim2")]
    public string Trim2([FromBody] SourceModel model)
    {
        // Each TrimChars entry must be a non-null, non-empty string, and only its first character
        // is kept, so ["ab", "c"] becomes {'a', 'c'} and b is not trimmed. A null entry throws
        // NullReferenceException and an empty one throws IndexOutOfRangeException.
        var tempChar = new char[model.TrimChars.Length];
        for (int i = 0; i < model.TrimChars.Length; i++)
        {
            tempChar[i] = model.TrimChars[i][0];
        }
        return SVString.Trim(model.Source, tempChar);
    }

    [HttpPost("TrimEnd")]
    public string TrimEnd([FromBody] SourceModel model)
    {
        // TrimEnd applies the same one-char-per-entry conversion as Trim2, with the same rules for
        // null and empty entries.
        var tempChar = new char[model.TrimChars.Length];
        for (int i = 0; i < model.TrimChars.Length; i++)
        {
            tempChar[i] = model.TrimChars[i][0];
        }
        return SVString.TrimEnd(model.Source, tempChar);
    }

    [HttpPost("TrimStart")]
    public string TrimStart([FromBody] SourceModel model)
    {
        // TrimStart applies the same one-char-per-entry conversion as Trim2 and TrimEnd.
        var tempChar = new char[model.TrimChars.Length];
        for (int i = 0; i < model.TrimChars.Length; i++)
        {
            tempChar[i] = model.TrimChars[i][0];
        }
        return SVString.TrimStart(model.Source, tempChar);
    }

    /// <summary>
    /// The parameter list differs from object.GetType, so this adds an overload and leaves the
    /// parameterless GetType in place for the controller.
    /// </summary>
    [HttpPost("GetType")]
    public Type GetType([FromBody] SourceModel model)
    {
        return SVString.GetType(model.Source);
    }

    /// <summary>
    /// Returns the System.TypeCode value that SVString gives for Source.
    /// </summary>
    [HttpPost("GetTypeCode")]
    public System.TypeCode GetTypeCode([FromBody] SourceModel model)
    {
        return SVString.GetTypeCode(model.Source);
    }
}
