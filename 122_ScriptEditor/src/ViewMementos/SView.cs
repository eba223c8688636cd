/*
 * Undo/redo snapshots for script views. Each memento keeps the index of an SView in the list given
 * to Restore, plus old values of some document fields. Restore reads the current values into a new
 * memento of the same kind and writes the stored values back between setting InUndoRedo to true
 * and back to false. It then returns the new memento, so the caller can apply it later to reverse
 * the step. One memento type therefore serves both undo and redo.
 */
using System;
using System.Windows;
using Editors;
using Memento;
using System.ComponentModel;
using ConfigSuite;
using ScriptEditor;
using ViewMementos;

namespace ViewMementos
{
    #region ViewMemento
    /// <summary>
    /// Shared base that gives every memento kind the same ArrayList-based Restore signature.
    /// </summary>
    internal abstract class ViewMemento : IMemento<System.Collections.ArrayList>
    {
        protected ViewMemento()
        {
        }

        /// <summary>
        /// Subclasses cast the item at their stored index to SView, so slst must hold SView objects
        /// at those positions or the cast or index fails.
        /// </summary>
        public abstract IMemento<System.Collections.ArrayList> Restore(System.Collections.ArrayList slst);
    }
    #endregion
}

namespace DocumentTextMementos
{
    #region DocumentTextMemento
    internal class DocumentTextMemento : ViewMemento
    {
        public DocumentTextMemento(Int32 sview, String sscript, Int32 scaret, Int32 sstart, Int32 slength)
        {
            this.sview = sview;
            this.sscript = sscript;
            this.scaret = scaret;
            this.sstart = sstart;
            this.slength = slength;
        }

        /// <summary>
        /// Position of the view in the list passed to Restore, not a reference to the view itself.
        /// </summary>
        Int32 sview;
        String sscript;
        Int32 scaret, sstart, slength;


        public override IMemento<System.Collections.ArrayList> Restore(System.Collections.ArrayList slst)
        {
            // The current text, caret and selection are captured before anything is overwritten,
            // so the returned memento reverts this restore.
            SView scrupd = (SView)slst[sview];
            DocumentTextMemento undoobj = new DocumentTextMemento(sview,
                ((SDocument)scrupd.Document).Logic, scrupd.custScriptBox.CaretPos, scrupd.custScriptBox.SelectionStart, scrupd.custScriptBox.SelectionLength);
            ((SDocument)scrupd.Document).InUndoRedo = true;
            ((SDocument)scrupd.Document).Logic = sscript;
            // Caret and selection start are limited to the script length as read after Logic was
            // set; for an 8-character script a stored caret of 12 becomes 8, while a stored 5 is
            // kept.
            if (scrupd.custScriptBox.Script.Length > scaret)
                scrupd.custScriptBox.CaretPos = scaret;
            else
                scrupd.custScriptBox.CaretPos = scrupd.custScriptBox.Script.Length;

            if (scrupd.custScriptBox.Script.Length > sstart)
                scrupd.custScriptBox.SelectionStart = sstart;
            else
                scrupd.custScriptBox.SelectionStart = scrupd.custScriptBox.Script.Length;

            // SelectionLength is set as stored, without the length check used for caret and start.
            scrupd.custScriptBox.SelectionLength = slength;
            ((SDocument)scrupd.Document).InUndoRedo = false;
            return undoobj;
        }
    }
    #endregion
}

namespace TypeSettingsMementos
{
    #region TypeSettingsMemento
    internal class TypeSettingsMemento : ViewMemento
    {
        public TypeSettingsMemento(Int32 sview, Int32 stype, String name, String expr, Int32 slength)
        {
            this.sview = sview;
            this.stype = stype;
            this.name = name;
            this.expr = expr;
            this.slength = slength;
        }

        Int32 sview;
        Int32 stype;
        String name, expr;
        Int32 slength;


        public override IMemento<System.Collections.ArrayList> Restore(System.Collections.ArrayList slst)
        {
            // Unlike the other mementos, this one swaps four document fields together: STypeIndex,
            // Tag, Expression and Interval. The constructor's name and slength map to Tag and
            // Interval.
            SDocument scrupd = (SDocument)((SView)slst[sview]).Document;
            TypeSettingsMemento undoobj = new TypeSettingsMemento(sview, scrupd.STypeIndex, scrupd.Tag, scrupd.Expression,
                scrupd.Interval);
            // All four values are written between one pair of InUndoRedo changes.
            scrupd.InUndoRedo = true;
            scrupd.STypeIndex = stype;
            scrupd.Tag = name;
            scrupd.Expression = expr;
            scrupd.Interval = slength;
            scrupd.InUndoRedo = false;
            return undoobj;
        }
    }
    #endregion
}

namespace IntervalMementos
{
    #region IntervalMemento
    internal class IntervalMemento : ViewMemento
    {
        public IntervalMemento(Int32 sview, Int32 slength)
        {
            this.sview = sview;
            this.slength = slength;
        }

        Int32 sview;
        Int32 slength;

        public override IMemento<System.Collections.ArrayList> Restore(System.Collections.ArrayList slst)
        {
            // Only Interval is swapped here; the other document fields are left unchanged.
            SDocument scrupd = (SDocument)((SView)slst[sview]).Document;
            IntervalMemento undoobj = new IntervalMemento(sview,
                scrupd.Interval);
            scrupd.InUndoRedo = true;
            scrupd.Interval = slength;
            scrupd.InUndoRedo = false;
            return undoobj;
        }
    }
    #endregion
}

namespace DescriptionMementos
{
    #region DescriptionMemento
    internal class DescriptionMemento : ViewMemento
    {
        public DescriptionMemento(Int32 sview, String description)
        {
            this.sview = sview;
            this.description = description;
        }

        Int32 sview;
        String description;

        public override IMemento<System.Collections.ArrayList> Restore(System.Collections.ArrayList slst)
        {
            // Only Description is swapped; the returned memento carries the text it replaced.
            SDocument scrupd = (SDocument)((SView)slst[sview]).Document;
            DescriptionMemento undoobj = new DescriptionMemento(sview, scrupd.Description);
            scrupd.InUndoRedo = true;
            scrupd.Description = description;
            scrupd.InUndoRedo = false;
            return undoobj;
        }
    }
    #endregion
}

namespace ExpressionMementos
{
    #region ExpressionMemento
    internal class ExpressionMemento : ViewMemento
    {
        public ExpressionMemento(Int32 sview, String sexpr)
        {
            this.sview = sview;
            this.sexpr = sexpr;
        }

        Int32 sview;
        String sexpr;

        /// <summary>
        /// Swaps only the expression, returning the previous text as the reverse snapshot.
        /// </summary>
        public override IMemento<System.Collections.ArrayList> Restore(System.Collections.ArrayList slst)
        {
            SDocument scrupd = (SDocument)((SView)slst[sview]).Document;
            ExpressionMemento undoobj = new ExpressionMemento(sview,
                scrupd.Expression);
            scrupd.InUndoRedo = true;
            scrupd.Expression = sexpr;
            scrupd.InUndoRedo = false;
            return undoobj;
        }
    }

    #endregion
}
