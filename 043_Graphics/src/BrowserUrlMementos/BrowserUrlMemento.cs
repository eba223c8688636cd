/*
 * Undo and redo for a browser control's URL expression. A constructor records where the control
 * sits (its index in the object list, plus a child name when it lives inside a group) and the
 * expression text before the edit. Restore finds the control again, puts its current text into a
 * new memento of the same type, then writes the stored text back. The returned memento, restored
 * later, swaps the two values again.
 */
using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System;
using System.Collections.Generic;

namespace BrowserUrlMementos
{
    class BrowserUrlMemento : GraphicsMemento
    {
        //propiedades
        private int _idGObject = 0;
        private string _NameGobject = null;
        /// <summary>
        /// Expression text from before the edit. Strings are immutable, so reading url.Expression
        /// into the new memento before overwriting it is enough to keep both values apart.
        /// </summary>
        private string _oldValue = null;

        //constructores 
        public BrowserUrlMemento(int index, string oldValue)
        {
            _idGObject = index;
            _oldValue = oldValue;
        }
        //cuando manipula los objetos dentro de grupos
        public BrowserUrlMemento(int index, string name, string oldValue)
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

            // The name is followed only when the indexed object is a GGrouping; if a name was
            // stored but the object is not a grouping, the indexed object itself is used.
            if (obj is GGrouping && !String.IsNullOrEmpty(_NameGobject))
            {
                GGrouping g = (GGrouping)obj;
                obj = g.FindChildByName(_NameGobject);
            }

            GExpr url = ((GBrowserCtrl)obj).Url;

            // Create the new backup memento, it is equals as this memento.
            IMemento<List<object>> memento;
            if (String.IsNullOrEmpty(_NameGobject))
            {
                memento = new BrowserUrlMemento(_idGObject, url.Expression);
            }
            //caso contrario si esta dentro de un grupo
            else
            {
                memento = new BrowserUrlMemento(_idGObject, _NameGobject, url.Expression);
            }

            ((GBrowserCtrl)obj).Url.InUndoRedo = true;
            ((GBrowserCtrl)obj).Url.Expression = _oldValue;
            ((GBrowserCtrl)obj).Url.InUndoRedo = false;
            #endregion
            //regreso
            return memento;
        }


    }
}
