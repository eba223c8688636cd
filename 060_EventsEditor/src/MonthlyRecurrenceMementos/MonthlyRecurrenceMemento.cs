/*
 * Snapshots and restores the monthly recurrence settings of a CalendarMonthly found through a
 * ListBox index and an item index in the ArrayList given to Restore. The two integers
 * rdTpMonthlyDays and rdTpMonthlyOn are kept together with text forms of the selection held by the
 * calendar's MthlyTypeWrapper: SelectedDays for CalendarMonthlyDays, and Occurence_Days and
 * Occurence_On for CalendarMonthlyOn. Restore captures the current state into a new memento,
 * writes back the stored one, and returns the new memento for the opposite direction.
 */
using EventsEditor.Controls;
using EventsEditor.Mementos;
using WPFHelpers.DataVirtualization;
using System.Collections;
using System;
namespace MonthlyRecurrenceMementos
{
    class MonthlyRecurrenceMemento : EventsMemento
    {
        int    _wrapperIndex,
                _dayIndex,
                _oldOn,
                _oldDay;
        /// <summary>
        /// Strings belonging to the wrapper kind that was not in use at capture time are stored as
        /// empty.
        /// </summary>
        String _oldDays,
                _oldOccDays,
                _oldOccOn;

        public MonthlyRecurrenceMemento(   int ind,
                                                int ind2,
                                                int d,
                                                int n,
                                                String dy,
                                                String oc_d,
                                                String oc_o)
        {
            _wrapperIndex = ind;
            _dayIndex = ind2;
            _oldDay = d;
            _oldOn = n;
            _oldDays = dy;
            _oldOccDays = oc_d;
            _oldOccOn = oc_o;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList para)
        {
            CalendarMonthly cal = (CalendarMonthly)((EventCalendarWrapper)((para[_wrapperIndex] as System.Windows.Controls.ListBox).ItemsSource as VirtualizingCollection<EventsWrapper>)[_dayIndex].Data.Wrapper).TypeWrapper;

            MonthlyRecurrenceMemento currentState = new MonthlyRecurrenceMemento( _wrapperIndex,
                                                                                            _dayIndex,
                                                                                            cal.rdTpMonthlyDays,
                                                                                            cal.rdTpMonthlyOn,
                                                                                            cal.MthlyTypeWrapper is CalendarMonthlyDays ? ((CalendarMonthlyDays)cal.MthlyTypeWrapper).SelectedDays : "",
                                                                                            cal.MthlyTypeWrapper is CalendarMonthlyOn ? ((CalendarMonthlyOn)cal.MthlyTypeWrapper).Occurence_Days : "",
                                                                                            cal.MthlyTypeWrapper is CalendarMonthlyOn ? ((CalendarMonthlyOn)cal.MthlyTypeWrapper).Occurence_On : "");

            cal.rdTpMonthlyDays = _oldDay;
            cal.rdTpMonthlyOn = _oldOn;
            // CalendarMthlyChanged(0) is called only when both stored integers are 0; otherwise
            // the two values are just assigned.
            if ((int)_oldDay == 0 && (int)_oldOn == 0)
                cal.CalendarMthlyChanged(0);

            // The strings are parsed into whichever wrapper the calendar holds after the
            // assignments above, so only the strings for that wrapper kind are applied and the
            // others are ignored.
            if (cal.MthlyTypeWrapper is CalendarMonthlyDays)
            {
                ((CalendarMonthlyDays)cal.MthlyTypeWrapper).ParseStrSelectedDays(_oldDays);
            }
            else if (cal.MthlyTypeWrapper is CalendarMonthlyOn)
            {
                ((CalendarMonthlyOn)cal.MthlyTypeWrapper).ParseOccurrenceDaysStr(_oldOccDays);
                ((CalendarMonthlyOn)cal.MthlyTypeWrapper).ParseOccurrenceOnStr(_oldOccOn);
            }

            return currentState;

        }
    }
}
