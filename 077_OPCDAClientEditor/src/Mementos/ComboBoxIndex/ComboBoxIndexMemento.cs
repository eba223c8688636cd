using Memento;
using System.Collections;
using System.Windows.Controls;

namespace Mementos.ComboBoxIndex
{
    /// <summary>
    /// Undo step for a combo box selection, stored as the selected index.
    /// </summary>
    class ComboBoxIndexMemento : MementoBase
    {
        #region Member Variables
        private object _Valor;
        private int _index;
        #endregion

        #region Contructors
        /// <summary>
        /// valor must be a boxed int, since Restore unboxes it directly; -1 means no selection.
        /// </summary>
        public ComboBoxIndexMemento(int index, object valor)
        {
            _index = index;
            _Valor = valor;
        }
        #endregion

        #region Interfejse IMemento
        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            ComboBox cb = (ComboBox)state[_index];

            // Guardamos el índice seleccionado actual, para poder deshacer después
            ComboBoxIndexMemento restorer = new ComboBoxIndexMemento(_index, cb.SelectedIndex);

            // Establecemos el índice guardado
            cb.SelectedIndex = (int)_Valor;

            // Aplicamos el foco
            cb.Focus();

            // Devolvemos el restorer del estado actual, que sera el inverso
            // del que estamos restaurando.
            return restorer;
        }
        #endregion
    }
}
