using System;

namespace Kernel.Alarm
{
    /// <summary>
    /// Values are distinct bits, so several alarm kinds combine in one value; None means no alarm.
    /// </summary>
    [Flags] public enum AlarmFields { None = 0, LoLo = 1, Lo = 2, Hi = 4, HiHi = 8, Deviation = 16, Freeze = 32, WatchDog = 64, True = 128, False = 256, Enumeration = 512 }
}
