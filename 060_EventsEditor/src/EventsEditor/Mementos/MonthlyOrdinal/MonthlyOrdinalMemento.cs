/*
 * Restores the five ordinal values, held as ints, of a monthly calendar event's CalendarMonthlyOn
 * settings and returns a memento holding the values it replaced. Restore reaches the event through
 * the list box at the editor index in the target list and takes the row at the event index. From
 * there it walks the wrapper chain down to the CalendarMonthlyOn object. All five old values are
 * read before any new one is written, so the returned memento is an exact inverse.
 */
namespace EventsEditor.Mementos.MonthlyOrdinal
{
	using System.Collections;
	using System.Windows.Controls;
	using EventsEditor.Controls;
	using EventsEditor.Mementos;
	using Memento ;
	using WPFHelpers.DataVirtualization;

    internal class MonthlyOrdinalMemento: 
        EventsMemento 
    {
        /// <summary>
        /// The first two fields locate the event; the other five hold the values to write back, in
        /// constructor order.
        /// </summary>
        private int mEventEditorIndex, eventIndex, cbFirst, cbSecond, cbThird, cbFourth, cbLast;
        public MonthlyOrdinalMemento(int index, int bEventIndex, int aFirst, int aSecond, int aThird, int aFourth , int aLast)
        {
            mEventEditorIndex = index; eventIndex = bEventIndex; cbFirst = aFirst; cbSecond = aSecond;
        cbThird = aThird; cbFourth = aFourth; cbLast=aLast ;
        }

        public override IMemento<ArrayList> Restore (ArrayList target)
        {
            EventsWrapper wrapper= ((VirtualizingCollection<EventsWrapper>) 
                (target[mEventEditorIndex] as ListBox).ItemsSource)[eventIndex].Data ;
                  // The inverse keeps the same editor and row indices, so applying it targets the
                  // same event.
                  MonthlyOrdinalMemento undo = 
                      new MonthlyOrdinalMemento(mEventEditorIndex, eventIndex, 
                      (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbFirst,
                      (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbSecond,
                      (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbThird,
                      (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbFourth,
                      (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbLast);
                  (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbFirst = this.cbFirst;
                  (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbSecond= this.cbSecond;
                  (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbThird = this.cbThird;
                  (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbFourth = this.cbFourth;
                  (((wrapper.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).cbLast= this.cbLast;
                    // Returning the inverse lets undo and redo alternate by calling Restore on
                    // each result.
                    return undo ;
        }
    }
}
