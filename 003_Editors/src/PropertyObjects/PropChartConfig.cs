/*
 * Holds a chart's editable settings (chart type, series, categories, display flags, colours,
 * initial point count and historical date range) as property objects serialized through data
 * contracts. Most setters call SetChanging before they assign, but not during undo/redo, and
 * SetChanged after. The categories are edited as one semicolon-separated string: it is split,
 * entries starting with "@" are checked as tags, problems are gathered into Error and logged, and
 * every series is then updated against the new categories. The dictionaries for tags, events and
 * chart-value subscriptions are created empty here and handed out by reference through getters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Windows.Media;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using WPFHelpers;
using WPFHelpers.Collections;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;

namespace Editors.PropertyObjects
{

    [DataContract(Name = "PropChartConfig", Namespace = "Editors.PropertyObjects")]
    public partial class PropChartConfig : AbstractPropertyContainer, IComparable, ICloneable, IDisposable, IDataErrorInfo, IScreenTagProperty
    {
        #region Variables

        /// <summary>
        /// The DataMember names are the keys stored in serialized data, so changing a Name string
        /// stops existing saved configurations from loading into that field, while renaming the C#
        /// field is harmless.
        /// </summary>
        [DataMember(Name = "ChartType")] protected PropCombo _chartType;
        [DataMember(Name = "Series")] protected PHIObservableCollectionWpf<Serie> _series;
        /// <summary>
        /// Starts as Collapsed in the constructor.
        /// </summary>
        [DataMember(Name = "ShowChartType")] protected Visibility m_vShowChartType;
        [DataMember(Name = "Categories")] protected PHIObservableCollectionWpf<ChartValue> _categories;
        [DataMember(Name = "ShowLine")] protected PropBool m_bShowLine;
        [DataMember(Name = "HistoricalData")] protected PropBool m_bHistoricalData;
        /// <summary>
        /// Backs Error; the StrCategories setter fills it with one line per invalid tag in the
        /// category list.
        /// </summary>
        [DataMember(Name = "Error")] protected string error;
        /// <summary>
        /// Starts at -1 in the constructor.
        /// </summary>
        [DataMember(Name = "InitialPointsCount")]
        protected PropEditInt m_iInitialPointsCount;
        [DataMember(Name = "BackgroundColorEditors")]private PropBrush m_BackgroundColor;
        [DataMember(Name = "PlotAreaColorEditors")]private PropBrush m_DataColor;
        [DataMember(Name = "TitleColorEditors")]private PropBrush m_TitleColor; 
        [DataMember(Name = "LegendColorEditors")]private PropBrush m_LegendColor;
        [DataMember(Name = "ShowGridBorderEditors")]protected PropBool m_bShowGridBorder;
        [DataMember(Name = "ShowVerticalLines")]protected PropBool m_bShowVerticalLines;
        [DataMember(Name = "ShowHorizontalLines")]protected PropBool m_bShowHorizontalLines;
        [DataMember(Name = "AxisColorEditors")]private PropBrush m_AxisColor;
        [DataMember(Name = "ShowMarkers")]private PropBool m_bShowMarkers;
        [DataMember(Name = "HistoricalDataDates")] private PropEditDateTime m_dHistoricalDataDates;


        public const string COLUMN_CATEGORY_DYNAMIC_TYPE = "Category_Dynamic";
        public const string COLUMN_CATEGORY_TYPE = "Category";
        public const string COLUMN_VALUES_TYPE = "Values";
        public const string COLUMN_LEGEND_TYPE = "Legend";//legends for the series of numeric chart
        public const string COLUMN_VECTOR_INDEX_VALUES = "Vector_Index_Values";

        public const string COLUMN_VECTOR_INDEX_CATEGORY = "Vector_Index_Category";
        public const string COLUMN_VECTOR_INDEX_LEGEND = "Vector_Index_Legend";

        #endregion

        /// <summary>
        /// Starts at -1 in the constructor.
        /// </summary>
        int indexClr;
        /// <summary>
        /// Last categories string, either produced by the StrCategories getter or assigned through
        /// its setter; the setter compares against it to skip assignments that change nothing.
        /// </summary>
        string strCat;
        private List<object> dataFromPC;
        private Serie serieTmp;
        private bool m_bIsFirstLoad;

        /// <summary>
        /// These dictionaries are created empty in the constructor and returned by reference from
        /// their properties, so callers change the same instances this object holds.
        /// </summary>
        protected Dictionary<string, ITagProperty> m_dTagsToSubscribe;
        protected Dictionary<string, ITagProperty> m_dSubscribedTags;
        protected Dictionary<string, IEvent> m_dSubscribedEvents;
        /// <summary>
        /// Nested lookup from a string key to two levels of integer keys and then to a list of
        /// strings; SubscribedChartValues exposes the same instance.
        /// </summary>
        private Dictionary<string, Dictionary<int, Dictionary<int, List<string>>>> m_SubscribedChartValues;
        private List<ChartVectorIndexItem> m_vectorIndexItems;
        private List<string> m_strListCalculatedTags;
        private bool m_bIsMultiData;
        private Dictionary<string, Dictionary<string, ITagProperty>> m_dCompleteScreenTags;


        public virtual string EditorName
        {
            get { return StringTable.DisplayName_ReportDocument; }
        }

        /// <summary>
        /// Sets defaults for a new chart: lines, historical data, grid border and vertical lines
        /// off; horizontal lines and markers on; background and plot area transparent; text and
        /// axis colours black.
        /// </summary>
        public PropChartConfig()
        {
            _chartType = new PropCombo();
            _series = new PHIObservableCollectionWpf<Serie>();
            _categories = new PHIObservableCollectionWpf<ChartValue>();
            m_vShowChartType = Visibility.Collapsed;
            m_bShowLine = new PropBool()
                          {
                              Value = false
                          };
            m_bHistoricalData = new PropBool()
                          {
                              Value = false
                          };
            error = string.Empty;
            m_iInitialPointsCount = new PropEditInt()
                                    {
                                        Value = -1
                                    };
            m_BackgroundColor = new PropBrush()
                                {
                                    SelectedBrush = Brushes.Transparent
                                };
            m_DataColor = new PropBrush()
                          {
                              SelectedBrush = Brushes.Transparent
                          };
            m_TitleColor = new PropBrush()
                           {
                               SelectedBrush = Brushes.Black
                           };
            m_LegendColor = new PropBrush()
                            {
                                SelectedBrush = Brushes.Black
                            };
            m_bShowGridBorder = new PropBool()
                                {
                                    Value = false
                                };
            m_bShowVerticalLines = new PropBool()
                                   {
                                       Value = false
                                   };
            m_bShowHorizontalLines = new PropBool()
                                     {
                                         Value = true
                                     };
            m_AxisColor = new PropBrush()
                          {
                              SelectedBrush = Brushes.Black
                          };
            m_bShowMarkers = new PropBool()
                             {
                                 Value = true
                             };

            // The default range is the hour before construction, taken from the local clock at the
            // moment the object is built.
            m_dHistoricalDataDates = new PropEditDateTime()
                                         {
                                             StartDate = DateTime.Now.AddHours(-1),
                                             EndDate = DateTime.Now,
                                             IndexCBStart = 0,
                                             IndexCBEnd = 0,
                                             TagNameStartDate = string.Empty,
                                             TagNameEndDate = string.Empty
                                         };
                    
            // The category list starts with one entry built from an empty string, so it is not
            // empty after construction.
            _categories.Add(new ChartValue(""));

            indexClr = -1;
            dataFromPC = new List<object>();
            m_bIsFirstLoad = true;

            m_dTagsToSubscribe = new Dictionary<string, ITagProperty>();
            m_dSubscribedTags = new Dictionary<string, ITagProperty>();
            m_dSubscribedEvents = new Dictionary<string, IEvent>();

            m_SubscribedChartValues = new Dictionary<string, Dictionary<int, Dictionary<int, List<string>>>>();
            m_vectorIndexItems = new List<ChartVectorIndexItem>();

            m_strListCalculatedTags = new List<string>();

            m_dCompleteScreenTags = new Dictionary<string, Dictionary<string, ITagProperty>>();
        }


        public Dictionary<string, Dictionary<int, Dictionary<int, List<string>>>> SubscribedChartValues
        {
            get { return m_SubscribedChartValues; }
        }

        #region ITagImport
        /// <summary>
        /// All Tags subscribed for user program execution.
        /// </summary>
        public Dictionary<string, ITagProperty> SubscribedTags
        {
            get { return m_dSubscribedTags; }
        }

        /// <summary>
        /// All Events subscribed for user program execution.
        /// </summary>
        public Dictionary<string, IEvent> SubscribedEvents
        {
            get { return m_dSubscribedEvents; }
        }

        #endregion

        public string StrCategories
        {
            get
            {

                // The getter also overwrites strCat, so the setter's no-change check compares
                // against the most recently read form.
                strCat = "";
                foreach (ChartValue catItems in _categories)
                    strCat += catItems.Header + ";";
                // With no categories the loop adds nothing and the result is ""; otherwise the
                // separator after the last header is removed.
                strCat = string.IsNullOrEmpty(strCat) ? "" : strCat.Substring(0, strCat.Length - 1);
                return strCat;

            }
            set
            {
                // The trimmed value is compared with the cached string, and an equal value returns
                // before any notification, parsing or series update happens.
                if (value.Trim().CompareTo(strCat) == 0)
                    return;

                // The change is only announced outside undo/redo, matching the other setters.
                if (!InUndoRedo)
                    SetChanging("Categories");

                _categories.Clear();
                Error = "";
                
                StringBuilder strBldTmp = new StringBuilder();
                
                if (value != null)
                {
                    // Empty entries are kept: "A;;B" yields three categories with an empty middle
                    // one, and a trailing ";" adds an empty last category.
                    string[] mySplit = value.Trim().Split(';');

                    for(int i = 0; i < mySplit.Length; i++)
                    {
                        string strTag = mySplit[i];
                        // Entries beginning with "@" are treated as tag references and validated.
                        // An invalid one still becomes a category; only a message is recorded for
                        // it.
                        if (strTag.Trim().StartsWith("@"))
                        {
                            if (!ValidationHelper.ValidateTag(strTag.Trim()))
                            {
                                string errorText = string.Format(StringTable.Graphics_Chart_InvalidTagInCategory, strTag.Trim());

                                // Lines are appended only when the localized format produced some
                                // text.
                                if (!string.IsNullOrEmpty(errorText))
                                    strBldTmp.AppendLine(errorText);
                            }
                        }
                        _categories.Add(new ChartValue(strTag.Trim()));
                    }
                }

                // AppendLine leaves a line break after the last message, and the loop below strips
                // trailing "\r" and "\n" so Error ends with the last message text.
                Error = strBldTmp.ToString();
                while (Error.EndsWith("\n") || Error.EndsWith("\r"))
                    Error = Error.Substring(0, Error.Length - 1);

                // Invalid tags are reported as a warning only; the categories are still replaced.
                if (!string.IsNullOrEmpty(Error))
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Error);

                // The untrimmed input is cached here, and the next getter call replaces it with
                // the headers rejoined.
                strCat = value;

                if (value != null)
                {
                    // Every existing series is passed to UpdateSerie after the categories have
                    // been rebuilt, so the series reflect the new category list.
                    foreach (Serie serie in Series)
                        UpdateSerie(serie);
                }

                // Notifies both the collection and its string form, since both now read
                // differently.
                SetChanged("Categories");
                SetChanged("StrCategories");
            }
        }

        public PropCombo ChartType
        {
            get { return _chartType; }
            set
            {
                _chartType = value;
            }
        }

        public PHIObservableCollectionWpf<Serie> Series
        {
            get { return _series; }
            set
            {
                // IsSeriesEquals decides whether the new collection counts as a change; when it
                // does not, no notification is raised and the old collection is kept.
                if (!IsSeriesEquals(value))
                {
                    if (!InUndoRedo)
                        SetChanging("Series");
                    _series = value;
                    SetChanged("Series");
                }

            }
        }

        public PropEditInt InitialPointsCount
        {
            get { return m_iInitialPointsCount; }
            set
            {
                // Compares by reference, so assigning a different PropEditInt with the same value
                // still counts as a change and raises notifications.
                if (!ReferenceEquals(m_iInitialPointsCount, value))
                {
                    if (!InUndoRedo)
                        SetChanging("InitialPointsCount");
                    m_iInitialPointsCount = value;
                    SetChanged("InitialPointsCount");
                }
            }
        }

        /// <summary>
        /// This setter and the three below it notify on every assignment without comparing old and
        /// new values, and they read the m_bInUndoRedo field directly rather than InUndoRedo.
        /// </summary>
        public PropBool ShowGridBorder
        {
            get { return m_bShowGridBorder; }
            set
            {
                if (!m_bInUndoRedo)
                    SetChanging("ShowGridBorder");
                m_bShowGridBorder = value;
                SetChanged("ShowGridBorder");
            }
        }

        public PropBool ShowVerticalLines
        {
            get { return m_bShowVerticalLines; }
            set
            {
                if (!m_bInUndoRedo)
                    SetChanging("ShowVerticalLines");
                m_bShowVerticalLines = value;
                SetChanged("ShowVerticalLines");
            }
        }

        public PropBool ShowHorizontalLines
        {
            get { return m_bShowHorizontalLines; }
            set
            {
                if (!m_bInUndoRedo)
                    SetChanging("ShowHorizontalLines");
                m_bShowHorizontalLines = value;
                SetChanged("ShowHorizontalLines");
            }
        }

        public PropBool ShowMarkers
        {
            get { return m_bShowMarkers; }
            set
            {
                if (!m_bInUndoRedo)
                    SetChanging("ShowMarkers");
                m_bShowMarkers = value;
                SetChanged("ShowMarkers");
            }
        }    
    

        #region IScreenTagProperty Members

        /// <summary>
        /// Returns null, so callers must handle a missing screen-tag map.
        /// </summary>
        public virtual Dictionary<string, string> item_getScreenTag()
        {
            return null;
        }

        /// <summary>
        /// Returns -1 here.
        /// </summary>
        public virtual int getSubTypeIndex()
        {
            return -1;
        }

        #endregion
    }
}
