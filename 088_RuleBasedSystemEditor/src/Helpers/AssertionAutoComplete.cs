/*
 * Presents a fact of type "Assertion" with three string columns (T, F, O) and a settable tag,
 * whose disposal does nothing.
 */
using System.Collections.Generic;
using Kernel.Helpers;
using Kernel.RuleBasedSystem;

namespace RuleBasedSystemEditor.Helpers;

public class AssertionAutoComplete : IFact
{
    private readonly List<ColumnInfo> _columnInfos = new()
    {
        new("T", "string"),
        new("F", "string"),
        new("O", "string")
    };

    /// <summary>
    /// Returns the same list instance, so edits by callers change this fact's columns.
    /// </summary>
    public List<ColumnInfo> ColumnInfos => _columnInfos;

    public string Type { get; } = "Assertion";

    public string Tag
    {
        get => _tag;
        set => _tag = value;
    }

    public void Dispose(bool disposing)
    {
    }

    private string _tag;
}
