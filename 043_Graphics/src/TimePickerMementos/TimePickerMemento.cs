using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System;
using System.Collections.Generic;

namespace TimePickerMementos
{
    /// <summary>
    /// Undo step for a date-time picker's time picker switch; Restore flips between stored and
    /// current values.
    /// </summary>
    class TimePickerMemento : GraphicsMemento
    {
        //propiedades
        private int _idGObject = 0;
        private string _NameGobject = null;
        /// <summary>
        /// The switch value before the change; bool defaults to false if never set.
        /// </summary>
        private bool _oldValue = false;
        //constructores primer uso

        public TimePickerMemento(int index, bool oldValue)
        {
            _idGObject = index;
            _oldValue = oldValue;
        }
        //cuando manipula los objetos dentro de grupos
        public TimePickerMemento(int index, string name, bool oldValue)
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

            // The group lookup only happens when a name was recorded and the indexed object is a
            // group.
            if (obj is GGrouping && !String.IsNullOrEmpty(_NameGobject))
            {
                GGrouping g = (GGrouping)obj;
                obj = g.FindChildByName(_NameGobject);
            }

            //hacia atras
            bool act = ((GDateTimePicker)obj).TimePicker.Value;

            // Create the new backup memento, it is equals as this memento.
            IMemento<List<object>> memento;
            if (String.IsNullOrEmpty(_NameGobject))
            {
                memento = new TimePickerMemento(_idGObject, act);
            }
            //caso contrario si esta dentro de un grupo
            else
            {
                memento = new TimePickerMemento(_idGObject, _NameGobject, act);
            }

            ((GDateTimePicker)obj).TimePicker.InUndoRedo = true;
            ((GDateTimePicker)obj).TimePicker.Value = _oldValue;
            ((GDateTimePicker)obj).TimePicker.InUndoRedo = false;
            #endregion
            //regreso
            return memento;
        }


    }
}
