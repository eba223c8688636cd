/*
 * Undo/redo step for the CanResize flag of the UserObjectDocProperty at a stored list index.
 * Restore swaps the saved flag in and hands back a memento holding the flag it replaced.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects.Properties;

namespace CanResizeMementos
{
    internal class CanResizeMemento : GraphicsMemento
    {
        private int m_symbolIndex;
        /// <summary>
        /// Bool to restore. The constructor's idx argument is this value, not a position.
        /// </summary>
        private readonly bool m_oldValue;

        public CanResizeMemento(int index, bool idx)
        {
            m_symbolIndex = index;
            m_oldValue = idx;
        }


        #region Public methods

        public override Memento.IMemento<List<object>> Restore(List<object> list)
        {
            var prop = (UserObjectDocProperty)list[m_symbolIndex];

            //We get the old value
            var oldValue = prop.CanResize.Value;

            //We create a new command for future undo/redo
            Memento.IMemento<List<object>> memento = new CanResizeMemento(m_symbolIndex, oldValue);

            //we do the undo/redo command
            prop.InUndoRedo = true;
            // Writing after the memento is built matters: doing it first would capture the new
            // value and make the returned step do nothing.
            prop.CanResize.Value = m_oldValue;
            prop.InUndoRedo = false;

            return memento;
        }

        #endregion
    }
}
