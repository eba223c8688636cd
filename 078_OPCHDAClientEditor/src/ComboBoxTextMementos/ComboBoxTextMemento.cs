/*
 * Restores a combo box's text from a saved value and gives back the opposite step. The control's
 * current text is captured first, then the saved text is written while the DataContext's
 * InUndoRedo flag is set.
 */
namespace ComboBoxTextMementos
{
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using OPCHDAClientEditor.Controls;
    using OPCHDAClientEditor.Mementos;

    internal class ComboBoxTextMemento : OPCHDAMemento
    {
        private object storedState;
        private int editorIndex;

        public ComboBoxTextMemento(int treeViewEditIndex, object stateAsStored)
        {
            this.editorIndex = treeViewEditIndex;
            this.storedState = stateAsStored;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList treeViewEditorSet)
        {
            FrameworkElement element = (FrameworkElement) treeViewEditorSet[this.editorIndex];
            ComboBox restore = (ComboBox) element;
            ComboBoxTextMemento memento = new ComboBoxTextMemento(this.editorIndex, restore.Text);
            // The DataContext must be an OPCHDAWrapper for the casts below, and with no
            // DataContext nothing is written.
            if ((element is FrameworkElement) && (element.DataContext != null))
            {
                ((OPCHDAWrapper) element.DataContext).InUndoRedo = true;
                restore.Text = (string)this.storedState;
                ((OPCHDAWrapper)element.DataContext).InUndoRedo = false;
            }
            return memento;
        }
    }
}
