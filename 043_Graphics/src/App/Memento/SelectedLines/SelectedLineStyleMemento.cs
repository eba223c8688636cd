/*
 * Undo/redo step for a MultiTagViewer's SelectedLineStyle brush, addressed by layer index and
 * optionally by a child name within a grouping. Restore clones the current brush into a new
 * memento, writes the stored brush into the live GPropBrush with InUndoRedo raised, and returns
 * the new memento as the reverse step.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace App.Memento.SelectedLines
{
    /// <summary>
    /// SelectedLineStyleMemento
    /// </summary>
    internal class SelectedLineStyleMemento : GraphicsMemento
    {
        /// <summary>
        /// Position of the target object in the list passed to Restore.
        /// </summary>
        private int _circuitIndex;
        /// <summary>
        /// Stays null with the two-argument constructor, so Restore then uses the layer item
        /// directly.
        /// </summary>
        private object _subElementName;
        /// <summary>
        /// Brush put back by Restore; it is passed to SetValue unchanged.
        /// </summary>
        private object _originalValue;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="circuitIndex"></param>
        /// <param name="originalValue"></param>
        public SelectedLineStyleMemento(int circuitIndex, GPropBrush originalValue)
        {
            _circuitIndex = circuitIndex;
            _originalValue = originalValue;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="circuitIndex"></param>
        /// <param name="subElementName"></param>
        /// <param name="originalValue"></param>
        public SelectedLineStyleMemento(int circuitIndex, string subElementName, GPropBrush originalValue)
        {
            _circuitIndex = circuitIndex;
            _subElementName = subElementName;
            _originalValue = originalValue;
        }

        /// <summary>
        /// Restore
        /// </summary>
        /// <param name="layerCollection"></param>
        public override IMemento<List<object>> Restore(List<object> layerCollection)
        {
            // Throws if the index is outside the list or the item is not an IGraphicObject.
            IGraphicObject obj = ((IGraphicObject)layerCollection[_circuitIndex]);

            // A child is looked up only for a grouping with a non-empty name.
            if (obj is GGrouping && !string.IsNullOrEmpty((string)_subElementName))
            {
                obj = ((GGrouping)obj).FindChildByName((string)_subElementName);
            }

            // a- Copy the current state
            GPropBrush _currentValue = ((Graphics.Objects.MultiTagViewer)obj).SelectedLineStyle;

            // c- Create redo command
            IMemento<List<object>> _redoCommand;
            // The redo memento carries the sub-element name only if this one does, so both target
            // the same object.
            if (string.IsNullOrEmpty((string)_subElementName))
            {
                _redoCommand = new SelectedLineStyleMemento(_circuitIndex, _currentValue.Clone() as GPropBrush);
            }
            else
            {
                _redoCommand = new SelectedLineStyleMemento(_circuitIndex, (string)_subElementName, _currentValue.Clone() as GPropBrush);
            }


            // e- Restore saved state
            _currentValue.InUndoRedo = true; // Prevent restore property on undo/redo
            // SetValue is called on the existing brush object rather than assigning a new brush to
            // SelectedLineStyle. That is why the redo snapshot above holds a Clone and not
            // _currentValue itself.
            _currentValue.SetValue(_originalValue, "");
            // Reset straight after the single write, so the flag covers only this restore.
            _currentValue.InUndoRedo = false;
            // The returned memento holds the brush as it was before this call.
            return _redoCommand;
        }
    }
}
