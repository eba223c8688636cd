/*
 * Restores a trend display to its configured initial state. It stops updates, then reconciles the
 * live pens with the initial pen definitions by removing extra pens and adding missing ones. Next
 * it resets each initial pen's statistics, appearance and collected points. Finally it pauses the
 * trend, restores scale layout, duration and cursor color, and refits the time axis. Nothing after
 * the thread shutdown runs unless the suite trend, its trend object and the trend definitions are
 * all present.
 */
using Graphics.Objects.Trend;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Tag;
using Microsoft.Research.DynamicDataDisplay.DataSources.OneDimensional;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System.Windows;
using System.Collections.ObjectModel;
using ConfigSuite.AttributeHelper;

namespace Graphics.Objects
{
    public partial class GTrend : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
    {
        public override void SetObjectInitValues()
        {
            base.SetObjectInitValues();

            // Updates and online point handling are stopped first, and this happens even when the
            // checks below end the method early.
            StopUpdateThread();
            suiteTrend?.FinalizeThread();
            suiteTrend?.FinalizeOnlinePoints();

            if (suiteTrend == null || suiteTrend.trendObject == null)
                return;
            if (TrendDefinitions == null)
                return;

            suiteTrend.trendObject.RegisterUpdateAllScalesEvent(true);
            suiteTrend.trendObject.Reset();

            // Pens on the trend that are not in the initial set are removed. ToList fixes the set
            // before the loop, so enumeration does not run over Penas while pens are being
            // removed.
            IEnumerable<IPena> penasToRemove = suiteTrend.trendObject.Penas.Except<IPena>(TrendDefinitions.InitialPens).ToList();
            foreach (IPena pena in penasToRemove)
                RemovePen(pena.Tag);

            IEnumerable<IPena> newPens = TrendDefinitions.InitialPens.Except<IPena>(suiteTrend.trendObject.Penas).ToList();
            foreach (IPena newPen in newPens)
            {
                // Only concrete Pena instances are added, with their min/max scale reset first;
                // other IPena implementations are skipped.
                Pena pena = newPen as Pena;
                if (pena == null)
                    continue;
                pena.ResetMinMaxScale();
                AddPenToTrend(pena);
            }

            foreach (Pena pena in TrendDefinitions.InitialPens)
            {
                // SPC statistics are copied back from the stored initial values on every pen,
                // unconditionally.
                pena.IsCached = true;
                pena.SPC_Min = pena.InitialSpcMin;
                pena.SPC_Max = pena.InitialSpcMax;
                pena.SPC_Average = pena.InitialSpcAvg;
                pena.SPC_StandardDeviation = pena.InitialSpcDev;
                pena.Spc_StandardDeviationSigmaIndex = pena.InitialSpcDevSigma;

                // Each appearance setter is called, by OriginalTag, only when the current value
                // differs from the initial one.
                if (pena.Description != pena.InitialDescription)
                    SetPenaDescription(pena.OriginalTag, pena.InitialDescription);
                if (pena.IndexLineStyle != pena.InitialLineStyle)
                    SetPenaLineStyle(pena.OriginalTag, pena.InitialLineStyle);
                if (!(pena.Thickness == pena.InitialThickness))
                    SetPenaThickness(pena.OriginalTag, pena.InitialThickness);

                if (pena.GPenColor.SelectedBrushDesc != pena.InitialColor)
                {
                    // If the initial color is missing from the pen's color list, it is appended
                    // and its new index is used. For example, with list [A, B] and initial color
                    // C, C becomes index 2 and PenColorValue is set to 2.
                    int colorIndex = pena.PenColors.IndexOf(pena.InitialColor);
                    if (colorIndex < 0)
                    {
                        pena.PenColors.Add(pena.InitialColor);
                        colorIndex = pena.PenColors.IndexOf(pena.InitialColor);
                    }
                    SetPenaPenColor(pena.OriginalTag, pena.InitialColor);
                    if (pena.PenColorValue != colorIndex && colorIndex >= 0)
                        pena.PenColorValue = colorIndex;
                }

                if (pena.IsInterpol != pena.InitialInterpolate)
                    SetPenaInterpolated(pena.OriginalTag, pena.InitialInterpolate);
                if (pena.IndexMarkerType != pena.InitialMarker)
                    SetPenaMarker(pena.OriginalTag, pena.InitialMarker);
                if (pena.ShowInLegend != pena.InitialShowLegend)
                    SetPenaShowLegend(pena.OriginalTag, pena.InitialShowLegend);

                // Clears the pen's plotted data and any pending points, so the trend starts empty.
                pena.Source.Collection.Clear();
                if (pena.PointsToAdd != null)
                    pena.PointsToAdd.Clear();

                // HidePen is called with false only for pens currently marked hidden.
                if (pena.IsHide)
                    suiteTrend.trendObject.HidePen(pena, false);
                pena.Initialized = false;
            }

            Pause();

            // The multiple-scales flag is written only when the viewport's current state differs
            // from the initial setting.
            if (TrendDefinitions.InitialShowMultipleScales)
            {
                if (!suiteTrend.trendObject.Plotter.Viewport.ShowMultipleScales)
                    suiteTrend.trendObject.ShowMultipleScales = true;
            }
            else if (suiteTrend.trendObject.Plotter.Viewport.ShowMultipleScales)
                suiteTrend.trendObject.ShowMultipleScales = false;

            if (TrendDefinitions.InitialDuration != suiteTrend.trendObject.Plotter.Viewport.Duration)
                suiteTrend.trendObject.Plotter.Viewport.Duration = TrendDefinitions.InitialDuration;
            if (suiteTrend.trendObject.CursorColor != System.Windows.Media.Brushes.Black)
                suiteTrend.trendObject.CursorColor = System.Windows.Media.Brushes.Black;
            // HasInitScales is cleared and the initial fit timer is disposed before FitTimeToView
            // refits the time axis.
            suiteTrend.trendObject.HasInitScales = false;
            suiteTrend.trendObject.DisposeInitialFitTimer();
            suiteTrend.trendObject.Plotter.FitTimeToView();
        }
    }
}
