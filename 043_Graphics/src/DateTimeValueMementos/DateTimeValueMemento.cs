/*
 * Undo and redo for a date-time picker's selected-value expression. The picker is found by its
 * list index, or by child name inside a grouping at that index. Restore saves the picker's current
 * expression text in a new memento, then puts the stored text back. Because each call returns its
 * own inverse, undo and redo alternate cleanly.
 */
using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System;
using System.Collections.Generic;

namespace DateTimeValueMementos
{
    class DateTimeValueMemento : GraphicsMemento
    {
        //propiedades
        private int _idGObject = 0;
        private string _NameGobject = null;
        private string _oldValue = null;

        //constructores 
        public DateTimeValueMemento(int index, string oldValue)
        {
            _idGObject = index;
            _oldValue = oldValue;
        }
        //cuando manipula los objetos dentro de grupos
        public DateTimeValueMemento(int index, string name, string oldValue)
        {
            _idGObject = index;
            _NameGobject = name;
            _oldValue = oldValue;
        }


        /// <summary>
        /// Example: the stored text is A and the picker shows B. The returned memento holds B and
        /// the picker becomes A; restoring that memento brings back B.
        /// </summary>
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

            // Only the Expression string of this GExpr is saved and restored; the GExpr object
            // itself stays on the picker.
            GExpr txt = ((GDateTimePicker)obj).SelectedValue;

            // Create the new backup memento, it is equals as this memento.
            IMemento<List<object>> memento;
            if (String.IsNullOrEmpty(_NameGobject))
            {
                memento = new DateTimeValueMemento(_idGObject, txt.Expression);
            }
            //caso contrario si esta dentro de un grupo
            else
            {
                memento = new DateTimeValueMemento(_idGObject, _NameGobject, txt.Expression);
            }

            ((GDateTimePicker)obj).SelectedValue.InUndoRedo = true;
            ((GDateTimePicker)obj).SelectedValue.Expression = _oldValue;
            ((GDateTimePicker)obj).SelectedValue.InUndoRedo = false;
            #endregion
            //regreso
            return memento;
        }


    }
}
