/*
 * Undo/redo step for a symbol's fill brush. Restore locates the target by stored index, narrowing
 * to a named child of a GGrouping when a name is present. It clones the current FillColor brush
 * into a fresh memento and then applies the saved brush with InUndoRedo raised. Returning that
 * fresh memento lets undo and redo alternate by handing the result of one restore to the next.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;

namespace FillColorMementos
{
    internal class FillColorMemento : GraphicsMemento
    {
        private int m_symbolIndex;
        /// <summary>
        /// The brush given at construction. SetValue receives it as a plain object when this
        /// memento is restored.
        /// </summary>
        private readonly object m_oldValue;
        /// <summary>
        /// Stays null under the two-argument constructor, which limits Restore to the list entry
        /// itself.
        /// </summary>
        private readonly object m_propertyName;

        #region Constructor

        public FillColorMemento(int index, Graphics.Objects.Properties.GPropBrush obj)
        {
            m_symbolIndex = index;
            m_oldValue = obj;
        }

        public FillColorMemento(int index, string symbolName, Graphics.Objects.Properties.GPropBrush obj)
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

            var brush = ((GSymbol) ig).FillColor;

            Memento.IMemento<List<object>> memento;

            if (string.IsNullOrEmpty((string) m_propertyName))
            {
                // The brush is cloned because SetValue changes this same brush object a few lines
                // later.
                memento = new FillColorMemento(m_symbolIndex, brush.Clone() as Graphics.Objects.Properties.GPropBrush);
            }
            else
            {
                // Keeping the name means the inverse step searches the same grouping child.
                memento = new FillColorMemento(m_symbolIndex, (string) m_propertyName,
                    brush.Clone() as Graphics.Objects.Properties.GPropBrush);
            }

            brush.InUndoRedo = true;
            // The second argument is an empty string, the same as in the other brush mementos.
            brush.SetValue(m_oldValue, "");
            brush.InUndoRedo = false;

            return memento;
        }

        #endregion
    }
}
