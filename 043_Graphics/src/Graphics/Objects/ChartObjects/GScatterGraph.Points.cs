using Editors.PropertyObjects;
using Kernel;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using WPFHelpers.Converters;
using Binding = System.Windows.Data.Binding;

namespace Graphics.Objects.ChartObjects
{
    public partial class GScatterGraph : GAbstractGraph
    {
        /// Updates een datapunt in een graph. Deze methode verwijderd en voegt het datapunt desondanks toe aan de Gegevens. Hierdoor wordt de graph geupdate. 
        /// <param name="tag">De tag van het configuratiebestand.</param>
        /// <param name="serieIndex">De index van de serie in de dataset.</param>
        /// <param name="dataPointIndex">De index van het datapunt binnen de serie.</param>
        /// <param name="dataPoints">De verzameling van datapunten (key-value pairs).</param>
        /// <param name="y">Afwijkende waarde voor de y-as.</param>
        private void UpdateNumericPoint(ITagProperty tag, int serieIndex, int dataPointIndex, ObservableCollection<KeyValuePair<double, double>> dataPoints, double y)
        {

            // An existing slot at dataPointIndex is overwritten in place with the tag value as key
            // and the supplied y.
            if (dataPoints.Count > dataPointIndex)
            {
                if (tag.Type.Equals(EnumTagType.Float))
                { dataPoints[dataPointIndex] = new KeyValuePair<double, double>(tag.ValueReal, y); }
                else
                { dataPoints[dataPointIndex] = new KeyValuePair<double, double>(tag.ValueInt, y); }
            }
            else
            {
                // For a new point the y is always 0, not the supplied y; only later updates of an
                // existing slot use y.
                if (tag.Type.Equals(EnumTagType.Float))
                {
                    // A float point is appended after padding the list with (0,0) points up to
                    // dataPointIndex, so it lands at dataPointIndex.
                    while (dataPoints.Count < dataPointIndex)
                    {
                        dataPoints.Add(new KeyValuePair<double, double>(0, 0));
                    }
                    KeyValuePair<double, double> dataPoint = new KeyValuePair<double, double>(tag.ValueReal, 0);
                    dataPoints.Add(dataPoint);

                }
                else
                {
                    // Non-float points first pad the list with (0,0) points up to dataPointIndex,
                    // so with Count 2 and index 5 three padding points are added and the new point
                    // lands at index 5.
                    while (dataPoints.Count < dataPointIndex)
                    {
                        KeyValuePair<double, double> dataPoint = new KeyValuePair<double, double>(0, 0);
                        dataPoints.Add(dataPoint);
                    }
                    // The appended key is ValueReal, while the overwrite path above uses ValueInt
                    // for non-float tags.
                    KeyValuePair<double, double> zeroPoint = new KeyValuePair<double, double>(tag.ValueReal, 0);
                    dataPoints.Add(zeroPoint);
                }
            }
            Chart chart;
            // The chart is either the component itself or the content of a ContentControl wrapping
            // it; any other component type makes this cast throw.
            chart = _component is Chart ? (Chart)_component : (Chart)((ContentControl)_component).Content;
            ((DataPointSeries)chart.Series[serieIndex]).ItemsSource = null;
            ((DataPointSeries)chart.Series[serieIndex]).ItemsSource = dataPoints;
        }

        /// Updates een datapunt in een graph. Deze methode verwijderd en voegt het datapunt desondanks toe aan de Gegevens. Hierdoor wordt de graph geupdate. 
        /// <param name="tag">De tag van het configuratiebestand.</param>
        /// <param name="serieIndex">De index van de serie in de dataset.</param>
        /// <param name="dataPointIndex">De index van het datapunt binnen de serie.</param>
        /// <param name="dataPoints">De verzameling van datapunten (key-value pairs).</param>
        /// <param name="y">Afwijkende waarde voor de y-as.</param>
        private void UpdateTextPoint(ITagProperty tag, int serieIndex, int dataPointIndex, ObservableCollection<KeyValuePair<String, double>> dataPoints, double y)
        {
            // Text points key on the tag's string form; an existing slot keeps the supplied y
            // while new points start at y 0.
            if (dataPoints.Count > dataPointIndex)
            {
                if (tag.Type.Equals(EnumTagType.Float))
                { dataPoints[dataPointIndex] = new KeyValuePair<String, double>(tag.Value.ToString(), y); }
                else
                { dataPoints[dataPointIndex] = new KeyValuePair<String, double>(tag.ValueScript.ToString(), y); }
            }
            else { 
                if (tag.Type.Equals(EnumTagType.Float))
                {
                    // The converter is created once and reused on later calls.
                    if (exponentialConverter == null)
                    {
                        exponentialConverter = new WPFHelpers.Converters.ExponentialToDoubleConverter();
                    }
                    // The float is formatted through the converter with NumberOfDecimals and the
                    // current thread culture, so the category label changes with the culture and
                    // the decimals setting.
                    object outputVal = exponentialConverter.Convert(tag.ValueReal, typeof(double), NumberOfDecimals.Value, Thread.CurrentThread.CurrentCulture).ToString();
                    KeyValuePair<String, double> dataPoint = new KeyValuePair<String, double>(outputVal.ToString(), 0);
                    dataPoints.Add(dataPoint);
                }
                else
                {
                    // A non-float new point is appended without padding, so its index equals
                    // dataPointIndex only when no gap exists.
                    KeyValuePair<String, double> dataPoint = new KeyValuePair<String, double>(tag.ValueScript.ToString(), 0);
                    dataPoints.Add(dataPoint);
                }
            }
            Chart chart;
            // Reassigning ItemsSource after clearing it forces the series to redraw from the
            // updated collection.
            chart = _component is Chart ? (Chart)_component : (Chart)((ContentControl)_component).Content;
            ((DataPointSeries)chart.Series[serieIndex]).ItemsSource = null;
            ((DataPointSeries)chart.Series[serieIndex]).ItemsSource = dataPoints;
        }

        /// Werkt een datapunt in een serie bij, met de waarde van de tag als y-waarde.
        /// <param name="tag">De tag van het configuratiebestand.</param>
        /// <param name="serieIndex">De index van het serie in de dataset</param>
        /// <param name="dataPointIndex">De index van het datapunt in het serie</param>
        /// <param name="dataPoints">Het datapoints dat bestaat uit key-value pairs.</param>
        /// <param name="x">Afwijkende X-waarde om naar te plotten </param>
        private void UpdateXyPoint(ITagProperty tag, int serieIndex, int dataPointIndex, ObservableCollection<KeyValuePair<double, double>> dataPoints, double x)
        {
            // Count is taken before any padding, so the branch choice below depends on the size as
            // passed in.
            int count = dataPoints.Count;

            // Only SubType index 1 grows the series; other subtypes only overwrite points that
            // already exist and ignore out-of-range indexes.
            if (Config.SubType.SelectedIndex == 1)
            {
                if (count > dataPointIndex)
                {
                    if (tag.Type == EnumTagType.Float)
                        dataPoints[dataPointIndex] = new KeyValuePair<Double, Double>(x, tag.ValueReal);
                    else
                        dataPoints[dataPointIndex] = new KeyValuePair<double, Double>(x, tag.ValueInt);
                }
                // Maak de lege datapoints in de lijst op.
                else
                {
                    // Padding with (0,0) puts the new point exactly at dataPointIndex, e.g. Count
                    // 1 and index 3 adds two zero points first.
                    while (dataPoints.Count < dataPointIndex)
                    {
                        KeyValuePair<Double, double> dataPoint = new KeyValuePair<double, double>(0, 0);
                        dataPoints.Add(dataPoint);
                    }

                    //En de laatst overgebleven datapoint
                    KeyValuePair<double, double> lastDataPoint;
                    // A newly added point gets x 0 rather than the supplied x; the x is applied
                    // only when the slot is later overwritten.
                    if (tag.Type == EnumTagType.Float)
                        lastDataPoint = new KeyValuePair<double, double>(0, tag.ValueReal);
                    else
                        lastDataPoint = new KeyValuePair<double, double>(0, tag.ValueInt);
                    dataPoints.Add(lastDataPoint);
                }
            }
            else
            {
                if (count > dataPointIndex)
                {
                    if (tag.Type == EnumTagType.Float)
                        dataPoints[dataPointIndex] = new KeyValuePair<Double, Double>(x, tag.ValueReal);
                    else
                        dataPoints[dataPointIndex] = new KeyValuePair<double, Double>(x, tag.ValueInt);
                }
            }
        }

        /// Converteert de datapunten van een serie naar een lijst met tekst-waardeparen.
        /// <param name="dataPointSeries">De datapoints die op de grafiek zijn geplaatst.</param>
        /// <returns>De datapunten als tekst-waardeparen.</returns>
        private ObservableCollection<KeyValuePair<String, double>> ConvertToTextPoints(Object dataPointSeries)
        {
            ObservableCollection<KeyValuePair<String, double>> dataPoints = new ObservableCollection<KeyValuePair<String, double>>();
            // A collection already of the text type is returned as is, not copied, so later
            // changes to the result affect the series source.
            if (dataPointSeries is ObservableCollection<KeyValuePair<String, double>>)
            {

                return (ObservableCollection<KeyValuePair<String, double>>)dataPointSeries;
            }
            else if (dataPointSeries is ObservableCollection<KeyValuePair<Object, Object>>)
            {
                foreach (KeyValuePair<Object, Object> pair in (ObservableCollection<KeyValuePair<Object, Object>>)dataPointSeries)
                {
                    // Keys become strings through ToString with the current culture.
                    String key = pair.Key.ToString();
                    //Probeer te parsen. Als dat niet lukt, slaan we het punt over.
                    double y;
                    // Values that do not parse as double are skipped, so the result can be shorter
                    // than the source and indexes can shift.
                    if (double.TryParse(pair.Value.ToString(), out y))
                    {
                        dataPoints.Add(new KeyValuePair<string, double>(key, y));
                    }
                }
            }
            else if (dataPointSeries is ObservableCollection<KeyValuePair<double, double>>)
            {
                foreach (KeyValuePair<double, double> pair in (ObservableCollection<KeyValuePair<double, double>>)dataPointSeries)
                {
                    String key = pair.Key.ToString();
                    //Probeer te parsen. Als dat niet lukt, slaan we het punt over.
                    double y;
                    // A double's ToString normally parses back, so points here are rarely dropped.
                    if (double.TryParse(pair.Value.ToString(), out y))
                    {
                        dataPoints.Add(new KeyValuePair<string, double>(key, y));
                    }
                }
            }

            // Any other source type, including null, yields an empty collection.
            return dataPoints;

        }

        /// <summary>
        /// Haalt de numerieke datapunten van een serie in de grafiek op.
        /// </summary>
        /// <param name="saveAble">Alleen als deze waarde waar is, worden de datapunten opgehaald.</param>
        /// <param name="serieIndex">De index van de serie in de grafiek.</param>
        /// <returns>De datapunten van de serie, of null.</returns>   
        private ObservableCollection<KeyValuePair<double, double>> GetSeriesXyPoints(bool saveAble, int serieIndex)
        {

            ObservableCollection<KeyValuePair<double, double>> lineSeries = null;
            // Points are read only when saveAble is true; otherwise null is returned, so callers
            // must handle null.
            if (saveAble)
            {
                Chart chart;
                chart = _component is Chart ? (Chart)_component : (Chart)((ContentControl)_component).Content;
                // SubType index 0 is scatter, 1 line and anything else area; the series at
                // serieIndex must match that type or the cast throws.
                if (Config.SubType.SelectedIndex == 0)
                {
                    // The cast throws if the ItemsSource is not a collection of double pairs, for
                    // example after text points were assigned.
                    lineSeries = (ObservableCollection<KeyValuePair<double, double>>)((ScatterSeries)chart.Series[serieIndex]).ItemsSource;
                }
                else if (Config.SubType.SelectedIndex == 1)
                {
                    lineSeries = (ObservableCollection<KeyValuePair<double, double>>)((LineSeries)chart.Series[serieIndex]).ItemsSource;
                }
                else
                {
                    lineSeries = (ObservableCollection<KeyValuePair<double, double>>)((AreaSeries)chart.Series[serieIndex]).ItemsSource;
                }
            }

            return lineSeries;
        }

        /// <summary>
        /// Werkt een datapunt met een tekstuele x-waarde bij, met de waarde van de tag als y-waarde.
        /// </summary>
        /// <param name="tag">De tag van het configuratiebestand.</param>
        /// <param name="serieIndex">De index van de serie in de dataset.</param>
        /// <param name="dataPointIndex">De index van het datapunt binnen de serie.</param>
        /// <param name="dataPoints">De verzameling van datapunten (key-value pairs).</param>
        /// <param name="x">De x-waarde van het datapunt.</param>
        private void updateDataPointCateg(ITagProperty tag, int serieIndex, int dataPointIndex, ObservableCollection<KeyValuePair<String, double>> dataPoints, string x)
        {

            int count = dataPoints.Count;

            // As in the numeric case, only SubType index 1 appends missing points; others update
            // existing points only.
            if (Config.SubType.SelectedIndex == 1)
            {
                if (count > dataPointIndex)
                {
                    //Hier wordt het datapunt bepaald. Enkel de y-waarde word opgehaald   
                    dataPoints[dataPointIndex] = new KeyValuePair<String, double>(x, tag.ValueReal);
                }
                else
                {
                    // A new category point is appended with key "0" and without padding, so it
                    // lands at Count, not necessarily at dataPointIndex.
                    KeyValuePair<String, double> lastdataPoint = new KeyValuePair<String, double>("0", tag.ValueReal);
                    dataPoints.Add(lastdataPoint);
                }
            }
            else
            {
                if (count > dataPointIndex)
                {
                    dataPoints[dataPointIndex] = new KeyValuePair<String, double>(x, tag.ValueReal);
                }
            }
        }

        /// <summary>
        /// Update het legenda item in de grafiek.
        /// </summary>
        /// <param name="tag">Het Tag verkregen uit het configuratiebestand. Hierdoor wordt duidelijk welke waarde geupdate moet worden.</param>
        /// <param name="dataPointIndex">Het datapointIndex, oftewel het datapunt, het legenda item bevat.</param>
        /// <param name="serieIndex">Het serieIndex in de grafiek. De grafiek bepaald in welke lijn het datapunt getoond wordt.</param>
        private void UpdateLegendLabel(ITagProperty tag, int dataPointIndex, int serieIndex)
        {
            Chart chart;
            try
            {
                // The cast attempt decides between a bare chart and one wrapped in a
                // ContentControl; the catch path throws if the content is not a Chart either.
                chart = (Chart)_component;
            }
            catch { chart = (Chart)((ContentControl)_component).Content; }

            //Variabele om eventueel de tagValue te allocaten.
            dynamic tagValue;
            // Out-of-range series or legend indexes are ignored without error, so labels for
            // missing items are never set.
            if (chart.Series.Count > serieIndex)
            {
                if (chart.Series[serieIndex].LegendItems.Count > dataPointIndex)
                {
                    if (tag.Type.Equals(EnumTagType.Float))
                    {
                        if (exponentialConverter == null)
                        {
                            exponentialConverter = new WPFHelpers.Converters.ExponentialToDoubleConverter();
                        }
                        // Bij een waarde met een float hebben we af te ronden op een bepaald aantal decimalen.
                        tagValue = exponentialConverter.Convert(tag.ValueReal, typeof(double), NumberOfDecimals.Value, System.Threading.Thread.CurrentThread.CurrentCulture).ToString();
                        ((LegendItem)chart.Series[serieIndex].LegendItems[dataPointIndex]).Content = tagValue.ToString();
                    }
                    else
                    {
                        ((LegendItem)chart.Series[serieIndex].LegendItems[dataPointIndex]).Content = tag.ValueScript.ToString();
                    }
                }
            }

        }


        /// <summary>
        /// Haalt de datapunten van een serie in de grafiek op als tekst-waardeparen.
        /// </summary>
        /// <param name="savaAble">Als deze waarde waar is, worden er geen datapunten opgehaald.</param>
        /// <param name="serieIndex">De index van de serie in de grafiek.</param>
        /// <returns>De datapunten van de serie, of null.</returns>   
        private ObservableCollection<KeyValuePair<string, double>> GetSeriesTextPoints(bool savaAble, int serieIndex)
        {
            ObservableCollection<KeyValuePair<string, double>> lineSeries = null;
            // Here the test is reversed compared with GetSeriesXyPoints: points are read only when
            // savaAble is false.
            if (savaAble == false)
            {
                Chart chart;
                chart = _component is Chart ? (Chart)_component : (Chart)((ContentControl)_component).Content;

                // Hier wordt het type grafiek gekozen.
                if (Config.SubType.SelectedIndex == 0)
                {
                    lineSeries = ConvertToTextPoints(((ScatterSeries)chart.Series[serieIndex]).ItemsSource);
                }
                else if (Config.SubType.SelectedIndex == 1)
                {
                    lineSeries = ConvertToTextPoints(((LineSeries)chart.Series[serieIndex]).ItemsSource);
                }
                else
                {
                    lineSeries = ConvertToTextPoints(((AreaSeries)chart.Series[serieIndex]).ItemsSource);
                }
            }
            return lineSeries;
        }


        private bool HasFloatTag(string tag)
        {
            // Values is a semicolon-separated list; only entries starting with "@" are looked up
            // as tag names, with the "@" removed.
            string[] values = tag.Split(';');
            for (int i = 0; i < values.Length; i++)
            {
                string value = values[i];
                if (value.StartsWith("@"))
                {
                    // The first entry whose tag type is the exact string "Float" decides; other
                    // entries are not checked after that.
                    if (ViewerTagManager.GetTagType(value.Substring(1)) == "Float")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Werkt de stijl van de datapunten van elke serie bij op basis van de kleur van de serie en de instelling voor markers.
        /// </summary>
        public override void updateSeriesStyle()
        {
            // Config.Series drives the loop, but a style is applied only where a matching series
            // exists in chartSeries or _chart.
            for (int x = 0; x < Config.Series.Count; x++)
            {
                if ((chartSeries != null && chartSeries.Count > x) || (_chart != null && _chart.Series != null && _chart.Series.Count > x))
                {
                    // Scatter plots always get the marker style; line and area plots get it only
                    // when ShowMarkers is set.
                    if (Config.SubType.SelectedIndex == 0 || Config.ShowMarkers.Value)
                    {
                        // Without a colour the marker branch sets no style, leaving the previous
                        // DataPointStyle in place.
                        if (Config.Series[x].Color != null)
                        {
                            bool isFloat = HasFloatTag(Config.Series[x].Values);
                            // This reads _chart.Series[x] when _chart holds this series, and the
                            // chartSeries entry otherwise.
                            DataPointSeries styleSeries = (_chart != null && _chart.Series != null && _chart.Series.Count > x) ? (DataPointSeries)_chart.Series[x] : chartSeries[x];
                            Style style = Editors.PropertyObjects.PropChartConfig.GetDataPointStyleWithMarker(styleSeries, Config.Series[x].Color, isFloat, NumberOfDecimals.Value);

                            // The same style object is assigned to both the chartSeries entry and
                            // the chart series so both show the same look.
                            if (chartSeries != null && chartSeries.Count > x)
                            {
                                chartSeries[x].DataPointStyle = style;
                            }
                            if (_chart != null && _chart.Series != null && _chart.Series.Count > x)
                            {
                                ((DataPointSeries)_chart.Series[x]).DataPointStyle = style;
                            }
                        }
                    }
                    else
                    {
                        // A fresh base style is taken each pass so adding the colour setter does
                        // not change a style shared by other series.
                        Style style = Editors.PropertyObjects.PropChartConfig.GetDataPointStyle();
                        if (Config.Series[x].Color != null)
                        {
                            // The series colour is set as Background, which the data point
                            // template uses as its fill.
                            style.Setters.Add(new Setter(Control.BackgroundProperty, Config.Series[x].Color));
                        }

                        if (chartSeries != null && chartSeries.Count > x)
                        {
                            chartSeries[x].DataPointStyle = style;
                        }
                        if (_chart != null && _chart.Series != null && _chart.Series.Count > x)
                        {
                            ((DataPointSeries)_chart.Series[x]).DataPointStyle = style;
                        }
                    }
                }
            }
        }


    }


}
