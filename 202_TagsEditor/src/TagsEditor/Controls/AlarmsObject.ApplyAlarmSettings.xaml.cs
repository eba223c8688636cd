/*
 * Copies one text cell of an alarm row onto the alarm object for that row, with the column number
 * choosing which property is set. Columns come in groups of an enable flag followed by that
 * alarm's limit, message and priority. Enable flags are parsed from text, while the other values
 * are stored as the strings given. A value is kept only when the tag's data type fits the group
 * and, for most columns, the group's flag is already on. So within a row, the enable column must
 * be applied before the columns that depend on it.
 */
using DriverEditor;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using OPCHDAClientEditor;

namespace TagsEditor.Controls
{
    /// <summary>
    /// Interaction logic for AlarmsObject.xaml
    /// </summary>
    public partial class AlarmsObject : UserControl, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Silently ignores a row index outside Items, a row with no alarm object, and any column
        /// number not listed in the switch. No case throws on bad text, so a rejected value simply
        /// leaves the alarm as it was.
        /// </summary>
        private void ApplyAlarmSettings(int rowIndex, int cellIndex, string cellValue)
        {
            // Checks both ends of the range before the lookup, so -1 or Items.Count returns at
            // once instead of reaching GetAlarmAt.
            if (rowIndex < 0 || Items.Count <= rowIndex)
                return;
            var tag = GetAlarmAt(rowIndex);
            if (tag == null)
                return;
            // Numeric groups: LoLo 1–4, Lo 5–8, Hi 9–12, HiHi 13–16, Deviation 17–21 plus 119,
            // Freeze 22–26 and WatchDog 27–30. Boolean groups: True 31–33 and False 34–36.
            // Enumeration takes 37–38 and alarm history 39–40.
            switch (cellIndex)
            {
                case 1:
                    // An empty or null cell keeps the current flag, so a blank column in the input
                    // does not turn an alarm off.
                    if (tag.IsNumeric && !string.IsNullOrEmpty(cellValue))
                    {
                        // bool.TryParse accepts only "true" or "false", ignoring case and
                        // surrounding spaces. Any other text, such as "1" or "yes", fails and
                        // leaves the out value false, which disables LoLo.
                        bool.TryParse(cellValue, out var loLoEnabled);
                        tag.LoLoIsEnabled = loLoEnabled;
                    }
                    break;
                case 2:
                    // The limit is dropped unless LoLo is already enabled on this tag. If column 2
                    // arrives before column 1 turns the flag on, the limit is lost.
                    if (tag.IsNumeric && tag.LoLoIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.LoLoLimit = cellValue;
                    break;
                case 3:
                    // Unlike limits and priorities, an empty message is allowed through, so an
                    // enabled alarm's message can be cleared to blank.
                    if (tag.IsNumeric && tag.LoLoIsEnabled)
                        tag.LoLoMessage = cellValue;
                    break;
                case 4:
                    if (tag.IsNumeric && tag.LoLoIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.LoLoPriority = cellValue;
                    break;
                case 5:
                    // The Lo, Hi and HiHi groups repeat the LoLo pattern exactly. Each is a parsed
                    // flag, then a limit and priority that need non-empty text, and a message that
                    // may be empty.
                    if (tag.IsNumeric && !string.IsNullOrEmpty(cellValue))
                    {
                        bool.TryParse(cellValue, out var loEnabled);
                        tag.LoIsEnabled = loEnabled;
                    }
                    break;
                case 6:
                    if (tag.IsNumeric && tag.LoIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.LoLimit = cellValue;
                    break;
                case 7:
                    if (tag.IsNumeric && tag.LoIsEnabled)
                        tag.LoMessage = cellValue;
                    break;
                case 8:
                    if (tag.IsNumeric && tag.LoIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.LoPriority = cellValue;
                    break;
                case 9:
                    if (tag.IsNumeric && !string.IsNullOrEmpty(cellValue))
                    {
                        bool.TryParse(cellValue, out var hiEnabled);
                        tag.HiIsEnabled = hiEnabled;
                    }
                    break;
                case 10:
                    if (tag.IsNumeric && tag.HiIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.HiLimit = cellValue;
                    break;
                case 11:
                    if (tag.IsNumeric && tag.HiIsEnabled)
                        tag.HiMessage = cellValue;
                    break;
                case 12:
                    if (tag.IsNumeric && tag.HiIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.HiPriority = cellValue;
                    break;
                case 13:
                    if (tag.IsNumeric && !string.IsNullOrEmpty(cellValue))
                    {
                        bool.TryParse(cellValue, out var hiHiEnabled);
                        tag.HiHiIsEnabled = hiHiEnabled;
                    }
                    break;
                case 14:
                    if (tag.IsNumeric && tag.HiHiIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.HiHiLimit = cellValue;
                    break;
                case 15:
                    if (tag.IsNumeric && tag.HiHiIsEnabled)
                        tag.HiHiMessage = cellValue;
                    break;
                case 16:
                    if (tag.IsNumeric && tag.HiHiIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.HiHiPriority = cellValue;
                    break;
                case 17:
                    if (tag.IsNumeric && !string.IsNullOrEmpty(cellValue))
                    {
                        // Deviation's flag gates Variance (18), the message (20), the priority
                        // (21) and TimeToLevelUp (119).
                        bool.TryParse(cellValue, out var deviationEnabled);
                        tag.DeviationIsEnabled = deviationEnabled;
                    }
                    break;
                case 18:
                    if (tag.IsNumeric && tag.DeviationIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.Variance = cellValue;
                    break;
                case 19:
                    break;
                case 20:
                    if (tag.IsNumeric && tag.DeviationIsEnabled)
                        tag.DeviationMessage = cellValue;
                    break;
                case 21:
                    if (tag.IsNumeric && tag.DeviationIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.DeviationPriority = cellValue;
                    break;
                // Freeze has five columns instead of four: a flag, then DeadBand and FreezeTime,
                // which both need non-empty text, then the message and priority.
                case 22:
                    if (tag.IsNumeric && !string.IsNullOrEmpty(cellValue))
                    {
                        bool.TryParse(cellValue, out var freezeEnabled);
                        tag.FreezeIsEnabled = freezeEnabled;
                    }
                    break;
                case 23:
                    if (tag.IsNumeric && tag.FreezeIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.DeadBand = cellValue;
                    break;
                case 24:
                    if (tag.IsNumeric && tag.FreezeIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.FreezeTime = cellValue;
                    break;
                case 25:
                    if (tag.IsNumeric && tag.FreezeIsEnabled)
                        tag.FreezeMessage = cellValue;
                    break;
                case 26:
                    if (tag.IsNumeric && tag.FreezeIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.FreezePriority = cellValue;
                    break;
                // WatchDog follows the same gating. Here the timeout value is written to the tag's
                // Time property.
                case 27:
                    if (tag.IsNumeric && !string.IsNullOrEmpty(cellValue))
                    {
                        bool.TryParse(cellValue, out var watchDogEnabled);
                        tag.WatchDogIsEnabled = watchDogEnabled;
                    }
                    break;
                case 28:
                    if (tag.IsNumeric && tag.WatchDogIsEnabled && !string.IsNullOrEmpty(cellValue))
                    {
                        tag.Time = cellValue;
                    }
                    break;
                case 29:
                    if (tag.IsNumeric && tag.WatchDogIsEnabled)
                    {
                        tag.WatchDogMessage = cellValue;
                    }
                    break;
                case 30:
                    if (tag.IsNumeric && tag.WatchDogIsEnabled && !string.IsNullOrEmpty(cellValue))
                    {
                        tag.WatchDogPriority = cellValue;
                    }
                    break;
                case 31:
                    // The True and False groups apply only to boolean tags and have no limit
                    // column, just a flag, a message and a priority. A numeric tag ignores columns
                    // 31–36, and a boolean tag ignores the numeric columns.
                    if (tag.IsBoolean && !string.IsNullOrEmpty(cellValue))
                    {
                        bool.TryParse(cellValue, out var trueEnabled);
                        tag.TrueIsEnabled = trueEnabled;
                    }
                    break;
                case 32:
                    if (tag.IsBoolean && tag.TrueIsEnabled)
                        tag.TrueMessage = cellValue;
                    break;
                case 33:
                    if (tag.IsBoolean && tag.TrueIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.TruePriority = cellValue;
                    break;
                case 34:
                    // Flag parsing matches column 31: "false", or any text that cannot be parsed,
                    // turns the False alarm off.
                    if (tag.IsBoolean && !string.IsNullOrEmpty(cellValue))
                    {
                        bool.TryParse(cellValue, out var falseEnabled);
                        tag.FalseIsEnabled = falseEnabled;
                    }
                    break;
                case 35:
                    if (tag.IsBoolean && tag.FalseIsEnabled)
                        tag.FalseMessage = cellValue;
                    break;
                case 36:
                    if (tag.IsBoolean && tag.FalseIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.FalsePriority = cellValue;
                    break;
                case 37:
                    // The enumeration flag is the only flag with no data type check, so it is set
                    // on numeric and boolean tags alike.
                    if (!string.IsNullOrEmpty(cellValue))
                    {
                        bool.TryParse(cellValue, out var enumerationEnabled);
                        tag.EnumerationIsEnabled = enumerationEnabled;
                    }
                    break;
                case 38:
                    // An empty name is rejected, so an enabled enumeration keeps its previous name
                    // rather than losing it.
                    if (tag.EnumerationIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.EnumerationName = cellValue;
                    break;
                case 39:
                    // History settings depend on HasAlarm rather than on any single group's flag.
                    // Enabling an alarm must therefore come before these columns for them to
                    // stick.
                    if (tag.HasAlarm && !string.IsNullOrEmpty(cellValue))
                    {
                        bool.TryParse(cellValue, out var b2);
                        tag.SaveAlarmHistory = b2;
                    }
                    break;
                case 40:
                    // DaysToKeep is stored as the raw string, so no number check happens here.
                    if (tag.HasAlarm && !string.IsNullOrEmpty(cellValue))
                        tag.DaysToKeep = cellValue;
                    break;
                // This column is out of sequence with the others but still belongs to the
                // deviation group. It needs a numeric tag, deviation enabled and non-empty text.
                case 119:
                    if (tag.IsNumeric && tag.DeviationIsEnabled && !string.IsNullOrEmpty(cellValue))
                        tag.TimeToLevelUp = cellValue;
                    break;
            }
        }
    }
}
