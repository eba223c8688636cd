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

        // When ubkNwinJCa is set, the overall range is not computed, so FEaN8BFt04 and rfiNHTFoVw
        // keep their previous values. An empty Pens list has the same effect.
        if (!ubkNwinJCa)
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

        if (initMin != null) FEaN8BFt04 = (double)initMin;

        if (initMax != null) rfiNHTFoVw = (double)initMax;
    }
    
    private void SyncPenLimitsFromAxes()
    {
        if (kEqNWhAO1j == null)
            return;

        if (ubkNwinJCa)
        {
            // Получить список осей, которые связаны с левыми графиками
            List<IAxis> axes = Trend.Plot.Axes.GetAxes(Edge.Left).ToList();

            if (QI7NcaRwtj == null)
            {
                for (var i = 0; i < axes.Count; i++)
                {
                    // Axes are paired with kEqNWhAO1j by position, so axis i feeds item i. Extra
                    // axes are skipped.
                    if (kEqNWhAO1j.Count <= i) continue;

                    kEqNWhAO1j[i].Min = axes[i].Min;
                    kEqNWhAO1j[i].Max = axes[i].Max;
                }
                return;
            }

            // Индекс у текущей оси
            var currIndex = axes.IndexOf(QI7NcaRwtj);

            // IndexOf gives -1 when QI7NcaRwtj is not a left axis, and then nothing is copied.
            if (currIndex >= 0 && currIndex < kEqNWhAO1j.Count)
            {
                kEqNWhAO1j[currIndex].Min = QI7NcaRwtj.Min;
                kEqNWhAO1j[currIndex].Max = QI7NcaRwtj.Max;
            }
            return;
        }

        double? currMin = null;
        double? currMax = null;

        if (QI7NcaRwtj != null)
        {
            currMin = QI7NcaRwtj.Min;
            currMax = QI7NcaRwtj.Max;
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
        foreach (var pen in kEqNWhAO1j)
        {
            if (currMin.HasValue) pen.Min = currMin;
            if (currMax.HasValue) pen.Max = currMax;
        }
    }
    
    public void InitTimerAddFakePoints()
    {                        
        // The first tick comes after 1000 ms and then every 1000 ms, on a thread-pool thread.
        CVpNY5iPCh = new System.Threading.Timer(OnFakePointsTimer, null, 1000, 1000);
    }

    private void OnFakePointsTimer(object? _)
    {
        if (!t6HN53Ki8V)
            UpdatePlot();
    }
}
