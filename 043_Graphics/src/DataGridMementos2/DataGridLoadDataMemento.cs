using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System;
using System.Collections.Generic;

namespace DataGridMementos2
{
    /// <summary>
    /// Undo step for a data grid's background-loading switch; Restore swaps the stored value with
    /// the current one and returns the opposite step.
    /// </summary>
    class DataGridLoadDataMemento : GraphicsMemento
    {
        //propiedades
        private int _idGObject = 0;
        /// <summary>
        /// Null or empty means the element sits directly in the list; otherwise it names a child
        /// inside the group found at the index.
        /// </summary>
        private string _NameGobject = null;
        private bool _oldValue = false;
        
        //constructores primer uso

        public DataGridLoadDataMemento(int index, bool oldValue)
        {
            _idGObject = index;
            _oldValue = oldValue;
           
        }
        //cuando manipula los objetos dentro de grupos
        public DataGridLoadDataMemento(int index, string name, bool oldValue)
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

            // The name is only followed when the indexed object is a group; a non-group with a
            // name is used as is.
            if (obj is GGrouping && !String.IsNullOrEmpty(_NameGobject))
            {
                GGrouping g = (GGrouping)obj;
                obj = g.FindChildByName(_NameGobject);
            }

            // Create the new backup memento, it is equals as this memento.
            //guarda el estado actual
            bool act = ((GDataGrid)obj).LoadDataInBackground.Value;

            IMemento<List<object>> memento;
            // The returned step keeps the same addressing form as this one, so redo finds the same
            // element.
            if (String.IsNullOrEmpty(_NameGobject))
            {
                memento = new DataGridLoadDataMemento(_idGObject, act);
            }
            //caso contrario si esta dentro de un grupo
            else
            {
                memento = new DataGridLoadDataMemento(_idGObject, _NameGobject, act);
            }

            ((GDataGrid)obj).LoadDataInBackground.InUndoRedo = true;
            ((GDataGrid)obj).LoadDataInBackground.Value = _oldValue;
            ((GDataGrid)obj).LoadDataInBackground.InUndoRedo = false;
            
            #endregion
            //regreso
            return memento;
        }


    }
}
