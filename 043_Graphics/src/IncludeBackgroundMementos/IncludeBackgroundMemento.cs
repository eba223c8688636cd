/*
 * Undo/redo step for the IncludeBackground flag of a UserObjectDocProperty at a stored list index.
 * Restore reads the present value into a new memento of this kind, writes the saved value between
 * InUndoRedo set and cleared, and returns that memento for the next swap.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects.Properties;

namespace IncludeBackgroundMementos
{
    internal class IncludeBackgroundMemento : GraphicsMemento
    {
        private int m_symbolIndex;
        /// <summary>
        /// The flag to write back, supplied through the constructor's idx parameter.
        /// </summary>
        private readonly bool m_oldValue;

        public IncludeBackgroundMemento(int index, bool idx)
        {
            m_symbolIndex = index;
            m_oldValue = idx;
        }


        #region Public methods

        public override Memento.IMemento<List<object>> Restore(List<object> list)
        {
            var prop = (UserObjectDocProperty)list[m_symbolIndex];

            //We get the old value
            var oldValue = prop.IncludeBackground.Value;

            //We create a new command for future undo/redo
            Memento.IMemento<List<object>> memento = new IncludeBackgroundMemento(m_symbolIndex, oldValue);

            //we do the undo/redo command
            prop.InUndoRedo = true;
            // The write happens only after the current value is captured, so the swap can be
            // reversed by the returned memento.
            prop.IncludeBackground.Value = m_oldValue;
            prop.InUndoRedo = false;

            return memento;
        }

        #endregion
    }
}
