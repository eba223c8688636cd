namespace Kernel.Tag
{
    using System;
    
    using Kernel.Alarm;
    using Kernel.Messages;
    
    public abstract partial class TagNumeric : AbstractTag, ITagNumeric, ITag, ICloneable, ITypeString, IDisposable, IReferencedObject, ITagComm
    {
        
        public override bool IsAlarmEnabled
        {
            get
            {
                return base.IsAlarmEnabled;
            }
            set
            {
                // Whatever the value, the stored value is true only if at least one specific alarm
                // is enabled: a tag with every alarm off stays disabled, and turning one alarm off
                // leaves the flag on while another is still enabled (as TagBool does).
                // The non-short-circuit | reads every flag. For booleans the result is the
                // same as with ||.
                base.IsAlarmEnabled =
                    (IsLimitAlarmHiEnabled
                                | (IsLimitAlarmLoEnabled
                                | (IsLimitAlarmHiHiEnabled
                                | (IsLimitAlarmLoLoEnabled
                                | (IsDeviationAlarmEnabled
                                | (IsFreezeAlarmEnabled
                                | (IsWatchDogAlarmEnabled | IsEnumerationAlarmEnabled)))))));
            }
        }
        
        public ITagProperty AlarmActive
        {
            get
            {
                return Jrav35Les8;
            }
        }
        
        public ILimitAlarm LimitAlarmHi
        {
            get
            {
                return X8PvLWcjkf;
            }
        }
        
        public ILimitAlarm LimitAlarmLo
        {
            get
            {
                return l3ZvvRCEne;
            }
        }
        
        public ILimitAlarm LimitAlarmHiHi
        {
            get
            {
                return RKmv8BelSk;
            }
        }
        
        public ILimitAlarm LimitAlarmLoLo
        {
            get
            {
                return BFUvO3LWWU;
            }
        }
        
        /// <summary>
        /// TagFloat reports float.MaxValue. Every other numeric tag reports int.MaxValue, so a
        /// subclass whose range is different has to override this property.
        /// </summary>
        public virtual ScriptVar MAX_VALUE
        {
            get
            {
                if (this is TagFloat)
                {
                    return (ScriptVar)(float.MaxValue);
                }
                return (ScriptVar)(int.MaxValue);
            }
        }
        
        /// <summary>
        /// The minimum follows the same rule as MAX_VALUE, using float.MinValue for TagFloat and
        /// int.MinValue otherwise. float.MinValue is the most negative finite float, not the
        /// smallest positive one.
        /// </summary>
        public virtual ScriptVar MIN_VALUE
        {
            get
            {
                if (this is TagFloat)
                {
                    return (ScriptVar)(float.MinValue);
                }
                return (ScriptVar)(int.MinValue);
            }
        }
        
        public override EditorReference GetEditorReference()
        {
            // A tag without a parent gets an editor reference with an empty parent name instead of
            // failing on the null parent.
            if ((GetParent() != null))
            {
                return new TagEditorReference(GetParent().Name, AtomicName, false);
            }
            return new TagEditorReference("", AtomicName, false);
        }
        
        /// <summary>
        /// This method runs when a single tag property changes, and it re-evaluates only the alarm
        /// that owns that property.
        /// </summary>
        public override void CheckAlarm(ITagProperty prop)
        {
            // Each alarm block matches prop by reference against that alarm's own settings, so
            // only a change to one of those settings refreshes and rechecks that alarm. The first
            // match handles the change and returns, and a prop that matches no alarm falls through
            // to the base class.
            if ((BFUvO3LWWU != null)
                        && (ReferenceEquals(BFUvO3LWWU.Limit, prop)
                        || ReferenceEquals(BFUvO3LWWU.IsEnabled, prop)))
            {
                // The limits are refreshed before the enabled test, so a new limit takes effect
                // even while the alarm is disabled and is in place if it is later re-enabled.
                this.BFUvO3LWWU.updateLimits();
                if (BFUvO3LWWU.IsEnabled.ValueBool)
                {
                    this.BFUvO3LWWU.Check();
                    return;
                }
                // When an alarm has been disabled, its state is reset from its last state rather
                // than rechecked. A last state of 2 becomes 3 and any other last state becomes 2.
                // If there is no last state, AlarmState is left unchanged.
                if ((BFUvO3LWWU.LastAlarmState != null))
                {
                    if ((BFUvO3LWWU.LastAlarmState.ValueInt == 2))
                    {
                        BFUvO3LWWU.AlarmState.ValueInt = 3;
                    }
                    else
                    {
                        BFUvO3LWWU.AlarmState.ValueInt = 2;
                    }
                }
                return;
            }
            if ((l3ZvvRCEne != null)
                        && (ReferenceEquals(l3ZvvRCEne.Limit, prop)
                        || ReferenceEquals(l3ZvvRCEne.IsEnabled, prop)))
            {
                this.l3ZvvRCEne.updateLimits();
                if (l3ZvvRCEne.IsEnabled.ValueBool)
                {
                    this.l3ZvvRCEne.Check();
                    return;
                }
                if ((l3ZvvRCEne.LastAlarmState != null))
                {
                    if ((l3ZvvRCEne.LastAlarmState.ValueInt == 2))
                    {
                        l3ZvvRCEne.AlarmState.ValueInt = 3;
                    }
                    else
                    {
                        l3ZvvRCEne.AlarmState.ValueInt = 2;
                    }
                }
                return;
            }
            if ((X8PvLWcjkf != null)
                        && (ReferenceEquals(X8PvLWcjkf.Limit, prop)
                        || ReferenceEquals(X8PvLWcjkf.IsEnabled, prop)))
            {
                this.X8PvLWcjkf.updateLimits();
                if (X8PvLWcjkf.IsEnabled.ValueBool)
                {
                    this.X8PvLWcjkf.Check();
                    return;
                }
                if ((X8PvLWcjkf.LastAlarmState != null))
                {
                    if ((X8PvLWcjkf.LastAlarmState.ValueInt == 2))
                    {
                        X8PvLWcjkf.AlarmState.ValueInt = 3;
                    }
                    else
                    {
                        X8PvLWcjkf.AlarmState.ValueInt = 2;
                    }
                }
                return;
            }
            if ((RKmv8BelSk != null)
                        && (ReferenceEquals(RKmv8BelSk.Limit, prop)
                        || ReferenceEquals(RKmv8BelSk.IsEnabled, prop)))
            {
                this.RKmv8BelSk.updateLimits();
                if (RKmv8BelSk.IsEnabled.ValueBool)
                {
                    this.RKmv8BelSk.Check();
                    return;
                }
                if ((RKmv8BelSk.LastAlarmState != null))
                {
                    if ((RKmv8BelSk.LastAlarmState.ValueInt == 2))
                    {
                        RKmv8BelSk.AlarmState.ValueInt = 3;
                    }
                    else
                    {
                        RKmv8BelSk.AlarmState.ValueInt = 2;
                    }
                }
                return;
            }
            // The deviation, freeze, watchdog and enumeration alarms follow the same pattern as
            // the limit alarms, but each one watches its own set of settings and calls its own
            // update method.
            if ((YM0vSNiVbn != null)
                        && (ReferenceEquals(YM0vSNiVbn.Variance, prop)
                        || ReferenceEquals(YM0vSNiVbn.TimeToLevelUp, prop)
                        || ReferenceEquals(YM0vSNiVbn.IsEnabled, prop)))
            {
                this.YM0vSNiVbn.updateDeviation();
                if (YM0vSNiVbn.IsEnabled.ValueBool)
                {
                    this.YM0vSNiVbn.Check();
                    return;
                }
                if ((YM0vSNiVbn.LastAlarmState != null))
                {
                    if ((YM0vSNiVbn.LastAlarmState.ValueInt == 2))
                    {
                        YM0vSNiVbn.AlarmState.ValueInt = 3;
                    }
                    else
                    {
                        YM0vSNiVbn.AlarmState.ValueInt = 2;
                    }
                }
                return;
            }
            if ((mEsvyf9tnT != null)
                        && (ReferenceEquals(mEsvyf9tnT.DeadBand, prop)
                        || ReferenceEquals(mEsvyf9tnT.Time, prop)
                        || ReferenceEquals(mEsvyf9tnT.IsEnabled, prop)))
            {
                this.mEsvyf9tnT.updateFreeze();
                if (mEsvyf9tnT.IsEnabled.ValueBool)
                {
                    this.mEsvyf9tnT.Check();
                    return;
                }
                if ((mEsvyf9tnT.LastAlarmState != null))
                {
                    if ((mEsvyf9tnT.LastAlarmState.ValueInt == 2))
                    {
                        mEsvyf9tnT.AlarmState.ValueInt = 3;
                    }
                    else
                    {
                        mEsvyf9tnT.AlarmState.ValueInt = 2;
                    }
                }
                return;
            }
            if ((FQ3vfHvoZi != null)
                        && (ReferenceEquals(FQ3vfHvoZi.Time, prop)
                        || ReferenceEquals(FQ3vfHvoZi.IsEnabled, prop)))
            {
                this.FQ3vfHvoZi.updateWatchDog();
                if (FQ3vfHvoZi.IsEnabled.ValueBool)
                {
                    this.FQ3vfHvoZi.Check();
                    return;
                }
                if ((FQ3vfHvoZi.LastAlarmState != null))
                {
                    if ((FQ3vfHvoZi.LastAlarmState.ValueInt == 2))
                    {
                        FQ3vfHvoZi.AlarmState.ValueInt = 3;
                    }
                    else
                    {
                        FQ3vfHvoZi.AlarmState.ValueInt = 2;
                    }
                }
                return;
            }
            if ((g0ivcf2yV4 != null)
                        && (ReferenceEquals(g0ivcf2yV4.Name, prop)
                        || ReferenceEquals(g0ivcf2yV4.IsEnabled, prop)))
            {
                this.g0ivcf2yV4.UpdateEnumeration();
                if (g0ivcf2yV4.IsEnabled.ValueBool)
                {
                    this.g0ivcf2yV4.Check();
                    return;
                }
                if ((g0ivcf2yV4.LastAlarmState != null))
                {
                    if ((g0ivcf2yV4.LastAlarmState.ValueInt == 2))
                    {
                        g0ivcf2yV4.AlarmState.ValueInt = 3;
                    }
                    else
                    {
                        g0ivcf2yV4.AlarmState.ValueInt = 2;
                    }
                }
                return;
            }
            base.CheckAlarm(prop);
        }
    }
}
