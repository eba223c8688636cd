/*
 * Undoes or redoes a change to a button's corner radius in a list of graphics elements. Restore
 * finds the button by index, or by child name inside a group, and saves its current radius in a
 * new memento. It then writes the stored radius back with InUndoRedo raised around the write and
 * returns the new memento as the inverse step.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace CornerRadiusMementos2
{

    internal class CornerRadiusMemento : GraphicsMemento
    {
        private readonly double originalValue;
        private readonly int graphicsElementIndex;
        /// <summary>
        /// Null or empty means the list element is the button itself; otherwise the name selects a
        /// child of a group.
        /// </summary>
        private readonly string childObjectname;

        public CornerRadiusMemento(int graphicsElementIndex, double originalValue)
        {
            this.graphicsElementIndex = graphicsElementIndex;
            this.originalValue = originalValue;
        }

        public CornerRadiusMemento(int graphicsElementIndex, string childObjectname, double originalValue) : this(graphicsElementIndex, originalValue)
        {
            this.childObjectname = childObjectname;
        }

        public override IMemento<List<object>> Restore(List<object> graphicsElementList)
        {
            IGraphicObject graphicsObject = (IGraphicObject)graphicsElementList[graphicsElementIndex];


            if (graphicsObject is GGrouping && !string.IsNullOrEmpty(childObjectname) )
            {
                graphicsObject = ((GGrouping)graphicsObject).FindChildByName(childObjectname);
            }


            // Read before the write below so the inverse memento holds the value being replaced;
            // the cast throws unless the object is a GButton.
            double originalvalueCR = ((GButton)graphicsObject).CornerRadius.CornerRadius;


            IMemento<List<object>> graphicsElementMemento = null;
            // Keeping the child name lets the inverse memento find the same button on the next
            // call.
            if (string.IsNullOrEmpty(childObjectname))
            {
                graphicsElementMemento = new CornerRadiusMemento(graphicsElementIndex, originalvalueCR);
            }
            else
            {
                graphicsElementMemento = new CornerRadiusMemento(graphicsElementIndex, childObjectname, originalvalueCR);
            }


            ((GButton)graphicsObject).CornerRadius.InUndoRedo = true;
            ((GButton)graphicsObject).CornerRadius.CornerRadius = originalValue;
            ((GButton)graphicsObject).CornerRadius.InUndoRedo = false;

            return graphicsElementMemento;
				
        }
    }
}
