/*
 * Mirrors edits made in alarm rows onto the tag objects of the document, and hands some of them to
 * the undo history first. A TagAlarmItem row raises property-changing and property-changed
 * notifications. For numeric tags, AlarmsPropertyChanging calls a deviation, freeze or watchdog
 * memento push. AlarmsPropertyChanged copies the edited row value into the matching alarm of the
 * tag and marks the document dirty. Both handlers find the tag the same way: GetTag with the row's
 * WrapperIndex, then FindTagByName to pick the tag by its short name, and both ignore a row that
 * is not among AlarmView's items.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Kernel.Tag;

using TagsEditor.Controls;
using TagsEditor.Controls.TagsList;


namespace TagsEditor
{
    /// <summary>
    /// Class TView - partial
    /// </summary>
    public partial class TView
    {
        /// <summary>
        /// Copies one edited property of an alarm row onto the tag, chosen by args.PropertyName.
        /// Numeric tags take limit, deviation, freeze, watchdog and enumeration settings; boolean
        /// tags take their true and false alarm settings.
        /// </summary>
        public void AlarmsPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Any sender other than a TagAlarmItem, including null, is ignored.
            TagAlarmItem item = sender as TagAlarmItem;
            if (item == null)
            {
                return;
            }

            // The row's position in AlarmView serves only as a membership check here; a null Items
            // collection also counts as -1.
            int wrapperIndex = AlarmView.Items != null ? AlarmView.Items.IndexOf(item) : -1;
            // The loop body returns on its first pass, so a row absent from the list ends the
            // handler without writing anything.
            while (wrapperIndex < 0)
            {
                return;
            }
            
            // The tag is found through the row's own WrapperIndex, not through its position in the
            // list.
            TagWrapper tag = GetTag(item.WrapperIndex);
            Kernel.Tag.ITag newTag = FindTagByName(item.TagName, tag);
            // A row whose name matches no tag of the wrapper changes nothing and leaves the
            // document clean.
            if (newTag == null)
            {
                return;
            }

            Kernel.Tag.ITagNumeric iTagNumeric = newTag as Kernel.Tag.ITagNumeric;
            Kernel.Tag.ITagBool iTagBool = newTag as Kernel.Tag.ITagBool;

            // Numeric is tested first, so a tag that implements both interfaces goes through the
            // numeric switch only.
            if (iTagNumeric != null)
            {
                // Each case writes into the Value of the alarm's setting only when the tag has
                // that alarm object; when it is null the edit is dropped without notice. Property
                // names absent from the switch write nothing.
                switch (args.PropertyName)
                {
                    case "LoLoLimit":
                        if (iTagNumeric.LimitAlarmLoLo != null)
                            iTagNumeric.LimitAlarmLoLo.Limit.Value = item.LoLoLimit;
                        break;
                    case "LoLimit":
                        if (iTagNumeric.LimitAlarmLo != null)
                            iTagNumeric.LimitAlarmLo.Limit.Value = item.LoLimit;
                        break;
                    case "HiLimit":
                        if (iTagNumeric.LimitAlarmHi != null)
                            iTagNumeric.LimitAlarmHi.Limit.Value = item.HiLimit;
                        break;
                    case "HiHiLimit":
                        if (iTagNumeric.LimitAlarmHiHi != null)
                            iTagNumeric.LimitAlarmHiHi.Limit.Value = item.HiHiLimit;
                        break;

                    // The deviation alarm receives two row properties, Variance and TimeToLevelUp,
                    // and the freeze alarm two, DeadBand and FreezeTime.
                    case "Variance":
                        if (iTagNumeric.DeviationAlarm != null)
                            iTagNumeric.DeviationAlarm.Variance.Value = item.Variance;
                        break;
                    case "DeadBand":
                        if (iTagNumeric.FreezeAlarm != null)
                            iTagNumeric.FreezeAlarm.DeadBand.Value = item.DeadBand;
                        break;

                    case "FreezeTime":
                        if (iTagNumeric.FreezeAlarm != null)
                            iTagNumeric.FreezeAlarm.Time.Value = item.FreezeTime;
                        break;
                    // The row property named Time belongs to the watchdog alarm, not to the freeze
                    // alarm.
                    case "Time":
                        if (iTagNumeric.WatchDogAlarm != null)
                            iTagNumeric.WatchDogAlarm.Time.Value = item.Time;
                        break;
                    case "TimeToLevelUp":
                        if (iTagNumeric.DeviationAlarm != null)
                            iTagNumeric.DeviationAlarm.TimeToLevelUp.Value = item.TimeToLevelUp;
                        break;


                    case "LoLoPriority":
                        if (iTagNumeric.LimitAlarmLoLo != null)
                            iTagNumeric.LimitAlarmLoLo.Priority.Value = item.LoLoPriority;
                        break;
                    case "LoPriority":
                        if (iTagNumeric.LimitAlarmLo != null)
                            iTagNumeric.LimitAlarmLo.Priority.Value = item.LoPriority;
                        break;
                    case "HiPriority":
                        if (iTagNumeric.LimitAlarmHi != null)
                            iTagNumeric.LimitAlarmHi.Priority.Value = item.HiPriority;
                        break;
                    case "HiHiPriority":
                        if (iTagNumeric.LimitAlarmHiHi != null)
                            iTagNumeric.LimitAlarmHiHi.Priority.Value = item.HiHiPriority;
                        break;
                    case "FreezePriority":
                        if (iTagNumeric.FreezeAlarm != null)
                            iTagNumeric.FreezeAlarm.Priority.Value = item.FreezePriority;
                        break;
                    case "DeviationPriority":
                        if (iTagNumeric.DeviationAlarm != null)
                            iTagNumeric.DeviationAlarm.Priority.Value = item.DeviationPriority;
                        break;
                    case "WatchDogPriority":
                        if (iTagNumeric.WatchDogAlarm != null)
                            iTagNumeric.WatchDogAlarm.Priority.Value = item.WatchDogPriority;
                        break;


                    // Besides the single alarm's own flag, the tag-wide IsAlarmEnabled is set; the
                    // tag keeps it true while any of its alarms is still enabled.
                    case "LoLoIsEnabled":
                        // In every IsEnabled case the value handed to the tag-wide IsAlarmEnabled
                        // is the row's new flag itself, so setting LoLoIsEnabled to false assigns
                        // false to both the alarm and the tag property.
                        if (iTagNumeric.LimitAlarmLoLo != null)
                        {
                            iTagNumeric.LimitAlarmLoLo.IsEnabled.Value = item.LoLoIsEnabled;
                            iTagNumeric.IsAlarmEnabled = item.LoLoIsEnabled;
                        }
                        break;
                    case "LoIsEnabled":
                        if (iTagNumeric.LimitAlarmLo != null)
                        {
                            iTagNumeric.LimitAlarmLo.IsEnabled.Value = item.LoIsEnabled;
                            iTagNumeric.IsAlarmEnabled = item.LoIsEnabled;
                        }
                        break;
                    case "HiIsEnabled":
                        if (iTagNumeric.LimitAlarmHi != null)
                        {
                            iTagNumeric.LimitAlarmHi.IsEnabled.Value = item.HiIsEnabled;
                            iTagNumeric.IsAlarmEnabled = item.HiIsEnabled;
                        }
                        break;
                    case "HiHiIsEnabled":
                        if (iTagNumeric.LimitAlarmHiHi != null)
                        {
                            iTagNumeric.LimitAlarmHiHi.IsEnabled.Value = item.HiHiIsEnabled;
                            iTagNumeric.IsAlarmEnabled = item.HiHiIsEnabled;
                        }
                        break;
                    case "FreezeIsEnabled":
                        if (iTagNumeric.FreezeAlarm != null)
                        {
                            iTagNumeric.FreezeAlarm.IsEnabled.Value = item.FreezeIsEnabled;
                            iTagNumeric.IsAlarmEnabled = item.FreezeIsEnabled;
                        }
                        break;
                    case "DeviationIsEnabled":
                        if (iTagNumeric.DeviationAlarm != null)
                        {
                            iTagNumeric.DeviationAlarm.IsEnabled.Value = item.DeviationIsEnabled;
                            iTagNumeric.IsAlarmEnabled = item.DeviationIsEnabled;
                        }
                        break;
                    case "WatchDogIsEnabled":
                        if (iTagNumeric.WatchDogAlarm != null)
                        {
                            iTagNumeric.WatchDogAlarm.IsEnabled.Value = item.WatchDogIsEnabled;
                            iTagNumeric.IsAlarmEnabled = item.WatchDogIsEnabled;
                        }
                        break;
                    case "EnumerationIsEnabled":
                        if (iTagNumeric.EnumerationAlarm != null)
                        {
                            iTagNumeric.EnumerationAlarm.IsEnabled.Value = item.EnumerationIsEnabled;
                            iTagNumeric.IsAlarmEnabled = item.EnumerationIsEnabled;
                        }
                        break;

                    // Messages are plain assignments; EnumerationName, the last numeric case,
                    // writes the enumeration alarm's Name rather than a message.
                    case "LoLoMessage":
                        if (iTagNumeric.LimitAlarmLoLo != null)
                            iTagNumeric.LimitAlarmLoLo.Message.Value = item.LoLoMessage;
                        break;
                    case "LoMessage":
                        if (iTagNumeric.LimitAlarmLo != null)
                            iTagNumeric.LimitAlarmLo.Message.Value = item.LoMessage;
                        break;
                    case "HiMessage":
                        if (iTagNumeric.LimitAlarmHi != null)
                            iTagNumeric.LimitAlarmHi.Message.Value = item.HiMessage;
                        break;
                    case "HiHiMessage":
                        if (iTagNumeric.LimitAlarmHiHi != null)
                            iTagNumeric.LimitAlarmHiHi.Message.Value = item.HiHiMessage;
                        break;
                    case "FreezeMessage":
                        if (iTagNumeric.FreezeAlarm != null)
                            iTagNumeric.FreezeAlarm.Message.Value = item.FreezeMessage;
                        break;
                    case "DeviationMessage":
                        if (iTagNumeric.DeviationAlarm != null)
                            iTagNumeric.DeviationAlarm.Message.Value = item.DeviationMessage;
                        break;
                    case "WatchDogMessage":
                        if (iTagNumeric.WatchDogAlarm != null)
                            iTagNumeric.WatchDogAlarm.Message.Value = item.WatchDogMessage;
                        break;
                    case "EnumerationName":
                        if (iTagNumeric.EnumerationAlarm != null)
                            iTagNumeric.EnumerationAlarm.Name.Value = item.EnumerationName;
                        break;
                }
            }
            else if (iTagBool != null)
            {
                // On boolean tags BooleanAlarm holds the True settings and BooleanAlarmFalse holds
                // the False settings.
                switch (args.PropertyName)
                {
                    case "FalsePriority":
                        if (iTagBool.BooleanAlarmFalse != null)
                            iTagBool.BooleanAlarmFalse.Priority.Value = item.FalsePriority;
                        break;
                    case "TruePriority":
                        if (iTagBool.BooleanAlarm != null)
                            iTagBool.BooleanAlarm.Priority.Value = item.TruePriority;
                        break;

                    // The False flag is also assigned to the tag-wide IsAlarmEnabled, in the same
                    // way as the True flag below.
                    case "FalseIsEnabled":
                        if (iTagBool.BooleanAlarmFalse != null)
                        {
                            iTagBool.BooleanAlarmFalse.IsEnabled.Value = item.FalseIsEnabled;
                            iTagBool.IsAlarmEnabled = item.FalseIsEnabled;
                        }
                        break;
                    // As with numeric tags, the tag-wide IsAlarmEnabled is true while either of the
                    // true or false alarms is enabled.
                    case "TrueIsEnabled":
                        if (iTagBool.BooleanAlarm != null)
                        {
                            iTagBool.BooleanAlarm.IsEnabled.Value = item.TrueIsEnabled;
                            iTagBool.IsAlarmEnabled = item.TrueIsEnabled;
                        }
                        break;

                    case "FalseMessage":
                        if (iTagBool.BooleanAlarmFalse != null)
                            iTagBool.BooleanAlarmFalse.Message.Value = item.FalseMessage;
                        break;
                    case "TrueMessage":
                        if (iTagBool.BooleanAlarm != null)
                            iTagBool.BooleanAlarm.Message.Value = item.TrueMessage;
                        break;
                }
            }
            else
            {
                // A tag that is neither numeric nor boolean has no alarm fields to update and
                // leaves the document clean.
                return;
            }

            // Reached for every numeric or boolean tag, even when the property name matched no
            // case or the alarm object was null, so such edits still mark the document dirty.
            Document.IsDirty = true;
        }

        /// <summary>
        /// Before an alarm row changes, the alarm settings of its tag go to the undo history (the
        /// row names the alarm group: Deviation, Freeze, WatchDog...).
        /// </summary>
        public void AlarmsPropertyChanging(object sender, PropertyChangingEventArgs args)
        {
            // The same guards as in AlarmsPropertyChanged apply: a non-row sender, a null item
            // list or a row missing from the list returns without a memento.
            TagAlarmItem item = sender as TagAlarmItem;
            if (item == null || AlarmView.Items == null)
                return;
            // Here the list position is kept and handed to the memento call as a second index,
            // next to the row's WrapperIndex.
            int wrapperIndex = AlarmView.Items.IndexOf(item);
            if (wrapperIndex < 0)
                return;
            // Only numeric tags get mementos; boolean tags and unmatched names return here.
            ITagNumeric numeric = FindTagByName(item.TagName, GetTag(item.WrapperIndex)) as ITagNumeric;
            if (numeric == null)
                return;
            // Just three group names push state; any other property name, such as a single limit
            // or priority, is not recorded by this handler.
            switch (args.PropertyName)
            {
                case "Deviation":
                    PushTagDeviationMemento(numeric, item.WrapperIndex, wrapperIndex);
                    break;
                case "Freeze":
                    PushTagFreezeMemento(numeric, item.WrapperIndex, wrapperIndex);
                    break;
                case "WatchDog":
                    PushTagWatchDogMemento(numeric, item.WrapperIndex, wrapperIndex);
                    break;
            }
        }

        /// <summary>
        /// The tag of an alarm row: the row's wrapped tag itself, or its member of that short name
        /// when the row wraps an array or a folder. Null when none matches.
        /// </summary>
        private ITag FindTagByName(string name, TagWrapper wrapper)
        {
            // A null wrapper or an empty name yields null without searching.
            if (wrapper == null || string.IsNullOrEmpty(name))
                return null;
            // Only wrapped objects implementing ITypeString are searched; anything else yields
            // null.
            ITypeString typeString = wrapper.TagObject as ITypeString;
            if (typeString == null)
                return null;
            var tags = new System.Collections.Generic.List<ITag>();
            // A wrapped ITag is the only candidate; otherwise TagManager.GetAllITags fills the
            // list from the wrapped object.
            if (typeString is ITag single)
                tags.Add(single);
            else
                TagManager.GetAllITags(typeString, tags);
            // The first match in list order wins, so when two tags share a short name the later
            // one is never returned.
            foreach (ITag tag in tags)
            {
                string tagName = tag.Name.ValueString;
                // The comparison is case-sensitive and uses the text after the last slash. For
                // "Plant/Area1/Temp", LastIndexOf gives 11 and the substring from 12 is "Temp"; a
                // name without a slash gives -1 + 1 = 0 and is compared whole.
                if (tagName.Substring(tagName.LastIndexOf('/') + 1) == name)
                    return tag;
            }
            // No match returns null, which both handlers treat as nothing to do.
            return null;
        }
    }
}
