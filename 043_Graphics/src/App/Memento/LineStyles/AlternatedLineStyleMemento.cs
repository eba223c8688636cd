using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace App.Memento.LineStyles
{
    /// <summary>
    /// AlternatedLineStyleMemento - Memento class to manage the MultiTagViewer object AlternatedLine property change
    /// </summary>
    internal class AlternatedLineStyleMemento : GraphicsMemento
    {
        /// <summary>
        /// Circuit index
        /// </summary>
        private int _circuitIndex;
        /// <summary>
        /// Name of the sub element
        /// </summary>
        private object _subElementName;
        /// <summary>
        /// Original value
        /// </summary>
        private object _originalValue;

        /// <summary>
        /// AlternatedLineStyleMemento
        /// </summary>
        /// <param name="circuitIndex"></param>
        public AlternatedLineStyleMemento(int circuitIndex, GPropBrush originalValue)
        {
            // Only this constructor leaves the sub element name null, so Restore treats the record
            // as one for a top-level element.
            _circuitIndex = circuitIndex;
            _originalValue = originalValue;
        }

        /// <summary>
        /// AlternatedLineStyleMemento
        /// </summary>
        /// <param name="circuitIndex"></param>
        /// <param name="subElementName"></param>
        public AlternatedLineStyleMemento(int circuitIndex, string subElementName, GPropBrush originalValue)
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
            // The index addresses the layer collection as it stands now, so the layer order must
            // match the order when the record was made.
            IGraphicObject obj = ((IGraphicObject)layerCollection[_circuitIndex]);

            // A name is only followed inside a grouping; for any other element the name is ignored
            // and the indexed element itself is used.
            if (obj is GGrouping && !string.IsNullOrEmpty((string)_subElementName))
            {
                obj = ((GGrouping)obj).FindChildByName((string)_subElementName);
            }

            // a- Copy the current state
            GPropBrush _currentValue = ((Graphics.Objects.MultiTagViewer)obj).AlternatedLineStyle;

            IMemento<List<object>> _redoCommand;
            // c- Create redo command
            if (string.IsNullOrEmpty((string)_subElementName))
            {
                // The redo record holds a clone because the live brush is changed in place just
                // below; without the clone redo would see the restored value.
                _redoCommand = new AlternatedLineStyleMemento(_circuitIndex, _currentValue.Clone() as GPropBrush);
            }
            else
            {
                _redoCommand = new AlternatedLineStyleMemento(_circuitIndex, (string)_subElementName, _currentValue.Clone() as GPropBrush);
            }

            // e- Restore saved state
            _currentValue.InUndoRedo = true; // Prevent restore property on undo/redo
            // InUndoRedo is set around this call so that the change is not itself recorded as a
            // new undo step.
            _currentValue.SetValue(_originalValue, "");
            // The flag is cleared afterwards; if SetValue throws, it stays set.
            _currentValue.InUndoRedo = false;
            return _redoCommand;
        }
    }
}
