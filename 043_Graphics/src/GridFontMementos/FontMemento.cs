/*
 * Undoes or redoes a font change on a data grid's header or cell format. Restore finds the grid by
 * index in the argument list, or through a named child of a grouping, copies the five font
 * properties now in effect into a GFont, and wraps them in a fresh memento. It then writes the
 * five saved properties back and returns the fresh memento, so undo and redo alternate by swapping
 * state.
 */
using System;
using System.Collections.Generic;

using Graphics.Mementos;
using Graphics.Objects;

namespace GridFontMementos
{
    class FontMemento : GraphicsMemento
    {
        /// <summary>
        /// Chooses HeaderFormat when true and CellFormat when false for every read and write in
        /// Restore.
        /// </summary>
        private bool headerData;

        private int graphicIndex;
        private object childName;

        /// <summary>
        /// These five fields are the values Restore writes back; the constructors take them as
        /// given, without checks.
        /// </summary>
        private string prevFamily;
        private double prevSize;
        private string prevStyle;
        private int    prevWeight;
        private string prevTextDecors;

        public FontMemento(bool headerData, int graphicIndex, string family, double size, string style, int weight, string textDecors)
        {
            this.headerData = headerData;

            this.graphicIndex        = graphicIndex;
            this.prevFamily          = family;
            this.prevSize            = size;
            this.prevStyle           = style;
            this.prevWeight          = weight;
            this.prevTextDecors      = textDecors;

            this.childName           = null;
        }
        /// <summary>
        /// Used when the grid is a named child of a grouping at graphicIndex; the name is kept so
        /// the inverse memento finds the same child.
        /// </summary>
        public FontMemento(bool headerData, int graphicIndex, string childName, string family, double size, string style, int weight, string textDecors)
        {
            this.headerData = headerData;

            this.graphicIndex        = graphicIndex;
            this.prevFamily          = family;
            this.prevSize            = size;
            this.prevStyle           = style;
            this.prevWeight          = weight;
            this.prevTextDecors      = textDecors;

            this.childName           = childName;
        }
        public override Memento.IMemento<List<object>> Restore(List<object> args)
        {
            IGraphicObject graph = (IGraphicObject)args[graphicIndex];
            // The name is looked up only when the object is a GGrouping; for any other object, the
            // object at graphicIndex is used as is.
            if (graph is GGrouping && !String.IsNullOrEmpty((string)childName)) graph = ((GGrouping)graph).FindChildByName((string)childName);
            // The GFont only gathers the current values for the inverse memento and is not
            // attached to the grid.
            Graphics.Objects.Properties.GFont currFont = new Graphics.Objects.Properties.GFont();
            currFont.Family  = (headerData? ((GDataGrid)graph).HeaderFormat : ((GDataGrid)graph).CellFormat).Family;
            currFont.Size    = (headerData? ((GDataGrid)graph).HeaderFormat : ((GDataGrid)graph).CellFormat).Size;
            currFont.Style   = (headerData? ((GDataGrid)graph).HeaderFormat : ((GDataGrid)graph).CellFormat).Style;
            currFont.Weight  = (headerData? ((GDataGrid)graph).HeaderFormat : ((GDataGrid)graph).CellFormat).Weight;
            currFont.TextDecorations  = (headerData? ((GDataGrid)graph).HeaderFormat : ((GDataGrid)graph).CellFormat).TextDecorations;

            // Created from the captured values before any write, so it holds the font being
            // replaced; e.g. saved size 12 over current size 10 leaves the grid at 12 and returns
            // a memento holding 10. InUndoRedo is raised once around all five writes rather than
            // once per property.
            Memento.IMemento<List<object>> memento = (String.IsNullOrEmpty((string)childName)? new FontMemento(headerData,
                                                                                                                                         graphicIndex, currFont.Family, currFont.Size, currFont.Style, currFont.Weight, currFont.TextDecorations) :
                                                                                               new FontMemento(headerData,
                                                                                                                                         graphicIndex, (string)childName, currFont.Family, currFont.Size, currFont.Style, currFont.Weight, currFont.TextDecorations));
            (headerData? ((GDataGrid)graph).HeaderFormat : ((GDataGrid)graph).CellFormat).InUndoRedo = true;
            (headerData? ((GDataGrid)graph).HeaderFormat : ((GDataGrid)graph).CellFormat).Family = prevFamily;
            (headerData? ((GDataGrid)graph).HeaderFormat : ((GDataGrid)graph).CellFormat).Size = prevSize;
            (headerData? ((GDataGrid)graph).HeaderFormat : ((GDataGrid)graph).CellFormat).Style = prevStyle;
            (headerData? ((GDataGrid)graph).HeaderFormat : ((GDataGrid)graph).CellFormat).Weight = prevWeight;
            (headerData? ((GDataGrid)graph).HeaderFormat : ((GDataGrid)graph).CellFormat).TextDecorations = prevTextDecors;
            (headerData? ((GDataGrid)graph).HeaderFormat : ((GDataGrid)graph).CellFormat).InUndoRedo = false;

            // The returned memento, once restored, puts back the font that was in place before
            // this call.
            return memento;
        }
    }
}
