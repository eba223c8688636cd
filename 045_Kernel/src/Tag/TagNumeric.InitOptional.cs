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
            if (BFUvO3LWWU != null && (alarm == null || BFUvO3LWWU == alarm))
            {
                base.AddProperty((byte)12, BFUvO3LWWU.Limit);
                base.AddProperty((byte)13, BFUvO3LWWU.IsEnabled);
                base.AddProperty((byte)14, BFUvO3LWWU.Message);
                base.AddProperty((byte)15, BFUvO3LWWU.Priority);
                base.AddProperty((byte)16, BFUvO3LWWU.AlarmState);
                base.AddProperty((byte)17, BFUvO3LWWU.LastAlarmState);
                base.AddProperty((byte)18, BFUvO3LWWU.Ack);
                base.AddProperty((byte)19, BFUvO3LWWU.StartTime);
                base.AddProperty((byte)20, BFUvO3LWWU.ReturnTime);
                base.AddProperty((byte)21, BFUvO3LWWU.AckTime);
                base.AddProperty((byte)22, BFUvO3LWWU.Group);
                // Properties are registered whether or not the alarm is enabled, so its settings
                // are visible and editable while it is off. Only the alarm's own setup is skipped
                // here.
                if (true == BFUvO3LWWU.IsEnabled.ValueBool)
                {
                    // This runs after all eleven AddProperty calls for the alarm, so any of its
                    // properties already exist when initProperties is called.
                    BFUvO3LWWU.initProperties(this);
                }
            }
            if (l3ZvvRCEne != null && (alarm == null || l3ZvvRCEne == alarm))
            {
                base.AddProperty((byte)23, l3ZvvRCEne.Limit);
                base.AddProperty((byte)24, l3ZvvRCEne.IsEnabled);
                base.AddProperty((byte)25, l3ZvvRCEne.Message);
                base.AddProperty((byte)26, l3ZvvRCEne.Priority);
                base.AddProperty((byte)27, l3ZvvRCEne.AlarmState);
                base.AddProperty((byte)28, l3ZvvRCEne.LastAlarmState);
                base.AddProperty((byte)29, l3ZvvRCEne.Ack);
                base.AddProperty((byte)30, l3ZvvRCEne.StartTime);
                base.AddProperty((byte)31, l3ZvvRCEne.ReturnTime);
                base.AddProperty((byte)32, l3ZvvRCEne.AckTime);
                base.AddProperty((byte)33, l3ZvvRCEne.Group);
                if (true == l3ZvvRCEne.IsEnabled.ValueBool)
                {
                    l3ZvvRCEne.initProperties(this);
                }
            }
            if (X8PvLWcjkf != null && (alarm == null || X8PvLWcjkf == alarm))
            {
                base.AddProperty((byte)34, X8PvLWcjkf.Limit);
                base.AddProperty((byte)35, X8PvLWcjkf.IsEnabled);
                base.AddProperty((byte)36, X8PvLWcjkf.Message);
                base.AddProperty((byte)37, X8PvLWcjkf.Priority);
                base.AddProperty((byte)38, X8PvLWcjkf.AlarmState);
                base.AddProperty((byte)39, X8PvLWcjkf.LastAlarmState);
                base.AddProperty((byte)40, X8PvLWcjkf.Ack);
                base.AddProperty((byte)41, X8PvLWcjkf.StartTime);
                base.AddProperty((byte)42, X8PvLWcjkf.ReturnTime);
                base.AddProperty((byte)43, X8PvLWcjkf.AckTime);
                base.AddProperty((byte)44, X8PvLWcjkf.Group);
                if (true == X8PvLWcjkf.IsEnabled.ValueBool)
                {
                    X8PvLWcjkf.initProperties(this);
                }
            }
            if (RKmv8BelSk != null && (alarm == null || RKmv8BelSk == alarm))
            {
                base.AddProperty((byte)45, RKmv8BelSk.Limit);
                base.AddProperty((byte)46, RKmv8BelSk.IsEnabled);
                base.AddProperty((byte)47, RKmv8BelSk.Message);
                base.AddProperty((byte)48, RKmv8BelSk.Priority);
                base.AddProperty((byte)49, RKmv8BelSk.AlarmState);
                base.AddProperty((byte)50, RKmv8BelSk.LastAlarmState);
                base.AddProperty((byte)51, RKmv8BelSk.Ack);
                base.AddProperty((byte)52, RKmv8BelSk.StartTime);
                base.AddProperty((byte)53, RKmv8BelSk.ReturnTime);
                base.AddProperty((byte)54, RKmv8BelSk.AckTime);
                base.AddProperty((byte)55, RKmv8BelSk.Group);
                if (true == RKmv8BelSk.IsEnabled.ValueBool)
                {
                    RKmv8BelSk.initProperties(this);
                }
            }
            // This block has thirteen properties, ids 56-68: two settings come before IsEnabled,
            // and PropLastValidValue sits between Ack and StartTime. The id offsets of IsEnabled,
            // Message and the rest therefore differ from the eleven-property blocks above.
            if (YM0vSNiVbn != null && (alarm == null || YM0vSNiVbn == alarm))
            {
                base.AddProperty((byte)56, YM0vSNiVbn.Variance);
                base.AddProperty((byte)57, YM0vSNiVbn.TimeToLevelUp);
                base.AddProperty((byte)58, YM0vSNiVbn.IsEnabled);
                base.AddProperty((byte)59, YM0vSNiVbn.Message);
                base.AddProperty((byte)60, YM0vSNiVbn.Priority);
                base.AddProperty((byte)61, YM0vSNiVbn.AlarmState);
                base.AddProperty((byte)62, YM0vSNiVbn.LastAlarmState);
                base.AddProperty((byte)63, YM0vSNiVbn.Ack);
                base.AddProperty((byte)64, YM0vSNiVbn.PropLastValidValue);
                base.AddProperty((byte)65, YM0vSNiVbn.StartTime);
                base.AddProperty((byte)66, YM0vSNiVbn.ReturnTime);
                base.AddProperty((byte)67, YM0vSNiVbn.AckTime);
                base.AddProperty((byte)68, YM0vSNiVbn.Group);
                if (true == YM0vSNiVbn.IsEnabled.ValueBool)
                {
                    YM0vSNiVbn.initProperties(this);
                }
            }
            // Ids 69-81 follow the same thirteen-property layout as the block above, with DeadBand
            // and Time before IsEnabled.
            if (mEsvyf9tnT != null && (alarm == null || mEsvyf9tnT == alarm))
            {
                base.AddProperty((byte)69, mEsvyf9tnT.DeadBand);
                base.AddProperty((byte)70, mEsvyf9tnT.Time);
                base.AddProperty((byte)71, mEsvyf9tnT.IsEnabled);
                base.AddProperty((byte)72, mEsvyf9tnT.Message);
                base.AddProperty((byte)73, mEsvyf9tnT.Priority);
                base.AddProperty((byte)74, mEsvyf9tnT.AlarmState);
                base.AddProperty((byte)75, mEsvyf9tnT.LastAlarmState);
                base.AddProperty((byte)76, mEsvyf9tnT.Ack);
                base.AddProperty((byte)77, mEsvyf9tnT.PropLastValidValue);
                base.AddProperty((byte)78, mEsvyf9tnT.StartTime);
                base.AddProperty((byte)79, mEsvyf9tnT.ReturnTime);
                base.AddProperty((byte)80, mEsvyf9tnT.AckTime);
                base.AddProperty((byte)81, mEsvyf9tnT.Group);
                if (true == mEsvyf9tnT.IsEnabled.ValueBool)
                {
                    mEsvyf9tnT.initProperties(this);
                }
            }
            // This block has twelve properties, ids 82-93: it has a single setting before
            // IsEnabled and keeps PropLastValidValue.
            if (FQ3vfHvoZi != null && (alarm == null || FQ3vfHvoZi == alarm))
            {
                base.AddProperty((byte)82, FQ3vfHvoZi.Time);
                base.AddProperty((byte)83, FQ3vfHvoZi.IsEnabled);
                base.AddProperty((byte)84, FQ3vfHvoZi.Message);
                base.AddProperty((byte)85, FQ3vfHvoZi.Priority);
                base.AddProperty((byte)86, FQ3vfHvoZi.AlarmState);
                base.AddProperty((byte)87, FQ3vfHvoZi.LastAlarmState);
                base.AddProperty((byte)88, FQ3vfHvoZi.Ack);
                base.AddProperty((byte)89, FQ3vfHvoZi.PropLastValidValue);
                base.AddProperty((byte)90, FQ3vfHvoZi.StartTime);
                base.AddProperty((byte)91, FQ3vfHvoZi.ReturnTime);
                base.AddProperty((byte)92, FQ3vfHvoZi.AckTime);
                base.AddProperty((byte)93, FQ3vfHvoZi.Group);
                if (true == FQ3vfHvoZi.IsEnabled.ValueBool)
                {
                    FQ3vfHvoZi.initProperties(this);
                }
            }
            // Ids jump from 93 to 117. Ids 94-116 are not used by this method, so new alarm
            // properties must not be placed there without checking for other users. At 127 this
            // block stays well below the byte limit.
            if (g0ivcf2yV4 != null && (alarm == null || g0ivcf2yV4 == alarm))
            {
                base.AddProperty((byte)117, g0ivcf2yV4.Name);
                base.AddProperty((byte)118, g0ivcf2yV4.IsEnabled);
                base.AddProperty((byte)119, g0ivcf2yV4.Message);
                base.AddProperty((byte)120, g0ivcf2yV4.Priority);
                base.AddProperty((byte)121, g0ivcf2yV4.AlarmState);
                base.AddProperty((byte)122, g0ivcf2yV4.LastAlarmState);
                base.AddProperty((byte)123, g0ivcf2yV4.Ack);
                base.AddProperty((byte)124, g0ivcf2yV4.StartTime);
                base.AddProperty((byte)125, g0ivcf2yV4.ReturnTime);
                base.AddProperty((byte)126, g0ivcf2yV4.AckTime);
                base.AddProperty((byte)127, g0ivcf2yV4.Group);
                // The comparison with true only takes the branch when ValueBool is true. If its
                // type is bool?, a null value counts as not enabled.
                if (true == g0ivcf2yV4.IsEnabled.ValueBool)
                {
                    g0ivcf2yV4.initProperties(this);
                }
            }
        }

    }
}
