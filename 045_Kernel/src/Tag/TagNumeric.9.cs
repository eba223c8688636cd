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
            // The alarm is matched by reference against each of this tag's alarm members, and only
            // the first match is copied; an alarm that is not one of them, or null, changes no
            // property. Each branch writes into the same shared tag properties, so the displayed
            // values always belong to whichever alarm was passed last.
            if (alarm == LimitAlarmLo)
            {
                this.UpdateProperty(TagProperty.Priority, this.LimitAlarmLo.Priority);
                this.UpdateProperty(TagProperty.Message, this.LimitAlarmLo.Message);
                this.UpdateProperty(TagProperty.Limit, this.LimitAlarmLo.Limit);
                this.UpdateProperty(TagProperty.AlarmState, this.LimitAlarmLo.AlarmState);
                this.UpdateProperty(TagProperty.LastAlarmState, this.LimitAlarmLo.LastAlarmState);
                this.UpdateProperty(TagProperty.StartTime, this.LimitAlarmLo.StartTime);
                this.UpdateProperty(TagProperty.Ack, this.LimitAlarmLo.Ack);
                // While the alarm is not acknowledged, AckTime is forced to DateTime.MinValue so
                // that a time from an earlier acknowledgement is never shown next to the NotAck
                // state.
                if (this.LimitAlarmLo.Ack == AlarmAck.NotAck)
                    this.UpdateProperty(TagProperty.AckTime, DateTime.MinValue);
                else
                    this.UpdateProperty(TagProperty.AckTime, this.LimitAlarmLo.AckTime);

                // A ReturnTime of DateTime.MinValue means the alarm has not returned yet, so the
                // displayed return time is the current time at this update, not a stored value; it
                // therefore changes on every call until the alarm sets its own.
                if (this.LimitAlarmLo.ReturnTime.Equals(DateTime.MinValue) == true)
                    this.UpdateProperty(TagProperty.ReturnTime, DateTime.Now);
                else
                    this.UpdateProperty(TagProperty.ReturnTime, this.LimitAlarmLo.ReturnTime);
                this.UpdateProperty(TagProperty.Group, this.LimitAlarmLo.Group);
            }
            else if (alarm == LimitAlarmLoLo)
            {
                this.UpdateProperty(TagProperty.Priority, this.LimitAlarmLoLo.Priority);
                this.UpdateProperty(TagProperty.Message, this.LimitAlarmLoLo.Message);
                this.UpdateProperty(TagProperty.Limit, this.LimitAlarmLoLo.Limit);
                this.UpdateProperty(TagProperty.AlarmState, this.LimitAlarmLoLo.AlarmState);
                this.UpdateProperty(TagProperty.LastAlarmState, this.LimitAlarmLoLo.LastAlarmState);
                this.UpdateProperty(TagProperty.StartTime, this.LimitAlarmLoLo.StartTime);
                this.UpdateProperty(TagProperty.Ack, this.LimitAlarmLoLo.Ack);
                if (this.LimitAlarmLoLo.Ack == AlarmAck.NotAck)
                    this.UpdateProperty(TagProperty.AckTime, DateTime.MinValue);
                else
                    this.UpdateProperty(TagProperty.AckTime, this.LimitAlarmLoLo.AckTime);

                // Same rule as for the low alarm: MinValue means not yet returned, so the current
                // time is shown.
                if (this.LimitAlarmLoLo.ReturnTime.Equals(DateTime.MinValue) == true)
                    this.UpdateProperty(TagProperty.ReturnTime, DateTime.Now);
                else
                    this.UpdateProperty(TagProperty.ReturnTime, this.LimitAlarmLoLo.ReturnTime);
                this.UpdateProperty(TagProperty.Group, this.LimitAlarmLoLo.Group);
            }
            else if (alarm == LimitAlarmHi)
            {
                this.UpdateProperty(TagProperty.Priority, this.LimitAlarmHi.Priority);
                this.UpdateProperty(TagProperty.Message, this.LimitAlarmHi.Message);
                this.UpdateProperty(TagProperty.Limit, this.LimitAlarmHi.Limit);
                this.UpdateProperty(TagProperty.AlarmState, this.LimitAlarmHi.AlarmState);
                this.UpdateProperty(TagProperty.LastAlarmState, this.LimitAlarmHi.LastAlarmState);
                this.UpdateProperty(TagProperty.StartTime, this.LimitAlarmHi.StartTime);
                this.UpdateProperty(TagProperty.Ack, this.LimitAlarmHi.Ack);
                if (this.LimitAlarmHi.Ack == AlarmAck.NotAck)
                    this.UpdateProperty(TagProperty.AckTime, DateTime.MinValue);
                else
                    this.UpdateProperty(TagProperty.AckTime, this.LimitAlarmHi.AckTime);

                // Same rule as for the low alarm: MinValue means not yet returned, so the current
                // time is shown.
                if (this.LimitAlarmHi.ReturnTime.Equals(DateTime.MinValue) == true)
                    this.UpdateProperty(TagProperty.ReturnTime, DateTime.Now);
                else
                    this.UpdateProperty(TagProperty.ReturnTime, this.LimitAlarmHi.ReturnTime);
                this.UpdateProperty(TagProperty.Group, this.LimitAlarmHi.Group);
            }
            else if (alarm == LimitAlarmHiHi)
            {
                this.UpdateProperty(TagProperty.Priority, this.LimitAlarmHiHi.Priority);
                this.UpdateProperty(TagProperty.Message, this.LimitAlarmHiHi.Message);
                this.UpdateProperty(TagProperty.Limit, this.LimitAlarmHiHi.Limit);
                this.UpdateProperty(TagProperty.AlarmState, this.LimitAlarmHiHi.AlarmState);
                this.UpdateProperty(TagProperty.LastAlarmState, this.LimitAlarmHiHi.LastAlarmState);
                this.UpdateProperty(TagProperty.StartTime, this.LimitAlarmHiHi.StartTime);
                this.UpdateProperty(TagProperty.Ack, this.LimitAlarmHiHi.Ack);
                if (this.LimitAlarmHiHi.Ack == AlarmAck.NotAck)
                    this.UpdateProperty(TagProperty.AckTime, DateTime.MinValue);
                else
                    this.UpdateProperty(TagProperty.AckTime, this.LimitAlarmHiHi.AckTime);

                // Same rule as for the low alarm: MinValue means not yet returned, so the current
                // time is shown.
                if (this.LimitAlarmHiHi.ReturnTime.Equals(DateTime.MinValue) == true)
                    this.UpdateProperty(TagProperty.ReturnTime, DateTime.Now);
                else
                    this.UpdateProperty(TagProperty.ReturnTime, this.LimitAlarmHiHi.ReturnTime);

                this.UpdateProperty(TagProperty.Group, this.LimitAlarmHiHi.Group);
            }
            else if (alarm == DeviationAlarm)
            {
                this.UpdateProperty(TagProperty.Priority, this.DeviationAlarm.Priority);
                this.UpdateProperty(TagProperty.Message, this.DeviationAlarm.Message);
                this.UpdateProperty(TagProperty.Limit, this.DeviationAlarm.Limit);
                this.UpdateProperty(TagProperty.AlarmState, this.DeviationAlarm.AlarmState);
                this.UpdateProperty(TagProperty.LastAlarmState, this.DeviationAlarm.LastAlarmState);
                this.UpdateProperty(TagProperty.StartTime, this.DeviationAlarm.StartTime);
                this.UpdateProperty(TagProperty.Ack, this.DeviationAlarm.Ack);
                if (this.DeviationAlarm.Ack == AlarmAck.NotAck)
                    this.UpdateProperty(TagProperty.AckTime, DateTime.MinValue);
                else
                    this.UpdateProperty(TagProperty.AckTime, this.DeviationAlarm.AckTime);

                // Same rule as for the low alarm: MinValue means not yet returned, so the current
                // time is shown.
                if (this.DeviationAlarm.ReturnTime.Equals(DateTime.MinValue) == true)
                    this.UpdateProperty(TagProperty.ReturnTime, DateTime.Now);
                else
                    this.UpdateProperty(TagProperty.ReturnTime, this.DeviationAlarm.ReturnTime);
                this.UpdateProperty(TagProperty.Group, this.DeviationAlarm.Group);
                // Only the deviation alarm also publishes its level-up time and variance; for
                // other alarms these two properties keep the last values written.
                this.UpdateProperty(TagProperty.TimeToLevelUp, this.DeviationAlarm.LevelUpTime);
                this.UpdateProperty(TagProperty.Variance, this.DeviationAlarm.Variance);
            }
            else if (alarm == WatchDogAlarm)
            {
                // Watchdog, freeze and enumeration alarms have no Limit to copy, so the Limit
                // property keeps the value of the limit or deviation alarm shown before.
                this.UpdateProperty(TagProperty.Priority, this.WatchDogAlarm.Priority);
                this.UpdateProperty(TagProperty.Message, this.WatchDogAlarm.Message);
                this.UpdateProperty(TagProperty.AlarmState, this.WatchDogAlarm.AlarmState);
                this.UpdateProperty(TagProperty.LastAlarmState, this.WatchDogAlarm.LastAlarmState);
                this.UpdateProperty(TagProperty.StartTime, this.WatchDogAlarm.StartTime);
                this.UpdateProperty(TagProperty.Ack, this.WatchDogAlarm.Ack);
                if (this.WatchDogAlarm.Ack == AlarmAck.NotAck)
                    this.UpdateProperty(TagProperty.AckTime, DateTime.MinValue);
                else
                    this.UpdateProperty(TagProperty.AckTime, this.WatchDogAlarm.AckTime);

                // Same rule as for the low alarm: MinValue means not yet returned, so the current
                // time is shown.
                if (this.WatchDogAlarm.ReturnTime.Equals(DateTime.MinValue) == true)
                    this.UpdateProperty(TagProperty.ReturnTime, DateTime.Now);
                else
                    this.UpdateProperty(TagProperty.ReturnTime, this.WatchDogAlarm.ReturnTime);
                this.UpdateProperty(TagProperty.Group, this.WatchDogAlarm.Group);
            }
            else if (alarm == FreezeAlarm)
            {
                this.UpdateProperty(TagProperty.Priority, this.FreezeAlarm.Priority);
                this.UpdateProperty(TagProperty.Message, this.FreezeAlarm.Message);
                this.UpdateProperty(TagProperty.AlarmState, this.FreezeAlarm.AlarmState);
                this.UpdateProperty(TagProperty.LastAlarmState, this.FreezeAlarm.LastAlarmState);
                this.UpdateProperty(TagProperty.StartTime, this.FreezeAlarm.StartTime);
                this.UpdateProperty(TagProperty.Ack, this.FreezeAlarm.Ack);
                if (this.FreezeAlarm.Ack == AlarmAck.NotAck)
                    this.UpdateProperty(TagProperty.AckTime, DateTime.MinValue);
                else
                    this.UpdateProperty(TagProperty.AckTime, this.FreezeAlarm.AckTime);

                // Same rule as for the low alarm: MinValue means not yet returned, so the current
                // time is shown.
                if (this.FreezeAlarm.ReturnTime.Equals(DateTime.MinValue) == true)
                    this.UpdateProperty(TagProperty.ReturnTime, DateTime.Now);
                else
                    this.UpdateProperty(TagProperty.ReturnTime, this.FreezeAlarm.ReturnTime);
                this.UpdateProperty(TagProperty.Group, this.FreezeAlarm.Group);
                // The freeze and enumeration alarms also publish PropLastValidValue; after another
                // alarm is shown, this property still holds the value from whichever of these two
                // was shown last.
                this.UpdateProperty(TagProperty.PropLastValidValue, this.FreezeAlarm.PropLastValidValue);
            }
            else if (alarm == EnumerationAlarm)
            {
                this.UpdateProperty(TagProperty.Priority, this.EnumerationAlarm.Priority);
                this.UpdateProperty(TagProperty.Message, this.EnumerationAlarm.Message);
                this.UpdateProperty(TagProperty.AlarmState, this.EnumerationAlarm.AlarmState);
                this.UpdateProperty(TagProperty.LastAlarmState, this.EnumerationAlarm.LastAlarmState);
                this.UpdateProperty(TagProperty.StartTime, this.EnumerationAlarm.StartTime);
                this.UpdateProperty(TagProperty.Ack, this.EnumerationAlarm.Ack);
                if (this.EnumerationAlarm.Ack == AlarmAck.NotAck)
                    this.UpdateProperty(TagProperty.AckTime, DateTime.MinValue);
                else
                    this.UpdateProperty(TagProperty.AckTime, this.EnumerationAlarm.AckTime);

                // Same rule as for the low alarm: MinValue means not yet returned, so the current
                // time is shown.
                if (this.EnumerationAlarm.ReturnTime.Equals(DateTime.MinValue) == true)
                    this.UpdateProperty(TagProperty.ReturnTime, DateTime.Now);
                else
                    this.UpdateProperty(TagProperty.ReturnTime, this.EnumerationAlarm.ReturnTime);
                this.UpdateProperty(TagProperty.Group, this.EnumerationAlarm.Group);
                this.UpdateProperty(TagProperty.PropLastValidValue, this.EnumerationAlarm.PropLastValidValue);
            }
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
