/*
 * Puts back the expression trigger text of one event row in a virtualized list box. The ArrayList
 * slot at _refNumber holds the list box, and _index picks the row, whose action wrapper must be an
 * EventExpressionWrapper.
 */
using System.Collections;
using System.Windows.Controls;
using EventsEditor.Controls;
using EventsEditor.Mementos;
using Memento;

namespace ExpressionTriggerMementos
{
    class ChangeExpressionMemento : EventsMemento
    {
        int _refNumber;
        int _index;
        object _oldValue;

        public ChangeExpressionMemento(int refNumber, int index, string oldValue)
        {
            _refNumber = refNumber;
            _index = index;
            _oldValue = oldValue;
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            EventsWrapper item = ((target[_refNumber] as ListBox).ItemsSource as WPFHelpers.DataVirtualization.VirtualizingCollection<EventsWrapper>)[_index].Data;
            // This is built before the assignment so the returned memento holds the text being
            // replaced.
            ChangeExpressionMemento em = new ChangeExpressionMemento(_refNumber, _index, ((EventExpressionWrapper)item.ActionWrapper).EventExpressionTrigger);
            ((EventExpressionWrapper)item.ActionWrapper).EventExpressionTrigger = _oldValue as System.String;
            return em;
        }
    }
}
