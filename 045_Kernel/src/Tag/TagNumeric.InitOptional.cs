using Kernel.Alarm;
using System.Diagnostics.Contracts;
using ProtoBuf;
using Kernel.Tag;

namespace Kernel.Tag
{
    public abstract partial class TagNumeric : AbstractTag, ITagNumeric
    {
        /// <summary>
        /// Publishes the properties of one alarm, or of every alarm this value holds when the
        /// argument is null. A non-null argument is matched by reference, so an alarm that is equal
        /// but is a different object matches none of the blocks and nothing is added. Alarms left
        /// null are skipped.
        /// </summary>
        public void InitOptional(IAlarm alarm)
        {
            // Each alarm owns a fixed, contiguous block of property ids: 12-22 here, then 23-33,
            // 34-44, 45-55, 56-68, 69-81, 82-93 and 117-127. Ids are cast to byte, so they must
            // stay within 0-255. A new alarm or field needs an id outside every existing block, or
            // it will clash with another alarm's property.
            if (_limitAlarmLoLo != null && (alarm == null || _limitAlarmLoLo == alarm))
            {
                base.AddProperty((byte)12, _limitAlarmLoLo.Limit);
                base.AddProperty((byte)13, _limitAlarmLoLo.IsEnabled);
                base.AddProperty((byte)14, _limitAlarmLoLo.Message);
                base.AddProperty((byte)15, _limitAlarmLoLo.Priority);
                base.AddProperty((byte)16, _limitAlarmLoLo.AlarmState);
                base.AddProperty((byte)17, _limitAlarmLoLo.LastAlarmState);
                base.AddProperty((byte)18, _limitAlarmLoLo.Ack);
                base.AddProperty((byte)19, _limitAlarmLoLo.StartTime);
                base.AddProperty((byte)20, _limitAlarmLoLo.ReturnTime);
                base.AddProperty((byte)21, _limitAlarmLoLo.AckTime);
                base.AddProperty((byte)22, _limitAlarmLoLo.Group);
                // Properties are registered whether or not the alarm is enabled, so its settings
                // are visible and editable while it is off. Only the alarm's own setup is skipped
                // here.
                if (true == _limitAlarmLoLo.IsEnabled.ValueBool)
                {
                    // This runs after all eleven AddProperty calls for the alarm, so any of its
                    // properties already exist when initProperties is called.
                    _limitAlarmLoLo.initProperties(this);
                }
            }
            if (_limitAlarmLo != null && (alarm == null || _limitAlarmLo == alarm))
            {
                base.AddProperty((byte)23, _limitAlarmLo.Limit);
                base.AddProperty((byte)24, _limitAlarmLo.IsEnabled);
                base.AddProperty((byte)25, _limitAlarmLo.Message);
                base.AddProperty((byte)26, _limitAlarmLo.Priority);
                base.AddProperty((byte)27, _limitAlarmLo.AlarmState);
                base.AddProperty((byte)28, _limitAlarmLo.LastAlarmState);
                base.AddProperty((byte)29, _limitAlarmLo.Ack);
                base.AddProperty((byte)30, _limitAlarmLo.StartTime);
                base.AddProperty((byte)31, _limitAlarmLo.ReturnTime);
                base.AddProperty((byte)32, _limitAlarmLo.AckTime);
                base.AddProperty((byte)33, _limitAlarmLo.Group);
                if (true == _limitAlarmLo.IsEnabled.ValueBool)
                {
                    _limitAlarmLo.initProperties(this);
                }
            }
            if (_limitAlarmHi != null && (alarm == null || _limitAlarmHi == alarm))
            {
                base.AddProperty((byte)34, _limitAlarmHi.Limit);
                base.AddProperty((byte)35, _limitAlarmHi.IsEnabled);
                base.AddProperty((byte)36, _limitAlarmHi.Message);
                base.AddProperty((byte)37, _limitAlarmHi.Priority);
                base.AddProperty((byte)38, _limitAlarmHi.AlarmState);
                base.AddProperty((byte)39, _limitAlarmHi.LastAlarmState);
                base.AddProperty((byte)40, _limitAlarmHi.Ack);
                base.AddProperty((byte)41, _limitAlarmHi.StartTime);
                base.AddProperty((byte)42, _limitAlarmHi.ReturnTime);
                base.AddProperty((byte)43, _limitAlarmHi.AckTime);
                base.AddProperty((byte)44, _limitAlarmHi.Group);
                if (true == _limitAlarmHi.IsEnabled.ValueBool)
                {
                    _limitAlarmHi.initProperties(this);
                }
            }
            if (_limitAlarmHiHi != null && (alarm == null || _limitAlarmHiHi == alarm))
            {
                base.AddProperty((byte)45, _limitAlarmHiHi.Limit);
                base.AddProperty((byte)46, _limitAlarmHiHi.IsEnabled);
                base.AddProperty((byte)47, _limitAlarmHiHi.Message);
                base.AddProperty((byte)48, _limitAlarmHiHi.Priority);
                base.AddProperty((byte)49, _limitAlarmHiHi.AlarmState);
                base.AddProperty((byte)50, _limitAlarmHiHi.LastAlarmState);
                base.AddProperty((byte)51, _limitAlarmHiHi.Ack);
                base.AddProperty((byte)52, _limitAlarmHiHi.StartTime);
                base.AddProperty((byte)53, _limitAlarmHiHi.ReturnTime);
                base.AddProperty((byte)54, _limitAlarmHiHi.AckTime);
                base.AddProperty((byte)55, _limitAlarmHiHi.Group);
                if (true == _limitAlarmHiHi.IsEnabled.ValueBool)
                {
                    _limitAlarmHiHi.initProperties(this);
                }
            }
            // This block has thirteen properties, ids 56-68: two settings come before IsEnabled,
            // and PropLastValidValue sits between Ack and StartTime. The id offsets of IsEnabled,
            // Message and the rest therefore differ from the eleven-property blocks above.
            if (_deviationAlarm != null && (alarm == null || _deviationAlarm == alarm))
            {
                base.AddProperty((byte)56, _deviationAlarm.Variance);
                base.AddProperty((byte)57, _deviationAlarm.TimeToLevelUp);
                base.AddProperty((byte)58, _deviationAlarm.IsEnabled);
                base.AddProperty((byte)59, _deviationAlarm.Message);
                base.AddProperty((byte)60, _deviationAlarm.Priority);
                base.AddProperty((byte)61, _deviationAlarm.AlarmState);
                base.AddProperty((byte)62, _deviationAlarm.LastAlarmState);
                base.AddProperty((byte)63, _deviationAlarm.Ack);
                base.AddProperty((byte)64, _deviationAlarm.PropLastValidValue);
                base.AddProperty((byte)65, _deviationAlarm.StartTime);
                base.AddProperty((byte)66, _deviationAlarm.ReturnTime);
                base.AddProperty((byte)67, _deviationAlarm.AckTime);
                base.AddProperty((byte)68, _deviationAlarm.Group);
                if (true == _deviationAlarm.IsEnabled.ValueBool)
                {
                    _deviationAlarm.initProperties(this);
                }
            }
            // Ids 69-81 follow the same thirteen-property layout as the block above, with DeadBand
            // and Time before IsEnabled.
            if (_freezeAlarm != null && (alarm == null || _freezeAlarm == alarm))
            {
                base.AddProperty((byte)69, _freezeAlarm.DeadBand);
                base.AddProperty((byte)70, _freezeAlarm.Time);
                base.AddProperty((byte)71, _freezeAlarm.IsEnabled);
                base.AddProperty((byte)72, _freezeAlarm.Message);
                base.AddProperty((byte)73, _freezeAlarm.Priority);
                base.AddProperty((byte)74, _freezeAlarm.AlarmState);
                base.AddProperty((byte)75, _freezeAlarm.LastAlarmState);
                base.AddProperty((byte)76, _freezeAlarm.Ack);
                base.AddProperty((byte)77, _freezeAlarm.PropLastValidValue);
                base.AddProperty((byte)78, _freezeAlarm.StartTime);
                base.AddProperty((byte)79, _freezeAlarm.ReturnTime);
                base.AddProperty((byte)80, _freezeAlarm.AckTime);
                base.AddProperty((byte)81, _freezeAlarm.Group);
                if (true == _freezeAlarm.IsEnabled.ValueBool)
                {
                    _freezeAlarm.initProperties(this);
                }
            }
            // This block has twelve properties, ids 82-93: it has a single setting before
            // IsEnabled and keeps PropLastValidValue.
            if (_watchDogAlarm != null && (alarm == null || _watchDogAlarm == alarm))
            {
                base.AddProperty((byte)82, _watchDogAlarm.Time);
                base.AddProperty((byte)83, _watchDogAlarm.IsEnabled);
                base.AddProperty((byte)84, _watchDogAlarm.Message);
                base.AddProperty((byte)85, _watchDogAlarm.Priority);
                base.AddProperty((byte)86, _watchDogAlarm.AlarmState);
                base.AddProperty((byte)87, _watchDogAlarm.LastAlarmState);
                base.AddProperty((byte)88, _watchDogAlarm.Ack);
                base.AddProperty((byte)89, _watchDogAlarm.PropLastValidValue);
                base.AddProperty((byte)90, _watchDogAlarm.StartTime);
                base.AddProperty((byte)91, _watchDogAlarm.ReturnTime);
                base.AddProperty((byte)92, _watchDogAlarm.AckTime);
                base.AddProperty((byte)93, _watchDogAlarm.Group);
                if (true == _watchDogAlarm.IsEnabled.ValueBool)
                {
                    _watchDogAlarm.initProperties(this);
                }
            }
            // Ids jump from 93 to 117. Ids 94-116 are not used by this method, so new alarm
            // properties must not be placed there without checking for other users. At 127 this
            // block stays well below the byte limit.
            if (_enumerationAlarm != null && (alarm == null || _enumerationAlarm == alarm))
            {
                base.AddProperty((byte)117, _enumerationAlarm.Name);
                base.AddProperty((byte)118, _enumerationAlarm.IsEnabled);
                base.AddProperty((byte)119, _enumerationAlarm.Message);
                base.AddProperty((byte)120, _enumerationAlarm.Priority);
                base.AddProperty((byte)121, _enumerationAlarm.AlarmState);
                base.AddProperty((byte)122, _enumerationAlarm.LastAlarmState);
                base.AddProperty((byte)123, _enumerationAlarm.Ack);
                base.AddProperty((byte)124, _enumerationAlarm.StartTime);
                base.AddProperty((byte)125, _enumerationAlarm.ReturnTime);
                base.AddProperty((byte)126, _enumerationAlarm.AckTime);
                base.AddProperty((byte)127, _enumerationAlarm.Group);
                // The comparison with true only takes the branch when ValueBool is true. If its
                // type is bool?, a null value counts as not enabled.
                if (true == _enumerationAlarm.IsEnabled.ValueBool)
                {
                    _enumerationAlarm.initProperties(this);
                }
            }
        }

    }
}
