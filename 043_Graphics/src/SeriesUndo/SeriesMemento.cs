/*
 * Restores a chart's series collection and its selected SeriesIndex, and returns a memento holding
 * the collection and index it replaced. The graph is taken by list index, or found by child name
 * inside a GGrouping at that index. Both values are applied while Config.InUndoRedo is true, and
 * SetNotificationChanges runs after both are set.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Editors.PropertyObjects;
using Graphics.Objects.ChartObjects;

using System.Collections.Generic;
using WPFHelpers.Collections;

namespace SeriesUndo
{
    class SeriesMemento : GraphicsMemento
    {
        private int objectIndex;
        private PHIObservableCollectionWpf<Serie> series;
        private object childName;
        /// <summary>
        /// Saved with the series so the selection matches the restored collection; for example,
        /// restoring three series with index 2 sets both together.
        /// </summary>
        private int seriesIndex;
        public SeriesMemento(int objectIndex, PHIObservableCollectionWpf<Serie> series, int seriesIndex)
        {
            this.objectIndex = objectIndex;
            this.series = series;
            this.seriesIndex = seriesIndex;
        }

        public SeriesMemento(int objectIndex, string childName, PHIObservableCollectionWpf<Serie> series, int seriesIndex)
        {
            this.objectIndex = objectIndex;
            this.series = series;
            this.childName = childName;
            this.seriesIndex = seriesIndex;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            IGraphicObject graphicObject = (IGraphicObject)objects[objectIndex];
            // A named lookup applies only when the indexed object is a GGrouping.
            if (!string.IsNullOrEmpty((string)childName) && graphicObject is GGrouping)
            {
                graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
            }

            // The series are cloned, but SeriesIndex is an int read directly when the memento
            // below is built.
            var currentSeries = ((GAbstractGraph)graphicObject).Config.Series.Clone() as PHIObservableCollectionWpf<Serie>;

            Memento.IMemento<List<object>> undoMemento;
            if (string.IsNullOrEmpty((string)childName))
            {
                // The index is read before SeriesIndex is overwritten below, so the returned
                // memento holds the old selection.
                undoMemento = new SeriesMemento(objectIndex, currentSeries, ((GAbstractGraph)graphicObject).Config.SeriesIndex);
            }
            else
            {
                undoMemento = new SeriesMemento(objectIndex, (string)childName, currentSeries, ((GAbstractGraph)graphicObject).Config.SeriesIndex);
            }

            ((GAbstractGraph)graphicObject).Config.InUndoRedo = true;

            ((GAbstractGraph)graphicObject).Config.Series.SetCollection(series);
            ((GAbstractGraph)graphicObject).Config.SeriesIndex = seriesIndex;
            ((GAbstractGraph)graphicObject).Config.SetNotificationChanges();

            ((GAbstractGraph)graphicObject).Config.InUndoRedo = false;
            // SetNotificationChanges ran after both the collection and the index were in place,
            // while InUndoRedo was still true.
            return undoMemento;
        }
    }
}
