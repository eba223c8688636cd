/*
 * Undoes or redoes a change to a polyline's line style, which is held as a selected index. Restore
 * finds the polyline by its index in the list, or by child name inside a grouping. It saves the
 * current index in a new memento of the same kind, writes the stored index while the style's
 * InUndoRedo flag is on, and returns the saved memento as the inverse.
 */
using System.Collections.Generic;

using global::Memento;

using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;


namespace App.Undo.PolyLineStyle
{
    internal sealed class PolyLineStyleMemento : GraphicsMemento
    {
        private int _value;
        private int _objIndex;
        private object _memberName;
        
        /// <summary>
        /// The index is a plain int, so it needs no clone to stay apart from later changes.
        /// </summary>
        public PolyLineStyleMemento(int objIndex, int value) {
            _objIndex = objIndex;
            _value = value;
        }
        
        public PolyLineStyleMemento(int objIndex, string memberName, int value) {
            _objIndex = objIndex;
            _value = value;
            _memberName = memberName;
        }
        
        public override global::Memento.IMemento<List<object>> Restore(
          List<object> objects)
        {
          IGraphicObject graphicObject = (IGraphicObject) objects[this._objIndex];
          // A member name is followed only when the entry is a grouping; otherwise the entry
          // itself is used.
          if (graphicObject is GGrouping && !string.IsNullOrEmpty((string) this._memberName))
            graphicObject = ((GGrouping) graphicObject).FindChildByName((string) this._memberName);
          int selectedIndex = ((GPolyLine) graphicObject).LineStyle.SelectedIndex;
          IMemento<List<object>> memento;
          if (string.IsNullOrEmpty((string) this._memberName))
            memento = new PolyLineStyleMemento(this._objIndex, selectedIndex);
          else
            memento = new PolyLineStyleMemento(this._objIndex, (string) this._memberName, selectedIndex);
          {
            ((GPolyLine) graphicObject).LineStyle.InUndoRedo = true;
            ((GPolyLine) graphicObject).LineStyle.SelectedIndex = this._value;
            ((GPolyLine) graphicObject).LineStyle.InUndoRedo = false;
            return memento;
          }
        }
    }
}
