/*
 * Undoes or redoes a change to a data grid's configuration by copying a saved configuration's
 * settings onto the grid's live Config object field by field, rather than replacing that object.
 * Restore first snapshots the current configuration as a clone into the opposite memento. With
 * InUndoRedo set and change notifications switched off, it then copies the type, source, query,
 * filter, colour, CSV and grid-line settings and replaces the column collection. Finally it turns
 * notifications back on and clears InUndoRedo, and the returned memento puts the snapshot back the
 * same way when restored.
 */
using Editors.PropertyObjects;

using Graphics.Objects;
using Graphics.Objects.Properties;

using Memento;

using System.Collections.ObjectModel;

namespace DataGridMementos
{
    internal class DataGridConfigMemento : Graphics.Mementos.GraphicsMemento
    {
        /// <summary>
        /// Held as object but read back through casts to PropDataGridConfig, so whatever a
        /// constructor stores must convert to that type or Restore throws.
        /// </summary>
        private object config;
        private int objectIndex;
        private object childName;

        public DataGridConfigMemento(int objectIndex, GPropDataGridConfig config)
        {
            this.objectIndex = objectIndex;
            this.config = config;
        }

        public DataGridConfigMemento(int objectIndex, string childName, GPropDataGridConfig config)
        {
            this.objectIndex = objectIndex;
            this.childName = childName;
            this.config = config;
        }

        /// <summary>
        /// objectIndex indexes the objects list, and an index outside it makes List&lt;T&gt; throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> objects)
        {
            var graphicObject = (IGraphicObject)objects[objectIndex];
            if (graphicObject is GGrouping && !string.IsNullOrEmpty((string)childName))
            {
                graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
            }

            // Requires the target, after any child lookup, to be a GDataGrid, or the cast throws
            // InvalidCastException.
            GPropDataGridConfig currentConfig = ((GDataGrid)graphicObject).Config;
            Memento.IMemento<System.Collections.Generic.List<object>> undoMemento;

            if (string.IsNullOrEmpty((string)childName))
            {
                // The snapshot is a clone so that it stays a separate object from the live Config,
                // whose fields the assignments below overwrite one by one.
                undoMemento = new DataGridConfigMemento(objectIndex, currentConfig.Clone() as GPropDataGridConfig);
            }
            else
            {
                undoMemento = new DataGridConfigMemento(objectIndex, (string)childName, currentConfig.Clone() as GPropDataGridConfig);
            }

            ((GDataGrid)graphicObject).Config.InUndoRedo = true;
            ((GDataGrid)graphicObject).Config.SetNotificationChanges(false);

            ((GDataGrid)graphicObject).Config.Type = ((PropDataGridConfig)config).Type;
            ((GDataGrid)graphicObject).Config.ConnectionItem = ((PropDataGridConfig)config).ConnectionItem;
            ((GDataGrid)graphicObject).Config.Table = ((PropDataGridConfig)config).Table;
            ((GDataGrid)graphicObject).Config.Filter = ((PropDataGridConfig)config).Filter;
            ((GDataGrid)graphicObject).Config.Query = ((PropDataGridConfig)config).Query;
            ((GDataGrid)graphicObject).Config.HistoryOffset = ((PropDataGridConfig)config).HistoryOffset;
            ((GDataGrid)graphicObject).Config.FilterDates = ((PropDataGridConfig)config).FilterDates;
            ((GDataGrid)graphicObject).Config.IsFreeQuery = ((PropDataGridConfig)config).IsFreeQuery;
            ((GDataGrid)graphicObject).Config.HeaderBackground = ((PropDataGridConfig)config).HeaderBackground;
            ((GDataGrid)graphicObject).Config.HeaderForeground = ((PropDataGridConfig)config).HeaderForeground;
            ((GDataGrid)graphicObject).Config.CellBackground = ((PropDataGridConfig)config).CellBackground;
            ((GDataGrid)graphicObject).Config.CellForeground = ((PropDataGridConfig)config).CellForeground;
            ((GDataGrid)graphicObject).Config.CellForeground = ((PropDataGridConfig)config).CellForeground;
            ((GDataGrid)graphicObject).Config.CsvConfig.Path = ((PropDataGridConfig)config).CsvConfig.Path;
            ((GDataGrid)graphicObject).Config.CsvConfig.Separator = ((PropDataGridConfig)config).CsvConfig.Separator;
            ((GDataGrid)graphicObject).Config.CsvConfig.IsReadOnly = ((PropDataGridConfig)config).CsvConfig.IsReadOnly;
            ((GDataGrid)graphicObject).Config.CsvConfig.AutomaticReload = ((PropDataGridConfig)config).CsvConfig.AutomaticReload;
            ((GDataGrid)graphicObject).Config.CsvConfig.RelativePath = ((PropDataGridConfig)config).CsvConfig.RelativePath;
            ((GDataGrid)graphicObject).Config.TagError = ((PropDataGridConfig)config).TagError;
            ((GDataGrid)graphicObject).Config.GridLinesVisibility = ((PropDataGridConfig)config).GridLinesVisibility;

            ((GDataGrid)graphicObject).Config.Columns.SetCollection(((PropDataGridConfig)config).Columns);

            ((GDataGrid)graphicObject).Config.SetNotificationChanges(true);
            ((GDataGrid)graphicObject).Config.InUndoRedo = false;

            // The returned memento carries the configuration as it was before this call, so
            // restoring it reverses the copy just made.
            return undoMemento;
        }
    }
}
