using Editors;
using Kernel;
using Memento;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Controls;

namespace Mementos.TextBoxObject
{
    /// <summary>
    /// Aunque el restorer es un campo de texto, el property editor, guarda unicamente 
    /// el texto que hay en el control al acabar la edicion, por eso el restorer solo recibe
    /// un texto a salvar, sin tener que recuperarlo del control en si.
    /// </summary>
    class TextBoxObjectMemento : MementoBase
    {
        #region Member Variables
        private object _Valor;
        private int _index;
        #endregion

        #region Contructors
        /// <summary>
        /// Unlike the string memento, valor may be any object; it is turned into text on restore.
        /// </summary>
        public TextBoxObjectMemento(int index, object valor)
        {
            _index = index;
            _Valor = valor;
        }
        #endregion

        #region Interfejse IMemento
        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            // The as-cast yields null for a control of another type, which then fails with
            // NullReferenceException on the next line.
            PhiTextBox tb = state[_index] as PhiTextBox;
            // Captures the control's current value so the returned step undoes this restore.
            TextBoxObjectMemento restorer=new TextBoxObjectMemento(_index, tb.Valor);
            // ToString lets non-string values such as numbers be restored; a null _Valor throws
            // here.
            tb.Valor =_Valor.ToString();
            tb.Focus();

            return restorer;

        }
        #endregion
    }
}
