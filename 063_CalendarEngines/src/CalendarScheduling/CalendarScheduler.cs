/*
 * Decides whether a calendar event is due today and at what time of day, and keeps a list of
 * timers that can be disposed together. GetNextRunTime casts its argument to EventCalendar and
 * branches on the runtime type of its evWrapper: daily, weekly or monthly, with monthly split into
 * day-of-month and nth-weekday forms. It uses the static helpers to parse semicolon-separated
 * selections and to test day or week intervals counted from CalendarTrigger. Every date test reads
 * DateTime.Today, so the answer depends on the local date of the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EventsEditor.EventKernel;

namespace CalendarScheduling
{
    internal class CalendarScheduler
    {
        /// <summary>
        /// Timers registered through TrackTimer; DisposeTimers disposes and empties them, so the
        /// list can be filled again afterwards.
        /// </summary>
        protected List<System.Threading.Timer> timers;

        public CalendarScheduler()
        {
            timers = new List<System.Threading.Timer>();
        }

        /// <summary>
        /// Disposes every tracked timer and clears the list, so a later call does not reach timers
        /// that are already disposed.
        /// </summary>
        public void DisposeTimers()
        {
            if (timers == null)
                return;

            foreach (var t in timers)
                t.Dispose();
            timers.Clear();
        }

        public void TrackTimer(System.Threading.Timer e)
        {
            timers.Add(e);
        }

        public static string GetCalendarTypeName(object e)
        {
            // Returns the runtime class name of the wrapped calendar, such as EventDailyCalendar;
            // throws InvalidCastException if e is not an EventCalendar.
            return ((EventCalendar)e).evWrapper.GetType().Name;
        }

        /// <summary>
        /// Returns CalendarTrigger's hour, minute and second when the event is due today, otherwise
        /// a negative TimeSpan; the trigger's date is never part of the returned value.
        /// </summary>
        public static TimeSpan GetNextRunTime(object e)
        {
            var today = DateTime.Today;

            if (((EventCalendar)e).evWrapper is EventDailyCalendar)
            {
                if (IsDayIntervalDue(((EventDailyCalendar)((EventCalendar)e).evWrapper).RecurEvery_Days,
                                     ((EventCalendar)e).CalendarTrigger))
                    return new TimeSpan(((EventCalendar)e).CalendarTrigger.Hour,
                                        ((EventCalendar)e).CalendarTrigger.Minute,
                                        ((EventCalendar)e).CalendarTrigger.Second);
                // With a RecurEvery_Days of zero or less, IsDayIntervalDue returns false, so this
                // check still lets the event run on its trigger date.
                if (((EventCalendar)e).CalendarTrigger.Date == DateTime.Today)
                    return new TimeSpan(((EventCalendar)e).CalendarTrigger.Hour,
                                        ((EventCalendar)e).CalendarTrigger.Minute,
                                        ((EventCalendar)e).CalendarTrigger.Second);
            }
            else if (((EventCalendar)e).evWrapper is EventWeeklyCalendar)
            {
                // Due in weeks counted from the trigger week that are a multiple of
                // RecurEvery_Weeks, or on the trigger date itself; within such a week today's
                // weekday must also be selected.
                if (IsWeekIntervalDue(((EventWeeklyCalendar)((EventCalendar)e).evWrapper).RecurEvery_Weeks,
                                      ((EventCalendar)e).CalendarTrigger)
                    || ((EventCalendar)e).CalendarTrigger.Date == DateTime.Today)
                {
                    // SelectedDays holds day numbers from GetDayNumber, 1 for Sunday to 7 for
                    // Saturday, so "2;4" means Monday and Wednesday.
                    List<int> _days = ParseIntList(((EventWeeklyCalendar)((EventCalendar)e).evWrapper).SelectedDays);
                    if (_days.Contains(GetDayNumber(today.DayOfWeek)))
                        return new TimeSpan(((EventCalendar)e).CalendarTrigger.Hour,
                                            ((EventCalendar)e).CalendarTrigger.Minute,
                                            ((EventCalendar)e).CalendarTrigger.Second);
                }
            }
            else if (((EventCalendar)e).evWrapper is EventMonthlyCalendar)
            {
                List<int> _months =
                    ParseIntList(((EventMonthlyCalendar)((EventCalendar)e).evWrapper)._selectedMonths);
                // Month numbers run 1 to 12 as in DateTime.Month; if today's month is not
                // selected, control falls through to the negative result.
                if (_months.Contains(DateTime.Today.Month))
                {
                    if (((EventMonthlyCalendar)((EventCalendar)e).evWrapper).evMthWrapper is EventMonthlyDaysCalendar)
                    {
                        List<int> _selectedDays =
                            ParseIntList(((EventMonthlyDaysCalendar)((EventMonthlyCalendar)((EventCalendar)e)
                                                                                           .evWrapper).evMthWrapper)
                                        .SelectedDays);
                        today = DateTime.Today;
                        // Compares the day of the month, so a selection of "1;15" makes the event
                        // due on the 1st and 15th of each selected month.
                        if (_selectedDays.Contains(today.Day))
                        {
                            today = ((EventCalendar)e).CalendarTrigger;
                            if (today.Date == DateTime.Today)
                                return new TimeSpan(((EventCalendar)e).CalendarTrigger.Hour,
                                                    ((EventCalendar)e).CalendarTrigger.Minute,
                                                    ((EventCalendar)e).CalendarTrigger.Second);
                            return new TimeSpan(((EventCalendar)e).CalendarTrigger.Hour,
                                                ((EventCalendar)e).CalendarTrigger.Minute,
                                                ((EventCalendar)e).CalendarTrigger.Second);
                        }
                    }
                    else if (((EventMonthlyCalendar)((EventCalendar)e).evWrapper).evMthWrapper is
                             EventMonthlyOnCalendar)
                    {
                        List<int> _selectedOn =
                            ParseIntList(((EventMonthlyOnCalendar)((EventMonthlyCalendar)((EventCalendar)e)
                                                                                        .evWrapper).evMthWrapper)
                                        .SelectedOn);
                        List<int> _weekDays =
                            ParseIntList(((EventMonthlyOnCalendar)((EventMonthlyCalendar)((EventCalendar)e)
                                                                   .evWrapper).evMthWrapper)
                                        .SelectedWeekDays);
                        // SelectedOn holds occurrence numbers (1 for the first, 2 for the second,
                        // and so on) and SelectedWeekDays holds day numbers from GetDayNumber.
                        if (IsNthWeekdayOfMonth(_selectedOn, _weekDays))
                        {
                            return new TimeSpan(((EventCalendar)e).CalendarTrigger.Hour,
                                                ((EventCalendar)e).CalendarTrigger.Minute,
                                                ((EventCalendar)e).CalendarTrigger.Second);
                        }
                    }
                }
            }

            // TimeSpan(-1, -1, -1) is minus 1 hour, 1 minute and 1 second; the negative value
            // marks the event as not due today.
            return new TimeSpan(-1, -1, -1);
        }

        public static int GetDayNumber(DayOfWeek dayOfWeek)
        {
            // DayOfWeek runs from Sunday = 0 to Saturday = 6, so this gives 1 for Sunday through 7
            // for Saturday.
            return (int)dayOfWeek + 1;
        }

        /// <summary>
        /// Splits a semicolon-separated string of integers; null or empty input yields an empty
        /// list, and a non-string argument makes the cast throw.
        /// </summary>
        public static List<int> ParseIntList(object e)
        {
            List<int> result = new List<int>();
            string delimiter = ";";
            if (string.IsNullOrEmpty((string)e))
                return result;
            int delimiterIndex;
            do
            {
                delimiterIndex = ((string)e).IndexOf(delimiter);
                int number;
                // Trace for "1;3;5": index 1 takes 1 and leaves "3;5", then 3 leaves "5", then
                // IndexOf returns -1, so the rest is parsed whole and the loop ends with [1, 3,
                // 5]. A piece Convert.ToInt32 cannot parse throws FormatException.
                if (delimiterIndex <= 0)
                {
                    number = Convert.ToInt32((string)e);
                }
                else
                {
                    number = Convert.ToInt32(((string)e).Substring(0, delimiterIndex));
                    e = ((string)e).Substring(delimiterIndex + 1, ((string)e).Length - (delimiterIndex + 1));
                }

                result.Add(number);
            } while (delimiterIndex > 0);

            return result;
        }

        public static bool IsNthWeekdayOfMonth(List<int> selectedOn,
                                               List<int> selectedWeekDays)
        {
            DateTime now = DateTime.Today.Date;
            DayOfWeek dayOfWeek = now.DayOfWeek;
            int weekDay = GetDayNumber(dayOfWeek);
            if (!selectedWeekDays.Contains(weekDay)) return false;

            // Finds the first date this month with today's weekday; the whole days from it to
            // today, divided by 7, give the zero-based occurrence. Example: today is Tuesday the
            // 17th and the first Tuesday is the 3rd, so 14 / 7 + 1 = 3, the third Tuesday.
            DateTime d = new DateTime(now.Year, now.Month, 1);
            while (d.DayOfWeek != dayOfWeek) d = d.AddDays(1.0);

            int occurrence = (int)Math.Floor((now - d).TotalDays) / 7 + 1;
            return selectedOn.Contains(occurrence);
        }

        /// <summary>
        /// Counts Sunday-to-Saturday calendar weeks from the trigger date to today: whole weeks as
        /// days / 7, plus one when today's weekday comes before the trigger's, because a week
        /// boundary was crossed. Example: trigger on a Wednesday, today a Monday 12 days later, so
        /// floor(12 / 7) = 1, Wednesday (3) &gt; Monday (1) makes it 2, and cycleWeek 2 returns
        /// true. A non-positive cycle or a future trigger returns false.
        /// </summary>
        public static bool IsWeekIntervalDue(int cycleWeek, DateTime evTrigger)
        {
            if (cycleWeek <= 0)
                return false;
            DateTime date = DateTime.Today.Date;
            TimeSpan ts = date - evTrigger.Date;
            int num = (int)Math.Floor(ts.TotalDays / 7.0);
            int day1 = (int)evTrigger.Date.DayOfWeek % 7;
            int day2 = (int)date.DayOfWeek % 7;
            if (day1 > day2) ++num;
            if (ts.TotalDays < 0) return false;
            return num % cycleWeek == 0;
        }

        /// <summary>
        /// Due when the whole days from the trigger date to today are a multiple of cycleDays: a
        /// trigger on the 10th with cycle 3 gives true on the 10th, 13th and 16th. Dates before the
        /// trigger and non-positive cycles return false.
        /// </summary>
        public static bool IsDayIntervalDue(int cycleDays,
                                            DateTime evTrigger)
        {
            if (cycleDays <= 0)
                return false;
            DateTime today = DateTime.Today;
            TimeSpan ts = today.Date - evTrigger.Date;
            int num = (int)Math.Floor(ts.TotalDays);
            if (num < 0)
                return false;
            return num % cycleDays == 0;
        }
    }
}
