/*
 * Puts a removed tag back into a tag grid at its old position. Restore finds the DataGrid at the
 * stored context index and builds a TagRemoveMemento for the same index and position, so the next
 * step removes the item again. It then inserts the held item into the grid's ObservableCollection.
 * TagAddMemento and TagRemoveMemento create this memento with the item they take out.
 */
using Editors.Controls.Driver;
using Kernel.Helpers.Drivers;
using Memento;
using Mementos.Core;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using TagRemoveUndo;

namespace TagInsertUndo
{
    /***********************************************************************
     * 
     * This class store a memento.
     * If the Undo/Redo over DriveredEditor it restore the last Tag delete
     * 
    ***********************************************************************/
    class TagInsertMemento : DocumentMemento
    {
        int index, removeIndex;
        /// <summary>
        /// Held as object; Restore inserts it only when it matches one of the tag grid item types
        /// tested below.
        /// </summary>
        object item;

        public TagInsertMemento(int idx, int indexRem, object _item) =>
            (index, removeIndex, item) = (idx, indexRem, _item);

        public override IMemento<ArrayList> Restore(ArrayList ctx)
        {
            DataGrid dataGridTags = ctx[index] as DataGrid;
            ObservableCollection<IDriverItem> tagList = dataGridTags.ItemsSource as ObservableCollection<IDriverItem>;
            // Built before the insert; after the insert, removeIndex points at the reinserted
            // item.
            IMemento<ArrayList> memento = new TagRemoveMemento(index, removeIndex);

            // The type checks run in order, and the first match inserts and returns. An item of
            // none of these types leaves the list unchanged, and the remove memento is still
            // returned.
            if (item is TagsGridModbusItem)
            {
                tagList.Insert(removeIndex, item as TagsGridModbusItem);
                return memento;
            }

            if (item is TagsGridMqttItem)
            {
                tagList.Insert(removeIndex, item as TagsGridMqttItem);
                return memento;
            }

            if (item is TagsGridSnmpItem)
            {
                tagList.Insert(removeIndex, item as TagsGridSnmpItem);
                return memento;
            }

            if (item is TagsGridSiemensItem)
            {
                tagList.Insert(removeIndex, item as TagsGridSiemensItem);
                return memento;
            }

            if (item is TagsGridABItem)
            {
                tagList.Insert(removeIndex, item as TagsGridABItem);
                return memento;
            }

            if (item is TagsGridGESrtpItem)
            {
                tagList.Insert(removeIndex, item as TagsGridGESrtpItem);
                return memento;
            }

            if (item is TagsGridDriverItem)
            {
                tagList.Insert(removeIndex, item as TagsGridDriverItem);
            }
            return memento;
        }
    }
}
