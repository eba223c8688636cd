/*
 * Declares a rotatable script button with text, font color and checked state, plus border
 * thickness setters for the normal and pressed looks.
 */
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects.ScriptObjects
{
    public interface IButton : IAbstractGObjectRotatable
    {
        string Text { get; set; }
        string FontColor { get; set; }
        bool IsChecked { get; set; }
        /// <summary>
        /// Thickness values are integers given in left, top, right, bottom order.
        /// </summary>
        void ChangeBorderThickness(int left, int top, int right, int bottom);
        void ChangeBorderThicknessPressed(int left, int top, int right, int bottom);
    }
}
