/*
 * Common base for the editor's undo mementos: the subclasses restore one control in an ArrayList
 * of controls and return the inverse memento.
 */
using Editors;
using Kernel;
using Memento;
using System.Collections;
using System.Windows;
using System.Windows.Controls;



namespace Mementos
{
    abstract class MementoBase : IMemento<ArrayList>
    {
        #region Member Variables

        #endregion

        #region Contructors
        protected MementoBase() { }
        #endregion

        #region Interfejse IMemento
        public abstract IMemento<ArrayList> Restore(ArrayList state);
        #endregion
    }
}
