/*
 * Sets the alarm's relative time window from a start date and a period, and filters the rows of
 * the alarm grid. The date can be given as a DateTime or a string, and the period as a TimeSpan, a
 * string or a number of seconds. Each overload converts its inputs and then calls one of two core
 * overloads that take a DateTime and a TimeSpan, with or without the direction flags. A date
 * string that does not parse is tried as a tag name through TrySetStartTag, and on success it goes
 * to SetRelativePeriod instead. Filter stores the criteria and ApplyFilter attaches the Contains
 * predicate to the grid's default collection view.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ImagesEditor;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using WPFHelpers;
using WPFHelpers.Controls;

namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        /// <summary>
        /// Converts seconds to a TimeSpan, so 90 becomes 00:01:30. TimeSpan.FromSeconds throws when
        /// the value is NaN or out of range.
        /// </summary>
        public void SetRelativePeriod(double period, bool isBackward, bool isForward)
        {
            var periodTimeSpan = TimeSpan.FromSeconds(period);
            SetRelativePeriod(periodTimeSpan, isBackward, isForward);
        }

        /// <summary>
        /// This is the core setter without direction flags; the other two-argument overloads end up
        /// here or in the tag path.
        /// </summary>
        public void SetRelativeDatePeriod(DateTime date, TimeSpan period)
        {
            // With absolute dates configured the call does nothing, and no message is logged.
            if (alarmConfiguration.AlarmDates.IsAbsolut)
                return;
            alarmConfiguration.AlarmDates.IndexCBStart = 0;
            alarmConfiguration.AlarmDates.StartDate = date;
            alarmConfiguration.AlarmDates.DateRelative = period;
            // Runs only after the start date and span are written, so the reset works on the new
            // window.
            ResetAlarmState();
        }

        public void SetRelativeDatePeriod(DateTime date, string period)
        {
            // If the period string does not parse, a critical error is logged and the
            // configuration stays unchanged.
            if (TimeSpan.TryParse(period, out TimeSpan periodTimeSpan) == false)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.CriticalError, RuntimeSource.Graphics, StringTable.AlarmDateError);
                return;
            }

            SetRelativeDatePeriod(date, periodTimeSpan);
        }

        public void SetRelativeDatePeriod(DateTime date, double period)
        {
            var periodTimeSpan = TimeSpan.FromSeconds(period);
            SetRelativeDatePeriod(date, periodTimeSpan);
        }

        /// <summary>
        /// The string is tried as a date first. If it is neither a date nor a tag that
        /// TrySetStartTag accepts, nothing is changed and nothing is logged.
        /// </summary>
        public void SetRelativeDatePeriod(string date, TimeSpan period)
        {
            if (DateTime.TryParse(date, out DateTime dateTime))
                SetRelativeDatePeriod(dateTime, period);
            else if (TrySetStartTag(date))
                SetRelativePeriod(period);
        }

        /// <summary>
        /// Both strings are parsed before either is used, so the tag path and the date path can
        /// each decide how to treat a bad period.
        /// </summary>
        public void SetRelativeDatePeriod(string date, string period)
        {
            DateTime? dateTime = null;
            TimeSpan? periodTimeSpan = null;

            if (DateTime.TryParse(date, out DateTime _dateTime))
                dateTime = _dateTime;

            if (TimeSpan.TryParse(period, out TimeSpan _periodTimeSpan))
                periodTimeSpan = _periodTimeSpan;

            // If the date is not valid, check if the date is a tag name
            if (dateTime == null)
            {
                // In the tag path an unparseable period becomes TimeSpan.Zero through default, and
                // no error is logged. For example, date "Tank1" with period "abc" sets the tag and
                // a zero period.
                if (TrySetStartTag(date))
                    SetRelativePeriod(periodTimeSpan ?? default);

                return;
            }

            // An unparseable period is only reported as an error when the date itself parsed.
            if (periodTimeSpan == null)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.CriticalError, RuntimeSource.Graphics, StringTable.AlarmDateError);
                return;
            }

            // Both casts are safe here because both null checks above have passed.
            SetRelativeDatePeriod((DateTime)dateTime, (TimeSpan)periodTimeSpan);
        }

        public void SetRelativeDatePeriod(string date, double period)
        {
            DateTime? dateTime = null;

            if (DateTime.TryParse(date, out DateTime _dateTime))
                dateTime = _dateTime;

            var periodTimeSpan = TimeSpan.FromSeconds(period);

            // If the date is not valid, check if the date is a tag name
            if (dateTime == null)
            {
                // Here the period comes from seconds, so it is always defined; only the date can
                // fail.
                if (TrySetStartTag(date))
                    SetRelativePeriod(periodTimeSpan);

                return;
            }

            SetRelativeDatePeriod((DateTime)dateTime, periodTimeSpan);
        }

        /// <summary>
        /// This is the core setter with direction flags; it writes the same fields as the
        /// two-argument core.
        /// </summary>
        public void SetRelativeDatePeriod(DateTime date, TimeSpan period, bool isBackward, bool isForward)
        {
            if (alarmConfiguration.AlarmDates.IsAbsolut)
                return;

            alarmConfiguration.AlarmDates.IndexCBStart = 0;
            alarmConfiguration.AlarmDates.StartDate = date;
            alarmConfiguration.AlarmDates.DateRelative = period;
            // IsBackward is stored as given, without any enabled check.
            alarmConfiguration.AlarmDates.IsBackward = isBackward;

            // isForward is applied only when forward is enabled. Otherwise IsForward is forced to
            // false and a warning is logged. For example, with ForwardEnabled false and isForward
            // true, the result is IsForward false plus the warning.
            if (alarmConfiguration.AlarmDates.ForwardEnabled)
                alarmConfiguration.AlarmDates.IsForward = isForward;
            else
            {
                alarmConfiguration.AlarmDates.IsForward = false;
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Graphics, StringTable.Alarm_IsForwardDisabled);
            }

            // The reset comes last, after both direction flags are settled.
            ResetAlarmState();
        }

        public void SetRelativeDatePeriod(DateTime date, string period, bool isBackward, bool isForward)
        {
            if (TimeSpan.TryParse(period, out TimeSpan periodTimeSpan) == false)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.CriticalError, RuntimeSource.Graphics, StringTable.AlarmDateError);
                return;
            }

            SetRelativeDatePeriod(date, periodTimeSpan, isBackward, isForward);
        }

        public void SetRelativeDatePeriod(DateTime date, double period, bool isBackward, bool isForward)
        {
            var periodTimeSpan = TimeSpan.FromSeconds(period);
            SetRelativeDatePeriod(date, periodTimeSpan, isBackward, isForward);
        }

        /// <summary>
        /// Works like the two-argument string overload, but the flags are passed to whichever path
        /// is taken.
        /// </summary>
        public void SetRelativeDatePeriod(string date, TimeSpan period, bool isBackward, bool isForward)
        {
            if (DateTime.TryParse(date, out DateTime dateTime))
                SetRelativeDatePeriod(dateTime, period, isBackward, isForward);
            else if (TrySetStartTag(date))
                SetRelativePeriod(period, isBackward, isForward);
        }

        public void SetRelativeDatePeriod(string date, string period, bool isBackward, bool isForward)
        {
            DateTime? dateTime = null;
            TimeSpan? periodTimeSpan = null;

            if (DateTime.TryParse(date, out DateTime _dateTime))
                dateTime = _dateTime;

            if (TimeSpan.TryParse(period, out TimeSpan _periodTimeSpan))
                periodTimeSpan = _periodTimeSpan;

            // If the date is not valid, check if the date is a tag name
            if (dateTime == null)
            {
                // As in the flagless version, a bad period falls back to zero when the date is a
                // tag name.
                if (TrySetStartTag(date))
                    SetRelativePeriod(periodTimeSpan ?? default, isBackward, isForward);

                return;
            }

            if (periodTimeSpan == null)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.CriticalError, RuntimeSource.Graphics, StringTable.AlarmDateError);
                return;
            }

            SetRelativeDatePeriod((DateTime)dateTime, (TimeSpan)periodTimeSpan, isBackward, isForward);
        }

        /// <summary>
        /// Seconds are converted before the date check, so both the date path and the tag path get
        /// the same span.
        /// </summary>
        public void SetRelativeDatePeriod(string date, double period, bool isBackward, bool isForward)
        {
            DateTime? dateTime = null;

            if (DateTime.TryParse(date, out DateTime _dateTime))
                dateTime = _dateTime;

            var periodTimeSpan = TimeSpan.FromSeconds(period);

            // If the date is not valid, check if the date is a tag name
            if (dateTime == null)
            {
                if (TrySetStartTag(date))
                    SetRelativePeriod(periodTimeSpan, isBackward, isForward);

                return;
            }

            SetRelativeDatePeriod((DateTime)dateTime, periodTimeSpan, isBackward, isForward);
        }

        public void DeselectLines()
        {
            // An index of -1 clears the grid's current selection.
            alarmGrid.SelectedIndex = -1;
        }

        /// <summary>
        /// Set the predicate needed for the filtering
        /// </summary>
        private void ApplyFilter()
        {
            // A null or empty criteria dictionary removes any filter; otherwise rows are filtered
            // through Contains.
            if (Criteria != null && Criteria.Count > 0)
            {
                // The default view is kept in collectionView, and its Filter decides which rows
                // the grid shows.
                collectionView = (CollectionView)CollectionViewSource.GetDefaultView(alarmGrid.ItemsSource);

                // GetDefaultView returns null when ItemsSource is null, and in that case no filter
                // is set.
                if (collectionView != null)
                    collectionView.Filter = Contains;
            }
            else
                alarmGrid.Items.Filter = null;
        }

        public void Filter(Dictionary<string, object> properties, bool fromScript)
        {
            // Stores the caller's dictionary itself, not a copy, so the caller's later changes to
            // it reach Contains.
            Criteria = properties;

            // KeepSearching is cleared before the filter is applied.
            KeepSearching = false;

            ApplyFilter();

            // EventsFilterEnabled is only ever set to true here and never cleared by this method.
            if (fromScript)
                EventsFilterEnabled = true;
        }
    }
}
