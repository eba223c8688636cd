/*
 * Computes statistical process control figures for a pen's plotted series and manages the
 * auxiliary SPC pens drawn beside it. GetSPCValues walks the series' x/y arrays, optionally
 * limited to the bottom axis's visible time range, and returns the extremes, mean, standard
 * deviation, control limits and sample count. InitializeSpcPens creates one auxiliary pen per
 * enabled SPC option through AddSpcPen. AddSpcPen passes the new pen to UpdateDicPenasSpc, adds it
 * to the plot under a lock on Trend, and in overlay mode binds it to the parent's Y axis.
 * RemovePenSpcs takes those pens off the plot and then drops the parent's DicPenasSpc entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

namespace Graphics.Objects.Trend
{
    public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns seven values in a fixed order: min, max, avg, sd, ucl, lcl, count. With no
        /// source, every value but count is null and count is 0.
        /// </summary>
        public Double?[] GetSPCValues(Pena pena, bool onlyDisplayedData)
        {

            Double? avg = null;
            Double? sd = null;
            Double? min = null;
            Double? max = null;
            Double? ucl = null;
            Double? lcl = null;
            double countY = 0;
            if (pena.ScottPlotSource != null)
            {
                // Extreme seeds let the first counted sample replace both; they return to null
                // when no sample is counted.
                min = Double.MaxValue;
                max = Double.MinValue;
                double sumX = 0;
                double sumY = 0;
                int j;
                double d;
                var minTime = this.Trend.Plot.Axes.Bottom.Min;
                var maxTime = this.Trend.Plot.Axes.Bottom.Max;
                // With a non-finite axis bound the loop is skipped, so count stays 0.
                if (Double.IsFinite(minTime) && Double.IsFinite(maxTime))
                {
                    DateTime minDT;
                    // Out-of-range OLE Automation dates fall back to the current time instead of
                    // throwing.
                    try { minDT = DateTime.FromOADate(minTime); } catch { minDT = DateTime.Now; }
                    DateTime maxDT;
                    try { maxDT = DateTime.FromOADate(maxTime); } catch { maxDT = DateTime.Now; }
                    for (j = 0; j < pena.ScottPlotSource.xValues.Length; j++)
                    {
                        d = pena.ScottPlotSource.xValues[j];
                        // A zero x value ends the scan, so only entries before the first zero are
                        // read.
                        if (d == 0) break;
                        double y = pena.ScottPlotSource.yValues[j];
                        DateTime dt;
                        // Samples whose x cannot convert to a date are skipped.
                        try { dt = DateTime.FromOADate(d); } catch { continue; }
                        if (onlyDisplayedData)
                        {
                            if (dt < minDT) continue;
                            // Breaking rather than continuing relies on x values ascending, so no
                            // later sample falls back inside the window.
                            if (dt > maxDT) break;
                        }
                        if (y > max) max = y;
                        if (y < min) min = y;
                        sumY += (y * y);
                        sumX += y;
                        countY++;
                    }
                }

                if (countY > 0)
                {
                    avg = sumX / countY;
                    // Population variance as E[y²] − mean². Example: values 2 and 4 give 20/2 − 3²
                    // = 1, so sd = 1. Rounding can push the difference slightly below zero, so it
                    // is clamped at zero.
                    sd = Math.Sqrt(Math.Max(0, sumY / countY - avg.Value * avg.Value));
                    // Example: avg 3, sd 1 and sigma 3 give ucl 6 and lcl 0.
                    ucl = avg + pena.Spc_StandardDeviationSigma * sd;
                    lcl = avg - pena.Spc_StandardDeviationSigma * sd;
                }
                else
                {
                    min = null;
                    max = null;
                }
            }

            return new Double?[] { min, max, avg, sd, ucl, lcl, countY };

        }

        public void InitializeSpcPens(Pena pena)
        {
            if (pena.HasSpc)
            {
                // Each enabled option adds one pen; standard deviation adds two, for the positive
                // and negative bands.
                if (pena.SPC_Min) AddSpcPen(pena, "Min", this.SpcThickness, this.SpcLineIndex);
                if (pena.SPC_Max) AddSpcPen(pena, "Max", this.SpcThickness, this.SpcLineIndex);
                if (pena.SPC_Average) AddSpcPen(pena, "Average", this.SpcThickness, this.SpcLineIndex);
                if (pena.SPC_StandardDeviation)
                {
                    AddSpcPen(pena, "StandardDeviationPositive", this.SpcThickness, this.SpcLineIndex);
                    AddSpcPen(pena, "StandardDeviationNegative", this.SpcThickness, this.SpcLineIndex);
                }
            }
        }
        private void AddSpcPen(Pena pondParent, string spcButton, double thickness, int index)
        {
            Pena pena = null; 

            pena = pondParent.CreateSpcPen(spcButton, thickness, index);
            UpdateDicPenasSpc(pondParent, pena);
            // The pen is added and the plot refreshed together under the Trend lock.
            lock (this.Trend)
            {
                AddPen(pena, null);
                UpdatePlot();
            }
            // The new pen takes the parent's Y axis, or the left axis if the parent has none, so
            // its line shares the parent's scale.
            if (IsOverlayMode && pena.ScottPlotSource != null && pena.ScottPlotSource.SignalXY != null && pondParent.ScottPlotSource != null)
            {
                var plt = pena.ScottPlotSource.SignalXY.Axes;
                plt.YAxis = pondParent.ScottPlotSource.YAxis ?? this.Trend.Plot.Axes.Left;
            }
        }
        public void RemovePenSpcs(Pena pen)
        {
            foreach (var pena in GetSpcsFromPen(pen))
            {
                RemovePen(pena);
            }

            RemovePenFromDicPenasSpc(pen);
        }
        public void RemovePenFromDicPenasSpc(Pena pen)
        {
            // A missing key is ignored, so repeat calls do nothing.
            if (!DicPenasSpc.ContainsKey(pen)) return;
            DicPenasSpc.Remove(pen);
        }
    }
}
