/*
 * Undoes or redoes a change to an ellipse's stroke brush. Restore finds the ellipse by its index
 * in the list, or by child name inside a grouping. It clones the current stroke into a new
 * memento, because SetValue then changes that same brush object. It applies the stored value while
 * the stroke's InUndoRedo flag is on and returns the clone memento, so the step can be reversed.
 */
using System.Collections.Generic;

using global::Memento;

using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;


namespace App.Undo.StrokeBrush
{
    internal sealed class StrokeBrushMemento : GraphicsMemento
    {
        private object _value;
        private int _objIndex;
        private object _memberName;
        
        public StrokeBrushMemento(int objIndex, GPropBrush value) {
            _objIndex = objIndex;
            _value = value;
        }
        
        public StrokeBrushMemento(int objIndex, string memberName, GPropBrush value) {
            _objIndex = objIndex;
            _value = value;
            _memberName = memberName;
        }
        
        public override global::Memento.IMemento<List<object>> Restore(List<object> objects) {
            IGraphicObject graphicObject = (IGraphicObject) objects[this._objIndex];
            if (graphicObject is GGrouping && !string.IsNullOrEmpty((string) this._memberName))
                graphicObject = ((GGrouping) graphicObject).FindChildByName((string) this._memberName);
            GPropBrush stroke = ((GEllipse) graphicObject).Stroke;
            IMemento<List<object>> memento;
            // Any kept member name is passed on, so the inverse memento finds the same child.
            if (string.IsNullOrEmpty((string) this._memberName))
                memento = new StrokeBrushMemento(this._objIndex, stroke.Clone() as GPropBrush);
            else
                memento = new StrokeBrushMemento(this._objIndex, (string) this._memberName, stroke.Clone() as GPropBrush);
            {
                stroke.InUndoRedo = true;
                stroke.SetValue(this._value, "");
                stroke.InUndoRedo = false;
                return memento;
            }
        }
    }
}
