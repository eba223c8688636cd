using System;

namespace Kernel.Alarm
{
    /// <summary>
    /// Values are distinct bits, so several alarm kinds combine in one value; None means no alarm.
    /// </summary>
    [Flags] public enum AlarmFields { None = 0, LoLo = 1, Lo = 2, Hi = 4, HiHi = 8, Deviation = 16, Freeze = 32, WatchDog = 64, True = 128, False = 256, Enumeration = 512,
        // The screens' alarm viewer: alarm kinds of other alarm servers, and its history columns.
        QualityBad = 1 << 10, PriorityChange = 1 << 11, SignalInvalid = 1 << 12, Ramp = 1 << 13, FastRamp = 1 << 14, WindowFlooding = 1 << 15,
        ActiveDate = 1 << 16, ReturnDate = 1 << 17, AckDate = 1 << 18, ReclamateDate = 1 << 19, Operator = 1 << 20, Text = 1 << 21, MessageTagValue = 1 << 22,
        TagExtraValue1 = 1 << 23, TagExtraValue2 = 1 << 24, TagExtraValue3 = 1 << 25 }
}
