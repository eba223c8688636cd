/*
 * Undo/redo step for a MultiTagViewer's configuration. It records the data source, start index,
 * count, use-count flag, column fields and selected tab of the object at a layer index, or of a
 * named child inside a grouping there. Restore finds that object and captures its current
 * configuration into a new ConfigMemento. It then writes the saved values back with InUndoRedo
 * raised and returns the new memento as the reverse step, so each call swaps saved and live state.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System;
using System.Collections.Generic;
using WPFHelpers;
using WPFHelpers.Collections;

namespace App.Memento.Config
{
    /// <summary>
    /// ConfigMemento
    /// </summary>
    internal class ConfigMemento : GraphicsMemento
    {
        /// <summary>
        /// Circuit index
        /// </summary>
        private int _circuitIndex;
        /// <summary>
        /// Data Source
        /// </summary>
        private object _dataSource;
        /// <summary>
        /// StartIndex
        /// </summary>
        private int _startIndex;
        /// <summary>
        /// Count
        /// </summary>
        private int _count;
        /// <summary>
        /// Use count
        /// </summary>
        private bool _useCount;
        /// <summary>
        /// Col fields
        /// </summary>
        private PHIObservableCollectionWpf<MultiTagViewerItem> _colsFields;
        /// <summary>
        /// Selected tab
        /// </summary>
        private int _selectedTab = 0;
        /// <summary>
        /// Name of the sub element
        /// </summary>
        private object _subElementName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="circuitIndex"></param>
        /// <param name="dataSource"></param>
        /// <param name="startIndex"></param>
        /// <param name="count"></param>
        /// <param name="useCount"></param>
        public ConfigMemento(int circuitIndex, string dataSource, int startIndex, int count, bool useCount,
            PHIObservableCollectionWpf<MultiTagViewerItem> colsFields, int selectedTab)
        {
            // Stores the snapshot as passed, with no copying here; Restore's redo path hands in a
            // Clone of the live columns rather than the live collection.
            _circuitIndex = circuitIndex;
            _dataSource = dataSource;
            _startIndex = startIndex;
            _useCount = useCount;
            _count = count;
            _colsFields = colsFields;
            _selectedTab = selectedTab;

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="circuitIndex"></param>
        /// <param name="subElementName"></param>
        /// <param name="dataSource"></param>
        /// <param name="startIndex"></param>
        /// <param name="count"></param>
        /// <param name="useCount"></param>
        public ConfigMemento(int circuitIndex, string subElementName, string dataSource, int startIndex, int count, bool useCount,
            PHIObservableCollectionWpf<MultiTagViewerItem> colsFields, int selectedTab)
        {
            // Same as the first constructor plus a sub-element name. The first constructor leaves
            // _subElementName null, which makes Restore use the layer item itself.
            _circuitIndex = circuitIndex;
            _dataSource = dataSource;
            _startIndex = startIndex;
            _useCount = useCount;
            _count = count;
            _colsFields = colsFields;
            _selectedTab = selectedTab;
            _subElementName = subElementName;
        }

        /// <summary>
        /// Restore
        /// </summary>
        /// <param name="layerCollection"></param>
        public override IMemento<List<object>> Restore(List<object> layerCollection)
        {
            // The List indexer throws ArgumentOutOfRangeException if _circuitIndex is outside the
            // list, and the cast throws if the item is not an IGraphicObject.
            IGraphicObject obj = ((IGraphicObject)layerCollection[_circuitIndex]);

            // Descends only when both hold. For example, name "A" on a grouping selects its child
            // named "A", while a null or empty name leaves obj as the layer item.
            if (obj is GGrouping && !string.IsNullOrEmpty((string)_subElementName))
            {
                // Whatever this returns is used as a MultiTagViewer for every read and write
                // below.
                obj = ((GGrouping)obj).FindChildByName((string)_subElementName);
            }

            // a- Copy the current state
            GMultiTagViewer currentValue = ((Graphics.Objects.MultiTagViewer)obj).Config;

            // c- Create redo command
            IMemento<List<object>> _redoCommand;
            // The redo memento keeps this one's shape: without a sub-element name it also targets
            // the layer item directly.
            if (string.IsNullOrEmpty((string)_subElementName))
            {
                // Built before any write below, so the redo holds the values about to be replaced.
                _redoCommand = new ConfigMemento(_circuitIndex, currentValue.DataSource, currentValue.StartIndex, currentValue.Count, currentValue.UseCount, (PHIObservableCollectionWpf<MultiTagViewerItem>)currentValue.ColumnsFields.Clone(), currentValue.SelectedTab);
            }
            else
            {
                _redoCommand = new ConfigMemento(_circuitIndex, (string)_subElementName, currentValue.DataSource, currentValue.StartIndex, currentValue.Count, currentValue.UseCount, (PHIObservableCollectionWpf<MultiTagViewerItem>)currentValue.ColumnsFields.Clone(), currentValue.SelectedTab);
            }

            // e- Restore saved state
            ((Graphics.Objects.MultiTagViewer)obj).Config.InUndoRedo = true; // Prevent restore property on undo/redo
            ((Graphics.Objects.MultiTagViewer)obj).Config.DataSource = (string)_dataSource;
            ((Graphics.Objects.MultiTagViewer)obj).Config.StartIndex = _startIndex;
            ((Graphics.Objects.MultiTagViewer)obj).Config.UseCount = _useCount;
            ((Graphics.Objects.MultiTagViewer)obj).Config.Count = _count;
            ((Graphics.Objects.MultiTagViewer)obj).Config.SelectedTab = _selectedTab;
            ((Graphics.Objects.MultiTagViewer)obj).Config.SetColumnsFields(_colsFields);
            ((Graphics.Objects.MultiTagViewer)obj).Config.InUndoRedo = false;
            // Returning the pre-restore snapshot lets the next Restore call put these values back,
            // so undo and redo alternate through this same method.
            return _redoCommand;
        }
    }
}
