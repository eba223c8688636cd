namespace Graphics.Objects
{
    using System;
    using System.Windows.Media.Animation;

    using ConfigSuite.AttributeHelper;
    using ConfigSuite.Internationalization;
    using ConfigSuite.ProjectSettings;

    using Kernel.Engine;
    using Kernel.Helpers;
    using Kernel.Messages;
    using Kernel.Tag;

    /// <summary>
    /// Represents an instance of an alarm in the runtime.
    /// </summary>
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        /// <summary>
        /// Set a absolut end date for the alarm
        /// </summary>
        /// <param name="date">The given date</param>
        public void SetAbsolutEndDate(string date)
        {
            #region Verifications on date

            DateTime d = new DateTime();
            if (!DateTime.TryParse(date, out d))
            {
                // A string that is not a date is handed on as a tag name. The result of
                // CheckTagName is ignored, and no date is set here.
                this.CheckTagName(date);
                return;
            }

            #endregion

            this.SetAbsolutEndDate(d);
        }

        /// <summary>
        /// Set a absolut start and end date for the alarm
        /// </summary>
        /// <param name="startDate">The given start date</param>
        /// <param name="endDate">The given end date</param>
        public void SetAbsolutStartEndDate(DateTime startDate, DateTime endDate)
        {
            // Only absolute mode is affected; in relative mode the call does nothing and logs
            // nothing.
            if (this.alarmConfiguration.AlarmDates.IsAbsolut)
            {
                // An index of 1 means the start is bound to a tag. That binding is released first,
                // while TagNameStartDate still holds the name it was made with.
                if (this.alarmConfiguration.AlarmDates.IndexCBStart == 1)
                {
                    this.BindAlarmTag(this.engine, false, true, 1, this.alarmConfiguration.AlarmDates.TagNameStartDate);
                }

                // An index of 0 marks a fixed date. It is set only after the old tag has been
                // unbound.
                this.alarmConfiguration.AlarmDates.IndexCBStart = 0;
                this.alarmConfiguration.AlarmDates.StartDate = startDate;

                if (this.alarmConfiguration.AlarmDates.IndexCBEnd == 1)
                {
                    this.BindAlarmTag(this.engine, false, false, 1, this.alarmConfiguration.AlarmDates.TagNameEndDate);
                }

                this.alarmConfiguration.AlarmDates.IndexCBEnd = 0;
                this.alarmConfiguration.AlarmDates.EndDate = endDate;

                // The state is reset once, after both dates are stored, so it never sees a
                // half-updated window.
                this.ResetAlarmState();
            }
        }

        /// <summary>
        /// Set the absolut start and end date for the alarm
        /// </summary>
        /// <param name="startDate">The given start date</param>
        /// <param name="endDate">The given end date</param>
        public void SetAbsolutStartEndDate(string startDate, string endDate)
        {
            DateTime dtStartDate = new DateTime();
            DateTime dtEndDate = new DateTime();
            // Each side is classified as 0 for a parsed date, 1 for a known tag or 2 for the "now"
            // text. The value stays -1 only on paths that return early.
            int start = -1;
            int end = -1;

            // Parsing is tried first, so any string that parses as a date is taken as a date,
            // never as a tag name or "now".
            if (DateTime.TryParse(startDate, out dtStartDate))
            {
                start = 0;
            }
            else
            {
                if (startDate.Equals(StringTable.AlamDatesNow))
                {
                    start = 2;
                }
                else
                {
                    if (this.FindTag(startDate) is not null)
                    {
                        start = 1;
                    }
                    else
                    {
                        // An unknown start is rejected before the end is even looked at, and
                        // nothing is changed.
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Alarm, StringTable.AlarmDateError);
                        return;
                    }
                }
            }

            if (DateTime.TryParse(endDate, out dtEndDate))
            {
                end = 0;
            }
            else
            {
                if (endDate.Equals(StringTable.AlamDatesNow))
                {
                    end = 2;
                }
                else
                {
                    if (this.FindTag(endDate) is not null)
                    {
                        end = 1;
                    }
                    else
                    {
                        // The end is validated before either switch runs. A bad end therefore
                        // leaves the start untouched too: both sides change or neither does.
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Alarm, StringTable.AlarmDateError);
                        return;
                    }
                }
            }

            // The start is applied before the end, and each side may reset the alarm state on its
            // own.
            switch (start)
            {
                case 0:
                    this.SetAbsolutStartDate(dtStartDate);
                    break;
                case 2:
                    this.alarmConfiguration.AlarmDates.IndexCBStart = 2;
                    this.alarmConfiguration.AlarmDates.TagNameStartDate = startDate;
                    this.SetAbsolutStartDate(DateTime.Now);
                    break;
                case 1:
                    // Any existing start binding is released before the new one is made. This
                    // keeps one binding for the start at a time.
                    if (this.alarmConfiguration.AlarmDates.IndexCBStart == 1)
                    {
                        this.BindAlarmTag(this.engine, false, true, 1, this.alarmConfiguration.AlarmDates.TagNameStartDate);
                    }

                    this.alarmConfiguration.AlarmDates.IndexCBStart = 1;
                    this.alarmConfiguration.AlarmDates.TagNameStartDate = startDate;
                    this.BindAlarmTag(this.engine, true, true, 1, this.alarmConfiguration.AlarmDates.TagNameStartDate);
                    this.ResetAlarmState();
                    break;
            }

            switch (end)
            {
                case 0:
                    this.SetAbsolutEndDate(dtEndDate);
                    break;
                case 2:
                    this.alarmConfiguration.AlarmDates.IndexCBEnd = 2;
                    this.alarmConfiguration.AlarmDates.TagNameEndDate = endDate;
                    this.SetAbsolutEndDate(DateTime.Now);
                    break;
                case 1:
                    // Any existing end binding is released before the new one is made, in the same
                    // way as for the start.
                    if (this.alarmConfiguration.AlarmDates.IndexCBEnd == 1)
                    {
                        this.BindAlarmTag(this.engine, false, false, 1, this.alarmConfiguration.AlarmDates.TagNameEndDate);
                    }

                    this.alarmConfiguration.AlarmDates.IndexCBEnd = 1;
                    this.alarmConfiguration.AlarmDates.TagNameEndDate = endDate;
                    this.BindAlarmTag(this.engine, true, false, 1, this.alarmConfiguration.AlarmDates.TagNameEndDate);
                    this.ResetAlarmState();
                    break;
            }
        }

        /// <summary>
        /// Configures the start and end date of the alarm
        /// </summary>
        /// <param name="startDate">The given start date</param>
        /// <param name="endDate">The given end date</param>
        public void SetAbsolutStartEndDate(DateTime startDate, string endDate)
        {
            #region Verifications on date

            DateTime d = new DateTime();
            if (!DateTime.TryParse(endDate, out d))
            {
                // When the end is not a date, the start is set only if CheckTagName accepts the
                // end. If it is rejected, neither date changes.
                if (this.CheckTagName(endDate))
                {
                    this.SetAbsolutStartDate(startDate);
                }

                return;
            }

            #endregion

            // Both values are dates, so this goes through the DateTime overload, which applies
            // only in absolute mode.
            this.SetAbsolutStartEndDate(startDate, d);
        }

        /// <summary>
        /// Configures the start and end date of the alarm
        /// </summary>
        /// <param name="startDate">The given start date</param>
        /// <param name="endDate">The given end date</param>
        public void SetAbsolutStartEndDate(string startDate, DateTime endDate)
        {
            #region Verifications on date

            DateTime d = new DateTime();
            if (!DateTime.TryParse(startDate, out d))
            {
                // When the start is not a date, it is tried as a tag. The end is set only if that
                // succeeds.
                if (this.TrySetStartTag(startDate))
                {
                    this.SetAbsolutEndDate(endDate);
                }

                return;
            }

            #endregion

            this.SetAbsolutStartEndDate(d, endDate);
        }

        /// <summary>
        /// Set a relative date for the alarm; relation to the present
        /// </summary>
        /// <param name="date">The given date</param>
        public void SetRelativeDate(DateTime date)
        {
            // Only relative mode is affected; in absolute mode the call is ignored.
            if (!this.alarmConfiguration.AlarmDates.IsAbsolut)
            {
                // An index of 0 marks a fixed reference date instead of a tag.
                this.alarmConfiguration.AlarmDates.IndexCBStart = 0;
                this.alarmConfiguration.AlarmDates.StartDate = date;
                this.ResetAlarmState();
            }
        }

        /// <summary>
        /// Set a relative date for the alarm; relation to the present
        /// </summary>
        /// <param name="date">The given date</param>
        public void SetRelativeDate(string date)
        {
            #region Verifications on date

            DateTime d = new DateTime();
            if (!DateTime.TryParse(date, out d))
            {
                // A string that is not a date is treated as a start tag. The result is ignored,
                // and no date is set.
                this.TrySetStartTag(date);
                return;
            }

            #endregion

            this.SetRelativeDate(d);
        }

        /// <summary>
        /// Configures the period
        /// </summary>
        /// <param name="period">The given period</param>
        public void SetRelativePeriod(TimeSpan period)
        {
            if (!this.alarmConfiguration.AlarmDates.IsAbsolut)
            {
                this.alarmConfiguration.AlarmDates.DateRelative = period;
                this.ResetAlarmState();
            }
        }

        /// <summary>
        /// Configures the period
        /// </summary>
        /// <param name="period">The given period</param>
        public void SetRelativePeriod(string period)
        {
            TimeSpan t = new TimeSpan();
            // TimeSpan.TryParse uses the "d.hh:mm:ss" forms. For example, "01:30:00" gives 1.5
            // hours, while a bare "2" gives 2 days, not 2 seconds.
            if (!TimeSpan.TryParse(period, out t))
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Alarm, StringTable.AlarmDateError);
                return;
            }

            this.SetRelativePeriod(t);
        }

        /// <summary>
        /// Configures the period
        /// </summary>
        /// <param name="period">The given period, in seconds</param>
        public void SetRelativePeriod(double period)
        {
            // The value is in seconds, so 90 gives 00:01:30. TimeSpan.FromSeconds throws for NaN
            // or for values beyond the TimeSpan range.
            TimeSpan t = TimeSpan.FromSeconds(period);
            this.SetRelativePeriod(t);
        }

        /// <summary>
        /// Configures the period to go backward and forward
        /// </summary>
        /// <param name="period">The given period</param>
        /// <param name="isBackward">If false the date of the alarm can't be go backward</param>
        /// <param name="isForward">If false the date of the alarm can't be go forward</param>
        public void SetRelativePeriod(TimeSpan period, bool isBackward, bool isForward)
        {
            if (!this.alarmConfiguration.AlarmDates.IsAbsolut)
            {
                // The period and the backward flag are stored first. The reset below then sees the
                // period and both flags together.
                this.alarmConfiguration.AlarmDates.DateRelative = period;
                this.alarmConfiguration.AlarmDates.IsBackward = isBackward;
                // Forward paging can only be switched on when ForwardEnabled allows it. Otherwise
                // it is forced off, whatever the caller asked for.
                if (this.alarmConfiguration.AlarmDates.ForwardEnabled)
                {
                    this.alarmConfiguration.AlarmDates.IsForward = isForward;
                }
                else
                {
                    this.alarmConfiguration.AlarmDates.IsForward = false;
                    // The message is logged only when forward paging was requested but refused,
                    // not every time it is forced off.
                    if (isForward)
                    {
                        RuntimeLogger.Log(
                            LogLevel.MessageSeverity.Info,
                            RuntimeSource.Alarm,
                            string.Format(ConfigSuite.Internationalization.StringTable.Alarm_IsForwardDisabled, this.Name.Text));
                    }
                }

                this.ResetAlarmState();
            }
        }

        /// <summary>
        /// Configures the period to go backward and forward
        /// </summary>
        /// <param name="period">The given period</param>
        /// <param name="isBackward">If false the date of the alarm can't be go backward</param>
        /// <param name="isForward">If false the date of the alarm can't be go forward</param>
        public void SetRelativePeriod(string period, bool isBackward, bool isForward)
        {
            TimeSpan t = new TimeSpan();

            // A period that fails to parse is logged and leaves the period and both paging flags
            // unchanged.
            if (!TimeSpan.TryParse(period, out t))
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Alarm, StringTable.AlarmDateError);
                return;
            }

            this.SetRelativePeriod(t, isBackward, isForward);
        }
    }
}
