/*
 * Undo/redo step for a symbol's Stretch selection, stored as an int index. Restore resolves the
 * target by list index, or by child name when the entry is a GGrouping and a name was given. It
 * packages the current SelectedIndex into a new memento, assigns the saved index with InUndoRedo
 * raised, and returns the new memento so repeated restores flip between the two values.
 */
using Graphics.Mementos;
using Graphics.Objects;
using System.Collections.Generic;

namespace StretchMementos
{
    internal class StretchMemento : GraphicsMemento
    {
        private int m_symbolIndex;
        /// <summary>
        /// An int boxed as object. It must stay an int for the unboxing cast in Restore.
        /// </summary>
        private readonly object m_oldValue;
        /// <summary>
        /// The grouping child name, or null when the first constructor is used.
        /// </summary>
        private readonly object m_propertyName;

        #region Constructor

        public StretchMemento(int index, int idx)
        {
            m_symbolIndex = index;
            m_oldValue = idx;
        }

        public StretchMemento(int index, string symbolName, int idx)
        {
            m_symbolIndex = index;
            m_propertyName = symbolName;
            m_oldValue = idx;
        }

        #endregion

        #region Public methods

        public override Memento.IMemento<List<object>> Restore(List<object> list)
        {
            IGraphicObject ig = (IGraphicObject)list[m_symbolIndex];

            if (ig is GGrouping && !string.IsNullOrEmpty((string)m_propertyName))
            {
                ig = ((GGrouping)ig).FindChildByName((string)m_propertyName);
            }

            // The cast requires the resolved object to be a GSymbol, whether it is the list entry
            // or the found child.
            var combo = ((GSymbol)ig).Stretch;

            Memento.IMemento<List<object>> memento;

            if (string.IsNullOrEmpty((string)m_propertyName))
            {
                memento = new StretchMemento(m_symbolIndex, combo.SelectedIndex);
            }
            else
            {
                // The name is forwarded so the inverse memento acts on the same child.
                memento = new StretchMemento(m_symbolIndex, (string)m_propertyName,
                    combo.SelectedIndex);
            }

            combo.InUndoRedo = true;
            combo.SelectedIndex = (int)m_oldValue;
            // For example, with 0 saved and 2 selected, Stretch is set to 0 and the returned
            // memento holds 2.
            combo.InUndoRedo = false;

            return memento;
        }

        #endregion
    }
}
