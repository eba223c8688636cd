/*
 * Undoes an append by removing the last item of the indexed list box's collection. It returns an
 * InsertItemMemento that puts that item back at the same position.
 */
namespace ListUndoMementos
{
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using OPCHDAClientEditor.Controls;
    using OPCHDAClientEditor.Mementos;
    using WPFHelpers.DataVirtualization;

    internal class AppendUndoMemento : OPCHDAMemento
    {
        private int listBoxIndex;

        public AppendUndoMemento(int listBoxIndex)
        {
            this.listBoxIndex = listBoxIndex;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList listBoxSet)
        {
            VirtualizingCollection<OPCHDAItemWrapper> source = ((listBoxSet[this.listBoxIndex] as ListBox).ItemsSource as VirtualizingCollection<OPCHDAItemWrapper>)!;
            // With 5 items, index is 4. An empty collection gives -1, so at least one item must be
            // present.
            int index = source.Count - 1;
            ListInsertMementos.InsertItemMemento memento = new ListInsertMementos.InsertItemMemento(this.listBoxIndex, index, source[index]);
            source.RemoveAt(index);
            return memento;
        }
    }
}
