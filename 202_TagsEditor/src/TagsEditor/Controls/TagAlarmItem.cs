/*
 * Keeps one tag's alarm settings as a bindable row item, with limits, messages and priorities for
 * each alarm kind held as strings. Each alarm setter ignores text equal to the stored value and
 * silently drops text that VerifyAlarmLimit cannot parse. Otherwise it raises PropertyChanging
 * with the alarm group's name, such as "LoLo" or "Deviation", then stores the value and raises
 * PropertyChanged with the property's own name. The Register methods drop earlier subscriptions
 * that share the handler's method, so repeated registration leaves one entry. The Enumerations
 * choices are read lazily from project settings on first access.
 */
using ConfigSuite.ProjectSettings;
using Kernel.Alarm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace TagsEditor.Controls
{
    /// <summary>
    /// Only the alarm properties raise events; the tag descriptors above HasAlarm change silently,
    /// so listeners learn nothing when they are reassigned.
    /// </summary>
    public class TagAlarmItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Stored as given, with no equality check or notification.
        /// </summary>
        private string tagName;

        public string TagName
        {
            get { return this.tagName; }
            set
            {
                this.tagName = value;
            }
        }

        /// <summary>
        /// The equality check only skips the assignment; no event is raised either way.
        /// </summary>
        private int wrapperIndex;

        public int WrapperIndex
        {
            get { return this.wrapperIndex; }
            set 
            {
                if (this.wrapperIndex == value)
                    return;

                this.wrapperIndex = value;
            }
        }

        /// <summary>
        /// Same pattern as WrapperIndex: the value is stored without notifying listeners.
        /// </summary>
        private int rowIndex;

        public int RowIndex
        {
            get { return this.rowIndex; }
            set 
            {
                if (this.rowIndex == value) {
                    return;
                }

                this.rowIndex = value;
            }
        }

        /// <summary>
        /// Kept as plain text; nothing in this class reads it.
        /// </summary>
        private String tagType;

        public String TagType
        {
            get { return this.tagType; }
            set
            {
                this.tagType = value;
            }
        }

        /// <summary>
        /// One of the two inputs to HasAlarm.
        /// </summary>
        private bool isNumeric;

        public bool IsNumeric
        {
            get { return this.isNumeric; }
            set
            {
                this.isNumeric = value;
            }
        }

        /// <summary>
        /// Chooses double or int parsing for limit-style values. Changing it later does not
        /// revalidate limits already stored, so an integer tag switched from float keeps a value
        /// such as "1.5".
        /// </summary>
        private bool isFloat;

        public bool IsFloat
        {
            get { return this.isFloat; }
            set
            {
                this.isFloat = value;
            }
        }

        /// <summary>
        /// The other input to HasAlarm; like IsNumeric it raises no event.
        /// </summary>
        private bool isBoolean;

        public bool IsBoolean
        {
            get { return this.isBoolean; }
            set 
            {
                if (this.isBoolean == value)
                    return;

                this.isBoolean = value;
            }
        }

        /// <summary>
        /// Computed on each read from IsNumeric and IsBoolean, with no change notification of its
        /// own, so a binding reads it again only when refreshed by other means.
        /// </summary>
        public bool HasAlarm
        {
            get { return this.IsNumeric || this.IsBoolean; }
        }

        /// <summary>
        /// The LoLo enable flag, limit, message and priority all raise PropertyChanging with the
        /// shared key "LoLo", so a PropertyChanging listener sees the group and not which field
        /// changed.
        /// </summary>
        private bool loLoIsEnabled;

        public bool LoLoIsEnabled
        {
            get { return this.loLoIsEnabled; }
            set
            {
                if (this.loLoIsEnabled == value)
                    return;

                // PropertyChanging fires before the field is written, so a handler that reads this
                // item still sees the old state.
                this.SetChanging("LoLo");
                this.loLoIsEnabled = value;
                this.Changed("LoLoIsEnabled");
            }
        }

        /// <summary>
        /// The "0" default passes both integer and double parsing, so an untouched limit is always
        /// valid.
        /// </summary>
        private string loLoLimit = "0";

        public string LoLoLimit
        {
            get { return this.loLoLimit; }
            set
            {
                // The equality test comes before validation, so re-entering the stored text fires
                // no events at all.
                if (this.loLoLimit == value)
                    return;

                // Limits accept at most one percent sign. "15%" is checked as "15" and parsed as a
                // double even on an integer tag; "5%%" and, on an integer tag, "1.5" are rejected.
                // A rejected value is dropped without any event, and the old text stays.
                if (!this.VerifyAlarmLimit(this.IsFloat, value, true))
                    return;

                this.SetChanging("LoLo");
                this.loLoLimit = value;
                this.Changed("LoLoLimit");
            }
        }

        /// <summary>
        /// Messages are free text with no validation; the default is null, not an empty string.
        /// </summary>
        private string loLoMessage;

        public string LoLoMessage
        {
            get { return this.loLoMessage; }
            set
            {
                if (this.loLoMessage == value)
                    return;

                this.SetChanging("LoLo");
                this.loLoMessage = value;
                this.Changed("LoLoMessage");
            }
        }

        /// <summary>
        /// Priorities start at "0" and must parse as an int.
        /// </summary>
        private string loLoPriority = "0";

        public string LoLoPriority
        {
            get { return this.loLoPriority; }
            set
            {
                if (this.loLoPriority == value)
                    return;

                // With isFloat false and no percent allowed, "2" and "-1" pass while "2.5" and
                // "3%" are rejected.
                if (!this.VerifyAlarmLimit(false, value, false))
                    return;

                this.SetChanging("LoLo");
                this.loLoPriority = value;
                this.Changed("LoLoPriority");
            }
        }

        /// <summary>
        /// The Lo group mirrors LoLo: all four properties raise PropertyChanging as "Lo".
        /// </summary>
        private bool loIsEnabled;

        public bool LoIsEnabled
        {
            get { return this.loIsEnabled; }
            set
            {
                if (this.loIsEnabled == value)
                    return;

                this.SetChanging("Lo");
                this.loIsEnabled = value;
                this.Changed("LoIsEnabled");
            }
        }

        private string loLimit = "0";

        public string LoLimit
        {
            get { return this.loLimit; }
            set
            {
                if (this.loLimit == value)
                    return;

                // Same rule as LoLoLimit: the number follows IsFloat and may carry one percent
                // sign.
                if (!this.VerifyAlarmLimit(this.IsFloat, value, true))
                    return;

                this.SetChanging("Lo");
                this.loLimit = value;
                this.Changed("LoLimit");
            }
        }

        private string loMessage;

        public string LoMessage
        {
            get { return this.loMessage; }
            set
            {
                if (this.loMessage == value)
                    return;

                this.SetChanging("Lo");
                this.loMessage = value;
                this.Changed("LoMessage");
            }
        }

        private string loPriority = "0";

        public string LoPriority
        {
            get { return this.loPriority; }
            set
            {
                if (this.loPriority == value)
                    return;

                // Integer-only, like every priority in this class.
                if (!this.VerifyAlarmLimit(false, value, false))
                    return;

                this.SetChanging("Lo");
                this.loPriority = value;
                this.Changed("LoPriority");
            }
        }

        /// <summary>
        /// The Hi group mirrors LoLo, with the changing key "Hi".
        /// </summary>
        private bool hiIsEnabled;

        public bool HiIsEnabled
        {
            get { return this.hiIsEnabled; }
            set
            {
                if (this.hiIsEnabled == value)
                    return;

                this.SetChanging("Hi");
                this.hiIsEnabled = value;
                this.Changed("HiIsEnabled");
            }
        }

        private String hiLimit = "0";

        public string HiLimit
        {
            get { return this.hiLimit; }
            set
            {
                if (this.hiLimit == value)
                    return;

                // Accepts the same forms as the other limits, e.g. "90%" or, on a float tag,
                // "90.5".
                if (!this.VerifyAlarmLimit(this.IsFloat, value, true))
                    return;

                this.SetChanging("Hi");
                this.hiLimit = value;
                this.Changed("HiLimit");
            }
        }

        private String hiMessage;

        public string HiMessage
        {
            get { return this.hiMessage; }
            set
            {
                if (this.hiMessage == value)
                    return;

                this.SetChanging("Hi");
                this.hiMessage = value;
                this.Changed("HiMessage");
            }
        }

        private String hiPriority = "0";

        public string HiPriority
        {
            get { return this.hiPriority; }
            set
            {
                if (this.hiPriority == value)
                    return;

                if (!this.VerifyAlarmLimit(false, value, false))
                    return;

                this.SetChanging("Hi");
                this.hiPriority = value;
                this.Changed("HiPriority");
            }
        }

        /// <summary>
        /// The HiHi group mirrors LoLo, with the changing key "HiHi".
        /// </summary>
        private bool hiHiIsEnabled;

        public bool HiHiIsEnabled
        {
            get { return this.hiHiIsEnabled; }
            set
            {
                if (this.hiHiIsEnabled == value)
                    return;

                this.SetChanging("HiHi");
                this.hiHiIsEnabled = value;
                this.Changed("HiHiIsEnabled");
            }
        }

        private String hiHiLimit = "0";

        public string HiHiLimit
        {
            get { return this.hiHiLimit; }
            set
            {
                if (this.hiHiLimit == value)
                    return;

                // Same percent-aware check as the other three limits.
                if (!this.VerifyAlarmLimit(this.IsFloat, value, true))
                    return;

                this.SetChanging("HiHi");
                this.hiHiLimit = value;
                this.Changed("HiHiLimit");
            }
        }

        private String hiHiMessage;

        public string HiHiMessage
        {
            get { return this.hiHiMessage; }
            set
            {
                if (this.hiHiMessage == value)
                    return;

                this.SetChanging("HiHi");
                this.hiHiMessage = value;
                this.Changed("HiHiMessage");
            }
        }

        private String hiHiPriority = "0";

        public string HiHiPriority
        {
            get { return this.hiHiPriority; }
            set
            {
                if (this.hiHiPriority == value)
                    return;

                if (!this.VerifyAlarmLimit(false, value, false))
                    return;

                this.SetChanging("HiHi");
                this.hiHiPriority = value;
                this.Changed("HiHiPriority");
            }
        }

        /// <summary>
        /// The Deviation group raises PropertyChanging as "Deviation" for its flag, variance, time,
        /// message and priority.
        /// </summary>
        private bool deviationIsEnabled;

        public bool DeviationIsEnabled
        {
            get { return this.deviationIsEnabled; }
            set
            {
                if (this.deviationIsEnabled == value)
                    return;

                this.SetChanging("Deviation");
                this.deviationIsEnabled = value;
                this.Changed("DeviationIsEnabled");
            }
        }

        private String variance = "0";

        public string Variance
        {
            get { return this.variance; }
            set
            {
                if (this.variance == value)
                    return;

                // No percent flag here, so "5%" is rejected; the number is double or int according
                // to IsFloat.
                if (!this.VerifyAlarmLimit(this.IsFloat, value))
                    return;

                this.SetChanging("Deviation");
                this.variance = value;
                this.Changed("Variance");
            }
        }

        private String timeToLevelUp = "0";

        public string TimeToLevelUp
        {
            get { return this.timeToLevelUp; }
            set
            {
                if (this.timeToLevelUp == value)
                    return;

                // The time value must be a whole number whatever IsFloat says.
                if (!this.VerifyAlarmLimit(false, value))
                    return;

                this.SetChanging("Deviation");
                this.timeToLevelUp = value;
                this.Changed("TimeToLevelUp");
            }
        }

        private String deviationMessage;

        public string DeviationMessage
        {
            get { return this.deviationMessage; }
            set
            {
                if (this.deviationMessage == value)
                    return;

                this.SetChanging("Deviation");
                this.deviationMessage = value;
                this.Changed("DeviationMessage");
            }
        }

        private String deviationPriority = "0";

        public string DeviationPriority
        {
            get { return this.deviationPriority; }
            set
            {
                if (this.deviationPriority == value)
                    return;

                // Checked as an integer, as in the four limit groups.
                if (!this.VerifyAlarmLimit(false, value))
                    return;

                this.SetChanging("Deviation");
                this.deviationPriority = value;
                this.Changed("DeviationPriority");
            }
        }

        /// <summary>
        /// The Freeze group raises PropertyChanging as "Freeze" for all of its properties.
        /// </summary>
        private bool freezeIsEnabled;

        public bool FreezeIsEnabled
        {
            get { return this.freezeIsEnabled; }
            set
            {
                if (this.freezeIsEnabled == value)
                    return;

                this.SetChanging("Freeze");
                this.freezeIsEnabled = value;
                this.Changed("FreezeIsEnabled");
            }
        }

        private String deadBand = "0";

        public string DeadBand
        {
            get { return this.deadBand; }
            set
            {
                if (this.deadBand == value)
                    return;

                // Follows IsFloat with no percent allowed.
                if (!this.VerifyAlarmLimit(this.IsFloat, value))
                    return;

                this.SetChanging("Freeze");
                this.deadBand = value;
                this.Changed("DeadBand");
            }
        }

        private String freezeTime = "0";

        public string FreezeTime
        {
            get { return this.freezeTime; }
            set
            {
                if (this.freezeTime == value)
                    return;

                // Unlike the watchdog Time, this time value follows IsFloat, so "2.5" is accepted
                // on a float tag and rejected on an integer one.
                if (!this.VerifyAlarmLimit(this.IsFloat, value))
                    return;

                this.SetChanging("Freeze");
                this.freezeTime = value;
                this.Changed("FreezeTime");
            }
        }

        private String freezeMessage;

        public string FreezeMessage
        {
            get { return this.freezeMessage; }
            set
            {
                if (this.freezeMessage == value)
                    return;

                this.SetChanging("Freeze");
                this.freezeMessage = value;
                this.Changed("FreezeMessage");
            }
        }

        private String freezePriority = "0";

        public string FreezePriority
        {
            get { return this.freezePriority; }
            set
            {
                if (this.freezePriority == value)
                    return;

                if (!this.VerifyAlarmLimit(false, value))
                    return;

                this.SetChanging("Freeze");
                this.freezePriority = value;
                this.Changed("FreezePriority");
            }
        }

        /// <summary>
        /// The WatchDog group raises PropertyChanging as "WatchDog".
        /// </summary>
        private bool watchDogIsEnabled;

        public bool WatchDogIsEnabled
        {
            get { return this.watchDogIsEnabled; }
            set
            {
                if (this.watchDogIsEnabled == value)
                    return;

                this.SetChanging("WatchDog");
                this.watchDogIsEnabled = value;
                this.Changed("WatchDogIsEnabled");
            }
        }

        private String time = "0";

        public string Time
        {
            get { return this.time; }
            set
            {
                if (this.time == value)
                    return;

                // Integer-only: "30" passes, "30.5" does not.
                if (!this.VerifyAlarmLimit(false, value))
                    return;

                this.SetChanging("WatchDog");
                this.time = value;
                this.Changed("Time");
            }
        }

        private string watchDogMessage;

        public string WatchDogMessage
        {
            get { return this.watchDogMessage; }
            set
            {
                if (this.watchDogMessage == value)
                    return;

                this.SetChanging("WatchDog");
                this.watchDogMessage = value;
                this.Changed("WatchDogMessage");
            }
        }

        private String watchDogPriority = "0";

        public string WatchDogPriority
        {
            get { return this.watchDogPriority; }
            set
            {
                if (this.watchDogPriority == value)
                    return;

                if (!this.VerifyAlarmLimit(false, value))
                    return;

                this.SetChanging("WatchDog");
                this.watchDogPriority = value;
                this.Changed("WatchDogPriority");
            }
        }

        /// <summary>
        /// The True group has no limit, only enable flag, message and priority, all keyed "True".
        /// </summary>
        private bool trueIsEnabled;

        public bool TrueIsEnabled
        {
            get { return this.trueIsEnabled; }
            set
            {
                if (this.trueIsEnabled == value)
                    return;

                this.SetChanging("True");
                this.trueIsEnabled = value;
                this.Changed("TrueIsEnabled");
            }
        }

        private String trueMessage;

        public string TrueMessage
        {
            get { return this.trueMessage; }
            set
            {
                if (this.trueMessage == value)
                    return;

                this.SetChanging("True");
                this.trueMessage = value;
                this.Changed("TrueMessage");
            }
        }

        private String truePriority = "0";

        public string TruePriority
        {
            get { return this.truePriority; }
            set
            {
                if (this.truePriority == value)
                    return;

                // Integer-only priority check.
                if (!this.VerifyAlarmLimit(false, value))
                    return;

                this.SetChanging("True");
                this.truePriority = value;
                this.Changed("TruePriority");
            }
        }

        /// <summary>
        /// The False group matches True, keyed "False".
        /// </summary>
        private bool falseIsEnabled;

        public bool FalseIsEnabled
        {
            get { return this.falseIsEnabled; }
            set
            {
                if (this.falseIsEnabled == value)
                    return;

                this.SetChanging("False");
                this.falseIsEnabled = value;
                this.Changed("FalseIsEnabled");
            }
        }

        private String falseMessage;

        public string FalseMessage
        {
            get { return this.falseMessage; }
            set
            {
                if (this.falseMessage == value)
                    return;

                this.SetChanging("False");
                this.falseMessage = value;
                this.Changed("FalseMessage");
            }
        }

        private String falsePriority = "0";

        public string FalsePriority
        {
            get { return this.falsePriority; }
            set
            {
                if (this.falsePriority == value)
                    return;

                if (!this.VerifyAlarmLimit(false, value))
                    return;

                this.SetChanging("False");
                this.falsePriority = value;
                this.Changed("FalsePriority");
            }
        }

        /// <summary>
        /// Enabling the enumeration alarm and choosing a name both raise PropertyChanging as
        /// "Enumeration".
        /// </summary>
        private bool enumerationIsEnabled;

        public bool EnumerationIsEnabled
        {
            get { return this.enumerationIsEnabled; }
            set
            {
                if (this.enumerationIsEnabled == value)
                    return;

                this.SetChanging("Enumeration");
                this.enumerationIsEnabled = value;
                this.Changed("EnumerationIsEnabled");
            }
        }

        /// <summary>
        /// Starts as "", which matches the blank first entry that Enumerations always begins with.
        /// </summary>
        private string enumerationName = "";

        public string EnumerationName
        {
            get { return this.enumerationName; }
            set
            {
                if (this.enumerationName == value)
                    return;

                this.SetChanging("Enumeration");
                this.enumerationName = value;
                this.Changed("EnumerationName");
            }
        }

        /// <summary>
        /// Null until first read; the getter fills it and keeps it for this item.
        /// </summary>
        private List<string> enumerations;

        public List<string> Enumerations
        {
            get
            {
                // Built once. Later changes to the project's enumeration config are not picked up
                // unless a list is assigned, or null is assigned so the next read rebuilds it.
                if (this.enumerations == null)
                {
                    // The leading "" gives the list a blank choice, matching the empty default of
                    // EnumerationName.
                    this.enumerations = new List<string> { "" };

                    foreach (var sEnumeration in ProjectSettingsHandler.AlarmEnumerationConfig)
                    {
                        // Each config entry is deserialized. Entries that yield null are skipped,
                        // so the list holds "" plus one name per readable entry, duplicates
                        // included.
                        var deserializeEnumeration = AlarmEnumeration.Deserialize(sEnumeration);
                        if (deserializeEnumeration != null)
                        {
                            this.enumerations.Add(deserializeEnumeration.Name);
                        }
                    }
                }

                return this.enumerations;
            }
            // Unlike the other setters this one has no equality check and raises no
            // PropertyChanging, only PropertyChanged.
            set
            {
                this.enumerations = value;
                this.Changed("Enumerations");
            }
        }

        /// <summary>
        /// Alarm history settings raise PropertyChanging as "AlarmHistoryProperty".
        /// </summary>
        private bool saveAlarmHistory;

        public bool SaveAlarmHistory
        {
            get { return this.saveAlarmHistory; }
            set
            {
                if (this.saveAlarmHistory == value)
                    return;

                this.SetChanging("AlarmHistoryProperty");
                this.saveAlarmHistory = value;
                this.Changed("SaveAlarmHistory");
            }
        }

        private string daysToKeep = "0";

        public string DaysToKeep
        {
            get { return this.daysToKeep; }
            set
            {
                if (this.daysToKeep == value)
                    return;

                // Integer-only, so "30" passes and "30.5" or "" is rejected; negative whole
                // numbers also pass.
                if (!this.VerifyAlarmLimit(false, value))
                    return;

                this.SetChanging("AlarmHistoryProperty");
                this.daysToKeep = value;
                this.Changed("DaysToKeep");
            }
        }

        /// <summary>
        /// Reports only whether the text parses. The parsed number is thrown away and no range is
        /// checked, so the caller stores the original text unchanged. The TryParse overloads used
        /// read the current culture, so the decimal separator accepted by a float check depends on
        /// it.
        /// </summary>
        private bool VerifyAlarmLimit(bool isFloat, string value, bool only_one_perc = false) 
        {
            // Set when a percent sign was stripped; it forces the double branch below.
            bool isPercent = false;

            // Only limit setters pass only_one_perc. For them a null value reaches Contains and
            // throws; other callers fall through to TryParse, which returns false for null.
            if (only_one_perc && value.Contains("%"))
            {
                // "5%%" counts two signs and is rejected before any parsing.
                if (value.Count(c => c == '%') > 1)
                    return false;

                // The position of the sign is not checked, so "%20" and "2%0" both become "20" and
                // pass.
                value = value.Replace("%", "");
                isPercent = true;
            }

            // A percent value is always parsed as a double, so "12.5%" passes even when isFloat is
            // false.
            if (isFloat || isPercent)
            {
                double test;
                if (!double.TryParse(value, out test))
                    return false;
            }
            else
            {
                int test;
                // int.TryParse rejects decimals and values beyond the int range, e.g.
                // "3000000000".
                if (!int.TryParse(value, out test))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Carries alarm group names such as "LoLo" rather than property names.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raised by the setters before the new value is stored.
        /// </summary>
        protected void SetChanging(String prop) 
        {
            if (this.PropertyChanging != null)
                this.PropertyChanging(this, new PropertyChangingEventArgs(prop));
        }

        /// <summary>
        /// Removing first keeps a handler from being attached twice when Register runs more than
        /// once.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // The null test only skips the call; Unregister checks for null itself.
            if (this.PropertyChanging != null)
                this.UnregisterOnPropertyChanging(handler);

            this.PropertyChanging += handler;
        }

        /// <summary>
        /// Removes every subscription whose target method equals the handler's method.
        /// </summary>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (this.PropertyChanging == null)
                return;

            // GetInvocationList returns a separate array, so removing delegates inside the loop
            // does not disturb it.
            var invocationList = this.PropertyChanging.GetInvocationList();
            for (int i = 0; i < invocationList.Length; i++)
            {
                // Matching is on Method only, not on Target. Two subscribers whose handlers are
                // the same method on different objects therefore cannot both stay registered
                // through Register: adding the second removes the first.
                if (invocationList[i].Method == handler.Method)
                {
                    this.PropertyChanging -= (PropertyChangingEventHandler)invocationList[i];
                }
            }
        }

        /// <summary>
        /// Carries the exact property name, unlike PropertyChanging.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Same replace-then-add rule as RegisterOnPropertyChanging.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (this.PropertyChanged != null)
                this.UnregisterOnPropertyChanged(handler);

            this.PropertyChanged += handler;
        }

        /// <summary>
        /// Same Method-only matching as UnregisterOnPropertyChanging, so any subscription sharing
        /// the handler's method is removed.
        /// </summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (this.PropertyChanged == null)
                return;

            var invocationList = this.PropertyChanged.GetInvocationList();
            for (int i = 0; i < invocationList.Length; i++)
            {
                if (invocationList[i].Method == handler.Method)
                {
                    this.PropertyChanged -= (PropertyChangedEventHandler)invocationList[i];
                }
            }
        }

        /// <summary>
        /// Raised by the setters after the field is stored, so handlers see the new value.
        /// </summary>
        private void Changed(String prop) 
        {
            var args = new PropertyChangedEventArgs(prop);
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, args);
        }
    }
}
