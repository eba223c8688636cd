/*
 * Undo/redo step that takes one item out of a virtualized list. Restore reads the item at the
 * saved position, stores it in an InsertItemMemento for the inverse, then removes it.
 */
namespace ListRemoveMementos
{
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using OPCHDAClientEditor.Mementos;

    internal class RemoveItemMemento : OPCHDAMemento
    {
        private int listBoxIndex;
        private int insertIndex;

        public RemoveItemMemento(int listBoxIndex, int insertIndex)
        {
            this.listBoxIndex = listBoxIndex;
            this.insertIndex = insertIndex;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList listBoxSet)
        {
            WPFHelpers.DataVirtualization.VirtualizingCollection<OPCHDAClientEditor.Controls.OPCHDAItemWrapper> source = ((listBoxSet[this.listBoxIndex] as ListBox).ItemsSource as WPFHelpers.DataVirtualization.VirtualizingCollection<OPCHDAClientEditor.Controls.OPCHDAItemWrapper>)!;
            _ = source[this.insertIndex];
            // The item is read before RemoveAt, or the inverse would hold the next item. Example:
            // removing index 2 from a, b, c, d records c and leaves a, b, d.
            ListInsertMementos.InsertItemMemento memento = new ListInsertMementos.InsertItemMemento(this.listBoxIndex, this.insertIndex, source[this.insertIndex]);
            source.RemoveAt(this.insertIndex);
            return memento;
        }
    }
}
