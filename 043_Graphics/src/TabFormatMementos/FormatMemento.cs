/*
 * Keeps a tab's text format (family, size, style, weight and decoration) and swaps it back in
 * during Restore. Restore finds the tab by its position in the context list, or by child name
 * inside a grouping when a key is stored. It copies the tab's current format into a new memento of
 * the same kind, with the same index and key, and then writes the stored values onto the tab.
 * Restoring the returned memento therefore puts back the values that were just replaced.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace TabFormatMementos
{
    /// <summary>
    /// Класс для GFont
    /// </summary>
    internal class FormatMemento : GraphicsMemento
    {
        /// <summary>
        /// These are the stored format values; the text ones are kept as object and cast back to
        /// string when they are written.
        /// </summary>
        private object _family;
        private double _size;
        private object _style;
        private int _weight;
        private object _decoration;
        private int _index;
        private object _key;
        /// <summary>
        /// Used when the tab sits directly in the context list, so no key is kept.
        /// </summary>
        public FormatMemento(int index, string family, double size, string style, int weight, string decoration)
        {
            _index = index;
            _family = family;
            _size = size;
            _style = style;
            _weight = weight;
            _decoration = decoration;
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="index"></param>
        /// <param name="key"></param>
        /// <param name="family"></param>
        /// <param name="size"></param>
        /// <param name="style"></param>
        /// <param name="weight"></param>
        /// <param name="decoration"></param>
        public FormatMemento(int index, string key, string family, double size, string style, int weight, string decoration)
        {
            _index = index;
            _key = key;
            _family = family;
            _size = size;
            _style = style;
            _weight = weight;
            _decoration = decoration;
        }

        /// <summary>
        /// Метод для создания нового объекта memento и автоматического восстановления
        /// </summary>
        /// <param name="context"></param>
        public override IMemento<List<object>> Restore(List<object> context)
        {
            // The key is used only when the object at the index is a grouping; otherwise the
            // object at the index must itself be the tab.
            IGraphicObject item = (IGraphicObject)context[_index];
            if (item is GGrouping && !string.IsNullOrEmpty((string)_key))
                item = ((GGrouping)item).FindChildByName((string)_key);

            // The current values are copied before they are overwritten, because they become the
            // content of the returned memento.
            var font = new GFont();
            font.Family = ((GTab)item).Format.Family;
            font.Size = ((GTab)item).Format.Size;
            font.Style = ((GTab)item).Format.Style;
            font.Weight = ((GTab)item).Format.Weight;
            font.TextDecorations = ((GTab)item).Format.TextDecorations;

            IMemento<List<object>> result;
            if (string.IsNullOrEmpty((string)_key))
            {
                result = new FormatMemento(_index, font.Family, font.Size, font.Style, font.Weight, font.TextDecorations);
            }
            else
            {
                result = new FormatMemento(_index, (string)_key, font.Family, font.Size, font.Style, font.Weight, font.TextDecorations);
            }

            ((GTab)item).Format.InUndoRedo = true;
            ((GTab)item).Format.Family = (string)_family;
            ((GTab)item).Format.Size = _size;
            ((GTab)item).Format.Style = (string)_style;
            ((GTab)item).Format.Weight = _weight;
            ((GTab)item).Format.TextDecorations = (string)_decoration;
            ((GTab)item).Format.InUndoRedo = false;

            return result;
        }
    }
}
