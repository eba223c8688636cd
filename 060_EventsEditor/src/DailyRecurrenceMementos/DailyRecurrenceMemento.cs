/*
 * Swaps the daily "recur every N days" value of one calendar event row, which is found by ListBox
 * index and item index. Restore saves the current count in a new memento, writes the stored count,
 * and returns the new memento as the inverse.
 */
namespace DailyRecurrenceMementos
{
    using EventsEditor.Controls;
    using EventsEditor.Mementos;
    using Memento;
	using System.Collections;
	using System.Windows.Controls;
    
	internal class DailyRecurrenceMemento : EventsMemento
	{

        private int intListbox;
        private int intItem;
        private int val;

        public DailyRecurrenceMemento(int int_listbox, int int_item, int valu)
        {
            intListbox = int_listbox;
            intItem = int_item;
            val = valu;
        }

        public override IMemento<ArrayList> Restore(ArrayList list)
        {
            EventsWrapper wr = ((list[intListbox] as ListBox).ItemsSource as WPFHelpers.DataVirtualization.VirtualizingCollection<EventsWrapper>)[intItem].Data;
            // The casts assume that the row is an EventCalendarWrapper whose TypeWrapper is
            // CalendarDaily; otherwise they throw InvalidCastException.
            DailyRecurrenceMemento intMem = new DailyRecurrenceMemento(intListbox, intItem, ((CalendarDaily)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).recurEvery_Days);
            ((CalendarDaily)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).recurEvery_Days = val;

            return intMem;
        }
    }
}
