/*
 * Handles an incoming event for the bar chart by writing data from the chart's series back into
 * tags, or by resetting or rebuilding the series. An event with Id 1 clears the series and flags a
 * reload. Otherwise the payload is an object array whose second item selects the path. A nested
 * map of series to point index to kinds writes many points against one tag taken from the third
 * item. 'Category_Dynamic' rebuilds the series with the subscription suspended. The three
 * 'Vector_Index_' markers resolve one tag name from a ChartVectorIndexItem and write a single
 * point. Both writing paths end by rescaling the axes according to the configured subtype.
 */
using System.Windows;
using System.Windows.Controls.DataVisualization.Charting;
using ConfigSuite.AttributeHelper;
using Editors;
using Editors.PropertyObjects;
using Kernel;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Color = System.Windows.Media.Color;
using ControlTemplate = System.Windows.Controls.ControlTemplate;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using ToolTip = System.Windows.Controls.ToolTip;

namespace Graphics.Objects.ChartObjects
{
    public partial class GBarGraph : GAbstractGraph
    {
        public override void ProcessEvent(IEvent ev)
        {
            // Id 1 is handled before anything else: the series are cleared, seriesList is dropped
            // and isReloadStarted is set, with no colour update and no subscription check.
            if (ev.Id == 1)
            {
                _chart.Series.Clear();
                seriesList = null;
                isReloadStarted = true;
                return;
            }

            // Dynamic colours are refreshed for every other event, even when the payload is
            // rejected further down.
            UpdateDynamicColors();

            if (ev == null)
            {
                return;
            }

            // Events arriving while not subscribed leave the chart data and tags unchanged.
            if (!IsSubscribed)
            {
                return;
            }

            // The payload must be an object array: the first item is cast to string as oldValue,
            // the second picks the path, and the third carries the target tag or the vector item.
            object[] array = ev.Info as object[];
            if (array == null)
            {
                return;
            }

            string oldValue = (string)array[0];
            object obj = array[1];

            // Only this exact nested map type selects the bulk path; any other object falls
            // through to the string markers below.
            Dictionary<int, Dictionary<int, List<string>>> vectorItems = null;
            if (obj is Dictionary<int, Dictionary<int, List<string>>>)
            {
                vectorItems = (Dictionary<int, Dictionary<int, List<string>>>)obj;
            }

            // _component is either the Chart itself or a ContentControl whose Content is the
            // chart.
            Chart chart;
            if (!(_component is System.Windows.Controls.DataVisualization.Charting.Chart))
            {
                chart = (Chart)((System.Windows.Controls.ContentControl)_component).Content;
            }
            else
            {
                chart = (Chart)(object)_component;
            }

            Chart chart2 = chart;

            if (vectorItems != null)
            {
                ITagProperty targetTag = array[2] as ITagProperty;
                foreach (KeyValuePair<int, Dictionary<int, List<string>>> serieEntry in vectorItems)
                {
                    int serieNumber = serieEntry.Key;
                    // A series with no index entries, or whose key lies outside 0 to
                    // Series.Count-1, is ignored, so a map that names more series than the chart
                    // has still processes the valid ones.
                    if (serieEntry.Value.Count <= 0 || serieNumber < 0 || serieNumber >= chart2.Series.Count)
                    {
                        continue;
                    }

                    // At most one of these two as-casts succeeds for a given ItemsSource and the
                    // other stays null; a series bound to neither type writes nothing.
                    ObservableCollection<KeyValuePair<string, double>> observableCollection = ((DataPointSeries)chart2.Series[serieNumber]).ItemsSource as ObservableCollection<KeyValuePair<string, double>>;
                    List<KeyValuePair<object, object>> rawPoints = ((DataPointSeries)chart2.Series[serieNumber]).ItemsSource as List<KeyValuePair<object, object>>;

                    foreach (KeyValuePair<int, List<string>> indexEntry in serieEntry.Value)
                    {
                        int index = indexEntry.Key;
                        foreach (string kind in indexEntry.Value)
                        {
                            // 'Category' writes the point's numeric value, 'Values' writes the
                            // point's key as a label, and 'Legend' updates the legend descendants;
                            // any other kind string is ignored.
                            if (kind == "Category")
                            {
                                if (observableCollection != null && index < observableCollection.Count)
                                {
                                    WriteBarValue(targetTag, serieNumber, index, observableCollection[index].Value);
                                }
                                else if (rawPoints != null && index < rawPoints.Count)
                                {
                                    KeyValuePair<object, object> rawPoint = rawPoints[index];
                                    // Raw values are parsed from their string form, and a value
                                    // that does not parse as a double is skipped without writing.
                                    if (double.TryParse(rawPoint.Value.ToString(), out double value))
                                    {
                                        WriteBarValue(targetTag, serieNumber, index, value);
                                    }
                                }
                            }
                            else if (kind == "Values")
                            {
                                if (observableCollection != null && index < observableCollection.Count)
                                {
                                    WriteBarLabel(targetTag, serieNumber, index, observableCollection[index].Key.ToString());
                                }
                                else if (rawPoints != null && index < rawPoints.Count)
                                {
                                    WriteBarLabel(targetTag, serieNumber, index, rawPoints[index].Key.ToString());
                                }
                            }
                            else if (kind == "Legend")
                            {
                                UpdateControlDescendantsLegendTagValue(targetTag, index, serieNumber);
                            }
                        }
                    }
                }

                // Subtype index 0 uses the bar-specific range update; any other subtype calls
                // ScaleChartAxes instead.
                if (Config.SubType.SelectedIndex != 0)
                {
                    ScaleChartAxes();
                }
                else
                {
                    UpdateBarAxisRange();
                }

                return;
            }

            if (obj.ToString() == "Category_Dynamic")
            {
                // The subscription is switched off while UpdateSeries rebuilds the series and
                // switched back on afterwards, then the reload flag is set as for Id 1.
                Config.Subscribe(engine, false, this);
                UpdateSeries();
                Config.Subscribe(engine, true, this);
                isReloadStarted = true;
                return;
            }

            // Any marker string other than these three ends processing here.
            if (obj.ToString() != "Vector_Index_Values" && obj.ToString() != "Vector_Index_Category" && obj.ToString() != "Vector_Index_Legend")
            {
                return;
            }

            ChartVectorIndexItem chartVectorIndexItem = array[2] as ChartVectorIndexItem;
            if (chartVectorIndexItem == null)
            {
                return;
            }

            string tagName = chartVectorIndexItem.TagName;
            // The search starts at position 1, so an '@' as the first character is not treated as
            // an index reference. Each pass takes the text from '@' up to, but not including, the
            // next ']', looks it up as a tag and substitutes its ValueString. For example,
            // 'Arr[@Idx]' with Idx holding 3 becomes 'Arr[3]'. The loop stops when no '@' remains,
            // no ']' follows it, or the lookup fails.
            int num = tagName.IndexOf('@', 1);
            while (num > 0)
            {
                int end = tagName.IndexOf(']', num);
                if (end < 0)
                {
                    break;
                }

                string text = tagName.Substring(num, end - num);
                ITagProperty indexTag = getTagValue(text);
                if (indexTag == null)
                {
                    break;
                }

                tagName = tagName.Replace(text, indexTag.ValueString);
                num = tagName.IndexOf('@', 1);
            }

            int serieNumber2 = chartVectorIndexItem.SerieNumber;
            int index2 = chartVectorIndexItem.Index;
            // The fully resolved name must match a tag, otherwise nothing is subscribed or
            // written.
            ITagProperty tagValue = getTagValue(tagName);
            if (tagValue == null)
            {
                return;
            }

            // The resolved tag is subscribed before any write, including in the legend case that
            // returns next.
            subscribeRuntimeItem(tagValue, tagName, chartVectorIndexItem);

            if (obj.ToString() == "Vector_Index_Legend")
            {
                UpdateControlDescendantsLegendTagValue(tagValue, index2, serieNumber2);
                return;
            }

            // As in the vector map path, a series number outside the chart's current series is skipped.
            if (serieNumber2 < 0 || serieNumber2 >= chart2.Series.Count)
            {
                return;
            }

            // The same two ItemsSource shapes as in the bulk path are tried here, for a single
            // point given by the item's SerieNumber and Index.
            ObservableCollection<KeyValuePair<string, double>> observableCollection2 = ((DataPointSingleSeriesWithAxes)chart2.Series[serieNumber2]).ItemsSource as ObservableCollection<KeyValuePair<string, double>>;
            List<KeyValuePair<object, object>> rawPoints2 = ((DataPointSeries)chart2.Series[serieNumber2]).ItemsSource as List<KeyValuePair<object, object>>;

            // As in the bulk path, 'Vector_Index_Category' writes the point's value and
            // 'Vector_Index_Values' writes its key as a label.
            if (obj.ToString() == "Vector_Index_Category")
            {
                if (observableCollection2 != null && index2 < observableCollection2.Count)
                {
                    WriteBarValue(tagValue, serieNumber2, index2, observableCollection2[index2].Value);
                }
                else if (rawPoints2 != null && index2 < rawPoints2.Count)
                {
                    KeyValuePair<object, object> rawPoint2 = rawPoints2[index2];
                    if (double.TryParse(rawPoint2.Value.ToString(), out double value2))
                    {
                        WriteBarValue(tagValue, serieNumber2, index2, value2);
                    }
                }
            }
            else if (obj.ToString() == "Vector_Index_Values")
            {
                if (observableCollection2 != null && index2 < observableCollection2.Count)
                {
                    WriteBarLabel(tagValue, serieNumber2, index2, observableCollection2[index2].Key.ToString());
                }
                else if (rawPoints2 != null && index2 < rawPoints2.Count)
                {
                    WriteBarLabel(tagValue, serieNumber2, index2, rawPoints2[index2].Key.ToString());
                }
            }

            // The axes are rescaled whichever branch ran, even when no point was written because
            // the index was out of range.
            if (Config.SubType.SelectedIndex != 0)
            {
                ScaleChartAxes();
            }
            else
            {
                UpdateBarAxisRange();
            }
        }
    }
}
