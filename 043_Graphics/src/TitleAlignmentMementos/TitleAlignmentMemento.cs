/*
 * Reverts a graph's title horizontal alignment, stored as the selected index of its alignment
 * property. Restore locates the graph by list index, or a named child of a grouping, and records
 * the current index in a new memento. It then sets the stored index and returns the new memento.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Memento;

namespace TitleAlignmentMementos
{
    class TitleAlignmentMemento : GraphicsMemento
    {
        private readonly int objectIndex;

        private readonly int selectedIndex;
        private readonly object childName;
        public TitleAlignmentMemento(int objectIndex, int selectedIndex)
        {
            this.objectIndex = objectIndex;
            this.selectedIndex = selectedIndex;
        }

        public TitleAlignmentMemento(int objectIndex, string childName, int selectedIndex)
        {
            this.objectIndex = objectIndex;
            this.selectedIndex = selectedIndex;
            this.childName = childName;
        }

        public override IMemento<List<object>> Restore(List<object> obj)
        {
            IGraphicObject graphObject = (IGraphicObject)obj[objectIndex];
            if (graphObject is GGrouping && !string.IsNullOrEmpty((string) childName))
            {
                graphObject = ((GGrouping) graphObject).FindChildByName((string) childName);
            }
            // Example: the stored index is 2 and the current one is 0. This call sets 2 and
            // returns a memento holding 0, whose own Restore sets 0 back and returns one holding
            // 2.
            int currentSelectedIndex = ((GAbstractGraph) graphObject).TitleHorizontalAlignment.SelectedIndex;

            IMemento<List<object>> memento;
            // A null or empty childName makes the inverse memento target the list object itself,
            // just as this one does.
            if (string.IsNullOrEmpty((string)childName))
            {
                memento = new TitleAlignmentMemento(objectIndex, currentSelectedIndex);
            }
            else
            {
                memento = new TitleAlignmentMemento(objectIndex, (string)childName, currentSelectedIndex);
            }

            ((GAbstractGraph)graphObject).TitleHorizontalAlignment.InUndoRedo = true;
            ((GAbstractGraph)graphObject).TitleHorizontalAlignment.SelectedIndex = this.selectedIndex;
            ((GAbstractGraph)graphObject).TitleHorizontalAlignment.InUndoRedo = false;

            return memento;
        }
    }
}
