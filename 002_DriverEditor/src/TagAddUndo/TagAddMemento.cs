/*
 * Undoes a tag appended to a tag grid. Restore removes the last item from the grid's
 * ObservableCollection source and returns a TagInsertMemento holding that item and position, so
 * the next step puts it back.
 */
using Kernel.Helpers.Drivers;
using Memento;
using Mementos.Core;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using TagInsertUndo;

namespace TagAddUndo
{
    class TagAddMemento : DocumentMemento
    {
        int index;
        public TagAddMemento(int _index) => index = _index;

        public override IMemento<ArrayList> Restore(ArrayList ctx)
        {
            DataGrid dataGridTags = ctx[index] as DataGrid;
            ObservableCollection<IDriverItem> tagList = dataGridTags.ItemsSource as ObservableCollection<IDriverItem>;
            // With 5 tags, removeIndex is 4. An empty list gives -1, which the indexer rejects
            // with an exception.
            int removeIndex = tagList.Count - 1;
            IMemento<ArrayList> memento = new TagInsertMemento(index, removeIndex, tagList[removeIndex]);
            tagList.RemoveAt(removeIndex);
            return memento;
        }
    }
}
