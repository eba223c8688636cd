/*
 * Undo/redo step for a PhiTextBox value. Restore takes the box at the saved index, captures its
 * present Valor in a new memento and writes the saved value back while the DataContext's
 * InUndoRedo flag is set. It returns the capture, so applying it undoes this step.
 */
namespace RemotePCState
{
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using OPCHDAClientEditor.Controls;
    using OPCHDAClientEditor.Mementos;
    using WPFHelpers.Controls;

    internal class TextBoxValueMemento : OPCHDAMemento
    {
        private object storedState;
        private int editorIndex;

        public TextBoxValueMemento(int treeViewEditIndex, object stateAsStored)
        {
            this.editorIndex = treeViewEditIndex;
            this.storedState = stateAsStored;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList treeViewEditorSet)
        {
            FrameworkElement element = (FrameworkElement) treeViewEditorSet[this.editorIndex];
            PhiTextBox restore = (PhiTextBox) element;
            TextBoxValueMemento memento = new TextBoxValueMemento(this.editorIndex, restore.Valor);
            // If DataContext is null the value is kept, yet the memento is still returned. A
            // DataContext that is not an OPCHDAWrapper throws at the casts.
            if ((element is FrameworkElement) && (element.DataContext != null))
            {
                ((OPCHDAWrapper) element.DataContext).InUndoRedo = true;
                // Valor is saved as an object, but only a string or null can be restored.
                restore.Valor = (string)this.storedState;
                ((OPCHDAWrapper)element.DataContext).InUndoRedo = false;
            }
            return memento;
        }
    }
}
