/*
 * Undo/redo record for a button's pressed brush. Restore finds the target button, saves a clone of
 * its current brush in a new memento, applies the stored brush to the live one through SetValue,
 * and returns the new memento for the reverse step.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace PressedBrush
{
    class PressedBrushMemento : GraphicsMemento
    {
        int idx;

        string propertyName;

        object prop;

        public PressedBrushMemento(int index, GPropBrush b)
        {
            idx = index;
            prop = b;
        }

        public PressedBrushMemento(int index, string name, GPropBrush b)
        {
            idx = index;
            propertyName = name;
            prop = b;
        }

        public override IMemento<List<object>> Restore(List<object> memento)
        {
            IGraphicObject aux = (IGraphicObject)memento[idx];

            if(aux is GGrouping && !string.IsNullOrEmpty(propertyName))
            {
                aux = ((GGrouping)aux).FindChildByName(propertyName);
            }

            GPropBrush actual = ((GButton)aux).PressedBrush;

            IMemento<List<object>> ret;

            if (string.IsNullOrEmpty(propertyName))
            {
                // Cloned because SetValue below changes this same object; without the copy the
                // returned memento would refer to the brush being changed and would see that
                // change.
                ret = new PressedBrushMemento(idx, actual.Clone() as GPropBrush);
            }
            else
            {
                ret = new PressedBrushMemento(idx, propertyName, actual.Clone() as GPropBrush);
            }

            actual.InUndoRedo = true;

            actual.SetValue(prop, string.Empty);

            actual.InUndoRedo = false;

            return ret;
        }
    }
}
