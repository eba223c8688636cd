using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System;
using System.Collections.Generic;

namespace App.Memento.Indexes
{
    /// <summary>
    /// SelectedIndexMemento - Memento class to manage the MultiTagViewer Index change
    /// </summary>
    internal class SelectedIndexMemento : GraphicsMemento
    {
        /// <summary>
        /// Circuit index
        /// </summary>
        private int _circuitIndex;
        /// <summary>
        /// Old value
        /// </summary>
        private object _oldValue;
        /// <summary>
        /// Old grid value
        /// </summary>
        private object _oldGridValue;
        /// <summary>
        /// Sub element name
        /// </summary>
        private object _subElementName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="circuitIndex"></param>
        /// <param name="obj"></param>
        /// <param name="grid"></param>
        public SelectedIndexMemento(int circuitIndex, string obj, string grid)
        {
            // Both the selected index and the selected grid index are stored as expression
            // strings, and they are always restored together.
            _circuitIndex = circuitIndex;
            _oldValue = obj;
            _oldGridValue = grid;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="circuitIndex"></param>
        /// <param name="subElementName"></param>
        /// <param name="obj"></param>
        public SelectedIndexMemento(int circuitIndex, string subElementName, string obj, string grid)
        {
            _circuitIndex = circuitIndex;
            _subElementName = subElementName;
            _oldValue = obj;
            _oldGridValue = grid;
        }

        /// <summary>
        /// Restore
        /// </summary>
        /// <param name="layerCollection"></param>
        public override IMemento<List<object>> Restore(List<object> layerCollection)
        {
            // The element is looked up by position on each restore, so it must not be moved
            // between the edit and the undo.
            IGraphicObject obj = ((IGraphicObject)layerCollection[_circuitIndex]);

            if (obj is GGrouping && !string.IsNullOrEmpty((string)_subElementName))
            {
                obj = ((GGrouping)obj).FindChildByName((string)_subElementName);
            }

            // a- Copy the current state
            string currentIndex = ((Graphics.Objects.MultiTagViewer)obj).SelectedIndex.Expression;
            // Both expressions are read before either is written, so the redo record captures the
            // pair as it was.
            string currentGridIndex = ((Graphics.Objects.MultiTagViewer)obj).SelectedGridIndex.Expression;

            // c- Create redo command
            IMemento<List<object>> cmd;
            if (string.IsNullOrEmpty((string)_subElementName))
            {
                // Plain strings are stored, so no clone is needed for redo.
                cmd = new SelectedIndexMemento(_circuitIndex, currentIndex, currentGridIndex);
            }
            else
            {
                // The sub element name is carried into the redo record so that redo reaches the
                // same child of the grouping.
                cmd = new SelectedIndexMemento(_circuitIndex, (string)_subElementName, currentIndex, currentGridIndex);
            }

            // e- Restore saved state
            ((Graphics.Objects.MultiTagViewer)obj).SelectedIndex.InUndoRedo = true; // Prevent restore property on undo/redo
            ((Graphics.Objects.MultiTagViewer)obj).SelectedGridIndex.InUndoRedo = true; // Prevent restore property on undo/redo
            ((Graphics.Objects.MultiTagViewer)obj).SelectedIndex.Expression = (string)_oldValue;
            ((Graphics.Objects.MultiTagViewer)obj).SelectedGridIndex.Expression = (string)_oldGridValue;
            ((Graphics.Objects.MultiTagViewer)obj).SelectedIndex.InUndoRedo = false;
            ((Graphics.Objects.MultiTagViewer)obj).SelectedGridIndex.InUndoRedo = false;
            // Both InUndoRedo flags stay raised until both expressions are set, so neither write
            // is recorded as a separate undo step.
            return cmd;
        }
    }
}
