/*
 * Decides whether a calendar event is due today and at what time of day, and holds the timers made
 * for such events so they can be released together. GetNextTriggerTime picks a branch by the
 * event's wrapper type (daily, weekly or monthly) and tests today's date with the static helpers.
 * The recurrence settings arrive as semicolon-separated number strings that ParseIntList turns
 * into lists. Stored weekday numbers must follow GetWeekdayIndex, with 1 for Sunday.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EventsEditor;
using EventsEditor.EventKernel;

namespace CalendarScheduling
{
    class CalendarTriggerScheduler
    {
        protected List<Timer> activeTimers;

        public CalendarTriggerScheduler()
        {
            activeTimers = new List<Timer>();
        }

        /// <summary>
        /// Disposes every tracked timer and then empties the list, so a second call does nothing
        /// and new timers can be tracked afterwards.
        /// </summary>
        public void DisposeTimers()
        {
            if (activeTimers != null)
            {
                foreach (Timer _timer in activeTimers)
                    _timer.Dispose();
                activeTimers.Clear();
            }
        }

        public void TrackTimer(Timer e)
        {
            activeTimers.Add(e);
        }

        /// <summary>
        /// The argument must be an EventCalendar or the cast throws.
        /// </summary>
        public static string GetWrapperTypeName(object e)
        {
            return (((EventCalendar)e).evWrapper).GetType().Name;
        }

        /// <summary>
        /// Only the hour, minute and second of CalendarTrigger are returned; its date serves only
        /// as the start for the recurrence checks.
        /// </summary>
        public static TimeSpan GetNextTriggerTime(object e)
        {
            if (((EventCalendar)e).evWrapper is EventDailyCalendar)
            {
                // A start date of today counts as due even when the interval test fails.
                if (IsDailyRecurrenceDue(((EventDailyCalendar)((EventCalendar)e).evWrapper).RecurEvery_Days, ((EventCalendar)e).CalendarTrigger)
                    || ((EventCalendar)e).CalendarTrigger.Date == DateTime.Today)
                {
                    return new TimeSpan(((EventCalendar)e).CalendarTrigger.Hour, ((EventCalendar)e).CalendarTrigger.Minute, ((EventCalendar)e).CalendarTrigger.Second);
                }
            }

            else if (((EventCalendar)e).evWrapper is EventWeeklyCalendar)
            {
                // The week test alone is not enough: today's weekday must also be in SelectedDays.
                if (IsWeeklyRecurrenceDue((((EventWeeklyCalendar)((EventCalendar)e).evWrapper).RecurEvery_Weeks), ((EventCalendar)e).CalendarTrigger)
                    || ((EventCalendar)e).CalendarTrigger.Date == DateTime.Today)
                {
                    List<int> _sel = ParseIntList(((EventWeeklyCalendar)((EventCalendar)e).evWrapper).SelectedDays);
                    if (_sel.Contains(GetWeekdayIndex(DateTime.Today.DayOfWeek)))
                    {
                        return new TimeSpan(((EventCalendar)e).CalendarTrigger.Hour, ((EventCalendar)e).CalendarTrigger.Minute, ((EventCalendar)e).CalendarTrigger.Second);
                    }
                }
            }

            else if (((EventCalendar)e).evWrapper is EventMonthlyCalendar)
            {
                // The month must match first, then either the day of month or a week-of-month plus
                // weekday rule, chosen by the inner wrapper.
                List<int> _sel = ParseIntList((((EventMonthlyCalendar)(((EventCalendar)e).evWrapper))._selectedMonths));
                if (_sel.Contains(DateTime.Today.Month))
                {
                    if ((((EventMonthlyCalendar)((EventCalendar)e).evWrapper).evMthWrapper) is EventMonthlyDaysCalendar)
                    {
                        List<int> _selMthlyDaysList = ParseIntList((((EventMonthlyDaysCalendar)((EventMonthlyCalendar)
                           ((EventCalendar)e).evWrapper).evMthWrapper)).SelectedDays);
                        if (_selMthlyDaysList.Contains(DateTime.Today.Day))
                            return new TimeSpan(((EventCalendar)e).CalendarTrigger.Hour, ((EventCalendar)e).CalendarTrigger.Minute, ((EventCalendar)e).CalendarTrigger.Second);
                    }

                    else if ((((EventMonthlyCalendar)((EventCalendar)e).evWrapper).evMthWrapper) is EventMonthlyOnCalendar)
                    {
                        List<int> _selWeekmap = ParseIntList((((EventMonthlyOnCalendar)((EventMonthlyCalendar)((EventCalendar)e).evWrapper).evMthWrapper)).SelectedOn);
                        List<int> _selOnDays = ParseIntList((((EventMonthlyOnCalendar)((EventMonthlyCalendar)((EventCalendar)e).evWrapper).evMthWrapper)).SelectedWeekDays);
                        if (IsTodayInWeekOfMonth(_selWeekmap, _selOnDays))
                            return new TimeSpan(((EventCalendar)e).CalendarTrigger.Hour, ((EventCalendar)e).CalendarTrigger.Minute, ((EventCalendar)e).CalendarTrigger.Second);
                    }
                }
            }

            // Sentinel for "not due today": minus 1 hour, 1 minute and 1 second, which no time of
            // day can equal.
            return new TimeSpan(-1, -1, -1);
        }

        /// <summary>
        /// Sunday (0) becomes 1 and Saturday (6) becomes 7.
        /// </summary>
        public static int GetWeekdayIndex(DayOfWeek e)
        {
            return (int)e + 1;
        }

        /// <summary>
        /// "1;3;5" gives [1, 3, 5] in stored order, duplicates kept. Null or empty gives an empty
        /// list, and Convert.ToInt32 throws on a piece that is not a number.
        /// </summary>
        public static List<int> ParseIntList(Object e)
        {
            List<int> _list = new List<int>();
            string delimiter = ";";
            int _positive;
            if (String.IsNullOrEmpty((string)e))
                return _list;
            do
            {
                _positive = ((string)e).IndexOf(delimiter);
                int _day;
                if (_positive > 0)
                {
                    _day = Convert.ToInt32(((string)e).Substring(0, _positive));
                    e = ((string)e).Substring(_positive + 1,((string)e).Length- (_positive + 1));
                }
                else
                {
                    _day = Convert.ToInt32((string)e);
                }
                _list.Add(_day);
            }
            while (_positive > 0);
            return _list;
        }

        public static bool IsTodayInWeekOfMonth(List<int> e, List<int> o)
        {
            DateTime _today = DateTime.Today.Date;
            DayOfWeek _day = _today.DayOfWeek;
            int _daynumber = GetWeekdayIndex(_day);
            if (!(o.Contains(_daynumber)))
                return false;

            DateTime _startOfMonth = new DateTime(_today.Year, _today.Month, 1);
            while (_startOfMonth.DayOfWeek != _day)
                _startOfMonth = _startOfMonth.AddDays(1);

            // Example: today is Wednesday the 17th and the first Wednesday is the 3rd, so 14 days
            // give 14 / 7 + 1 = 3, the third Wednesday.
            int _weeknum = ((int)((Math.Floor((_today - _startOfMonth).TotalDays)) / (7))) + 1;
            return e.Contains(_weeknum);
        }

        public static bool IsWeeklyRecurrenceDue(int e, DateTime o)
        {
            if (e <= 0)
                return false;

            TimeSpan _timeBetweenWeeks = DateTime.Today.Date - o.Date;
            // Adding a week when today's weekday number is below the start's makes the count
            // follow Sunday-started weeks. Example: a start on Friday and today the next Monday
            // give 0 whole weeks plus 1, so with e = 2 it is not due.
            int _totalWeeks = (int)(Math.Floor(_timeBetweenWeeks.TotalDays / 7));

            int _startWeekday = (int)(o.Date.DayOfWeek) % 7;
            int _todayWeekday = (int)(DateTime.Today.Date.DayOfWeek) % 7;
            if (_startWeekday > _todayWeekday)
                _totalWeeks++;

            if (_timeBetweenWeeks.TotalDays < 0)
                return false;
            return _totalWeeks % e == 0;
        }

        /// <summary>
        /// Example: with e = 3, a start six days ago gives 6 % 3 = 0 (due), seven days gives 1 (not
        /// due).
        /// </summary>
        public static bool IsDailyRecurrenceDue(int e, DateTime o)
        {
            TimeSpan _timeBetween = DateTime.Today.Date - o.Date;
            int _totaltimeBetween = (int)(Math.Floor(_timeBetween.TotalDays));
            if (e <= 0)
                return false;
            if (_totaltimeBetween < 0)
                return false;
            return (_totaltimeBetween % e) == 0;
        }
    }
}
