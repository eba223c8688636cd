/*
 * Settable inputs for string operations: source as string or object, search and replacement
 * values, range, padding, separators and trim strings, all unchecked.
 */
namespace WebAppServerApi.Models;

public class SourceModel
{
    public string Source {get;set;}
    public object SourceObject {get;set;}
    public string Value { get; set; }
    public int StartIndex { get; set; }
    public int Count { get; set; }
    public char[] AnyOf { get; set; }
    public int TotalWidth { get; set; }
    /// <summary>
    /// When left unset this is the null character '\0'.
    /// </summary>
    public char PaddingChar { get; set; }
    public string OldValue { get; set; }
    public string NewValue { get; set; }
    public char[] Separator { get; set; }
    public int Len { get; set; }

    public string[] TrimChars { get; set; }
}
