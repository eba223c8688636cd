/*
 * Undoes or redoes one row edit in the configuration table of an element's smart-message settings.
 * A memento stores the row's position, a copy of its values and the kind of edit, and Restore
 * applies the opposite edit. A changed row gets its old values back, a deleted row is reinserted,
 * and an added row is removed. Each case returns a memento of the inverse kind, so successive
 * calls alternate between the two states.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace DataRowMementos
{

    internal class DataRowMemento : GraphicsMemento
    {
        private readonly int graphicsElementIndex;
        private readonly int indextable;
        private readonly object values;
        private readonly string childObjectname;
        private readonly DataRowAction action;

        public DataRowMemento(int graphicsElementIndex, DataRow row, DataRowAction action, string childObjectname = null)
        {
            // IndexOf gives -1 for a row that is not in the collection, and the Add case reads -1
            // as the last row.
            indextable = row.Table.Rows.IndexOf(row);
            // Copies the value array so later edits to the row leave this snapshot unchanged.
            values = row.ItemArray.ToArray();
            this.action = action;
            this.graphicsElementIndex = graphicsElementIndex;
            this.childObjectname = childObjectname;
        }

        /// <summary>
        /// Returns null when the element (or the named child of a group) is null or has no Config
        /// property of the settings type.
        /// </summary>
        public override IMemento<List<object>> Restore(List<object> graphicsElementList)
        {
            IGraphicObject graphicsObject = (IGraphicObject)graphicsElementList[graphicsElementIndex];
            if (graphicsObject is GGrouping && !string.IsNullOrEmpty(childObjectname))
                graphicsObject = ((GGrouping)graphicsObject).FindChildByName(childObjectname);
            if (graphicsObject == null)
                return null;
            // we get the table item source from the element and restore it 
            PropertyInfo pObject = graphicsObject.GetType().GetProperty("Config", typeof(GPropSmartMessageSettings));

            // Reflection looks for a property named Config whose type is exactly
            // GPropSmartMessageSettings.
            if (pObject == null || !(pObject.GetValue(graphicsObject) is GPropSmartMessageSettings itemSource))
                return null;

            itemSource.InUndoRedo = true;

            IMemento<List<object>> graphicsElementMemento = null;

            switch (action)
            {
                case DataRowAction.Change:
                    DataRow row = itemSource.ConfigurationTable.Rows[indextable];
                    // The inverse is built before the values are overwritten, so it captures the
                    // row as it is now.
                    graphicsElementMemento = new DataRowMemento(graphicsElementIndex, row,  DataRowAction.Change, childObjectname);
                    row.ItemArray = (object[])values;
                    break;
                case DataRowAction.Delete:
                    DataRow newRow = itemSource.ConfigurationTable.NewRow();
                    newRow.ItemArray = (object[])values;
                    // InsertAt appends when the position is past the end. The table is then
                    // reindexed, and the inverse Add memento records the new row's position.
                    itemSource.ConfigurationTable.Rows.InsertAt(newRow, indextable);
                    itemSource.ReIndexTable();
                    graphicsElementMemento = new DataRowMemento(graphicsElementIndex, newRow,  DataRowAction.Add, childObjectname);
                    break;
                case DataRowAction.Add:
                    // Example: with three rows and a stored index of -1, index becomes 2 and the
                    // last row is removed.
                    int index = indextable == -1 ? itemSource.ConfigurationTable.Rows.Count - 1 : indextable;
                    DataRow row1 = itemSource.ConfigurationTable.Rows[index];
                    // Created before RemoveAt, while the row is still in the table, so its index
                    // and values can be recorded.
                    graphicsElementMemento = new DataRowMemento(graphicsElementIndex, row1, DataRowAction.Delete, childObjectname);
                    itemSource.ConfigurationTable.Rows.RemoveAt(index);
                    break;
            }

            // Any other action value leaves the result null, and the flag is still cleared.
            itemSource.InUndoRedo = false;
            return graphicsElementMemento;
				
        }

    }
}
