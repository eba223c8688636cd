/*
 * Undo/redo step for the BlockInDashboards flag of a UserObjectDocProperty held at a fixed index
 * in the shared list. Restore reads the present flag into a new memento of this kind, writes the
 * saved flag, and returns the new memento so the next call goes the opposite way.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects.Properties;

namespace BlockInDashboardsMementos
{
    internal class BlockInDashboardsMemento : GraphicsMemento
    {
        private int m_symbolIndex;
        /// <summary>
        /// Flag value to write back. The constructor parameter named idx carries this value.
        /// </summary>
        private readonly bool m_oldValue;

        public BlockInDashboardsMemento(int index, bool idx)
        {
            m_symbolIndex = index;
            m_oldValue = idx;
        }


        #region Public methods

        public override Memento.IMemento<List<object>> Restore(List<object> list)
        {
            var prop = (UserObjectDocProperty)list[m_symbolIndex];

            //We get the old value
            var oldValue = prop.BlockInDashboards.Value;

            //We create a new command for future undo/redo
            Memento.IMemento<List<object>> memento = new BlockInDashboardsMemento(m_symbolIndex, oldValue);

            //we do the undo/redo command
            prop.InUndoRedo = true;
            // The memento above was built before this write, so it keeps the value being
            // overwritten.
            prop.BlockInDashboards.Value = m_oldValue;
            prop.InUndoRedo = false;

            return memento;
        }

        #endregion
    }
}
