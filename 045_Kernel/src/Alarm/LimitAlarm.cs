/*
 * Raises an alarm when a tag's real value goes past a limit: above it for Hi and HiHi, below it
 * for Lo and LoLo. Two serialized TagProperty parameters are added after the base alarm's own: the
 * limit, held as a string that may hold a percentage of the setpoint, at index base.NumParams, and
 * the enable flag at base.NumParams + 1. The enable flag decides whether the limit property exists
 * at all. initProperties and SetTag bind a tag to properties that lack one, and GetHeader,
 * GetParams and SetParams handle the two extra columns in the same order.
 */
using System;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System.Runtime.Serialization;

namespace Kernel.Alarm
{
    [DataContract(Name = "LimitAlarm", Namespace = "Kernel.Alarm")]
    public class LimitAlarm : AbstractAlarm, ILimitAlarm
    {
        [DataMember(Name = "Limit", Order = 5)]
        private TagProperty limit;
        [DataMember(Name = "IsEnabled", Order = 7)] 
        private TagProperty isEnabled;
        
        private ITag tag;
        
        private bool canPush = true;
        private bool disposed;
        
        public ITag ParentTag { 
            get => tag; 
            set => tag = value; 
        }

        public LimitAlarm()
        {
        }
        
        /// <summary>
        /// The limit property is created only when the alarm starts enabled, while the enable flag
        /// is always created. Both indices come from base.NumParams, so they sit directly after the
        /// base alarm's parameters.
        /// </summary>
        public LimitAlarm(ITag tag, bool bUpper, AlarmFields alarmType, bool isEnabled) : base(tag)
        {
            this.tag = tag;
            AlarmType = alarmType;
            if (isEnabled)
            {
                limit = new TagProperty(tag);
                limit.Init(EnumTagType.String, base.NumParams);
            }
            
            this.isEnabled = new TagProperty(tag);
            this.isEnabled.Init(EnumTagType.Boolean, (byte)(base.NumParams + 1));
            this.isEnabled.ValueBool = isEnabled;
        }

        public bool CanPush
        {
            get => canPush;
            set => canPush = value;
        }

        /// <summary>
        /// Runs base setup first, then stores the tag and binds it to the two properties.
        /// </summary>
        public override void initProperties(ITag tag)
        {
            base.initProperties(tag);
            this.tag = tag;
            createParameters(tag);
        }

        /// <summary>
        /// Fills in only a missing tag on this alarm and on each property and leaves any tag
        /// already set in place.
        /// </summary>
        public override void SetTag(ITag tag)
        {
            if (this.tag == null)
                this.tag = tag;
            if (limit != null)
            {
                if (limit.Tag == null)
                    limit.Tag = tag;
            }
            if (isEnabled != null) 
                if(isEnabled.Tag == null)
                    isEnabled.Tag = tag;

            base.SetTag(tag);
        }

        /// <summary>
        /// Indices are assigned only when a property has no tag yet, so properties already bound
        /// keep their index.
        /// </summary>
        private void createParameters(ITag t)
        {
            if (limit != null && limit.Tag == null)
            {
                limit.Tag = t;
                limit.Index = base.NumParams;
            }
            if (isEnabled == null)
                return;
            if (isEnabled.Tag == null)
            {
                isEnabled.Tag = t;
                isEnabled.Index = (byte)(base.NumParams + 1);
            }

            // For numeric tags the enable flag is overwritten from the tag's own flag for this
            // alarm type. For other tags, or for types outside these four, it keeps its existing
            // value.
            if (t is TagNumeric)
            {
                if (AlarmType == AlarmFields.LoLo)
                {
                    isEnabled.ValueBool = ((TagNumeric)t).IsLimitAlarmLoLoEnabled;
                    return;
                }
                if (AlarmType == AlarmFields.HiHi)
                {
                    isEnabled.ValueBool = ((TagNumeric)t).IsLimitAlarmHiHiEnabled;
                    return;
                }
                if (AlarmType == AlarmFields.Hi)
                {
                    isEnabled.ValueBool = ((TagNumeric)t).IsLimitAlarmHiEnabled;
                    return;
                }
                if (AlarmType == AlarmFields.Lo)
                {
                    isEnabled.ValueBool = ((TagNumeric)t).IsLimitAlarmLoEnabled;
                    return;
                }
            }
        }
        
        /// <summary>
        /// Keeps the limit property in step with the enable flag: it is created when the flag is
        /// set and disposed and set to null when it is cleared.
        /// </summary>
        public void updateLimits()
        {
            if (isEnabled.ValueBool)
            {
                if (limit == null)
                {
                    limit = new TagProperty(tag);
                    limit.Init(EnumTagType.String, base.NumParams);
                }
                updateAlarm(tag, true);
            }
            else
            {
                if (limit != null)
                {
                    limit.Dispose();
                    limit = null;
                }
                updateAlarm(null, false);
            }
        }

        /// <summary>
        /// A limit stored as Float is turned into a string before base handling, matching the
        /// string type that the constructor and updateLimits use.
        /// </summary>
        protected override void Deserialized(StreamingContext context)
        {
            if (limit != null && limit.Type == EnumTagType.Float)
                limit.ChangeTypeToString();
            
            base.Deserialized(context);
        }

        public ITagProperty Limit => limit;

        public ITagProperty IsEnabled => isEnabled;
        
        /// <summary>
        /// Only Hi and HiHi count as upper, so every other type triggers when the value goes below
        /// the limit.
        /// </summary>
        public bool UpperLimit => AlarmType == AlarmFields.Hi || AlarmType == AlarmFields.HiHi;

        public override string Type => Enum.Format(typeof(AlarmFields), AlarmType, "g");

        public override void Check()
        {
            try
            {
                if (tag != null)
                {
                    var numTag = tag as ITagNumeric;

                    double tagReal = tag.Value.ValueReal;
                    double limitReal = limit.ValueReal;
                    // A limit ending in percent is taken relative to the setpoint of a numeric
                    // tag. For example, "50%" with setpoint 200 gives 50 * 200 / 100 = 100.
                    // Without a numeric tag, the plain ValueReal of the limit is used.
                    if (limit.ValueString.Contains("%") && double.TryParse(limit.ValueString.Replace("%", ""), out var percent) && numTag != null)
                        limitReal = percent * numTag.SetPoint.ValueReal / 100;
                    if ((UpperLimit && tagReal > limitReal) || (!UpperLimit && tagReal < limitReal))
                        setAlarm(true, tagReal.ToString());
                    else
                        setAlarm(false, tagReal.ToString());
                }
            }
            catch (Exception ex)
            {
                // Any failure during the check is logged, and the alarm state is left unchanged.
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Alarm, "LimitAlarm Check " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Adds the enable flag and limit columns to the base parameter count.
        /// </summary>
        internal override byte NumParams => (byte)(base.NumParams + 2);

        internal override void GetParams(StringLine sl)
        {
            base.GetParams(sl);
            sl.Add(IsEnabled.ValueString);
            // Writes an empty string when there is no limit, so the number of columns stays fixed.
            sl.Add(limit != null ? limit.ValueString : string.Empty);
        }

        internal override void SetParams(StringLine sl, int offSet)
        {
            base.SetParams(sl, offSet);
            // The enable column sits at offset + base.NumParams and the limit column one after it.
            // The flag is read first so that an enabled alarm gets a limit property before its
            // value is assigned.
            IsEnabled.ValueString = sl.GetElement(offSet + base.NumParams);
            if (limit == null && isEnabled.ValueBool)
            {
                limit = new TagProperty(tag);
                limit.Init(EnumTagType.String, base.NumParams);
            }
            if (limit != null)
                limit.ValueString = sl.GetElement(offSet + base.NumParams + 1);
        }
        
        internal override void GetHeader(StringLine sl)
        {
            base.GetHeader(sl);
            sl.Add(StringTable.LimitAlarm_Header_Enable);
            sl.Add(StringTable.LimitAlarm_Header_Limit);
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing after the first. Properties and the
        /// tag reference are released only when disposing is true.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            if (disposed)
                return;
            disposed = true;
            if (disposing)
            {
                if (isEnabled != null)
                {
                    isEnabled.Dispose();
                    isEnabled = null;
                }
                if (limit != null)
                {
                    limit.Dispose();
                    limit = null;
                }
                tag = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// base.Clone makes the copy. Each existing property is then cloned separately, with the
        /// same tag passed, so the copy does not hold the original's property objects.
        /// </summary>
        public override object Clone(object tag)
        {
            LimitAlarm c = null;
            
            c = base.Clone(tag) as LimitAlarm;
            if (isEnabled != null)
                c.isEnabled = isEnabled.Clone(tag) as TagProperty;
            if (limit != null)
                c.limit = limit.Clone(tag) as TagProperty;

            return c;
        }
    }
}
