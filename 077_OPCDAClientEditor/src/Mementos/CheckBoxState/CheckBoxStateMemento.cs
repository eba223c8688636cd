/*
 * Undo/redo step for a checkbox. Restore puts the stored checked state into the CheckBox at a
 * fixed position of the control list. It returns a new memento holding the state the box had just
 * before, so applying that result reverses the change.
 */
using Editors;
using Kernel;
using Memento;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;

namespace Mementos.CheckBoxState
{
    class CheckBoxStateMemento : MementoBase
    {
        #region Member Variables
        private bool _Valor;
        private int _index;
        #endregion

        #region Contructors
        public CheckBoxStateMemento(int index, bool valor)
        {
            _index = index;
            _Valor = valor;
        }
        #endregion

        #region Interfejse IMemento
        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            CheckBox tb = (CheckBox)state[_index];

            // IsChecked.Value throws when the checkbox is indeterminate (null), so this works only
            // while the box holds true or false.
            bool NuevoValor = tb.IsChecked.Value;
            CheckBoxStateMemento restorer = new CheckBoxStateMemento(_index, NuevoValor);

            // Establecemos nuevo valor
            tb.IsChecked = _Valor;

            // Aplicamos el foco
            tb.Focus();

            // Devolvemos el restorer del estado actual, que sera el inverso
            // del que estamos restaurando.
            return restorer;

        }
        #endregion
    }
}
