using AvalonDock;

using ConfigSuite.AttributeHelper;
using Strings = ConfigSuite.Internationalization.StringTable;


namespace HistoryEditor.Objects.Properties;

/// <summary>A history document property.</summary>
[AttributeDisplayName(nameof(Strings.DisplayName_HistoryDocument))]
public class HistoryDocProperty : GenericDocProperty
{
    /// <summary>Initializes a new instance of the <see cref="HistoryDocProperty" /> class.</summary>
    /// <param name="doc">The document.</param>
    public HistoryDocProperty(HistoryDocument doc) : base(doc)
    {
    }
}
