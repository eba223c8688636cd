/*
 * Restores a chart's categories and series collections from a saved snapshot, and returns a new
 * memento of the same kind that holds the collections it replaced, so restoring that one swaps
 * them back. The target is found by its position in the list passed to Restore. When a child name
 * was given, it is found by that name inside a GGrouping at that position. The stored collections
 * are applied while the graph's Config has InUndoRedo set.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Editors.PropertyObjects;
using Graphics.Objects.ChartObjects;

using System.Collections.Generic;
using WPFHelpers.Collections;

namespace CategoriesSeriesUndo
{
    class CategoriesSeriesMemento : GraphicsMemento
    {
        /// <summary>
        /// Position of the target in the list handed to Restore; the returned memento is built with
        /// the same index.
        /// </summary>
        private int objectIndex;
        private PHIObservableCollectionWpf<ChartValue> categories;
        private PHIObservableCollectionWpf<Serie> series;
        /// <summary>
        /// Stored as object and cast to string when read; null or empty means objects[objectIndex]
        /// is itself the graph.
        /// </summary>
        private object childName;
        public CategoriesSeriesMemento(int objectIndex, PHIObservableCollectionWpf<ChartValue> categories, PHIObservableCollectionWpf<Serie> series)
        {
            this.objectIndex = objectIndex;
            this.categories = categories;
            this.series = series;
        }

        public CategoriesSeriesMemento(int objectIndex, string childName, PHIObservableCollectionWpf<ChartValue> categories, PHIObservableCollectionWpf<Serie> series)
        {
            this.objectIndex = objectIndex;
            this.categories = categories;
            this.series = series;
            this.childName = childName;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            IGraphicObject graphicObject = (IGraphicObject)objects[objectIndex];
            // A non-empty name on an object that is not a GGrouping is ignored, and that object is
            // used directly. If FindChildByName yields null, the cast to GAbstractGraph gives null
            // and the Config access throws.
            if (!string.IsNullOrEmpty((string)childName) && graphicObject is GGrouping)
            {
                graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
            }

            // Clones are taken before SetCollection runs below, so the returned memento keeps the
            // state from before this restore.
            var currentCategories = ((GAbstractGraph)graphicObject).Config.Categories.Clone() as PHIObservableCollectionWpf<ChartValue>;
            var currentSeries = ((GAbstractGraph)graphicObject).Config.Series.Clone() as PHIObservableCollectionWpf<Serie>;

            Memento.IMemento<List<object>> undoMemento;
            // The returned memento keeps the same addressing; for example, index 3 with child
            // "Chart1" later resolves to the same child of the same grouping.
            if (string.IsNullOrEmpty((string)childName))
            {
                undoMemento = new CategoriesSeriesMemento(objectIndex, currentCategories, currentSeries);
            }
            else
            {
                undoMemento = new CategoriesSeriesMemento(objectIndex, (string)childName, currentCategories, currentSeries);
            }

            ((GAbstractGraph)graphicObject).Config.InUndoRedo = true;

            ((GAbstractGraph)graphicObject).Config.Categories.SetCollection(categories);
            ((GAbstractGraph)graphicObject).Config.Series.SetCollection(series);
            ((GAbstractGraph)graphicObject).Config.SetNotificationChanges();

            ((GAbstractGraph)graphicObject).Config.InUndoRedo = false;
            // The config now holds the stored collections. SetNotificationChanges ran once, after
            // both collections were replaced, and InUndoRedo is false again.
            return undoMemento;
        }
    }
}
