/*
 * After deserialization, PropChartConfig replaces any missing collection or property object with a
 * default, so partial saved data still yields a complete chart configuration. It also rebuilds
 * series category values when categories exist but the first series has none.
 * SetNotificationChanges then attaches change handlers to the series and category collections, to
 * each of their items, and to every property object. It dereferences the m_ property objects
 * without null checks, so it relies on them being set, which OnDeserialized ensures for
 * deserialized instances. Changing handlers are attached only under a guard; changed handlers are
 * attached unconditionally.
 */
#region
using System;
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Windows.Threading;
using ConfigSuite.RuntimeConfiguration;
using Kernel.Helpers;
using WPFHelpers.Collections;

#endregion

namespace Editors.PropertyObjects
{
    public partial class PropChartConfig : AbstractPropertyContainer, IScreenTagProperty
    {
        #region Constructor
        /// <summary>
        /// Runs after the serializer has filled this object's fields, so any field absent from the
        /// stream is still null here and receives its default below.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (Categories == null)
                Categories = new PHIObservableCollectionWpf<ChartValue>();
            if (Series == null)
                Series = new PHIObservableCollectionWpf<Serie>();
            // Only Series[0] is inspected. For example, with 3 categories and an empty Series[0],
            // every series goes through UpdateSerie; if Series[0] already has values, no series is
            // updated, even when later ones are empty.
            if (Categories.Count > 0)
                if (Series.Count > 0)
                    if (Series[0].CategoryValues.Count == 0)
                        foreach (var i in Series)
                            UpdateSerie(i);
            // Each missing flag defaults to false; the initial points count defaults to -1.
            if (m_bShowLine == null)
                m_bShowLine = new PropBool {Value = false};
            if (m_bHistoricalData == null)
                m_bHistoricalData = new PropBool {Value = false};
            if (m_iInitialPointsCount == null)
                m_iInitialPointsCount = new PropEditInt {Value = -1};
            if (m_bShowMarkers == null)
            {
                m_bShowMarkers = new PropBool();
                m_bShowMarkers.Value = false;
            }
            if (m_bShowGridBorder == null)
            {
                m_bShowGridBorder = new PropBool();
                m_bShowGridBorder.Value = false;
            }
            if (m_bShowVerticalLines == null)
            {
                m_bShowVerticalLines = new PropBool();
                m_bShowVerticalLines.Value = false;
            }
            if (m_bShowHorizontalLines == null)
            {
                m_bShowHorizontalLines = new PropBool();
                m_bShowHorizontalLines.Value = false;
            }
            // Missing brushes default to black for axis, title and legend, and to transparent for
            // background and data.
            if (m_AxisColor == null)
            {
                m_AxisColor = new PropBrush();
                m_AxisColor.SelectedBrush = Brushes.Black;
            }
            if (m_BackgroundColor == null)
            {
                m_BackgroundColor = new PropBrush();
                m_BackgroundColor.SelectedBrush = Brushes.Transparent;
            }
            if (m_DataColor == null)
            {
                m_DataColor = new PropBrush();
                m_DataColor.SelectedBrush = Brushes.Transparent;
            }
            if (m_TitleColor == null)
            {
                m_TitleColor = new PropBrush();
                m_TitleColor.SelectedBrush = Brushes.Black;
            }
            if (m_LegendColor == null)
            {
                m_LegendColor = new PropBrush();
                m_LegendColor.SelectedBrush = Brushes.Black;
            }
            // The default history window is the hour before deserialization. Deserializing at
            // 10:00 gives 9:00 to 10:00. StartDate reads the clock before EndDate does, so the
            // span is at least one hour. Both tag names start empty.
            if (m_dHistoricalDataDates == null)
                m_dHistoricalDataDates = new PropEditDateTime
                {
                    StartDate = DateTime.Now.AddHours(-1),
                    EndDate = DateTime.Now,
                    IndexCBStart = 0,
                    IndexCBEnd = 0,
                    TagNameStartDate = string.Empty,
                    TagNameEndDate = string.Empty
                };
        }

        /// <summary>
        /// Handlers go on the collections and on the items present at call time; items added later
        /// are not covered by these loops.
        /// </summary>
        public virtual void SetNotificationChanges()
        {
            _series.RegisterOnCollectionChanged(SeriesCollectionChanged);
            _series.RegisterOnPropertyChanging(SeriesCollectionChanging);
            foreach (var i in _series)
            {
                i.RegisterOnPropertyChanged(SerieChanged);
                i.RegisterOnPropertyChanging(SerieChanging);
            }
            _categories.RegisterOnCollectionChanged(CategoriesCollectionChanged);
            _categories.RegisterOnPropertyChanging(Categories_PropertyChanging);
            foreach (var c in _categories)
            {
                // Category items send changed events to Series_PropertyChanged. Their changing
                // events go to Categories_PropertyChanging, the same handler used for the category
                // collection itself.
                c.RegisterOnPropertyChanged(Series_PropertyChanged);
                c.RegisterOnPropertyChanging(Categories_PropertyChanging);
            }

            // Changing handlers are skipped when IsSubscribed is already true or the program is in
            // runtime mode. IsSubscribed is only read in this method, never set.
            if (!IsSubscribed && !Program.IsRuntime)
            {
                m_bShowLine.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_bHistoricalData.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_bShowMarkers.RegisterOnPropertyChanging(ProcessPropertyChanging);
                _chartType.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_iInitialPointsCount.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_bShowGridBorder.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_bShowVerticalLines.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_bShowHorizontalLines.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_BackgroundColor.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_DataColor.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_AxisColor.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_TitleColor.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_LegendColor.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_dHistoricalDataDates.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }

            // Changed handlers are registered whatever the guard above decided, so
            // ProcessPropertyChanged also receives events in runtime mode.
            m_bShowLine.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_bHistoricalData.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_bShowMarkers.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _chartType.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_iInitialPointsCount.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_bShowGridBorder.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_bShowVerticalLines.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_bShowHorizontalLines.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_BackgroundColor.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_DataColor.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_AxisColor.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_TitleColor.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_LegendColor.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_dHistoricalDataDates.RegisterOnPropertyChanged(ProcessPropertyChanged);
        }
        #endregion
    }
}
