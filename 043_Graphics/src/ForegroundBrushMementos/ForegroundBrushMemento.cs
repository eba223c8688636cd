/*
 * Reverses a change to the Foreground brush of a GSlider found in a shared object list. Restore
 * locates the slider, by index alone or by index plus a child name inside a GGrouping. It captures
 * the current brush through Clone into a new memento, and then applies the stored brush. The
 * returned memento restores the value that was just replaced, so each undo yields the matching
 * redo.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;


namespace ForegroundBrushMementos
{
    /// <summary>
    /// Foreground Property Memento
    /// </summary>
    internal class ForegroundBrushMemento : GraphicsMemento
    {
        readonly int _pos;
        readonly object _propValue;
        /// <summary>
        /// Null for a slider stored directly in the list. When it is set and the entry is a
        /// GGrouping, the child with this name is used.
        /// </summary>
        readonly string _propName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="propValue"></param>
        public ForegroundBrushMemento(
            int pos, GPropBrush propValue)
        {
            _pos = pos;
            _propValue = propValue;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="propValue"></param>
        public ForegroundBrushMemento(
            int pos, string propName, GPropBrush propValue)
        {
            _pos = pos;
            _propValue = propValue;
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
            // A non-empty name on an entry that is not a GGrouping is ignored, and the entry
            // itself is cast to GSlider.
            if (o is GGrouping && string.IsNullOrEmpty(_propName) == false)
            {
                IGraphicObject ct = ((GGrouping)o).FindChildByName(
                    _propName);
                o = ct;
            }
            GSlider c = (GSlider)o;
            var prop = c.Foreground;

            // Create undo object
            Memento.IMemento<List<object>> memento;
            if (string.IsNullOrEmpty(_propName))
            {
                // Clone's result is converted with as, which gives null if it is not a GPropBrush.
                memento = new ForegroundBrushMemento(
                    _pos, prop.Clone() as GPropBrush);
            }
            else
            {
                memento = new ForegroundBrushMemento(
                   _pos, _propName, prop.Clone() as GPropBrush);
            }

            // Redo
            prop.InUndoRedo = true;
            prop.SetValue(_propValue, "");
            prop.InUndoRedo = false;

            // Return
            return memento;
        }
    }
}
