/*
 * Turns one split text line into a HistoryItem, reading one of two field layouts chosen by the
 * field count. With parseAllFields false, only the name and deadband come from the line and the
 * rest comes from the document's default item. A time-frequency item whose frequency is numeric
 * and not above zero is switched to on-tag-change saving. Any parse or cast failure returns null
 * instead of throwing.
 */
using System;
using Kernel;
using Kernel.Helpers;

namespace HistoryEditor;

public partial class HistoryView
{
    #region Methods

    private static HistoryItem ParseHistoryItem(object line, object document, bool parseAllFields = true)
    {
        HistoryItem item = null;
        try
        {

            // With 14 or more fields, fields 4 to 6 are three separate flags, so each later field
            // sits two places further on than in the short layout; the deadband is at 7 rather
            // than 5.
            bool isExtended = ((StringLine)line).Count >= 14;
            var name = ((StringLine)line).GetElement(0);
            if (!parseAllFields)
            {
                // The item is a clone of the document's default, with only the name and deadband
                // set from the line.
                item = (HistoryItem)((HistoryDocument)document).DefaultItem.Clone();
                item.TagName = name;
                item.TagChangeDeadBand = double.Parse(isExtended ? ((StringLine)line).GetElement(7) : ((StringLine)line).GetElement(5));
                return item;
            }

            item = new HistoryItem();
            item.TagName = name;
            item.NeverDeleteHistory = bool.Parse(((StringLine)line).GetElement(1));
            item.SaveToDisk = bool.Parse(((StringLine)line).GetElement(2));
            item.DaysToKeep = int.Parse(((StringLine)line).GetElement(3));
            if (isExtended)
            {
                item.IsOnTagChanged = bool.Parse(((StringLine)line).GetElement(4));
                item.IsTimeFrequency = bool.Parse(((StringLine)line).GetElement(5));
                item.IsTrigger = bool.Parse(((StringLine)line).GetElement(6));
                item.TagChangeDeadBand = double.Parse(((StringLine)line).GetElement(7));
                item.SaveTrigger = ((StringLine)line).GetElement(8) == "" ? null : ((StringLine)line).GetElement(8);
                // An empty frequency falls back to "10".
                item.TimeFrequency = ((StringLine)line).GetElement(9) == "" ? "10" : ((StringLine)line).GetElement(9);
                item.HistoryType = int.Parse(((StringLine)line).GetElement(10));
                item.DatabaseConnection = ((StringLine)line).GetElement(11);
                item.TsFormatTypeIndex = ((StringLine)line).GetElementInt(12);
                item.TsFormatIndex = ((StringLine)line).GetElementInt(13);
            }
            else
            {
                // In the short layout, field 4 names a HistorySaveMode member, and an unknown name
                // throws, so the method returns null.
                var mode = (HistorySaveMode)Enum.Parse(typeof(HistorySaveMode), ((StringLine)line).GetElement(4));
                item.IsOnTagChanged = mode == HistorySaveMode.OnTagChange;
                item.IsTimeFrequency = mode == HistorySaveMode.TimeFrequency;
                // The trigger flag comes from the document's Trigger, not from the line.
                item.IsTrigger = !string.IsNullOrEmpty(((HistoryDocument)document).Trigger);
                item.TagChangeDeadBand = double.Parse(((StringLine)line).GetElement(5));
                item.SaveTrigger = ((StringLine)line).GetElement(6) == "" ? null : ((StringLine)line).GetElement(6);
                item.TimeFrequency = ((StringLine)line).GetElement(7) == "" ? "10" : ((StringLine)line).GetElement(7);
                item.HistoryType = int.Parse(((StringLine)line).GetElement(8));
                item.DatabaseConnection = ((StringLine)line).GetElement(9);
                item.TsFormatTypeIndex = ((StringLine)line).GetElementInt(10);
                item.TsFormatIndex = ((StringLine)line).GetElementInt(11);
            }

            string tf = item.TimeFrequency;
            // Frequencies starting with "@" are kept unchanged.
            if (!item.IsTimeFrequency || tf.StartsWith("@"))
            {
                return item;
            }

            // For example, "0" or "-5" switches the item to on-tag-change with frequency "10",
            // while a non-numeric value fails TryParse and is kept.
            if (double.TryParse(item.TimeFrequency, out double val) && (val <= 0.0))
            {
                item.IsOnTagChanged = true;
                item.IsTimeFrequency = false;
                item.TimeFrequency = "10";
            }

            return item;
        }
        catch
        {
        }

        return null;
    }

    #endregion
}
