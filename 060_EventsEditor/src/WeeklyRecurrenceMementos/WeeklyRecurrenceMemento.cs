/*
 * Swaps the "recur every N weeks" value of a weekly calendar event row, which is found by ListBox
 * index and item index. Restore saves the current recurEvery_Weeks in a new memento, writes the
 * stored count, and returns the new memento as the inverse.
 */
namespace WeeklyRecurrenceMementos
{
    using EventsEditor.Controls;
    using EventsEditor.Mementos;
    using Memento;
	using System.Collections;
	using System.Windows.Controls;
    
	internal class WeeklyRecurrenceMemento : EventsMemento
	{

        private int intListbox;
        private int intItem;
        private int val;

        public WeeklyRecurrenceMemento(int int_listbox, int int_item, int valu)
        {
            intListbox = int_listbox;
            intItem = int_item;
            val = valu;
        }

        public override IMemento<ArrayList> Restore(ArrayList list)
        {
            EventsWrapper wr = ((list[intListbox] as ListBox).ItemsSource as WPFHelpers.DataVirtualization.VirtualizingCollection<EventsWrapper>)[intItem].Data;
            // The casts assume that the row is an EventCalendarWrapper whose TypeWrapper is
            // CalendarWeekly; otherwise they throw InvalidCastException.
            WeeklyRecurrenceMemento intMem = new WeeklyRecurrenceMemento(intListbox, intItem, ((CalendarWeekly)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).recurEvery_Weeks);
            ((CalendarWeekly)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).recurEvery_Weeks = val;

            return intMem;
        }
    }
}
