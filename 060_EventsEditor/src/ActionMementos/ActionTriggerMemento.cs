/*
 * Undo step for the action of one event entry: it holds an action type index and trigger text, and
 * Restore swaps them with the entry's current values. Restore finds the list box at position page
 * of the given list and the item at index in its virtualizing collection. It captures the present
 * values into a new memento, writes the stored ones back, and returns that new memento, so
 * applying the result reverses the restore.
 */
using Memento;
using System.Collections;
using System.Windows.Controls;
using EventsEditor.Mementos;
using EventsEditor.Controls;
using WPFHelpers.DataVirtualization;

namespace ActionMementos
{
    class ActionTriggerMemento : EventsMemento
    {
		int page, index;
		int oldEventActionType;
		object oldEventActionTrigger;

		public ActionTriggerMemento(
			int page, int index,
			int eventActionType, string eventActionTrigger
		)
		{
			this.index = index;
			this.page = page;

			this.oldEventActionType = eventActionType; this.oldEventActionTrigger = eventActionTrigger;
		}

		public override IMemento<ArrayList> Restore(ArrayList e)
		{
			EventsWrapper ew = ((e[page] as ListBox).ItemsSource as VirtualizingCollection<EventsWrapper>)[index].Data;

			ActionTriggerMemento m;
			if (ew.ActionWrapper is EventExpressionWrapper)
			{
				m = new ActionTriggerMemento(page, index, ew.EventActionTypeIndex, (ew.ActionWrapper as EventExpressionWrapper).EventExpressionTrigger);
			}
			else if (ew.ActionWrapper is EventServiceWrapper)
			{
				m = new ActionTriggerMemento(page, index, ew.EventActionTypeIndex, (ew.ActionWrapper as EventServiceWrapper).EventServiceTrigger);
			}
			else
			{
				m = new ActionTriggerMemento(page, index, ew.EventActionTypeIndex, "");
			}

			// The wrapper type below is tested after the type index is written, so the branch
			// follows whatever ActionWrapper the entry holds at that point.
			ew.EventActionTypeIndex = oldEventActionType;
			if (ew.ActionWrapper is EventExpressionWrapper)
			{
				(ew.ActionWrapper as EventExpressionWrapper).EventExpressionTrigger = (string)oldEventActionTrigger;
			}
			else if (ew.ActionWrapper is EventServiceWrapper)
			{
				(ew.ActionWrapper as EventServiceWrapper).EventServiceTrigger = (string)oldEventActionTrigger;
			}
			else
			{
				ew.EventActionTxtBlck = (string)oldEventActionTrigger;
			}

			return m;
		}
    }
}
