/*
 * Undo and redo steps for single style properties of graphic objects: check-box brushes, text-box
 * brushes, expression text and font. Each step stores an index into the object list handed to
 * Restore, an optional child name and the value to put back. Restore finds the target, which is
 * the object at that index, or the named child when that object is a grouping and a name is set.
 * It snapshots the current value into a new step of the same kind, writes the stored value with
 * the property's InUndoRedo flag raised only for that write, and returns the new step. Undo and
 * redo therefore alternate by calling Restore on whatever the previous call returned.
 */
using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System;
using System.Collections.Generic;

namespace App.Mementos.Background2
{
    /// <summary>
    /// Holds the Background brush to put back on a check box; the Foreground and SelectionBorder
    /// steps below follow the same steps for their own brush.
    /// </summary>
    internal class BackgroundMemento : GraphicsMemento
    {
        /// <summary>
        /// Position of the target in the list given to Restore; it must be in range and the entry
        /// must be an IGraphicObject, or the access or cast throws.
        /// </summary>
        int index;
        object oldvalue;
        /// <summary>
        /// Stays null when the two-argument constructor is used, which makes Restore act on the
        /// object at index itself.
        /// </summary>
        string name;

        public BackgroundMemento(int a, GPropBrush b)
        {
            index = a;
            oldvalue = b;
        }

        public BackgroundMemento(int a, string nam, GPropBrush b)
        {
            index = a;
            oldvalue = b;
            name = nam;
        }
        public override IMemento<List<object>> Restore(List<object> objs)
        {
            IGraphicObject graphicObject = (IGraphicObject)objs[index];
            // A name is used only when the indexed object is a grouping; an empty string counts as
            // no name, and the returned step is then built without one.
            if (graphicObject is GGrouping grouping && !String.IsNullOrEmpty(name))
                graphicObject = grouping.FindChildByName(name);
            // The cast requires the resolved object to be a GCheckBox, otherwise
            // InvalidCastException is thrown.
            GPropBrush value = ((GCheckBox)graphicObject).Background;
            IMemento<List<object>> memento;
            // The inverse step keeps the Clone result rather than value, because value is about to
            // be overwritten in place. For example, with Blue current and Red stored, Background
            // becomes Red and the returned step holds Blue, so restoring that step brings Blue
            // back.
            if (String.IsNullOrEmpty(name))
                memento = new BackgroundMemento(index, value.Clone() as GPropBrush);
            else
                memento = new BackgroundMemento(index, name, value.Clone() as GPropBrush);
            // The flag is raised just for this write and lowered right after it, so later edits
            // see it cleared.
            value.InUndoRedo = true;
            value.SetValue(oldvalue, "");
            value.InUndoRedo = false;
            return memento;
        }
    }
}

namespace App.Mementos.Foreground
{
    internal class ForegroundMemento : GraphicsMemento
    {
        int index;
        object oldvalue;
        string name;

        public ForegroundMemento(int a, GPropBrush b)
        {
            index = a;
            oldvalue = b;
        }

        public ForegroundMemento(int a, string nam, GPropBrush b)
        {
            index = a;
            oldvalue = b;
            name = nam;
        }
        public override IMemento<List<object>> Restore(List<object> objs)
        {
            IGraphicObject graphicObject = (IGraphicObject)objs[index];
            if (graphicObject is GGrouping grouping && !String.IsNullOrEmpty(name))
                graphicObject = grouping.FindChildByName(name);
            // Same swap as the background step, reading and writing the Foreground brush of a
            // GCheckBox.
            GPropBrush value = ((GCheckBox)graphicObject).Foreground;
            IMemento<List<object>> memento;
            if (String.IsNullOrEmpty(name))
                memento = new ForegroundMemento(index, value.Clone() as GPropBrush);
            else
                memento = new ForegroundMemento(index, name, value.Clone() as GPropBrush);
            value.InUndoRedo = true;
            value.SetValue(oldvalue, "");
            value.InUndoRedo = false;
            return memento;
        }
    }
}

namespace App.Mementos.SelectionBorder
{
    internal class SelectionBorderMemento : GraphicsMemento
    {
        int index;
        object oldvalue;
        string name;

        public SelectionBorderMemento(int a, GPropBrush b)
        {
            index = a;
            oldvalue = b;
        }

        public SelectionBorderMemento(int a, string nam, GPropBrush b)
        {
            index = a;
            oldvalue = b;
            name = nam;
        }
        public override IMemento<List<object>> Restore(List<object> objs)
        {
            IGraphicObject graphicObject = (IGraphicObject)objs[index];
            if (graphicObject is GGrouping grouping && !String.IsNullOrEmpty(name))
                graphicObject = grouping.FindChildByName(name);
            // Same swap on the SelectionBorder brush.
            GPropBrush value = ((GCheckBox)graphicObject).SelectionBorder;
            IMemento<List<object>> memento;
            if (String.IsNullOrEmpty(name))
                memento = new SelectionBorderMemento(index, value.Clone() as GPropBrush);
            else
                memento = new SelectionBorderMemento(index, name, value.Clone() as GPropBrush);
            value.InUndoRedo = true;
            value.SetValue(oldvalue, "");
            value.InUndoRedo = false;
            return memento;
        }
    }
}

namespace App.Mementos.Expression
{
    /// <summary>
    /// Stores expression text for a GTextBox; name is typed object and read through as string, so a
    /// non-string name behaves as no name.
    /// </summary>
    internal class ExpressionMemento : GraphicsMemento
    {
        int index;
        object value;
        object name;

        public ExpressionMemento(int a, string b)
        {
            index = a;
            value = b;
        }

        public ExpressionMemento(int a, string nam, string b)
        {
            index = a;
            name = nam;
            value = b;
        }

        public override IMemento<List<object>> Restore(List<object> objs)
        {
            object obj = objs[index];
            IGraphicObject a = (IGraphicObject)obj;
            if (a is GGrouping && !String.IsNullOrEmpty(name as string))
                a = ((GGrouping)a).FindChildByName(name as string);

            // exp and the Expression property are the same reference, so exp.Expression below
            // still reads the text from before it is replaced.
            GExpr exp = ((GTextBox)a).Expression;
            ((GTextBox)a).Expression.InUndoRedo = true;
            IMemento<List<object>> memento;
            // The current text is captured before the assignment at the end; swapping these two
            // steps would make the returned step hold the restored text, and redo would then
            // change nothing.
            if (String.IsNullOrEmpty(name as string))
                memento = new ExpressionMemento(index, exp.Expression);
            else
                memento = new ExpressionMemento(index, name as string, exp.Expression);
            ((GTextBox)a).Expression.Expression = (string)value;
            ((GTextBox)a).Expression.InUndoRedo = false;
            return memento;
        }
    }
}

namespace App.Mementos.Font2
{
    /// <summary>
    /// Stores five font settings of a GTextBox's Format so that they are put back together as one
    /// step.
    /// </summary>
    internal class FontMemento : GraphicsMemento
    {
        int index;
        object oldvaluefamily;
        object oldvaluestyle;
        double oldvaluesize;
        int oldvalueweight;
        object oldvalueTextDecoration;
        object name;

        /// <summary>
        /// Despite the parameter names, these are the values Restore writes back, which is why they
        /// land in the oldvalue fields.
        /// </summary>
        public FontMemento(int a, string newfamily, double newsize, string newstyle, int newweight, string newvaluedecoration)
        {
            index = a;
            oldvaluefamily = newfamily;
            oldvaluesize = newsize;
            oldvaluestyle = newstyle;
            oldvalueweight = newweight;
            oldvalueTextDecoration = newvaluedecoration;
        }
        public FontMemento(int a, string nam, string newfamily, double newsize, string newstyle, int newweight, string newvaluedecoration) : this(a, newfamily, newsize, newstyle, newweight, newvaluedecoration)
        {
            name = nam;
        }

        public override IMemento<List<object>> Restore(List<object> objs)
        {
            object obj = objs[index];
            IGraphicObject a = (IGraphicObject)obj;
            if (a is GGrouping && !String.IsNullOrEmpty(name as string))
                a = ((GGrouping)a).FindChildByName(name as string);

            // The temporary GFont only collects the five current settings to build the inverse
            // step; it is never assigned to the text box.
            GFont font = new GFont();
            font.Family = ((GTextBox)a).Format.Family;
            font.Size = ((GTextBox)a).Format.Size;
            font.Style = ((GTextBox)a).Format.Style;
            font.Weight = ((GTextBox)a).Format.Weight;
            font.TextDecorations = ((GTextBox)a).Format.TextDecorations;

            // The inverse step receives the family, size, style, weight and decorations read
            // above, which become the values the next Restore writes back.
            IMemento<List<object>> memento;
            if (String.IsNullOrEmpty(name as string))
                memento = new FontMemento(index, font.Family, font.Size, font.Style, font.Weight, font.TextDecorations);
            else
                memento = new FontMemento(index, name as string, font.Family, font.Size, font.Style, font.Weight, font.TextDecorations);
            ((GTextBox)a).Format.InUndoRedo = true;
            ((GTextBox)a).Format.Family = (string)oldvaluefamily;
            ((GTextBox)a).Format.Size = oldvaluesize;
            ((GTextBox)a).Format.Style = (string)oldvaluestyle;
            ((GTextBox)a).Format.Weight = oldvalueweight;
            ((GTextBox)a).Format.TextDecorations = (string)oldvalueTextDecoration;
            ((GTextBox)a).Format.InUndoRedo = false;
            return memento;
        }
    }
}

namespace App.Mementos.TextForeground
{
    /// <summary>
    /// Same swap as the check-box brush steps, but on a GTextBox's Foreground brush, with name
    /// typed object.
    /// </summary>
    internal class TextForegroundMemento : GraphicsMemento
    {
        int index;
        object oldvalue;
        object name;

        public TextForegroundMemento(int a, GPropBrush b)
        {
            index = a;
            oldvalue = b;
        }

        public TextForegroundMemento(int a, string nam, GPropBrush b)
        {
            index = a;
            oldvalue = b;
            name = nam;
        }
        public override IMemento<List<object>> Restore(List<object> objs)
        {
            IGraphicObject graphicObject = (IGraphicObject)objs[index];
            if (graphicObject is GGrouping grouping && !String.IsNullOrEmpty(name as string))
                graphicObject = grouping.FindChildByName(name as string);
            // The cast requires a GTextBox, so a check box at this index throws
            // InvalidCastException.
            GPropBrush value = ((GTextBox)graphicObject).Foreground;
            IMemento<List<object>> memento;
            if (String.IsNullOrEmpty(name as string))
                memento = new TextForegroundMemento(index, value.Clone() as GPropBrush);
            else
                memento = new TextForegroundMemento(index, name as string, value.Clone() as GPropBrush);
            value.InUndoRedo = true;
            value.SetValue(oldvalue, "");
            value.InUndoRedo = false;
            return memento;
        }
    }
}
