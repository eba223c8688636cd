/*
 * Undoes a font change on one graphic object, restoring family, size, style, weight and text
 * decorations together. Restore finds the object by list index, or by child name inside a
 * grouping, and reads its Format property of type GFont by reflection. It snapshots the current
 * five values into a new memento, then writes the saved ones back while InUndoRedo is raised.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace App.Undo.Font
{
    internal class FontMemento : GraphicsMemento
    {
        private readonly object OldFontFamily;
        private readonly object OldFontStyle;
        private readonly object OldTextDecorations;
        private readonly int Index;
        private readonly int OldFontWeight;
        private readonly double OldSize;
        private readonly object nameOfItem;

        /// <summary>
        /// Copies the five values from an existing GFont; Restore uses this form to capture the
        /// values it is about to replace.
        /// </summary>
        public FontMemento(int index, GFont Font, string name = null)
        {
            this.OldFontFamily = Font.Family;
            this.OldFontStyle = Font.Style;
            this.OldSize = Font.Size;
            this.OldFontWeight = Font.Weight;
            this.OldTextDecorations = Font.TextDecorations;
            this.Index = index;
            this.nameOfItem = name;
        }

        /// <summary>
        /// Builds the same snapshot from separate values rather than from a GFont.
        /// </summary>
        public FontMemento(int index, string OldFontFamily, double OldSize, string OldFontStyle, int OldFontWeight,
            string OldTextDecorations, string name = null)
        {
            this.OldFontFamily = OldFontFamily;
            this.OldFontStyle = OldFontStyle;
            this.OldSize = OldSize;
            this.OldFontWeight = OldFontWeight;
            this.OldTextDecorations = OldTextDecorations;
            this.Index = index;
            this.nameOfItem = name;
        }

        public override IMemento<List<object>> Restore(List<object> state)
        {
            IGraphicObject go = (IGraphicObject)state[Index];

            if (go is GGrouping && !string.IsNullOrEmpty((string)nameOfItem))
                go = ((GGrouping)go).FindChildByName((string)this.nameOfItem);

            if (go == null) return null;

            var fi = go.GetType().GetProperty("Format", typeof(GFont));
            GFont font;
            if (fi != null &&
                (font = fi.GetValue(go) as GFont) != null)
            {
                // The flag stays raised across all five assignments and is lowered only after the
                // last one.
                font.InUndoRedo = true;

                // Taken before the assignments below, so it holds the current font, not the
                // restored one.
                FontMemento r = new FontMemento(Index, font, (string)this.nameOfItem);

                font.Family = (string)OldFontFamily;
                font.Size = OldSize;
                font.Style = (string)OldFontStyle;
                font.Weight = OldFontWeight;
                font.TextDecorations = (string)OldTextDecorations;

                font.InUndoRedo = false;

                return r;
            }

            return null;
        }
    }
}
