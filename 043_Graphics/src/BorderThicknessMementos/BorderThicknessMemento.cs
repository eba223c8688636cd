/*
 * Undoes or redoes a change to a button's border thickness in a list of graphics elements. Each
 * instance stores four side values and the element's index in that list, plus an optional child
 * name for a button inside a group. Restore reads the button's current thickness into a new
 * memento, writes the stored sides back, and returns that new memento. Calling Restore on the
 * result therefore swaps the values back again.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace BorderThicknessMementos
{

    internal class BorderThicknessMemento : GraphicsMemento
    {
        private readonly double left;
        private readonly double right;
        private readonly double top;
        private readonly double bottom;
        private readonly int graphicsElementIndex;
        /// <summary>
        /// Null or empty means the element at the index is itself the button; otherwise it names
        /// the child to look up inside a group.
        /// </summary>
        private readonly string childObjectname;

        public BorderThicknessMemento(int graphicsElementIndex, double left, double right, double top, double bottom)
        {
            this.graphicsElementIndex = graphicsElementIndex;
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public BorderThicknessMemento(int graphicsElementIndex, string childObjectname, double left, double right, double top, double bottom) : this(graphicsElementIndex, left, right, top, bottom)
        {
            this.childObjectname = childObjectname;
        }

        public override IMemento<List<object>> Restore(List<object> graphicsElementList)
        {
            // The index must lie within the list and the element there must implement
            // IGraphicObject, or the indexer or the cast throws.
            IGraphicObject graphicsObject = (IGraphicObject)graphicsElementList[graphicsElementIndex];


            if (graphicsObject is GGrouping && !string.IsNullOrEmpty(childObjectname) )
            {
                graphicsObject = ((GGrouping)graphicsObject).FindChildByName(childObjectname);
            }


            // The cast throws unless the resolved object is a GButton; the clone captures the
            // current sides before they are overwritten below.
            GButtonThickness bThickness = ((GButton)graphicsObject).BorderThickness.Clone() as GButtonThickness;


            IMemento<List<object>> graphicsElementMemento = null;
            if (string.IsNullOrEmpty(childObjectname))
            {
                // The inverse memento keeps the same index, and the child name when there is one,
                // so undo and redo act on the same button.
                graphicsElementMemento = new BorderThicknessMemento(graphicsElementIndex, bThickness._Left, bThickness._Right, bThickness.Top2, bThickness._Bottom);
            }
            else
            {
                graphicsElementMemento = new BorderThicknessMemento(graphicsElementIndex, childObjectname, bThickness._Left, bThickness._Right, bThickness.Top2, bThickness._Bottom);
            }


            ((GButton)graphicsObject).BorderThickness.InUndoRedo = true;
            ((GButton)graphicsObject).BorderThickness._Left = left;
            ((GButton)graphicsObject).BorderThickness._Right = right;
            ((GButton)graphicsObject).BorderThickness.Top2 = top;
            ((GButton)graphicsObject).BorderThickness._Bottom = bottom;
            ((GButton)graphicsObject).BorderThickness.InUndoRedo = false;

            return graphicsElementMemento;
				
        }
    }
}
