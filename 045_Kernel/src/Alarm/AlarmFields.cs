using System;
using System.Runtime.Serialization;

namespace Kernel.Alarm
{
    /// <summary>
    /// Values are distinct bits, so several alarm kinds combine in one value; None means no alarm.
    /// The other spellings the parts use stand before each value's own name, where a flags enum's
    /// ToString finds it; documents are written with the [EnumMember] names only. The runtime's
    /// discrepancy query (090 GetDiscrepantAlarm) names the nine kinds, in order, Value, Quality,
    /// Timestamp, Priority, Bypassed, Comment, DelayTimestamp, LimitDeadband, EngineerUnits.
    /// </summary>
    [Flags, DataContract] public enum AlarmFields { [EnumMember] None = 0, Value = LoLo, LimitLoLo = LoLo, [EnumMember] LoLo = 1, Quality = Lo, LO = Lo, LimitLo = Lo, [EnumMember] Lo = 2, Timestamp = Hi, HI = Hi, LimitHi = Hi, [EnumMember] Hi = 4, Priority = HiHi, LimitHiHi = HiHi, [EnumMember] HiHi = 8,
        Bypassed = Deviation, Limit = Deviation, [EnumMember] Deviation = 16, Comment = Freeze, Freezed = Freeze, [EnumMember] Freeze = 32, DelayTimestamp = WatchDog, Watchdog = WatchDog, [EnumMember] WatchDog = 64,
        LimitDeadband = True, AlarmBit = True, BooleanTrue = True, BooleanAlarmTrue = True, SegundoBool = True, [EnumMember] True = 128, EngineerUnits = False, AlarmBitFalse = False, BooleanFalse = False, BooleanAlarmFalse = False, PrimeiroBool = False, [EnumMember] False = 256, [EnumMember] Enumeration = 512,
        // The screens' alarm viewer: alarm kinds of other alarm servers, and its history columns.
        QualityBad = 1 << 10, PriorityChange = 1 << 11, SignalInvalid = 1 << 12, Ramp = 1 << 13, FastRamp = 1 << 14, WindowFlooding = 1 << 15,
        ActiveDate = 1 << 16, ReturnDate = 1 << 17, AckDate = 1 << 18, ReclamateDate = 1 << 19, Operator = 1 << 20, Text = 1 << 21, MessageTagValue = 1 << 22,
        TagExtraValue1 = 1 << 23, TagExtraValue2 = 1 << 24, TagExtraValue3 = 1 << 25 }
}
