/*
 * Undoes font changes on a radio button by holding five font fields: family, size, style, weight
 * and text decorations. Restore copies the live values into a separate GFont and builds the
 * inverse memento from them. It then writes the stored five back onto the button's Format with
 * InUndoRedo raised, so each undo or redo step produces the memento for the next.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace RadioButtonFontMementos
{
    class FontMemento : GraphicsMemento
    {
        private int objectIndex;
        private object family;
        private double size;
        private object style;
        private int weight;
        private object textDecorations;
        /// <summary>
        /// Stays null when the index-only constructor is used, which makes Restore target the
        /// object at objectIndex itself.
        /// </summary>
        private object childName;

        public FontMemento(int index, string family, double size, string style, int weight, string textDecorations)
        {

            this.objectIndex = index;
            this.family = family;
            this.size = size;
            this.style = style;
            this.weight = weight;
            this.textDecorations = textDecorations;
        }

        public FontMemento(int index, string childName, string family, double size, string style, int weight, string textDecorations)
        {

            this.objectIndex = index;
            this.childName = childName;
            this.family = family;
            this.size = size;
            this.style = style;
            this.weight = weight;
            this.textDecorations = textDecorations;
        }

        public override IMemento<List<object>> Restore(List<object> objects)
        {
            IGraphicObject obj = (IGraphicObject)objects[objectIndex];

            if (obj is GGrouping && !string.IsNullOrEmpty((string)childName))
                obj = ((GGrouping)obj).FindChildByName((string)childName);

            // This GFont only gathers the current values before they are overwritten below; it is
            // a local that is never attached to the button.
            var format = new GFont();
            format.Family = ((GRadioButton)obj).Format.Family;
            format.Size = ((GRadioButton)obj).Format.Size;
            format.Style = ((GRadioButton)obj).Format.Style;
            format.Weight = ((GRadioButton)obj).Format.Weight;
            format.TextDecorations = ((GRadioButton)obj).Format.TextDecorations;
            IMemento<List<object>> state;

            // Family and style are stored as object and read back with as string, which gives null
            // for a non-string value, while textDecorations uses a direct cast that would throw
            // instead.
            if (!string.IsNullOrEmpty((string)childName))
                state = new FontMemento(objectIndex, (string)childName, format.Family, format.Size, format.Style, format.Weight, format.TextDecorations);
            else
                state = new FontMemento(objectIndex, format.Family, format.Size, format.Style, format.Weight, format.TextDecorations);


            ((GRadioButton)obj).Format.InUndoRedo = true;
            ((GRadioButton)obj).Format.Family = family as string;
            ((GRadioButton)obj).Format.Size = size;
            ((GRadioButton)obj).Format.Style = style as string;
            ((GRadioButton)obj).Format.Weight = weight;
            ((GRadioButton)obj).Format.TextDecorations = (string)textDecorations;
            ((GRadioButton)obj).Format.InUndoRedo = false;

            return state;
        }
    }
}
