/*
 * Turns the chart configuration's Series into chart series objects that can be bound, and sets up
 * the tag subscriptions behind each value, category and legend text along the way. For a non-pie
 * chart, each Serie builds a list of categories and a parallel list of values. In historical mode
 * both come from tag history over a date range. Otherwise they come from the configured categories
 * and from each data header, which can be a literal number, an '@' tag or a '#' screen tag. A pie
 * chart reduces each Serie to one slice, and the slices build up across series into one shared
 * collection that a single PieSeries displays. The method starts by replacing the subscription
 * fields (ToLog, m_dTagsToSubscribe, m_SubscribedChartValues, m_strListCalculatedTags), so each
 * call builds them again, and the helper calls later fill them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.DataVisualization.Charting;
using Editors.Controls;

namespace Editors.PropertyObjects
{
    public partial class PropChartConfig : AbstractPropertyContainer, IComparable, ICloneable, IDisposable, IDataErrorInfo, Kernel.Helpers.IScreenTagProperty
    {
        /// <summary>
        /// Returns one DataPointSeries per usable Serie, or a single PieSeries for a pie chart.
        /// subType picks the series variant: 0 gives a bar, 1 turns on m_bShowLine, and for scatter
        /// it is compared with E_SubtypeChart. numberOfDecimals is passed unchanged to every
        /// subscribeProperty call. Any exception that no inner handler catches makes the method
        /// return an empty list.
        /// </summary>
        public List<DataPointSeries> GetSeries(int subType, int numberOfDecimals)
        {
            // Starts at 0 and is written only by the literal-number parse inside the loop, so it
            // keeps its last parsed value from one series to the next.
            double valueAsDouble = default;
            try
            {
                // Gets a fresh list on each call. Errors such as an axis length mismatch are
                // queued here as severity/message pairs rather than logged straight away.
                this.ToLog = new List<object>();
                // The categories and values lists stay index-aligned: entry i of each becomes
                // point i. In the non-pie branch, values is cleared and categories is replaced for
                // every Serie. The pie branch never resets them, so they grow by one entry per pie
                // Serie.
                List<object> categories = new List<object>();
                List<object> values = new List<object>();

                // Created only when missing, so tags subscribed in earlier calls stay in it. The
                // three fields below are replaced on every call instead.
                if (this.m_dSubscribedTags == null)
                {
                    this.m_dSubscribedTags = new Dictionary<string, Kernel.Tag.ITagProperty>();
                }

                this.m_dTagsToSubscribe = new Dictionary<string, Kernel.Tag.ITagProperty>();

                // Nested map from a string key to two int levels and then to a list of strings. It
                // is filled only through the subscribeProperty calls below, which receive two int
                // positions for each entry.
                this.m_SubscribedChartValues = new Dictionary<string, Dictionary<int, Dictionary<int, List<string>>>>();
                this.m_strListCalculatedTags = new List<string>();

                // Holds one data-point color resource per pie Serie, in slice order. It becomes
                // the pie palette at the end only if it has at least one entry.
                var p = new ResourceDictionaryCollection();
                var series = new System.Collections.Generic.List<DataPointSeries>();

                // Keeps the series object created on the last pass of the loop, because the pie
                // handling after the loop works on that object.
                DataPointSeries serie = null;

                // One collection for each kind of category: DateTime keys for historical data,
                // double keys for integer categories, and string keys otherwise. Non-pie series
                // get new instances for each Serie. Pie slices all go into these first instances.
                ObservableCollection<KeyValuePair<System.DateTime, double>> dateCollection =
                                    new ObservableCollection<KeyValuePair<System.DateTime, double>>();

                ObservableCollection<KeyValuePair<string, double>> collection = new ObservableCollection<KeyValuePair<string, double>>();

                ObservableCollection<KeyValuePair<double, double>> NumericCollection =
                                    new ObservableCollection<KeyValuePair<double, double>>();

                // When true, the categories go through SetValuesInArray and the points use double
                // keys in NumericCollection, which gives a numeric independent axis.
                bool IntegerCat = this.IsCategoryInteger();

                //Categories has priority over categories chosen in dates range
                Collection<ChartValue> Cat = this.HistoricalData.Value == true ? new Collection<ChartValue>() : this.UpdateCategories();

                // The date range exists only in historical mode. Otherwise both ends keep the
                // DateTime default and are never read.
                DateTime start = this.HistoricalData.Value == true ? HistoricalDataDates.GetRealStartDate(this) : new DateTime();
                DateTime end = this.HistoricalData.Value == true ? HistoricalDataDates.GetRealEndDate(this) : new DateTime();

                //Control
                if (end < start)
                {
                    // If the resolved end comes before the resolved start, the two are swapped so
                    // the history queries always get start <= end.
                    DateTime aux = end;
                    end = start;
                    start = aux;
                }

                foreach (Serie s in this.Series)
                {
                    // IndexOf returns the first position of the Serie object. The result selects
                    // the pie row and is passed to subscribeProperty and ChartVectorIndexItem as
                    // the series position.
                    int serieIndex = this.Series.IndexOf(s);
                    // Non-pie series collect a list of points. The else branch turns a pie Serie
                    // into one slice value.
                    if (this.ChartType.SelectedIndex != (int)Kernel.Helpers.ChartTypes.Pie)
                    {
                        // index counts only the points actually added for this Serie. It is the
                        // point position given to subscribeProperty and ChartVectorIndexItem, so
                        // literal values and tag values stay numbered in the order they were
                        // added.
                        values.Clear();
                        int index = 0;
                        // These null checks repeat the set-up done before the loop and keep both
                        // fields non-null before any subscription.
                        if (this.m_SubscribedChartValues == null)
                        {
                            this.m_SubscribedChartValues = new Dictionary<string, Dictionary<int, Dictionary<int, List<string>>>>();
                        }
                        if (this.m_strListCalculatedTags == null)
                        {
                            this.m_strListCalculatedTags = new List<string>();
                        }

                        if (this.HistoricalData.Value == false)
                        {
                            // The shared category collection is copied onto the Serie, and
                            // RegisterCategories then returns the list used as the x values. In
                            // historical mode the timestamps from the history query take its
                            // place.
                            s.CategoryValues.SetCollection(Cat);
                            categories = this.RegisterCategories(s);
                        }
                        else
                        {
                            categories = new List<object>();
                        }
                        // Carries the latest value from one data header to the next. It is passed
                        // into subscribeProperty as the current value and replaced with what that
                        // call returns.
                        double? serieValue = null;

                        foreach (ChartValue chartValue in s.DataValues)
                        {
                            // In historical mode the tag always comes from the first data value's
                            // header, whichever chartValue is current.
                            if (this.HistoricalData.Value)
                            {
                                if (s.DataValues.Count > 0)
                                {
                                    var tag = s.DataValues[0].Header;
                                    if (!string.IsNullOrEmpty(tag))
                                    {
                                        // A leading '@' is removed because the history queries
                                        // take a bare tag name. A '#' screen tag is resolved
                                        // through GetScreenTag, whose result the other branches
                                        // prefix with '@' themselves.
                                        tag = tag.Trim();

                                        if (tag.StartsWith('@'))
                                            tag = tag.Substring(1);
                                        else if (tag.StartsWith('#'))
                                            tag = this.GetScreenTag(tag, false);

                                        //Get tag history, supposing the first tag is an HistoricalDataTag type
                                        Kernel.History.HistoryItem[] values_history = null;

                                        // While the viewer tag manager is running, history is read
                                        // for that one tag. Otherwise the name is expanded through
                                        // TagManager into all matching tags, and the history of
                                        // all of them is read.
                                        if (Kernel.Tag.ViewerTagManager.IsRunning)
                                            values_history = Kernel.AppClient.HistoryClientHelper.getTagHistory(tag, start, end);
                                        else
                                        {
                                            List<Kernel.Tag.ITag> tagList = Kernel.Tag.TagManager.GetAllITags(tag, null);
                                            var tagsList = new List<string>();
                                            foreach (var tag_obj in tagList)
                                            {
                                                // Dummy tags are skipped. Only the last '/' segment
                                                // of each name is kept, so "Area/Pump/Speed" is
                                                // queried as "Speed".
                                                if (!Kernel.Tag.TagManager.IsDummyTag(tag_obj))
                                                {
                                                    string name = tag_obj.Name.ValueString;
                                                    if (name.Contains('/'))
                                                        name = name.Split('/').Last();
                                                    tagsList.Add(name);
                                                }
                                            }

                                            values_history = Kernel.AppClient.HistoryClientHelper.getTagsHistory(tagsList, start, end);
                                        }
                                        
                                        // Each history item adds its timestamp as a category and
                                        // its value at the same index. A null result leaves this
                                        // Serie empty, and in historical mode an empty Serie still
                                        // gets a series object.
                                        if (values_history != null)
                                        {
                                            foreach (Kernel.History.HistoryItem item in values_history)
                                            {
                                                categories.Add(item.Timestamp);
                                                values.Add(item.Value);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A '#' screen tag is replaced by its resolved name with '@' in
                                // front, so it takes the tag path below. An empty resolution does
                                // not start with '@' and goes to the literal-number branch.
                                string valueTriggerKey = chartValue.Header.Trim();

                                if (valueTriggerKey.StartsWith('#'))
                                {
                                    //Screentag, get its real value
                                    valueTriggerKey = this.GetScreenTag(valueTriggerKey, false);

                                    if (!string.IsNullOrEmpty(valueTriggerKey))
                                    {
                                        valueTriggerKey = "@" + valueTriggerKey;
                                    }
                                }

                                if (valueTriggerKey.StartsWith('@'))
                                {
                                    // The dynamic vector size lookup goes to whichever tag manager
                                    // is active. When it returns a value, the upper-cased key is
                                    // passed to RegisterTags with it.
                                    var tagVectorProps = Kernel.Tag.ViewerTagManager.IsRunning ?
                                            Kernel.Tag.ViewerTagManager.GetDynamicVectorSize(valueTriggerKey) : Kernel.Tag.TagManager.GetDynamicVectorSize(valueTriggerKey);
                                    if (tagVectorProps != null)
                                    {
                                        this.RegisterTags(valueTriggerKey.ToUpper(), tagVectorProps);
                                    }

                                    // Starts empty, so if resolving the vector index fails before
                                    // any assignment, the subscription loop below adds no points.
                                    Dictionary<ServiceCommonTypes.Tags.TagKey, Kernel.Tag.ITagProperty> tagsProps
                                                                = new Dictionary<ServiceCommonTypes.Tags.TagKey, Kernel.Tag.ITagProperty>();

                                    // This matches an '@' somewhere after position 1 together with
                                    // a '['. "@tag[@index]" matches, with its last '@' at 5.
                                    // "@tag[3]" has its only '@' at 0 and takes the direct lookup
                                    // below.
                                    if (valueTriggerKey.Contains('[') && valueTriggerKey.LastIndexOf('@') > 1)
                                    {
                                        //Name contains a vector tag
                                        //Say that tag is internally connected: example: @tag[0] is connected to @tag[@index]
                                        //It need to calculate the real tag name ('@tag' + '[' + @index.Value + ']'), 
                                        //subscribe the @index and read the tag value
                                        try
                                        {
                                            // The name is split into '.' member segments. Each
                                            // segment that has both '@' and '[' carries an index
                                            // expression that must be resolved.
                                            string[] words = valueTriggerKey.Split('.');

                                            if (words != null)
                                            {
                                                string tagName = string.Empty;
                                                Dictionary<string, Kernel.Tag.ITagProperty> vectorIndexVars = new Dictionary<string, Kernel.Tag.ITagProperty>();

                                                foreach (string w in words)
                                                {
                                                    if (w.Contains('@') && w.Contains('['))
                                                    {
                                                        // Takes the text between '[' and the last character.
                                                        // For "@tag[@index]", '[' is at 4 and the length is
                                                        // 12, so Substring(5, 6) gives "@index". The segment
                                                        // is assumed to end with ']'.
                                                        var idx = w.Substring(w.IndexOf('[') + 1, w.Length - w.IndexOf('[') - 2);

                                                        var vectorIndexTags = Kernel.Tag.ViewerTagManager.IsRunning ?
                                                                    Kernel.Tag.ViewerTagManager.GetTagsPropertiesFromTagName(idx) :
                                                                    Kernel.Tag.TagManager.GetTagsPropertiesFromTagName(idx);

                                                        // Only the first property found for each index-tag
                                                        // name is kept, so a name returned more than once
                                                        // counts once.
                                                        foreach (var item in vectorIndexTags)
                                                        {
                                                            var name = item.Key.Name;
                                                            var value = item.Value.ValueString;

                                                            if (!vectorIndexVars.ContainsKey(name))
                                                            {
                                                                vectorIndexVars.Add(name, item.Value);
                                                            }
                                                        }
                                                    }

                                                    // The segments are joined back with '.', so tagName
                                                    // rebuilds the original key, which is then
                                                    // upper-cased for the replacement.
                                                    tagName = tagName + (string.IsNullOrEmpty(tagName) ? "" : ".") + w;
                                                }

                                                tagName = tagName.ToUpper();

                                                foreach (var kvp in vectorIndexVars)
                                                {
                                                    // string.Replace is case-sensitive, so "@" plus the
                                                    // index name is replaced only where it appears that
                                                    // way in the upper-cased text. For example, with an
                                                    // index value of "3", "@TAG[@INDEX]" becomes
                                                    // "@TAG[3]". An item recording the index tag, the
                                                    // original key, this Serie and this point position
                                                    // is also added. This method never clears
                                                    // m_vectorIndexItems.
                                                    tagName = tagName.Replace("@" + kvp.Key, kvp.Value.ValueString);
                                                    var vectorIndexItem = new ChartVectorIndexItem(kvp.Key, valueTriggerKey, kvp.Value, serieIndex, index, COLUMN_VECTOR_INDEX_VALUES);
                                                    if (m_vectorIndexItems == null)
                                                    {
                                                        m_vectorIndexItems = new List<ChartVectorIndexItem>();
                                                    }
                                                    m_vectorIndexItems.Add(vectorIndexItem);
                                                }
                                                //Now, because the name tag can contain substituted vector indexes, it's necessary to update the tag name, 
                                                tagsProps = Kernel.Tag.ViewerTagManager.IsRunning ?
                                                                    Kernel.Tag.ViewerTagManager.GetTagsPropertiesFromTagName(tagName) :
                                                                    Kernel.Tag.TagManager.GetTagsPropertiesFromTagName(tagName);
                                            }
                                        }
                                        catch (System.Exception ex)
                                        {
                                            // The failure is logged and processing of the
                                            // remaining headers and series continues, with
                                            // whatever tagsProps held at that moment.
                                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, ex);
                                        }
                                    }
                                    else
                                    {
                                        // A plain tag name, including a fixed index such as
                                        // "@tag[3]", is looked up directly in the active tag
                                        // manager.
                                        tagsProps = Kernel.Tag.ViewerTagManager.IsRunning ?
                                                                Kernel.Tag.ViewerTagManager.GetTagsPropertiesFromTagName(valueTriggerKey) :
                                                                    Kernel.Tag.TagManager.GetTagsPropertiesFromTagName(valueTriggerKey);
                                    }

                                    // Every property that is not null adds one point: its
                                    // subscribed value is cast to double, stored as serieValue,
                                    // and appended. A name that matches several tags therefore
                                    // adds several points. Null entries add nothing and leave
                                    // index unchanged.
                                    foreach (var kvp in tagsProps)
                                    {
                                        {
                                            if (kvp.Value != null)
                                            {
                                                serieValue = (double)this.subscribeProperty(serieIndex,
                                                                                                        index,
                                                                                                        serieValue,
                                                                                                        "@" + kvp.Key.Name,
                                                                                                        kvp.Value,
                                                                                                        COLUMN_VALUES_TYPE,
                                                                                                        numberOfDecimals);
                                                values.Add(serieValue);
                                                ++index;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A literal number. It is parsed into valueAsDouble, which is
                                    // declared once for the whole method.
                                    Kernel.Helpers.ParserHelper.TryToConvertStringToDouble(valueTriggerKey, out valueAsDouble);
                                    // A literal adds a point just as a tag does, and index moves
                                    // on so later tag points keep positions that match their place
                                    // in values.
                                    serieValue = valueAsDouble;
                                    values.Add(serieValue);
                                    ++index;
                                }
                            }
                        }
                    }
                    else
                    {
                        double numValue = 0;
                        // A pie Serie with no data values gets a placeholder header of "0", so it
                        // still produces one slice.
                        ChartValue header = (s.DataValues.Count > 0) ? s.DataValues.First() : new ChartValue("0");

                        // The first extracted member is the slice's source. A '#' becomes '@' plus
                        // the resolved screen tag. Text that is neither '@' nor a number gets '@'
                        // added, so "Speed" becomes "@Speed", while "12.5" stays a literal and is
                        // parsed into numValue. With no members, the header becomes numValue's
                        // text, which is "0".
                        List<object> members = ExtractMembers(header.Header, false);
                        if (members.Count > 0)
                        {
                            string tag_name = members[0].ToString();

                            if (tag_name.StartsWith('#'))
                            {
                                tag_name = "@" + this.GetScreenTag(tag_name, false);
                            }

                            if (!tag_name.StartsWith('@') && !double.TryParse(tag_name, out numValue))
                            {
                                tag_name = "@" + tag_name;
                            }

                            header = new ChartValue(tag_name);
                            members.RemoveAt(0);
                        }
                        else
                        {
                            header = new ChartValue(numValue.ToString());
                        }
                        // One color is added for each pie Serie, in the same order as the slices,
                        // whether or not its value later resolves.
                        p.Add(GenerateDataPointColor(s.Color));

                        // Tag headers are subscribed below. Any other header is parsed as a
                        // literal number at the end of this branch.
                        if (header.Header.StartsWith('@'))
                        {
                            if (this.m_SubscribedChartValues == null)
                            {
                                this.m_SubscribedChartValues = new Dictionary<string, Dictionary<int, Dictionary<int, List<string>>>>();
                            }
                            if (this.m_strListCalculatedTags == null)
                            {
                                this.m_strListCalculatedTags = new List<string>();
                            }

                            // The same vector-index resolution as for line values, except that the
                            // subscription uses position (0, serieIndex) and the category column
                            // types, because a pie slice is identified by its Serie.
                            if (header.Header.Contains('[') && header.Header.LastIndexOf('@') > 1)
                            {
                                //Name contains a vector tag
                                //Say that tag is internally connected: example: @tag[0] is connected to @tag[@index]
                                //It need to calculate the real tag name ('@tag' + '[' + @index.Value + ']'), 
                                //subscribe the @index and read the tag value
                                try
                                {
                                    string[] words = header.Header.Split('.');

                                    if (words != null)
                                    {
                                        string tagName = string.Empty;
                                        Dictionary<string, Kernel.Tag.ITagProperty> vectorIndexVars = new Dictionary<string, Kernel.Tag.ITagProperty>();

                                        foreach (string w in words)
                                        {
                                            if (w.Contains('@') && w.Contains('['))
                                            {
                                                var idx = w.Substring(w.IndexOf('[') + 1, w.Length - w.IndexOf('[') - 2);

                                                if (!Kernel.Tag.ViewerTagManager.IsRunning)
                                                    Kernel.Tag.TagManager.GetTagsPropertiesFromTagName(idx);
                                                else
                                                    Kernel.Tag.ViewerTagManager.GetTagsPropertiesFromTagName(idx);
                                            }

                                            tagName = tagName + (string.IsNullOrEmpty(tagName) ? "" : ".") + w;
                                        }

                                        tagName = tagName.ToUpper();

                                        foreach (var kvp in vectorIndexVars)
                                        {
                                            tagName = tagName.Replace("@" + kvp.Key, kvp.Value.ValueString);
                                            var vectorIndexItem = new ChartVectorIndexItem(kvp.Key, header.Header, kvp.Value, 0, serieIndex, COLUMN_VECTOR_INDEX_CATEGORY);
                                            if (m_vectorIndexItems == null)
                                            {
                                                m_vectorIndexItems = new List<ChartVectorIndexItem>();
                                            }
                                            m_vectorIndexItems.Add(vectorIndexItem);
                                        }
                                        //Now, because the name tag can contain substituted vector indexes, it's necessary to update the tag name, 
                                        var tagsProps = Kernel.Tag.ViewerTagManager.IsRunning ?
                                                            Kernel.Tag.ViewerTagManager.GetTagsPropertiesFromTagName(tagName) :
                                                                Kernel.Tag.TagManager.GetTagsPropertiesFromTagName(tagName);

                                        // The subscribed result is converted from text.
                                        // double.TryParse sets parsedValue to 0 when the text does
                                        // not parse, and a null result leaves numValue unchanged.
                                        foreach (var kvp in tagsProps)
                                        {
                                            if (kvp.Value != null)
                                            {
                                                double parsedValue = 0;
                                                var value = this.subscribeProperty(0, serieIndex, numValue, "@" + kvp.Key.Name, kvp.Value, COLUMN_CATEGORY_TYPE, numberOfDecimals);
                                                if (value != null)
                                                {
                                                    double.TryParse(value.ToString(), out parsedValue);
                                                    numValue = parsedValue;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, ex);
                                }
                            }
                            else
                            {
                                //Vector? Subscribe to the whole vector.
                                //Get the tag name
                                string valueTriggerKeyCat, tag_name_cat;
                                // If the header does not resolve to a property, GetTagSize is
                                // asked about it. A size of 0 or more means it is treated as a
                                // vector and subscribed through its first element, so "@Levels" is
                                // retried as "@Levels[0]".
                                Kernel.Tag.ITagProperty TagProp2 = GetTagProperty(header.Header, out valueTriggerKeyCat, out tag_name_cat);
                                if (TagProp2 == null)
                                {
                                    var tagsize = Kernel.Tag.ViewerTagManager.IsRunning ?
                                        Kernel.Tag.ViewerTagManager.GetTagSize(header.Header) :
                                        Kernel.Tag.TagManager.GetTagSize(header.Header);

                                    if (tagsize >= 0)
                                    {
                                        //it seems to be a vector, so just take the first tag for test
                                        TagProp2 = GetTagProperty(header.Header + "[0]", out valueTriggerKeyCat, out tag_name_cat);
                                    }
                                }
                                if (TagProp2 != null)
                                {
                                    double parsedValue = 0;
                                    // The subscribed value is converted from text. If it does not
                                    // parse, numValue becomes 0.
                                    double.TryParse(this.subscribeProperty(0, serieIndex, numValue, valueTriggerKeyCat, TagProp2, COLUMN_CATEGORY_TYPE, numberOfDecimals).ToString(), out parsedValue);
                                    numValue = parsedValue;
                                }
                            }
                        }
                        else
                        {
                            // A header that is not a tag is taken as a literal slice value.
                            Kernel.Helpers.ParserHelper.TryToConvertStringToDouble(header.Header, out numValue);
                        }

                        // The Serie's name becomes the slice category and numValue its value.
                        // Because these lists are never reset for pies, the third pie Serie sees
                        // three entries, with its own at index 2.
                        categories.Add(s.NameSerie);
                        values.Add(numValue);
                    }

                    // SetValuesInArray prepares the categories for a numeric axis. Otherwise the
                    // category objects are used as they are.
                    object[] x = IntegerCat ? this.SetValuesInArray(categories) : categories.ToArray();
                    //Should continue only in these cases
                    if ((this.HistoricalData.Value) || ((x != null) && (x.Length > 0)))
                    {
                        object[] y = values.ToArray();
                        if ((this.HistoricalData.Value) || ((y != null) && (y.Length > 0)))
                        {
                            string serie_name = string.Empty;
                            // One row is allocated per value. Rows are filled only where a
                            // category exists to pair with the value.
                            object[][] data = new object[y.Length][];
                            if (this.ChartType.SelectedIndex != (int)Kernel.Helpers.ChartTypes.Pie)
                            {
                                //Create a new serie, a line
                                if (this.HistoricalData.Value)
                                {
                                    // A new collection for each Serie gives every series its own
                                    // items source. Only the collection for the active category
                                    // kind is replaced.
                                    dateCollection = new ObservableCollection<KeyValuePair<System.DateTime, double>>();
                                }
                                else if (IntegerCat)
                                {
                                    NumericCollection = new ObservableCollection<KeyValuePair<double, double>>();
                                }
                                else
                                {
                                    collection = new ObservableCollection<KeyValuePair<string, double>>();
                                }

                                for (int i = 0; i < y.Length; ++i)
                                {
                                    // m_iInitialPointsCount caps the number of points, and -1
                                    // means no cap. With a cap of 5 and 8 values, only points 0 to
                                    // 4 are added.
                                    if ((this.m_iInitialPointsCount.Value != -1) && (i >= this.m_iInitialPointsCount.Value))
                                        break;

                                    // Values that have no matching category are dropped. With 3
                                    // categories and 5 values, only 3 points are produced.
                                    if ((x != null) && (x.Length > i))
                                    {
                                        data[i] = new object[2];
                                        data[i][0] = x[i];
                                        data[i][1] = y[i];
                                        try
                                        {
                                            // A null value skips the point but still uses up its
                                            // index, so later points keep their own categories.
                                            if (data[i][1] != null)
                                            {
                                                if (this.HistoricalData.Value == true)
                                                {
                                                    // In historical mode only DateTime categories are
                                                    // paired with values. Anything else is skipped.
                                                    if (data[i][0] is System.DateTime timestamp)
                                                    {
                                                        KeyValuePair<System.DateTime, double> values_key_pair = new KeyValuePair<System.DateTime, double>(timestamp, Convert.ToDouble(data[i][1]));
                                                        dateCollection.Add(values_key_pair);
                                                    }
                                                }
                                                else if (IntegerCat == true)
                                                {
                                                    // The (double) unboxing requires the category
                                                    // entries to be boxed doubles. A failure here is
                                                    // caught just below and skips only this point.
                                                    this.InsertNumericValue(NumericCollection, (double)data[i][0], Convert.ToDouble(data[i][1]));
                                                }
                                                else
                                                {
                                                    KeyValuePair<string, double> values_key_pair = new KeyValuePair<string, double>(data[i][0].ToString(), Convert.ToDouble(data[i][1]));
                                                    collection.Add(values_key_pair);
                                                }
                                            }
                                        }
                                        catch (System.Exception ex)
                                        {
                                            // Conversion failures are logged with a message
                                            // formatted with the int range, and the loop goes on
                                            // to the next point.
                                            String message = string.Format(ConfigSuite.Internationalization.StringTable.Chart_FloatToInt,
                                                                        int.MinValue, int.MaxValue);
                                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, message, ex);
                                        }
                                    }
                                }

                                // The legend text is the Serie name, with '#' screen tags resolved
                                // to an '@' tag. An '@' name is then subscribed, and the title
                                // shows the tag's value text instead of the name.
                                serie_name = (s.NameSerie.StartsWith('#')) ? "@" + this.GetScreenTag(s.NameSerie, false) : s.NameSerie;
                                string serieName = serie_name.ToString();
                                if (serieName.StartsWith('@'))
                                {
                                    //it shall include subscribe to tag
                                    Dictionary<ServiceCommonTypes.Tags.TagKey, Kernel.Tag.ITagProperty> tagsProps = new Dictionary<ServiceCommonTypes.Tags.TagKey, Kernel.Tag.ITagProperty>();

                                    // A legend name containing a vector index is resolved as for
                                    // values, then recorded and subscribed under the legend column
                                    // types with position (0, serieIndex).
                                    if (serieName.Contains('[') && serieName.LastIndexOf('@') > 1)
                                    {
                                        //Name contains a vector tag
                                        //Say that tag is internally connected: example: @tag[0] is connected to @tag[@index]
                                        //It need to calculate the real tag name ('@tag' + '[' + @index.Value + ']'), 
                                        //subscribe the @index and read the tag value
                                        string[] words = serieName.Split('.');

                                        if (words != null)
                                        {
                                            string tagName = string.Empty;
                                            Dictionary<string, Kernel.Tag.ITagProperty> vectorIndexVars = new Dictionary<string, Kernel.Tag.ITagProperty>();

                                            foreach (string w in words)
                                            {
                                                if (w.Contains('@') && w.Contains('['))
                                                {
                                                    var idx = w.Substring(w.IndexOf('[') + 1, w.Length - w.IndexOf('[') - 2);

                                                    List<string> tagValues = Kernel.Tag.ViewerTagManager.GetTagValues(idx).ToList();
                                                    if (!Kernel.Tag.ViewerTagManager.IsRunning)
                                                        Kernel.Tag.TagManager.GetTagsPropertiesFromTagName(idx);
                                                    else
                                                        Kernel.Tag.ViewerTagManager.GetTagsPropertiesFromTagName(idx);
                                                }

                                                tagName = tagName + (string.IsNullOrEmpty(tagName) ? "" : ".") + w;
                                            }

                                            tagName = tagName.ToUpper();

                                            foreach (var kvp in vectorIndexVars)
                                            {
                                                tagName = tagName.Replace("@" + kvp.Key, kvp.Value.ValueString);
                                                var vectorIndexItem = new ChartVectorIndexItem(kvp.Key, serie_name, kvp.Value, 0, serieIndex, COLUMN_VECTOR_INDEX_LEGEND);
                                                if (m_vectorIndexItems == null)
                                                {
                                                    m_vectorIndexItems = new List<ChartVectorIndexItem>();
                                                }
                                                m_vectorIndexItems.Add(vectorIndexItem);
                                            }
                                            //Now, because the name tag can contain substituted vector indexes, it's necessary to update the tag name, 
                                            tagsProps = Kernel.Tag.ViewerTagManager.IsRunning ?
                                                                Kernel.Tag.ViewerTagManager.GetTagsPropertiesFromTagName(tagName) :
                                                                    Kernel.Tag.TagManager.GetTagsPropertiesFromTagName(tagName);

                                            foreach (var kvp in tagsProps)
                                            {
                                                if (kvp.Value != null)
                                                {
                                                    serie_name =
                                                        this.subscribeProperty(0, serieIndex, kvp.Value.Value, "@" + kvp.Key.Name, kvp.Value, COLUMN_LEGEND_TYPE, numberOfDecimals).ToString();
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The name is parsed only to supply a current value to
                                        // subscribeProperty. A name such as "@Temp" does not
                                        // parse, so 0 is passed.
                                        double doubleValue = 0;
                                        double.TryParse(serie_name.ToString(), out doubleValue);

                                        if (this.m_SubscribedChartValues == null)
                                        {
                                            this.m_SubscribedChartValues = new Dictionary<string, Dictionary<int, Dictionary<int, List<string>>>>();
                                        }
                                        if (this.m_strListCalculatedTags == null)
                                        {
                                            this.m_strListCalculatedTags = new List<string>();
                                        }

                                        string valueTriggerKey4, tag_name4;
                                        // GetTagProperty returns the property and the trigger key
                                        // used to subscribe. If no property is found, the title
                                        // stays the name.
                                        Kernel.Tag.ITagProperty TagProp = GetTagProperty(serie_name.ToString(), out valueTriggerKey4, out tag_name4);

                                        {
                                            if (TagProp != null)
                                            {
                                                serie_name = this.subscribeProperty(0, serieIndex, doubleValue, valueTriggerKey4, TagProp, COLUMN_LEGEND_TYPE, numberOfDecimals).ToString();
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // For pies x and y grow together, one entry per Serie, so both
                                // have serieIndex + 1 entries and the current slice is the last
                                // row of data. If the lengths differ, an "Invalid Tag" row is
                                // built instead and an error is queued in ToLog.
                                if (x.Length == y.Length)
                                {
                                    data[serieIndex] = new object[2];
                                    data[serieIndex][0] = new object();
                                    data[serieIndex][1] = new object();

                                    // The slice label is the Serie name added to categories for
                                    // this pass.
                                    string tag_name = x[serieIndex].ToString();

                                    if (this.ChartType.SelectedIndex == (int)Kernel.Helpers.ChartTypes.Pie &&
                                        tag_name.StartsWith('#'))
                                    {
                                        //Screentag, get its real value
                                        string screenTag = this.GetScreenTag(tag_name, false);

                                        // A screen tag that does not resolve shows "????" instead
                                        // of an empty label.
                                        tag_name = string.IsNullOrEmpty(screenTag) ? "????" : "@" + screenTag;
                                        x[serieIndex] = tag_name;
                                    }
                                    else if (this.ChartType.SelectedIndex == (int)Kernel.Helpers.ChartTypes.Pie &&
                                        tag_name.StartsWith('@'))
                                    {
                                        //Name contains a vector tag
                                        //Say that tag is internally connected: example: @tag[0] is connected to @tag[@index]
                                        if (tag_name.Contains('[') && tag_name.LastIndexOf('@') > 1)
                                        {
                                            //Name contains a vector tag
                                            //Say that tag is internally connected: example: @tag[0] is connected to @tag[@index]
                                            //It need to calculate the real tag name ('@tag' + '[' + @index.Value + ']'), 
                                            //subscribe the @index and read the tag value
                                            string[] words = tag_name.Split('.');

                                            if (words != null)
                                            {
                                                string tagName = string.Empty;
                                                Dictionary<string, Kernel.Tag.ITagProperty> vectorIndexVars = new Dictionary<string, Kernel.Tag.ITagProperty>();

                                                foreach (string w in words)
                                                {
                                                    if (w.Contains('@') && w.Contains('['))
                                                    {
                                                        var idx = w.Substring(w.IndexOf('[') + 1, w.Length - w.IndexOf('[') - 2);

                                                        if (!Kernel.Tag.ViewerTagManager.IsRunning)
                                                            Kernel.Tag.TagManager.GetTagsPropertiesFromTagName(idx);
                                                        else
                                                            Kernel.Tag.ViewerTagManager.GetTagsPropertiesFromTagName(idx);
                                                    }

                                                    tagName = tagName + (string.IsNullOrEmpty(tagName) ? "" : ".") + w;
                                                }

                                                tagName = tagName.ToUpper();

                                                foreach (var kvp in vectorIndexVars)
                                                {
                                                    tagName = tagName.Replace("@" + kvp.Key, kvp.Value.ValueString);
                                                    var vectorIndexItem = new ChartVectorIndexItem(kvp.Key, tag_name, kvp.Value, 0, serieIndex, COLUMN_VECTOR_INDEX_LEGEND);
                                                    if (m_vectorIndexItems == null)
                                                    {
                                                        m_vectorIndexItems = new List<ChartVectorIndexItem>();
                                                    }
                                                    m_vectorIndexItems.Add(vectorIndexItem);
                                                }
                                                //Now, because the name tag can contain substituted vector indexes, it's necessary to update the tag name, 
                                                var tagsProps = Kernel.Tag.ViewerTagManager.IsRunning ?
                                                                    Kernel.Tag.ViewerTagManager.GetTagsPropertiesFromTagName(tagName) :
                                                                        Kernel.Tag.TagManager.GetTagsPropertiesFromTagName(tagName);

                                                foreach (var kvp in tagsProps)
                                                {
                                                    if (kvp.Value != null)
                                                    {
                                                        // The label becomes the text of the subscribed value
                                                        // of the resolved element.
                                                        x[serieIndex] =
                                                this.subscribeProperty(0, serieIndex, kvp.Value.Value, "@" + kvp.Key.Name, kvp.Value, COLUMN_LEGEND_TYPE, numberOfDecimals).ToString();
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            double value = 0;
                                            double.TryParse(x[serieIndex].ToString(), out value);

                                            //Get the tag name
                                            if (this.m_SubscribedChartValues == null)
                                            {
                                                this.m_SubscribedChartValues = new Dictionary<string, Dictionary<int, Dictionary<int, List<string>>>>();
                                            }
                                            if (this.m_strListCalculatedTags == null)
                                            {
                                                this.m_strListCalculatedTags = new List<string>();
                                            }

                                            // valueTriggerKey is passed both in and out:
                                            // GetTagProperty replaces it with the key that
                                            // subscribeProperty needs.
                                            string valueTriggerKey = x[serieIndex].ToString(), tag_name2;
                                            Kernel.Tag.ITagProperty TagProp = GetTagProperty(valueTriggerKey, out valueTriggerKey, out tag_name2);

                                            if (TagProp != null)
                                            {
                                                x[serieIndex] = this.subscribeProperty(0, serieIndex, value, valueTriggerKey, TagProp, COLUMN_LEGEND_TYPE, numberOfDecimals).ToString();
                                            }
                                        }
                                    }
                                    else if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
                                    {
                                        x[serieIndex] = Kernel.Helpers.LanguageHelper.GetLanguageValue(x[serieIndex].ToString());
                                    }

                                    // These fallbacks keep the row complete when an index is out
                                    // of range, giving an empty label or a value of 0.
                                    data[serieIndex][0] = (x.Length > serieIndex) ? x[serieIndex].ToString() : "";
                                    data[serieIndex][1] = (y.Length > serieIndex) ? y[serieIndex] : 0;

                                    try
                                    {
                                        // The slice is added to the collection shared by all pie
                                        // series. With integer categories the label must convert
                                        // to a double, or the exception is logged and the slice is
                                        // left out.
                                        if (IntegerCat)
                                        {
                                            this.InsertNumericValue(NumericCollection, Convert.ToDouble(data[serieIndex][0]), Convert.ToDouble(data[serieIndex][1]));
                                        }
                                        else
                                        {
                                            KeyValuePair<string, double> values_key_pair = new KeyValuePair<string, double>(data[serieIndex][0].ToString(), Convert.ToDouble(data[serieIndex][1]));
                                            collection.Add(values_key_pair);
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        String message = string.Format(ConfigSuite.Internationalization.StringTable.Chart_FloatToInt, int.MinValue, int.MaxValue);
                                        Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                                                                            Kernel.Messages.RuntimeSource.System, message, ex);
                                    }
                                }
                                else
                                {
                                    // The placeholder row only replaces data. It is not added to
                                    // any collection, so this Serie adds no slice.
                                    data = new object[1][];
                                    data[0] = new object[2];
                                    data[0][0] = "Invalid Tag";
                                    data[0][1] = 0;

                                    String message = string.Format(ConfigSuite.Internationalization.StringTable.Graphics_Chart_AxisLengthDoesntMatch, s.NameSerie);
                                    // The mismatch is queued in ToLog with the Serie name and
                                    // error severity rather than logged here.
                                    this.ToLog.Add(new object[] { ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message });
                                }
                            }

                            //Create serie
                            this.m_bShowLine.Value = (subType == 1);
                            // The type follows the chart type: markers choose between the marker
                            // and no-marker variants for area and line, subType 0 gives a bar and
                            // any other subType a column, and scatter uses the E_SubtypeChart
                            // values. An unknown chart type falls back to a PieSeries, which is
                            // then handled as a pie after the loop.
                            switch (this.ChartType.SelectedIndex)
                            {
                                case (int)Kernel.Helpers.ChartTypes.Area:
                                    if (this.ShowMarkers.Value == true)
                                    {
                                        serie = new AreaSeries();
                                    }
                                    else
                                    {
                                        serie = new AreaSeriesWithoutMarkers();
                                    }
                                    break;

                                case (int)Kernel.Helpers.ChartTypes.Bar:
                                    if (subType == 0)
                                    {
                                        serie = new BarSeries();
                                    }
                                    else
                                    {
                                        serie = new ColumnSeries();
                                    }
                                    break;

                                case (int)Kernel.Helpers.ChartTypes.Column:
                                    serie = new ColumnSeries();
                                    break;

                                case (int)Kernel.Helpers.ChartTypes.Scatter:
                                    if (subType == (int)E_SubtypeChart.Scatter)
                                    {
                                        serie = new ScatterSeries();
                                    }
                                    else if (subType == (int)E_SubtypeChart.Line)
                                    {
                                        serie = new LineSeriesWithoutMarker();
                                    }
                                    else
                                    {
                                        serie = new AreaSeries();
                                    }
                                    break;

                                case (int)Kernel.Helpers.ChartTypes.Pie:
                                    serie = new PieSeries();
                                    break;

                                case (int)Kernel.Helpers.ChartTypes.Line:
                                    if (this.ShowMarkers.Value == true)
                                    {
                                        serie = new LineSeries();
                                    }
                                    else
                                    {
                                        serie = new LineSeriesWithoutMarker();
                                    }
                                    break;

                                default:
                                    serie = new PieSeries();
                                    break;
                            }

                            //Fill it with values
                            if ((serie is PieSeries) == false)
                            {
                                // The items source matches the collection filled above for this
                                // Serie's category kind. The "Key" and "Value" paths are the
                                // property names of KeyValuePair.
                                if (this.HistoricalData.Value == true)
                                {
                                    serie.ItemsSource = dateCollection;
                                }
                                else if (IntegerCat == true)
                                {
                                    serie.ItemsSource = NumericCollection;
                                }
                                else
                                {
                                    serie.ItemsSource = collection;
                                }

                                serie.DependentValuePath = "Value";
                                serie.IndependentValuePath = "Key";

                                //This has to be done after setting itemSource
                                if (this.ShowMarkers.Value == true)
                                {
                                    // The last argument is true only for plain string categories,
                                    // meaning neither historical nor integer.
                                    serie.DataPointStyle = GetDataPointStyleWithMarker(serie, s.Color,
                                                                (this.HistoricalData.Value == false && IntegerCat == false), numberOfDecimals);
                                }
                                else if (s.Color != null)
                                {
                                    // Without markers, a Serie color is still applied as the
                                    // data-point background. With no color, the default style
                                    // remains.
                                    Style iStyle0 = new Style();
                                    iStyle0.Setters.Add(new Setter(DataPoint.BackgroundProperty, s.Color));
                                    serie.DataPointStyle = iStyle0;
                                }
                                // The title is the resolved legend text, which may be a subscribed
                                // value rather than the configured name.
                                serie.Title = serie_name;

                                //Add new serie
                                series.Add(serie);
                            }
                        }
                    }
                }

                // After the loop, serie holds the last series created. For a pie, it is bound to
                // the shared collection that holds every slice (the numeric one with integer
                // categories), and it replaces the whole list, so exactly one PieSeries is returned.
                if (serie is PieSeries)
                {
                    // The cast gives both branches of the conditional the common type IEnumerable,
                    // so either collection can be assigned.
                    serie.ItemsSource = IntegerCat ? (System.Collections.IEnumerable)NumericCollection : collection;
                    serie.DependentValuePath = "Value";
                    serie.IndependentValuePath = "Key";
                    if (p.Count > 0)
                    {
                        (serie as PieSeries).Palette = p;
                    }
                    series = new List<DataPointSeries>();
                    series.Add(serie);
                }
                // For non-pie charts the list holds one series per Serie that passed the emptiness
                // checks, in Series order.
                return series;
            }
            catch
            {
                // Any failure returns an empty list and drops series already built. Subscription
                // fields and ToLog keep whatever was set before the failure.
                return new List<DataPointSeries>();
            }
        }
    }
}
