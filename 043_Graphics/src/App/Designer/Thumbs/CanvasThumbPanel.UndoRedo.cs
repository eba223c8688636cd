/*
 * Records undo/redo state for a thumb panel's graphic objects. CaptureState walks a grouping and
 * pushes one StateStack entry per child, holding both the live and the cloned location and size.
 * ApplyUndoRedo then turns each entry into an undo record through the GView that is the owner
 * element's DataContext. InUndoRedo flags on the live values are raised during capture and cleared
 * during apply, so the two calls run in that order. Point-based objects follow a parallel path:
 * RefreshSavedPoints snapshots the points, then CreatePointUndoRedo emits records from that
 * snapshot.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.Thumbs;

namespace App.Designer.Thumbs
{
    internal partial class CanvasThumbPanel : ControlThumb, IDisposable
    {
        /// <summary>
        /// Walks depth-first: a nested grouping gets its own entry with only GraphicObject set, and
        /// its children are pushed right after it; a null grouping adds nothing.
        /// </summary>
        private void CaptureState(GGrouping a)
        {
            if (a == null)
            {
                return;
            }

            foreach (AbstractGObject b in a.Children)
            {
                // The object this panel is bound to is left out of the captured entries.
                if (b == GraphicObject)
                {
                    continue;
                }

                StateStack.Add(new CanvasThumbPanel());
                StateStack[StateStack.Count - 1].GraphicObject = b;

                if (b is GGrouping)
                {
                    CaptureState(b as GGrouping);
                    continue;
                }

                // SavedLocationValue and SavedSizeValue keep references to the live objects, while
                // SavedLocation and SavedSize below hold clones taken at capture time.
                StateStack[StateStack.Count - 1].SavedLocationValue = b.Location;

                if (StateStack[StateStack.Count - 1].SavedLocationValue != null)
                {
                    StateStack[StateStack.Count - 1].SavedLocationValue.DisplayTopTag.InUndoRedo = true;
                    StateStack[StateStack.Count - 1].SavedLocationValue.DisplayLeftTag.InUndoRedo = true;
                }

                StateStack[StateStack.Count - 1].SavedSizeValue = b.Size;

                if (StateStack[StateStack.Count - 1].SavedSizeValue != null)
                {
                    StateStack[StateStack.Count - 1].SavedSizeValue.DisplayWidthTag.InUndoRedo = true;
                    StateStack[StateStack.Count - 1].SavedSizeValue.DisplayHeightTag.InUndoRedo = true;
                }

                StateStack[StateStack.Count - 1].SavedLocation = b.Location.Clone() as GLocation;
                StateStack[StateStack.Count - 1].SavedSize = b.Size.Clone() as GSize;

                StateStack[StateStack.Count - 1].GraphicObject = b;

                // Live width and height are flagged only when a size exists; left and top are
                // flagged for every leaf, and ApplyUndoRedo clears these flags later.
                if (StateStack[StateStack.Count - 1].SavedSizeValue != null)
                {
                    ((AbstractGObject)StateStack[StateStack.Count - 1].GraphicObject).Size.Width.InUndoRedo = true;
                    ((AbstractGObject)StateStack[StateStack.Count - 1].GraphicObject).Size.Height.InUndoRedo = true;
                }

                ((AbstractGObject)StateStack[StateStack.Count - 1].GraphicObject).Location.Left.InUndoRedo = true;
                ((AbstractGObject)StateStack[StateStack.Count - 1].GraphicObject).Location.Top.InUndoRedo = true;
            }
        }

        private void ApplyUndoRedo()
        {
            // After each record is created, the live values lose their InUndoRedo flag while the
            // four display tags are set to true.
            foreach (CanvasThumbPanel item in StateStack)
            {
                // Each record's data holds the saved size first, then the saved location.
                List<object> Data = new List<object>();

                Data.Add(item.SavedSize);
                Data.Add(item.SavedLocation);
                ((GView)((FrameworkElement)OwnerElement).DataContext).CreateThumbUndoRedo((IGraphicObject)item.GraphicObject, Data, this);

                ((AbstractGObject)item.GraphicObject).Location.Top.InUndoRedo = false;
                ((AbstractGObject)item.GraphicObject).Location.Left.InUndoRedo = false;
                ((AbstractGObject)item.GraphicObject).Size.Width.InUndoRedo = false;
                ((AbstractGObject)item.GraphicObject).Size.Height.InUndoRedo = false;

                ((AbstractGObject)item.GraphicObject).Location.DisplayTopTag.InUndoRedo = true;
                ((AbstractGObject)item.GraphicObject).Location.DisplayLeftTag.InUndoRedo = true;
                ((AbstractGObject)item.GraphicObject).Size.DisplayWidthTag.InUndoRedo = true;
                ((AbstractGObject)item.GraphicObject).Size.DisplayHeightTag.InUndoRedo = true;
            }
        }

        public void RefreshSavedPoints()
        {
            // Each old snapshot point is disposed before it is removed, so the Clear that follows
            // finds the list already empty.
            while (SavedPoints.Count > 0)
            {
                SavedPoints[0].Dispose();
                SavedPoints[0] = null;
                SavedPoints.RemoveAt(0);
            }

            SavedPoints.Clear();

            // The cast requires GraphicObject to hold points; one clone is stored per live point,
            // in the same order.
            foreach (GPosition item in ((AbstractGObjectWithPoints)GraphicObject).Points)
            {
                SavedPoints.Add(item.Clone() as GPosition);
            }
        }

        public void CreatePointUndoRedo()
        {
            List<object> Data = new List<object>();

            int Index = 0;

            foreach (GPosition item in SavedPoints)
            {
                // Every saved point except the one at PointIndex yields a record; with three saved
                // points and PointIndex 1, records are made for indices 0 and 2.
                if (Index != PointIndex)
                {
                    // Data is refilled for each point in a fixed order: index, saved position,
                    // saved location, pending value.
                    Data.Clear();
                    Data.Add(Index);
                    Data.Add(item);
                    Data.Add(SavedLocation);
                    Data.Add(PendingValue);

                    ((GView)((FrameworkElement)OwnerElement).DataContext).CreateThumbUndoRedo((IGraphicObject)GraphicObject, Data, this);
                }

                Index += 1;
            }
        }
    }
}
