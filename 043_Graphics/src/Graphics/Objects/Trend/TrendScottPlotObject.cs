using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ScottPlot;

namespace Graphics.Objects.Trend;

public partial class TrendScottPlotObject : System.Windows.Controls.UserControl, INotifyPropertyChanged, IDisposable
{
    public void InitMinMaxPen()
    {
        double? initMin = null;
        double? initMax = null;

        // When IsOverlayMode is set, the overall range is not computed, so BottomLimit and TopLimit
        // keep their previous values. An empty Pens list has the same effect.
        if (!IsOverlayMode)
        {
            foreach (var pen in Pens)
            {
                if (initMin == null || pen.InitialMin < initMin) initMin = pen.InitialMin;
                if (initMax == null || pen.InitialMax > initMax) initMax = pen.InitialMax;
            }
        }

        foreach (var pen in Pens)
        {
            pen.Min = pen.InitialMin;
            pen.Max = pen.InitialMax;
        }

        if (initMin != null) BottomLimit = (double)initMin;

        if (initMax != null) TopLimit = (double)initMax;
    }
    
    private void SyncPenLimitsFromAxes()
    {
        if (Pens == null)
            return;

        if (IsOverlayMode)
        {
            // Получить список осей, которые связаны с левыми графиками
            List<IAxis> axes = Trend.Plot.Axes.GetAxes(Edge.Left).ToList();

            if (xAxis == null)
            {
                for (var i = 0; i < axes.Count; i++)
                {
                    // Axes are paired with Pens by position, so axis i feeds item i. Extra
                    // axes are skipped.
                    if (Pens.Count <= i) continue;

                    Pens[i].Min = axes[i].Min;
                    Pens[i].Max = axes[i].Max;
                }
                return;
            }

            // Индекс у текущей оси
            var currIndex = axes.IndexOf(xAxis);

            // IndexOf gives -1 when xAxis is not a left axis, and then nothing is copied.
            if (currIndex >= 0 && currIndex < Pens.Count)
            {
                Pens[currIndex].Min = xAxis.Min;
                Pens[currIndex].Max = xAxis.Max;
            }
            return;
        }

        double? currMin = null;
        double? currMax = null;

        if (xAxis != null)
        {
            currMin = xAxis.Min;
            currMax = xAxis.Max;
        }
        else
        {
            List<IAxis> allAxes = Trend.Plot.Axes.GetAxes(Edge.Left).ToList();

            if (allAxes.Count > 0)
            {
                currMin = allAxes[0].Min;
                currMax = allAxes[0].Max;
            }
        }

        // Every item gets the same limits. With no left axis and no current axis, items stay
        // unchanged.
        foreach (var pen in Pens)
        {
            if (currMin.HasValue) pen.Min = currMin;
            if (currMax.HasValue) pen.Max = currMax;
        }
    }
    
    public void InitTimerAddFakePoints()
    {                        
        // The first tick comes after 1000 ms and then every 1000 ms, on a thread-pool thread.
        refreshTimer = new System.Threading.Timer(OnFakePointsTimer, null, 1000, 1000);
    }

    private void OnFakePointsTimer(object? _)
    {
        if (!IsLive)
            UpdatePlot();
    }
}
