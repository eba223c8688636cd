/*
 * Holds one history reading as value text, quality and timestamp ticks, and moves it between a
 * pipe-separated line and tag or HistoryItem sources. Whenever Value is set, its decimal separator
 * is normalized to the current culture. WriteItemDeadBand decides whether a reading is worth
 * saving. It reads and then overwrites the LastValue and LastQuality kept on the configuration
 * item, so calls must come in reading order for each item.
 */
namespace Kernel.History;

using ConfigSuite.ProjectSettings;
using Kernel.Helpers;

using System.Globalization;
using System.Runtime.Serialization;
using Kernel.Tag;

[DataContract(Name = "HistoryEngItem", Namespace = "HistoryEngine")]
public class HistoryEngItem : IEquatable<HistoryEngItem>
{
    /// <summary>
    /// Where a history item is kept, as HistoryItem.HistoryType holds it (0 files, 1 database).
    /// </summary>
    public enum HistoryOrigin { Disk, Database }

    [DataMember(Name = "Value", Order = 1)]
    private string _strValue;
    [DataMember(Name = "Quality", Order = 2)]
    private int _quality;
    [DataMember(Name = "Timestamp", Order = 3)]
    private long _ticks;

    public long Timestamp { get => _ticks; set => _ticks = value; }
    public string Value 
    {
        get => _strValue;
        set
        {
            _strValue = value;
            // In a "." culture, "3,5" becomes "3.5" because "3.5" parses, while "a,b" stays
            // unchanged; the next check does the reverse for a "," culture.
            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "." && _strValue != null && _strValue.Contains(",")
                && double.TryParse(_strValue.Replace(",", "."), NumberStyles.Float, CultureInfo.CurrentCulture, out _))
                _strValue = _strValue.Replace(",", ".");
            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," && _strValue != null && _strValue.Contains(".")
                && double.TryParse(_strValue.Replace(".", ","), NumberStyles.Float, CultureInfo.CurrentCulture, out _))
                _strValue = _strValue.Replace(".", ",");
        }
    }
    public int Quality { get => _quality; set => _quality = value; }
    /// <summary>
    /// The ticks are wrapped in a new DateTime, so its Kind is Unspecified whatever the source
    /// time's Kind was.
    /// </summary>
    public DateTime TimeFormatted { get => new(_ticks); set => _ticks = value.Ticks; }
    public HistoryEngItem() { }

    public HistoryEngItem(ITag tag)
    {
        // Boolean tags are stored as "1" or "0" so that they compare and serialize as plain text.
        if(tag is ITagBool boolTag)
            Value = boolTag.Value.ValueBool ? "1" : "0";
        else
            Value = tag.Value.ValueString;
        Quality = tag.Quality.ValueInt;
        var timestamp = tag.Timestamp.ValueDateTime;
        Timestamp = timestamp.Ticks;
    }

    public HistoryEngItem(HistoryItem item)
    {
        // Numeric text is re-formatted with double.ToString in the current culture; any
        // non-numeric text, such as "abc", becomes "0".
        if (double.TryParse(item.Value, out var val))
            Value = val.ToString();
        else
            Value = "0";
        Quality = item.Quality;
        Timestamp = item.Timestamp.Ticks;
    }

    public string Serialize()
    {
        // Produces "value|quality|ticks", for example "3.5|0|1000".
        return $"{Value.ToString()}|{Quality.ToString()}|{Timestamp.ToString()}";
    }

    public static HistoryEngItem? Deserialize(string sLine)
    {
        if (string.IsNullOrEmpty(sLine)) return null;
        var values = sLine.Split('|');
        if (values.Length == 3)
        {
            // int.Parse and long.Parse throw on non-numeric fields, and the Value setter
            // normalizes the separator again.
            return new HistoryEngItem { Value = values[0], Quality = int.Parse(values[1]), Timestamp = long.Parse(values[2]) };
        }
        return null;
    }


    public bool Equals(HistoryEngItem? other)
    { return other is not null && Value == other.Value && Quality == other.Quality &&
                Timestamp == other.Timestamp; }



    public override bool Equals(object? obj) => Equals(obj as HistoryEngItem);
    /// <summary>
    /// Hashes the same three fields that Equals compares, so equal items get equal hashes.
    /// </summary>
    public override int GetHashCode() => (Value, Quality, Timestamp).GetHashCode();

    /// <summary>
    /// Verifica se o valor ou a qualidade foram atualizados.
    /// </summary>
    public bool WriteItemDeadBand(Helpers.IHistoryItem confItem)
    {
        var iSave = false;

        // When the trigger is false, the method returns false and leaves the stored last value
        // untouched.
        if (confItem.EvaluateSaveTrigger())
        {
            if (!string.IsNullOrEmpty(confItem.LastValue))
            {
                var tagItem = Kernel.Tag.TagManager.GetITag(confItem.Tag);
                // Numeric tags are compared against the deadband; all other tags need an exact
                // text or quality change.
                if (tagItem is ITagNumeric)
                {
                    try
                    {
                        if (Quality != confItem.LastQuality)
                        {
                            // Caso a qualidade entre atualizações mude, salva no historiador independente do deadband
                            iSave = true;
                        }
                        else
                        {
                            // Calculating effective variation to be compared with the defined deadband
                            var effectiveVariation = Math.Abs(double.Parse(Value) - double.Parse(confItem.LastValue));
                            // With last "10", value "10.4" and deadband 0.5, the variation 0.4 is
                            // not greater than 0.5, so nothing is saved. A variation exactly equal
                            // to the deadband is not saved either, and a negative deadband acts as
                            // its absolute value.
                            if (effectiveVariation > Math.Abs(confItem.TagChangeDeadBand))
                            {
                                iSave = true;
                            }
                        }
                        // The last value moves on after each comparison; a parse failure saves
                        // the reading and moves it on as well.
                        confItem.LastValue = Value;
                        confItem.LastQuality = Quality;
                    }
                    catch
                    {
                        confItem.LastValue = Value;
                        confItem.LastQuality = Quality;
                        return true;
                    }
                }
                else
                {
                    // For non-numeric tags, any difference in text or quality triggers a save.
                    if (confItem.LastValue != Value || confItem.LastQuality != Quality)
                    {
                        iSave = true;
                    }
                    confItem.LastValue = Value;
                    confItem.LastQuality = Quality;
                }
            }
            else
            {
                // The first reading, with no stored last value, is always saved and seeds the
                // state for later comparisons.
                iSave = true;
                confItem.LastValue = Value;
                confItem.LastQuality = Quality;
            }
        }
        return iSave;
    }
}

public static class HistoryOriginExtensions
{
    /// <summary>
    /// Returns the enum's ordinal: 0 for Disk, 1 for Database.
    /// </summary>
    public static int ToInt(this HistoryEngItem.HistoryOrigin origin) => (int)origin;
}
