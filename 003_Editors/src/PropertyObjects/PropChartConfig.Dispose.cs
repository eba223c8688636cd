/*
 * Releases everything a chart configuration owns when it is disposed, then hands off to the base
 * container's disposal. When called with disposing true, it detaches this object's change handlers
 * from each owned property and from the series and category collections and their items. It then
 * disposes each of those objects and nulls its field. The _disposed flag makes repeated calls do
 * nothing, and base.Dispose runs whether or not disposing is true.
 */
using System.Xml.Serialization;
using Kernel.Tag;
using Kernel.Helpers;

using WPFHelpers.Collections;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace Editors.PropertyObjects
{
    public partial class PropChartConfig : AbstractPropertyContainer, IScreenTagProperty
    {
        #region Constructor/Destructor
        /// <summary>
        /// With disposing false, all managed cleanup is skipped and only the base disposal and the
        /// flag update run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The flag is set only after base.Dispose returns, so if the base throws, a later call
            // runs this block again; fields already nulled are then skipped by their null checks.
            if (!_disposed)
            {
                if (disposing)
                {
                    // The chart type is disposed without detaching any handlers, unlike the
                    // properties below.
                    if (_chartType != null)
                    {
                        _chartType.Dispose();
                        _chartType = null;
                    }

                    // Each property detaches both handlers before it is disposed, so it no longer
                    // holds references to this container's methods. Nulling the field lets a
                    // repeated pass skip it.
                    if (m_iInitialPointsCount != null)
                    {
                        m_iInitialPointsCount.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        m_iInitialPointsCount.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        m_iInitialPointsCount.Dispose();
                        m_iInitialPointsCount = null;
                    }

                    if (m_bShowGridBorder != null)
                    {
                        m_bShowGridBorder.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        m_bShowGridBorder.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        m_bShowGridBorder.Dispose();
                        m_bShowGridBorder = null;
                    }

                    // Collection-level handlers are removed before any item is touched. Each item
                    // then detaches its own handlers, is disposed, and its slot is set to null.
                    // Nulling a slot does not change Count, so the index loop visits every item.
                    if (_series != null)
                    {
                        _series.UnregisterOnCollectionChanged(SeriesCollectionChanged);
                        _series.UnregisterOnPropertyChanging(SeriesCollectionChanging);
                        for (int i = 0; i < _series.Count; i++)
                        {
                            _series[i].UnregisterOnPropertyChanging(SerieChanging);
                            _series[i].UnregisterOnPropertyChanged(SerieChanged);
                            _series[i].Dispose();
                            _series[i] = null;
                        }
                        // Clear runs after the collection-level handlers were removed, so emptying
                        // the list raises no SeriesCollectionChanged here.
                        _series.Clear();
                        _series = null;
                    }

                    // Categories follow the same order as series, but each item detaches
                    // Categories_PropertyChanging and Series_PropertyChanged.
                    if (_categories != null)
                    {
                        _categories.UnregisterOnCollectionChanged(CategoriesCollectionChanged);
                        _categories.UnregisterOnPropertyChanging(Categories_PropertyChanging);
                        for (int i = 0; i < _categories.Count; i++)
                        {
                            _categories[i].UnregisterOnPropertyChanging(Categories_PropertyChanging);
                            _categories[i].UnregisterOnPropertyChanged(Series_PropertyChanged);
                            _categories[i].Dispose();
                            _categories[i] = null;
                        }
                        _categories.Clear();
                        _categories = null;
                    }

                    if (m_bShowLine != null)
                    {
                        m_bShowLine.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        m_bShowLine.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        m_bShowLine.Dispose();
                        m_bShowLine = null;
                    }

                    if (m_bHistoricalData != null)
                    {
                        m_bHistoricalData.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        m_bHistoricalData.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        m_bHistoricalData.Dispose();
                        m_bHistoricalData = null;
                    }

                    if (m_bShowVerticalLines != null)
                    {
                        m_bShowVerticalLines.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        m_bShowVerticalLines.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        m_bShowVerticalLines.Dispose();
                        m_bShowVerticalLines = null;
                    }

                    if (m_bShowHorizontalLines != null)
                    {
                        m_bShowHorizontalLines.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        m_bShowHorizontalLines.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        m_bShowHorizontalLines.Dispose();
                        m_bShowHorizontalLines = null;
                    }

                    // This object has no handlers detached here; it is only disposed and released.
                    if (m_dHistoricalDataDates != null)
                    {
                        m_dHistoricalDataDates.Dispose();
                        m_dHistoricalDataDates = null;
                    }

                    // The null-conditional calls let cleanup continue when either field was never
                    // assigned; each is cleared before its reference is dropped.
                    m_dTagsToSubscribe?.Clear();
                    m_dTagsToSubscribe = null;
                    m_dSubscribedTags?.Clear();
                    m_dSubscribedTags = null;
                }
                // Base disposal runs after this class's own objects are released.
                base.Dispose(disposing);
                _disposed = true;
            }
        }
        #endregion
    }
}
