using System;
using System.Runtime.Serialization;

namespace Kernel.Alarm
{
    /// <summary>
    /// Values are distinct bits, so several alarm kinds combine in one value; None means no alarm.
    /// The other spellings the parts use stand before each value's own name, where a flags enum's
    /// ToString finds it; documents are written with the [EnumMember] names only.
    /// </summary>
    [Flags, DataContract] public enum AlarmFields { [EnumMember] None = 0, LimitLoLo = LoLo, [EnumMember] LoLo = 1, LO = Lo, LimitLo = Lo, [EnumMember] Lo = 2, HI = Hi, LimitHi = Hi, [EnumMember] Hi = 4, LimitHiHi = HiHi, [EnumMember] HiHi = 8,
        Limit = Deviation, [EnumMember] Deviation = 16, Freezed = Freeze, [EnumMember] Freeze = 32, Watchdog = WatchDog, [EnumMember] WatchDog = 64,
        AlarmBit = True, BooleanTrue = True, BooleanAlarmTrue = True, SegundoBool = True, [EnumMember] True = 128, AlarmBitFalse = False, BooleanFalse = False, BooleanAlarmFalse = False, PrimeiroBool = False, [EnumMember] False = 256, [EnumMember] Enumeration = 512 }
}
