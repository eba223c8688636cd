using System;
using System.Collections.Generic;
#if !SILVERLIGHT
#endif
using System.Collections.Concurrent;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Threading;

using WPFHelpers;
using WPFHelpers.Collections;

using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.ComponentModel;

namespace Editors.PropertyObjects
{
    public partial class PropChartConfig : AbstractPropertyContainer, IComparable, ICloneable, IDisposable, IDataErrorInfo, IScreenTagProperty
    {
        public PropEditDateTime HistoricalDataDates
        {
            get
            {
                return m_dHistoricalDataDates;
            }
            set
            {
                if (m_bInUndoRedo)
                {
                    m_dHistoricalDataDates = value;
                    SetChanged("HistoricalDataDates");
                    return;
                }

                SetChanging("HistoricalDataDates");
                m_dHistoricalDataDates = value;
                SetChanged("HistoricalDataDates");
            }
        }

        public PropBrush AxisColor
        {
            get
            {
                return m_AxisColor;
            }
            set
            {
                if (m_bInUndoRedo)
                {
                    m_AxisColor = value;
                    SetChanged("AxisColor");
                    return;
                }

                SetChanging("AxisColor");
                m_AxisColor = value;
                SetChanged("AxisColor");
            }
        }

        public PropBrush BackgroundColor
        {
            get
            {
                return m_BackgroundColor;
            }
            set
            {
                if (m_bInUndoRedo)
                {
                    m_BackgroundColor = value;
                    SetChanged("BackgroundColor");
                    return;
                }

                SetChanging("BackgroundColor");
                m_BackgroundColor = value;
                SetChanged("BackgroundColor");
            }
        }

        public PropBrush PlotAreaColor
        {
            get
            {
                return m_DataColor;
            }
            set
            {
                if (m_bInUndoRedo)
                {
                    m_DataColor = value;
                    SetChanged("PlotAreaColor");
                    return;
                }

                SetChanging("PlotAreaColor");
                m_DataColor = value;
                SetChanged("PlotAreaColor");
            }
        }

        public PropBrush TitleColor
        {
            get
            {
                return m_TitleColor;
            }
            set
            {
                if (m_bInUndoRedo)
                {
                    m_TitleColor = value;
                    SetChanged("TitleColor");
                    return;
                }

                SetChanging("TitleColor");
                m_TitleColor = value;
                SetChanged("TitleColor");
            }
        }

        public PropBrush LegendColor
        {
            get
            {
                return m_LegendColor;
            }
            set
            {
                if (m_bInUndoRedo)
                {
                    m_LegendColor = value;
                    SetChanged("LegendColor");
                    return;
                }

                SetChanging("LegendColor");
                m_LegendColor = value;
                SetChanged("LegendColor");
            }
        }

        public int SeriesIndex
        {
            get
            {
                return m_iSeriesIndex;
            }
            set
            {
                if (m_iSeriesIndex != value)
                {
                    m_iSeriesIndex = value;

                    if (m_iSeriesIndex == -1)
                    {
                        SelectedSerie = null;
                    }

                    SetChanged("SeriesIndex");
                }

                SetChanged("ConfigIsEnabled");
            }
        }

        public List<object> ToLog
        {
            get { return m_toLog; }
            internal set { m_toLog = value; }
        }

        public Serie SelectedSerie
        {
            get
            {
                return m_selectedSerie;
            }
            set
            {
                if (m_selectedSerie == value)
                    return;
                m_selectedSerie = value;
                SetChanged("SelectedSerie");
                SetChanged("SerieVisibility");
                UpdateColorVisibility();
            }
        }

        public PHIObservableCollectionWpf<ChartValue> Categories
        {
            get
            {
                return _categories;
            }
            set
            {
                if (!IsCategoriesEquals(value))
                {
                    if (!InUndoRedo)
                    {
                        SetChanging("Categories");
                    }

                    _categories = value;
                    SetChanged("Categories");
                }
            }
        }
        public PropBool ShowLine
        {
            get
            {
                return m_bShowLine;
            }
            set
            {
                if (m_bInUndoRedo)
                {
                    m_bShowLine = value;
                    SetChanged("ShowLine");
                    return;
                }

                SetChanging("ShowLine");
                m_bShowLine = value;
                SetChanged("ShowLine");
            }
        }

        public PropBool HistoricalData
        {
            get
            {
                return m_bHistoricalData;
            }
            set
            {
                if (m_bInUndoRedo)
                {
                    m_bHistoricalData = value;
                    SetChanged("HistoricalData");
                    return;
                }

				SetChanging("HistoricalData");
                m_bHistoricalData = value;
                SetChanged("HistoricalData");
			}
        }

        public override bool InUndoRedo
        {
            get
            {
                return m_bInUndoRedo;
            }

            set
            {
                m_bInUndoRedo = value;

                foreach (var serie in Series)
                {
                    serie.InUndoRedo = m_bInUndoRedo;
                }

                foreach (var value_ in Categories)
                {
                    value_.InUndoRedo = m_bInUndoRedo;
                }
            }
        }

        public bool CanChanging
        {
            get
            {
                return m_bCanChanging;
            }
            set
            {
                if (m_bCanChanging == value)
                    return;
                m_bCanChanging = value;
            }
        }

        public int CategoriesCount
        {
            get
            {
                int res = 0;

                foreach (ChartValue category in Categories)
                {
                    res += GetChartValueCount(category.Header);
                }

                return res;
            }
        }

        public virtual int GetChartValueCount(string name)
        {
            int _res = 0;
            if (name.StartsWith("\"") && name.EndsWith("\"")) /// lista é constante
            {
                _res = _res + 1; 
                return _res;
            }

            VectorGeneralTagEnumerator tagE = new VectorGeneralTagEnumerator(name.StartsWith("@") ? name : "@" + name, null);
            if (tagE.MoveNext() && tagE.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
            {
                ITypeString tag = tagE.FindTag(tagE.Current);
                if (tag != null)
                {
                    List<ITag> tags = new List<ITag>();
                    TagManager.GetAllITags(tag, tags);
                    _res = _res + tags.Count;
                }
            }

            tagE.Dispose();
            tagE = null;

            return _res;
        }

        public virtual bool IsCategoryInteger()
        {
            return false;
        }
    }
}
