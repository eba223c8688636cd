using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using RotatableScripts;

namespace MessageAdapters
{
    /// <summary>
    /// Скриптовый объект умного сообщения
    /// </summary>
    internal class SmartMessageGObjectAdapter : ScriptRotatableObject, ISmartMessage
    {
        //Объект скриптового графического объекта умное сообщение.
        private object _scriptSmartMessage;
        public SmartMessageGObjectAdapter(GSmartMessage smartMessage) : base(smartMessage)
        {
            // The field keeps the graphics object as object, so each member casts it back to
            // GSmartMessage.
            _scriptSmartMessage = smartMessage;
        }
        /// <summary>
        ///Текст сообщения объекта SmartMessage
        /// </summary>
        public string Text => ((GSmartMessage)_scriptSmartMessage).SelectedMessage;

        /// <summary>
        /// Текущий цвет текста сообщения(HEX)
        /// </summary>
        public string FontColor => ((GSmartMessage)_scriptSmartMessage).SelectedTextColor.ToString();
    }
}
