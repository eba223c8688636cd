/*
 * Swaps the seven weekday values of a weekly calendar event row, which is found by ListBox index
 * and item index in the ArrayList given to Restore. Restore copies weekDay1 through weekDay7 from
 * the row's CalendarWeekly into a new memento, overwrites them with the stored values, and returns
 * that memento so that restoring it reverses the change. The row must be an EventCalendarWrapper
 * with a CalendarWeekly TypeWrapper, or the casts throw.
 */
namespace WeeklyDaysMementos
{
    using EventsEditor.Controls;
    using EventsEditor.Mementos;
    using Memento;
	using System.Collections;
	using System.Windows.Controls;
    
	internal class WeeklyDaysMemento: EventsMemento
	{

        private int intListbox;
        private int intItem;
        
        /// <summary>
        /// Field N holds the value of weekDayN. The constructor, the capture and the write-back all
        /// keep this order, so swapping two arguments would move one day's value onto another.
        /// </summary>
        private int weekDays1;
        private int weekDays2;
        private int weekDays3;
        private int weekDays4;
        private int weekDays5;
        private int weekDays6;
        private int weekDays7;

        public WeeklyDaysMemento(int int_listbox, int int_item, int wkDays1, int wkDays2, int wkDays3, int wkDays4, int wkDays5, int wkDays6, int wkDays7)
        {
            intListbox = int_listbox;
            intItem = int_item;

            weekDays1 = wkDays1;
            weekDays2 = wkDays2;
            weekDays3 = wkDays3;
            weekDays4 = wkDays4;
            weekDays5 = wkDays5;
            weekDays6 = wkDays6;
            weekDays7 = wkDays7;
        }

        public override IMemento<ArrayList> Restore(ArrayList list)
        {
            EventsWrapper wr = ((list[intListbox] as ListBox).ItemsSource as WPFHelpers.DataVirtualization.VirtualizingCollection<EventsWrapper>)[intItem].Data;
            // The snapshot is built before the seven assignments below; with the order reversed,
            // it would equal the restored values and undo would change nothing.
            WeeklyDaysMemento intMem = new WeeklyDaysMemento(intListbox, intItem,
                ((CalendarWeekly)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).weekDay1, ((CalendarWeekly)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).weekDay2,
                ((CalendarWeekly)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).weekDay3, ((CalendarWeekly)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).weekDay4,
                ((CalendarWeekly)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).weekDay5, ((CalendarWeekly)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).weekDay6,
                ((CalendarWeekly)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).weekDay7
                    );

            ((CalendarWeekly)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).weekDay1 = weekDays1;
            ((CalendarWeekly)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).weekDay2 = weekDays2;
            ((CalendarWeekly)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).weekDay3 = weekDays3;
            ((CalendarWeekly)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).weekDay4 = weekDays4;
            ((CalendarWeekly)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).weekDay5 = weekDays5;
            ((CalendarWeekly)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).weekDay6 = weekDays6;
            ((CalendarWeekly)((EventCalendarWrapper)wr.Wrapper).TypeWrapper).weekDay7 = weekDays7;

            return intMem;
        }
    }
}
