/*
 * Supports in-grid editing of alarm settings for tag rows. A column index is turned into the text
 * of the matching TagAlarmItem field, and a cell can be forced into edit mode with its text box
 * focused. When the current row is numeric or boolean, the property names of that tag interface
 * are put into ConfigHelper.AutoCompleteScreenTags, which other code reads as the autocomplete
 * source. That dictionary is replaced by OnLoadAutoCompleteTags and reset to empty by
 * ClearAutoCompleteTags.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Linq;
using System;
using WPFHelpers.Controls;
using System.Windows.Controls.Primitives;
using WPFHelpers;
using static WPFHelpers.WPFHelper;
using ConfigSuite.Configuration;

namespace TagsEditor.Controls
{
    public partial class AlarmsObject : UserControl
    {
        #region Autocomplete

        /// <summary>
        /// Maps a column index to field text in fixed groups: 0 is the tag name, then blocks of
        /// enabled/limit/message/priority for LoLo (1–4), Lo (5–8), Hi (9–12) and HiHi (13–16).
        /// Later blocks cover deviation, freeze, watchdog, true, false and enumeration, ending with
        /// history (39) and days to keep (40). For example, 10 returns HiLimit. Booleans come back
        /// through ToString, so as "True" or "False". Any index outside 0–40 gives an empty string.
        /// </summary>
        private string GetAlarmFieldText(TagAlarmItem item, int column_num)
        {
            string result;

            switch (column_num)
            {
                case 0:
                    result = item.TagName;
                    break;

                case 1:
                    result = item.LoLoIsEnabled.ToString();
                    break;
                case 2:
                    result = item.LoLoLimit.ToString();
                    break;
                case 3:
                    result = item.LoLoMessage;
                    break;
                case 4:
                    result = item.LoLoPriority;
                    break;

                case 5:
                    result = item.LoIsEnabled.ToString();
                    break;
                case 6:
                    result = item.LoLimit;
                    break;
                case 7:
                    result = item.LoMessage;
                    break;
                case 8:
                    result = item.LoPriority;
                    break;

                case 9:
                    result = item.HiIsEnabled.ToString();
                    break;
                case 10:
                    result = item.HiLimit;
                    break;
                case 11:
                    result = item.HiMessage;
                    break;
                case 12:
                    result = item.HiPriority;
                    break;

                case 13:
                    result = item.HiHiIsEnabled.ToString();
                    break;
                case 14:
                    result = item.HiHiLimit;
                    break;
                case 15:
                    result = item.HiHiMessage;
                    break;
                case 16:
                    result = item.HiHiPriority;
                    break;

                case 17:
                    result = item.DeviationIsEnabled.ToString();
                    break;
                case 18:
                    result = item.Variance;
                    break;
                case 19:
                    result = item.TimeToLevelUp;
                    break;
                case 20:
                    result = item.DeviationMessage;
                    break;
                case 21:
                    result = item.DeviationPriority;
                    break;

                case 22:
                    result = item.FreezeIsEnabled.ToString();
                    break;
                case 23:
                    result = item.DeadBand;
                    break;
                case 24:
                    result = item.FreezeTime;
                    break;
                case 25:
                    result = item.FreezeMessage;
                    break;
                case 26:
                    result = item.FreezePriority;
                    break;

                case 27:
                    result = item.WatchDogIsEnabled.ToString();
                    break;
                case 28:
                    result = item.Time;
                    break;
                case 29:
                    result = item.WatchDogMessage;
                    break;
                case 30:
                    result = item.WatchDogPriority;
                    break;

                case 31:
                    result = item.TrueIsEnabled.ToString();
                    break;
                case 32:
                    result = item.TrueMessage;
                    break;
                case 33:
                    result = item.TruePriority;
                    break;

                case 34:
                    result = item.FalseIsEnabled.ToString();
                    break;
                case 35:
                    result = item.FalseMessage;
                    break;
                case 36:
                    result = item.FalsePriority;
                    break;

                case 37:
                    result = item.EnumerationIsEnabled.ToString();
                    break;
                case 38:
                    result = item.EnumerationName;
                    break;

                case 39:
                    result = item.SaveAlarmHistory.ToString();
                    break;

                case 40:
                    result = item.DaysToKeep.ToString();
                    break;

                default:
                    result = string.Empty;
                    break;
            }

            return result;
        }

        private void FocusCellEditor(DataGridCell cell)
        {
            // Switching the cell to editing makes it show its editing template, whose text box is
            // searched for below.
            cell.IsEditing = true;

            var presenter = cell.Content as ContentPresenter;
            // Applying the template and updating layout builds the editing template's visual tree
            // now. Without this, FindVisualChild can find no PhiTextBox right after IsEditing is
            // set. The cell's Content must be a ContentPresenter for these calls.
            presenter.ApplyTemplate();
            presenter.UpdateLayout();
            var textBox = FindVisualChild<PhiTextBox>(presenter);

            // The text box is focused only if it is not focused already. SelectAll makes the first
            // keystroke replace the whole existing text.
            if (textBox != null && !textBox.IsFocused)
            {
                textBox.Focus();
                textBox.SelectAll();
            }
        }

        private void OnGridBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // A column without a header gives ApplyAlarmToggle no name, so toggling is skipped for
            // it. Toggling runs only while IsEditingEnabled is false.
            if (e.Column.Header != null)
            {
                var item = e.Row.Item as TagAlarmItem;
                if (item != null && !IsEditingEnabled)
                {
                    ApplyAlarmToggle(item, e.Column.Header.ToString());
                }
            }

            if (gridTags.CurrentColumn.SortMemberPath != null)
            {
                // Any column whose sort path contains "Message", such as "HiMessage" or
                // "FreezeMessage", counts as a message column.
                if (gridTags.CurrentColumn.SortMemberPath.Contains("Message") && gridTags.CurrentColumn != null)
                {
                    // The row is found by the current item's position in Items. The column is
                    // found by DisplayIndex, which is its visual position rather than its
                    // declaration order.
                    var curCell = WPFHelpers.DataGridHelper
                        .GetCell(gridTags, gridTags.Items.IndexOf(gridTags.CurrentItem), gridTags.CurrentColumn.DisplayIndex);

                    if (curCell != null)
                    {
                        FocusCellEditor(curCell); //Необходимо применить шаблон ячейки заранее
                    }
                }
            }
        }

        private void OnLoadAutoCompleteTags(object sender, RoutedEventArgs e)
        {
            List<string> tags = null;

            // Without a current TagAlarmItem row there is nothing to base the names on, so the
            // previous autocomplete set stays unchanged.
            var item = gridTags.CurrentItem as TagAlarmItem;
            if (item == null)
                return;

            // Numeric is checked before boolean. Each interface's property names are computed
            // once, cached in TagNames or TypeNames, and reused on later calls.
            if (item.IsNumeric)
            {
                if (TagNames == null)
                    TagNames = GetAlarmPropertyNames(typeof(Kernel.Tag.ITagNumeric));

                // The cached list is copied, so the work on tags below never touches the cache.
                tags = new List<string>(TagNames);
            }
            else if (item.IsBoolean)
            {
                if (TypeNames == null)
                    TypeNames = GetAlarmPropertyNames(typeof(Kernel.Tag.ITagBool));

                tags = new List<string>(TypeNames);
            }

            // A row that is neither numeric nor boolean leaves the autocomplete dictionary as it
            // was.
            if (tags == null)
                return;

            // Every name is mapped to the value "Generic". Dictionary.Add throws on a repeated
            // key, so the name list must not contain duplicates.
            Dictionary<string, string> new_tags = new Dictionary<string, string>();

            foreach (string tag in tags)
            {
                new_tags.Add(tag, "Generic");
            }

            // "Value" is added when it is absent, so it is always offered whatever the interface
            // supplies.
            if (!new_tags.ContainsKey("Value"))
                new_tags.Add("Value", "Generic");

            // The whole dictionary is replaced rather than merged, so names from a previously
            // focused row do not carry over.
            ConfigHelper.AutoCompleteScreenTags = new_tags;
        }

        private void ClearAutoCompleteTags(object sender, RoutedEventArgs e)
        {
            // An empty dictionary is assigned rather than null, so readers of
            // AutoCompleteScreenTags get an empty set after clearing.
            ConfigHelper.AutoCompleteScreenTags = new Dictionary<string, string>();
        }
        #endregion
    }
}
