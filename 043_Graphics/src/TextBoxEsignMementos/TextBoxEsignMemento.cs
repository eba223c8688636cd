/*
 * Restores a text box's e-signature settings (HasEsign and Message) on the object at a stored list
 * index, or on a named child when that object is a GGrouping. It returns an inverse memento built
 * from the settings found there before the change.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace TextBoxEsignMementos
{
    class TextBoxEsignMemento : GraphicsMemento
    {
        object _esign;
        int _index;
        object _childName;

        public TextBoxEsignMemento(int index, GEsignConfig esign)
        {
            _index = index;
            _esign = esign;
        }

        public TextBoxEsignMemento(int index, string childName, GEsignConfig esign)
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
            // Only HasEsign and Message are taken from the stored configuration; the inverse
            // memento gets a clone of the live Esign because that object is modified in place
            // below.
            var current = ((GTextBox)target).Esign;
            IMemento<List<object>> undo;
            if (string.IsNullOrEmpty((string)_childName))
                undo = new TextBoxEsignMemento(_index, current.Clone() as GEsignConfig);
            else
                undo = new TextBoxEsignMemento(_index, ((string)_childName), current.Clone() as GEsignConfig);
            ((GTextBox)target).Esign.InUndoRedo = true;
            ((GTextBox)target).Esign.HasEsign = ((GEsignConfig)_esign).HasEsign;
            ((GTextBox)target).Esign.Message = ((GEsignConfig)_esign).Message;
            ((GTextBox)target).Esign.InUndoRedo = false;
            return undo;
        }
    }
}
