/*
 * Undo/redo record for a button's font: family, size, style, weight and text decorations. Restore
 * finds the target by list position, or by child name when the entry is a grouping, copies the
 * five current values aside, writes the five stored ones back inside an InUndoRedo bracket, and
 * returns a memento holding the copied values so the step can be reversed.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace Font
{
    class FontMemento : GraphicsMemento
    {
        int idx;

        string propertyName;

        /// <summary>
        /// Held as object and cast back in Restore; the constructors store a string, a string, an
        /// int and a string in these, in that order.
        /// </summary>
        object family, style, weigth, decoration;

        double size;

        public FontMemento(int index, string fam, double s,
                                                       string sty,
                                                       int wei,
                                                       string dec)
        {
            idx = index;

            family = fam;

            size = s;

            style = sty;

            weigth = wei;

            decoration = dec;
        }

        /// <summary>
        /// Same as the first constructor plus the child name used to look up the button inside a
        /// GGrouping.
        /// </summary>
        public FontMemento(int index, string name, string fam, double s,
                                                               string sty,
                                                               int wei,
                                                               string dec)
        {
            idx = index;

            family = fam;

            propertyName = name;

            size = s;

            style = sty;

            weigth = wei;

            decoration = dec;
        }

        public override IMemento<List<object>> Restore(List<object> memento)
        {
            IGraphicObject aux = (IGraphicObject)memento[idx];

            if (aux is GGrouping && !string.IsNullOrEmpty(propertyName))
            {
                aux = ((GGrouping)aux).FindChildByName(propertyName);
            }

            // gfont serves only as a holder for the current Format values, read before any of them
            // are overwritten; e.g. a current size of 12 with a stored size of 16 leaves the
            // button at 16 and returns a memento holding 12.
            GFont gfont = new GFont();

            gfont.Family = ((GButton)aux).Format.Family;
            gfont.Size = ((GButton)aux).Format.Size;
            gfont.Style = ((GButton)aux).Format.Style;
            gfont.Weight = ((GButton)aux).Format.Weight;
            gfont.TextDecorations = ((GButton)aux).Format.TextDecorations;

            IMemento<List<object>> ret;

            if (string.IsNullOrEmpty(propertyName))
            {
                ret = new FontMemento(idx, gfont.Family, gfont.Size,
                                                            gfont.Style,
                                                            gfont.Weight,
                                                            gfont.TextDecorations);
            }
            else
            {
                ret = new FontMemento(idx, propertyName, gfont.Family, gfont.Size,
                                                                        gfont.Style,
                                                                        gfont.Weight,
                                                                        gfont.TextDecorations);
            }

            (aux as GButton).Format.InUndoRedo = true;
            (aux as GButton).Format.Family = (string)family;
            (aux as GButton).Format.Size = size;
            (aux as GButton).Format.Style = (string)style;
            (aux as GButton).Format.Weight = (int)weigth;
            (aux as GButton).Format.TextDecorations = (string)decoration;
            (aux as GButton).Format.InUndoRedo = false;

            // The returned memento carries the same propertyName, so it targets the same child.
            return ret;
        }
    }
}
