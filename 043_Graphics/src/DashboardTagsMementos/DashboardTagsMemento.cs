/*
 * Undo and redo for a dashboard's tag documents. The target is found by list index, or by child
 * name within a grouping at that index. Restore clones the dashboard's current documents into a
 * new memento of the same type, then loads the saved documents into the live property. Applying
 * the returned memento reverses the step.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System;
using System.Collections.Generic;

namespace DashboardTagsMementos
{
    class DashboardTagsMemento : GraphicsMemento
    {
        //propiedades
        private int _idGObject = 0;
        private string _NameGobject = null;
        private GDashboardTagsDocuments _oldValue = null;

        //constructores primer uso
        public DashboardTagsMemento(int index, GDashboardTagsDocuments oldValue)
        {
            _idGObject = index;
            _oldValue = oldValue;
        }
        //cuando manipula los objetos dentro de grupos
        public DashboardTagsMemento(int index, string name, GDashboardTagsDocuments oldValue)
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
            GDashboardTagsDocuments tagsbd = ((GDashboard)obj).DashboardTagsDocuments;

            // Create the new backup memento, it is equals as this memento.
            IMemento<List<object>> memento;
            if (String.IsNullOrEmpty(_NameGobject))
            {
                // The clone is taken before SetValue rewrites tagsbd; without it the new memento
                // would share the instance that is about to receive the old documents.
                memento = new DashboardTagsMemento(_idGObject, tagsbd.Clone() as GDashboardTagsDocuments);
            }
            //caso contrario si esta dentro de un grupo
            else
            {
                memento = new DashboardTagsMemento(_idGObject, _NameGobject, tagsbd.Clone() as GDashboardTagsDocuments);
            }

            
            tagsbd.InUndoRedo = true;
            // SetValue works on the live tagsbd instance instead of assigning a new object to the
            // dashboard, and it is passed an empty string as its second argument.
            tagsbd.SetValue(_oldValue, "");
            tagsbd.InUndoRedo = false;
            #endregion
            //regreso
            return memento;
        }


    }
}
