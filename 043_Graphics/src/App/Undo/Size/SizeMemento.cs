/*
 * Undoes a resize of one graphic object by restoring its height and width. Restore finds the
 * object by list index or, inside a grouping, by child name, records its current size in a new
 * memento and then writes back the saved values. Objects derived from AbstractGObjectWithPoints
 * keep their size but still yield a memento.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System;
using System.Collections.Generic;

namespace App.Undo.Size
{
    internal class SizeMemento : GraphicsMemento
    {
        private int Index;
        private double PrevH;
        private double PrevW;

        private object name = null;

        public SizeMemento(int index, double height, double width)
        {
            Index = index;
            PrevH = height;
            PrevW = width;
        }

        /// <summary>
        /// The arguments here run index, name, height, width. The other constructor takes no name,
        /// so name stays null and no child lookup happens.
        /// </summary>
        public SizeMemento(int index, string name, double _height, double _width)
            : this(index, _height, _width)
        {
            this.name = name;
        }

        public override IMemento<List<object>> Restore(List<object> state)
        {
            IGraphicObject go = (IGraphicObject)state[Index];

            if (go is GGrouping && !string.IsNullOrEmpty((string)name))
                go = ((GGrouping)go).FindChildByName((string)this.name);

            SizeMemento r = new SizeMemento(
                Index,
                (string)name,
                go.Size._Height,
                go.Size._Width);

            go.Location.Top.InUndoRedo = true;
            go.Location.Left.InUndoRedo = true;
            go.Size.Width.InUndoRedo = true;
            go.Size.Height.InUndoRedo = true;

            if (!(go is AbstractGObjectWithPoints))
            {
                go.Size.Height.Value = PrevH;
                go.Size.Width.Value = PrevW;
            }

            go.Location.Top.InUndoRedo = false;
            go.Location.Left.InUndoRedo = false;
            go.Size.Width.InUndoRedo = false;
            go.Size.Height.InUndoRedo = false;

            return r;
        }
    }
}
