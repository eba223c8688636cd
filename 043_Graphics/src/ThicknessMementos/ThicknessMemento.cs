/*
 * Undoes or redoes a change to a GSlider's Thickness, stored as a double rather than an expression
 * or a brush. Restore resolves the slider by list index, or as a named child of a GGrouping, and
 * saves the current thickness number in a new memento. It then sets the stored number. The
 * returned memento swaps the two values back, so undo and redo alternate between them.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;


namespace ThicknessMementos
{
    /// <summary>
    /// Thickness Property Memento
    /// </summary>
    internal class ThicknessMemento : GraphicsMemento
    {
        readonly int _pos;
        /// <summary>
        /// A plain double, so the saved value cannot change after the memento is created.
        /// </summary>
        readonly double _thickValue;
        readonly string _propName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="val"></param>
        public ThicknessMemento(
            int pos, double val)
        {
            _pos = pos;
            _thickValue = val;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="val"></param>
        public ThicknessMemento(
            int pos, string propName, double val)
        {
            _pos = pos;
            _thickValue = val;
            _propName = propName;
        }

        /// <summary>
        /// Restore the object state from the undo stack
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public override Memento.IMemento<List<object>> Restore(
            List<object> state)
        {
            // Undo
            IGraphicObject o = (IGraphicObject)state[_pos];
            if (o is GGrouping && string.IsNullOrEmpty(_propName) == false)
            {
                IGraphicObject ct = ((GGrouping)o).FindChildByName(
                    _propName);
                o = ct;
            }
            GSlider c = (GSlider)o;
            // Example: thickness is 2.0 and this memento holds 1.5. The returned memento holds 2.0
            // and the slider becomes 1.5.
            var oldThickness = c.Thickness.Thickness;

            // Create undo object
            Memento.IMemento<List<object>> memento;
            if (string.IsNullOrEmpty(_propName))
            {
                memento = new ThicknessMemento(
                    _pos, oldThickness);
            }
            else
            {
                memento = new ThicknessMemento(
                    _pos, _propName, oldThickness);
            }

            // Redo
            c.Thickness.InUndoRedo = true;
            c.Thickness.Thickness = _thickValue;
            c.Thickness.InUndoRedo = false;

            // Return
            return memento;
        }
    }
}
