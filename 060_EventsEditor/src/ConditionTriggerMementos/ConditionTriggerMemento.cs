/*
 * Undo step for the condition trigger text of one event entry. Restore finds the entry by page and
 * index and saves the current text in a new memento. It then writes the stored text back through
 * EventConditionWrapper and returns that memento.
 */
using Memento;
using System.Collections;
using System.Windows.Controls;
using EventsEditor.Mementos;
using WPFHelpers.DataVirtualization;
using EventsEditor.Controls;

namespace ConditionTriggerMementos
{
    class ConditionTriggerMemento : EventsMemento
    {
		int page, index;
		/// <summary>
		/// Kept as object and cast back to string when written in Restore.
		/// </summary>
		object oldConditionTrigger;

		public ConditionTriggerMemento(
			int page, int index,
			string conditionTrigger
		)
		{
			this.index = index;
			this.page = page;

			this.oldConditionTrigger = conditionTrigger;
		}

		public override IMemento<ArrayList> Restore(ArrayList e)
		{
			EventsWrapper ew = ((e[page] as ListBox).ItemsSource as VirtualizingCollection<EventsWrapper>)[index].Data;

			ConditionTriggerMemento m = new ConditionTriggerMemento(page, index, (ew.Wrapper as EventConditionWrapper).ConditionTrigger);

			(ew.Wrapper as EventConditionWrapper).ConditionTrigger = (string)oldConditionTrigger;

			return m;
		}
    }
}
