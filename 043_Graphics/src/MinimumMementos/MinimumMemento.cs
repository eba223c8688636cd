/*
 * Exchanges the Minimum expression of a GSlider, taken from a shared list of graphic objects, with
 * a stored string. Restore picks the slider by index, or the named child when the entry is a
 * GGrouping and a name was given. It records the present Expression in a fresh memento, and only
 * then writes the stored value. The returned memento is the inverse step for the undo stack.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;


namespace MinimumMementos
{
    /// <summary>
    /// Minimum Property Memento.
    /// </summary>
    internal class MinimumMemento : GraphicsMemento
    {
        readonly int _pos;
        readonly dynamic _propValue;
        /// <summary>
        /// Holds the string from the constructor; being dynamic, its assignment to Expression is
        /// resolved at run time.
        /// </summary>
        readonly string _propName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="propValue"></param>
        public MinimumMemento(
            int pos, string propValue)
        {
            _pos = pos;
            _propValue = propValue;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="propValue"></param>
        public MinimumMemento(
            int pos, string propName, string propValue)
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
            if (o is GGrouping && string.IsNullOrEmpty(_propName) == false)
            {
                IGraphicObject ct = ((GGrouping)o).FindChildByName(
                    _propName);
                o = ct;
            }
            GSlider c = (GSlider)o;
            var prop = c.Minimum;

            // Create undo object
            Memento.IMemento<List<object>> memento;
            // Naming follows the original: a memento built without a name yields an inverse
            // without one, so the lookup path stays the same in both directions.
            if (string.IsNullOrEmpty(_propName))
            {
                memento = new MinimumMemento(
                    _pos, prop.Expression);
            }
            else
            {
                memento = new MinimumMemento(
                   _pos, _propName, prop.Expression);
            }

            // Redo
            prop.InUndoRedo = true;
            // Flagged writes go through InUndoRedo, which is true only around this assignment.
            prop.Expression = _propValue;
            prop.InUndoRedo = false;

            // Return
            return memento;
        }
    }
}
