namespace Kernel.Tag
{
    /// <summary>
    /// The property of each alarm that a viewer subscribes to for the alarm's event (its state)
    /// and for its clear event (its last state), as property indexes of the tag.
    /// </summary>
    public static class TagEvent
    {
        public const byte LOLO = (byte)PropArrayNames.LoLo_AlarmState;
        public const byte LOLOCLEAR = (byte)PropArrayNames.LoLo_LastAlarmState;
        public const byte LO = (byte)PropArrayNames.Lo_AlarmState;
        public const byte LOCLEAR = (byte)PropArrayNames.Lo_LastAlarmState;
        public const byte HI = (byte)PropArrayNames.Hi_AlarmState;
        public const byte HICLEAR = (byte)PropArrayNames.Hi_LastAlarmState;
        public const byte HIHI = (byte)PropArrayNames.HiHi_AlarmState;
        public const byte HIHICLEAR = (byte)PropArrayNames.HiHi_LastAlarmState;
        public const byte DEVIATION = (byte)PropArrayNames.Deviation_AlarmState;
        public const byte DEVIATIONCLEAR = (byte)PropArrayNames.Deviation_LastAlarmState;
        public const byte FREEZE = (byte)PropArrayNames.Freeze_AlarmState;
        public const byte FREEZECLEAR = (byte)PropArrayNames.Freeze_LastAlarmState;
        public const byte WATCHDOG = (byte)PropArrayNames.WatchDog_AlarmState;
        public const byte WATCHDOGCLEAR = (byte)PropArrayNames.WatchDog_LastAlarmState;
        public const byte TRUE = (byte)PropArrayNames.True_AlarmState;
        public const byte TRUECLEAR = (byte)PropArrayNames.True_LastAlarmState;
        public const byte FALSE = (byte)PropArrayNames.False_AlarmState;
        public const byte FALSECLEAR = (byte)PropArrayNames.False_LastAlarmState;
    }
}
