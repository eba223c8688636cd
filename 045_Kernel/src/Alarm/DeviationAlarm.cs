/*
 * Raises an alarm when a tag's real value moves by more than Variance from the value stored at the
 * previous check, and clears it once TimeToLevelUp seconds pass without a new value being stored.
 * The settings are TagProperty objects placed right after the base alarm's parameters: variance at
 * base.NumParams, time at +1, last stored value at +2, enabled flag at +3. updateDeviation creates
 * or disposes the variance, time and last-value properties when the enabled flag changes.
 * GetParams and SetParams exchange enabled, time and variance with a StringLine in that order,
 * matching GetHeader.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;

using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;

using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;

#endregion

namespace Kernel.Alarm
{
  [DataContract(Name = "DeviationAlarm", Namespace = "Kernel.Alarm")]
  public class DeviationAlarm : AbstractAlarm, IDeviationAlarm, ITimeCheckedAlarm, IAlarmEnabled
  {
		#region Fields
		/// <summary>
		/// Serialized with data-contract orders 5 to 7; propLastValidValue and the runtime state
		/// below are not data members.
		/// </summary>
		[DataMember(Name = "Variance", Order = 5)] TagProperty propVariance;
    [DataMember(Name = "TimeToLevelUp", Order = 6)] TagProperty propTimeToLevelUp;
    [DataMember(Name = "IsEnabled", Order = 7)] TagProperty propIsEnabled;

    private Kernel.Tag.ITag parentTag;
    private TagProperty propLastValidValue;	
    /// <summary>
    /// Value that Check compares against; null until initProperties or the first Check stores one.
    /// </summary>
    private double? lastValidValue;
    /// <summary>
    /// Moment of the last store or clear; TimeCheck measures elapsed time from here.
    /// </summary>
    private DateTime? lastValidValueReceivedTime;
    private bool canPush;
    private bool disposed;
		#endregion

		#region Properties
		public Kernel.Tag.ITag ParentTag
    {
      get
      {
        return parentTag;
      }
      set
      {
        parentTag = value;
      }
    }
    #endregion

    #region Constructor
    public DeviationAlarm() : base()
    {
      canPush = true;
    }

    #region Properties

    public bool CanPush 
    { 
      get 
      { 
        return canPush; 
      }
      set
      {
        canPush = value;  
      }
    }

    #endregion

    /// <summary>
    /// The variance, time and last-value properties exist only when enabled, but the enabled flag
    /// is always created so it can later be switched on.
    /// </summary>
    public DeviationAlarm(Kernel.Tag.ITag tag, bool isEnabled) : base(tag)
    {
      canPush = true;
      if (isEnabled)
      {
        propVariance = new TagProperty(tag);
        propVariance.Init(EnumTagType.Float, base.NumParams);
        propTimeToLevelUp = new TagProperty(tag);
        propTimeToLevelUp.Init(EnumTagType.Integer, (byte)(base.NumParams + 1));
        propLastValidValue = new TagProperty(tag);
        propLastValidValue.Init(EnumTagType.Float, (byte)(base.NumParams + 2));
      }
      propIsEnabled = new TagProperty(tag);
      propIsEnabled.Init(EnumTagType.Boolean, (byte)(base.NumParams + 3));
      propIsEnabled.ValueBool = isEnabled;

      parentTag = tag;
    }
    #endregion Constructor

    #region Methods

    public override void initProperties(Kernel.Tag.ITag tag)
    {
      base.initProperties(tag);
      parentTag = tag;
      // Seeds the comparison value from the tag's current reading, so the first Check measures
      // movement from this point.
      lastValidValue = new double?(parentTag.Value.ValueReal);
      lastValidValueReceivedTime = new DateTime?(System.DateTime.Now);
      initDeviationProperties(tag);
    }

    public override void SetTag(Kernel.Tag.ITag tag)
    {
      if (parentTag == null)
      {
        parentTag = tag;
      }
      // Only fills in a missing tag reference; properties that already have a tag keep it.
      if (propIsEnabled != null && propIsEnabled.Tag == null)
      {
        propIsEnabled.Tag = tag;
      }
      if (propVariance != null && propVariance.Tag == null)
      {
        propVariance.Tag = tag;
      }
      if (propTimeToLevelUp != null && propTimeToLevelUp.Tag == null)
      {
        propTimeToLevelUp.Tag = tag;
      }
      base.SetTag(tag);
    }

    /// <summary>
    /// Gives an index and tag only to properties that have none yet. For a TagNumeric, the enabled
    /// flag is taken from the tag's IsDeviationAlarmEnabled and replaces any earlier value.
    /// </summary>
    private void initDeviationProperties(ITag c)
    {
      if (propVariance != null && propVariance.Tag == null)
      {
        propVariance.Index = base.NumParams;
        propVariance.Tag = c;
      }
      if (propTimeToLevelUp != null && propTimeToLevelUp.Tag == null)
      {
        propTimeToLevelUp.Index = (byte)(base.NumParams + 1);
        propTimeToLevelUp.Tag = c;
      }
      if (propIsEnabled != null)
      {
        if (propLastValidValue == null && propIsEnabled.ValueBool)
        {
          propLastValidValue = new TagProperty(c);
          propLastValidValue.Init(EnumTagType.Float, (byte)(base.NumParams + 2));
        }
        if (propIsEnabled.Tag == null)
        {
          propIsEnabled.Index = (byte)(base.NumParams + 3);
          propIsEnabled.Tag = c;
        }
        if (c is TagNumeric)
        {
          propIsEnabled.ValueBool = ((TagNumeric)c).IsDeviationAlarmEnabled;
        }
      }
      AlarmType = AlarmFields.Deviation;
    }

    /// <summary>
    /// Requires propIsEnabled to be set. When enabled, it creates any missing property before
    /// updateAlarm(parentTag, true). When disabled, it disposes and nulls all three and calls
    /// updateAlarm(null, false).
    /// </summary>
    public void updateDeviation()
    {
      if (this.propIsEnabled.ValueBool)
      {
        if (this.propVariance == null)
        {
          this.propVariance = new TagProperty(this.parentTag);
          this.propVariance.Init(EnumTagType.Float, base.NumParams);
        }
        if (this.propTimeToLevelUp == null)
        {
          this.propTimeToLevelUp = new TagProperty(this.parentTag);
          this.propTimeToLevelUp.Init(EnumTagType.Integer, (byte)(base.NumParams + 1));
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
        if (this.propVariance != null)
        {
          this.propVariance.Dispose();
          this.propVariance = null;
        }
        if (this.propTimeToLevelUp != null)
        {
          this.propTimeToLevelUp.Dispose();
          this.propTimeToLevelUp = null;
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
    #endregion Methods

    #region Methods Serialization

    public override string Type
    {
      get
      {
        return string.Empty + "Deviation";
      }
    }

    #endregion 
    #region Check

    /// <summary>
    /// Does nothing while disabled or without a parent tag; exceptions are logged rather than
    /// thrown.
    /// </summary>
    public override void Check()
    {
      try
      {
        double value;
        if (IsEnabled.ValueBool)
        {
          if (parentTag != null && lastValidValue.HasValue)
          {
            value = parentTag.Value.ValueReal;
            // Strict comparison: with last value 10 and variance 2, a reading of 12.5 gives 2.5 >
            // 2 and raises the alarm, while 12 does not.
            if (Math.Abs(value - lastValidValue.Value) > Variance.ValueReal)
            {
              // The alarm text is the current value as a string, for example "12.5".
              setAlarm(true, value + string.Empty);
              // The stored value and its time are updated whether or not the alarm fired, so the
              // next check measures from this reading.
              setPropLastValidValue(parentTag.Value.ValueReal);
            }
            else
            {
              setPropLastValidValue(parentTag.Value.ValueReal);
            }
          }
          else if (parentTag != null && !lastValidValue.HasValue)
          {
            setPropLastValidValue(parentTag.Value.ValueReal);
          }
        }
      }
      catch (Exception exception)
      {
        RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Alarm, "DeviationAlarm Check " + exception.Message, exception);
      }
    }

    /// <summary>
    /// Because every Check that stores a value refreshes the time, the alarm clears only after
    /// TimeToLevelUp seconds with no such store.
    /// </summary>
    public void TimeCheck()
    {
      DateTime? nullable = lastValueReceivedTime();
      if (nullable.HasValue)
      {
        if (!IsEnabled.ValueBool)
        {
          return;
        }
        DateTime now = DateTime.Now;
        nullable = lastValueReceivedTime();
        DateTime time2 = nullable.Value;
        long elapsedTicks = now.Ticks - time2.Ticks;

        // DateTime ticks are 100 ns, so 10^7 ticks make one second; TimeToLevelUp 30 gives a limit
        // of 300,000,000 ticks.
        if (elapsedTicks > (TimeToLevelUp.ValueInt * Math.Pow(10.0, 7.0)))
		{
          setAlarm(false, null);
          // Restarting the timer after clearing means a later clear needs another full interval.
          updateLastValidValueReceivedTime(DateTime.Now);
        }
        else
        {
          return;
        }
      }
    }


    /// <summary>
    /// Keeps the in-memory value and, when it exists, the exposed property in step, and always
    /// stamps the current time.
    /// </summary>
    private void setPropLastValidValue(double value)
    {
      lastValidValue = new double?(value);
      if (propLastValidValue != null)
      {
        propLastValidValue.ValueReal = value;
        updateLastValidValueReceivedTime(DateTime.Now);
      }
      else
      {
        updateLastValidValueReceivedTime(DateTime.Now);
      }
    }

    private DateTime? lastValueReceivedTime()
    {
      return lastValidValueReceivedTime;
    }

    private void updateLastValidValueReceivedTime(DateTime? lastReceived)
    {
      lastValidValueReceivedTime = lastReceived;
    }

    #endregion

    #region Properties

    public ITagProperty Variance
    {
      get
      {
        return this.propVariance;
      }
    }

    public ITagProperty TimeToLevelUp
    {
      get
      {
        return this.propTimeToLevelUp;
      }
    }

    public ITagProperty PropLastValidValue
    {
      get
      {
        return this.propLastValidValue;
      }
    }

    public ITagProperty IsEnabled
    {
      get
      {
        return this.propIsEnabled;
      }
    }

    /// <summary>
    /// Counts the three values this class writes in GetParams beyond the base alarm's.
    /// </summary>
    internal override byte NumParams
    {
      get
      {
        return (byte)(base.NumParams + 3);
      }
    }

    #endregion
    #region Convert
    /// <summary>
    /// Order here is enabled, time, variance; a missing property writes an empty element so the
    /// column positions stay fixed.
    /// </summary>
    internal override void GetParams(StringLine sl)
    {
      base.GetParams(sl);
      sl.Add(this.propIsEnabled.ValueString);
      sl.Add(this.propTimeToLevelUp != null ? this.propTimeToLevelUp.ValueString : string.Empty) ;
      sl.Add(this.propVariance != null ? this.propVariance.ValueString : string.Empty);
    }

    internal override void SetParams(StringLine sl, int offSet)
    {
      base.SetParams(sl, offSet);
      // The enabled flag is read first because it decides whether the other two properties exist.
      this.propIsEnabled.ValueString = sl.GetElement(offSet + base.NumParams);
      // Creates the missing properties before their elements are read, so the time and variance
      // values in the line are not skipped.
      if (this.propIsEnabled.ValueBool && (this.propVariance == null || this.propTimeToLevelUp == null))
        this.updateDeviation();
      if (this.propTimeToLevelUp != null)
        this.propTimeToLevelUp.ValueString = sl.GetElement(offSet + base.NumParams + 1);
      if (this.propVariance != null)
        this.propVariance.ValueString = sl.GetElement(offSet + base.NumParams + 2);
    }

    /// <summary>
    /// Header names follow the same enabled, time, variance order as GetParams.
    /// </summary>
    internal override void GetHeader(StringLine sl)
    {
      base.GetHeader(sl);
      sl.Add(StringTable.DeviationAlarm_Header_Enable);
      sl.Add(StringTable.DeviationAlarm_Header_Time);
      sl.Add(StringTable.DeviationAlarm_Header_Variance);
    }

    #endregion

    #region Dispose

    /// <summary>
    /// The disposed flag keeps owned properties from being disposed twice. Base disposal runs on
    /// every first call, whether or not disposing is true.
    /// </summary>
    public override void Dispose(bool disposing)
    {
      if (this.disposed)
      {
        return;
      }
      if (disposing)
      {
        if (this.propIsEnabled != null)
        {
          this.propIsEnabled.Dispose();
          this.propIsEnabled = null;
        }
        if (this.propVariance != null)
        {
          this.propVariance.Dispose();
          this.propVariance = null;
        }
        if (this.propTimeToLevelUp != null)
        {
          this.propTimeToLevelUp.Dispose();
          this.propTimeToLevelUp = null;
        }
        if (this.propLastValidValue != null)
        {
          this.propLastValidValue.Dispose();
          this.propLastValidValue = null;
        }
        this.lastValidValue = null;
        this.lastValidValueReceivedTime = null;
        this.parentTag = null;
      }
      base.Dispose(disposing);
      this.disposed = true;
    }

		#endregion Dispose
		#region Clone

		/// <summary>
		/// Copies each of the variance, enabled and time properties that exist on this alarm onto
		/// the base clone, each bound to the given tag.
		/// </summary>
		public override object Clone(object tag)
		{
      DeviationAlarm alarm = base.Clone(tag) as DeviationAlarm;
			if (propVariance != null)
				alarm.propVariance = propVariance.Clone(tag) as TagProperty;
			if(propIsEnabled != null)
				alarm.propIsEnabled = propIsEnabled.Clone(tag) as TagProperty;
			if(propTimeToLevelUp != null)
				alarm.propTimeToLevelUp = propTimeToLevelUp.Clone(tag) as TagProperty;

			return alarm;
		}
		#endregion Clone
	}
}
