/*
 * Removes the tag at a stored position from a tag grid's ObservableCollection. It returns a
 * TagInsertMemento holding that tag and position, so the next undo or redo step reinserts the tag
 * where it was.
 */
using Kernel.Helpers.Drivers;
using Memento;
using Mementos.Core;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using TagInsertUndo;

namespace TagRemoveUndo
{
    class TagRemoveMemento : DocumentMemento
    {
        int index, removeIndex;

        public TagRemoveMemento(int idx, int indexRem) =>
            (index, removeIndex) = (idx, indexRem);

        public override IMemento<ArrayList> Restore(ArrayList ctx)
        {
            DataGrid dataGridTags = ctx[index] as DataGrid;
            ObservableCollection<IDriverItem> tagList = dataGridTags.ItemsSource as ObservableCollection<IDriverItem>;
            // The item is read before RemoveAt, because afterwards that index refers to the
            // following tag or is out of range.
            IMemento<ArrayList> memento = new TagInsertMemento(index, removeIndex, tagList[removeIndex]);
            tagList.RemoveAt(removeIndex);
            return memento;
        }
    }
}
