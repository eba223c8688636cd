/*
 * Styles the chart's legend, plot area, border and axis labels from the graph's configuration.
 * updateLegend first relabels each legend item. The label comes from the scatter graph's data
 * point series or from the configured series, and is translated when language support is on. It
 * then builds a fresh Legend style that either sizes the legend and sets its font, or collapses it
 * to zero. createPlotAreaStyle and updateGridBorder set the plot grid background and the chart
 * border. updateRoundValues attaches or removes a decimal-count label format on every display
 * axis. Each style-building method replaces the previous style wholesale, so the last call wins.
 */
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Data;
using System.Windows.Media;

namespace Graphics.Objects.ChartObjects
{
    /// <summary>
    /// Contient des propriétés communes aux graphes
    /// </summary>
    public partial class GAbstractGraph : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// Affiche la légende avec le style spécifié.
        /// </summary>
        /// <param name="legendColor">Couleur de la légende</param>
        public void updateLegend(Brush legendColor = null)
        {
            // Walks the legend items by position; entries that are not LegendItem are skipped and
            // keep their content.
            for (int i = 0; i < _chart.LegendItems.Count; i++)
            {
                LegendItem legend = _chart.LegendItems[i] as LegendItem;
                if (legend != null)
                {
                    // For a scatter graph with subtype index 1, titles come from
                    // ChartDataPointSeries, but only when that list has exactly as many entries as
                    // the legend, so index i maps one-to-one. Otherwise the item's position in
                    // LegendItems selects the matching entry of Config.Series.
                    if (this is GScatterGraph
                        && ((GScatterGraph)this).Config.SubType.SelectedIndex == 1
                        && ((GScatterGraph)this).ChartDataPointSeries != null
                        && ((GScatterGraph)this).ChartDataPointSeries.Count == _chart.LegendItems.Count)
                        legend.Content = ((GScatterGraph)this).ChartDataPointSeries[i].Title;
                    else
                        legend.Content = this.Config.Series[_chart.LegendItems.IndexOf(legend)].NameSerie;
                    // Translation runs after the name is chosen, using the chosen content's string
                    // form as the lookup key.
                    if (LanguageHelper.IsLanguageEnabled)
                        legend.Content = LanguageHelper.GetLanguageValue(legend.Content.ToString());
                }
            }

            // A new Style is built on every call and assigned at the end, so setters from earlier
            // calls are discarded rather than merged.
            Style legendStyle = new Style() { TargetType = typeof(Legend) };

            // An explicit brush overrides the legend color stored in the chart configuration.
            if (legendColor != null)
            {
                legendStyle.Setters.Add(new Setter
                {
                    Property = Legend.ForegroundProperty,
                    Value = legendColor
                });

            }
            else
            {
                legendStyle.Setters.Add(new Setter
                {
                    Property = Legend.ForegroundProperty,
                    Value = this.chartConfig.LegendColor.SelectedBrush
                });
            }

            // The legend is shown only when font size, height and width are all nonzero. For
            // example, height 80 with width 0 falls into the else branch and collapses it.
            if (legendFont.Size != 0 && legendSize.Height.Value.Value != 0 && legendSize.Width.Value.Value != 0)
            {
                // Min and max are set to the same values below, pinning the legend to exactly this
                // height and width.
                double height = legendSize.Height.Value.Value;
                double width = legendSize.Width.Value.Value;

                legendStyle.Setters.Add(new Setter
                {
                    Property = Legend.MinHeightProperty,
                    Value = height
                });
                legendStyle.Setters.Add(new Setter
                {
                    Property = Legend.MaxHeightProperty,
                    Value = height
                });
                legendStyle.Setters.Add(new Setter
                {
                    Property = Legend.MinWidthProperty,
                    Value = width
                });
                legendStyle.Setters.Add(new Setter
                {
                    Property = Legend.MaxWidthProperty,
                    Value = width
                });
                legendStyle.Setters.Add(new Setter
                {
                    Property = Legend.FontFamilyProperty,
                    Value = new FontFamily(this.legendFont.Family)
                });
                // Bold and italic are nullable; null or false adds no setter, leaving the
                // inherited weight or style.
                if (legendFont.Bold != null)
                {
                    if (legendFont.Bold.Value)
                        legendStyle.Setters.Add(new Setter
                        {
                            Property = Legend.FontWeightProperty,
                            Value = FontWeights.Bold
                        });
                }
                if (legendFont.Italic != null)
                {
                    if (legendFont.Italic.Value)
                        legendStyle.Setters.Add(new Setter
                        {
                            Property = Legend.FontStyleProperty,
                            Value = FontStyles.Italic
                        });
                }
                legendStyle.Setters.Add(new Setter
                {
                    Property = Legend.FontSizeProperty,
                    Value = this.legendFont.Size
                });
                // A fixed 5-unit margin on every side separates the visible legend from the plot
                // area.
                legendStyle.Setters.Add(new Setter
                {
                    Property = Legend.MarginProperty,
                    Value = new Thickness(5.0)
                });
            }
            else
            {
                // Zeroing width, height and every min/max bound makes the legend take no space
                // while it stays part of the chart.
                legendStyle.Setters.Add(new Setter
                {
                    Property = Legend.WidthProperty,
                    Value = 0.0
                });
                legendStyle.Setters.Add(new Setter
                {
                    Property = Legend.HeightProperty,
                    Value = 0.0
                });
                legendStyle.Setters.Add(new Setter
                {
                    Property = Legend.MinHeightProperty,
                    Value = 0.0
                });
                legendStyle.Setters.Add(new Setter
                {
                    Property = Legend.MaxHeightProperty,
                    Value = 0.0
                });
                legendStyle.Setters.Add(new Setter
                {
                    Property = Legend.MinWidthProperty,
                    Value = 0.0
                });
                legendStyle.Setters.Add(new Setter
                {
                    Property = Legend.MaxWidthProperty,
                    Value = 0.0
                });
            }
            // Assigning the style applies all setters at once to the chart's legend.
            _chart.LegendStyle = legendStyle;
        }

        /// <summary>
        /// Récupère l'index du type du graphe
        /// </summary>
        /// <returns></returns>
        protected virtual int getTypeIndex()
        {
            // The base returns -1; derived graphs can override this to supply their own type
            // index.
            return -1;
        }

        /// <summary>
        /// Affiche la bordure du graphique ou non
        /// </summary>
        /// <param name="showGridBorder">Affichage ou non</param>
        public void updateGridBorder(bool showGridBorder)
        {
            // The border is either 1 unit on every side or removed entirely.
            if (showGridBorder)
            {
                _chart.BorderThickness = new Thickness(1.0);
            }
            else
            {
                _chart.BorderThickness = new Thickness(0.0);
            }
        }

        /// <summary>
        /// Applique un style aux plotArea pour enlever les lignes de la grille
        /// </summary>
        /// <param name="color">Couleur du background</param>
        public void createPlotAreaStyle(Brush color)
        {
            // The style targets Grid, the panel used as plot area; grid lines are forced off
            // whatever background color is passed.
            Style plotAreaStyle = new Style() { TargetType = typeof(Grid) };
            plotAreaStyle.Setters.Add(new Setter
            {
                Property = Grid.BackgroundProperty,
                Value = color
            });
            plotAreaStyle.Setters.Add(new Setter
            {
                Property = Grid.ShowGridLinesProperty,
                Value = false
            });

            _chart.PlotAreaStyle = plotAreaStyle;
        }

        /// <summary>
        /// Changer l'arrondi des libellés des axes du graphe
        /// </summary>
        public void updateRoundValues()
        {
            // Rounding applies only when RoundValues is present and true. Otherwise labelStyle
            // becomes null, which clears any label style set by an earlier call.
            Style labelStyle = new Style(typeof(AxisLabel));
            if (Config.RoundValues != null && Config.RoundValues.Value)
                labelStyle.Setters.Add(new Setter(AxisLabel.StringFormatProperty, new Binding
                {
                    Converter = new DecimalCountConverter
                    {
                        DecimalCount = (int)Config.DecimalCount.Value
                    }
                }));
            else
                labelStyle = null;
            // Only axes that are DisplayAxis receive the style; the same Style instance is shared
            // by all of them.
            foreach (Axis actualAxis in (System.Collections.Generic.IEnumerable<IAxis>)_chart.ActualAxes)
            {
                if (actualAxis is DisplayAxis)
                    ((DisplayAxis)actualAxis).AxisLabelStyle = labelStyle;
            }
        }
    }
}
