/*
 * Adds, removes and hides trend pens, and keeps SPC limit lines in step with the plot. AddPen
 * checks the pen's tag, builds its signal and loads its matching history. It then registers
 * non-SPC pens in the shared pens list and queues their SPC values on the dispatcher. Removal
 * takes the pen out of the list under a lock on Trend, takes its signal off the plot and, in
 * overlay mode, rebuilds the axes. UpdateSpcLimitLine redraws an SPC pen as a flat line spanning
 * the bottom axis range visible at the time of the call.
 */
namespace Graphics.Objects.Trend
{
    using ConfigSuite.Internationalization;
    using ConfigSuite.ProjectSettings.LogLevel;
    using Kernel;
    using Kernel.Helpers;
    using Kernel.History;
    using Kernel.Messages;
    using Kernel.Tag;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for TrendScottPlotObject.xaml
    /// </summary>
    public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Adiciona pen ao trend, carrega o histórico inicial e subscreve as alterações da pena
        /// tratadas pelo OnPenPropertyChanged
        /// </summary>
        /// <param name="p">Pen</param>
        public void AddPen(Pena p, HistoryItem[] vetAll)
        {
            if (p != null)
            {
                // At runtime, a non-SPC pen whose tag has no tag property is dropped before
                // anything is registered. Tags starting with '#' are dropped silently and any
                // other tag logs an error.
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime && p.IsSpc == false && ViewerTagManager.GetTagProperty(p.Tag, 0, false) == null)
                {
                    if (p.Tag.StartsWith('#'))
                        return;

                    var connError = string.Format(StringTable.Trend_Pen_DoesNotExist, p.Tag);
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.History, connError);
                    return;
                }

                p.RegisterOnPropertyChanged(OnPenPropertyChanged);

                p.InitScottPlotSource();

                // A null history array is treated as empty, so the pen still gets a signal with no
                // points.
                if (vetAll == null) vetAll = new HistoryItem[0];

                var initItems = vetAll.Where(e => e.TagName == p.Tag).ToArray();

                p.CheckScottPlotValuesLength(initItems.Length);

                // The last argument is true only for the first pen in the list.
                ScottPlot.Plottables.SignalXY Signal = CreateSignalXY(p.ScottPlotSource.xValues, p.ScottPlotSource.yValues, p, pens.Count == 0);
                Signal.MaxRenderIndex = 0;

                p.ScottPlotSource.SignalXY = Signal;

                double[] fullYAxis = new double[initItems.Length];
                double[] fullXAxis = new double[initItems.Length];
                int validCount = 0;

                // validCount advances only on a good pair, so kept points stay packed at the
                // front. For example, three items with values "1", "abc" and "3" fill slots 0 and
                // 1, leaving validCount at 2.
                for (int i = 0; i < initItems.Length; i++)
                {
                    var h = initItems[i];
                    // Values that fail to parse, and timestamps whose conversion throws, are
                    // skipped and not passed to AddRealPoints.
                    if (double.TryParse(h.Value, out double hValue))
                    {
                        try
                        {
                            fullXAxis[validCount] = h.Timestamp.ToOADate();
                            fullYAxis[validCount] = hValue;
                            validCount++;
                        }
                        catch { }
                    }
                }
                // Trims the unused tail so AddRealPoints receives only the parsed pairs.
                Array.Resize(ref fullXAxis, validCount);
                Array.Resize(ref fullYAxis, validCount);
                p.AddRealPoints(fullXAxis, fullYAxis);

                // SPC pens keep their signal and points but never enter pens, get colors or start
                // an SPC search.
                if (p.IsSpc)
                    return;

                pens.Add(p);

                UpdatePenColors(p);

                InitSearchSpc(p);
            }
        }

        /// <summary>
        /// Remove Pen of Trend by Tag Name
        /// </summary>
        /// <param name="tagName">Tag</param>
        public void RemovePen(string tagName)
        {
            if (string.IsNullOrEmpty(tagName))
                return;

            if (pens == null)
                return;

            Pena m = pens.FirstOrDefault(e => e.Tag == tagName);

            if (m != null)
            {
                RemovePen(m);

                RemovePenSpcs(m);
            }

            if (Trend == null)
                return;

            Trend.Refresh();
        }

        /// <summary>
        /// Remove all Pens in Trend
        /// </summary>
        public void RemoveAllPens()
        {
            if (pens == null)
                return;

            // Monitor is re-entrant on the same thread, so the nested Enter in RemovePen(Pena)
            // does not block while this lock is held.
            Monitor.Enter(Trend);

            // Iterates over a copy, because RemovePen removes items from pens and changing a List
            // during foreach throws.
            foreach (var p in pens.ToList())
            {
                RemovePen(p);
            }                      

            // One refresh after the loop covers every removal.
            Trend.Refresh();

            Monitor.Exit(Trend);
        }

        /// <summary>
        /// Remove Pen of Trend
        /// </summary>
        /// <param name="toRemove">Pen to remove</param>
        public void RemovePen(Pena toRemove)
        {
            if (toRemove == null)
                return;

            // Only non-SPC pens are taken out of the list, matching AddPen, which adds only
            // non-SPC pens.
            if (toRemove.IsSpc == false)
            {
                Monitor.Enter(Trend);
                pens.Remove(toRemove);
                Monitor.Exit(Trend);
            }

            if (toRemove.ScottPlotSource != null)
            {
                Trend.Plot.Remove(toRemove.ScottPlotSource.SignalXY);
                if (toRemove.IsSpc == false)
                {
                    if (toRemove.HasSpc)
                    {
                        RemovePenSpcs(toRemove);
                    }

                    // pens.Remove has already run, so pens[0] here is a remaining pen.
                    if (IsOverlayMode)
                    {
                        // If the removed pen had its own Y axis, only that axis goes. Otherwise
                        // the first remaining pen gives up its own axis, and the main axis takes
                        // that pen's description (or its tag if the description is empty) and its
                        // color. With no pens left, the main axis is reset to an empty label in
                        // black.
                        if (toRemove.ScottPlotSource.YAxis != null)
                        {
                            Trend.Plot.Axes.Remove(toRemove.ScottPlotSource.YAxis);
                        }
                        else if (pens.Count > 0)
                        {
                            var firstPen = pens[0];

                            if (firstPen.ScottPlotSource != null)
                            {
                                if (firstPen.ScottPlotSource.YAxis != null)
                                {
                                    Trend.Plot.Axes.Remove(firstPen.ScottPlotSource.YAxis);
                                    firstPen.ScottPlotSource.YAxis = null;

                                    System.Windows.Media.Color colorPen = firstPen.PenColor.Color;
                                    ScottPlot.Color scottPlotColor = new ScottPlot.Color(colorPen.R, colorPen.G, colorPen.B, colorPen.A);

                                    SetMainAxisStyle(firstPen.Description == null || firstPen.Description == "" ? firstPen.Tag : firstPen.Description, scottPlotColor);
                                }
                            }
                        }
                        else
                        {
                            SetMainAxisStyle("", ScottPlot.Colors.Black);
                        }
                    }
                }
            }

            // This sits outside the IsSpc checks, so it runs for SPC pens as well.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                toRemove.Subscribe(engine, false);
            }
        }

        /// <summary>
        /// Hide Pen in Trend
        /// </summary>
        /// <param name="tagName">Tag</param>
        /// <param name="isHide">True or False</param>
        public void HidePen(string tagName, bool isHide)
        {
            if (string.IsNullOrEmpty(tagName))
                return;

            if (pens == null)
                return;

            // If several pens share the tag, only the first is affected.
            Pena m = pens.FirstOrDefault(e => e.Tag == tagName);

            if (m == null)
                return;

            HidePen(m, isHide);

        }


        private void InitSearchSpc(Pena pen)
        {
            if (DicPenasSpc != null)
            {
                if (DicPenasSpc.ContainsKey(pen))
                {
                    // BeginInvoke queues ApplySpcValues instead of running it, so it runs after
                    // AddPen has returned.
                    Dispatcher.BeginInvoke(new Action(() => ApplySpcValues(pen)));
                }
            }
        }

        /// <summary>
        /// Does nothing if the value is null, or if the SPC pen, its source or its signal is
        /// missing.
        /// </summary>
        private void UpdateSpcLimitLine(string spcName, Pena pen, double? value)
        {
            if (value.HasValue)
            {
                Pena spcPen = GetSpcPen(pen, spcName);
                if (spcPen != null)
                {
                    if (spcPen.ScottPlotSource != null)
                    {
                        var signalXY = spcPen.ScottPlotSource.SignalXY;
                        if (signalXY != null)
                        {
                            // The line spans the X range visible at call time. For example, a
                            // value of 50 with the axis at 100..200 gives the points (100,50) and
                            // (200,50).
                            double xMin = Trend.Plot.Axes.Bottom.Min;
                            double xMax = Trend.Plot.Axes.Bottom.Max;

                            double[] xValues = new double[] { xMin, xMax };
                            double[] yValues = new double[] { value.Value, value.Value };

                            // The signal color is reassigned only when a channel differs from the
                            // pen color.
                            if (signalXY.Color.R != spcPen.PenColor.Color.R ||
                               signalXY.Color.G != spcPen.PenColor.Color.G ||
                               signalXY.Color.B != spcPen.PenColor.Color.B ||
                               signalXY.Color.A != spcPen.PenColor.Color.A)
                            {
                                signalXY.Color = new ScottPlot.Color(spcPen.PenColor.Color.R, spcPen.PenColor.Color.G, spcPen.PenColor.Color.B, spcPen.PenColor.Color.A);
                            }

                            // The source is reset before the two new points are added, so the old
                            // line's points are not kept alongside them.
                            spcPen.ResetScottPlotSource();

                            spcPen.AddRealPoints(xValues, yValues);
                        }
                    }

                }

            }
        }
    }
}
