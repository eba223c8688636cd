/*
 * Implements a watchdog alarm bound to a parent tag. Check keeps the tag's last real value as a
 * baseline, raises a non-timed alarm whenever the value differs from it, and stamps the time on
 * every update. TimeCheck raises a timed alarm when no update has been recorded for Time seconds.
 * The alarm owns up to three tag properties placed after the base alarm's parameter slots: Time,
 * the last valid value and the enabled flag. updateWatchDog creates these properties or disposes
 * them as the enabled flag changes.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Runtime.Serialization;

namespace Kernel.Alarm
{
    [DataContract(Namespace = "Kernel.Alarm", Name = "WatchDogAlarm")]
    public class WatchDogAlarm : AbstractAlarm, IWatchDogAlarm, ITimeCheckedAlarm, IAlarmEnabled
    {
        /// <summary>
        /// Timeout in seconds. It is null while the watchdog is disabled, and it uses parameter
        /// slot base.NumParams.
        /// </summary>
        [DataMember(Name = "Time", Order = 5)]
        private TagProperty time;

        /// <summary>
        /// Created in every constructor path except the parameterless one. It uses slot
        /// base.NumParams + 2.
        /// </summary>
        [DataMember(Name = "IsEnabled", Order = 6)]
        private TagProperty isEnabled;

        private ITag currTag;

        /// <summary>
        /// Null means no baseline has been captured yet. In that case the next Check only records a
        /// value and raises nothing.
        /// </summary>
        private double? lastValidValue;

        /// <summary>
        /// Not serialized, so InitPropLastValue or updateWatchDog recreates it after load when the
        /// watchdog is enabled.
        /// </summary>
        private TagProperty propLastValidValue;

        /// <summary>
        /// Time of the last baseline update or the last timed alarm, which TimeCheck measures
        /// elapsed time from.
        /// </summary>
        private DateTime? lastTimeValue;

        private bool disposed;

        public ITag ParentTag
        {
            get => this.currTag;
            set => this.currTag = value;
        }

        public bool CanPush { get => this.canPush; set => this.canPush = value; }

        private bool canPush = true;

        public WatchDogAlarm()
        {
        }

        /// <summary>
        /// create a new watchdog alarm from a tag
        /// </summary>
        /// <param name="tag"> parent tag</param>
        /// <param name="isEnabled"> start with the time check enabled or disabled</param>
        public WatchDogAlarm(ITag tag, bool isEnabled) : base(tag)
        {
            // Time and last-value properties exist only for an enabled watchdog. The enabled flag
            // always exists so it can be toggled later.
            if (isEnabled)
            {
                this.time = new TagProperty(tag);
                this.time.Init(EnumTagType.Integer, base.NumParams);
                this.propLastValidValue = new TagProperty(tag);
                this.propLastValidValue.Init(EnumTagType.Float, (byte)(base.NumParams + 1));
            }
            this.isEnabled = new TagProperty(tag);
            this.isEnabled.Init(EnumTagType.Boolean, (byte)(base.NumParams + 2));
            this.isEnabled.ValueBool = isEnabled;
            this.currTag = tag;
        }

        public override void initProperties(ITag tag)
        {
            base.initProperties(tag);
            this.ParentTag = tag;
            // Seeds the baseline and the timer so the first TimeCheck measures from initialization
            // and not from an unset time.
            this.lastValidValue = this.ParentTag.Value.ValueReal;
            this.lastTimeValue = DateTime.Now;
            this.InitPropLastValue(tag);
        }

        public override void SetTag(ITag tag)
        {
            // Only fills bindings that are missing, so properties already tied to a tag keep their
            // tag.
            if (this.currTag == null)
            {
                this.currTag = tag;
            }

            if (this.isEnabled != null && this.isEnabled.Tag == null)
            {
                this.isEnabled.Tag = tag;
            }

            if (this.time != null && this.time.Tag == null)
            {
                this.time.Tag = tag;
            }
            base.SetTag(tag);
        }

        /// <summary>
        /// Rebinds deserialized properties that have no tag to their slots and takes the enabled
        /// state from a TagNumeric parent. When that state is true, it creates any missing Time or
        /// last-value property.
        /// </summary>
        private void InitPropLastValue(ITag c)
        {
            if (this.time != null && this.time.Tag == null)
            {
                this.time.Index = base.NumParams;
                this.time.Tag = c;
            }

            if (this.isEnabled != null)
            {
                if (this.propLastValidValue == null && this.isEnabled.ValueBool)
                {
                    this.propLastValidValue = new TagProperty(c);
                    this.propLastValidValue.Init(EnumTagType.Float, (byte)(base.NumParams + 1));
                }

                if (this.isEnabled.Tag == null)
                {
                    // The index is reassigned because deserialized properties arrive with a tag
                    // but without a slot.
                    this.isEnabled.Index = (byte)(base.NumParams + 2);
                    this.isEnabled.Tag = c;
                }

                if (c is TagNumeric tagNumeric)
                {
                    // A TagNumeric parent overrides the deserialized enabled value, so the tag's
                    // own setting wins.
                    this.isEnabled.ValueBool = tagNumeric.IsWatchDogAlarmEnabled;
                    if (this.isEnabled.ValueBool && this.time == null)
                    {
                        this.time = new TagProperty(c);
                        this.time.Init(EnumTagType.Integer, base.NumParams);
                    }

                    if (this.isEnabled.ValueBool && this.propLastValidValue == null)
                    {
                        this.propLastValidValue = new TagProperty(c);
                        this.propLastValidValue.Init(EnumTagType.Float, (byte)(base.NumParams + 1));
                    }
                }
            }

            this.AlarmType = AlarmFields.WatchDog;
        }

        /// <summary>
        /// Brings the owned properties in line with IsEnabled, to be called after the flag changes.
        /// Enabling creates any missing properties on ParentTag, while disabling disposes and
        /// clears them before updateAlarm is notified.
        /// </summary>
        public void updateWatchDog()
        {
            if (this.isEnabled.ValueBool)
            {
                if (this.time == null)
                {
                    this.time = new TagProperty(this.ParentTag);
                    this.time.Init(EnumTagType.Integer, base.NumParams);
                }

                if (this.propLastValidValue == null)
                {
                    this.propLastValidValue = new TagProperty(this.ParentTag);
                    this.propLastValidValue.Init(EnumTagType.Float, (byte)(base.NumParams + 1));
                }
                this.updateAlarm(this.ParentTag, true);
            }
            else
            {
                if (this.time != null)
                {
                    this.time.Dispose();
                    this.time = null;
                }

                if (this.propLastValidValue != null)
                {
                    this.propLastValidValue.Dispose();
                    this.propLastValidValue = null;
                }
                this.updateAlarm(null, false);
            }
        }

        protected override void Deserialized(StreamingContext context)
        {
            base.Deserialized(context);
        }

        public override string Type { get => "WatchDog"; }

        public override void Check()
        {
            double lastValue = default;
            try
            {
                if (this.IsEnabled.ValueBool && this.ParentTag != null)
                {
                    // The first enabled call only captures a baseline, so a tag that starts at any
                    // value raises no change alarm.
                    if (!this.lastValidValue.HasValue)
                    {
                        this.LastValidValue = this.ParentTag.Value.ValueReal;
                    }
                    else
                    {
                        lastValue = this.ParentTag.Value.ValueReal;
                        // Exact floating-point comparison, so any change, however small, raises
                        // the alarm. For example, 5.0 to 5.0001 fires, while 5.0 to 5.0 does not.
                        if (lastValue != this.LastValidValue)
                        {
                            // emette il messaggio
                            this.setAlarm(false, lastValue.ToString());
                        }
                        // The setter also resets LastTimeValue, so each enabled Check with a
                        // non-null parent restarts the timeout even when the value did not change.
                        this.LastValidValue = lastValue;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so one failing tag read does not stop the
                // caller's alarm scan.
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Alarm, "WatchDogAlarm Check " + ex.Message, ex);
            }
        }

        public void TimeCheck()
        {
            DateTime? valueTime = this.LastTimeValue;
            // Does nothing until a time has been recorded and while the watchdog is disabled.
            if (!valueTime.HasValue || !this.IsEnabled.ValueBool)
            {
                return;
            }

            DateTime value = DateTime.Now;
            // DateTime ticks are 100 ns, so ValueInt * 10^7 converts seconds to ticks. With Time =
            // 10, the alarm fires once more than 100,000,000 ticks (10 s) have passed since
            // LastTimeValue.
            if (value.Ticks - this.LastTimeValue.Value.Ticks > this.Time.ValueInt * Math.Pow(10, 7))
            {
                double? currentValue = null;
                // The current value is reported only once a baseline exists. Otherwise the alarm
                // text is empty.
                if (this.lastValidValue.HasValue && this.ParentTag != null)
                {
                    currentValue = this.ParentTag.Value.ValueReal;
                }
                // emette il messaggio
                this.setAlarm(true, currentValue?.ToString() ?? "");
                // Restarting the timer means a silent tag raises the timed alarm once per period,
                // not on every call.
                this.LastTimeValue = DateTime.Now;
            }
        }

        /// <summary>
        /// Writes the value to the exposed property when it exists and stamps the time. Reads
        /// return 0 while no baseline is set.
        /// </summary>
        private double LastValidValue
        {
            get => this.lastValidValue.GetValueOrDefault();
            set
            {
                this.lastValidValue = value;
                if (this.propLastValidValue != null)
                {
                    this.propLastValidValue.ValueReal = value;
                }
                this.LastTimeValue = DateTime.Now;
            }
        }

        private DateTime? LastTimeValue { get => this.lastTimeValue; set => this.lastTimeValue = value; }

        public ITagProperty Time => this.time;

        public ITagProperty PropLastValidValue => this.propLastValidValue;

        public ITagProperty IsEnabled => this.isEnabled;

        /// <summary>
        /// Reserves two extra slots for the enabled flag and Time in the exported parameter line.
        /// </summary>
        internal override byte NumParams => (byte)(base.NumParams + 2);

        internal override void GetParams(StringLine sl)
        {
            base.GetParams(sl);
            // Export order is enabled first, then Time. An empty cell stands for Time while the
            // watchdog is disabled, which keeps the column count fixed.
            sl.Add(this.isEnabled.ValueString);
            sl.Add(this.time != null ? this.time.ValueString : string.Empty);
        }

        internal override void SetParams(StringLine sl, int offSet)
        {
            base.SetParams(sl, offSet);
            // Reads columns in the same order GetParams writes them, offset by the row start. Time
            // is skipped when its property does not exist.
            this.isEnabled.ValueString = sl.GetElement(offSet + base.NumParams);
            if (this.time != null)
            {
                this.time.ValueString = sl.GetElement(offSet + base.NumParams + 1);
            }
        }

        internal override void GetHeader(StringLine sl)
        {
            base.GetHeader(sl);
            // The header order must match GetParams, with the enable column first and the Time
            // column second.
            sl.Add(StringTable.FreezeWatchDogAlarm_Header_Enable);
            sl.Add(StringTable.FreezeWatchDogAlarm_Header_Time);
        }

        public override void Dispose(bool disposing)
        {
            // Guards against repeated disposal, because the owned properties are nulled after the
            // first pass.
            if (this.disposed)
                return;
            if (disposing)
            {
                if (this.isEnabled != null)
                {
                    this.isEnabled.Dispose();
                    this.isEnabled = null;
                }

                if (this.time != null)
                {
                    this.time.Dispose();
                    this.time = null;
                }

                if (this.propLastValidValue != null)
                {
                    this.propLastValidValue.Dispose();
                    this.propLastValidValue = null;
                }
                // Clearing the baseline and the timer makes later Check or TimeCheck calls do
                // nothing rather than use stale values.
                this.lastValidValue = null;
                this.lastTimeValue = null;
                this.currTag = null;
            }
            base.Dispose(disposing);

            this.disposed = true;
        }

        public override object Clone(object tag)
        {
            // The copy's enabled flag and Time are replaced with clones bound to the given tag.
            // The last-value property is not cloned here.
            WatchDogAlarm watchdogAlarm = base.Clone(tag) as WatchDogAlarm;
            if (this.isEnabled != null)
            {
                watchdogAlarm.isEnabled = this.isEnabled.Clone(tag) as TagProperty;
            }
            if (this.time != null)
            {
                watchdogAlarm.time = this.time.Clone(tag) as TagProperty;
            }

            return watchdogAlarm;
        }
    }
}
