/*
 * Undo step for the calendar date and time trigger of one event entry. Restore finds the entry by
 * page and index and saves its current trigger in a new memento. It then writes the stored trigger
 * back and returns that memento, casting Wrapper to EventCalendarWrapper.
 */
using Memento;
using System;
using System.Collections;
using System.Windows.Controls;
using EventsEditor.Mementos;
using WPFHelpers.DataVirtualization;
using EventsEditor.Controls;

namespace CalendarDateTimeTriggerMementos
{
    class CalendarDateMemento : EventsMemento
    {
		int page, index;
		DateTime oldDateTimeTrigger;

		public CalendarDateMemento(
			int page, int index,
			DateTime dateTimeTrigger
		)
		{
			this.index = index;
			this.page = page;

			this.oldDateTimeTrigger = dateTimeTrigger;
		}

		public override IMemento<ArrayList> Restore(ArrayList e)
		{
			EventsWrapper ew = ((e[page] as ListBox).ItemsSource as VirtualizingCollection<EventsWrapper>)[index].Data;

			CalendarDateMemento m = new CalendarDateMemento(page, index, (ew.Wrapper as EventCalendarWrapper).CalendarDateTimeTrigger);

			(ew.Wrapper as EventCalendarWrapper).CalendarDateTimeTrigger = oldDateTimeTrigger;

			return m;
		}
    }
}
