/*
 * Undo/redo record for a line's style, kept as the selected index of its style choice. Restore
 * resolves the line, reads the index now selected, builds the reverse memento from it and sets the
 * stored index with InUndoRedo raised.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Memento;
using Objects = Graphics.Objects;

namespace LineStyleHistory
{
    internal class LineStyleMemento : GraphicsMemento
    {
        /**
         * graphicObject - its position inside Objects collection
         */
        private readonly int _graphicObject;
        /// <summary>
        /// An index, not a style value; it is assigned to SelectedIndex as is, with no range check
        /// here.
        /// </summary>
        private readonly int _lineStyle;
        private readonly object _select;

        public LineStyleMemento(int graphicObject, int lineStyle)
        {
            _graphicObject = graphicObject;
            _lineStyle = lineStyle;
        }

        public LineStyleMemento(int graphicObject, string property, int lineStyle)
        {
            _graphicObject = graphicObject;
            _select = property;
            _lineStyle = lineStyle;
        }

        public override IMemento<List<object>> Restore(List<object> graphicObjects)
        {
            var obj = (Objects.IGraphicObject)graphicObjects[_graphicObject];
            if ((obj is Objects.GGrouping) && (!string.IsNullOrEmpty((string)_select)))
                obj = ((Objects.GGrouping)obj).FindChildByName((string)_select);

            // The index is read before any write so the reverse memento records the style that is
            // about to be replaced.
            var actualStyle = ((Objects.GLine)obj).LineStyle.SelectedIndex;
            ((Objects.GLine)obj).LineStyle.InUndoRedo = true;
            IMemento<List<object>> memento;
            if (string.IsNullOrEmpty((string)_select))
                memento = new LineStyleMemento(_graphicObject, actualStyle);
            else
                memento = new LineStyleMemento(_graphicObject, (string)_select, actualStyle);
            ((Objects.GLine)obj).LineStyle.InUndoRedo = true;
            ((Objects.GLine)obj).LineStyle.SelectedIndex = _lineStyle;
            ((Objects.GLine)obj).LineStyle.InUndoRedo = false;
            // Example: stored 0 while the line shows 2; the line gets 0 and the returned memento
            // holds 2.
            return memento;
        }
    }
}
