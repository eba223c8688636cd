using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System;
using System.Collections.Generic;

namespace App.Memento.GridLines
{
    /// <summary>
    /// ShowGridLinesMemento - Memento class to manage the MultiTagViewer object ShowGridLines property change
    /// </summary>
    internal class ShowGridLinesMemento : GraphicsMemento
    {
        /// <summary>
        /// Circuit Index
        /// </summary>
        private int _circuitIndex;
        /// <summary>
        /// Old value
        /// </summary>
        private bool _oldValue;
        /// <summary>
        /// Sub element name
        /// </summary>
        private object _subElementName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_circuitIndex"></param>
        /// <param name="oldValue"></param>
        public ShowGridLinesMemento(int _circuitIndex, bool oldValue)
        {
            // The parameter shares the field's name, so this. is needed; without it the parameter
            // would be assigned to itself.
            this._circuitIndex = _circuitIndex;
            _oldValue = oldValue;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_circuitIndex"></param>
        /// <param name="subElementName"></param>
        /// <param name="oldValue"></param>
        public ShowGridLinesMemento(int _circuitIndex, string subElementName, bool oldValue)
        {
            // Same shadowing as the other constructor; the field is reached only through this.
            this._circuitIndex = _circuitIndex;
            _subElementName = subElementName;
            _oldValue = oldValue;
        }

        /// <summary>
        /// Restore
        /// </summary>
        /// <param name="layerCollection"></param>
        public override IMemento<List<object>> Restore(List<object> layerCollection)
        {
            // The element is found again by its layer index, so it must still sit at that
            // position.
            IGraphicObject obj = ((IGraphicObject)layerCollection[_circuitIndex]);

            if (obj is GGrouping && !string.IsNullOrEmpty((string)_subElementName))
            {
                obj = ((GGrouping)obj).FindChildByName((string)_subElementName);
            }

            // a- Copy the current state
            bool currentState = ((Graphics.Objects.MultiTagViewer)obj).ShowGridLines.Value;

            IMemento<List<object>> _redoCommand;
            // c- Create redo command
            if (string.IsNullOrEmpty((string)_subElementName))
            {
                // A bool is copied by value, so no clone is needed for redo.
                _redoCommand = new ShowGridLinesMemento(_circuitIndex, currentState);
            }
            else
            {
                _redoCommand = new ShowGridLinesMemento(_circuitIndex, (string)_subElementName, currentState);
            }

            // e- Restore saved state
            ((Graphics.Objects.MultiTagViewer)obj).ShowGridLines.InUndoRedo = true; // Prevent restore property on undo/redo
            ((Graphics.Objects.MultiTagViewer)obj).ShowGridLines.Value = _oldValue;
            ((Graphics.Objects.MultiTagViewer)obj).ShowGridLines.InUndoRedo = false;
            // InUndoRedo surrounds the assignment so the restore does not create a new undo step.
            return _redoCommand;
        }
    }
}
