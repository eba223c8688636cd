/*
 * Turns change-pending notifications from the chart's settings into named SetChanging calls, and
 * keeps a RemovingChangingCategory flag in step across the chart's Series. The handler ignores
 * everything while InUndoRedo is set, and a sender that matches no branch produces no call.
 */
using System;
using System.Windows.Controls.DataVisualization.Charting;
using WPFHelpers.Collections;
using System.Windows.Controls.DataVisualization;
using System.ComponentModel;
using Kernel.Helpers;

namespace Editors.PropertyObjects
{
    public partial class PropChartConfig : AbstractPropertyContainer, IComparable, ICloneable, IDisposable, IDataErrorInfo, IScreenTagProperty
    {
        public virtual void ProcessPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (InUndoRedo)
                return;

            // The first matching branch wins. A sender that is one of these fields is reported
            // under that field's name, whatever e.PropertyName says.
            if (sender == m_bShowLine)
                SetChanging("ShowLine");
            else if (sender == m_bHistoricalData)
                SetChanging("HistoricalData");
            else if (sender == m_bShowMarkers)
                SetChanging("ShowMarkers");
            else if (sender == _chartType)
                SetChanging("ChartType");
            else if (sender == m_AxisColor)
                SetChanging("AxisColor");
            else if (e.PropertyName == "AutoValueAxis")
                SetChanging("AutoValueAxis");
            else if (e.PropertyName == "MinAxisX")
                SetChanging("MinAxisX");
            else if (e.PropertyName == "MaxAxisX")
                SetChanging("MaxAxisX");
            else if (e.PropertyName == "IntervalAxisX")
                SetChanging("IntervalAxisX");
            else if (e.PropertyName == "MinAxisY")
                SetChanging("MinAxisY");
            else if (e.PropertyName == "MaxAxisY")
                SetChanging("MaxAxisY");
            else if (e.PropertyName == "IntervalAxisY")
                SetChanging("IntervalAxisY");
            else if (e.PropertyName == "ShowCategoriesAsInt")
                SetChanging("ShowCategoriesAsInt");
            else if (e.PropertyName == "RoundValues")
                SetChanging("RoundValues");
            else if (e.PropertyName == "DecimalCount")
                SetChanging("DecimalCount");
            else if (sender == m_bShowGridBorder)
                SetChanging("ShowGridBorder");
            else if (sender == m_bShowVerticalLines)
                SetChanging("ShowVerticalLines");
            else if (sender == m_bShowHorizontalLines)
                SetChanging("ShowHorizontalLines");
            else if (sender == m_BackgroundColor)
                SetChanging("BackgroundColor");
            else if (sender == m_DataColor)
                SetChanging("PlotAreaColor");
            else if (sender == m_TitleColor)
                SetChanging("TitleColor");
            else if (sender == m_LegendColor)
                SetChanging("LegendColor");
            else if (sender == m_dHistoricalDataDates)
                SetChanging("HistoricalDataDates");
        }

        /// <summary>
        /// Setting this pushes the same value into every series and then reports
        /// "RemovingChangingCategory" as changed.
        /// </summary>
        public bool RemovingChangingCategory
        {
            get { return m_bRemovingChangingCategory; }
            set
            {
                // Assigning the current value returns here, so the series are not touched and no
                // change is reported.
                if (m_bRemovingChangingCategory == value) return;
                m_bRemovingChangingCategory = value;
                // With an empty Series collection, the value is only stored and reported.
                foreach (var serie in Series)
                {
                    serie.RemovingChangingCategory = m_bRemovingChangingCategory;
                }
                // Reported only after every series has been updated.
                SetChanged("RemovingChangingCategory");
            }
        }
    }
}
