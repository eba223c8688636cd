/*
 * Swaps the interval trigger TimeSpan of one event row, which is found by ListBox index and item
 * index. Restore reads the current TimeSpan into a new memento before writing the stored one, so
 * the memento it returns reverses the call.
 */
namespace IntervalTriggerMementos
{
	using EventsEditor.Controls;
	using EventsEditor.Mementos;
	using Memento;
	using System;
	using System.Collections;
	using System.Windows.Controls;

	internal class IntervalMemento : EventsMemento
	{
        private int intListbox;
        private int intItem;
        private TimeSpan val;

        public IntervalMemento(int int_listbox, int int_item, TimeSpan valu)
        {
            intListbox = int_listbox;
            intItem = int_item;
            val = valu;
        }

        public override IMemento<ArrayList> Restore(ArrayList list)
        {
            EventsWrapper wr = ((list[intListbox] as ListBox).ItemsSource as WPFHelpers.DataVirtualization.VirtualizingCollection<EventsWrapper>)[intItem].Data;
            // Throws InvalidCastException if the row's Wrapper is not an EventIntervalWrapper.
            IntervalMemento intMem = new IntervalMemento(intListbox, intItem, ((EventIntervalWrapper)wr.Wrapper).IntervalTimeTrigger);
            ((EventIntervalWrapper)wr.Wrapper).IntervalTimeTrigger = val;

            return intMem;
        }
    }
}
