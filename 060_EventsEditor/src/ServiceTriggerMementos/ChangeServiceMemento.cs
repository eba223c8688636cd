/*
 * Puts back the service trigger text of one event row in a virtualized list box. The ArrayList
 * slot at _refNumber holds the list box, and _index picks the row, whose action wrapper must be an
 * EventServiceWrapper.
 */
using System;
using System.Collections;
using EventsEditor.Controls;
using EventsEditor.Mementos;
using Memento;

namespace ServiceTriggerMementos
{
    class ChangeServiceMemento : EventsMemento
    {
        int _refNumber;
        int _index;
        object _oldValue;

        public ChangeServiceMemento(int refNumber, int index, string oldValue)
        {
            _refNumber = refNumber;
            _index = index;
            _oldValue = oldValue;
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            EventsWrapper item = ((target[_refNumber] as System.Windows.Controls.ListBox).ItemsSource as WPFHelpers.DataVirtualization.VirtualizingCollection<EventsWrapper>)[_index].Data;
            // This is built before the assignment so the returned memento holds the trigger being
            // replaced.
            ChangeServiceMemento em = new ChangeServiceMemento(_refNumber, _index, ((EventServiceWrapper)item.ActionWrapper).EventServiceTrigger);
            ((EventServiceWrapper)item.ActionWrapper).EventServiceTrigger = _oldValue as System.String;
            return em;
        }
    }
}
