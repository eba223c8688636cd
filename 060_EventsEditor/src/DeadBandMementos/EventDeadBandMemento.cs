/*
 * Puts a stored deadband back on one event, found as a row of a list box held in the target list,
 * and returns a memento with the replaced value so the change can be reversed.
 */
namespace DeadBandMementos
{
	using System;
	using System.Collections;
	using System.Windows.Controls;
	using EventsEditor.Controls;
	using EventsEditor.Mementos;
	using Memento ;
	using WPFHelpers.DataVirtualization;

    internal class EventDeadBandMemento: 
        EventsMemento 
    {
        private int mEventEditorIndex, eventIndex ;
        private Object deadband;

        public EventDeadBandMemento(int index, int bEventIndex, String DeadBand)
        {
            mEventEditorIndex = index; eventIndex = bEventIndex; deadband = DeadBand;
        }

        public override IMemento<ArrayList> Restore (ArrayList target)
        {
            EventsWrapper wrapper= ((VirtualizingCollection<EventsWrapper>) 
                (target[mEventEditorIndex] as ListBox).ItemsSource)[eventIndex].Data ;
                  // The deadband travels as text: a current 2.5 is kept as its ToString form and
                  // parsed back by Double.Parse when the inverse is applied.
                  EventDeadBandMemento undo = new EventDeadBandMemento(mEventEditorIndex, eventIndex, wrapper.EventDeadBand.ToString());
                  wrapper.EventDeadBand = Double.Parse((string)deadband);
                    return undo ;
        }
    }
}
