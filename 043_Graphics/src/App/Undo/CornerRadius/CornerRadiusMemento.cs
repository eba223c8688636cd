/*
 * Undoes a corner-radius change on one graphic object. Restore takes the object from the state
 * list by index, or a named child of a grouping, and finds its CornerRadius property by
 * reflection. It then writes the saved radius back and returns a new memento holding the radius it
 * replaced, so restoring that memento reverses this one.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace App.Undo.CornerRadius
{
    internal class CornerRadiusMemento : GraphicsMemento
    {
        private readonly int Index;
        private readonly double OldCornerRadius;
        private readonly object nameOfItem;

        public CornerRadiusMemento(int index, double o, string name = null)
        {
            this.Index = index;
            this.OldCornerRadius = o;
            this.nameOfItem = name;
        }

        public override IMemento<List<object>> Restore(List<object> state)
        {
            IGraphicObject go = (IGraphicObject)state[Index];

            // The name redirects the lookup only when the item is a grouping; for any other item
            // it is ignored.
            if (go is GGrouping && !string.IsNullOrEmpty((string)nameOfItem))
                go = ((GGrouping)go).FindChildByName((string)this.nameOfItem);

            if (go == null) return null;

            // The lookup needs a property named CornerRadius of exactly type GCornerRadius. If it
            // is absent or holds null, nothing changes and null is returned.
            var fi = go.GetType().GetProperty("CornerRadius", typeof(GCornerRadius));
            GCornerRadius corner;
            if (fi != null &&
                (corner = fi.GetValue(go) as GCornerRadius) != null)
            {
                // The flag is set here while the value is restored, and lowered again afterwards,
                // so the next change to this corner runs with it cleared.
                corner.InUndoRedo = true;
                CornerRadiusMemento r = new CornerRadiusMemento(Index, corner.CornerRadius, (string)this.nameOfItem);
                corner.CornerRadius = OldCornerRadius;
                corner.InUndoRedo = false;
                return r;
            }

            return null;
        }
    }
}
