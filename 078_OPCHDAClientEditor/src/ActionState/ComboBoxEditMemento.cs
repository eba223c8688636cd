/*
 * Undo/redo step for a combo box's text. Restore takes the editor at the saved index, records its
 * current text in a new memento of this kind, writes the saved text back and returns that new
 * memento, so applying it reverses the step.
 */
namespace ActionState
{
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using OPCHDAClientEditor.Controls;
    using OPCHDAClientEditor.Mementos;

    internal class ComboBoxEditMemento : OPCHDAMemento
    {
        private int editorIndex;
        private object storedState;

        public ComboBoxEditMemento(int treeViewEditIndex, object stateAsStored)
        {
            this.editorIndex = treeViewEditIndex;
            this.storedState = stateAsStored;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList treeViewEditorSet)
        {
            FrameworkElement element = (FrameworkElement) treeViewEditorSet[this.editorIndex];
            ComboBox restore = (ComboBox) element;
            ComboBoxEditMemento memento = new ComboBoxEditMemento(this.editorIndex, restore.Text);
            // With a null DataContext the text is left as it is, but the returned memento still
            // holds it.
            if ((element is FrameworkElement) && (element.DataContext != null))
            {
                ((OPCHDAWrapper) element.DataContext).InUndoRedo = true;
                // The saved state must be a string or null, or this cast throws.
                restore.Text = (string)this.storedState;
                ((OPCHDAWrapper)element.DataContext).InUndoRedo = false;
            }
            return memento;
        }
    }
}
