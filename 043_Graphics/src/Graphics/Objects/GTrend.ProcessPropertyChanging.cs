/*
 * Forwards change notifications from the trend graphic's child property objects to the hosted
 * trend control. After a change, OnChildPropertyChanged finds the sender by reference, copies the
 * new settings into suiteTrend and its trendObject, and records the change with SetChanged. Before
 * a change, ProcessPropertyChanging reports it with SetChanging under a group name. Anything
 * neither method recognises goes to the base class. The two date tags share throttle timestamps
 * (endTime, lastEndDateChange) that persist between calls.
 */
using Graphics.Objects.Properties;
using Kernel.Tag;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Graphics.Objects
{
    public partial class GTrend : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// Each recognised sender or property is applied and then returns early. Size and
        /// unrecognised senders continue to base.ProcessPropertyChanged.
        /// </summary>
        private void OnChildPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // With no component there is nothing to update, so every notification is dropped,
            // including the base handling.
            if (_component == null)
                return;

            if (e.PropertyName == "IsCommonPropertyEqual")
                return;

            if (sender == trendDefinitions)
            {
                // These selection and layout notifications neither reach the trend control nor
                // mark the object changed.
                if (e.PropertyName == "SelectedItem")
                    return;
                if (e.PropertyName == "SelectedIndex")
                    return;
                if (e.PropertyName == "GroupBoxVisibility")
                    return;
                if (e.PropertyName == "AllowColumnConfig")
                    return;
                if (e.PropertyName == "IsCommonPropertyEqual")
                    return;

                // Any other definitions change copies the whole layout again: grid positions,
                // visibility flags and the multiple-scales flag. This holds no matter which
                // property changed.
                suiteTrend.trendObject.ToolbarGridPosition = TrendDefinitions.ToolbarGridIndex;
                suiteTrend.trendObject.ShowToolbar = TrendDefinitions.ShowToolbar;

                suiteTrend.trendObject.TrendGridPosition = TrendDefinitions.TrendGridIndex;
                suiteTrend.trendObject.TimestampAreaGridPosition = TrendDefinitions.TimestampAreaGridIndex;
                suiteTrend.trendObject.ShowTimestampArea = TrendDefinitions.ShowTimestampArea;
                suiteTrend.trendObject.PenAreaGridPosition = TrendDefinitions.PenAreaGridIndex;
                suiteTrend.trendObject.ShowPenArea = TrendDefinitions.ShowPenArea;

                suiteTrend.trendObject.ShowMultipleScales = TrendDefinitions.ShowMultipleScales;

                SetChanged("TrendDefinitions");

                // Pen-limit and pen-list changes are still recorded by SetChanged above, but they
                // skip the preview rebuild.
                if (e.PropertyName == "LimitAdditionalPens")
                    return;
                if (e.PropertyName == "AdditionalPens")
                    return;

                UpdatePreview();

                return;
            }
            else if (e.PropertyName == "InitialDate")
            {
                // This branch matches the property name from any sender, not only
                // trendDefinitions. endTime holds the time of the last write to the tag, and a new
                // write happens only if more than 700 ms have passed. For example, after a write
                // at 10:00:00.000, a change at 10:00:00.400 is dropped and one at 10:00:00.800 is
                // written. If the tag already holds the value, the timestamp is refreshed, which
                // blocks writes for another 700 ms.
                if (initialDateTag != null)
                {
                    if (initialDateTag.ValueDateTime != suiteTrend.trendObject.InitialDate)
                    {
                        if (endTime < DateTime.Now.AddMilliseconds(-700))
                        {
                            initialDateTag.Value = suiteTrend.trendObject.InitialDate;
                            endTime = DateTime.Now;
                        }
                    }
                    else
                        endTime = DateTime.Now;
                }

                return;
            }
            else if (e.PropertyName == "EndDate")
            {
                // This uses the same 700 ms throttle as the initial date, with lastEndDateChange
                // as its timestamp.
                if (endDateTag != null)
                {
                    if (endDateTag.ValueDateTime != suiteTrend.trendObject.EndDate)
                    {
                        if (lastEndDateChange < DateTime.Now.AddMilliseconds(-700))
                        {
                            endDateTag.Value = suiteTrend.trendObject.EndDate;
                            lastEndDateChange = DateTime.Now;
                        }
                    }
                    else
                        lastEndDateChange = DateTime.Now;
                }

                return;
            }
            else if (sender == Size)
            {
                // The trend control and the content grid get the same dimensions. There is no
                // return here, so base.ProcessPropertyChanged also runs for size changes.
                suiteTrend.Width = Size._Width;
                suiteTrend.Height = Size._Height;
                contentGrid.Width = Size._Width;
                contentGrid.Height = Size._Height;
            }
            else if (sender == backgroundBrush)
            {
                // The static brush is applied first, then CreateGifBackground is given the control
                // the brush was set on.
                suiteTrend.Background = backgroundBrush.SelectedBrush;
                backgroundBrush.CreateGifBackground(suiteTrend);
                SetChanged("Background");
                return;
            }
            else if (sender == backgroundBrush.Expression)
            {
                // The evaluated expression is applied only for a dynamic brush, but the change is
                // recorded either way.
                if (backgroundBrush.IsDynamic)
                {
                    Brush brush;
                    // A null result leaves the current background in place and DynamicChanged
                    // unset.
                    brush = backgroundBrush.ConvertToBrush(true);
                    if (brush != null && suiteTrend != null)
                    {
                        suiteTrend.Background = brush;
                        backgroundBrush.DynamicChanged = true;
                    }
                }
                SetChanged("Background.Expression");
                return;
            }
            else if (sender == plotAreaBrush)
            {
                suiteTrend.trendObject.Plotter.CentralGrid.Background = plotAreaBrush.SelectedBrush;
                plotAreaBrush.CreateGifBackground(suiteTrend.trendObject.Plotter.CentralGrid);
                SetChanged("PlotAreaBrush");

                return;
            }
            else if (sender == plotAreaBrush.Expression)
            {
                if (plotAreaBrush.IsDynamic)
                {
                    Brush brush;
                    brush = plotAreaBrush.ConvertToBrush(true);
                    // Every link down to the plotter is checked before its central grid is
                    // touched.
                    if (brush != null && suiteTrend != null && suiteTrend.trendObject != null && suiteTrend.trendObject.Plotter != null)
                    {
                        suiteTrend.trendObject.Plotter.CentralGrid.Background = brush;
                        plotAreaBrush.DynamicChanged = true;
                    }
                }
                SetChanged("PlotAreaBrush.Expression");

                return;
            }
            else if (sender == numberOfDecimals)
            {
                SetChanged("NumberOfDecimals");
                return;
            }
            else if (sender == trendShownSettings)
            {
                // ShowPenArea comes from TrendDefinitions, and every other flag comes from
                // TrendShownSettings. All of them are passed together, so any single toggle
                // re-applies the full set.
                suiteTrend.trendObject.CustomizeTrend(TrendDefinitions.ShowPenArea, TrendShownSettings.ShowPlay.Value, TrendShownSettings.ShowPause.Value, TrendShownSettings.ShowAddPen.Value,
                    TrendShownSettings.ShowSingleMultiScale.Value, TrendShownSettings.ShowAdjustScale.Value, TrendShownSettings.ShowPensDatagrid.Value,
                    TrendShownSettings.ShowZoomPositive.Value, TrendShownSettings.ShowZoomNegative.Value, TrendShownSettings.ShowCursorColor.Value, TrendShownSettings.ShowTag.Value,
                    TrendShownSettings.ShowDescription.Value, TrendShownSettings.ShowSample.Value, TrendShownSettings.ShowLineStyle.Value, TrendShownSettings.ShowThickness.Value,
                    TrendShownSettings.ShowPenColor.Value, TrendShownSettings.ShowInterpolated.Value, TrendShownSettings.ShowMin.Value, TrendShownSettings.ShowCursorValue.Value,
                    TrendShownSettings.ShowMax.Value, TrendShownSettings.ShowReset.Value, TrendShownSettings.ShowMarker.Value, TrendShownSettings.ShowShowLegend.Value,
                   TrendShownSettings.ShowHide.Value, TrendShownSettings.ShowSPC.Value, TrendShownSettings.ShowRemove.Value, TrendShownSettings.ShowTagValue.Value);
                SetChanged("TrendShownSettings");

                return;
            }

            base.ProcessPropertyChanged(sender, e);
        }

        /// <summary>
        /// This runs before a child value changes and mirrors the sender checks above. Both the
        /// background brush and its expression report under the same name, "TRBackground"; the
        /// plot-area pair reports under "TRPlotAreaBrush".
        /// </summary>
        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (obj == trendDefinitions)
            {
                // These are the same ignored names as in the after-change handler, so no changing
                // notice is raised for them.
                if (e.PropertyName == "SelectedItem")
                    return;
                if (e.PropertyName == "SelectedIndex")
                    return;
                if (e.PropertyName == "GroupBoxVisibility")
                    return;
                if (e.PropertyName == "AllowColumnConfig")
                    return;

                SetChanging("TrendDefinitions");
                return;
            }
            else if (obj == trendShownSettings)
            {
                SetChanging("TrendShownSettings");
                return;
            }
            else if (obj == backgroundBrush)
            {
                SetChanging("TRBackground");
                return;
            }
            else if (obj == backgroundBrush.Expression)
            {
                SetChanging("TRBackground");
                return;
            }
            else if (obj == plotAreaBrush)
            {
                SetChanging("TRPlotAreaBrush");
                return;
            }
            else if (obj == plotAreaBrush.Expression)
            {
                SetChanging("TRPlotAreaBrush");
                return;
            }
            else if (obj == numberOfDecimals)
            {
                // For the decimals object this calls SetChanged, with the name
                // "INumberOfDecimals", not SetChanging.
                SetChanged("INumberOfDecimals");
                return;
            }

            // Senders not matched above, including Size, are handled by the base class.
            base.ProcessPropertyChanging(obj, e);

        }
    }
}
