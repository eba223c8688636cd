/*
 * Undo/redo step for a TagPicker's TPNameTag. Restore finds the picker at the saved index, keeps
 * its current tag name in a new memento and sets the saved name while the DataContext's InUndoRedo
 * flag is on. It returns the new memento as the inverse step.
 */
namespace TagPickerMementos
{
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using Editors.Controls;
    using OPCHDAClientEditor.Controls;
    using OPCHDAClientEditor.Mementos;

    internal class TagPickerMemento : OPCHDAMemento
    {
        private int editorIndex;
        private object storedState;

        public TagPickerMemento(int treeViewEditIndex, object stateAsStored)
        {
            this.editorIndex = treeViewEditIndex;
            this.storedState = stateAsStored;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList treeViewEditorSet)
        {
            FrameworkElement element = (FrameworkElement) treeViewEditorSet[this.editorIndex];
            TagPicker restore = (TagPicker) element;
            TagPickerMemento memento = new TagPickerMemento(this.editorIndex, restore.TPNameTag);
            // With no DataContext the tag name is not changed, but the current one is still
            // captured and returned.
            if ((element is FrameworkElement) && (element.DataContext != null))
            {
                ((OPCHDAWrapper) element.DataContext).InUndoRedo = true;
                // The saved state must be a string or null for this cast, and InUndoRedo is set
                // only around this assignment.
                restore.TPNameTag = (string)this.storedState;
                ((OPCHDAWrapper)element.DataContext).InUndoRedo = false;
            }
            return memento;
        }
    }
}
