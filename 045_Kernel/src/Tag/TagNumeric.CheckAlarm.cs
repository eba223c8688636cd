/*
 * Routes a change of one tag property to the numeric alarm that owns it and exposes the numeric
 * tag's limit alarms, value range and editor reference. CheckAlarm compares the changed property
 * by reference against each alarm's settings in a fixed order: LoLo, Lo, Hi, HiHi, deviation,
 * freeze, watchdog, then enumeration. The first match refreshes that alarm. Then, if the alarm is
 * enabled, it runs the alarm's check; if not, it moves the alarm's state. A property that no alarm
 * claims goes to the base class.
 */
namespace Kernel.Tag
{
    using System;
    
    using Kernel.Alarm;
    using Kernel.Messages;
    
    public abstract partial class TagNumeric : AbstractTag, ITagNumeric, ITag, ICloneable, ITypeString, IDisposable, IReferencedObject, ITagComm
    {
        
        /// <summary>
        /// Only the setter differs from the base, and the getter returns the base value unchanged.
        /// </summary>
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
                return _alarmActive;
            }
        }
        
        /// <summary>
        /// Each of the four limit-alarm getters returns its backing field as is. CheckAlarm treats
        /// these fields as possibly null, so callers should be ready for a null alarm.
        /// </summary>
        public ILimitAlarm LimitAlarmHi
        {
            get
            {
                return _limitAlarmHi;
            }
        }
        
        public ILimitAlarm LimitAlarmLo
        {
            get
            {
                return _limitAlarmLo;
            }
        }
        
        public ILimitAlarm LimitAlarmHiHi
        {
            get
            {
                return _limitAlarmHiHi;
            }
        }
        
        public ILimitAlarm LimitAlarmLoLo
        {
            get
            {
                return _limitAlarmLoLo;
            }
        }
        
        public virtual ScriptVar MAX_VALUE
        {
            get
            {
                // This runtime type test gives a TagFloat the float range and every other numeric
                // tag the int range, so a non-float tag yields 2147483647. Subclasses can override
                // these virtual properties instead.
                if (this is TagFloat)
                {
                    return (ScriptVar)(float.MaxValue);
                }
                return (ScriptVar)(int.MaxValue);
            }
        }
        
        /// <summary>
        /// float.MinValue is the most negative finite float, about -3.4e38, not the smallest
        /// positive float. An int-based tag gets -2147483648.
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
            // GetParent is called twice, once for the test and once for the name. A tag without a
            // parent gets an empty string where the parent name would go.
            if ((GetParent() != null))
            {
                return new TagEditorReference(GetParent().Name, AtomicName, false);
            }
            return new TagEditorReference("", AtomicName, false);
        }
        
        /// <summary>
        /// Handles at most one alarm per call, because each matching block returns. The order of
        /// the blocks matters only if one property object were shared by two alarms.
        /// </summary>
        public override void CheckAlarm(ITagProperty prop)
        {
            // ReferenceEquals tests identity, so prop must be the very property object the alarm
            // holds. A different object with an equal value falls through to the next block.
            if ((_limitAlarmLoLo != null)
                        && (ReferenceEquals(_limitAlarmLoLo.Limit, prop)
                        || ReferenceEquals(_limitAlarmLoLo.IsEnabled, prop)))
            {
                // The refresh runs before IsEnabled is read, so the alarm picks up its new
                // settings whether it ends up enabled or not.
                this._limitAlarmLoLo.updateLimits();
                // When enabled, Check runs right after the refresh and the method returns. The
                // state-setting code below runs only for a disabled alarm.
                if (_limitAlarmLoLo.IsEnabled.ValueBool)
                {
                    this._limitAlarmLoLo.Check();
                    return;
                }
                // For a disabled alarm with no last state, nothing changes and the method still
                // returns.
                if ((_limitAlarmLoLo.LastAlarmState != null))
                {
                    // Traced: a last state of 2 sets AlarmState to 3, and any other last state,
                    // such as 0 or 3, sets it to 2. The choice reads LastAlarmState but writes
                    // AlarmState.
                    if ((_limitAlarmLoLo.LastAlarmState.ValueInt == 2))
                    {
                        _limitAlarmLoLo.AlarmState.ValueInt = 3;
                    }
                    else
                    {
                        _limitAlarmLoLo.AlarmState.ValueInt = 2;
                    }
                }
                return;
            }
            // Same pattern as LoLo: limit or enable change, refresh, then check or state change.
            if ((_limitAlarmLo != null)
                        && (ReferenceEquals(_limitAlarmLo.Limit, prop)
                        || ReferenceEquals(_limitAlarmLo.IsEnabled, prop)))
            {
                this._limitAlarmLo.updateLimits();
                if (_limitAlarmLo.IsEnabled.ValueBool)
                {
                    this._limitAlarmLo.Check();
                    return;
                }
                if ((_limitAlarmLo.LastAlarmState != null))
                {
                    if ((_limitAlarmLo.LastAlarmState.ValueInt == 2))
                    {
                        _limitAlarmLo.AlarmState.ValueInt = 3;
                    }
                    else
                    {
                        _limitAlarmLo.AlarmState.ValueInt = 2;
                    }
                }
                return;
            }
            // Same pattern for the high limit alarm.
            if ((_limitAlarmHi != null)
                        && (ReferenceEquals(_limitAlarmHi.Limit, prop)
                        || ReferenceEquals(_limitAlarmHi.IsEnabled, prop)))
            {
                this._limitAlarmHi.updateLimits();
                if (_limitAlarmHi.IsEnabled.ValueBool)
                {
                    this._limitAlarmHi.Check();
                    return;
                }
                if ((_limitAlarmHi.LastAlarmState != null))
                {
                    if ((_limitAlarmHi.LastAlarmState.ValueInt == 2))
                    {
                        _limitAlarmHi.AlarmState.ValueInt = 3;
                    }
                    else
                    {
                        _limitAlarmHi.AlarmState.ValueInt = 2;
                    }
                }
                return;
            }
            // Same pattern for the high-high limit alarm.
            if ((_limitAlarmHiHi != null)
                        && (ReferenceEquals(_limitAlarmHiHi.Limit, prop)
                        || ReferenceEquals(_limitAlarmHiHi.IsEnabled, prop)))
            {
                this._limitAlarmHiHi.updateLimits();
                if (_limitAlarmHiHi.IsEnabled.ValueBool)
                {
                    this._limitAlarmHiHi.Check();
                    return;
                }
                if ((_limitAlarmHiHi.LastAlarmState != null))
                {
                    if ((_limitAlarmHiHi.LastAlarmState.ValueInt == 2))
                    {
                        _limitAlarmHiHi.AlarmState.ValueInt = 3;
                    }
                    else
                    {
                        _limitAlarmHiHi.AlarmState.ValueInt = 2;
                    }
                }
                return;
            }
            // The deviation alarm is matched on three properties, so a change to its variance or
            // its level-up time also triggers a refresh and check.
            if ((_deviationAlarm != null)
                        && (ReferenceEquals(_deviationAlarm.Variance, prop)
                        || ReferenceEquals(_deviationAlarm.TimeToLevelUp, prop)
                        || ReferenceEquals(_deviationAlarm.IsEnabled, prop)))
            {
                // The deviation alarm uses its own refresh in place of updateLimits. The enabled
                // and disabled handling after it is unchanged.
                this._deviationAlarm.updateDeviation();
                if (_deviationAlarm.IsEnabled.ValueBool)
                {
                    this._deviationAlarm.Check();
                    return;
                }
                if ((_deviationAlarm.LastAlarmState != null))
                {
                    if ((_deviationAlarm.LastAlarmState.ValueInt == 2))
                    {
                        _deviationAlarm.AlarmState.ValueInt = 3;
                    }
                    else
                    {
                        _deviationAlarm.AlarmState.ValueInt = 2;
                    }
                }
                return;
            }
            // The freeze alarm is matched on its dead band, its time and its enable flag.
            if ((_freezeAlarm != null)
                        && (ReferenceEquals(_freezeAlarm.DeadBand, prop)
                        || ReferenceEquals(_freezeAlarm.Time, prop)
                        || ReferenceEquals(_freezeAlarm.IsEnabled, prop)))
            {
                this._freezeAlarm.updateFreeze();
                if (_freezeAlarm.IsEnabled.ValueBool)
                {
                    this._freezeAlarm.Check();
                    return;
                }
                if ((_freezeAlarm.LastAlarmState != null))
                {
                    if ((_freezeAlarm.LastAlarmState.ValueInt == 2))
                    {
                        _freezeAlarm.AlarmState.ValueInt = 3;
                    }
                    else
                    {
                        _freezeAlarm.AlarmState.ValueInt = 2;
                    }
                }
                return;
            }
            // The watchdog alarm is matched on its time and its enable flag only.
            if ((_watchDogAlarm != null)
                        && (ReferenceEquals(_watchDogAlarm.Time, prop)
                        || ReferenceEquals(_watchDogAlarm.IsEnabled, prop)))
            {
                this._watchDogAlarm.updateWatchDog();
                if (_watchDogAlarm.IsEnabled.ValueBool)
                {
                    this._watchDogAlarm.Check();
                    return;
                }
                if ((_watchDogAlarm.LastAlarmState != null))
                {
                    if ((_watchDogAlarm.LastAlarmState.ValueInt == 2))
                    {
                        _watchDogAlarm.AlarmState.ValueInt = 3;
                    }
                    else
                    {
                        _watchDogAlarm.AlarmState.ValueInt = 2;
                    }
                }
                return;
            }
            // The enumeration alarm is matched through its Name property. A name change is routed
            // here like a limit change for the limit alarms.
            if ((_enumerationAlarm != null)
                        && (ReferenceEquals(_enumerationAlarm.Name, prop)
                        || ReferenceEquals(_enumerationAlarm.IsEnabled, prop)))
            {
                this._enumerationAlarm.UpdateEnumeration();
                if (_enumerationAlarm.IsEnabled.ValueBool)
                {
                    this._enumerationAlarm.Check();
                    return;
                }
                if ((_enumerationAlarm.LastAlarmState != null))
                {
                    if ((_enumerationAlarm.LastAlarmState.ValueInt == 2))
                    {
                        _enumerationAlarm.AlarmState.ValueInt = 3;
                    }
                    else
                    {
                        _enumerationAlarm.AlarmState.ValueInt = 2;
                    }
                }
                return;
            }
            // Reached only when no alarm field claims prop, including when every alarm field is
            // null.
            base.CheckAlarm(prop);
        }
    }
}
