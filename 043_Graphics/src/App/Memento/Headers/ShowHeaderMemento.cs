using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System.Collections.Generic;

namespace App.Memento.Headers
{
    /// <summary>
    /// ShowHeaderMemento - Memento calss to manage the MultiTagViewer ShowHeader property change
    /// </summary>
    internal class ShowHeaderMemento : GraphicsMemento
    {
        /// <summary>
        /// Circuit index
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
        public ShowHeaderMemento(int _circuitIndex, bool oldValue)
        {
            // The parameter shadows the field, and this. keeps the assignment aimed at the field.
            this._circuitIndex = _circuitIndex;
            _oldValue = oldValue;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_circuitIndex"></param>
        /// <param name="subElementName"></param>
        /// <param name="oldValue"></param>
        public ShowHeaderMemento(int _circuitIndex, string subElementName, bool oldValue)
        {
            // The sub element name is needed only when the indexed element is a grouping.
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
            // The layer index is resolved against the current collection, so the layer order must
            // be unchanged since the record was made.
            IGraphicObject obj = ((IGraphicObject)layerCollection[_circuitIndex]);

            if (obj is GGrouping && !string.IsNullOrEmpty((string)_subElementName))
            {
                obj = ((GGrouping)obj).FindChildByName((string)_subElementName);
            }

            // a- Copy the current state
            bool currentState = ((Graphics.Objects.MultiTagViewer)obj).ShowHeader.Value;

            IMemento<List<object>> _redoCommand;
            // c- Create redo command
            if (string.IsNullOrEmpty((string)_subElementName))
            {
                // A plain bool is copied by value into the redo record.
                _redoCommand = new ShowHeaderMemento(_circuitIndex, currentState);
            }
            else
            {
                _redoCommand = new ShowHeaderMemento(_circuitIndex, (string)_subElementName, currentState);
            }

            // e- Restore saved state
            ((Graphics.Objects.MultiTagViewer)obj).ShowHeader.InUndoRedo = true; // Prevent restore property on undo/redo
            ((Graphics.Objects.MultiTagViewer)obj).ShowHeader.Value = _oldValue;
            ((Graphics.Objects.MultiTagViewer)obj).ShowHeader.InUndoRedo = false;
            // The flag is raised only for the assignment, so undo and redo do not record
            // themselves.
            return _redoCommand;
        }
    }
}
