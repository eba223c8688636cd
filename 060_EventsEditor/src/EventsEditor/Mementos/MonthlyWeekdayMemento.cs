/*
 * Restores the seven weekday values, one per day from Sunday to Saturday, of a monthly calendar
 * event's CalendarMonthlyOn settings and returns a memento holding the values it replaced. The
 * event is the row at the event index inside the list box stored at the editor index of the target
 * list. Its wrapper is cast down through EventCalendarWrapper and CalendarMonthly to the
 * CalendarMonthlyOn object. The returned memento is built from the live values before they are
 * overwritten, so calling Restore on it brings back the state that existed before this one was
 * applied.
 */
namespace EventsEditor.Mementos
{
	using System.Collections;
	using System.Windows.Controls;
	using EventsEditor.Controls;
	using Memento ;
	using WPFHelpers.DataVirtualization;

    internal class MonthlyWeekdayMemento: 
        EventsMemento 
    {
        /// <summary>
        /// The first two fields locate the event; the other seven are the day values to write, in
        /// the same Sunday-to-Saturday order as the constructor parameters.
        /// </summary>
        private int mEventEditorIndex, eventIndex, cbSunday, cbMonday, cbTuesday,cbWednesday, cbThursday, cbFriday, cbSaturday;

        public MonthlyWeekdayMemento(int index, int bEventIndex, int aSunday, int aMonday, int aTuesday, int aWednesday, int aThursday, int aFriday , int aSaturday)
        {
            mEventEditorIndex = index; eventIndex = bEventIndex; cbSunday = aSunday; cbMonday = aMonday;
            cbTuesday = aTuesday; cbWednesday = aWednesday; cbThursday=aThursday; cbFriday = aFriday; cbSaturday = aSaturday;
        }

        public override IMemento<ArrayList> Restore (ArrayList target)
        {
            // The list box's ItemsSource must be a VirtualizingCollection of EventsWrapper, since
            // the explicit cast throws otherwise; Data gives the event's wrapper.
            EventsWrapper wrapper = 
                      ((VirtualizingCollection<EventsWrapper>) (target[mEventEditorIndex] as ListBox).ItemsSource)[eventIndex].Data ;
            MonthlyWeekdayMemento undo = 
                new MonthlyWeekdayMemento(mEventEditorIndex, eventIndex, 
                  (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbSunday,
                  (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbMonday,
                  (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbTuesday,
                  (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbWednesday,
                  (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbThursday,
                  (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbFriday,
                  (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbSaturday);
              (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbSunday = this.cbSunday;
              (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbMonday = this.cbMonday;
              (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbTuesday = this.cbTuesday;
              (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbWednesday= this.cbWednesday;
              (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbThursday= this.cbThursday;
              (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbFriday= this.cbFriday;
              (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbSaturday= this.cbSaturday;
                // The caller keeps this inverse for the opposite undo or redo step.
                return undo ;
        }
    }
}
