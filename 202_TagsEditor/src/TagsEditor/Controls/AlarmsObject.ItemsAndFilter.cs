/*
 * Builds the alarm rows this control shows for tags, and filters the view over those rows by tag
 * name and tag type. CreateAlarmItem turns one tag and the saved alarm-history list into a
 * TagAlarmItem. Its RowIndex is the current count of alarmItems, so rows are numbered in sequence
 * only if each one is added right after it is created. The Register methods pass one handler to
 * every row that already exists, so rows added later do not get it. Typing in txtFilter updates
 * filterText, and confirming the type dialog updates ignoredNames; both then refresh View, and
 * Filter decides per row from those two fields.
 */
#pragma warning disable CS1591

using System.ComponentModel;
using System.Linq;

namespace TagsEditor.Controls {
    
    
    /// <summary>
    /// AlarmsObject
    /// </summary>
    public partial class AlarmsObject : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged, System.IDisposable, System.Windows.Markup.IComponentConnector {

        private TagsEditor.Controls.TagAlarmItem CreateAlarmItem(Kernel.Tag.ITag t, int index, System.Collections.Generic.List<AlarmsEditor.AlarmItem> adItem) {
            var item = new TagsEditor.Controls.TagAlarmItem();
      // Keeps only the last path segment of the tag name. For "Plant/Line1/Temp", LastIndexOf
      // gives 11, Remove(0, 12) leaves "Temp", and a name with no '/' gets -1 + 1 = 0 characters
      // removed and is unchanged.
      string tag_name = t.Name.ValueString.Remove(0, t.Name.ValueString.LastIndexOf('/') + 1);

            item.TagName = tag_name;
            item.WrapperIndex = index;
            // Taken before the item is added, so the first row gets 0, the next 1, and so on.
            item.RowIndex = alarmItems.Count;
            // History entries are matched on the short name, not the full path. The first match
            // wins and any later duplicates are ignored.
            var alarm_item = adItem.FirstOrDefault(a => a.Tag == item.TagName);
            if (alarm_item != null)
            {
                item.SaveAlarmHistory = true;
                // NeverDeleteHistory is stored as "0", the same value used when no history entry
                // exists; SaveAlarmHistory tells the two cases apart.
                item.DaysToKeep = alarm_item.NeverDeleteHistory ? "0" : alarm_item.Days.ToString();
            }
            else
            {
                item.SaveAlarmHistory = false;
                item.DaysToKeep = "0";
            }

            item.TagType = t.Type.ToString();

            // The numeric and boolean checks are separate ifs, not else-if, so a tag matching both
            // interfaces fills both sets of fields.
            if (t is Kernel.Tag.ITagNumeric tag) {
                item.IsNumeric = true;
                if (t.Type == Kernel.Tag.EnumTagType.Float)
                    item.IsFloat = true;

                // In every block below, a disabled alarm gets placeholder values ("0" for numbers,
                // "" for text) and its alarm object is not read at all.
                bool enabled = tag.IsLimitAlarmLoLoEnabled;
                item.LoLoIsEnabled = enabled;
                item.LoLoLimit = enabled ? tag.LimitAlarmLoLo.Limit.ValueString : "0";
                item.LoLoMessage = enabled ? tag.LimitAlarmLoLo.Message.ValueString : "";
                item.LoLoPriority = enabled ? tag.LimitAlarmLoLo.Priority.ValueString : "0";

                enabled = tag.IsLimitAlarmLoEnabled;
                item.LoIsEnabled = enabled;
                item.LoLimit = enabled ? tag.LimitAlarmLo.Limit.ValueString : "0";
                item.LoMessage = enabled ? tag.LimitAlarmLo.Message.ValueString : "";
                item.LoPriority = enabled ? tag.LimitAlarmLo.Priority.ValueString : "0";

                enabled = tag.IsLimitAlarmHiEnabled;
                item.HiIsEnabled = enabled;
                item.HiLimit = enabled ? tag.LimitAlarmHi.Limit.ValueString : "0";
                item.HiMessage = enabled ? tag.LimitAlarmHi.Message.ValueString : "";
                item.HiPriority = enabled ? tag.LimitAlarmHi.Priority.ValueString : "0";

                enabled = tag.IsLimitAlarmHiHiEnabled;
                item.HiHiIsEnabled = enabled;
                item.HiHiLimit = enabled ? tag.LimitAlarmHiHi.Limit.ValueString : "0";
                item.HiHiMessage = enabled ? tag.LimitAlarmHiHi.Message.ValueString : "";
                item.HiHiPriority = enabled ? tag.LimitAlarmHiHi.Priority.ValueString : "0";

                enabled = tag.IsDeviationAlarmEnabled;
                item.DeviationIsEnabled = enabled;
                item.Variance = enabled ? tag.DeviationAlarm.Variance.ValueString : "0";
                // Unlike the other numeric fields of a disabled alarm, TimeToLevelUp defaults to
                // an empty string rather than "0".
                item.TimeToLevelUp = enabled ? tag.DeviationAlarm.TimeToLevelUp.ValueString : "";
                item.DeviationMessage = enabled ? tag.DeviationAlarm.Message.ValueString : "";
                item.DeviationPriority = enabled ? tag.DeviationAlarm.Priority.ValueString : "0";

                enabled = tag.IsFreezeAlarmEnabled;
                item.FreezeIsEnabled = enabled;
                item.DeadBand = enabled ? tag.FreezeAlarm.DeadBand.ValueString : "0";
                item.FreezeTime = enabled ? tag.FreezeAlarm.Time.ValueString : "0";
                item.FreezeMessage = enabled ? tag.FreezeAlarm.Message.ValueString : "";
                item.FreezePriority = enabled ? tag.FreezeAlarm.Priority.ValueString : "0";

                enabled = tag.IsWatchDogAlarmEnabled;
                item.WatchDogIsEnabled = enabled;
                item.Time = enabled ? tag.WatchDogAlarm.Time.ValueString : "0";
                item.WatchDogMessage = enabled ? tag.WatchDogAlarm.Message.ValueString : "";
                item.WatchDogPriority = enabled ? tag.WatchDogAlarm.Priority.ValueString : "0";

                enabled = tag.IsEnumerationAlarmEnabled;
                item.EnumerationIsEnabled = enabled;
                item.EnumerationName = enabled ? tag.EnumerationAlarm.Name.ValueString : "";
            }

            if (t is Kernel.Tag.ITagBool tagBool) {
                item.IsBoolean = true;
                bool enabled = tagBool.IsBooleanAlarmTrueEnabled;
                item.TrueIsEnabled = enabled;
                item.TrueMessage = enabled ? tagBool.BooleanAlarm.Message.ValueString : "";
                item.TruePriority = enabled ? tagBool.BooleanAlarm.Priority.ValueString : "0";

                enabled = tagBool.IsBooleanAlarmFalseEnabled;
                item.FalseIsEnabled = enabled;
                item.FalseMessage = enabled ? tagBool.BooleanAlarmFalse.Message.ValueString : "";
                item.FalsePriority = enabled ? tagBool.BooleanAlarmFalse.Priority.ValueString : "0";
            }

            return item;
        }

        public void RegisterItemsPropertyChanged(PropertyChangedEventHandler handler) {
            // Does nothing before the rows exist; it only covers rows present at the time of the
            // call.
            if (alarmItems != null) {
                foreach (var item in alarmItems)
                    item.RegisterOnPropertyChanged(handler);
            }
        }

        public void RegisterItemsPropertyChanging(PropertyChangingEventHandler handler) {
            if (alarmItems != null) {
                foreach (var item in alarmItems)
                    item.RegisterOnPropertyChanging(handler);
            }
        }

        public System.ComponentModel.ICollectionView View
        {
            get
            {
                return this.itemsView;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<TagsEditor.Controls.TagAlarmItem> Items
        {
            get
            {
                // When no rows exist, each call returns a new empty collection, so anything added
                // to it is not kept and two calls give different instances.
                if (alarmItems == null)
                {
                    return new System.Collections.ObjectModel.ObservableCollection<TagsEditor.Controls.TagAlarmItem>();
                }

                return alarmItems;
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler expected;
                // Lock-free subscription: combine the handler with a snapshot, then publish it
                // only if the field still holds that snapshot. If another thread changed the field
                // first, CompareExchange returns the new value and the loop retries from it, so no
                // concurrent add or remove is lost.
                System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
                do
                {
                    expected = current;
                    System.ComponentModel.PropertyChangedEventHandler updated = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, updated, expected);
                }
                while ((object)current != (object)expected);
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler expected;
                System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
                do
                {
                    expected = current;
                    // Same retry loop as add. Removing a handler that was never added leaves the
                    // list unchanged.
                    System.ComponentModel.PropertyChangedEventHandler updated = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, updated, expected);
                }
                while ((object)current != (object)expected);
            }
        }

        private void RaisePropertyChanged(string propername)
        {
            System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propername);
            // Does nothing when there are no subscribers; otherwise the control itself is passed
            // as the sender.
            if (this.propertyChangedHandler != null)
            {
                this.propertyChangedHandler(this, e);
            }
        }

                private void OnFilterTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
                {
                    // The text is stored before Refresh so that Filter reads the new value.
                    this.filterText = this.txtFilter.Text;
                    this.View.Refresh();
                }

                private bool Filter(object item)
                {
                    var tag=item as TagsEditor.Controls.TagAlarmItem;
                    bool select = true;
                    if(tag!=null)
                    {
                        // Case-insensitive prefix match done by upper-casing both strings, so "te"
                        // matches "Temp" but not "ATemp". An empty filter keeps every name.
                        if( !string.IsNullOrEmpty(this.filterText))
                            select=tag.TagName.ToUpper().StartsWith(this.filterText.ToUpper());
                        // With no type list set, only the name test applies. Otherwise a row that
                        // passes the name test is kept only if its TagType is in ignoredNames.
                        if(this.ignoredNames==null)
                            return select;
                        if(select)
                            return this.ignoredNames.Contains(tag.TagType);
                        
                    }
                    // Objects that are not TagAlarmItem always pass.
                    return select;
                }
                
                private void OnFilterTypeClicked(object sender, System.Windows.RoutedEventArgs e)
                {
                    // The dialog starts from the current type list. Only a true result applies the
                    // new selection; Cancel or closing the window leaves the filter and view
                    // unchanged.
                    var dlg = new FilterTypeDlg(this.ignoredNames);
                var res=dlg.ShowDialog();
                    if (res.HasValue && res.Value)
                    {
                        this.ignoredNames=dlg.SelectedTypes;
                        this.View.Refresh();
                    }
                }
    }
}

#pragma warning restore CS1591
