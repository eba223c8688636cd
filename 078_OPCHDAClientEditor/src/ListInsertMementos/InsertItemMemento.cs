/*
 * Undo/redo step that puts an item back into a virtualized list. Restore finds the list box at the
 * saved index, builds a RemoveItemMemento for the same position as the inverse, then inserts the
 * stored item there.
 */
namespace ListInsertMementos
{
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using OPCHDAClientEditor.Mementos;
    using WPFHelpers.DataVirtualization;

    internal class InsertItemMemento : OPCHDAMemento
    {
        private object item;
        private int listBoxIndex;
        private int index;

        public InsertItemMemento(int listBoxIndex, int index, object item)
        {
            this.listBoxIndex = listBoxIndex;
            this.index = index;
            this.item = item;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList listBoxSet)
        {
            // The null-forgiving operator does no check: if ItemsSource is another type, source is
            // null and the Insert call throws.
            VirtualizingCollection<OPCHDAClientEditor.Controls.OPCHDAItemWrapper> source = ((listBoxSet[this.listBoxIndex] as ListBox).ItemsSource as VirtualizingCollection<OPCHDAClientEditor.Controls.OPCHDAItemWrapper>)!;
            Memento.IMemento<ArrayList> memento = new ListRemoveMementos.RemoveItemMemento(this.listBoxIndex, this.index);
            // Because the item goes through as, an object that is not a DataWrapper is inserted as
            // null.
            source.Insert(this.index, this.item as DataWrapper<OPCHDAClientEditor.Controls.OPCHDAItemWrapper>);
            return memento;
        }
    }
}
