/*
 * Undo and redo steps for single property edits on graphic objects: a slider's vertical alignment
 * and value expression, a rotatable object's display angle and relative-to selection, and a video
 * player's source file and port. Each memento stores a position in the shared object list, an
 * optional child name and one saved value. Restore finds the target at that position, going into a
 * grouping's named child when a name is set. It reads the live value into a new memento and writes
 * the saved value while the property's InUndoRedo flag is raised. It returns the new memento, so
 * applying that one reverses the restore, as long as list positions have not shifted in between.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;

namespace SliderAlignmentMementos
{
    internal class SliderAlignmentMemento : GraphicsMemento
    { 
        /// <summary>
        /// Held as object but written only from a string; Restore changes the slider only when it
        /// equals "Top", "Center" or "Botton" exactly.
        /// </summary>
        private object? alignment;
        private int index;
        private object? childName;

        /// <summary>
        /// This overload leaves childName null, so Restore acts on the list entry itself and never
        /// looks inside a grouping.
        /// </summary>
        public SliderAlignmentMemento(int index, string alignment)
        {
            this.index = index;
            this.alignment = alignment;
        }

        public SliderAlignmentMemento(int index, string childName, string alignment)
        {
            this.index = index;
            this.childName = childName;
            this.alignment = alignment;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {

            // The cast throws if the entry at index is not an IGraphicObject, and the list indexer
            // throws if index is out of range.
            IGraphicObject target = (IGraphicObject)objects[index];
            // A child is looked up only when the entry is a GGrouping and a name is set; a name
            // given for a non-grouping entry is ignored and the entry itself is used.
            if (target is GGrouping && !string.IsNullOrEmpty((string?)childName))
            {
                target = ((GGrouping)target).FindChildByName((string?)childName);
            }
            // The index is turned back into the same strings the comparisons below accept, so the
            // returned memento round-trips: SelectedIndex 2 gives "Botton", which later sets index
            // 2 again. Any index outside 0 to 2 gives an empty string, which matches no branch, so
            // restoring it leaves the selection as it is.
            var current = ((GSlider)target).VerticalAlignment.SelectedIndex switch
            {
                0 => "Top",
                1 => "Center",
                2 => "Botton",
                _ => string.Empty
            };

            Memento.IMemento<List<object>> undo;

            // The reverse memento keeps the same index and child name, so it targets the same
            // object as this one.
            if (string.IsNullOrEmpty((string?)childName))
            {
                undo = new SliderAlignmentMemento(index, current);
            }
            else
            {
                undo = new SliderAlignmentMemento(index, (string)childName, current);
            }

            ((GSlider)target).VerticalAlignment.InUndoRedo = true;
            // The raised flag covers only these assignments and is lowered again right after them.
            if ((((string?)alignment))!.Equals("Top"))
            {
                ((GSlider)target).VerticalAlignment.SelectedIndex = 0;
            }
            else if (((string)alignment).Equals("Center"))
            {
                ((GSlider)target).VerticalAlignment.SelectedIndex = 1;
            }
            else if (((string)alignment).Equals("Botton"))
            {
                ((GSlider)target).VerticalAlignment.SelectedIndex = 2;
            }
            ((GSlider)target).VerticalAlignment.InUndoRedo = false;

            return undo;
        }
    }
}

namespace SliderExpressionMementos
{
    internal class SliderExpressionMemento : GraphicsMemento
    { 
        private object? expression;
        private int index;
        private object? childName;

        public SliderExpressionMemento(int index, string expression)
        {
            this.index = index;
            this.expression = expression;
        }

        public SliderExpressionMemento(int index, string childName, string expression)
        {
            this.index = index;
            this.childName = childName;
            this.expression = expression;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {

            IGraphicObject target = (IGraphicObject)objects[index];
            if (target is GGrouping && !string.IsNullOrEmpty((string?)childName))
            {
                target = ((GGrouping)target).FindChildByName((string?)childName);
            }
            // current is the live Value object, not a copy. Its Expression is read into the
            // reverse memento below, before the new expression is assigned; swapping those steps
            // would capture the restored text instead of the old one.
            var current = ((GSlider)target).Value;

            Memento.IMemento<List<object>> undo;

            if (string.IsNullOrEmpty((string?)childName))
            {
                undo = new SliderExpressionMemento(index, current.Expression);
            }
            else
            {
                undo = new SliderExpressionMemento(index, (string)childName, current.Expression);
            }

            ((GSlider)target).Value.InUndoRedo = true;
            ((GSlider)target).Value.Expression = (string?)expression;
            ((GSlider)target).Value.InUndoRedo = false;

            return undo;
        }
    }
}

namespace AngleDisplayMementos
{
    internal class AngleDisplayMemento : GraphicsMemento
    {
        private double displayAngle;
        private int index;
        private object? childName;

        public AngleDisplayMemento(int index, double displayAngle)
        {
            this.index = index;
            this.displayAngle = displayAngle;
        }

        public AngleDisplayMemento(int index, string childName, double displayAngle)
        {
            this.index = index;
            this.childName = childName;
            this.displayAngle = displayAngle;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {

            IGraphicObject target = (IGraphicObject)objects[index];
            if (target is GGrouping && !string.IsNullOrEmpty((string?)childName))
            {
                target = ((GGrouping)target).FindChildByName((string?)childName);
            }
            // The target must derive from AbstractGObjectWithActionRotatable, or the cast throws.
            var current = ((AbstractGObjectWithActionRotatable)target).GAngle.DisplayAngle;

            Memento.IMemento<List<object>> undo;

            if (string.IsNullOrEmpty((string?)childName))
            {
                // The reverse step is an AngleMementos.AngleMemento built from the current numeric
                // value, not another AngleDisplayMemento.
                undo = new AngleMementos.AngleMemento(index, current.Value);
            }
            else
            {
                undo = new AngleMementos.AngleMemento(index, (string)childName, current.Value);
            }

            ((AbstractGObjectWithActionRotatable)target).GAngle.DisplayAngle.InUndoRedo = true;
            ((AbstractGObjectWithActionRotatable)target).GAngle.DisplayAngle.Value = displayAngle;
            ((AbstractGObjectWithActionRotatable)target).GAngle.DisplayAngle.InUndoRedo = false;

            return undo;
        }
    }
}

namespace AngleRelativeToMementos
{
    internal class AngleRelativeToMemento : GraphicsMemento
    { 
        private int relativeTo;
        private int index;
        private object? childName;

        public AngleRelativeToMemento(int index, int relativeTo)
        {
            this.index = index;
            this.relativeTo = relativeTo;
        }

        public AngleRelativeToMemento(int index, string childName, int relativeTo)
        {
            this.index = index;
            this.childName = childName;
            this.relativeTo = relativeTo;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {

            IGraphicObject target = (IGraphicObject)objects[index];
            if (target is GGrouping && !string.IsNullOrEmpty((string?)childName))
            {
                target = ((GGrouping)target).FindChildByName((string?)childName);
            }
            // The raw selection index is stored and restored with no name mapping, so the saved
            // number must still be a valid position in RelativeTo when Restore runs.
            var current = ((AbstractGObjectWithActionRotatable)target).GAngle.RelativeTo.SelectedIndex;

            Memento.IMemento<List<object>> undo;

            if (string.IsNullOrEmpty((string?)childName))
            {
                // The reverse step is an AngleRelativeToMementos2.RelativeToMemento carrying the
                // old index.
                undo = new AngleRelativeToMementos2.RelativeToMemento(index, current);
            }
            else
            {
                undo = new AngleRelativeToMementos2.RelativeToMemento(index, (string)childName, current);
            }

            ((AbstractGObjectWithActionRotatable)target).GAngle.RelativeTo.InUndoRedo = true;
            ((AbstractGObjectWithActionRotatable)target).GAngle.RelativeTo.SelectedIndex = relativeTo;
            ((AbstractGObjectWithActionRotatable)target).GAngle.RelativeTo.InUndoRedo = false;

            return undo;
        }
    }
}

namespace VideoSourceMementos
{
    internal class VideoSourceMemento : GraphicsMemento
    { 
        private int index;
        private object? sourceFile;
        private object? childName;

        public VideoSourceMemento(int index, string sourceFile)
        {
            this.index = index;
            this.sourceFile = sourceFile;
        }

        public VideoSourceMemento(int index, string childName, string sourceFile)
        {
            this.index = index;
            this.childName = childName;
            this.sourceFile = sourceFile;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {

            IGraphicObject target = (IGraphicObject)objects[index];
            if (target is GGrouping && !string.IsNullOrEmpty((string?)childName))
            {
                target = ((GGrouping)target).FindChildByName((string?)childName);
            }
            // The source path is read from the player's MRL, through SrcFile and SourceFile, to
            // the Expression text.
            var current = ((GVideoPlayer)target).MRL.SrcFile.SourceFile.Expression;

            Memento.IMemento<List<object>> undo;

            if (string.IsNullOrEmpty((string?)childName))
            {
                // The flag below is raised on the MRL object, not on SourceFile, while the nested
                // expression is written.
                undo = new VideoSourceMemento(index, current);
            }
            else
            {
                undo = new VideoSourceMemento(index, (string)childName, current);
            }

            ((GVideoPlayer)target).MRL.InUndoRedo = true;
            ((GVideoPlayer)target).MRL.SrcFile.SourceFile.Expression = (string?)sourceFile;
            ((GVideoPlayer)target).MRL.InUndoRedo = false;

            return undo;
        }
    }
}

namespace VideoPortMementos
{
    internal class VideoPortMemento : GraphicsMemento
    { 
        private int index;
        private object? port;
        private object? childName;

        public VideoPortMemento(int index, string port)
        {
            this.index = index;
            this.port = port;
        }

        public VideoPortMemento(int index, string childName, string port)
        {
            this.index = index;
            this.childName = childName;
            this.port = port;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {

            IGraphicObject target = (IGraphicObject)objects[index];
            if (target is GGrouping && !string.IsNullOrEmpty((string?)childName))
            {
                target = ((GGrouping)target).FindChildByName(((string?)childName));
            }
            // The port is kept as text: the old value is turned into a string here and parsed back
            // with int.Parse on restore. For example, 5004 becomes "5004" and then 5004 again.
            var current = ((GVideoPlayer)target).Port;

            Memento.IMemento<List<object>> undo;

            if (string.IsNullOrEmpty((string?)childName))
            {
                // Text that int.Parse cannot read throws before the flag is lowered, with the
                // reverse memento already built.
                undo = new VideoPortMemento(index, current.Value.ToString());
            }
            else
            {
                undo = new VideoPortMemento(index, (string)childName, current.Value.ToString());
            }

            ((GVideoPlayer)target).Port.InUndoRedo = true;
            ((GVideoPlayer)target).Port.Value = int.Parse((string?)port);
            ((GVideoPlayer)target).Port.InUndoRedo = false;

            // The returned memento holds the port as it stood before this restore.
            return undo;
        }
    }
}
