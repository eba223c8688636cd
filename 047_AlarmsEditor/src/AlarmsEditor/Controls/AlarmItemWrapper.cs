/*
 * Wraps one AlarmItem so the alarms editor list can bind to its fields. Each setter raises
 * PropertyChanging before the edit and PropertyChanged after it, and InUndoRedo suppresses only
 * the first of these. The alarm-type booleans are bits in Item.Fields. Assigning a new Tag strips
 * a leading '@', copies the tag's description and clears every alarm flag, Days and
 * NeverDeleteHistory. TagObject clones the alarm stored by setMembers on first read, and Index
 * ties the wrapper to its list row for selection and automation ids.
 */
namespace AlarmsEditor.Controls
{
    using ConfigSuite.Internationalization;
    using ConfigSuite.ProjectSettings;
    using Kernel.Alarm;
    using Kernel.Helpers;
    using Kernel.Messages;
    using Kernel.Tag;
    using System;
    using System.ComponentModel;
    using WPFHelpers.DataVirtualization;

    public class AlarmItemWrapper : INotifyPropertyChanged, INotifyPropertyChanging
    {
        /// <summary>
        /// Every data property reads and writes through this item; it is never null-checked, so a
        /// null item makes those properties throw.
        /// </summary>
        private AlarmItem item;
        /// <summary>
        /// While true, setters skip PropertyChanging but still raise PropertyChanged, so the change
        /// is shown without being reported as a new edit.
        /// </summary>
        private bool inUndoRedo;
        private bool isCloned;
        private bool isCloning;
        private int index;
        private AlarmView view;
        /// <summary>
        /// Stored by setMembers and handed to CloneAlarm on the first TagObject read.
        /// </summary>
        private object sourceAlarm;
        /// <summary>
        /// Holds the clone made by CloneAlarm; stays null until a clone succeeds.
        /// </summary>
        private object itemObject;
        private bool isNew;

        public event CloneAlarmDelegate OnCloneAlarm;

        public AlarmItemWrapper(AlarmItem item, AlarmView view)
        {
            this.item = item;
            this.view = view;
            // Until a row index is assigned, SetSelectedItem sets SelectedIndex to -1 and every
            // automation id starts with "-1".
            Index = -1;
        }

        internal AlarmView GetView()
        {
            return view;
        }

        public AlarmItem Item
        {
            get { return item; }
        }

        public bool NeverDeleteHistory
        {
            get { return Item.NeverDeleteHistory; }
            set
            {
                // An equal value returns at once, so listeners never see a change that did
                // nothing.
                if (value == Item.NeverDeleteHistory)
                    return;
                // PropertyChanging is raised before the item is written, so a listener can still
                // read the old value.
                if (!InUndoRedo)
                    SetChanging("NeverDeleteHistory");
                Item.NeverDeleteHistory = value;
                setChanged("NeverDeleteHistory");
            }
        }

        /// <summary>
        /// A null or non-ICloneable alarm returns before IsCloning is set, so nothing changes.
        /// IsCloning stays true through Clone and the OnCloneAlarm handler. If Clone returns null,
        /// IsCloned stays false and the next TagObject read tries again.
        /// </summary>
        protected void CloneAlarm(object alarm)
        {
            if (!(alarm is ICloneable))
                return;

            IsCloning = true;
            object original = alarm;
            object clone = ((ICloneable)alarm).Clone();
            if (clone != null)
            {
                IsCloned = true;
                itemObject = clone;
            }
            // The handler gets the original alarm, not the clone; the clone is only reachable
            // through ItemObject.
            if (OnCloneAlarm != null)
                OnCloneAlarm(this, original);
            IsCloning = false;
        }

        public object ItemObject
        {
            get { return itemObject; }
        }

        internal object GetSourceAlarm()
        {
            return sourceAlarm;
        }

        protected void setMembers(object alarm)
        {
            sourceAlarm = alarm;
        }

        public object TagObject
        {
            get
            {
                // Only the first successful clone happens here; later reads skip cloning. The
                // getter returns sourceAlarm itself, not the clone.
                if (!IsCloned)
                    CloneAlarm(sourceAlarm);
                return sourceAlarm;
            }
        }

        public void SetSelectedItem()
        {
            // The wrapper built from the row index is what ScrollIntoView receives, after the
            // selection is set.
            DataWrapper<AlarmItemWrapper> wrapper = new DataWrapper<AlarmItemWrapper>(index);
            if (view != null)
            {
                view.AlarmsListBox.SelectedIndex = index;
                view.AlarmsListBox.ScrollIntoView(wrapper);
            }
        }

        public bool IsCloned
        {
            get { return isCloned; }
            private set { isCloned = value; }
        }

        public bool IsCloning
        {
            get { return isCloning; }
            private set { isCloning = value; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public int Days
        {
            get { return Item.Days; }
            set
            {
                if (value == Item.Days)
                    return;
                if (!InUndoRedo)
                    SetChanging("Days");
                Item.Days = value;
                setChanged("Days");
            }
        }

        public string Tag
        {
            get { return Item.Tag; }
            set
            {
                // A null value or the current tag skips the update, but IsNumeric and IsBool are
                // still re-announced below.
                if (value != null && value != Item.Tag)
                {
                    // Example: Item.Tag "Pump1" and value "@Pump1" differ, the '@' is stripped,
                    // the result equals the current tag, and the setter returns before any
                    // notification, including IsNumeric and IsBool.
                    if (value.StartsWith('@'.ToString()))
                    {
                        value = value.Substring(1);
                        if (value == Item.Tag)
                            return;
                    }
                    if (!InUndoRedo)
                        SetChanging("Tag");
                    Item.Tag = value;
                    // The description is copied only when the tag is found; otherwise the previous
                    // TagDescription stays.
                    ITag tag = TagManager.GetITag(Item.Tag);
                    if (tag != null)
                        Item.TagDescription = tag.Description.Value.ToString();
                    // Runs after Tag is written and before Tag's PropertyChanged, so flag
                    // notifications reach listeners first.
                    ResetAlarmFlags();
                    setChanged("Tag");
                }
                setChanged("IsNumeric");
                setChanged("IsBool");
            }
        }

        /// <summary>
        /// Sets InUndoRedo so each cleared flag raises only PropertyChanged. Only flags that differ
        /// from their target raise anything. It ends by setting InUndoRedo to false in every case,
        /// even if it was true before the call.
        /// </summary>
        private void ResetAlarmFlags()
        {
            InUndoRedo = true;
            Hi = false;
            HiHi = false;
            Lo = false;
            LoLo = false;
            Deviation = false;
            Freeze = false;
            WatchDog = false;
            True = false;
            False = false;
            NeverDeleteHistory = false;
            Days = 0;
            InUndoRedo = false;
        }

        public bool IsNew
        {
            get { return isNew; }
            set
            {
                if (isNew == value)
                    return;
                isNew = value;
                setChanged("IsNew");
            }
        }

        /// <summary>
        /// The setter raises no notifications; the flag properties raise their own around it.
        /// </summary>
        public AlarmFields Fields
        {
            get { return Item.Fields; }
            set
            {
                if (value != Item.Fields)
                    Item.Fields = value;
            }
        }

        public bool HiHi
        {
            get { return AlarmUtils.IsChecked(Fields, AlarmFields.HiHi); }
            set
            {
                if (value == HiHi)
                    return;
                if (!InUndoRedo)
                    SetChanging("HiHi");
                // Example: with Fields holding only Hi, setting HiHi true ORs in the HiHi bit and
                // Hi stays set; setting it false clears only the HiHi bit.
                if (value)
                    Fields |= AlarmFields.HiHi;
                else
                    Fields &= ~AlarmFields.HiHi;
                setChanged("HiHi");
            }
        }

        public bool Hi
        {
            get { return AlarmUtils.IsChecked(Fields, AlarmFields.Hi); }
            set
            {
                if (value == Hi)
                    return;
                if (!InUndoRedo)
                    SetChanging("Hi");
                if (value)
                    Fields |= AlarmFields.Hi;
                else
                    Fields &= ~AlarmFields.Hi;
                setChanged("Hi");
            }
        }

        public bool Lo
        {
            get { return AlarmUtils.IsChecked(Fields, AlarmFields.Lo); }
            set
            {
                if (value == Lo)
                    return;
                if (!InUndoRedo)
                    SetChanging("Lo");
                if (value)
                    Fields |= AlarmFields.Lo;
                else
                    Fields &= ~AlarmFields.Lo;
                setChanged("Lo");
            }
        }

        public bool LoLo
        {
            get { return AlarmUtils.IsChecked(Fields, AlarmFields.LoLo); }
            set
            {
                if (value == LoLo)
                    return;
                if (!InUndoRedo)
                    SetChanging("LoLo");
                if (value)
                    Fields |= AlarmFields.LoLo;
                else
                    Fields &= ~AlarmFields.LoLo;
                setChanged("LoLo");
            }
        }

        public bool Deviation
        {
            get { return AlarmUtils.IsChecked(Fields, AlarmFields.Deviation); }
            set
            {
                if (value == Deviation)
                    return;
                if (!InUndoRedo)
                    SetChanging("Deviation");
                if (value)
                    Fields |= AlarmFields.Deviation;
                else
                    Fields &= ~AlarmFields.Deviation;
                setChanged("Deviation");
            }
        }

        public bool Freeze
        {
            get { return AlarmUtils.IsChecked(Fields, AlarmFields.Freeze); }
            set
            {
                if (value == Freeze)
                    return;
                if (!InUndoRedo)
                    SetChanging("Freeze");
                if (value)
                    Fields |= AlarmFields.Freeze;
                else
                    Fields &= ~AlarmFields.Freeze;
                setChanged("Freeze");
            }
        }

        public bool WatchDog
        {
            get { return AlarmUtils.IsChecked(Fields, AlarmFields.WatchDog); }
            set
            {
                if (value == WatchDog)
                    return;
                if (!InUndoRedo)
                    SetChanging("WatchDog");
                if (value)
                    Fields |= AlarmFields.WatchDog;
                else
                    Fields &= ~AlarmFields.WatchDog;
                setChanged("WatchDog");
            }
        }

        public bool True
        {
            get { return AlarmUtils.IsChecked(Fields, AlarmFields.True); }
            set
            {
                if (value == True)
                    return;
                if (!InUndoRedo)
                    SetChanging("True");
                if (value)
                    Fields |= AlarmFields.True;
                else
                    Fields &= ~AlarmFields.True;
                setChanged("True");
            }
        }

        public bool False
        {
            get { return AlarmUtils.IsChecked(Fields, AlarmFields.False); }
            set
            {
                if (value == False)
                    return;
                if (!InUndoRedo)
                    SetChanging("False");
                if (value)
                    Fields |= AlarmFields.False;
                else
                    Fields &= ~AlarmFields.False;
                setChanged("False");
            }
        }

        /// <summary>
        /// Set around undo and redo replays so the replayed changes are not reported as new edits
        /// through PropertyChanging.
        /// </summary>
        public bool InUndoRedo
        {
            get { return inUndoRedo; }
            set { inUndoRedo = value; }
        }

        public Guid Id
        {
            get { return Item.Id; }
            set
            {
                // Unlike the other setters, Id raises no PropertyChanging, only PropertyChanged.
                if (value == Item.Id)
                    return;
                Item.Id = value;
                setChanged("Id");
            }
        }

        public bool IsNumeric
        {
            get
            {
                // An empty or null tag counts as not numeric and logs nothing.
                if (string.IsNullOrEmpty(Tag))
                    return false;

                ITag tag = TagManager.GetITag(Tag);
                if (tag != null)
                {
                    // A numeric tag returns true, and a bool tag returns false without logging.
                    if (tag is ITagNumeric)
                        return true;
                    if (tag is ITagBool)
                        return false;
                }

                // A tag that is missing or neither numeric nor bool logs an error tied to this
                // alarm's Id and returns false. This path dereferences GetView().Document, so it
                // needs a non-null view.
                LogLevel.MessageSeverity severity = LogLevel.MessageSeverity.Error;
                string format = StringTable.Alarm_ErrorTag;
                // When the tag is not found, the typed name and the default EnumTagType go into
                // the message.
                string name = tag != null ? tag.AtomicName : Tag;
                EnumTagType type = tag != null ? tag.Type : default(EnumTagType);
                Logger.Log(severity, new MessageData(string.Format(format, name, type), GetView().Document.FullNameDocument, null, GetView().Document.Path, new AlarmEditorReference(Id)));
                return false;
            }
        }

        public bool IsBool
        {
            // Unlike IsNumeric, this getter never logs, whether the tag is missing or of another
            // type.
            get
            {
                if (string.IsNullOrEmpty(Tag))
                    return false;

                ITag tag = TagManager.GetITag(Tag);
                if (tag != null && tag is ITagBool)
                    return true;
                return false;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void setChanged(string prop)
        {
            // Handlers run on the caller's thread before the setter returns.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public event PropertyChangingEventHandler PropertyChanging;

        protected void SetChanging(string name)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(name));
        }

        /// <summary>
        /// Each id is the row index followed by a fixed suffix, e.g. index 3 gives "3ExpAlarms", so
        /// ids are unique while indexes are distinct. Setting Index raises no PropertyChanged, so
        /// bindings to these ids are not told when the index changes.
        /// </summary>
        public string ExpAlarmsAutomationId
        {
            get { return index.ToString() + "ExpAlarms"; }
        }

        public string TPAlarmAutomationId
        {
            get { return index.ToString() + "tpAlarm"; }
        }

        public string TxtDaysAutomationId
        {
            get { return index.ToString() + "txtDays"; }
        }

        public string ChkHiAutomationId
        {
            get { return index.ToString() + "chkHi"; }
        }

        public string ChkHiHiAutomationId
        {
            get { return index.ToString() + "chkHiHi"; }
        }

        public string ChkLoAutomationId
        {
            get { return index.ToString() + "chkLo"; }
        }

        public string ChkLoLoAutomationId
        {
            get { return index.ToString() + "chkLoLo"; }
        }

        public string ChkDeviationAutomationId
        {
            get { return index.ToString() + "chkDeviation"; }
        }

        public string ChkFreezeAutomationId
        {
            get { return index.ToString() + "chkFreeze"; }
        }

        public string ChkWatchDogAutomationId
        {
            get { return index.ToString() + "chkWatchDog"; }
        }

        public string ChkTrueAutomationId
        {
            get { return index.ToString() + "chkTrue"; }
        }

        public string ChkFalseAutomationId
        {
            get { return index.ToString() + "chkFalse"; }
        }

        public string ChkNeverDeleteHistoryAutomationId
        {
            get { return index.ToString() + "chkNeverDeleteHistory"; }
        }
    }
}
