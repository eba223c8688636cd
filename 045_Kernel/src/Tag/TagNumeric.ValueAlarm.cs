namespace Kernel.Tag
{
    using System;
    using Kernel.Alarm;

    /// <summary>
    /// Represents a tag whose value is considered as a number (usualy float type).
    /// </summary>
    public abstract partial class TagNumeric : AbstractTag, ITagNumeric
    {
        /// <summary>
        /// Update properties uppon a specific alarm.
        /// </summary>
        /// <param name="alarm">The alarm whose properties must be updated.</param>
        public void UpdatePropertiesAlarm(Kernel.Alarm.IAlarm alarm)
        {
            // The alarm's own properties fill the tag's property slots, so updating them means
            // registering the alarm's current properties again (all alarms when null).
            InitOptional(alarm);
        }

        /// <summary>
        /// Check if there are alarms active and execute the actions.
        /// </summary>
        protected override void CheckValueAlarm()
        {
            // When alarms are disabled for the tag, no alarm is checked and UpdateAlarmActive is
            // not called, so the active-alarm state stays as it was when alarms were last enabled.
            if (this.IsAlarmEnabled)
            {
                // Each alarm is checked only when its own flag is set, in a fixed order: limits
                // first, then deviation, freeze, enumeration and watchdog.
                if (this.IsLimitAlarmLoEnabled)
                    LimitAlarmLo.Check();

                if (this.IsLimitAlarmLoLoEnabled)
                    LimitAlarmLoLo.Check();

                if (this.IsLimitAlarmHiEnabled)
                    LimitAlarmHi.Check();

                if (this.IsLimitAlarmHiHiEnabled)
                    LimitAlarmHiHi.Check();

                if (this.IsDeviationAlarmEnabled)
                    DeviationAlarm.Check();

                if (this.IsFreezeAlarmEnabled)
                    FreezeAlarm.Check();

                if (this.IsEnumerationAlarmEnabled)
                    EnumerationAlarm.Check();

                if (this.IsWatchDogAlarmEnabled)
                    WatchDogAlarm.Check();

                // This runs after all enabled checks so that the active-alarm state reflects every
                // result of this pass.
                this.UpdateAlarmActive();
            }
            else
                return;
        }
    }
}
