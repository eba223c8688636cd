/*
 * Undoes or redoes a change to a line's endpoints. Restore finds the target line by its index in
 * the list, or by child name inside a grouping. It keeps a clone of the current position in a new
 * memento, copies the four stored coordinates into the line's existing position object, and
 * returns that memento as the inverse step.
 */
using System.Collections.Generic;

using global::Memento;

using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;



namespace App.Undo.LinePosition
{
internal sealed class LinePositionMemento : GraphicsMemento
    {
        private object _value;
        private int _objIndex;
        private object _memberName;
        
        public LinePositionMemento(int objIndex, GLinePosition value) {
            _objIndex = objIndex;
            _value = value;
        }
        
        /// <summary>
        /// The member name is kept so that the returned inverse memento points at the same child of
        /// the grouping.
        /// </summary>
        public LinePositionMemento(int objIndex, string memberName, GLinePosition value) {
            _objIndex = objIndex;      
            _value = value;
            _memberName = memberName;
        }
        
        public override global::Memento.IMemento<List<object>> Restore(List<object> objects) {
            var graphicObject = (IGraphicObject)objects[_objIndex];
            if (graphicObject is GGrouping && !string.IsNullOrEmpty((string)_memberName))
                graphicObject = ((GGrouping)graphicObject).FindChildByName((string)_memberName);
            GLinePosition linePosition = ((GLine)graphicObject).LinePosition;
            IMemento<List<object>> memento;
            // Coordinates are copied field by field into the existing position object, so the line
            // keeps the same instance. The InUndoRedo flags on both the line and its position are
            // set for the copy and cleared before returning.
            if (string.IsNullOrEmpty((string)_memberName))
                memento = new LinePositionMemento(_objIndex, linePosition.Clone() as GLinePosition);
            else
                memento = new LinePositionMemento(_objIndex, (string)_memberName, linePosition.Clone() as GLinePosition);
            {
                ((GLine)graphicObject).InUndoRedo = true;
                ((GLine)graphicObject).LinePosition.InUndoRedo = true;
                ((GLine)graphicObject).LinePosition._LineX1 = ((GLinePosition)_value)._LineX1;
                ((GLine)graphicObject).LinePosition._LineX2 = ((GLinePosition)_value)._LineX2;
                ((GLine)graphicObject).LinePosition._LineY1 = ((GLinePosition)_value)._LineY1;
                ((GLine)graphicObject).LinePosition._LineY2 = ((GLinePosition)_value)._LineY2;
                ((GLine)graphicObject).InUndoRedo = false;
                ((GLine)graphicObject).LinePosition.InUndoRedo = false;
                return memento;
            }
        }
    }
}
