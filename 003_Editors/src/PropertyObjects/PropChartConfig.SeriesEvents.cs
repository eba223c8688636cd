/*
 * Turns series and pie-color notifications into SetChanging/SetChanged calls on "Series" or
 * "PieColors". SeriesCollectionChanged subscribes SerieChanged and SerieChanging to each added
 * serie and unsubscribes removed ones, so edits inside a serie surface as changes to Series.
 * SetSeries swaps in a new collection only when IsSeriesEquals finds a difference. Changes to the
 * ShowTagPicker property are ignored everywhere.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Kernel.Helpers;
using WPFHelpers.Collections;

namespace Editors.PropertyObjects
{
    public partial class PropChartConfig : AbstractPropertyContainer, IComparable, ICloneable, IDisposable, IDataErrorInfo, IScreenTagProperty
	{
	
        #region Events

        void SeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SetChanged("Series");
            // Only Add and Remove adjust subscriptions; other actions such as Replace or Reset
            // just mark Series changed.
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems.Count > 0)
            {
                foreach (object obj in e.NewItems)
                {
                    if (obj is Serie)
                    {
                        ((Serie)obj).RegisterOnPropertyChanged(SerieChanged);
                        ((Serie)obj).RegisterOnPropertyChanging(SerieChanging);
                    }
                    else if (obj is List<Serie>)
                    {
                        foreach (Serie serie in (List<Serie>)obj)
                        {
                            serie.RegisterOnPropertyChanged(SerieChanged);                            
                            serie.RegisterOnPropertyChanging(SerieChanging);

                        }
                    }
                        
                }
            }
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (e.OldItems.Count > 0)
                {
                    // Each old item is cast to Serie; null entries are skipped.
                    foreach (Serie serie in e.OldItems)
                    {
                        if (serie != null)
                        {
                            serie.UnregisterOnPropertyChanged(SerieChanged);
                            serie.UnregisterOnPropertyChanging(SerieChanging);
                        }
                    }
                }
            }
        }
        void SeriesCollectionChanging(object sender, PropertyChangingEventArgs e)
        {
            // During undo/redo the replayed collection change records no new changing state.
            if (InUndoRedo)
                return;
            // m_bCanChanging must be true for a collection change to record a changing state.
            if (!m_bCanChanging)
                return;
            SetChanging("Series");            

        }
        public void SetSeries(PHIObservableCollectionWpf<Serie> collection)
        {
            if (!IsSeriesEquals(collection))
            {
                // Category removal and undo/redo skip the changing notification but still mark
                // Series changed after the swap.
                if (!RemovingChangingCategory && !InUndoRedo)
                {
                    SetChanging("Series");
                }
                Series.SetCollection(collection);
                SetChanged("Series");
            }
        }
        public bool IsSeriesEquals(PHIObservableCollectionWpf<Serie> oFiels)
        {
            // A null on either side counts as unequal, so SetSeries(null) still reaches
            // SetCollection.
            if (oFiels == null || Series == null)
                return false;
            if (oFiels.Count != Series.Count)
                return false;
            // Comparison is positional: the same series in a different order, e.g. [A,B] against
            // [B,A], is unequal.
            for (int i = 0; i < oFiels.Count; i++)
            {
                if (oFiels[i].CompareTo(Series[i]) != 0)
                    return false;
            }
            return true;
        }
        void SerieChanged(object sender, PropertyChangedEventArgs e)
        {
            // Unlike SerieChanging, this handler is silenced while a category is being removed or
            // undo/redo runs.
            if (RemovingChangingCategory)
            {
                return;
            }

            if (InUndoRedo)
            {
                return;
            }

            // Toggling ShowTagPicker on a serie does not mark the chart changed.
            if (e.PropertyName != "ShowTagPicker")
            {
                SetChanged("Series");
            }
        }
        void SerieChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName != "ShowTagPicker")
                SetChanging("Series");
        }
        void ColorsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Color edits are reported under "PieColors", again ignoring ShowTagPicker.
            if (e.PropertyName != "ShowTagPicker")
            {
                SetChanged("PieColors");
            }
        }
        void ColorsChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName != "ShowTagPicker")
                SetChanging("PieColors");
            
        }

        #endregion
    }
	
}
