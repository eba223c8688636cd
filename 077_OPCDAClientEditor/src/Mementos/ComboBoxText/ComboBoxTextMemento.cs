using Editors;
using Kernel;
using Memento;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using ComboBox = System.Windows.Controls.ComboBox;

namespace Mementos.ComboBoxText
{
    /// <summary>
    /// Aunque el restorer es un campo de texto, el property editor, guarda unicamente 
    /// el texto que hay en el control al acabar la edicion, por eso el restorer solo recibe
    /// un texto a salvar, sin tener que recuperarlo del control en si.
    /// </summary>
    class ComboBoxTextMemento: MementoBase
    {
        #region Member Variables
        private object _Valor;
        private int _index;
        #endregion

        #region Contructors
        /// <summary>
        /// Stores combo box text rather than a selected index, so free text not in the item list is
        /// also restored.
        /// </summary>
        public ComboBoxTextMemento(int index, object valor)
        {
            _index = index;
            _Valor = valor;
        }
        #endregion

        #region Interfejse IMemento
        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            // The entry at _index must be a ComboBox, or the cast throws.
            ComboBox tb = (ComboBox)state[_index];

            // Creamos el restorer del estado actual del restaurador, para poder deshacer después
            ComboBoxTextMemento restorer = new ComboBoxTextMemento(_index, tb.Text);

            // Establecemos nuevo valor
            tb.Text = (string)_Valor;

            // Aplicamos el foco
            tb.Focus();

            // Devolvemos el restorer del estado actual, que sera el inverso
            // del que estamos restaurando.
            return restorer;

        }
        #endregion
    }
}
