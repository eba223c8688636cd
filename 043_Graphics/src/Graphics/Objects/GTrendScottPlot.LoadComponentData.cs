/*
 * Prepares a trend plot for display and then sets its time window once the plot has loaded.
 * LoadComponentData stops early if the object is disposed or CheckViability fails. When the object
 * is not subscribed, it only applies background and plot-area brushes. Otherwise it reads history
 * for the initial pens over the initial duration ending now, sets each pen's scale from its tag
 * type, and adds the pens to the plot. It then hooks Loaded, and OnPlotLoaded unhooks itself and
 * places the visible window using the initial and end date tags or their text.
 */
#region Using directives

using ConfigSuite.AttributeHelper;
using Kernel.Tag;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Graphics.Objects.Properties;
using Graphics.Objects.Trend;
using Kernel.AppClient;
using WPFHelpers.Collections;
using ConfigSuite.RuntimeConfiguration;
using ConfigSuite.ProjectSettings;
using Kernel.History;
using System.Threading;

#endregion Using directives

namespace Graphics.Objects
{
    /// <summary>
    ///     GTrendScottPlot class
    /// </summary>
    public partial class GTrendScottPlot : AbstractGObjectWithoutAction, IEventHandler
    {
        #region Methods (2)

        // Protected methods (1) 

        /// <summary>
        /// Loads the component data.
        /// </summary>
        protected override void LoadComponentData()
        {
            if (disposed)
                return;

            if (!CheckViability())
                return;

            base.LoadComponentData();

            // Used both for the history window and for the plot update when not in runtime.
            var initialDuration = trendDefinitions.InitialDuration;

            trendObject.LoadInfos(trendDefinitions.ShowMultipleScales, TrendDefinitions.ShowToolbar, TrendDefinitions.ShowTimestampArea, TrendDefinitions.ShowPenArea);

            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                UpdatePlot(initialDuration);

            Background?.UpdateImageSource();
            PlotAreaBrush?.UpdateImageSource();

            // When not subscribed, a null brush is replaced by a Transparent one before the
            // brushes are applied, and the method returns before any history or pen work. The
            // plot-area brush is cast with as, so a brush that is not a SolidColorBrush is passed
            // as null.
            if (!IsSubscribed)
            {
                if (backgroundBrush == null)
                {
                    backgroundBrush = new GPropBrush();
                    backgroundBrush.SelectedBrush = System.Windows.Media.Brushes.Transparent;
                }

                if (plotAreaBrush == null)
                {
                    plotAreaBrush = new GPropBrush();
                    plotAreaBrush.SelectedBrush = System.Windows.Media.Brushes.Transparent;
                }

                trendObject.UpdateBrushes(backgroundBrush.SelectedBrush, plotAreaBrush.SelectedBrush as System.Windows.Media.SolidColorBrush);
                return;
            }

            trendObject.SpcThickness = TrendDefinitions.SpcThickness;
            trendObject.SpcLineIndex = TrendDefinitions.SpcIndexLineStyle;

            // History is requested from endDate minus the duration up to endDate; with a one-hour
            // duration at 10:00, that is 09:00 to 10:00.
            var endDate = DateTime.Now;
            HistoryItem[] historyTagHistoryStruct = null;

            var tagList = TrendDefinitions.InitialPens.Select(a => a.TagName).ToList();

            if (tagList.Count > 0)
            {
                historyTagHistoryStruct = HistoryClientHelper.getTagsHistory(tagList, endDate - initialDuration, endDate, 1);
                // The history client is closed right after the single fetch for all pens.
                HistoryClientHelper.Close();

                // A null result becomes an empty array, so AddPen always gets an array.
                if (historyTagHistoryStruct == null)
                    historyTagHistoryStruct = new HistoryItem[0];

                // Clears pens left from any earlier load before the configured pens are added
                // again.
                trendObject.RemoveAllPens();

                foreach (Pena pen in TrendDefinitions.InitialPens)
                {
                    string tagType = ViewerTagManager.GetTagType(pen.OriginalTag);

                    if (tagType == "Boolean")
                    {
                        // Boolean tags get 0.2 of margin beyond the values 0 and 1.
                        pen.InitialMin = -0.2;
                        pen.InitialMax = 1.2;
                    }
                    else if (tagType == "Integer" || tagType == "Float")
                    {
                        // A tag's MinValue and MaxValue are used only if their text parses as a
                        // double. Otherwise the pen keeps the limit it already had.
                        double calculatedDefaultMin;

                        if (double.TryParse(ViewerTagManager.GetTagProperty(pen.OriginalTag, (int)PropArrayNames.MinValue, false).Value.ToString(), out calculatedDefaultMin))
                        {
                            pen.InitialMin = calculatedDefaultMin;
                        }

                        double calculatedDefaultMax;

                        if (double.TryParse(ViewerTagManager.GetTagProperty(pen.OriginalTag, (int)PropArrayNames.MaxValue, false).Value.ToString(), out calculatedDefaultMax))
                        {
                            pen.InitialMax = calculatedDefaultMax;
                        }
                    }

                    trendObject.AddPen(pen, historyTagHistoryStruct);

                    // The decimals setting is assigned to the pen after it has been added to the
                    // plot.
                    pen.NumberOfDecimals = NumberOfDecimals.Value;
                }
            }
            else
            {
                // With no pens configured, the plot shows a single scale.
                trendObject.ShowSingleScale();
            }

            if (trendDefinitions.StartCursor)
                trendObject.SetCursor(TrendDefinitions.InitialDuration.Divide(90));

            trendObject.Loaded += OnPlotLoaded;
        }

        #endregion Methods

        /// <summary>
        ///Trend viewer load
        /// </summary>
        void OnPlotLoaded(object sender, RoutedEventArgs e)
        {
            if (trendObject == null)
            {
                return;
            }

            // Unsubscribing first makes this handler run once for each subscription.
            trendObject.Loaded -= OnPlotLoaded;
            try
            {
                trendObject.InitTimerAddFakePoints();

                // If both date texts are empty, only the fake-point timer is started.
                if (string.IsNullOrEmpty(trendObject.TagInitialDate) && string.IsNullOrEmpty(trendObject.TagEndDate))
                {
                    return;
                }

                TimeSpan initialDuration = trendDefinitions.InitialDuration;
                DateTime? startDate = null;
                bool useInitialDate = false;

                if (initialDateTag != null)
                {
                    if (endDateTag == null)
                    {
                        useInitialDate = true;
                    }
                    else
                    {
                        // The initial date tag takes priority only if its value differs from the
                        // stored initialDateValue.
                        useInitialDate = initialDateValue != initialDateTag.ValueDateTime;
                    }
                }

                if (useInitialDate)
                {
                    startDate = initialDateTag.ValueDateTime;
                }
                else if (endDateTag != null)
                {
                    // An end date tag yields a start date that is one duration before the end.
                    startDate = endDateTag.ValueDateTime - TrendDefinitions.InitialDuration;
                }
                else if (!string.IsNullOrEmpty(trendObject.TagEndDate) && !trendObject.TagEndDate.StartsWith('#'))
                {
                    string dateFormat = ProjectSettingsHandler.DateTimeFormatWithSeparator;
                    startDate = DateTime.ParseExact(trendObject.TagEndDate, dateFormat, System.Threading.Thread.CurrentThread.CurrentCulture) - TrendDefinitions.InitialDuration;
                }
                else if (!string.IsNullOrEmpty(trendObject.TagInitialDate) && !trendObject.TagInitialDate.StartsWith('#'))
                {
                    string dateFormat = ProjectSettingsHandler.DateTimeFormatWithSeparator;
                    startDate = DateTime.ParseExact(trendObject.TagInitialDate, dateFormat, System.Threading.Thread.CurrentThread.CurrentCulture);
                }

                if (startDate.HasValue)
                {
                    // The window runs from the start date to one duration later. The same bounds,
                    // as OLE dates, become the X limits.
                    trendObject.UpdateTime(startDate.Value + initialDuration, initialDuration, "", 2);
                    trendObject.SetLimitsX(startDate.Value.ToOADate(), (startDate.Value + initialDuration).ToOADate());
                    trendObject.SetLimitsY();
                }
            }
            catch { }
        }
    }
}
