/*
 * Reverts a graph's title text, kept as the expression string of its title, for undo and redo.
 * Restore resolves the graph by list index, or a named child inside a grouping, and saves the
 * current expression in a new memento. It assigns the stored expression with InUndoRedo raised
 * around the assignment and returns the new memento as the reverse step.
 */
using System.Collections.Generic;
using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Memento;

namespace TitleTextMementos
{
    class TitleTextMemento : GraphicsMemento
    {
        private readonly int objectIndex;
        private readonly object value;
        private readonly object childName;
        public TitleTextMemento(int objectIndex, string value)
        {
            this.objectIndex = objectIndex;
            this.value = value;
        }

        public TitleTextMemento(int objectIndex, string childName, string value)
        {
            this.objectIndex = objectIndex;
            this.value = value;
            this.childName = childName;
        }

        public override IMemento<List<object>> Restore(List<object> obj)
        {
            IGraphicObject graphObject = (IGraphicObject)obj[objectIndex];
            if (graphObject is GGrouping && !string.IsNullOrEmpty((string) childName))
            {
                graphObject = ((GGrouping) graphObject).FindChildByName((string) childName);
            }
            GExpr title = ((GAbstractGraph) graphObject).Title;

            IMemento<List<object>> memento;
            if (string.IsNullOrEmpty((string)childName))
            {
                // The current expression is read before the assignment below. For example, if the
                // stored value is "Sales" and the title reads "Total", the returned memento holds
                // "Total".
                memento = new TitleTextMemento(objectIndex, title.Expression);
            }
            else
            {
                memento = new TitleTextMemento(objectIndex, (string)childName, title.Expression);
            }

            ((GAbstractGraph)graphObject).Title.InUndoRedo = true;
            ((GAbstractGraph)graphObject).Title.Expression = (string)this.value;
            ((GAbstractGraph)graphObject).Title.InUndoRedo = false;

            return memento;
        }
    }
}
