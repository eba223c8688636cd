/*
 * Undoes or redoes a change to an ellipse's line style, which is held as a selected index. Restore
 * finds the ellipse by its index in the list, or by child name inside a grouping. It records the
 * current index in a new memento of the same kind, sets the stored index while the style's
 * InUndoRedo flag is on, and returns the new memento.
 */
using System.Collections.Generic;

using global::Memento;

using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;


namespace App.Undo.LineStyle
{
    internal sealed class LineStyleMemento : GraphicsMemento
    {
        private int _value;
        private int _objIndex;
        private object _memberName;
        
        public LineStyleMemento(int objIndex, int value) {
            _objIndex = objIndex;
            _value = value;
        }
        
        public LineStyleMemento(int objIndex, string memberName, int value) {
            _objIndex = objIndex;
            _value = value;
            _memberName = memberName;
        }
        
        public override global::Memento.IMemento<List<object>> Restore(
          List<object> objects)
        {
          IGraphicObject graphicObject = (IGraphicObject) objects[this._objIndex];
          if (graphicObject is GGrouping && !string.IsNullOrEmpty((string) this._memberName))
            graphicObject = ((GGrouping) graphicObject).FindChildByName((string) this._memberName);
          int selectedIndex = ((GEllipse) graphicObject).LineStyle.SelectedIndex;
          IMemento<List<object>> memento;
          // Example: if the current index is 1 and the stored index is 3, Restore sets 3 and
          // returns a memento holding 1, and that memento's Restore sets 1 back.
          if (string.IsNullOrEmpty((string) this._memberName))
            memento = new LineStyleMemento(this._objIndex, selectedIndex);
          else
            memento = new LineStyleMemento(this._objIndex, (string) this._memberName, selectedIndex);
          {
            ((GEllipse) graphicObject).LineStyle.InUndoRedo = true;
            ((GEllipse) graphicObject).LineStyle.SelectedIndex = this._value;
            ((GEllipse) graphicObject).LineStyle.InUndoRedo = false;
            return memento;
          }
        }
    }
}
