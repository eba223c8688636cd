/*
 * Undoes or redoes a change to an ellipse's line thickness. Restore finds the ellipse by its index
 * in the list, or by child name inside a grouping. It saves the current thickness in a new
 * memento, sets the stored thickness while the InUndoRedo flag is on, and returns the saved
 * memento so the change can be reversed.
 */
using System.Collections.Generic;

using global::Memento;

using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;


namespace App.Undo.Thickness
{
internal sealed class ThicknessMemento : 
                                          GraphicsMemento
    {
        private double _value;
        private int _objIndex;
        private object _memberName;
        
        public ThicknessMemento(int objIndex, double value) {
            _objIndex = objIndex;
            _value = value;
        }
        
        public ThicknessMemento(int objIndex, string memberName, double value) {
            _objIndex = objIndex;
            _value = value;
            _memberName = memberName;
        }
        
        public override global::Memento.IMemento<List<object>> Restore(
          List<object> objects)
        {
          // _objIndex has to be a valid position in objects, or the lookup fails.
          IGraphicObject graphicObject = (IGraphicObject) objects[this._objIndex];
          if (graphicObject is GGrouping && !string.IsNullOrEmpty((string) this._memberName))
            graphicObject = ((GGrouping) graphicObject).FindChildByName((string) this._memberName);
          double thickness = ((GEllipse) graphicObject).Thickness.Thickness;
          IMemento<List<object>> memento;
          // Example: with a current thickness of 2.0 and a stored value of 5.0, Restore sets 5.0
          // and returns a memento holding 2.0, whose Restore sets 2.0 again.
          if (string.IsNullOrEmpty((string) this._memberName))
            memento = new ThicknessMemento(this._objIndex, thickness);
          else
            memento = new ThicknessMemento(this._objIndex, (string) this._memberName, thickness);
          {
            ((GEllipse) graphicObject).Thickness.InUndoRedo = true;
            ((GEllipse) graphicObject).Thickness.Thickness = this._value;
            ((GEllipse) graphicObject).Thickness.InUndoRedo = false;
            return memento;
          }
        }
    }
}
