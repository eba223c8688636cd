/*
 * Swaps a chart config's StrCategories string for a saved value, and returns a memento holding the
 * string that was there before, so undo and redo can bounce between the two. The graph is looked
 * up by index in the object list, or by child name inside a GGrouping at that index.
 */
using Graphics.Objects.ChartObjects;
using Editors;
using Graphics.Mementos;
using Graphics.Objects;
using System.Collections.Generic;

namespace CategoriesTextUndo
{
    class StrCategoriesMemento : GraphicsMemento
    {
        private int objectIndex;
        /// <summary>
        /// Typed as object but always set from a string parameter and cast back to string in
        /// Restore.
        /// </summary>
        private object strCategories;
        private object childName;
        public StrCategoriesMemento(int objectIndex, string strCategories)
        {
            this.objectIndex = objectIndex;
            this.strCategories = strCategories;
        }

        public StrCategoriesMemento(int objectIndex, string childName, string strCategories)
        {
            this.objectIndex = objectIndex;
            this.strCategories = strCategories;
            this.childName = childName;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            IGraphicObject graphicObject = (IGraphicObject)objects[objectIndex];
            // When a name is given but the indexed object is not a GGrouping, the object itself is
            // treated as the graph.
            if (!string.IsNullOrEmpty((string)childName) && graphicObject is GGrouping)
            {
                graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
            }

            // Captured before the assignment below; otherwise the returned memento would hold the
            // value being restored.
            string currentStrCategories = ((GAbstractGraph)graphicObject).Config.StrCategories.Clone() as string;

            Memento.IMemento<List<object>> undoMemento;
            // An empty or null child name selects the two-argument constructor, so the returned
            // memento also addresses the list entry directly.
            if (string.IsNullOrEmpty((string)childName))
            {
                undoMemento = new StrCategoriesMemento(objectIndex, currentStrCategories);
            }
            else
            {
                undoMemento = new StrCategoriesMemento(objectIndex, (string)childName, currentStrCategories);
            }

            ((GAbstractGraph)graphicObject).Config.InUndoRedo = true;
            ((GAbstractGraph)graphicObject).Config.StrCategories = (string)strCategories;
            ((GAbstractGraph)graphicObject).Config.InUndoRedo = false;

            // InUndoRedo was raised only around the StrCategories assignment.
            return undoMemento;
        }
    }
}
