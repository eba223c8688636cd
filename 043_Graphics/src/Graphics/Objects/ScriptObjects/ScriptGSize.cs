using System.Text.Json.Serialization;

namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Класс управляет шириной и высотой графического объекта
    /// </summary>
    public class ScriptGSize
    {
        /// <summary>
        /// Делегат события запроса значения по указанной позиции
        /// </summary>
        public event RequestSizeLocationValueHandler RequestSizeEvent;
        /// <summary>
        /// Делегат запроса на изменение значения по указанной позиции
        /// </summary>
        public event SetSizeLocationValueHandler SetSizeEvent;
        /// <summary>
        /// Ширина графического объекта
        /// </summary>
        public double Width
        {
            // With no subscriber to RequestSizeEvent the width reads as 0 rather than throwing, so
            // a script cannot tell a detached object from a zero-width one.
            get => RequestSizeEvent != null ? RequestSizeEvent(ESizeLocation.Width) : 0;
            set
            {
                // Without a handler the assignment is silently dropped, so the object keeps its
                // size.
                if (SetSizeEvent == null)
                    return;
                SetSizeEvent(ESizeLocation.Width, value);
            }
        }
        /// <summary>
        /// Высота графического объекта
        /// </summary>
        public double Height
        {
            // Same rule as Width: no subscriber gives a height of 0.
            get => RequestSizeEvent != null ? RequestSizeEvent(ESizeLocation.Height) : 0;
            set
            {
                if (SetSizeEvent == null)
                    return;
                SetSizeEvent(ESizeLocation.Height, value);
            }
        }
    }
}
