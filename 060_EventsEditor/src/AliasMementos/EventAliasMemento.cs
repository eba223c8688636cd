/*
 * Swaps one event's alias for a stored one and returns a memento holding the replaced alias, so
 * applying the returned memento reverses the swap. The event is a row of a list box held in the
 * target list.
 */
namespace AliasMementos
{
	using System;
	using System.Collections;
	using System.Windows.Controls;
	using EventsEditor.Controls;
	using EventsEditor.Mementos;
	using Memento ;
	using WPFHelpers.DataVirtualization;

    internal class EventAliasMemento: 
        EventsMemento 
    {
        private int mEventEditorIndex, bEventIndex ;
        private Object dataPoint;
        public EventAliasMemento (int index, int bEventIndex, String DataPoint)
        {
            mEventEditorIndex = index; this.bEventIndex = bEventIndex; dataPoint = DataPoint;
        }

        public override IMemento<ArrayList> Restore (ArrayList target)
        {
            EventsWrapper wrapper= ((VirtualizingCollection<EventsWrapper>) 
                (target[mEventEditorIndex] as ListBox).ItemsSource)[bEventIndex].Data ;
                  // Built before the write below, so the inverse keeps the old alias.
                  EventAliasMemento undo = new EventAliasMemento(mEventEditorIndex, bEventIndex, wrapper.EventAlias);
                wrapper.EventAlias = (string)dataPoint ;
                    return undo ;
        }
    }
}
