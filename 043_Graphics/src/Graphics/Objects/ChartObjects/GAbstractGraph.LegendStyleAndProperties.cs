/*
 * Keeps chart vector items bound to runtime tags, applies the shared legend item style once the
 * chart has built its legend, and exposes the chart's configuration to the property grid.
 * subscribeRuntimeItem stores one formatted key in three Config dictionaries (chart values, tag
 * properties, events) and subscribes an event whose handler is this object. UnsubscribeRuntimeItem
 * looks up those same entries by that key, or by the key with a leading "@", and detaches the
 * event. SetLegendItemStyle styles existing legend items at once, or starts a thread that polls
 * every 100 ms and hands the styling to the dispatcher once items appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using Kernel.Tag;
using Kernel.Engine;
using Editors.PropertyObjects;
using Graphics.Objects.ChartObjects;
using Editors;
using System.Windows.Threading;
using System.Threading;
using Graphics.Objects.Properties;
using ConfigSuite.AttributeHelper;
using Microsoft.Windows.Controls.PropertyGrid.Attributes;

namespace Graphics.Objects.ChartObjects
{
    public partial class GAbstractGraph : AbstractGObjectWithoutAction, IEventHandler
        , INumberOfDecimals
    {
        #region IEventHandler

        protected void subscribeRuntimeItem(ITagProperty prop, string tagName, Editors.PropertyObjects.ChartVectorIndexItem item)
        {
            // Runs only when a '[' appears after the first character. For "Pump[3]" the name is
            // "Pump", and each member name that GetTagMembers returns for it goes to
            // CollectTagLeaves.
            if (tagName.IndexOf('[') > 0)
            {
                string name = tagName.Substring(0, tagName.IndexOf("["));
                string[] componants = Kernel.Tag.ViewerTagManager.GetTagMembers(name);
                for (int iAux = 0; iAux < componants.Length; iAux++)
                {
                    CollectTagLeaves(componants[iAux]);
                }
            }

            string key = ServiceCommonTypes.Tags.TagKey.FormatTagName(tagName);
            IEvent tagEvent = engine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
            int serieNumber = item.SerieNumber;
            int valuesIndex = item.Index;

            // Holds a single entry, serie number to index to a list of direction names. For
            // SerieNumber 2, Index 5 and IndexType "Vector_Index_Category", it becomes {2: {5:
            // ["Category"]}}.
            Dictionary<int, Dictionary<int, List<string>>> indexDefinition = new Dictionary<int, Dictionary<int, List<string>>>();
            indexDefinition.Add(serieNumber, new Dictionary<int, List<string>>());
            indexDefinition[serieNumber].Add(valuesIndex, new List<string>());

            // An IndexType that matches none of the three strings leaves this empty, and the empty
            // string is still added to the list.
            string directionStr = string.Empty;
            string indexType = item.IndexType;
            if (indexType == "Vector_Index_Values")
            {
                directionStr = "Values";
            }
            else if (indexType == "Vector_Index_Category")
            {
                directionStr = "Category";
            }
            else if (indexType == "Vector_Index_Legend")
            {
                directionStr = "Legend";
            }

            indexDefinition[serieNumber][valuesIndex].Add(directionStr);

            // All three entries share the formatted key, which is how UnsubscribeRuntimeItem finds
            // and removes them together.
            Config.SubscribedChartValues.Add(key, indexDefinition);
            Config.SubscribedTags.Add(key, prop);
            Config.SubscribedEvents.Add(key, tagEvent);

            // Packs key, index definition and tag property in this order. Any reader of
            // tagEvent.Info must index by these positions.
            object[] info = new object[3];
            info[0] = key;
            info[1] = indexDefinition;
            info[2] = prop;

            tagEvent.Info = info;
            tagEvent.Handler = this;
            // UnsubscribeRuntimeItem detaches by calling Subscribe with this same event and false
            // as the second argument.
            prop.Subscribe(tagEvent, true, false);
        }

        /// <summary>
        /// Each of the three dictionaries is searched on its own, first under the formatted key and
        /// then under "@" plus that key. The chart value entry is therefore removed even if no tag
        /// property was found.
        /// </summary>
        private void UnsubscribeRuntimeItem(string serieAndIndex)
        {
            ITagProperty prop = null;
            IEvent evt;
            string key = ServiceCommonTypes.Tags.TagKey.FormatTagName(serieAndIndex);

            if (Config.SubscribedTags.ContainsKey(key))
            {
                prop = Config.SubscribedTags[key];
                Config.SubscribedTags.Remove(key);
            }
            else if (Config.SubscribedTags.ContainsKey("@" + key))
            {
                prop = Config.SubscribedTags["@" + key];
                Config.SubscribedTags.Remove("@" + key);
            }

            // The event is looked up and detached only when a tag property was found. Otherwise
            // any entry in SubscribedEvents for this key stays in place.
            if (prop != null)
            {
                evt = null;
                if (Config.SubscribedEvents.ContainsKey(key))
                {
                    evt = Config.SubscribedEvents[key];
                    Config.SubscribedEvents.Remove(key);
                }
                else if (Config.SubscribedEvents.ContainsKey("@" + key))
                {
                    evt = Config.SubscribedEvents["@" + key];
                    Config.SubscribedEvents.Remove("@" + key);
                }

                if (evt != null)
                {
                    prop.Subscribe(evt, false, false);
                }
            }

            if (Config.SubscribedChartValues.ContainsKey(key))
            {
                Config.SubscribedChartValues.Remove(key);
            }
            else if (Config.SubscribedChartValues.ContainsKey("@" + key))
            {
                Config.SubscribedChartValues.Remove("@" + key);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Returns the hosted chart only when Component is set and ContentControlComponent is a
        /// Chart. In every other case it returns null.
        /// </summary>
        public Chart GetPreviewObject()
        {
#pragma warning disable CA1416 // Validar la compatibilidad de la plataforma
            if (this.Component != null && this.ContentControlComponent as System.Windows.Controls.DataVisualization.Charting.Chart != null)
#pragma warning restore CA1416 // Validar la compatibilidad de la plataforma
            {
                return this.ContentControlComponent as Chart;
            }

            return null;
        }

        public void SetLegendItemStyle()
        {
            // Series exist but the chart has not produced legend items yet, so styling waits on
            // another thread. With zero series the loop below runs over zero items and does
            // nothing.
            if (_chart.LegendItems.Count == 0 && Config.Series.Count > 0)
            {
                // Each call that reaches this point starts its own thread.
                new Thread(new ParameterizedThreadStart(ApplyLegendStyleWhenReady)).Start();
            }
            else
            {
                foreach (object legendItem in _chart.LegendItems)
                {
                    ((LegendItem)legendItem).Style = (Style)Application.Current.FindResource("LegendItemStyle");
                }
            }
        }

        /// <summary>
        /// Polls every 100 ms. It stops once _chart has legend items or no series remain, and then
        /// queues ApplyLegendItemStyles on the dispatcher held in DispatcherObject. It also stops
        /// when disposed is set. While _chart is null, only disposal ends the loop.
        /// </summary>
        private void ApplyLegendStyleWhenReady(object a)
        {
            while (true)
            {
                if (_chart != null)
                {
                    if (_chart.LegendItems.Count != 0 || Config.Series.Count <= 0)
                    {
                        ((System.Windows.Threading.Dispatcher)DispatcherObject).BeginInvoke(new Action(ApplyLegendItemStyles));
                        // Returning right after queuing means the styling is requested only once
                        // per thread.
                        return;
                    }
                }

                if (disposed)
                    return;

                Thread.Sleep(100);
            }
        }
        #endregion

        #region Propiedades

        /// <summary>
        /// OrderCategory numbers 1 to 7 set the order in which these properties appear in the
        /// "Category_Configuration" group. Each accessor reads or writes its backing field
        /// directly, with no checks.
        /// </summary>
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_GChartConfig")]
        [AttributeDescription("Description_GChartConfig")]
        [AttributeTooltip("PropertyGrid_Config_ChartConfiguration")]
        [OrderCategory(1)]
        public GPropChartConfig Config
        {
            get { return chartConfig; }
            set { chartConfig = value; }
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Title")]
        [AttributeDescription("Description_Title")]
        [OrderCategory(2)]
        [AttributeTooltip("PropertyGrid_Config_ChartTitle")]
        public GExpr Title
        {
            get { return titleExpression; }
            set { titleExpression = value; }
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_TitleFormat")]
        [AttributeDescription("Description_TitleFormat")]
        [OrderCategory(3)]
        [AttributeTooltip("PropertyGrid_Config_TitleFormat")]
        public GFont TitleFormat
        {
            get { return titleFont; }
            set { titleFont = value; }
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_TitleHorizontalAlignment")]
        [AttributeDescription("Description_TitleHorizontalAlignment")]
        [OrderCategory(4)]
        [AttributeTooltip("PropertyGrid_Config_TitleHorizontalAlignment")]
        public GPropCombo TitleHorizontalAlignment
        {
            get { return titleAlignment; }
            set { titleAlignment = value; }
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_LegendFormat")]
        [AttributeDescription("Description_LegendFormat")]
        [OrderCategory(5)]
        [AttributeTooltip("PropertyGrid_Config_LegendFormat")]
        public GFont LegendFormat
        {
            get { return legendFont; }
            set { legendFont = value; }
        }

        /// <summary>
        /// Shown as an expandable object, so its own properties appear nested under it rather than
        /// grouped by their own categories.
        /// </summary>
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_LegendSize")]
        [AttributeDescription("Description_LegendSize")]
        [OrderCategory(6)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [ExpandableObject()]
        [AttributeTooltip("PropertyGrid_Config_LegendSize")]
        [IsChildCategorized(false)]
        public GSizeLegend LegendSize
        {
            get { return legendSize; }
            set { legendSize = value; }
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_NumberOfDecimals")]
        [AttributeDescription("Description_NumberOfDecimals")]
        [OrderCategory(7)]
        [AttributeTooltip("PropertyGrid_Config_NumberOfDecimals")]
        public GNumberOfDecimals NumberOfDecimals
        {
            get { return numberOfDecimals; }
            set { numberOfDecimals = value; }
        }
        #endregion
    }
}
