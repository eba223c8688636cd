/*
 * Undo and redo record for edits to one tag row in a tag grid. The constructor stores the result
 * of the item's Clone rather than the live item. Restore fetches the live item at the stored row
 * and first builds a reverse memento from it, which calls Clone again. It then copies Tag, OldTag
 * and the fields of the snapshot's concrete tag type onto the live item. InUndoRedo is set on the
 * live item while these fields are written.
 */
using Editors.Controls.Driver;
using Kernel.Helpers.Drivers;
using Memento;
using Mementos.Core;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace TagUpdateUndo
{
    class TagUpdateMemento : DocumentMemento
    {
        /// <summary>
        /// column is only passed on to the reverse memento. Restore copies every field of the row,
        /// whichever column changed.
        /// </summary>
        int index, column, row;
        IDriverItem cell;

        public TagUpdateMemento(int idx, int col, int _row, IDriverItem _cell)=>
            (index, column, row, cell) = (idx, col, _row, (IDriverItem)_cell.Clone());

        public override IMemento<ArrayList> Restore(ArrayList ctx)
        {
            DataGrid dataGridTags = ctx[index] as DataGrid;
            IDriverItem driverItem = (dataGridTags.ItemsSource as ObservableCollection<IDriverItem>)[row];
            // Built before the copies below, so the reverse memento captures the values about to
            // be overwritten. Moving this line later would make the next step reapply the
            // snapshot's own values.
            IMemento<ArrayList> memento = new TagUpdateMemento(index, column, row, driverItem);
            // The flag is true only while the fields below are written.
            driverItem.InUndoRedo = true;
            driverItem.Tag = cell.Tag;
            driverItem.OldTag = cell.OldTag;

            // Only the first branch whose type matches the snapshot runs. The live item is cast
            // with as to that same type, so it must be of that type for its properties to be
            // assigned.
            if (cell is TagsGridModbusItem)
            {
                (driverItem as TagsGridModbusItem).Address = (cell as TagsGridModbusItem).Address;
                (driverItem as TagsGridModbusItem).IOIndex = (cell as TagsGridModbusItem).IOIndex;
                (driverItem as TagsGridModbusItem).TypeIndex = (cell as TagsGridModbusItem).TypeIndex;
                (driverItem as TagsGridModbusItem).Length = (cell as TagsGridModbusItem).Length;
            }
            else if (cell is TagsGridMqttItem)
            {
                (driverItem as TagsGridMqttItem).Topic = (cell as TagsGridMqttItem).Topic;
                (driverItem as TagsGridMqttItem).QoS = (cell as TagsGridMqttItem).QoS;
                (driverItem as TagsGridMqttItem).Retain = (cell as TagsGridMqttItem).Retain;
            }
            else if (cell is TagsGridSnmpItem)
            {
                (driverItem as TagsGridSnmpItem).Version = (cell as TagsGridSnmpItem).Version;
                (driverItem as TagsGridSnmpItem).Trap = (cell as TagsGridSnmpItem).Trap;
                (driverItem as TagsGridSnmpItem).Type = (cell as TagsGridSnmpItem).Type;
                (driverItem as TagsGridSnmpItem).TypeTrap = (cell as TagsGridSnmpItem).TypeTrap;
                (driverItem as TagsGridSnmpItem).Oid = (cell as TagsGridSnmpItem).Oid;
            }
            else if (cell is TagsGridSiemensItem)
            {
                (driverItem as TagsGridSiemensItem).Address = (cell as TagsGridSiemensItem).Address;
                (driverItem as TagsGridSiemensItem).DataTypeIndex = (cell as TagsGridSiemensItem).DataTypeIndex;
                (driverItem as TagsGridSiemensItem).SimulationTypeIndex = (cell as TagsGridSiemensItem).SimulationTypeIndex;
            }
            else if (cell is TagsGridABItem)
            {
                (driverItem as TagsGridABItem).Address = (cell as TagsGridABItem).Address;
                (driverItem as TagsGridABItem).TagTypeIndex = (cell as TagsGridABItem).TagTypeIndex;
                (driverItem as TagsGridABItem).SimulationTypeIndex = (cell as TagsGridABItem).SimulationTypeIndex;
                (driverItem as TagsGridABItem).Quantity = (cell as TagsGridABItem).Quantity;
            }
            else if (cell is TagsGridGESrtpItem)
            {
                (driverItem as TagsGridGESrtpItem).TagName = (cell as TagsGridGESrtpItem).TagName;
                (driverItem as TagsGridGESrtpItem).DataFormatIndex = (cell as TagsGridGESrtpItem).DataFormatIndex;
                (driverItem as TagsGridGESrtpItem).SimulationTypeIndex = (cell as TagsGridGESrtpItem).SimulationTypeIndex;
            }
            else if (cell is TagsGridDriverItem)
            {
                (driverItem as TagsGridDriverItem).Item = (cell as TagsGridDriverItem).Item;
            }
            // Cleared after the copies whichever branch ran, including when no type matched and
            // only Tag and OldTag were written.
            driverItem.InUndoRedo = false;
            return memento;
        }
    }
}
