/*
 * Holds one tag reading with its timestamp, value text, quality and tag name, marked for
 * data-contract serialization. When the value is set, it is kept in the current culture's decimal
 * separator. getTxtFormat renders the reading as a text line using the project's history date
 * format.
 */
namespace Kernel.History;

using ConfigSuite.ProjectSettings;
using System.Globalization;
using System.Runtime.Serialization;
using Kernel.Tag;

[Serializable]
[DataContract(Name = "HistoryItem", Namespace = "Kernel.History")]

public class HistoryItem
{
    /// <summary>
    /// Every constructor starts this as an empty string; it changes only through the TagName
    /// setter.
    /// </summary>
    private string _tagName;
    private DateTime _dateTime;
    private string _value;
    private int _quality;

    [DataMember(Name = "Timestamp", Order = 1)]
    public DateTime Timestamp
    {
        get => _dateTime;
        set => _dateTime = value;
    }

    [DataMember(Name = "Value", Order = 2)]
    public string Value
    {
        get => _value;
        set
        {
            /** Se o separador de decimais for ",", deve-se usar também em banco e buscas **/
            _value = value;
            // Keeps a number's text in the culture's decimal separator so database writes and
            // searches use the same form; other text is kept as it is.
            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "." && _value != null && _value.Contains(",")
                && double.TryParse(_value.Replace(",", "."), NumberStyles.Float, CultureInfo.CurrentCulture, out _))
                _value = _value.Replace(",", ".");
            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," && _value != null && _value.Contains(".")
                && double.TryParse(_value.Replace(".", ","), NumberStyles.Float, CultureInfo.CurrentCulture, out _))
                _value = _value.Replace(".", ",");
        }
    }

    [DataMember(Name = "Quality", Order = 3)]
    public int Quality
    {
        get => _quality;
        set => _quality = value;
    }
    [DataMember(Name = "TagName", Order = 4)]
    public string TagName
    {
        set => _tagName = value;
        get => _tagName;
    }

    public HistoryItem()
    {
        _tagName = "";
    }

    public HistoryItem(ITag tag)
    {
        _tagName = "";
        // Boolean tags are stored as "1" or "0" rather than as the tag's text.
        if (tag is ITagBool)
            Value = tag.Value.ValueBool ? "1" : "0";
        else
            Value = tag.Value.ValueString;
        Quality = tag.Quality.ValueInt;
        Timestamp = tag.Timestamp.ValueDateTime;
    }
    public HistoryItem(HistoryItem item)
    {
        _tagName = "";
        if(item != this)
        {
            // Non-numeric source values become "0", and numbers are re-formatted in the current
            // culture. The source's TagName is not copied.
            if (double.TryParse(item.Value, out var val))
                Value = val.ToString();
            else
                Value = "0";

            Quality = item.Quality;
            Timestamp = item.Timestamp;
        }
    }

    public string getTxtFormat()
    {
        var dateTimeFormatWithSeparator = ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator;
        // Writes the formatted timestamp, one space, then the stored value text, for example
        // "<time> 3.5".
        return $"{_dateTime.ToString(dateTimeFormatWithSeparator)} {_value}";
    }

}
