/*
 * Undoes or redoes a change to an ellipse's fill brush. Restore finds the target by its index in
 * the list, or by child name when that entry is a grouping and a member name was kept. It clones
 * the current fill into a new memento of the same kind, writes the stored brush value into the
 * existing fill, and returns that memento, so calling Restore on it puts the earlier fill back.
 */
using System.Collections.Generic;

using global::Memento;

using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;


namespace App.Undo.FillBrush
{
    internal sealed class FillBrushMemento : GraphicsMemento
    {
        private object _value;
        private int _objIndex;
        private object _memberName;
        
        /// <summary>
        /// Without a member name, Restore acts on the list entry itself.
        /// </summary>
        public FillBrushMemento(int objIndex, GPropBrush value) {
            _objIndex = objIndex;
            _value = value;
        }
        
        public FillBrushMemento(int objIndex, string memberName, GPropBrush value) {
            _objIndex = objIndex;
            _value = value;
            _memberName = memberName;
        }
        
        public override global::Memento.IMemento<List<object>> Restore(List<object> objects) {
            var graphicObject = (IGraphicObject) objects[_objIndex];
            if (graphicObject is GGrouping && !string.IsNullOrEmpty((string) _memberName))
                graphicObject = ((GGrouping) graphicObject).FindChildByName((string) _memberName);
            GPropBrush brush = ((GEllipse)graphicObject).Fill;
            IMemento<List<object>> memento;
            // The clone is needed because SetValue below changes this same brush object, so a
            // plain reference would end up holding the new value.
            if (string.IsNullOrEmpty((string) _memberName))
                memento = new FillBrushMemento(_objIndex, 
                                                      brush.Clone() as GPropBrush);
            else
                memento = new FillBrushMemento(_objIndex, (string) _memberName, 
                                                                          brush.Clone() as GPropBrush);
            {
                brush.InUndoRedo = true;
                brush.SetValue(_value, "");
                brush.InUndoRedo = false;
                return memento;
            }
        }
    }
}
