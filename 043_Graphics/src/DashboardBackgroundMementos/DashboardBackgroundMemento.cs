/*
 * Undo and redo for a dashboard's background brush. The dashboard is located by its list index
 * and, inside a group, by its child name. Restore snapshots the current brush into a fresh
 * memento, then applies the saved brush to the live property through SetValue. Each call therefore
 * returns the memento that reverses it.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System;
using System.Collections.Generic;

namespace DashboardBackgroundMementos
{
    class DashboardBackgroundMemento : GraphicsMemento
    {
        //propiedades
        private int _idGObject = 0;
        private string _NameGobject = null;
        private GPropBrush _oldValue = null;

        //constructores primer uso
        public DashboardBackgroundMemento(int index, GPropBrush oldValue)
        {
            _idGObject = index;
            _oldValue = oldValue;
        }
        //cuando manipula los objetos dentro de grupos
        public DashboardBackgroundMemento(int index, string name, GPropBrush oldValue)
        {
            _idGObject = index;
            _NameGobject = name;
            _oldValue = oldValue;
        }


        /// <summary>
        /// Throws if _idGObject is outside lstObjects or the resolved object is not a GDashboard,
        /// since neither the index nor the cast is checked.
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

            //hacia atras
            GPropBrush tagsbd = ((GDashboard)obj).Background;

            // Create the new backup memento, it is equals as this memento.
            IMemento<List<object>> memento;
            if (String.IsNullOrEmpty(_NameGobject))
            {
                // The brush is cloned before SetValue below changes tagsbd, so the returned
                // memento keeps the current brush as its own copy rather than sharing the instance
                // that is about to be rewritten.
                memento = new DashboardBackgroundMemento(_idGObject, tagsbd.Clone() as GPropBrush);
            }
            //caso contrario si esta dentro de un grupo
            else
            {
                memento = new DashboardBackgroundMemento(_idGObject, _NameGobject, tagsbd.Clone() as GPropBrush);
            }

            
            // The flag is raised only around the SetValue call and lowered straight after, so only
            // this restore runs with it set.
            tagsbd.InUndoRedo = true;
            tagsbd.SetValue(_oldValue, "");
            tagsbd.InUndoRedo = false;
            #endregion
            //regreso
            return memento;
        }


    }
}
