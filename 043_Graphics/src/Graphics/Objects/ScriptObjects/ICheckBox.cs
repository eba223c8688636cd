/*
 * Declares a rotatable script check box whose checked state is exposed both as a bool and as an
 * int.
 */
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects.ScriptObjects
{
    public interface ICheckBox : IAbstractGObjectRotatable
    {
        string Text { get; set; }
        bool IsChecked { get; set; }
        int IsCheckedInt { get; set; }
        string FontColor { get; set; }
    }
}
