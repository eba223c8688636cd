/*
 * Undoes or redoes a ComboBox selection change, keyed by the box's index in the target list.
 * Restore records the current SelectedIndex in a new memento and then sets the stored index back,
 * so the returned memento reverses this restore.
 */
using Editors.Controls;
using Memento;
using ReportEditor.Objects;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Collections;


namespace OutputSnapshots
{
    /// <summary>
    /// The memento to undo/redo a combo box selection change.
    /// </summary>
    internal class ComboBoxMemento : HistoryModel.FlagMemento
    {
        private object _oldIndex;
        private int _position;


        public ComboBoxMemento(int position, object oldIndex)
        {
            _oldIndex = oldIndex;
            _position = position;
        }


        public override Memento.IMemento<ArrayList> Restore(ArrayList target)
        {
            ComboBox cbo = (ComboBox)(UIElement)target[_position];
            var memento = new ComboBoxMemento(_position, cbo.SelectedIndex);

            // _oldIndex must hold a boxed int, or the unboxing cast throws InvalidCastException.
            // WPF accepts -1 to clear the selection.
            cbo.SelectedIndex = (int)_oldIndex;

            return memento;
        }
    }
}
