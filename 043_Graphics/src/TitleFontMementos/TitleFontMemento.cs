/*
 * Reverts a graph title's font (family, size, style, weight and text decorations) for undo and
 * redo. Restore finds the graph by list index, or a named child of a grouping, and copies the five
 * current font values into a new memento. It writes the five stored values back with InUndoRedo
 * raised around the writes. It returns the new memento, so the next call reverses this one.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Properties;
using Memento;

namespace TitleFontMementos
{
    class TitleFontMemento : GraphicsMemento
    {
        private readonly int objectIndex;
        /// <summary>
        /// Family, style and decorations are typed as object but only ever set from string
        /// parameters, so the string casts in Restore hold.
        /// </summary>
        private readonly object fontFamily;
        private readonly double fontSize;
        private readonly object fontStyle;
        private readonly int fontWeight;
        private readonly object fontDecorations;
        /// <summary>
        /// Null when the first constructor is used.
        /// </summary>
        private readonly object childName;
  
        public TitleFontMemento(int objectIndex, string fontFamily, double fontSize, string fontStyle, int fontWeight, string fontDecorations)
        {
            this.objectIndex = objectIndex;
            this.fontFamily = fontFamily;
            this.fontSize = fontSize;
            this.fontStyle = fontStyle;
            this.fontWeight = fontWeight;
            this.fontDecorations = fontDecorations;
        }

        public TitleFontMemento(int objectIndex, string childName, string fontFamily, double fontSize, string fontStyle, int fontWeight, string fontDecorations)
        {
            this.objectIndex = objectIndex;
            this.fontFamily = fontFamily;
            this.fontSize = fontSize;
            this.fontStyle = fontStyle;
            this.fontWeight = fontWeight;
            this.fontDecorations = fontDecorations;
            this.childName = childName;
        }

        public override IMemento<List<object>> Restore(List<object> obj)
        {
            IGraphicObject graphObject = (IGraphicObject)obj[objectIndex];
            if (graphObject is GGrouping && !string.IsNullOrEmpty((string) childName))
            {
                graphObject = ((GGrouping) graphObject).FindChildByName((string) childName);
            }
            // The fresh GFont serves only as a snapshot of the current values. It is filled before
            // any TitleFormat property is overwritten below.
            GFont titleFormat = new GFont();
            titleFormat.Family = ((GAbstractGraph) graphObject).TitleFormat.Family;
            titleFormat.Size = ((GAbstractGraph) graphObject).TitleFormat.Size;
            titleFormat.Style = ((GAbstractGraph) graphObject).TitleFormat.Style;
            titleFormat.Weight = ((GAbstractGraph) graphObject).TitleFormat.Weight;
            titleFormat.TextDecorations = ((GAbstractGraph) graphObject).TitleFormat.TextDecorations;

            IMemento<List<object>> memento;
            // A null or empty child name selects the shorter constructor, so the inverse memento
            // targets the same object this one did.
            if (string.IsNullOrEmpty((string)childName))
            {
                memento = new TitleFontMemento(objectIndex, titleFormat.Family, titleFormat.Size, titleFormat.Style, titleFormat.Weight, titleFormat.TextDecorations);
            }
            else
            {
                memento = new TitleFontMemento(objectIndex, (string)childName, titleFormat.Family, titleFormat.Size, titleFormat.Style, titleFormat.Weight, titleFormat.TextDecorations);
            }

            ((GAbstractGraph)graphObject).TitleFormat.InUndoRedo = true;
            ((GAbstractGraph)graphObject).TitleFormat.Family = (string)this.fontFamily;
            ((GAbstractGraph)graphObject).TitleFormat.Size = this.fontSize;
            ((GAbstractGraph)graphObject).TitleFormat.Style = (string)this.fontStyle;
            ((GAbstractGraph)graphObject).TitleFormat.Weight = this.fontWeight;
            ((GAbstractGraph)graphObject).TitleFormat.TextDecorations = (string)this.fontDecorations;
            ((GAbstractGraph)graphObject).TitleFormat.InUndoRedo = false;

            // The returned memento holds the font as it was before this call. Applying it restores
            // that font and yields a memento holding the values just written.
            return memento;
        }
    }
}
