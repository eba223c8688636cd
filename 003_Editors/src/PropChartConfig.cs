/*
 * Builds and compares chart configuration objects that edit a chart's type, categories, series,
 * grid and color settings. Clone yields a new instance that keeps only the settings this object
 * shares with another. CompareTo reports whether two configurations match, and both rely on
 * IsCompatible and the category and series equality helpers. The IDataErrorInfo members expose one
 * stored error message, which is surfaced only for the StrCategories column.
 */
using System.ComponentModel;
using System.Windows;

using WPFHelpers.Collections;

using Kernel.Helpers;

namespace Editors
{
    namespace PropertyObjects
    {
        public partial class PropChartConfig : AbstractPropertyContainer, System.IComparable, System.ICloneable, System.IDisposable, IDataErrorInfo, IScreenTagProperty
        {
            /// <summary>
            /// Builds a merge of shared values: a fresh instance of the runtime type gets a clone
            /// of each of this object's settings only where that setting equals the same one in
            /// obj. For example, if both share ShowMarkers but differ in AxisColor, the result gets
            /// a copy of ShowMarkers, and AxisColor stays at whatever the new instance's
            /// constructor sets. Any obj that is not a PropChartConfig yields null.
            /// </summary>
            public virtual object Clone(object obj)
            {
                object retObj = null;

                if (obj is PropChartConfig)
                {
                    PropChartConfig source = (PropChartConfig)obj;
                    // Activator with GetType keeps the derived type, so a subclass clones into its
                    // own type; that type needs a parameterless constructor.
                    retObj = System.Activator.CreateInstance(GetType());

                    if (ChartType.CompareTo(source.ChartType) == 0)
                        ((PropChartConfig)retObj).ChartType = ChartType.Clone() as PropCombo;
                    if (StrCategories.CompareTo(source.StrCategories) == 0)
                        ((PropChartConfig)retObj).StrCategories = StrCategories.Clone() as string;
                    if (IsSeriesEquals(source.Series))
                        ((PropChartConfig)retObj).Series = Series.Clone() as PHIObservableCollectionWpf<Serie>;
                    // SelectedSerie may be null on either side, so it is copied only when both
                    // exist and match.
                    if (SelectedSerie != null && source.SelectedSerie != null && SelectedSerie.CompareTo(source.SelectedSerie) == 0)
                        ((PropChartConfig)retObj).SelectedSerie = SelectedSerie.Clone() as Serie;
                    if (SeriesIndex == source.SeriesIndex)
                        ((PropChartConfig)retObj).SeriesIndex = SeriesIndex;
                    if (IsCategoriesEquals(source.Categories))
                        ((PropChartConfig)retObj).Categories = Categories.Clone() as PHIObservableCollectionWpf<ChartValue>;
                    // This test compares values, so InitialPointsCount is copied
                    // when both configurations hold equal PropEditInt values.
                    if (InitialPointsCount.CompareTo(source.InitialPointsCount) == 0)
                        ((PropChartConfig)retObj).InitialPointsCount = InitialPointsCount.Clone() as PropEditInt;
                    if (ShowGridBorder.CompareTo(source.ShowGridBorder) == 0)
                        ((PropChartConfig)retObj).ShowGridBorder = ShowGridBorder.Clone() as PropBool;
                    if (ShowVerticalLines.CompareTo(source.ShowVerticalLines) == 0)
                        ((PropChartConfig)retObj).ShowVerticalLines = ShowVerticalLines.Clone() as PropBool;
                    if (ShowHorizontalLines.CompareTo(source.ShowHorizontalLines) == 0)
                        ((PropChartConfig)retObj).ShowHorizontalLines = ShowHorizontalLines.Clone() as PropBool;
                    if (ShowMarkers.CompareTo(source.ShowMarkers) == 0)
                        ((PropChartConfig)retObj).ShowMarkers = ShowMarkers.Clone() as PropBool;
                    if (AxisColor.CompareTo(source.AxisColor) == 0)
                        ((PropChartConfig)retObj).AxisColor = AxisColor.Clone() as PropBrush;
                    if (BackgroundColor.CompareTo(source.BackgroundColor) == 0)
                        ((PropChartConfig)retObj).BackgroundColor = BackgroundColor.Clone() as PropBrush;
                    if (PlotAreaColor.CompareTo(source.PlotAreaColor) == 0)
                        ((PropChartConfig)retObj).PlotAreaColor = PlotAreaColor.Clone() as PropBrush;
                    if (TitleColor.CompareTo(source.TitleColor) == 0)
                        ((PropChartConfig)retObj).TitleColor = TitleColor.Clone() as PropBrush;
                    if (LegendColor.CompareTo(source.LegendColor) == 0)
                        ((PropChartConfig)retObj).LegendColor = LegendColor.Clone() as PropBrush;
                    if (ShowChartType == source.ShowChartType)
                        ((PropChartConfig)retObj).ShowChartType = ShowChartType;
                }
                    
                return retObj;
            }

            /// <summary>
            /// Chart types at indices 3 and 4 count as matching in either order, and any other pair
            /// must have the same SelectedIndex. For example, 3 against 4 gives true, 3 against 5
            /// gives false, and 2 against 2 gives true. obj is dereferenced without a null check,
            /// so the argument must be a PropChartConfig.
            /// </summary>
            public bool IsCompatible(object obj)
            {
                PropChartConfig propChartConfig = obj as PropChartConfig;
                
                if (propChartConfig.ChartType.SelectedIndex == 3 && ChartType.SelectedIndex == 4)
                    return true;

                if (propChartConfig.ChartType.SelectedIndex == 4 && ChartType.SelectedIndex == 3)
                    return true;
                else
                {
                    if (propChartConfig.ChartType.SelectedIndex != ChartType.SelectedIndex)
                        return false;
                }
                    
                return true;
            }

            /// <summary>
            /// Returns 0 only when every checked setting matches. It returns 1 on any difference,
            /// or when the argument is null or not a PropChartConfig. It never returns a negative
            /// value, so it acts as an equality test rather than a sort order.
            /// </summary>
            public int CompareTo(object obj)
            {
                PropChartConfig propChartConfig = obj as PropChartConfig;
                if (propChartConfig == null)
                    return 1;

                // Category text is checked first. Categories and series are compared only when the
                // chart types are compatible, so an incompatible type returns 1 before the
                // collections are examined.
                if (StrCategories.CompareTo(propChartConfig.StrCategories) != 0)
                    return 1;

                if (IsCompatible(propChartConfig))
                {
                    if (IsCategoriesEquals(propChartConfig.Categories) == false)
                        return 1;

                    if (IsSeriesEquals(propChartConfig.Series) == false)
                        return 1;
                }
                else
                    return 1;

                // From here on, flags and brushes are read from this object's backing fields but
                // from the other object's properties.
                if (m_bShowLine.CompareTo(propChartConfig.ShowLine) != 0)
                    return 1;

                if (m_bHistoricalData.CompareTo(propChartConfig.HistoricalData) != 0)
                    return 1;

                if (m_bShowGridBorder.CompareTo(propChartConfig.ShowGridBorder) != 0)
                    return 1;

                if (m_bShowVerticalLines.CompareTo(propChartConfig.ShowVerticalLines) != 0)
                    return 1;

                if (m_bShowHorizontalLines.CompareTo(propChartConfig.ShowHorizontalLines) != 0)
                    return 1;

                if (m_bShowMarkers.CompareTo(propChartConfig.ShowMarkers) != 0)
                    return 1;

                if (m_AxisColor.CompareTo(propChartConfig.AxisColor) != 0)
                    return 1;

                if (m_BackgroundColor.CompareTo(propChartConfig.BackgroundColor) != 0)
                    return 1;

                if (m_DataColor.CompareTo(propChartConfig.PlotAreaColor) != 0)
                    return 1;

                if (m_TitleColor.CompareTo(propChartConfig.TitleColor) != 0)
                    return 1;

                if (m_LegendColor.CompareTo(propChartConfig.LegendColor) != 0)
                    return 1;

                return 0;
            }

            #region IDataErrorInfo Members
            /// <summary>
            /// Setting the message reports a change named "Error" so that bound views can refresh.
            /// </summary>
            public string Error
            {
                get
                {
                    return error;
                }
                set
                {
                    error = value;
                    SetChanged("Error");
                }
            }

            /// <summary>
            /// Only the StrCategories column reports the stored error, and every other column
            /// returns an empty string, so validation shows up on that binding alone.
            /// </summary>
            public string this[string columnName]
            {
                get
                {
                    if (columnName != "StrCategories")
                        return string.Empty;

                    return Error;
                }
            }
            #endregion
        }
    }
}
