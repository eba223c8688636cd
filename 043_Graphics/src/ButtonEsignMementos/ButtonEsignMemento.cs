/*
 * Restores a button's e-signature settings (HasEsign and Message) on the object at a stored list
 * index, or on a named child when that object is a GGrouping. It returns an inverse memento built
 * from the values found there before the change. Restoring the returned memento undoes the change,
 * and its own Restore returns a memento that redoes it.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace ButtonEsignMementos
{
    class ButtonEsignMemento : GraphicsMemento
    {
        object _esign;
        int _index;
        object _childName;

        public ButtonEsignMemento(int index, GEsignConfig esign)
        {
            _index = index;
            _esign = esign;
        }

        public ButtonEsignMemento(int index, string childName, GEsignConfig esign)
        {
            _index = index;
            _childName = childName;
            _esign = esign;
        }

        public override IMemento<List<object>> Restore(List<object> objects)
        {
            var target = ((IGraphicObject)objects[_index]);
            if (target is GGrouping && !string.IsNullOrEmpty((string)_childName))
            {
                target = ((GGrouping)target).FindChildByName((string)_childName);
            }
            // The live Esign object is changed in place below, so the inverse memento gets a clone
            // of it, taken before any write.
            var current = ((GButton)target).Esign;
            IMemento<List<object>> undo;
            if (string.IsNullOrEmpty((string)_childName))
                undo = new ButtonEsignMemento(_index, current.Clone() as GEsignConfig);
            else
                undo = new ButtonEsignMemento(_index, ((string)_childName), current.Clone() as GEsignConfig);
            ((GButton)target).Esign.InUndoRedo = true;
            ((GButton)target).Esign.HasEsign = ((GEsignConfig)_esign).HasEsign;
            ((GButton)target).Esign.Message = ((GEsignConfig)_esign).Message;
            ((GButton)target).Esign.InUndoRedo = false;
            return undo;
        }
    }
}
