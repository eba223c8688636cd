/*
 * Undo/redo step for a symbol's background brush. Restore finds the target by its stored index in
 * the list it is given, and descends to a named child when the target is a GGrouping and a name
 * was saved. It then clones the present brush into a new memento of the same kind and writes the
 * saved brush back. The returned memento carries the value just replaced, so applying it later
 * goes back the other way.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;

namespace BackgroundColorMementos
{
    internal class BackgroundColorMemento : GraphicsMemento
    {
        /// <summary>
        /// Position of the target in the list passed to Restore, so that slot must hold the same
        /// object each time this memento is applied.
        /// </summary>
        private int m_symbolIndex;
        private readonly object m_oldValue;
        /// <summary>
        /// Child name inside a grouping. The first constructor leaves it null, which makes Restore
        /// act on the list entry itself.
        /// </summary>
        private readonly object m_propertyName;

        #region Constructor

        public BackgroundColorMemento(int index, Graphics.Objects.Properties.GPropBrush obj)
        {
            m_symbolIndex = index;
            m_oldValue = obj;
        }

        public BackgroundColorMemento(int index, string symbolName, Graphics.Objects.Properties.GPropBrush obj)
        {
            m_symbolIndex = index;
            m_propertyName = symbolName;
            m_oldValue = obj;
        }

        #endregion

        #region Public methods

        public override Memento.IMemento<List<object>> Restore(List<object> list)
        {
            IGraphicObject ig = (IGraphicObject) list[m_symbolIndex];

            if (ig is GGrouping && !string.IsNullOrEmpty((string) m_propertyName))
            {
                ig = ((GGrouping) ig).FindChildByName((string) m_propertyName);
            }

            var brush = ((GSymbol) ig).BackgroundColor;

            Memento.IMemento<List<object>> memento;

            if (string.IsNullOrEmpty((string) m_propertyName))
            {
                // The clone is taken before SetValue runs below, so the new memento does not share
                // the brush object that the write alters.
                memento = new BackgroundColorMemento(m_symbolIndex, brush.Clone() as Graphics.Objects.Properties.GPropBrush);
            }
            else
            {
                // The child name is passed on so that the reverse step reaches the same child.
                memento = new BackgroundColorMemento(m_symbolIndex, (string) m_propertyName,
                    brush.Clone() as Graphics.Objects.Properties.GPropBrush);
            }

            // The flag is raised only for this single write and lowered straight after.
            brush.InUndoRedo = true;
            brush.SetValue(m_oldValue, "");
            brush.InUndoRedo = false;

            return memento;
        }

        #endregion
    }
}
