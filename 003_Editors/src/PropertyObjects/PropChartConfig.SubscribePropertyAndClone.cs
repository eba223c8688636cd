/*
 * Records which tags a chart uses, resolves their current values for chart cells and deep-copies
 * the chart configuration. subscribeProperty and subscribeAllTags both register tags in the shared
 * m_dTagsToSubscribe dictionary. subscribeProperty also records, in m_SubscribedChartValues, the
 * column roles in which each tag is used at a given index and subindex, and returns the tag's
 * value formatted for that role. subscribeAllTags walks '@' tag references, including references
 * nested in index expressions, and writes their current values into the caller's string. AxisName
 * chooses an axis caption from the selected chart type, and Clone builds a new instance of the
 * runtime type from copies of the sub-properties.
 */
using ConfigSuite.Internationalization;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using WPFHelpers.Collections;
using WPFHelpers.Converters;

namespace Editors.PropertyObjects
{
    /// <summary>
    /// It has a class Serie with two lists (categories and values ). A screen have a list of Series.
    /// </summary>
    public partial class PropChartConfig : AbstractPropertyContainer, IComparable, ICloneable, IDisposable, IDataErrorInfo, IScreenTagProperty
    {
        #region Methods

        /// <summary>
        /// Subscribes the property.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="subindex">The subindex.</param>
        /// <param name="sValue">The s value.</param>
        /// <param name="sTemp">The s temp.</param>
        /// <param name="tagProperty">The tag property.</param>
        /// <param name="colType">Type of the col.</param>
        /// <param name="principalIndex">Index of the principal.</param>
        /// <returns>System.Object.</returns>
        private object subscribeProperty(int index, int subindex, object sValue, string sTemp, ITagProperty tagProperty, string colType, int principalIndex)
        {
            // With no tag, the incoming value is returned unchanged and nothing is registered.
            if (tagProperty == null)
                return sValue;

            //Info of the tag and the index where is placed, inside the chart.
            if (!m_dTagsToSubscribe.ContainsKey(sTemp))
                m_dTagsToSubscribe.Add(sTemp, tagProperty);

            // This builds a three-level map: tag key, then index, then subindex, then a list of
            // column roles. Each level is created only when missing, so repeated calls for the
            // same cell reuse one list.
            if (!m_SubscribedChartValues.ContainsKey(sTemp))
                m_SubscribedChartValues.Add(sTemp, new Dictionary<int, Dictionary<int, List<string>>>());

            if (!m_SubscribedChartValues[sTemp].ContainsKey(index))
                m_SubscribedChartValues[sTemp].Add(index, new Dictionary<int, List<string>>());

            if (!m_SubscribedChartValues[sTemp][index].ContainsKey(subindex))
                m_SubscribedChartValues[sTemp][index].Add(subindex, new List<string>());

            //If this row is a Category, then add this new element to the categories.
            if (colType == COLUMN_CATEGORY_TYPE)
            {
                // Each role is added only once, so a cell's role list never holds duplicates.
                if (!m_SubscribedChartValues[sTemp][index][subindex].Contains(COLUMN_CATEGORY_TYPE))
                    m_SubscribedChartValues[sTemp][index][subindex].Add(COLUMN_CATEGORY_TYPE);

                // For float tags, ExponentialToDoubleConverter formats ValueReal as text, using
                // principalIndex as the converter parameter and the current thread's culture. If
                // the converter returns null, sValue keeps the value passed in.
                if (tagProperty.Type == EnumTagType.Float)
                {
                    object pdFormattedValueObj = new ExponentialToDoubleConverter().Convert(tagProperty.ValueReal, typeof(String), principalIndex, Thread.CurrentThread.CurrentCulture);

                    if (pdFormattedValueObj != null)
                        sValue = pdFormattedValueObj.ToString();
                }
                else
                {
                    // For non-float tags, the tag's string value is used as the category text.
                    sValue = tagProperty.ValueString;
                }
            }
            else if (colType == COLUMN_VALUES_TYPE)
            {
                // Values columns get the raw ValueReal object rather than formatted text.
                if (!m_SubscribedChartValues[sTemp][index][subindex].Contains(COLUMN_VALUES_TYPE))
                    m_SubscribedChartValues[sTemp][index][subindex].Add(COLUMN_VALUES_TYPE);

                sValue = tagProperty.ValueReal;
            }
            else if (colType == COLUMN_CATEGORY_DYNAMIC_TYPE)
            {
                // Dynamic category columns are treated like values columns and also return the raw
                // ValueReal.
                if (!m_SubscribedChartValues[sTemp][index][subindex].Contains(COLUMN_CATEGORY_DYNAMIC_TYPE))
                    m_SubscribedChartValues[sTemp][index][subindex].Add(COLUMN_CATEGORY_DYNAMIC_TYPE);

                sValue = tagProperty.ValueReal;
            }
            else
            {
                // Any colType other than the three handled above lands here and is recorded as a
                // legend column. This includes null and unknown types.
                if (!m_SubscribedChartValues[sTemp][index][subindex].Contains(COLUMN_LEGEND_TYPE))
                    m_SubscribedChartValues[sTemp][index][subindex].Add(COLUMN_LEGEND_TYPE);

                // The formatting is the same as for category columns: converted text for float
                // tags, ValueString for all other tags.
                if (tagProperty.Type == EnumTagType.Float)
                {
                    var sConverted = new ExponentialToDoubleConverter().Convert(tagProperty.ValueReal, typeof(String), principalIndex, Thread.CurrentThread.CurrentCulture);
                    if (sConverted != null)
                    {
                        sValue = sConverted.ToString();
                    }
                }
                else
                {
                    sValue = tagProperty.ValueString;
                }
            }

            return sValue;
        }


        /// <summary>
        /// Gets the name of the screen tag.
        /// </summary>
        /// <param name="sTemp">The s temporary.</param>
        /// <param name="needHookEvent">if set to <c>true</c> [need hook event].</param>
        /// <returns>System.String.</returns>
        public virtual string GetScreenTag(string sTemp, bool needHookEvent) { return null; } //Should be overrided 


        /// <summary>
        /// Subscribe all defined tags.
        /// </summary>
        private void subscribeAllTags(ref string donde, string[] aSubtagsToSearch)
        {
            // Each entry is a tag expression, and entries without '@' are skipped.
            for (int i = 0; i < aSubtagsToSearch.Length; i++)
            {
                var subString = aSubtagsToSearch[i];
                var tagName = subString;

                if (!subString.Contains("@"))
                    continue;

                // The vector enumerator parses the expression into a tag reference with optional
                // indexes and a member.
                VectorTagEnumerator vectorEnumerator = new(subString, null);
                vectorEnumerator.AllowTagInIndex = true;

                if (vectorEnumerator.MoveNext())
                {
                    var tagEnumerator = new GeneralTagEnumerator(subString, null);
                    // Later lookups of tagName go to the tag manager that is the parent of the tag
                    // found for the parsed reference.
                    TagManager tagManager = tagEnumerator.FindTag(vectorEnumerator.Current).GetParent();

                    if (vectorEnumerator.Current.IsValid)
                    {
                        // Index expressions are resolved first by recursion, with tagName passed
                        // by ref, so nested references in tagName become values before the lookup.
                        // For example, in "@A[@B]", if the index entry "@B" has value 3, tagName
                        // becomes "@A[3]" and the lookup uses "A[3]".
                        if (vectorEnumerator.Current.Indexes.Length > 0)
                        {
                            //Subscribe the property recursively.
                            subscribeAllTags(ref tagName, vectorEnumerator.Current.Indexes);
                        }

                        // Member indexes are resolved the same way, and their results are written
                        // into the same tagName.
                        if (vectorEnumerator.Current.Member != null)
                            if (vectorEnumerator.Current.Member.Indexes.Length > 0)
                            {
                                //Subscribe the property recursively.
                                subscribeAllTags(ref tagName, vectorEnumerator.Current.Member.Indexes);
                            }

                        // The leading '@' is removed, because GetTag is called with the bare name.
                        if (tagName.StartsWith("@"))
                            tagName = tagName.Substring(1);

                        ITag tagInfo = tagManager.GetTag(tagName, false);
                        // If a name does not resolve to a tag, that expression is skipped and
                        // donde is left unchanged for it.
                        if (tagInfo == null)
                            continue;

                        // The key is normalised with TagKey.FormatTagName. If the key is already
                        // present, the first tag stored under it is kept.
                        var allSubscribed = m_dTagsToSubscribe.ContainsKey(TagKey.FormatTagName(tagInfo.Name.ValueString));

                        if (!allSubscribed)
                            m_dTagsToSubscribe.Add(TagKey.FormatTagName(tagInfo.Name.ValueString), tagInfo.Value);

                        // Only the first occurrence of the expression in donde is replaced, with
                        // the text of the tag's current value.
                        var indexOf = donde.IndexOf(subString);

                        if (indexOf >= 0)
                        {
                            donde = donde.Remove(indexOf, subString.Length);
                            donde = donde.Insert(indexOf, tagInfo.Value.Value.ToString());
                        }
                    }

                    tagEnumerator.Dispose();
                }

                vectorEnumerator.Dispose();
            }

        }

        /// <summary>
        /// Gets the name of the axis.
        /// </summary>
        /// <value>
        /// The name of the axis.
        /// </value>
        public string AxisName
        {
            get
            {
                // Chart type index 3 depends on the subtype: subtype 1 gives the X-axis caption
                // and any other subtype gives the Y-axis caption.
                if (_chartType.SelectedIndex == 3)
                {
                    if (getSubTypeIndex() == 1)
                    {
                        return StringTable.ChartConfig_AxisX;
                    }
                    return StringTable.ChartConfig_AxisY;
                }
                // Chart type index 1 has no axis caption. Every other type falls through to the
                // X-axis caption.
                if (_chartType.SelectedIndex == 1)
                {
                    return string.Empty;
                }
                return StringTable.ChartConfig_AxisX;
            }
        }

        /// <summary>
        /// Inserts the numeric value.
        /// </summary>
        /// <param name="itemsSource">The items source.</param>
        /// <param name="dX">The d x.</param>
        /// <param name="dY">The d y.</param>
		public void InsertNumericValue(System.Collections.ObjectModel.ObservableCollection<KeyValuePair<Double, Double>> itemsSource, Double dX, Double dY)
		{
			// The pair is appended to the end of the collection, with no sorting and no duplicate
			// check.
			var kv = new KeyValuePair<Double, Double>(dX, dY);
			itemsSource.Add(kv);
		}

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>System.Object.</returns>
        public virtual object Clone()
        {
            // Creating the clone from the runtime type keeps subclasses as their own type. It also
            // requires that type to have a parameterless constructor.
            var item = (PropChartConfig)Activator.CreateInstance(this.GetType());
            // Collections and property objects are copied with their own Clone methods. Each "as"
            // cast yields null if a Clone returns a different type.
            item.Categories = this.Categories.Clone() as PHIObservableCollectionWpf<ChartValue>;
            item.ChartType = this.ChartType.Clone() as PropCombo;
            item.ShowMarkers = this.m_bShowMarkers.Clone() as PropBool;
            item.HistoricalData = this.HistoricalData.Clone() as PropBool;
       		item.InitialPointsCount = this.InitialPointsCount.Clone() as PropEditInt;
            item.Series = this.Series.Clone() as PHIObservableCollectionWpf<Serie>;
       		// SeriesIndex, ShowChartType and Error are plain values, so they are assigned
       		// directly.
       		item.SeriesIndex = this.SeriesIndex;
            item.ShowChartType = this.ShowChartType;
            // For strings, Clone returns the same instance, which is safe to share because strings
            // are immutable.
            item.StrCategories = StrCategories.Clone() as String;
            item.Error = this.Error;
            item.ShowGridBorder = m_bShowGridBorder.Clone() as PropBool;
            item.ShowVerticalLines = m_bShowVerticalLines.Clone() as PropBool;
            item.ShowHorizontalLines = m_bShowHorizontalLines.Clone() as PropBool;
            item.AxisColor = m_AxisColor.Clone() as PropBrush;
            item.BackgroundColor = m_BackgroundColor.Clone() as PropBrush;
            item.PlotAreaColor = m_DataColor.Clone() as PropBrush;
            item.TitleColor = m_TitleColor.Clone() as PropBrush;
            item.LegendColor = m_LegendColor.Clone() as PropBrush;
            item.HistoricalDataDates = m_dHistoricalDataDates.Clone() as PropEditDateTime;

            // The returned clone is a separate object, with the sub-property copies made above
            // rather than references to this instance's originals.
            return item;
        }

        #endregion Methods
    }
}
