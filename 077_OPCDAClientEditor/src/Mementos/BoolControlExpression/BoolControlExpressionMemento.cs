using Editors;
using Kernel;
using Memento;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Mementos.BoolControlExpression
{
    /// <summary>
    /// Aunque el restorer es un campo de texto, el property editor, guarda unicamente 
    /// el texto que hay en el control al acabar la edicion, por eso el restorer solo recibe
    /// un texto a salvar, sin tener que recuperarlo del control en si.
    /// </summary>
    class BoolControlExpressionMemento: MementoBase
    {
        #region Member Variables
        private object _Valor;
        private int _index;
        #endregion

        #region Contructors
        /// <summary>
        /// valor is a boolean expression string for the BoolControl at position index in the state
        /// list.
        /// </summary>
        public BoolControlExpressionMemento(int index, object valor)
        {
            _index = index;
            _Valor = valor;
        }
        #endregion

        #region Interfejse IMemento
        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            // The entry at _index must be a BoolControl, or the cast throws.
            Editors.Controls.BoolControl boolControl = (Editors.Controls.BoolControl)state[_index];

            // Creamos el restorer del estado actual del restaurador, para poder deshacer después
            BoolControlExpressionMemento restorer = new BoolControlExpressionMemento(_index, boolControl.BCExpression);

            // Establecemos nuevo valor
            boolControl.BCExpression = (string)_Valor;

            // Aplicamos el foco
            boolControl.FocusComboBox();

            // Devolvemos el restorer del estado actual, que sera el inverso
            // del que estamos restaurando.
            return restorer;

        }
        #endregion
    }
}
