using Editors;
using Kernel;
using Memento;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Controls;

namespace Mementos.TextBoxValue
{
    /// <summary>
    /// Aunque el restorer es un campo de texto, el property editor, guarda unicamente 
    /// el texto que hay en el control al acabar la edicion, por eso el restorer solo recibe
    /// un texto a salvar, sin tener que recuperarlo del control en si.
    /// </summary>
    class TextBoxValueMemento : MementoBase
    {
        #region Member Variables
        private object _Valor;
        private int _index;
        #endregion

        #region Contructors
        /// <summary>
        /// index is the control's position in the state list passed to Restore; valor must be a
        /// string or null when restored.
        /// </summary>
        public TextBoxValueMemento(int index, object valor)
        {
            _index = index;
            _Valor = valor;
        }
        #endregion

        #region Interfejse IMemento
        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            // The entry at _index must be a PhiTextBox, or the cast throws.
            PhiTextBox tb = (PhiTextBox)state[_index];

            // Creamos el restorer del estado actual del restaurador, para poder deshacer después
            TextBoxValueMemento restorer = new TextBoxValueMemento(_index, tb.Valor);

            // Establecemos nuevo valor
            tb.Valor = (string)_Valor;

            // Aplicamos el foco
            tb.Focus();

            // Devolvemos el restorer del estado actual, que sera el inverso
            // del que estamos restaurando.
            return restorer;

        }
        #endregion
    }
}
