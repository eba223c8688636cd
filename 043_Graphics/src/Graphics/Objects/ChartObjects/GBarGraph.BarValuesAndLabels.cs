/*
 * Writes tag values into a bar chart's data points and legend entries. Each method finds the Chart
 * either as the component itself or as the Content of a ContentControl, selects a series by index
 * and replaces the key/value pair at a data point index. Float tags are shown as text from a
 * shared ExponentialToDoubleConverter using NumberOfDecimals, which is created on first use. Other
 * tag types are shown through ValueScript. A series whose ItemsSource is neither an
 * ObservableCollection<KeyValuePair<string, double>> nor a List<KeyValuePair<object, object>> is
 * left untouched, as is any index past the end of the collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls.DataVisualization.Charting;
using ConfigSuite.AttributeHelper;
using Kernel;
using Kernel.Tag;
using WPFHelpers.Converters;

namespace Graphics.Objects.ChartObjects
{
    /// <summary>
    /// Class representing a GBarGraph object
    /// </summary>
    public partial class GBarGraph : GAbstractGraph
    {
        #region Class methods

        /// <summary>
        /// Sets both parts of a data point: the key becomes the tag's display text and the value
        /// becomes tempValue, which becomes the bar value.
        /// </summary>
        private void WriteBarValue(ITagProperty tag, int dataPointSeriesIndex, int dataPointIndex, double tempValue)
        {
            // The cast on the right throws if the component is neither a Chart nor a
            // ContentControl holding one.
            var chart = _component as Chart
                        ?? (Chart)((System.Windows.Controls.ContentControl)_component).Content;

            // At most one of these two casts succeeds, because an ItemsSource has only one runtime
            // type.
            var observable = ((DataPointSeries)chart.Series[dataPointSeriesIndex]).ItemsSource as ObservableCollection<KeyValuePair<string, double>>;
            var list = ((DataPointSeries)chart.Series[dataPointSeriesIndex]).ItemsSource as List<KeyValuePair<object, object>>;

            string tmpString;
            if (observable != null)
            {
                // An out-of-range index falls through to the list check, which finds null and so
                // writes nothing.
                if (observable.Count > dataPointIndex)
                {
                    EnumTagType dataPointSeriesItemSource_x_Type = tag.Type;

                    // For example, a Float tag with NumberOfDecimals of 2 gets a converted string
                    // key, while an integer tag gets ValueScript's text.
                    if (dataPointSeriesItemSource_x_Type.Equals(EnumTagType.Float))
                    {
                        if (exponentialConverter == null)
                        {
                            exponentialConverter = new ExponentialToDoubleConverter();
                        }

                        tmpString = exponentialConverter.Convert(tag.ValueReal, typeof(double),
                                NumberOfDecimals.Value, System.Threading.Thread.CurrentThread.CurrentCulture)
                            .ToString() ?? string.Empty;

                        // KeyValuePair is immutable, so the whole element is replaced instead of
                        // being edited in place.
                        observable[dataPointIndex] = new KeyValuePair<string, double>(tmpString, tempValue);

                        return;
                    }

                    observable[dataPointIndex] = new KeyValuePair<string, double>(tag.ValueScript.ToString(), tempValue);
                    return;
                }
            }

            // This branch mirrors the observable branch for series bound to untyped pairs.
            if (list != null)
            {
                if (list.Count > dataPointIndex)
                {
                    EnumTagType dataPointSeriesItemSource_x_Type = tag.Type;

                    if (dataPointSeriesItemSource_x_Type.Equals(EnumTagType.Float))
                    {
                        if (exponentialConverter == null)
                        {
                            exponentialConverter = new ExponentialToDoubleConverter();
                        }

                        tmpString = exponentialConverter.Convert(tag.ValueReal, typeof(double),
                                NumberOfDecimals.Value, System.Threading.Thread.CurrentThread.CurrentCulture)
                            .ToString() ?? string.Empty;

                        list[dataPointIndex] = new KeyValuePair<object, object>(tmpString, tempValue);
                        return;
                    }

                    list[dataPointIndex] = new KeyValuePair<object, object>(tag.ValueScript.ToString(), tempValue);
                }
            }
        }

        /// <summary>
        /// Sets the key to the given text and takes the value from the tag's ValueReal, so the bar
        /// height follows the tag.
        /// </summary>
        private void WriteBarLabel(ITagProperty tag, int dataPointSeriesIndex, int dataPointIndex, string text)
        {
            var chart = _component as Chart
                        ?? (Chart)((System.Windows.Controls.ContentControl)_component).Content;

            var observable = ((DataPointSeries)chart.Series[dataPointSeriesIndex]).ItemsSource as ObservableCollection<KeyValuePair<string, double>>;
            if (observable != null)
            {
                if (observable.Count > dataPointIndex)
                {
                    // Returns after this block even when the index is out of range, so the list
                    // branch is never tried for an observable source.
                    observable[dataPointIndex] = new KeyValuePair<string, double>(text, tag.ValueReal);
                }
                return;
            }

            // Despite its name, this is a List of pairs, handled the same way as the observable
            // source.
            var dictionary = ((DataPointSeries)chart.Series[dataPointSeriesIndex]).ItemsSource as List<KeyValuePair<object, object>>;
            if (dictionary != null)
            {
                if (dictionary.Count > dataPointIndex)
                {
                    dictionary[dataPointIndex] = new KeyValuePair<object, object>(text, tag.ValueReal);
                }
            }
        }

        /// <summary>
        /// Writes the tag's text into one legend entry instead of a data point, with the same
        /// Float-versus-other formatting as WriteBarValue.
        /// </summary>
        private void UpdateControlDescendantsLegendTagValue(ITagProperty tag, int dataPointIndex, int dataPointSeriesIndex)
        {
            var chart = _component as Chart
                        ?? (Chart)((System.Windows.Controls.ContentControl)_component).Content;

            // These two guards skip a missing series or legend item instead of throwing an
            // out-of-range error.
            if (chart.Series.Count <= dataPointSeriesIndex)
                return;

            if (chart.Series[dataPointSeriesIndex].LegendItems.Count <= dataPointIndex)
                return;

            if (tag.Type.Equals(EnumTagType.Float))
            {
                if (exponentialConverter == null)
                {
                    // The converter is created once and reused by all three methods.
                    exponentialConverter = new ExponentialToDoubleConverter();
                }

                (chart.Series[dataPointSeriesIndex].LegendItems[dataPointIndex] as LegendItem)!.Content =
                    exponentialConverter.Convert(tag.ValueReal, typeof(double),
                            NumberOfDecimals.Value, System.Threading.Thread.CurrentThread.CurrentCulture)
                        .ToString() ?? string.Empty;
            }
            else
            {
                (chart.Series[dataPointSeriesIndex].LegendItems[dataPointIndex] as LegendItem)!.Content = tag.ValueScript.ToString();
            }
        }

        #endregion
    }
}
