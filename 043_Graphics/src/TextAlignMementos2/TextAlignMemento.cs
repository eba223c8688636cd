/*
 * Undo and redo for the text alignment of a date-time picker, kept as the selected index of a
 * combo property. The picker is found by list index, or by child name within a grouping. Restore
 * records the current index in a new memento, then sets the saved index back. The returned memento
 * undoes that step.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System;
using System.Collections.Generic;

namespace TextAlignMementos2
{
    class TextAlignMemento : GraphicsMemento
    {
        //propiedades
        private int _idGObject = 0;
        private string _NameGobject = null;
        private int _oldValue = 0;

        //constructores 
        public TextAlignMemento(int index, int oldValue)
        {
            _idGObject = index;
            _oldValue = oldValue;
        }
        //cuando manipula los objetos dentro de grupos
        public TextAlignMemento(int index, string name, int oldValue)
        {
            _idGObject = index;
            _NameGobject = name;
            _oldValue = oldValue;
        }


        public override IMemento<List<object>> Restore(List<object> lstObjects)
        {

            #region undo/redo

            //obtener el objeto permitido
            IGraphicObject obj = (IGraphicObject)lstObjects[_idGObject];

            if (obj is GGrouping && !String.IsNullOrEmpty(_NameGobject))
            {
                GGrouping g = (GGrouping)obj;
                obj = g.FindChildByName(_NameGobject);
            }

            //hacia atras
            Graphics.Objects.Properties.GPropCombo align = ((GDateTimePicker)obj).TextAlign;

            // Create the new backup memento, it is equals as this memento.
            IMemento<List<object>> memento;
            if (String.IsNullOrEmpty(_NameGobject))
            {
                // Example: the combo is at index 2 and _oldValue is 0. The new memento stores 2
                // and the combo is set to 0; restoring the new memento returns it to 2.
                memento = new TextAlignMemento(_idGObject, align.SelectedIndex);
            }
            //caso contrario si esta dentro de un grupo
            else
            {
                memento = new TextAlignMemento(_idGObject, _NameGobject, align.SelectedIndex);
            }

            // InUndoRedo is true only while SelectedIndex is being assigned and is cleared
            // immediately afterwards.
            align.InUndoRedo = true;
            align.SelectedIndex = _oldValue;
            align.InUndoRedo = false;
            #endregion
            //regreso
            return memento;
        }


    }
}
