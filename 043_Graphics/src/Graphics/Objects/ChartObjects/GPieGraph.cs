/*
 * Drives a pie chart in two modes. In the editor it builds a preview with one slice per configured
 * series. At runtime it loads series from the chart configuration and rewrites single slices as
 * tag events arrive. It also generates the jqPlot JavaScript for the HTML export.
 * LoadComponentData picks the mode, builds the first series set, styles the legend and registers
 * property and collection handlers. ProcessEvent, AddValue and SetLegendValue all resolve the same
 * WPF Chart from _component. They replace entries in the series ItemsSource, which may be an
 * int-valued or a double-valued ObservableCollection of key/value pairs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Media;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;
using Editors.PropertyObjects;
using Graphics.Objects.ScriptObjects;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using WPFHelpers.Converters;
using System.Collections.Specialized;

namespace Graphics.Objects.ChartObjects
{
    /// <summary>
    /// The Pie type of chart. Represents a pie.
    /// </summary>
    [AttributeDisplayName("DisplayName_GPieGraph")]
    [DataContractAttribute(Name = "GPieGraph", Namespace = "Graphics.Objects.ChartObjects")]
    public class GPieGraph : GAbstractGraph
    {
        /// <summary>
        /// Formats float tag values with NumberOfDecimals for slice labels and legend text.
        /// SetLegendValue creates it on first use and Dispose releases it.
        /// </summary>
        private ExponentialToDoubleConverter _exponentialConverter;

        /// <summary>
        /// Hidden from the property grid via Browsable(false); the prefix comes from the localized
        /// string table.
        /// </summary>
        [Browsable(false)]
        public override string NamePrefix => StringTable.GPieGraph_NamePrefix;


        #region Constructor
        /// <summary>
        /// Returns early when CheckViability fails, so nothing after it runs: no series, legend
        /// style or handlers.
        /// </summary>
        protected override void LoadComponentData()
        {
            if (!CheckViability())
                return;
            base.LoadComponentData();
            // Index 1 is the same pie type index that getTypeIndex returns.
            Config.ChartType.SelectedIndex = 1;
            // At runtime, series are built from the configuration only for subscribed charts. In
            // the editor a preview is drawn, except while the application is being validated.
            if (Program.IsRuntime)
            {
                if (IsSubscribed)
                    InitReloadChart();
            }
            else if (!LogicalCompiler.ValidatingApplication)
                UpdatePreview();

            // Legend styling and notification wiring run in both modes, after the series exist.
            SetLegendItemStyle();
            SetNotificationChanges();
        }
        #endregion

        #region Init
        /// <summary>
        /// Reload chart
        /// </summary>
        protected override void InitReloadChart()
        {
            // Each returned series is added through AddPieSeries. The `as` cast passes null for
            // any series that is not a PieSeries. The chart's existing series are cleared first,
            // so repeated reloads do not accumulate slices.
            List<DataPointSeries> series = Config.GetSeries(Config.SubType.SelectedIndex, NumberOfDecimals.Value);

            _chart.Series.Clear();

            foreach (var item in series)
            {
                AddPieSeries(item as PieSeries);
            }

            UpdateTitle();
        }

        /// <summary>
        /// Wraps the addition in BeginInit/EndInit so the chart processes the new series as one
        /// batched change.
        /// </summary>
        private void AddPieSeries(PieSeries series)
        {
            _chart.BeginInit();
            _chart.Series.Add(series);
            _chart.EndInit();
        }
        #endregion

        #region Notification
        /// <summary>
        /// Property-changing handlers are registered only in the editor and only when the chart is
        /// not subscribed. Property-changed handlers and the Series collection handler are
        /// registered in every case.
        /// </summary>
        public void SetNotificationChanges()
        {
            if (!IsSubscribed && !Program.IsRuntime)
            {
                Config.ChartType.RegisterOnPropertyChanging(ProcessPropertyChanging);

                //size
                Size.RegisterOnPropertyChanging(ProcessPropertyChanging);

                //name
                Name.RegisterOnPropertyChanging(ProcessPropertyChanging);

                //Config
                Config.RegisterOnPropertyChanging(ProcessPropertyChanging);
                // Watches the Series collection as a property of Config, separately from the
                // Config object itself.
                Config.Series.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }

            Config.ChartType.RegisterOnPropertyChanged(ProcessPropertyChanged);

            //size
            Size.RegisterOnPropertyChanged(ProcessPropertyChanged);

            //name
            Name.RegisterOnPropertyChanged(ProcessPropertyChanged);

            //Config
            Config.RegisterOnPropertyChanged(ProcessPropertyChanged);
            // Any add, remove or replace in the configured Series list marks "Series" as changed
            // through Series_CollectionChanged.
            Config.Series.RegisterOnCollectionChanged(Series_CollectionChanged);
        }

        /// <summary>
        /// Marks the Series collection as changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The event arguments are ignored; every collection change marks the same "Series"
            // property.
            SetChanged("Series");
        }
        #endregion

        #region Clone
        /// <summary>
        /// Clone the object
        /// </summary>
        /// <returns>New object clone of this</returns>
        public override object Clone()
        {
            // No pie-specific state is copied beyond what the base clone provides.
            return base.Clone();
        }
        #endregion

        #region Process events
        /// <summary>
        /// Process a given event
        /// </summary>
        /// <param name="ev">The event</param>
        public override void ProcessEvent(IEvent ev)
        {
            // Dynamic colors are refreshed before any of the early returns, so every call updates
            // them, even with a null event or an unsubscribed chart.
            UpdateDynamicColors();

            if (ev == null)
                return;

            if (!IsSubscribed)
                return;

            // ev.Info is expected to be an object array. Slot 1 holds either a nested dictionary
            // or a vector-index marker string. Slot 2 holds the tag or the changed vector item.
            object[] obj = ev.Info as object[];

            if (obj == null)
                return;

            string _ = (string)obj[0];

            var valuesObj = obj[1];

            // The dictionary maps a series index to item positions, and each position to the kinds
            // of update it receives ("Category" or "Legend").
            Dictionary<int, Dictionary<int, List<string>>> values = valuesObj as Dictionary<int, Dictionary<int, List<string>>>;

            // The component is either the Chart itself or a ContentControl whose Content is the
            // Chart.
            Chart xChart = _component is Chart ? (Chart)_component : (Chart)((System.Windows.Controls.ContentControl)_component).Content;

            if (values != null)
            {
                // The same tag value in slot 2 is applied to every series and position listed in
                // the dictionary.
                ITagProperty tagValue = obj[2] as ITagProperty;

                foreach (var xValue in values)
                {
                    int serie = xValue.Key;

                    // Series with no positions are skipped, so their ItemsSource is never read.
                    if (xValue.Value.Count <= 0)
                        continue;

                    // Only one of these two casts can succeed, depending on whether the series was
                    // built with int or double values. Both stay null for any other source type.
                    ObservableCollection<KeyValuePair<string, int>> intItems = ((DataPointSeries)xChart.Series[serie]).ItemsSource as ObservableCollection<KeyValuePair<string, int>>;
                    ObservableCollection<KeyValuePair<string, double>> doubleItems = ((DataPointSeries)xChart.Series[serie]).ItemsSource as ObservableCollection<KeyValuePair<string, double>>;

                    foreach (var xRecord in xValue.Value)
                    {
                        int position = xRecord.Key;

                        foreach (string type in xRecord.Value)
                        {
                            if (type == "Category")
                            {
                                // data ends up as the parsed ValueString. double.TryParse sets it
                                // to 0 when ValueString is not a number.
                                double data = tagValue.ValueInt;
                                double.TryParse(tagValue.ValueString, out data);

                                // Positions at or beyond the collection size are ignored. The
                                // existing key is kept and only the slice value is replaced: the
                                // int value for int series, the parsed double for double series.
                                if (intItems != null && position < intItems.Count)
                                    AddValue(serie, position, intItems[position].Key.ToString(), tagValue.ValueInt, data);
                                else if (doubleItems != null && position < doubleItems.Count)
                                    AddValue(serie, position, doubleItems[position].Key.ToString(), tagValue.ValueInt, data);
                            }
                            else if (type == "Legend")
                            {
                                // For a legend update the slice value is left as it is, and only
                                // the label text changes through SetLegendValue.
                                if (intItems != null && position < intItems.Count)
                                    SetLegendValue(tagValue, serie, position, intItems[position].Value, intItems[position].Value);
                                else if (doubleItems != null && position < doubleItems.Count)
                                {
                                    // A double slice is relabelled only when its text parses as an
                                    // int. For example 5 becomes "5" and passes, while 5.5 is
                                    // skipped.
                                    if (int.TryParse(doubleItems[position].Value.ToString(), out int intValue))
                                        SetLegendValue(tagValue, serie, position, intValue, doubleItems[position].Value);
                                }
                            }
                        }
                    }
                }
                // Dictionary events end here; the vector-index path below handles only the three
                // marker strings.
                return;
            }

            if (valuesObj.ToString() != "Vector_Index_Values"
                && valuesObj.ToString() != "Vector_Index_Category"
                && valuesObj.ToString() != "Vector_Index_Legend")
                return;

            // The vector path needs a ChartVectorIndexItem naming the tag, series and index.
            // Anything else is dropped.
            ChartVectorIndexItem recordChange = obj[2] as ChartVectorIndexItem;

            if (recordChange == null)
                return;

            string tagName = recordChange.TagName;

            // Resolves nested tag references inside the tag name, searching from index 1 so a
            // leading '@' is not taken as nested. For example "Arr[@Idx]" finds "@Idx" between '@'
            // and ']'. It replaces that with Idx's ValueString, say "3", giving "Arr[3]", then
            // searches again. The loop stops when no '@' remains after the first character, no ']'
            // follows, or a nested tag cannot be resolved.
            int pos = tagName.IndexOf('@', 1);
            while (pos > 0)
            {
                int p2 = tagName.IndexOf(']', pos);
                if (p2 < 0)
                    break;

                string str = tagName.Substring(pos, p2 - pos);
                ITagProperty innerTag = getTagValue(str);
                if (innerTag == null)
                    break;

                tagName = tagName.Replace(str, innerTag.ValueString);
                pos = tagName.IndexOf('@', 1);
            }

            int serieNumber = recordChange.SerieNumber;
            int index = recordChange.Index;

            // After substitution the resolved name must name a known tag. Otherwise the event is
            // dropped before any subscription or chart change.
            ITagProperty tag = getTagValue(tagName);
            if (tag == null)
                return;

            // Subscribes the resolved tag for this vector item before the chart values are
            // touched.
            subscribeRuntimeItem(tag, tagName, recordChange);

            ObservableCollection<KeyValuePair<string, int>> intValues = ((DataPointSeries)xChart.Series[serieNumber]).ItemsSource as ObservableCollection<KeyValuePair<string, int>>;
            ObservableCollection<KeyValuePair<string, double>> doubleValues = ((DataPointSeries)xChart.Series[serieNumber]).ItemsSource as ObservableCollection<KeyValuePair<string, double>>;

            // For a legend marker, int series take precedence. A double series is used only when
            // the int cast failed and the index is in range, and then only for whole values, as in
            // the dictionary path.
            if (valuesObj.ToString() == "Vector_Index_Legend")
            {
                if (intValues != null && index < intValues.Count)
                {
                    SetLegendValue(tag, serieNumber, index, intValues[index].Value, intValues[index].Value);
                    return;
                }

                if (doubleValues == null || index >= doubleValues.Count)
                    return;

                if (int.TryParse(doubleValues[index].Value.ToString(), out int legendValue))
                    SetLegendValue(tag, serieNumber, index, legendValue, doubleValues[index].Value);
                return;
            }

            // The "Vector_Index_Values" marker passes the filter and subscribes the tag, but
            // changes no chart entry here.
            if (valuesObj.ToString() == "Vector_Index_Category")
            {
                // As above, data becomes the parsed ValueString or 0 when that text is not a
                // number.
                double data = tag.ValueInt;
                double.TryParse(tag.ValueString, out data);

                if (intValues != null && index < intValues.Count)
                    AddValue(serieNumber, index, intValues[index].Key.ToString(), tag.ValueInt, data);
                else if (doubleValues != null && index < doubleValues.Count)
                    AddValue(serieNumber, index, doubleValues[index].Key.ToString(), tag.ValueInt, data);
            }
        }
        #endregion

        #region AddValue
        /// <summary>
        /// Replaces the whole pair at indexItem. An ObservableCollection raises a Replace
        /// notification, so the chart redraws that slice. int sources receive value and double
        /// sources receive value2; other source types are left untouched.
        /// </summary>
        private void AddValue(int indexSerie, int indexItem, string key, int value, double value2)
        {
            Chart xChart = _component is Chart ? (Chart)_component : (Chart)((System.Windows.Controls.ContentControl)_component).Content;

            if (((DataPointSeries)xChart.Series[indexSerie]).ItemsSource is ObservableCollection<KeyValuePair<string, int>>)
                ((ObservableCollection<KeyValuePair<string, int>>)((DataPointSeries)xChart.Series[indexSerie]).ItemsSource)[indexItem] = new KeyValuePair<string, int>(key, value);
            else if (((DataPointSeries)xChart.Series[indexSerie]).ItemsSource is ObservableCollection<KeyValuePair<string, double>>)
                ((ObservableCollection<KeyValuePair<string, double>>)((DataPointSeries)xChart.Series[indexSerie]).ItemsSource)[indexItem] = new KeyValuePair<string, double>(key, value2);
        }

        /// <summary>
        /// Two updates happen in order. The slice key is replaced with the formatted tag value,
        /// then the matching LegendItem's content is set.
        /// </summary>
        private void SetLegendValue(ITagProperty tag, int indexSerie, int indexItem, int value, double value2)
        {
            Chart xChart = _component is Chart ? (Chart)_component : (Chart)((System.Windows.Controls.ContentControl)_component).Content;

            string data;
            // Float tags are formatted through the converter with NumberOfDecimals and the current
            // thread culture. Other tag types use their script value's text.
            if (tag.Type.Equals(EnumTagType.Float))
            {
                if (_exponentialConverter == null)
                    _exponentialConverter = new ExponentialToDoubleConverter();

                // For float tags the slice key is built from tag.ValueReal, while the legend
                // content below is built from value2, the slice's own value.
                data = _exponentialConverter.Convert(tag.ValueReal, typeof(double), NumberOfDecimals.Value, System.Threading.Thread.CurrentThread.CurrentCulture).ToString();
            }
            else
                data = tag.ValueScript.ToString();

            if (((DataPointSeries)xChart.Series[indexSerie]).ItemsSource is ObservableCollection<KeyValuePair<string, int>>)
                ((ObservableCollection<KeyValuePair<string, int>>)((DataPointSeries)xChart.Series[indexSerie]).ItemsSource)[indexItem] = new KeyValuePair<string, int>(data, value);
            else if (((DataPointSeries)xChart.Series[indexSerie]).ItemsSource is ObservableCollection<KeyValuePair<string, double>>)
                ((ObservableCollection<KeyValuePair<string, double>>)((DataPointSeries)xChart.Series[indexSerie]).ItemsSource)[indexItem] = new KeyValuePair<string, double>(data, value2);

            // Both bounds are checked before the legend entry is read: indexSerie selects the
            // series and indexItem selects the entry within its LegendItems.
            if (xChart.Series.Count <= indexSerie)
                return;

            // Legend items are created by the chart, so their count can differ from the
            // ItemsSource count. The guard keeps the lookup in range.
            if (xChart.Series[indexSerie].LegendItems.Count <= indexItem)
                return;

            // The `as` cast yields null for any legend entry that is not a LegendItem.
            LegendItem legendItem = xChart.Series[indexSerie].LegendItems[indexItem] as LegendItem;

            if (tag.Type.Equals(EnumTagType.Float))
            {
                if (_exponentialConverter == null)
                    _exponentialConverter = new ExponentialToDoubleConverter();

                legendItem.Content = _exponentialConverter.Convert(value2, typeof(double), NumberOfDecimals.Value, System.Threading.Thread.CurrentThread.CurrentCulture).ToString();
            }
            else
                legendItem.Content = tag.ValueScript.ToString();
        }

        #endregion

        #region Getters
        /// <summary>
        /// Pie charts use type index 1, matching the ChartType selection made in LoadComponentData.
        /// </summary>
        protected override int getTypeIndex()
        {
            return 1;
        }

        /// <summary>
        /// Builds a single PieSeries in which each configured series becomes one slice. For
        /// example, series "A" with first value header "30" and series "B" with "70" give slices
        /// A=30 and B=70, colored from each series' color.
        /// </summary>
        public override void UpdatePreview()
        {
            // Only one PieSeries is ever added, although the list is sized by the number of
            // configured series.
            List<DataPointSeries> panesColln = new List<DataPointSeries>(Config.Series.Count);
            ObservableCollection<KeyValuePair<string, double>> valuesCol = new ObservableCollection<KeyValuePair<string, double>>();
            PieSeries subj1 = new PieSeries();
            ResourceDictionaryCollection palette = new ResourceDictionaryCollection();

            //Add one slice per serie
            foreach (Serie serie in Config.Series)
            {
                palette.Add(PropChartConfig.GenerateDataPointColor(serie.Color));

                // A series with no data values, or whose first member does not parse as a double,
                // gets a zero slice.
                double value = 0.0;

                if (serie.DataValues.Count > 0)
                {
                    List<object> members =
                        PropChartConfig.ExtractMembers(serie.DataValues.First().Header, true);

                    // Only the first member of the first data value's header is used as the slice
                    // value.
                    if (ParserHelper.TryToConvertStringToDouble(members.First().ToString(), out value))
                        RemoveErrorWhenDecimalSeparatorEqualsDot(members.First().ToString(), serie);
                }

                valuesCol.Add(new KeyValuePair<string, double>(serie.NameSerie, value));
            }

            subj1.ItemsSource = valuesCol;
            // The chart reads each slice size from the pair's Value and its label from the Key.
            subj1.DependentValuePath = "Value";
            subj1.IndependentValuePath = "Key";

            // An empty palette is not assigned, so the chart keeps its default colors when no
            // series are configured.
            if (palette.Count > 0)
                subj1.Palette = palette;

            panesColln.Add(subj1);

            // Title, size and series changes are batched between BeginInit and EndInit.
            // base.UpdatePreview also runs inside that batch.
            _chart.BeginInit();
            UpdateTitle();
            _chart.Width = Size._Width;
            _chart.Height = Size._Height;

            // At runtime, while properties are being updated, the existing series are kept and
            // only title and size are refreshed.
            if (!Program.IsRuntime || !UpdatingProperties)
            {
                _chart.Series.Clear();
                foreach (var item in panesColln)
                {
                    _chart.Series.Add(item);
                }
            }

            base.UpdatePreview();
            _chart.EndInit();

            // At runtime the configuration then sends its events, so live values can replace the
            // preview values.
            if (Program.IsRuntime)
                Config.SendEvents();
        }

        /// <summary>
        /// Scripts see this chart through the IChart interface, backed by a ScriptChart wrapper
        /// around this instance.
        /// </summary>
        public override Type getScriptWrapper()
        {
            return typeof(IChart);
        }

        public override IAbstractGObject getScriptWrapperObject()
        {
            return new ScriptChart(this);
        }
        #endregion

        #region UpdateSeries
        /// <summary>
        /// Rebuilds the series from the configuration, like InitReloadChart, then reapplies legend
        /// styling and handler registration for the new series.
        /// </summary>
        public override void UpdateSeries()
        {
            List<DataPointSeries> panesColln = Config.GetSeries(Config.SubType.SelectedIndex, NumberOfDecimals.Value);

            _chart.Series.Clear();
            foreach (var item in panesColln)
            {
                AddPieSeries(item as PieSeries);
            }

            UpdateTitle();
            SetLegendItemStyle();
            SetNotificationChanges();
        }
        #endregion

        #region Script
        public override void SetDefaults()
        {
            // The default title is set before the base defaults are applied.
            Title.Expression = "Pie Chart";
            base.SetDefaults();
        }
        #endregion

        #region Html generation
        /// <summary>
        /// Produces the client-side JavaScript for the exported page. The result is ordered as the
        /// optional subscription call, then the base logic with plot creation, then the tooltip,
        /// refreshData_ and tagChanged_ functions. Each JavaScript name gets the object name
        /// appended, so several charts can share one page.
        /// </summary>
        public override string HTMLLogics
        {
            get
            {
                string objName = Name.Text;
                // The tooltip shows the slice value and its share of the series total, rounded to
                // two decimals. For example, slices 30 and 70 give "30<br>30%" for the first
                // slice.
                string ret = "\n\t\t\tfunction tooltipContentEditor" + objName + "(str, seriesIndex, pointIndex, plot) {";

                ret += "\n\t\t\t\tvar total = 0.0;";
                ret += "\n\t\t\t\tfor (var i = 0; i < " + objName + ".data.length; i++) {";
                ret += "\n\t\t\t\t\ttotal += plot.data[seriesIndex][i][1];";
                ret += "\n\t\t\t\t}";
                ret += "\n\t\t\t\treturn plot.data[seriesIndex][pointIndex][1]+'<br>'+parseFloat((plot.data[seriesIndex][pointIndex][1]*100/total).toFixed(2))+'%';";
                ret += "\n\t\t\t}";

                // refreshData_ rebuilds the data array as one [label, value] pair per series.
                // Chart options are applied only when it is called with firstRefresh set to true.
                ret += "\n\t\t\tfunction refreshData_" + objName + "(firstRefresh){\n\t\t\t\t" + objName + ".data = [";

                // sub collects the names to subscribe, separated by '$'. The trailing '$' is
                // trimmed before use.
                string sub = "";
                List<Brush> colors = new List<Brush>();
                int index = 0;

                foreach (Serie serie in Config.Series)
                {
                    string parsed = "";
                    string expression = "";

                    // Names starting with '#' or '@' are parsed into a JavaScript expression that
                    // becomes the label. If no tag type is found, the raw name is written as a
                    // quoted string and expression is cleared.
                    if (serie.NameSerie.StartsWith("#") || serie.NameSerie.StartsWith("@"))
                    {
                        expression = ParentDocument.Parse(serie.NameSerie, out parsed, false, false).TrimEnd('\n');
                        sub += parsed;
                        // Keeps only the right-hand side of the parsed assignment, without its
                        // trailing semicolon.
                        expression = expression.Substring(expression.IndexOf('=') + 1).Trim().TrimEnd(';');
                        string category = expression;
                        string tagType = GetTagType(serie.NameSerie);

                        if (string.IsNullOrEmpty(tagType))
                        {
                            ret += "\n\t\t\t\t[\"" + serie.NameSerie;
                            expression = string.Empty;
                        }
                        else
                        {
                            if (tagType == "Float")
                                category = ParseTagFloatHtml(category, NumberOfDecimals.Value);
                            else if (tagType == "Integer")
                                category = ParseTagIntHtml(category);

                            ret += "\n\t\t\t\t[" + category;
                            // The tag name, without '@' and spaces, is added to the subscription
                            // list with a ";0" suffix.
                            sub += serie.NameSerie.Replace("@", "").Replace(" ", "") + ";0$";
                        }
                    }
                    else
                    {
                        ret += "\n\t\t\t\t[\"" + serie.NameSerie;
                    }

                    colors.Add(serie.Color);
                    double value = 0.0;

                    if (serie.DataValues.Count > 0)
                    {
                        string header = serie.DataValues.First().Header;
                        List<object> members = PropChartConfig.ExtractMembers(header, false);
                        // The separator depends on how the label was written. A quoted name needs
                        // its closing quote, as in ["A", 5], while an expression label does not,
                        // as in [expr, 5].
                        string separator = expression.ToString() == string.Empty ? "\", " : ", ";

                        // Value sources: an '@' tag reads its value through the tag template, and
                        // float tags are rounded to NumberOfDecimals. A '#' screen tag uses the
                        // screen-tag templates. Anything else is written as a number in invariant
                        // culture, so a decimal point is always '.'.
                        if (members.First().ToString().StartsWith("@"))
                        {
                            string tagName = header.StartsWith("@") ? header.Substring(1) : header;
                            string tagScript = "0";
                            ITag tag = TagManager.GetITag(tagName);

                            // A tag that cannot be found, or has no parent, is written as the
                            // constant 0.
                            if (tag != null && tag.GetParent() != null)
                            {
                                ParentDocument.Parse(tagName, out parsed, true, false);
                                sub += parsed;

                                string template = getTagTemplate;
                                if (tag.Type == EnumTagType.Float)
                                    template = "parseFloat(ParseTagFloatToString(" + template + ", " + NumberOfDecimals.Value.ToString() + "))";

                                tagScript = string.Format(template, tagName.Replace("@", string.Empty));
                            }

                            ret += separator + tagScript + "]";
                        }
                        else if (members.First().ToString().StartsWith("#"))
                        {
                            string screenTag = FormatScreenTag(header.StartsWith("#") ? header.Substring(1) : header);
                            sub += string.Format(getScreenTagListTemplate, screenTag);
                            ret += separator + string.Format(getScreenTagTemplate, screenTag) + "]";
                        }
                        else
                        {
                            double.TryParse(members.First().ToString(), out value);
                            ret += separator + value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "]";
                        }

                        // A comma is appended only after series that have data values and are not
                        // the last series.
                        if (index < Config.Series.Count - 1)
                            ret += ",";
                    }

                    index++;
                }

                sub = sub.TrimEnd('$');
                ret += "];\n";
                ret += "\t\t\t\tif (firstRefresh != undefined && firstRefresh == true) {\n";

                // A gradient plot-area color is replaced by an opaque white grid background. Other
                // plot-area colors are emitted as given.
                if (getPlotAreaColorHtml("\t\t\t\t\t").Contains("gradient"))
                {
                    ret += "\t\t\t\t\tvar plotAreaBackground = \"rgba(255, 255, 255, 1)\";"
                        + Name.Text + ".options.grid = { backgroundColor: plotAreaBackground, shadow: false};\n ";
                }
                else
                {
                    ret += getPlotAreaColorHtml("\t\t\t\t\t");
                }

                ret += getTitleFormatHtml();

                double? width = Size.Width.Value;
                double? legendWidth = LegendSize.Width.Value;
                // Worked example with width 300, legend width 80, height 250 and title size 12.
                // availableWidth is 300-(80+19)=201 and availableHeight is 250-(8+12)=230. The
                // diameter is then min(230,201)-40=161. With no legend the width deduction is 9
                // instead of 19.
                int availableWidth = (int)width.Value - (int)(legendWidth.Value + (legendWidth.Value > 0d ? 19 : 9));
                double? height = Size.Height.Value;
                int availableHeight = (int)height.Value - (8 + (int)TitleFormat.Size);
                int diameter = (availableHeight < availableWidth ? availableHeight : availableWidth) - 40;

                // The diameter option is emitted only when it is positive; otherwise jqPlot sizes
                // the pie itself.
                ret += "\t\t\t\t" + Name.Text + ".options.seriesDefaults = {renderer:$.jqplot.PieRenderer, shadow:false, rendererOptions:{sliceMargin:1, startAngle:-90"
                    + (diameter > 0 ? ", diameter:" + diameter.ToString() : "") + ", showDataLabels:true}};\n";
                ret += "\t\t\t\t}\n";
                ret += "\t\t\t}\n";

                // tagChanged_ redraws the plot from fresh data, but only once the plot exists.
                ret += "\n\t\t\tfunction tagChanged_" + objName + "(){";
                ret += "\n\t\t\t\tif(" + objName + ".plot != null){";
                ret += "\n\t\t\t\t\trefreshData_" + objName + "();";
                ret += "\n\t\t\t\t\t" + objName + ".plot.data = [" + objName + ".data];";
                ret += "\n\t\t\t\t\tChart_Replot(" + objName + ", " + objName + ".options);";
                ret += "\n\t\t\t\t}\n\t\t\t}";

                string logics = base.HTMLLogics;

                string seriesColors = "\n\t\t\t\t" + objName + ".options.seriesColors = [";
                foreach (Brush color in colors)
                {
                    // A WPF brush prints as #AARRGGBB, so skipping three characters keeps RRGGBB
                    // for the '#' prefix. The comma after the last color is removed.
                    seriesColors += " '#" + color.ToString().Substring(3) + "',";
                    if (colors.Last() == color)
                        seriesColors = seriesColors.Remove(seriesColors.LastIndexOf(','), 1);
                }

                logics += seriesColors + "];";
                // An empty data array is replaced by [[null]] so jqPlot still receives a series.
                logics += "\n\t\t\t\tif(" + objName + ".data.length === 0 || " + objName + ".data[0].length === 0)";
                logics += "\n\t\t\t\t\t" + objName + ".data = [[null]];";
                // A throw-away plot is created only to measure the rendered title height, then
                // destroyed. The real plot is built afterwards with that height as top padding.
                logics += "\n\t\t\t\tvar " + objName + "plot = $.jqplot(" + objName + ".id, "
                    + (Config.Series.Count == 0 ? "[[null]]" : "[" + objName + ".data]") + ", " + objName + ".options);";
                logics += "\n\t\t\t\tvar titleHei = " + objName + "plot.title._elem.context.offsetHeight - 1;";
                logics += "\n\t\t\t\t" + objName + "plot.destroy();";

                // With series present, right padding makes room for the legend: its width plus 25,
                // or 9 when it has no width.
                if (Config.Series.Count > 0)
                {
                    legendWidth = LegendSize.Width.Value;
                    logics += "\n\t\t\t\t" + objName + ".options.gridPadding = {top:titleHei, bottom:9, left:9, right:"
                        + (legendWidth.Value + (legendWidth.Value > 0d ? 25 : 9)).ToString() + "};";
                }

                logics += "\n\t\t\t\t" + objName + ".options.highlighter = {show: true, useAxesFormatters: false, tooltipContentEditor:tooltipContentEditor" + objName + "};";
                logics += "\n\t\t\t\t" + objName + ".plot = $.jqplot(" + objName + ".id, "
                    + (Config.Series.Count == 0 ? "[[null]]" : "[" + objName + ".data]") + ", " + objName + ".options);\n";
                logics += getTitleHorizontalAlignmentHtml();
                logics += getLegendFormatHtml();
                logics += "\t\t\t})";

                sub = sub.TrimEnd('$');

                string firstData = "";
                // The subscription call is emitted only when at least one tag or screen tag was
                // collected.
                if (!string.IsNullOrEmpty(sub))
                    firstData = string.Format(subscribeTemplate, objName, sub);

                return firstData + logics + ret;
            }
        }

        /// <summary>
        /// Returns the chart kind identifier "pie".
        /// </summary>
        public override string getIndex()
        {
            return "pie";
        }

        /// <summary>
        /// Clear used resources
        /// </summary>
        /// <param name="disposing">If call by managed code</param>
        protected override void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls do nothing. The converter is released only
            // when called from managed code, and the base class is always disposed before the flag
            // is set.
            if (disposed)
                return;

            if (disposing)
                _exponentialConverter = null;

            base.Dispose(disposing);
            disposed = true;
        }
        #endregion
    }
}
