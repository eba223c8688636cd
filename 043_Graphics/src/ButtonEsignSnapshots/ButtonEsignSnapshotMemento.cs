/*
 * Captures a button's current e-signature configuration into a ButtonEsignMemento and returns it,
 * reading from the object at a stored list index or from a named child of a GGrouping there. This
 * Restore writes nothing to the button, so restoring the returned ButtonEsignMemento later puts
 * back the captured HasEsign and Message.
 */
using ButtonEsignMementos;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace ButtonEsignSnapshots
{
    class ButtonEsignSnapshotMemento : GraphicsMemento
    {
        object _esign;
        int _index;
        object _childName;

        public ButtonEsignSnapshotMemento(int index, GEsignConfig esign)
        {
            _index = index;
            _esign = esign;
        }

        public ButtonEsignSnapshotMemento(int index, string childName, GEsignConfig esign)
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
            var current = ((GButton)target).Esign;
            IMemento<List<object>> undo;
            // A null or empty child name picks the constructor without one, so the returned
            // memento targets the indexed object itself.
            if (string.IsNullOrEmpty((string)_childName))
                undo = new ButtonEsignMemento(_index, current.Clone() as GEsignConfig);
            else
                undo = new ButtonEsignMemento(_index, ((string)_childName), current.Clone() as GEsignConfig);
            return undo;
        }
    }
}
