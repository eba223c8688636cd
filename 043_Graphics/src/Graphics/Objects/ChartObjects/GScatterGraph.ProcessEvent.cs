/*
 * Applies tag-driven events to the scatter chart's series points and legend. An event with Id 1
 * clears the series and flags a reload. Other events are ignored unless the graph is subscribed,
 * and the second element of their Info array picks the path. A nested dictionary batches point and
 * legend changes, then recomputes min/max once; Category_Dynamic rebuilds the series; the three
 * Vector_Index kinds resolve one item's tag name, subscribe it and update a legend, a category
 * column or a single value.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using Kernel.Tag;
using Editors.PropertyObjects;

namespace Graphics.Objects.ChartObjects
{
    public partial class GScatterGraph : GAbstractGraph
    {
        public override void ProcessEvent(IEvent ev)
        {
            if (ev == null) return;
            // Id 1 is handled before the subscription check, so it clears the series and the
            // cached chartSeries even for an unsubscribed graph, and skips the colour refresh.
            if (ev.Id == 1)
            {
                _chart.Series.Clear();
                chartSeries = null;
                isReloading = true;
                return;
            }
            UpdateDynamicColors();
            if (!IsSubscribed)
                return;
            object[] args = ev.Info as object[];
            if (args == null)
                return;
            // The first element is cast but not used; a non-string value there throws
            // InvalidCastException.
            _ = (string)args[0];
            object eventData = args[1];
            // The map reads series index, then point index, then the entry kinds changed there;
            // {0: {2: ["Values"]}} updates the value of point 2 in series 0.
            Dictionary<int, Dictionary<int, List<string>>> mDy = eventData as Dictionary<int, Dictionary<int, List<string>>>;
            // Integer categories select the KeyValuePair<double, double> collections, otherwise
            // the KeyValuePair<string, double> ones.
            bool isCategoryInteger = Config.IsCategoryInteger();

            if (mDy != null)
            {
                // The third element supplies the tag for every entry in the batch and is null when
                // it is not an ITagProperty.
                ITagProperty tp = args[2] as ITagProperty;
                foreach (KeyValuePair<int, Dictionary<int, List<string>>> matrixEntryDynamic in mDy)
                {
                    int serieIndex = matrixEntryDynamic.Key;
                    if (matrixEntryDynamic.Value.Count <= 0)
                        continue;

                    // The series bound is checked on the chart taken from _component, which is
                    // either a Chart or a ContentControl holding one.
                    Chart chart = _component is Chart componentChart ? componentChart : (Chart)((ContentControl)_component).Content;
                    if (chart.Series.Count <= serieIndex)
                        continue;

                    foreach (KeyValuePair<int, List<string>> kvpDynamic in matrixEntryDynamic.Value)
                    {
                        int valueIndex = kvpDynamic.Key;
                        foreach (string entry in kvpDynamic.Value)
                        {
                            ObservableCollection<KeyValuePair<string, double>> itemsSourceValue = GetSeriesTextPoints(isCategoryInteger, serieIndex);
                            ObservableCollection<KeyValuePair<double, double>> itemsSourceCategory = GetSeriesXyPoints(isCategoryInteger, serieIndex);

                            switch (entry)
                            {
                                // A category change hands over the point's current Value;
                                // positions at or past the collection's count are skipped.
                                case "Category":
                                    if (isCategoryInteger)
                                    {
                                        if (itemsSourceCategory.Count > valueIndex)
                                            UpdateNumericPoint(tp, serieIndex, valueIndex, itemsSourceCategory, itemsSourceCategory[valueIndex].Value);
                                    }
                                    else if (itemsSourceValue.Count > valueIndex)
                                    {
                                        UpdateTextPoint(tp, serieIndex, valueIndex, itemsSourceValue, itemsSourceValue[valueIndex].Value);
                                    }
                                    break;

                                // A value change hands over the point's current Key, the category
                                // side of the pair.
                                case "Values":
                                    if (isCategoryInteger)
                                    {
                                        if (itemsSourceCategory.Count > valueIndex)
                                            UpdateXyPoint(tp, serieIndex, valueIndex, itemsSourceCategory, itemsSourceCategory[valueIndex].Key);
                                    }
                                    else if (itemsSourceValue.Count > valueIndex)
                                    {
                                        updateDataPointCateg(tp, serieIndex, valueIndex, itemsSourceValue, itemsSourceValue[valueIndex].Key);
                                    }
                                    break;

                                // Legend updates use no point collection and have no bounds check
                                // here; entry strings other than these three do nothing.
                                case "Legend":
                                    UpdateLegendLabel(tp, serieIndex, valueIndex);
                                    break;
                            }
                        }
                    }
                }
                // Bounds are recomputed once after the whole batch rather than per point.
                UpdateSeriesMinMaxValues();
                return;
            }

            string eventKind = eventData.ToString();

            // UpdateSeries runs while this graph is unsubscribed from engine; it is subscribed
            // again afterwards and a reload is flagged.
            if (eventKind == "Category_Dynamic")
            {
                Config.Subscribe(engine, false, this);
                UpdateSeries();
                Config.Subscribe(engine, true, this);
                isReloading = true;
                return;
            }

            if (eventKind != "Vector_Index_Values" && eventKind != "Vector_Index_Category" && eventKind != "Vector_Index_Legend")
                return;

            ChartVectorIndexItem item = args[2] as ChartVectorIndexItem;
            if (item == null)
                return;

            // Each '@' reference up to the next ']' is replaced by that tag's value string,
            // searching from index 1 so a leading '@' stays. For "Arr[@Idx]" with Idx holding 3,
            // start is 4, end is 8, the reference is "@Idx" and the name becomes "Arr[3]". The
            // loop stops when no ']' follows or a reference has no tag.
            string tagName = item.TagName;
            int start = tagName.IndexOf('@', 1);
            while (start > 0)
            {
                int end = tagName.IndexOf(']', start);
                if (end < 0)
                    break;
                string innerTagName = tagName.Substring(start, end - start);
                ITagProperty innerTag = getTagValue(innerTagName);
                if (innerTag == null)
                    break;
                // Replace swaps every occurrence of the reference at once.
                tagName = tagName.Replace(innerTagName, innerTag.ValueString);
                start = tagName.IndexOf('@', 1);
            }

            int serieNumber = item.SerieNumber;
            int pos = item.Index;
            // An unresolved final name ends the event without subscribing anything.
            ITagProperty tpItem = getTagValue(tagName);
            if (tpItem == null)
                return;

            subscribeRuntimeItem(tpItem, tagName, item);

            // Legend changes return without recomputing min/max.
            if (eventKind == "Vector_Index_Legend")
            {
                UpdateLegendLabel(tpItem, serieNumber, pos);
                return;
            }

            if (eventKind == "Vector_Index_Category")
            {
                // A category change applies to the same position in every configured series that
                // the chart has, not only item.SerieNumber; a series with fewer points is skipped,
                // as in the dynamic path above.
                for (int serieIndex = 0; serieIndex < Config.Series.Count && serieIndex < _chart.Series.Count; serieIndex++)
                {
                    if (isCategoryInteger)
                    {
                        ObservableCollection<KeyValuePair<double, double>> itemsSourceCategory = GetSeriesXyPoints(isCategoryInteger, serieIndex);
                        if (itemsSourceCategory.Count > pos)
                            UpdateNumericPoint(tpItem, serieIndex, pos, itemsSourceCategory, itemsSourceCategory[pos].Value);
                    }
                    else
                    {
                        ObservableCollection<KeyValuePair<string, double>> itemsSourceValue = GetSeriesTextPoints(isCategoryInteger, serieIndex);
                        if (itemsSourceValue.Count > pos)
                            UpdateTextPoint(tpItem, serieIndex, pos, itemsSourceValue, itemsSourceValue[pos].Value);
                    }
                }
                // Unlike the value path below, this category path does not recompute min/max.
                return;
            }

            // A series the chart does not have, or a position past its points, changes nothing.
            if (_chart.Series.Count <= serieNumber)
                return;
            // A value change touches only the named series, keeps the point's current category
            // Key, and then recomputes min/max.
            ObservableCollection<KeyValuePair<string, double>> itemsSourceText = GetSeriesTextPoints(isCategoryInteger, serieNumber);
            ObservableCollection<KeyValuePair<double, double>> itemsSourceXy = GetSeriesXyPoints(isCategoryInteger, serieNumber);
            if (isCategoryInteger && itemsSourceXy.Count > pos)
                UpdateXyPoint(tpItem, serieNumber, pos, itemsSourceXy, itemsSourceXy[pos].Key);
            else if (!isCategoryInteger && itemsSourceText.Count > pos)
                updateDataPointCateg(tpItem, serieNumber, pos, itemsSourceText, itemsSourceText[pos].Key);
            UpdateSeriesMinMaxValues();
        }
    }
}
