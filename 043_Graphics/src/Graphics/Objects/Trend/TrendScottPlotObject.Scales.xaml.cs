using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using ConfigSuite.Internationalization;
using ScottPlot;
using ScottPlot.Plottables;

namespace Graphics.Objects.Trend
{
    /// <summary>
    /// Interaction logic for TrendScottPlotObject.xaml
    /// </summary>
    public partial class TrendScottPlotObject : UserControl
    {
        /// <summary>
        /// To update the dictionary with the spcs pens
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="spcPen"></param>
        public void UpdateDicPenasSpc(Pena pen, Pena spcPen)
        {
            List<Pena> penasSpc;

            // Creates the list on the first spc pen for a key; the same list object is kept in the
            // dictionary, so the reassignment below only stores the reference already there.
            if (DicPenasSpc.ContainsKey(pen))
            {
                penasSpc = DicPenasSpc[pen];
            }
            else
            {
                penasSpc = new List<Pena>();
                DicPenasSpc.Add(pen, penasSpc);
            }

            penasSpc.Add(spcPen);
            DicPenasSpc[pen] = penasSpc;
        }

        /// <summary>
        /// To remove spc pen from dictionary of spcPens
        /// </summary>
        /// <param name="pena"></param>
        /// <param name="spcPen"></param>
        private void RemoveSpcPen(Pena pena, Pena spcPen)
        {
            List<Pena> list;

            // A pen with no spc list gets an empty one added, so removing from an unknown pen
            // still leaves a dictionary entry.
            if (DicPenasSpc.ContainsKey(pena))
            {
                list = DicPenasSpc[pena];
            }
            else
            {
                list = new List<Pena>();
                DicPenasSpc.Add(pena, list);
            }

            list.Remove(spcPen);
            DicPenasSpc[pena] = list;
        }

        public List<Pena> GetSpcsFromPen(Pena pen)
        {
            if (DicPenasSpc.ContainsKey(pen))
            {
                // Returns the stored list itself, so changes by the caller reach the dictionary;
                // for an unknown pen a new, unstored list is returned.
                return DicPenasSpc[pen];
            }
            else
                return new List<Pena>();
        }

        public Pena GetSpcPen(Pena pen, String name)
        {
            foreach (Pena subpen in GetSpcsFromPen(pen))
            {
                // Spc pens with a null or empty Tag never match; the first match by exact, case
                // sensitive Tag is returned, or null if none.
                if (!String.IsNullOrEmpty(subpen.Tag))
                {
                    if (subpen.Tag.Equals(name))
                    {
                        return subpen;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// To test if the scale is multiple scales
        /// </summary>
        public bool IsMultipleScales { get => IsOverlayMode; set => IsOverlayMode = value; }

        /// <summary>
        /// To show pens in trend with a single scale
        /// </summary>
        public void ShowSingleScale()
        {
            for (int i = 0; pens != null && i < pens.Count; i++)
            {
                Pena pen = pens[i];
                // Only index 0 resets the main axis style; every later pen has its own added axis
                // removed, so the order of pens decides which one skips the removal.
                MovePenToMainAxis(pen, i == 0);
            }

            RefreshScaleButtonImage(true);
        }

        /// <summary>
        /// To show pens in trend with multiple scales
        /// </summary>
        public void ShowMultipleScales()
        {
            Pena penActual;

            for (int i = 0; pens != null && i < pens.Count; i++)
            {
                penActual = pens[i];
                // Index 0 takes the main left axis and its label and colour; each later pen gets a
                // new left axis, so calling this twice without ShowSingleScale in between adds a
                // second axis per pen.
                AddScottPlotSignalXY(penActual.ScottPlotSource.SignalXY, penActual, i == 0);
            }

            RefreshScaleButtonImage(false);
        }

        /// <summary>
        /// To refresh the button image to show current type of scales
        /// </summary>
        /// <param name="singleScale">kind of scale</param>
        private void RefreshScaleButtonImage(Boolean singleScale)
        {
            if (singleScale)
            {
                btnScale.ToolTip = StringTable.Trend_Menu_SingleScale;
                // The image shows the mode the button switches to, not the current mode: in single
                // scale mode it shows the multiple scales icon, and the reverse.
                imgScales.Source = new BitmapImage(new Uri("/Graphics;component/Icons/MultiScales.png", UriKind.RelativeOrAbsolute));
            }
            else
            {
                btnScale.ToolTip = StringTable.Trend_Menu_MultipleScales;
                imgScales.Source = new BitmapImage(new Uri("/Graphics;component/Icons/SingleScale.png", UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// Places the signal of a pen on the main left axis or on a new left axis of its own,
        /// and moves the signals of its spc pens to the same axis
        /// </summary>
        /// <param name="signal">signal of the pen</param>
        /// <param name="pen">pen owning the signal</param>
        /// <param name="mainAxis">true to use the main left axis</param>
        private void AddScottPlotSignalXY(SignalXY signal, Pena pen, bool mainAxis)
        {
            if (signal == null)
                return;

            if (pen == null)
                return;

            ScottPlot.AxisPanels.LeftAxis eje;
            eje = null;

            ScottPlot.Color color;

            color = new ScottPlot.Color(pen.PenColor.Color.R, pen.PenColor.Color.G, pen.PenColor.Color.B, pen.PenColor.Color.A);

            if (mainAxis)
            {
                SetMainAxisStyle(string.IsNullOrEmpty(pen.Description) ? pen.Tag : pen.Description, color);
            }
            else
            {
                // A new axis is added on every call and is not removed here; MovePenToMainAxis
                // removes it through ScottPlotSource.YAxis.
                eje = Trend.Plot.Axes.AddLeftAxis();
                eje.LabelText = string.IsNullOrEmpty(pen.Description) ? pen.Tag : pen.Description;
                eje.Color(color);

                if (pen.ScottPlotSource == null)
                    pen.InitScottPlotSource();

                // Stores the added axis on the pen so it can be found and removed when going back
                // to a single scale.
                pen.ScottPlotSource.YAxis = eje;
            }

            signal.Axes.XAxis = Trend.Plot.Axes.Bottom;

            ScottPlot.IYAxis YAxis;

            if (mainAxis)
            {
                YAxis = Trend.Plot.Axes.Left;
            }
            else
            {
                YAxis = eje;
            }

            signal.Axes.YAxis = YAxis;

            // Spc signals take the same Y axis as their pen so that derived values stay comparable
            // with the pen's own values; spc pens without a source or signal are skipped.
            if (pen.HasSpc)
            {
                foreach (Pena subpen in GetSpcsFromPen(pen))
                {
                    if (subpen.ScottPlotSource == null)
                        continue;
                    if (subpen.ScottPlotSource.SignalXY != null)
                        subpen.ScottPlotSource.SignalXY.Axes.YAxis = signal.Axes.YAxis;
                }
            }
        }

        private void SetMainAxisStyle(string label, ScottPlot.Color color)
        {
            Trend.Plot.Axes.Left.Label.Text = label;
            Trend.Plot.Axes.Left.Label.ForeColor = color;
            Trend.Plot.Axes.Left.TickLabelStyle.ForeColor = color;
            Trend.Plot.Axes.Left.MajorTickStyle.Color = color;
            Trend.Plot.Axes.Left.MinorTickStyle.Color = color;
            Trend.Plot.Axes.Left.FrameLineStyle.Color = color;
        }

        /// <summary>
        /// Moves the signal of a pen and of its spc pens to the main left axis
        /// </summary>
        /// <param name="pena">pen to move</param>
        /// <param name="firstPen">true for the first pen, which resets the style of the main axis</param>
        private void MovePenToMainAxis(Pena pena, bool firstPen)
        {
            if (pena == null)
                return;

            if (firstPen)
            {
                // The first pen resets the main axis to a neutral black style, because in single
                // scale mode the axis is shared and no one pen's colour or label applies.
                Trend.Plot.Axes.Left.Label.Text = "";
                Trend.Plot.Axes.Left.MinorTickStyle.Color = ScottPlot.Colors.Black;
                Trend.Plot.Axes.Left.MajorTickStyle.Color = ScottPlot.Colors.Black;
                Trend.Plot.Axes.Left.FrameLineStyle.Color = ScottPlot.Colors.Black;
                Trend.Plot.Axes.Left.TickLabelStyle.ForeColor = ScottPlot.Colors.Black;
                Trend.Plot.Axes.Left.Label.ForeColor = ScottPlot.Colors.Black;
            }
            else if (pena.ScottPlotSource != null)
            {
                if (pena.ScottPlotSource.YAxis != null)
                {
                    // Each pen after the first may own a left axis added in multiple scale mode;
                    // removing it here keeps the chart from collecting empty axes each time the
                    // mode is toggled.
                    Trend.Plot.Axes.Remove(pena.ScottPlotSource.YAxis);
                }
            }

            // Runs for every pen, including the first, and assumes the pen's ScottPlotSource and
            // SignalXY are set; only the source is checked above, and only when removing an extra
            // axis.
            pena.ScottPlotSource.SignalXY.Axes.YAxis = Trend.Plot.Axes.Left;

            if (pena.HasSpc)
            {
                foreach (Pena spc in GetSpcsFromPen(pena))
                {
                    if (spc.ScottPlotSource == null)
                        continue;
                    if (spc.ScottPlotSource.SignalXY != null)
                        spc.ScottPlotSource.SignalXY.Axes.YAxis = Trend.Plot.Axes.Left;
                }
            }
        }
    }
}
