/*
 * Generates the alarm table's script code, reports errors and runs validation across its brushes
 * and configuration, and changes the group filters and alarm tags it shows at runtime. Group
 * filters are held in the Criteria dictionary under the "Group" key as a List<object>. AddFilter
 * and RemoveFilter call ApplyFilter after a change, and they and CleanFilter set
 * EventsFilterEnabled. AddTag and AddGroup pass their tags through AddTags, which resolves each
 * name, subscribes the item for the alarm fields the alarm service has enabled, and stores it in
 * TagConfig. AddTags then applies history only when the object is not disposed and AlarmType is 3
 * or 1.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Graphics.Objects.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Controls;
using static Graphics.Objects.GEllipse;


namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, Kernel.Tag.IEventHandler
    {
        /// <summary>
        /// Returns an empty string when language support is off. Otherwise it emits tab-indented
        /// script lines that look up the table element by Name, set its header info and headers,
        /// and call draw. For example, Name "T1" yields "var tableT1 =
        /// document.getElementById('T1');" as its first line.
        /// </summary>
        public override string HTMLLanguageCode
        {
            get
            {
                var tableName = this.Name.Text;

                var code = "";

                if (!Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
                    return code;

                var headerText = "";
                var tooltipText = "";
                var headerIcons = "";

                // BuildColumnDefinitions fills all three strings through ref. headerIcons is then
                // wrapped in square brackets to form an array literal, and headerText is inserted
                // as it is.
                BuildColumnDefinitions(ref headerText, ref tooltipText, ref headerIcons);

                code +=
$"\t\t\t\tvar table{tableName} = document.getElementById('{tableName}');\n" +
$"\t\t\t\t{tableName}.AlarmHeaderInfo = [{headerIcons}];\n" +
$"\t\t\t\t{tableName}.AlarmHeaders = {headerText};\n" +
$"\t\t\t\ttable{tableName}.draw();\n";

                if (!string.IsNullOrEmpty(Tooltip.Expression))
                {
                    // LogicalExpr is parsed lazily from Expression the first time it is needed, so
                    // the HasTagExpression check below always has a parsed expression to read.
                    if (Tooltip.LogicalExpr == null)
                        Tooltip.UpdateLanguageExpression(Tooltip.Expression);

                    // A static title is emitted only for tooltips with no tag references, and
                    // tag-dependent tooltips produce no tooltip line here.
                    if (!Tooltip.LogicalExpr.HasTagExpression)
                    {
                        code +=
$"\t\t\t\tdocument.getElementById('{tableName}').title = {Kernel.Helpers.LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true)}";
                    }
                }

                return code;
            }
        }

        public DataGrid GetPreviewObject()
        {
            // The Component getter is evaluated only for its effect and its value is discarded,
            // before alarmGrid is returned.
            _ = this.Component;

            return this.alarmGrid;
        }

        public override bool HasError
        {
            get
            {
                // Returns true at the first part reporting an error, so the order of these checks
                // does not change the result, only how many are evaluated.
                if (base.HasError)
                    return true;
                if (this.lineStyleBrush.HasError)
                    return true;
                if (this.alternatedLineStyleBrush.HasError) 
                    return true;
                if (this.selectedLineStyleBrush.HasError) 
                    return true;
                if (this.backgroundBrush.HasError) 
                    return true;
                if (this.headerBackgroundBrush.HasError) 
                    return true;
                if (this.headerForegroundBrush.HasError) 
                    return true;
                if (this.selectedGridIndex.HasError)
                    return true;
                if (this.activeUnackBrush.HasError)
                    return true;
                if (this.activeAckBrush.HasError)
                    return true;
                if (this.returnedUnackBrush.HasError)
                    return true;
                if (this.eventBrush.HasError)
                    return true;
                if (this.alarmConfiguration.HasError)
                    return true;

                return false;
            }
        }

        public override bool Validate(
            ref List<Kernel.Messages.MessageData> errors,
            string fileName = "",
            string filePath = "")
        {
            // The non-short-circuit & makes every Validate call run even after one returns false,
            // so errors collects messages from all parts in one pass. The result is true only if
            // all of them pass.
            return
                 base.Validate(ref errors, fileName, "")
                 & lineStyleBrush.Validate("", ref errors, "Line Style", this.Name.Text, fileName)
                 & alternatedLineStyleBrush.Validate("", ref errors, "Alternated Line Style", this.Name.Text, fileName)
                 & selectedLineStyleBrush.Validate("", ref errors, "Selected Line Style", this.Name.Text, fileName)
                 & backgroundBrush.Validate("", ref errors, "Background", this.Name.Text, fileName)
                 & headerBackgroundBrush.Validate("", ref errors, "Header Background", this.Name.Text, fileName)
                 & headerForegroundBrush.Validate("", ref errors, "Header Foreground", this.Name.Text, fileName)
                 & selectedGridIndex.Validate("", ref errors, "Selected Grid Index", this.Name.Text, fileName)
                 & activeUnackBrush.Validate("", ref errors, "Active Unack Brush", this.Name.Text, fileName)
                 & activeAckBrush.Validate("", ref errors, "Active Ack Brush", this.Name.Text, fileName)
                 & returnedUnackBrush.Validate("", ref errors, "Returned Ack Brush", this.Name.Text, fileName)
                 & eventBrush.Validate("", ref errors, "Event Brush", this.Name.Text, fileName)
                 & alarmConfiguration.Validate("", ref errors, "Alarm Configuration", this.Name.Text, fileName);
        }

        public void AddFilter(string newFilter)
        {
            List<object> filtersList = null;

            // Criteria is created on first use, so a filter can be added before any criteria
            // exist.
            if (Criteria == null)
            {
                Criteria = new Dictionary<string, object>();
            }

            if (Criteria.ContainsKey("Group"))
            {
                // If "Group" holds something other than a List<object>, filtersList becomes null.
                // The filter is then silently not added and ApplyFilter is skipped, but
                // EventsFilterEnabled is still set. Duplicate filter strings are not checked and
                // are appended again.
                filtersList = Criteria["Group"] as List<object>;
            }
            else
            {
                filtersList = new List<object>();
                Criteria.Add("Group", filtersList);
            }

            if (filtersList != null)
            {
                filtersList.Add(newFilter);

                ApplyFilter();
            }

            EventsFilterEnabled = true;
        }

        public void RemoveFilter(string filterToRemove)
        {
            if (this.Criteria != null)
            {
                if (this.Criteria.ContainsKey("Group"))
                {
                    var filtersList = Criteria["Group"] as List<object>;
                    if (filtersList != null)
                    {
                        // Matching compares ToString() output, and only the first match is
                        // removed, so a filter added twice needs two calls to remove both.
                        var itemToRemove = filtersList.FirstOrDefault(f => f.ToString() == filterToRemove);

                        if (itemToRemove != null)
                        {
                            filtersList.Remove(itemToRemove);

                            // ApplyFilter runs only when something was actually removed.
                            ApplyFilter();
                        }
                    }
                }
            }
            EventsFilterEnabled = true;
            return;
        }

        /// <summary>
        /// Clears every Criteria entry, not only "Group", together with the configured events
        /// filter list. Refreshing collectionView makes the bound view re-evaluate its rows against
        /// the now empty criteria.
        /// </summary>
        public void CleanFilter()
        {
            KeepSearching = true;
            alarmConfiguration.EventsFilter.EventsFilter.Clear();
            var tb = this.Criteria;
            if (tb != null)
            {
                tb.Clear();
            }

            var source = this.collectionView;
            if (source != null)
            {
                source.Refresh();
            }
            EventsFilterEnabled = true;
            return;
        }

        public void ClearEvents()
        {
            // The grid's item list is cleared only when AlarmType's selected index is 2. Any other
            // index leaves the rows untouched and logs an info message.
            if (alarmConfiguration.AlarmType.SelectedIndex == 2)
            {
                ((alarmGrid.ItemsSource) as IList<Kernel.Alarm.IOrderedAlarmEvent>).Clear();
            }
            else
            {
                Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Alarm, StringTable.ClearEvents_TypeError);
            }
        }

        public void AddTag(string tagName, bool getHist = true)
        {
            // A null name is ignored. Any other value is wrapped in a one-element list, so single
            // and batch adds share the AddTags logic and the getHist flag.
            if (tagName != null)
            {
                List<string> tags = new List<string>();
                tags.Add(tagName);
                AddTags(tags, getHist);
            }
            return;
        }

        public void AddTags(List<string> tagsName, bool getHist = true)
        {
            List<GAlarmItem> gAlarmItems = new List<GAlarmItem>();
            for (int i = 0; i < tagsName.Count; i++)
            {
                string tagName = tagsName[i];
                // Null or empty entries are skipped without affecting the other names in the
                // batch.
                if (!string.IsNullOrEmpty(tagName))
                {
                    // BuildScreenTagMap is called again for every tag in the loop, so a large
                    // batch rebuilds the map once per name.
                    tagName = this.ResolveScreenTag(tagName, BuildScreenTagMap());

                    // Lookup uses the resolved name, so the match is against the stored TagName
                    // after ResolveScreenTag.
                    var item = alarmConfiguration.TagConfig.Items.FirstOrDefault(t => t.TagName == tagName);
                    // An item already in TagConfig is reused, so adding a known tag again extends
                    // its fields instead of creating a second entry.
                    if (item == null)
                        item = new GAlarmItem(tagName);

                    var isSubscribed = false;

                    // Each field below is tried only if it is checked in the service's
                    // configuration, because && skips TryAddField for unchecked fields.
                    // Subscription follows if at least one TryAddField returns true.
                    var config2 = (Kernel.Alarm.AlarmFields)alarmService.GetAlarmConfiguration(tagName);
                    if (Kernel.Alarm.AlarmUtils.IsChecked(config2, Kernel.Alarm.AlarmFields.HiHi) && this.TryAddField(item, Kernel.Alarm.AlarmFields.HiHi, tagName))
                        isSubscribed = true;
                    if (Kernel.Alarm.AlarmUtils.IsChecked(config2, Kernel.Alarm.AlarmFields.Hi) && this.TryAddField(item, Kernel.Alarm.AlarmFields.Hi, tagName))
                        isSubscribed = true;
                    if (Kernel.Alarm.AlarmUtils.IsChecked(config2, Kernel.Alarm.AlarmFields.Lo) && TryAddField(item, Kernel.Alarm.AlarmFields.Lo, tagName))
                        isSubscribed = true;
                    if (Kernel.Alarm.AlarmUtils.IsChecked(config2, Kernel.Alarm.AlarmFields.LoLo) && TryAddField(item, Kernel.Alarm.AlarmFields.LoLo, tagName))
                        isSubscribed = true;
                    if (Kernel.Alarm.AlarmUtils.IsChecked(config2, Kernel.Alarm.AlarmFields.QualityBad) && TryAddField(item, Kernel.Alarm.AlarmFields.QualityBad, tagName))
                        isSubscribed = true;
                    if (Kernel.Alarm.AlarmUtils.IsChecked(config2, Kernel.Alarm.AlarmFields.PriorityChange) && TryAddField(item, Kernel.Alarm.AlarmFields.PriorityChange, tagName))
                        isSubscribed = true;
                    if (Kernel.Alarm.AlarmUtils.IsChecked(config2, Kernel.Alarm.AlarmFields.SignalInvalid) && TryAddField(item, Kernel.Alarm.AlarmFields.SignalInvalid, tagName))
                        isSubscribed = true;
                    if (Kernel.Alarm.AlarmUtils.IsChecked(config2, Kernel.Alarm.AlarmFields.Ramp) && TryAddField(item, Kernel.Alarm.AlarmFields.Ramp, tagName))
                        isSubscribed = true;
                    if (Kernel.Alarm.AlarmUtils.IsChecked(config2, Kernel.Alarm.AlarmFields.FastRamp) && TryAddField(item, Kernel.Alarm.AlarmFields.FastRamp, tagName))
                        isSubscribed = true;
                    if (Kernel.Alarm.AlarmUtils.IsChecked(config2, Kernel.Alarm.AlarmFields.WindowFlooding) && TryAddField(item, Kernel.Alarm.AlarmFields.WindowFlooding, tagName))
                        isSubscribed = true;
                    if (isSubscribed)
                    {
                        // Subscribe is called once per item, after all its fields have been tried,
                        // rather than once per field.
                        item.Subscribe(this, this.engine, true, this.HasDescriptionGroup());
                    }
                    // The Contains check keeps reused items from being listed twice in TagConfig.
                    if (!alarmConfiguration.TagConfig.Items.Contains(item))
                        alarmConfiguration.TagConfig.Items.Add(item);

                    // Items are collected even when no field subscribed, so ApplyAlarmItems still
                    // receives them.
                    gAlarmItems.Add(item);
                }
            }

            if (!isDisposed & getHist)
            {
                // History is applied only for AlarmType indices 3 and 1, and only for the items
                // from this call.
                if (alarmConfiguration.AlarmType.SelectedIndex == 3 || alarmConfiguration.AlarmType.SelectedIndex == 1)
                {
                    this.ApplyAlarmItems(gAlarmItems);
                }

            }
        }

        public void AddGroup(string groupName)
        {
            if (!string.IsNullOrEmpty(groupName))
                foreach (var tag in Kernel.Tag.ViewerTagManager.GetTagsFromGroup(groupName))
                {
                    AddTag(tag, true);
                }

            return;
        }

    }
}
