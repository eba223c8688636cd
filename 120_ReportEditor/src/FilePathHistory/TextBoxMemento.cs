/*
 * Undoes or redoes an edit to a PhiTextBox's Valor text, keyed by the control's index in the
 * target list. Restore returns a memento holding the text it replaced, writes the stored text back
 * and then moves keyboard focus to the box.
 */
using System.Collections;
using System.Windows;
using Editors.Controls;
using ReportEditor;
using ReportEditor.Objects;
using WPFHelpers.Controls;


namespace FilePathHistory
{
    /// <summary>
    /// The memento to undo/redo a text box value change.
    /// </summary>
    internal class TextBoxMemento : HistoryModel.FlagMemento
    {
        private object _oldValue;
        private int _position;


        public TextBoxMemento(int position, string oldValue)
        {
            _oldValue = oldValue;
            _position = position;
        }


        public override Memento.IMemento<ArrayList> Restore(ArrayList target)
        {
            PhiTextBox lineObject = (PhiTextBox)target[_position];
            var memento = new TextBoxMemento(_position, lineObject.Valor);
            (((PhiTextBox)target[_position]).DataContext as ReportView).Settings.InUndoRedo = true;
            lineObject.Valor = (string)_oldValue;
            (((PhiTextBox)target[_position]).DataContext as ReportView).Settings.InUndoRedo = false;
            lineObject.Focus();
            return memento;
        }
    }
}
