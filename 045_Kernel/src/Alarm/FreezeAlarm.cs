/*
 * Raises a freeze alarm when a tag's numeric value stays within a dead band for longer than a set
 * number of seconds, and clears it when the value moves beyond that band. Check compares the
 * current value with the stored last value, and TimeCheck compares the time since the last reset
 * with the Time setting. Both share _lastValue and _lastCheck, which the LastValue setter updates
 * together. The dead band, time and last-valid-value properties exist only while the alarm is
 * enabled; initProperties, updateFreeze and SetParams create or dispose them to match the
 * IsEnabled flag.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;


namespace Kernel.Alarm
{
    /// <summary>
    /// FreezeAlarm checks if the value of the associated <see cref="Kernel.Tag.ITag">tag</see> has been modified since the last alarm check.
    /// </summary>
    /// <inheritdoc/>
    [System.Runtime.Serialization.DataContract(Name = "FreezeAlarm", Namespace = "Kernel.Alarm")]
    public class FreezeAlarm : AbstractAlarm, IFreezeAlarm
    {
        /// <summary>
        /// Parameter slots start at the base alarm's count: dead band at base.NumParams, time at
        /// +1, last valid value at +2 and the enable flag at +3.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "DeadBand", Order = 5)]
        private TagProperty deadBand; //deadBand
        [System.Runtime.Serialization.DataMember(Name = "Time", Order = 6)]
        private TagProperty time; //Time
        [System.Runtime.Serialization.DataMember(Name = "IsEnabled", Order = 7)]
        private TagProperty isEnabled;   //IsEnabled

        #region ITagContainer interface

        private ITag parentTag;

        public ITag ParentTag
        {
            get => parentTag;
            set => parentTag = value;
        }

        #endregion

        private TagProperty propLastValidValue; //PropLastValidValue
        /// <summary>
        /// Null until a baseline is recorded; Check only compares once this has a value.
        /// </summary>
        private double? _lastValue;
        /// <summary>
        /// Start of the current freeze interval, reset whenever the value moves beyond the dead
        /// band or the alarm fires.
        /// </summary>
        private DateTime _lastCheck;
        private bool canPush = true;
        private bool disposed;
        /// <summary>
        /// returns <see langword="true"/> if the alarm monitored value is a <see cref="Kernel.Tag.PushInfo">push variable</see>
        /// </summary>
        public bool CanPush
        {
            get => canPush;
            set
            {
                if (canPush == value) return;
                canPush = value;
            }
        }
        /// <summary>
        /// Constructor used for XML serialization/deserialization $internal
        /// </summary>
        public FreezeAlarm()
        {
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="tag">Tag monitored by the alarm</param>
        /// <param name="isEnabled">Whether the alarm is enabled</param>
        public FreezeAlarm(ITag tag, bool isEnabled) : base(tag)
        {
            // When created disabled, only the enable flag is built; the other properties are
            // created later by CreateMissingParams or updateFreeze.
            if (isEnabled)
            {
                this.deadBand = new TagProperty(tag);
                this.deadBand.Init(EnumTagType.Float, base.NumParams);
                this.time = new TagProperty(tag);
                this.time.Init(EnumTagType.Integer, (byte)(base.NumParams + 1));
                this.propLastValidValue = new TagProperty(tag);
                this.propLastValidValue.Init(EnumTagType.Float, (byte)(base.NumParams + 2));
            }
            this.isEnabled = new TagProperty(tag);
            this.isEnabled.Init(EnumTagType.Boolean, (byte)(base.NumParams + 3));
            this.isEnabled.ValueBool = isEnabled;
            this.parentTag = tag;
        }

        public override void initProperties(ITag tag)
        {
            base.initProperties(tag);
            parentTag = tag;
            // Taking the current tag value as the baseline means the first Check compares against
            // it, and the timer starts now.
            _lastValue = this.parentTag.Value.ValueReal;
            _lastCheck = DateTime.Now;
            InitFreezeProperties(tag);
        }
        /// <summary>
        /// Fills in the tag only where it is still missing, so properties already bound keep their
        /// tag; propLastValidValue is left as it is.
        /// </summary>
        public override void SetTag(ITag tag)
        {
            if (this.parentTag == null)
                this.parentTag = tag;

            if (this.isEnabled != null && this.isEnabled.Tag == null)
                this.isEnabled.Tag = tag;

            if (this.deadBand != null && this.deadBand.Tag == null)
                this.deadBand.Tag = tag;

            if (this.time != null && this.time.Tag == null)
                this.time.Tag = tag;

            base.SetTag(tag);
        }
        /// <summary>
        /// propLastValidValue is created from the enable flag as it stands before a TagNumeric
        /// overrides that flag below, so the two checks can see different values.
        /// </summary>
        void InitFreezeProperties(ITag tag)
        {
            if (this.deadBand != null && this.deadBand.Tag == null)
            {
                this.deadBand.Index = base.NumParams;
                this.deadBand.Tag = tag;
            }

            if (this.time != null && this.time.Tag == null)
            {
                this.time.Index = (byte)(base.NumParams + 1);
                this.time.Tag = tag;
            }

            if (this.isEnabled != null && this.propLastValidValue == null && this.isEnabled.ValueBool)
            {
                this.propLastValidValue = new TagProperty(tag);
                this.propLastValidValue.Init(EnumTagType.Float, (byte)(base.NumParams + 2));
            }

            if (this.isEnabled != null)
            {
                if (this.isEnabled.Tag == null)
                {
                    this.isEnabled.Index = (byte)(base.NumParams + 3);
                    this.isEnabled.Tag = tag;
                }
                // For numeric tags the tag's own setting wins over the stored enable flag.
                if (tag is TagNumeric numeric)
                    this.isEnabled.ValueBool = numeric.IsFreezeAlarmEnabled;
                if (this.isEnabled.ValueBool)
                    CreateMissingParams(tag);
            }
            AlarmType = AlarmFields.Freeze;
        }
        /// <summary>
        /// Used when the alarm becomes enabled after being built disabled, so GetParams and
        /// TimeCheck have properties to read.
        /// </summary>
        private void CreateMissingParams(ITag tag)
        {
            if (this.deadBand == null)
            {
                this.deadBand = new TagProperty(tag);
                this.deadBand.Init(EnumTagType.Float, base.NumParams);
            }
            if (this.time == null)
            {
                this.time = new TagProperty(tag);
                this.time.Init(EnumTagType.Integer, (byte)(base.NumParams + 1));
            }
        }
        /// <summary>
        /// This method updates the alarm parameters
        /// </summary>
        public void updateFreeze()
        {
            // Enabling makes sure all three properties exist before the base alarm is updated;
            // disabling disposes and drops them, while the enable flag itself is kept.
            if (this.isEnabled.ValueBool)
            {
                if (this.deadBand == null)
                {
                    this.deadBand = new TagProperty(this.parentTag);
                    this.deadBand.Init(EnumTagType.Float, base.NumParams);
                }

                if (this.time == null)
                {
                    this.time = new TagProperty(this.parentTag);
                    this.time.Init(EnumTagType.Integer, (byte)(base.NumParams + 1));
                }

                if (this.propLastValidValue == null)
                {
                    this.propLastValidValue = new TagProperty(this.parentTag);
                    this.propLastValidValue.Init(EnumTagType.Float, (byte)(base.NumParams + 2));
                }

                this.updateAlarm(this.parentTag, true);
            }
            else
            {
                if (this.deadBand != null)
                {
                    this.deadBand.Dispose();
                    this.deadBand = null;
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

                this.updateAlarm(null, false);
            }
        }

        /// <summary>
        /// This method is called after deserialization. It does a post-deserialization
        /// </summary>
        /// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/></param>
        protected override void Deserialized(System.Runtime.Serialization.StreamingContext context)
        {
            base.Deserialized(context);
        }

        /// <summary>
        /// returns the type of alarm
        /// </summary>
        public override string Type { get { return "Freeze"; } }

        /// <summary>
        /// to manage the alarm activation
        /// </summary>
        public override void Check()
        {
            double lastValue = 0;
            try
            {
                if (IsEnabled.ValueBool)
                {
                    if (_lastValue.HasValue)
                    {
                        if (parentTag != null)
                        {
                            lastValue = parentTag.Value.ValueReal;
                            // Example: with a dead band of 0.5 and last value 10.0, a reading of
                            // 10.3 differs by 0.3 and leaves the timer running, while 10.6 differs
                            // by 0.6, clears the alarm and starts a new interval.
                            if (Math.Abs(lastValue - LastValue) > this.DeadBand.ValueReal)
                            {
                                setAlarm(false, lastValue.ToString());
                                // LastValue is updated only on a change beyond the dead band, which
                                // also resets the timer. The tag value is read a second time here, so
                                // it may differ from the one just compared.
                                LastValue = this.parentTag.Value.ValueReal;
                            }
                        }
                    }
                    else if (parentTag != null)
                        LastValue = this.parentTag.Value.ValueReal;
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged and not rethrown, so a failing check does not reach the
                // caller.
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Alarm, "FreezeAlarm Check " + exception.Message, exception);
            }
        }

        /// <summary>
        /// Checks if 'time' has been complied
        /// </summary>
        public void TimeCheck()
        {
            if (this.IsEnabled.ValueBool)
            {
                DateTime dateTime = DateTime.Now;
                // DateTime ticks are 100 ns, so 10^7 ticks make one second; with Time at 30 the
                // limit is 300,000,000 ticks.
                if ((dateTime.Ticks - this._lastCheck.Ticks) > this.Time.ValueInt * (Math.Pow(10, 7)))
                {
                    this.setAlarm(true, null);
                    // Resetting the interval after firing makes the alarm fire again after each
                    // further Time period while the value stays within the dead band.
                    this._lastCheck = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// The getter returns 0 when no baseline exists; the setter also mirrors the value into the
        /// last-valid-value property and restarts the freeze interval.
        /// </summary>
        private double LastValue
        {
            get { return _lastValue.GetValueOrDefault(); }
            set
            {
                _lastValue = value;
                if (this.propLastValidValue != null)
                {
                    this.propLastValidValue.ValueReal = LastValue;
                }
                this._lastCheck = DateTime.Now;
            }
        }

        /// <summary>
        /// Value of the dead band for the freeze alarm calculation. An alarm appears if the difference between the value and the last one exceeds the dead band.
        /// </summary>
        public ITagProperty DeadBand
        {
            get { return this.deadBand; }
        }
        /// <inheritdoc/>
        public ITagProperty PropLastValidValue
        {
            get { return this.propLastValidValue; }
        }      
        /// <summary>
        /// Time in seconds that has to pass since the last alarm check to activate.
        /// </summary>
        public ITagProperty Time
        {
            get
            {
                return this.time;
            }
        }
        /// <inheritdoc/>
        public ITagProperty IsEnabled
        {
            get { return isEnabled; }
        }
        #region Utility methods
        /// <summary>
        /// Adds three slots to the base count for this alarm's serialized columns.
        /// </summary>
        internal override byte NumParams
        {
            get
            {
                return (byte)(base.NumParams + 3);
            }
        }

        /// <summary>
        /// Column order is enable flag, dead band, time, which matches GetHeader and the offsets
        /// read back in SetParams.
        /// </summary>
        internal override void GetParams(StringLine sl)
        {
            base.GetParams(sl);
            sl.Add(this.isEnabled.ValueString);
            sl.Add(this.deadBand.ValueString);
            sl.Add(this.time.ValueString);
        }

        /// <summary>
        /// The enable flag is read first so the dead band and time properties can be created before
        /// their columns are read; when disabled and absent, those columns are skipped.
        /// </summary>
        internal override void SetParams(StringLine sl, int offSet)
        {
            base.SetParams(sl, offSet);
            // Positions here follow the column order (enable, dead band, time), which differs from
            // the property indices set in the constructor.
            this.isEnabled.ValueString = sl.GetElement(offSet + base.NumParams);
            if (this.isEnabled.ValueBool)
                CreateMissingParams(this.parentTag);
            if (this.deadBand != null)
                this.deadBand.ValueString = sl.GetElement(offSet + base.NumParams + 1);
            if (this.time != null)
                this.time.ValueString = sl.GetElement(offSet + base.NumParams + 2);
        }

        /// <summary>
        /// Headers are added in the same order as the values in GetParams so columns line up.
        /// </summary>
        internal override void GetHeader(StringLine sl)
        {
            base.GetHeader(sl);
            sl.Add(StringTable.FreezeWatchDogAlarm_Header_Enable);
            sl.Add(StringTable.FreezeAlarm_Header_DeadBand);
            sl.Add(StringTable.FreezeWatchDogAlarm_Header_Time);
        }
        /// <summary>
        /// The disposed flag makes repeated calls a no-op; owned properties are released only when
        /// disposing is true, and the base is always disposed on the first call.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this.isEnabled != null)
                    {
                        this.isEnabled.Dispose();
                        this.isEnabled = null;
                    }
                    if (this.deadBand != null)
                    {
                        this.deadBand.Dispose();
                        this.deadBand = null;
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
                    this._lastValue = null;

                    this.parentTag = null;
                }
                base.Dispose(disposing);
                this.disposed = true;
            }
        }
        /// <summary>
        /// Each property that exists is cloned against the new tag and replaces the reference
        /// copied by the base clone.
        /// </summary>
        public override object Clone(object tag)
        {
            FreezeAlarm result = base.Clone(tag) as FreezeAlarm;
            if (this.isEnabled != null) result.isEnabled = this.isEnabled.Clone(tag) as TagProperty;
            if (this.deadBand != null) result.deadBand = this.deadBand.Clone(tag) as TagProperty;
            if (this.time != null) result.time = this.time.Clone(tag) as TagProperty;
            return result;
        }
        #endregion
    }
}
