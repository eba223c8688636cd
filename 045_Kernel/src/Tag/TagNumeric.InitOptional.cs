/*
 * Publishes a numeric tag's optional alarms as numbered properties of the tag. InitOptional goes
 * through eight alarm fields in a fixed order. For each alarm that is present and selected, it
 * passes every property of that alarm to the base class's AddProperty under a fixed numeric id.
 * After an alarm's properties are added, and only if its IsEnabled flag reads true, the alarm's
 * own initProperties is called with this tag, so that call always follows the registration of that
 * alarm's properties.
 */
using Kernel.Alarm;
using System.Diagnostics.Contracts;
using ProtoBuf;
using Kernel.Tag;

namespace Kernel.Tag
{
    public abstract partial class TagNumeric : AbstractTag, ITagNumeric
    {
        /// <summary>
        /// A null argument selects every non-null alarm field, and a non-null argument selects only
        /// the field that holds that same object, so an alarm not held by this tag adds nothing.
        /// For example, InitOptional(null) on a tag with only Hi and HiHi alarms adds ids 34 to 55,
        /// while passing the Hi alarm itself adds only 34 to 44.
        /// </summary>
        public void InitOptional(IAlarm alarm)
        {
            // Each alarm owns a fixed, contiguous block of property ids: 12-22 here, then 23-33,
            // 34-44, 45-55, 56-68, 69-81, 82-93 and 117-127. Ids are bytes, so they must
            // stay within 0-255. A new alarm or field needs an id outside every existing block, or
            // it will clash with another alarm's property.
            if (_limitAlarmLoLo != null && (alarm == null || _limitAlarmLoLo == alarm))
            {
                // The four limit alarms share one layout of eleven ids: Limit first, then
                // IsEnabled, Message, Priority, AlarmState, LastAlarmState, Ack, the three times,
                // and Group last.
                base.AddProperty(12, _limitAlarmLoLo.Limit);
                base.AddProperty(13, _limitAlarmLoLo.IsEnabled);
                base.AddProperty(14, _limitAlarmLoLo.Message);
                base.AddProperty(15, _limitAlarmLoLo.Priority);
                base.AddProperty(16, _limitAlarmLoLo.AlarmState);
                base.AddProperty(17, _limitAlarmLoLo.LastAlarmState);
                base.AddProperty(18, _limitAlarmLoLo.Ack);
                base.AddProperty(19, _limitAlarmLoLo.StartTime);
                base.AddProperty(20, _limitAlarmLoLo.ReturnTime);
                base.AddProperty(21, _limitAlarmLoLo.AckTime);
                base.AddProperty(22, _limitAlarmLoLo.Group);
                // IsEnabled has just been added as property 13, and its ValueBool decides the next
                // step, so a disabled LoLo alarm still exposes all eleven properties but skips
                // initProperties.
                if (true == _limitAlarmLoLo.IsEnabled.ValueBool)
                {
                    _limitAlarmLoLo.initProperties(this);
                }
            }
            if (_limitAlarmLo != null && (alarm == null || _limitAlarmLo == alarm))
            {
                // Same eleven-property layout as LoLo, with each id shifted up by 11.
                base.AddProperty(23, _limitAlarmLo.Limit);
                base.AddProperty(24, _limitAlarmLo.IsEnabled);
                base.AddProperty(25, _limitAlarmLo.Message);
                base.AddProperty(26, _limitAlarmLo.Priority);
                base.AddProperty(27, _limitAlarmLo.AlarmState);
                base.AddProperty(28, _limitAlarmLo.LastAlarmState);
                base.AddProperty(29, _limitAlarmLo.Ack);
                base.AddProperty(30, _limitAlarmLo.StartTime);
                base.AddProperty(31, _limitAlarmLo.ReturnTime);
                base.AddProperty(32, _limitAlarmLo.AckTime);
                base.AddProperty(33, _limitAlarmLo.Group);
                if (true == _limitAlarmLo.IsEnabled.ValueBool)
                {
                    _limitAlarmLo.initProperties(this);
                }
            }
            // Each limit block starts exactly 11 after the previous one, so the four limit alarms
            // fill their range without gaps or overlap.
            if (_limitAlarmHi != null && (alarm == null || _limitAlarmHi == alarm))
            {
                base.AddProperty(34, _limitAlarmHi.Limit);
                base.AddProperty(35, _limitAlarmHi.IsEnabled);
                base.AddProperty(36, _limitAlarmHi.Message);
                base.AddProperty(37, _limitAlarmHi.Priority);
                base.AddProperty(38, _limitAlarmHi.AlarmState);
                base.AddProperty(39, _limitAlarmHi.LastAlarmState);
                base.AddProperty(40, _limitAlarmHi.Ack);
                base.AddProperty(41, _limitAlarmHi.StartTime);
                base.AddProperty(42, _limitAlarmHi.ReturnTime);
                base.AddProperty(43, _limitAlarmHi.AckTime);
                base.AddProperty(44, _limitAlarmHi.Group);
                if (true == _limitAlarmHi.IsEnabled.ValueBool)
                {
                    _limitAlarmHi.initProperties(this);
                }
            }
            // HiHi's block ends at 55, which is where the differently shaped alarms below can
            // begin.
            if (_limitAlarmHiHi != null && (alarm == null || _limitAlarmHiHi == alarm))
            {
                base.AddProperty(45, _limitAlarmHiHi.Limit);
                base.AddProperty(46, _limitAlarmHiHi.IsEnabled);
                base.AddProperty(47, _limitAlarmHiHi.Message);
                base.AddProperty(48, _limitAlarmHiHi.Priority);
                base.AddProperty(49, _limitAlarmHiHi.AlarmState);
                base.AddProperty(50, _limitAlarmHiHi.LastAlarmState);
                base.AddProperty(51, _limitAlarmHiHi.Ack);
                base.AddProperty(52, _limitAlarmHiHi.StartTime);
                base.AddProperty(53, _limitAlarmHiHi.ReturnTime);
                base.AddProperty(54, _limitAlarmHiHi.AckTime);
                base.AddProperty(55, _limitAlarmHiHi.Group);
                if (true == _limitAlarmHiHi.IsEnabled.ValueBool)
                {
                    _limitAlarmHiHi.initProperties(this);
                }
            }
            if (_deviationAlarm != null && (alarm == null || _deviationAlarm == alarm))
            {
                // The deviation alarm takes thirteen ids instead of eleven, because Variance and
                // TimeToLevelUp stand in front where the limit alarms have Limit, and
                // PropLastValidValue sits between Ack and StartTime.
                base.AddProperty(56, _deviationAlarm.Variance);
                base.AddProperty(57, _deviationAlarm.TimeToLevelUp);
                base.AddProperty(58, _deviationAlarm.IsEnabled);
                base.AddProperty(59, _deviationAlarm.Message);
                base.AddProperty(60, _deviationAlarm.Priority);
                base.AddProperty(61, _deviationAlarm.AlarmState);
                base.AddProperty(62, _deviationAlarm.LastAlarmState);
                base.AddProperty(63, _deviationAlarm.Ack);
                base.AddProperty(64, _deviationAlarm.PropLastValidValue);
                base.AddProperty(65, _deviationAlarm.StartTime);
                base.AddProperty(66, _deviationAlarm.ReturnTime);
                base.AddProperty(67, _deviationAlarm.AckTime);
                base.AddProperty(68, _deviationAlarm.Group);
                if (true == _deviationAlarm.IsEnabled.ValueBool)
                {
                    _deviationAlarm.initProperties(this);
                }
            }
            if (_freezeAlarm != null && (alarm == null || _freezeAlarm == alarm))
            {
                // The freeze alarm follows the deviation layout, with two settings in front,
                // DeadBand and Time, and PropLastValidValue after Ack, so it also needs thirteen
                // ids.
                base.AddProperty(69, _freezeAlarm.DeadBand);
                base.AddProperty(70, _freezeAlarm.Time);
                base.AddProperty(71, _freezeAlarm.IsEnabled);
                base.AddProperty(72, _freezeAlarm.Message);
                base.AddProperty(73, _freezeAlarm.Priority);
                base.AddProperty(74, _freezeAlarm.AlarmState);
                base.AddProperty(75, _freezeAlarm.LastAlarmState);
                base.AddProperty(76, _freezeAlarm.Ack);
                base.AddProperty(77, _freezeAlarm.PropLastValidValue);
                base.AddProperty(78, _freezeAlarm.StartTime);
                base.AddProperty(79, _freezeAlarm.ReturnTime);
                base.AddProperty(80, _freezeAlarm.AckTime);
                base.AddProperty(81, _freezeAlarm.Group);
                if (true == _freezeAlarm.IsEnabled.ValueBool)
                {
                    _freezeAlarm.initProperties(this);
                }
            }
            if (_watchDogAlarm != null && (alarm == null || _watchDogAlarm == alarm))
            {
                // The watchdog alarm has only one setting, Time, in front but still carries
                // PropLastValidValue, which gives a block of twelve ids.
                base.AddProperty(82, _watchDogAlarm.Time);
                base.AddProperty(83, _watchDogAlarm.IsEnabled);
                base.AddProperty(84, _watchDogAlarm.Message);
                base.AddProperty(85, _watchDogAlarm.Priority);
                base.AddProperty(86, _watchDogAlarm.AlarmState);
                base.AddProperty(87, _watchDogAlarm.LastAlarmState);
                base.AddProperty(88, _watchDogAlarm.Ack);
                base.AddProperty(89, _watchDogAlarm.PropLastValidValue);
                base.AddProperty(90, _watchDogAlarm.StartTime);
                base.AddProperty(91, _watchDogAlarm.ReturnTime);
                base.AddProperty(92, _watchDogAlarm.AckTime);
                base.AddProperty(93, _watchDogAlarm.Group);
                if (true == _watchDogAlarm.IsEnabled.ValueBool)
                {
                    _watchDogAlarm.initProperties(this);
                }
            }
            if (_enumerationAlarm != null && (alarm == null || _enumerationAlarm == alarm))
            {
                // The enumeration block starts at 117 instead of continuing from 94, and no id
                // from 94 to 116 is assigned anywhere in this method. Its first property is Name,
                // in the position the limit alarms give to Limit, and it has no
                // PropLastValidValue.
                base.AddProperty(117, _enumerationAlarm.Name);
                base.AddProperty(118, _enumerationAlarm.IsEnabled);
                base.AddProperty(119, _enumerationAlarm.Message);
                base.AddProperty(120, _enumerationAlarm.Priority);
                base.AddProperty(121, _enumerationAlarm.AlarmState);
                base.AddProperty(122, _enumerationAlarm.LastAlarmState);
                base.AddProperty(123, _enumerationAlarm.Ack);
                base.AddProperty(124, _enumerationAlarm.StartTime);
                base.AddProperty(125, _enumerationAlarm.ReturnTime);
                base.AddProperty(126, _enumerationAlarm.AckTime);
                base.AddProperty(127, _enumerationAlarm.Group);
                // As with every alarm above, initProperties runs only after this block's
                // AddProperty calls and only when IsEnabled reads true. The alarms are handled one
                // after another, so with a null argument each alarm is fully registered and
                // initialized before the next field is checked.
                if (true == _enumerationAlarm.IsEnabled.ValueBool)
                {
                    _enumerationAlarm.initProperties(this);
                }
            }
        }

    }
}
