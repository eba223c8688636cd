/*
 * Undoes or redoes a change to a button's pressed-state border thickness in a list of graphics
 * elements. An instance stores four side values, the element's index and an optional child name
 * for a button inside a group. Restore copies the current pressed thickness into a new memento,
 * writes the stored sides back with InUndoRedo raised around the writes, and returns the new
 * memento. Restoring that result puts the previous values back.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace PressedBorderThicknessMementos
{

    internal class PressedBorderThicknessMemento : GraphicsMemento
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

        public PressedBorderThicknessMemento(int graphicsElementIndex, double left, double right, double top, double bottom)
        {
            this.graphicsElementIndex = graphicsElementIndex;
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public PressedBorderThicknessMemento(int graphicsElementIndex, string childObjectname, double left, double right, double top, double bottom) : this(graphicsElementIndex, left, right, top, bottom)
        {
            this.childObjectname = childObjectname;
        }

        public override IMemento<List<object>> Restore(List<object> graphicsElementList)
        {
            // The index must be within the list and the element must implement IGraphicObject, or
            // the indexer or the cast throws.
            IGraphicObject graphicsObject = (IGraphicObject)graphicsElementList[graphicsElementIndex];


            if (graphicsObject is GGrouping && !string.IsNullOrEmpty(childObjectname) )
            {
                graphicsObject = ((GGrouping)graphicsObject).FindChildByName(childObjectname);
            }


            // The cast throws unless the resolved object is a GButton; the clone captures the
            // current sides before they are overwritten below.
            GButtonThickness bThickness = ((GButton)graphicsObject).PressedBorderThickness.Clone() as GButtonThickness;


            IMemento<List<object>> graphicsElementMemento = null;
            if (string.IsNullOrEmpty(childObjectname))
            {
                // The inverse memento keeps the same index, and the child name when set, so
                // successive calls alternate on one button.
                graphicsElementMemento = new PressedBorderThicknessMemento(graphicsElementIndex, bThickness._Left, bThickness._Right, bThickness.Top2, bThickness._Bottom);
            }
            else
            {
                graphicsElementMemento = new PressedBorderThicknessMemento(graphicsElementIndex, childObjectname, bThickness._Left, bThickness._Right, bThickness.Top2, bThickness._Bottom);
            }


            ((GButton)graphicsObject).PressedBorderThickness.InUndoRedo = true;
            ((GButton)graphicsObject).PressedBorderThickness._Left = left;
            ((GButton)graphicsObject).PressedBorderThickness._Right = right;
            ((GButton)graphicsObject).PressedBorderThickness.Top2 = top;
            ((GButton)graphicsObject).PressedBorderThickness._Bottom = bottom;
            ((GButton)graphicsObject).PressedBorderThickness.InUndoRedo = false;

            return graphicsElementMemento;
				
        }
    }
}
