/*
 * Undo step for the tag trigger text of one event entry. Restore finds the entry by page and index
 * and saves its current tag in a new memento. It then writes the stored tag back through
 * EventTagWrapper and returns that memento.
 */
using Memento;
using System.Collections;
using System.Windows.Controls;
using EventsEditor.Mementos;
using EventsEditor.Controls;
using WPFHelpers.DataVirtualization;

namespace TagTriggerMementos
{
    class TagTriggerMemento : EventsMemento
    {
		int page, index;
		object oldTagTrigger;

		public TagTriggerMemento(
			int page, int index,
			string tagTrigger
		)
		{
			this.index = index;
			this.page = page;

			this.oldTagTrigger = tagTrigger;
		}

		public override IMemento<ArrayList> Restore(ArrayList e)
		{
			EventsWrapper ew = ((e[page] as ListBox).ItemsSource as VirtualizingCollection<EventsWrapper>)[index].Data;

			TagTriggerMemento m = new TagTriggerMemento(page, index, (ew.Wrapper as EventTagWrapper).TagTrigger);

			(ew.Wrapper as EventTagWrapper).TagTrigger = (string)oldTagTrigger;

			return m;
		}
    }
}
