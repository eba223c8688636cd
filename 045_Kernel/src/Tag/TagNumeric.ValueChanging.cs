/*
 * Validates proposed writes to a numeric tag and builds its parameter rows. ValueChanging rejects
 * values outside the min/max range, logs a warning and may mark quality as high- or low-limited.
 * MinMaxValueChanging rejects a limit change that would leave the current value outside the range
 * and marks quality Bad. AlarmActiveChanging accepts only writes that match the state derived from
 * child alarms. NumParams, GetParams and GetHeader must stay in step: after the base fields, each
 * adds min, max, engineering units and set point, then the fields of each enabled alarm in the
 * same fixed order.
 */
using System;
using Kernel.Helpers;
using Kernel.Messages;
using ConfigSuite.Internationalization;
using ServiceCommonTypes.Tags;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace Kernel.Tag
{
    public abstract partial class TagNumeric : AbstractTag
    {
        public bool ValueChanging(ITagProperty sender, int index, object newValue)
        {
            var num = Convert.ToDouble(newValue);
            // The comparison is strict, so the limit itself is allowed. With max 100, a write of
            // 100 passes, while 100.5 is rejected.
            if (num > _maxValue.ValueReal)
            {
                var parentName = (_parent != null) ? _parent.Name : "";
                var tagName = Name.ValueString;
                // Names containing "/" are reformatted before being put into the warning text.
                if (tagName.Contains("/")) tagName = TagKey.FormatTagNameNormalCase(tagName);
                var messageData = new MessageData($"{StringTable.MaxValueMessage}'{tagName}'", parentName);
                RuntimeLogger.Log(MessageSeverity.Warning, messageData);
                // Quality and timestamp are written only on the transition into HighLimited, so
                // repeated over-range writes keep the first timestamp.
                if (sender.UpdateQuality && Quality.ValueInt != (int)EnumQuality.HighLimited)
                {
                    Quality.ValueInt = (int)EnumQuality.HighLimited;
                    Timestamp.Value = DateTime.Now;
                }

                // False rejects the write, so the current value stays in place.
                return false;
            }

            if (num < _minValue.ValueReal)
            {
                var parentName = (_parent != null) ? _parent.Name : "";
                var tagName = Name.ValueString;
                if (tagName.Contains("/")) tagName = TagKey.FormatTagNameNormalCase(tagName);
                var messageData2 = new MessageData($"{StringTable.MinValueMessage}'{tagName}'", parentName);
                RuntimeLogger.Log(MessageSeverity.Warning, messageData2);
                if (sender.UpdateQuality && Quality.ValueInt != (int)EnumQuality.LowLimited)
                {
                    Quality.ValueInt = (int)EnumQuality.LowLimited;
                    Timestamp.Value = DateTime.Now;
                }

                return false;
            }

            // Only a value equal to the current one restores Good here. A different in-range value
            // leaves quality unchanged, because the value has not been stored yet.
            if (sender.UpdateQuality)
            {
                if (num == Value.ValueReal && Quality.ValueInt != (int)EnumQuality.Good)
                {
                    Quality.ValueInt = (int)EnumQuality.Good;
                    Timestamp.Value = DateTime.Now;
                }
            }

            return true;
        }

        public bool MinMaxValueChanging(ITagProperty sender, int index, object newValue)
        {
            var num = Convert.ToDouble(newValue);
            // Only index 0 gets the range check. Any other index skips straight to resetting
            // quality to Good.
            if (index == 0)
            {
                // The sender is matched by reference, and any sender other than MaxValue is
                // treated as the minimum. Example: with value 50, a new max of 40 fails because 40
                // < 50, so quality becomes Bad.
                if (sender == MaxValue)
                {
                    if (num < Value.ValueReal)
                    {
                        if (Quality.ValueInt != (int)EnumQuality.Bad)
                        {
                            Quality.ValueInt = (int)EnumQuality.Bad;
                        }

                        RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System,
                            StringTable.MinChangedValueMessage + NameInternal);
                        return false;
                    }
                }
                else
                {
                    // For the minimum, the check is mirrored. With value 50, a new min of 60 is
                    // rejected, while 50 is accepted.
                    if (num > Value.ValueReal)
                    {
                        if (Quality.ValueInt != (int)EnumQuality.Bad)
                        {
                            Quality.ValueInt = (int)EnumQuality.Bad;
                        }

                        RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System,
                            StringTable.MaxChangedValueMessage + NameInternal);
                        return false;
                    }
                }
            }

            // Every accepted limit change resets quality to Good, which also clears an earlier
            // limited or Bad state. Unlike ValueChanging, this does not touch the timestamp.
            if (Quality.ValueInt != (int)EnumQuality.Good)
            {
                Quality.ValueInt = (int)EnumQuality.Good;
            }

            return true;
        }

        public bool AlarmActiveChanging(ITagProperty sender, int index, object newValue)
        {
            var flag = GetChildAlarmActive();

            // bool.TryParse ignores case, so "True" and "false" both parse. Text that does not
            // parse rejects the write.
            if (!bool.TryParse(newValue.ToString(), out var result)) return false;

            // The write is accepted only when it agrees with the state derived from the child
            // alarms, so the flag cannot be set to anything else.
            return result == flag;
        }

        protected override byte NumParams
        {
            get
            {
                // The constant 4 counts the min, max, units and set-point fields that GetParams
                // adds after the base fields.
                return (byte)(base.NumParams + 4 + (IsLimitAlarmLoLoEnabled ? _limitAlarmLoLo.NumParams : 0) +
                              (IsLimitAlarmLoEnabled ? _limitAlarmLo.NumParams : 0) +
                              (IsLimitAlarmHiEnabled ? _limitAlarmHi.NumParams : 0) +
                              (IsLimitAlarmHiHiEnabled ? _limitAlarmHiHi.NumParams : 0) +
                              (IsDeviationAlarmEnabled ? _deviationAlarm.NumParams : 0) +
                              (IsFreezeAlarmEnabled ? _freezeAlarm.NumParams : 0) +
                              (IsWatchDogAlarmEnabled ? _watchDogAlarm.NumParams : 0));
            }
        }

        protected override void GetParams(StringLine sl)
        {
            // Base fields come first so that each column lines up with the matching entry from
            // GetHeader.
            base.GetParams(sl);
            sl.Add(_minValue.ValueString);
            sl.Add(_maxValue.ValueString);
            sl.Add(_engUnits.ValueString);
            sl.Add(_setPoint.ValueString);
            // Alarm blocks follow a fixed order (LoLo, Lo, Hi, HiHi, deviation, freeze, watchdog),
            // and this order must match GetHeader and NumParams.
            if (IsLimitAlarmLoLoEnabled)
            {
                _limitAlarmLoLo.GetParams(sl);
            }

            if (IsLimitAlarmLoEnabled)
            {
                _limitAlarmLo.GetParams(sl);
            }

            if (IsLimitAlarmHiEnabled)
            {
                _limitAlarmHi.GetParams(sl);
            }

            if (IsLimitAlarmHiHiEnabled)
            {
                _limitAlarmHiHi.GetParams(sl);
            }

            if (IsDeviationAlarmEnabled)
            {
                _deviationAlarm.GetParams(sl);
            }

            if (IsFreezeAlarmEnabled)
            {
                _freezeAlarm.GetParams(sl);
            }

            if (IsWatchDogAlarmEnabled)
            {
                _watchDogAlarm.GetParams(sl);
            }
        }

        protected override void GetHeader(StringLine sl)
        {
            base.GetHeader(sl);
            sl.Add(StringTable.TagNumeric_Header_MinValue);
            sl.Add(StringTable.TagNumeric_Header_MaxValue);
            sl.Add(StringTable.TagNumeric_Header_EngUnits);
            // The set-point header comes from the DisplayName table but still pairs with the
            // fourth field written in GetParams.
            sl.Add(StringTable.DisplayName_SetPoint);
            if (IsLimitAlarmLoLoEnabled)
            {
                _limitAlarmLoLo.GetHeader(sl);
            }

            if (IsLimitAlarmLoEnabled)
            {
                _limitAlarmLo.GetHeader(sl);
            }

            if (IsLimitAlarmHiEnabled)
            {
                _limitAlarmHi.GetHeader(sl);
            }

            if (IsLimitAlarmHiHiEnabled)
            {
                _limitAlarmHiHi.GetHeader(sl);
            }

            if (IsDeviationAlarmEnabled)
            {
                _deviationAlarm.GetHeader(sl);
            }

            if (IsFreezeAlarmEnabled)
            {
                _freezeAlarm.GetHeader(sl);
            }

            if (IsWatchDogAlarmEnabled)
            {
                _watchDogAlarm.GetHeader(sl);
            }
        }
    }
}
