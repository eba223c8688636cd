/*
 * Each class here holds one earlier property value of a drawing element and puts it back when its
 * Restore is called. Restore finds the element by its position in the list it is given, and
 * descends to a named child when that element is a GGrouping and a child name was stored. Before
 * writing, Restore reads the element's current value and wraps it in a new memento of the same
 * class, index and child name, which it returns. Calling Restore on that returned memento
 * therefore swaps the values back again. The InUndoRedo flag of the property object is set to true
 * around each write and reset to false afterwards.
 */
using System;
using System.Collections.Generic;
using System.Xaml;

using Memento;

using Graphics;
using Graphics.Mementos;
using Graphics.Objects;

using Graphics.Objects.Properties;
using Graphics.Helpers;


using System.Windows.Documents;

#region Rectangle

namespace FillBrushMementos
{
    /// <summary>
    /// Holds an earlier fill brush of a GRectangle, either a top-level list entry or a named child
    /// inside a grouping.
    /// </summary>
    class FillBrushMemento : GraphicsMemento
    {
        /// <summary>
        /// Position of the target in the list passed to Restore. It is not checked against the list
        /// length, so an index past the end makes the list indexer throw.
        /// </summary>
        int elementIndex;
        /// <summary>
        /// Child name, kept as Object and cast to string when read. It stays null when the
        /// constructor without a name is used, and String.IsNullOrEmpty then treats it as "no
        /// child".
        /// </summary>
        Object name;
        /// <summary>
        /// The brush to write back. Restore passes it as it is to GPropBrush.SetValue.
        /// </summary>
        Object oldValueFill;

        /// <summary>
        /// Targets the list entry itself, with no child lookup.
        /// </summary>
        public FillBrushMemento(int index, GPropBrush fill)
        {
            this.elementIndex = index;
            this.oldValueFill = fill;
        }

        /// <summary>
        /// Targets the child called childName inside the grouping at index.
        /// </summary>
        public FillBrushMemento(int index, string childName, GPropBrush fill)
        {
            this.elementIndex = index;
            this.name = childName;
            this.oldValueFill = fill;
        }

        public override Memento.IMemento<List<Object>> Restore(List<Object> listFromRedoStack)
        {
            // The cast to IGraphicObject throws InvalidCastException if the entry at that index is
            // some other kind of object.
            IGraphicObject o = ((IGraphicObject)listFromRedoStack[this.elementIndex]);
            // A name is only used when the entry is a GGrouping; for any other entry the name is
            // ignored, but it is still carried into the returned memento.
            if (o is GGrouping && !String.IsNullOrEmpty((string)this.name))
            {
                o = ((GGrouping)o).FindChildByName((string)this.name);
            }

            // The resolved object must be a GRectangle, or this cast throws. p is the live Fill
            // object that is changed further down.
            GPropBrush p = ((GRectangle)o).Fill;

            IMemento<List<Object>> undoMemento;
            // The returned memento takes the same form, with or without a name, so a later Restore
            // of it finds the same target.
            if (String.IsNullOrEmpty((string)this.name))
            {
                // A clone of p is stored rather than p itself, because SetValue is about to change
                // p; the returned memento must keep the brush as it was before this Restore.
                undoMemento = new FillBrushMemento(this.elementIndex, (p.Clone()) as GPropBrush);
            }
            else
            {
                undoMemento = new FillBrushMemento(this.elementIndex, (string)this.name, (p.Clone()) as GPropBrush);
            }

            // The flag is raised only for the single SetValue call and lowered right after it.
            p.InUndoRedo = true;
            p.SetValue(this.oldValueFill, "");
            p.InUndoRedo = false;

            return undoMemento;
        }
    }
}

namespace ThicknessMementos2
{
    /// <summary>
    /// Holds an earlier border thickness of a GRectangle. Target lookup and the returned inverse
    /// memento work as in FillBrushMemento.
    /// </summary>
    class ThicknessMemento : GraphicsMemento
    {
        int elementIndex;
        object name;
        double oldValueThickness;

        public ThicknessMemento(int index, double thickness)
        {
            this.elementIndex = index;
            this.oldValueThickness = thickness;
        }

        public ThicknessMemento(int index, string childName, double thickness)
        {
            this.elementIndex = index;
            this.name = childName;
            this.oldValueThickness = thickness;
        }

        /// <summary>
        /// For example, if the rectangle at index 3 has thickness 2 and this memento holds 5,
        /// Restore sets the thickness to 5 and returns a memento holding 2. Restoring that memento
        /// sets 2 again and returns one holding 5.
        /// </summary>
        public override IMemento<List<Object>> Restore(List<Object> listFromRedoStack)
        {
            IGraphicObject o = ((IGraphicObject)listFromRedoStack[this.elementIndex]);
            if (o is GGrouping && !String.IsNullOrEmpty((string)this.name))
            {
                o = ((GGrouping)o).FindChildByName((string)this.name);
            }

            // The thickness is a double, so it is captured by value and is not affected by the
            // assignment below.
            double t = ((GRectangle)o).Thickness.Thickness;

            IMemento<List<Object>> undoMemento;
            if (String.IsNullOrEmpty((string)this.name))
            {
                undoMemento = new ThicknessMemento(this.elementIndex, t);
            }
            else
            {
                undoMemento = new ThicknessMemento(this.elementIndex, (string)this.name, t);
            }

            ((GRectangle)o).Thickness.InUndoRedo = true;
            ((GRectangle)o).Thickness.Thickness = this.oldValueThickness;
            ((GRectangle)o).Thickness.InUndoRedo = false;

            return undoMemento;
        }
    }
}

namespace CornerRadiusMementos
{
    /// <summary>
    /// Holds an earlier corner radius of a GRectangle, and swaps it in the same way the thickness
    /// memento does.
    /// </summary>
    class CornerRadiusMemento : GraphicsMemento
    {
        int elementIndex;
        object name;
        double oldValueCornerRadius;

        public CornerRadiusMemento(int index, double cornerRadius)
        {
            this.elementIndex = index;
            this.oldValueCornerRadius = cornerRadius;
        }

        public CornerRadiusMemento(int index, string childName, double cornerRadius)
        {
            this.elementIndex = index;
            this.name = childName;
            this.oldValueCornerRadius = cornerRadius;
        }

        public override Memento.IMemento<List<Object>> Restore(List<Object> listFromRedoStack)
        {
            IGraphicObject o = ((IGraphicObject)listFromRedoStack[this.elementIndex]);
            if (o is GGrouping && !String.IsNullOrEmpty((string)this.name))
            {
                o = ((GGrouping)o).FindChildByName((string)this.name);
            }

            // The current radius is read before the write, so the returned memento holds the value
            // in place before this Restore.
            double cr = ((GRectangle)o).CornerRadius.CornerRadius;

            IMemento<List<Object>> undoMemento;
            if (String.IsNullOrEmpty((string)this.name))
            {
                undoMemento = new CornerRadiusMemento(this.elementIndex, cr);
            }
            else
            {
                undoMemento = new CornerRadiusMemento(this.elementIndex, (string)this.name, cr);
            }

            ((GRectangle)o).CornerRadius.InUndoRedo = true;
            ((GRectangle)o).CornerRadius.CornerRadius = this.oldValueCornerRadius;
            ((GRectangle)o).CornerRadius.InUndoRedo = false;

            return undoMemento;
        }
    }
}
#endregion

#region Groupbox
namespace ExpressionMementos
{
    /// <summary>
    /// Holds an earlier expression string of a GGroupbox, or of a named GGroupbox child inside a
    /// grouping.
    /// </summary>
    class ExpressionMemento : GraphicsMemento
    {
        int elementIndex;
        Object name;
        Object oldValueExpression;

        public ExpressionMemento(int index, String expression)
        {
            this.elementIndex = index;
            this.oldValueExpression = expression;
        }

        public ExpressionMemento(int index, string childName, String expression)
        {
            this.elementIndex = index;
            this.name = childName;
            this.oldValueExpression = expression;
        }

        public override Memento.IMemento<List<Object>> Restore(List<Object> listFromRedoStack)
        {
            IGraphicObject o = ((IGraphicObject)listFromRedoStack[this.elementIndex]);
            if (o is GGrouping && !String.IsNullOrEmpty((string)this.name))
            {
                o = ((GGrouping)o).FindChildByName((string)this.name);
            }

            // The resolved object must be a GGroupbox, or this cast throws.
            GExpr gExpression = (((GGroupbox)o).Expression);

            ((GGroupbox)o).Expression.InUndoRedo = true;
            // Here InUndoRedo is already true while the inverse memento is built. The old
            // expression string is read before the assignment, and because strings are immutable
            // the captured value does not change afterwards.
            IMemento<List<Object>> undoMemento;
            if (String.IsNullOrEmpty((string)this.name))
            {
                undoMemento = new ExpressionMemento(this.elementIndex, gExpression.Expression);
            }
            else
            {
                undoMemento = new ExpressionMemento(this.elementIndex, (string)this.name, gExpression.Expression);
            }

            ((GGroupbox)o).Expression.Expression = ((String)this.oldValueExpression);
            ((GGroupbox)o).Expression.InUndoRedo = false;

            return undoMemento;
        }
    }
}

namespace FontMementos2
{
    /// <summary>
    /// Holds five earlier font settings of a GGroupbox (family, size, style, weight and text
    /// decorations) and writes all of them back in one Restore.
    /// </summary>
    class FontMemento : GraphicsMemento
    {
        int elementIndex;
        Object name;
        // format
        Object oldValueFamily;
        /// <summary>
        /// Size and weight are boxed as Object. The casts in Restore unbox them as double and int,
        /// which match the types the constructors accept.
        /// </summary>
        Object oldValueSize;
        Object oldValueStyle;
        Object oldValueWeight;
        Object oldValueTextDecorations;

        public FontMemento(int index, String family, double size, String style, int weight, String textDecorations)
        {
            this.elementIndex = index;
            // format
            this.oldValueFamily = family;
            this.oldValueSize = size;
            this.oldValueStyle = style;
            this.oldValueWeight = weight;
            this.oldValueTextDecorations = textDecorations;
        }

        public FontMemento(int index, string childName, String family, double size, String style, int weight, String textDecorations)
        {
            this.elementIndex = index;
            this.name = childName;
            // format
            this.oldValueFamily = family;
            this.oldValueSize = size;
            this.oldValueStyle = style;
            this.oldValueWeight = weight;
            this.oldValueTextDecorations = textDecorations;
        }

        public override Memento.IMemento<List<Object>> Restore(List<Object> listFromRedoStack)
        {
            IGraphicObject o = ((IGraphicObject)listFromRedoStack[this.elementIndex]);
            if (o is GGrouping && !String.IsNullOrEmpty((string)this.name))
            {
                o = ((GGrouping)o).FindChildByName((string)this.name);
            }

            // The current settings are copied one field at a time into a separate GFont before any
            // of them is overwritten, so the returned memento gets the values in place before this
            // Restore.
            GFont gFormat = new GFont();
            gFormat.Family = ((GGroupbox)o).Format.Family;
            gFormat.Size = ((GGroupbox)o).Format.Size;
            gFormat.Style = ((GGroupbox)o).Format.Style;
            gFormat.Weight = ((GGroupbox)o).Format.Weight;
            gFormat.TextDecorations = ((GGroupbox)o).Format.TextDecorations;

            IMemento<List<Object>> undoMemento;

            if (String.IsNullOrEmpty((string)this.name))
            {
                undoMemento = new FontMemento(this.elementIndex, gFormat.Family, gFormat.Size, gFormat.Style, gFormat.Weight, gFormat.TextDecorations);
            }
            else
            {
                undoMemento = new FontMemento(this.elementIndex, (string)this.name, gFormat.Family, gFormat.Size, gFormat.Style, gFormat.Weight, gFormat.TextDecorations);
            }
            ((GGroupbox)o).Format.InUndoRedo = true;
            ((GGroupbox)o).Format.Family = ((String)this.oldValueFamily);
            ((GGroupbox)o).Format.Size = ((double)this.oldValueSize);
            ((GGroupbox)o).Format.Style = ((String)this.oldValueStyle);
            ((GGroupbox)o).Format.Weight = ((int)this.oldValueWeight);
            ((GGroupbox)o).Format.TextDecorations = ((String)this.oldValueTextDecorations);
            ((GGroupbox)o).Format.InUndoRedo = false;

            return undoMemento;
        }
    }
}

namespace GroupboxThicknessMementos
{
    /// <summary>
    /// Holds an earlier border thickness of a GGroupbox. It works the same way as the rectangle
    /// ThicknessMemento, but casts the target to GGroupbox.
    /// </summary>
    class GroupboxThicknessMemento : GraphicsMemento
    {
        int elementIndex;
        object name;
        double oldValueThickness;

        public GroupboxThicknessMemento(int index, double thickness)
        {
            this.elementIndex = index;
            this.oldValueThickness = thickness;
        }

        public GroupboxThicknessMemento(int index, string childName, double thickness)
        {
            this.elementIndex = index;
            this.name = childName;
            this.oldValueThickness = thickness;
        }

        public override IMemento<List<Object>> Restore(List<Object> listFromRedoStack)
        {
            IGraphicObject o = ((IGraphicObject)listFromRedoStack[this.elementIndex]);
            if (o is GGrouping && !String.IsNullOrEmpty((string)this.name))
            {
                o = ((GGrouping)o).FindChildByName((string)this.name);
            }

            // The target must be a GGroupbox; a GRectangle at this index makes the cast throw.
            double t = ((GGroupbox)o).Thickness.Thickness;

            IMemento<List<Object>> undoMemento;
            if (String.IsNullOrEmpty((string)this.name))
            {
                undoMemento = new GroupboxThicknessMemento(this.elementIndex, t);
            }
            else
            {
                undoMemento = new GroupboxThicknessMemento(this.elementIndex, (string)this.name, t);
            }

            ((GGroupbox)o).Thickness.InUndoRedo = true;
            ((GGroupbox)o).Thickness.Thickness = this.oldValueThickness;
            ((GGroupbox)o).Thickness.InUndoRedo = false;

            return undoMemento;
        }
    }
}
#endregion
