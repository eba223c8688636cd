/*
 * Shows or hides the columns of the pens grid, using one flag per column plus one flag for the
 * whole grid. ApplyColumnVisibility walks gridPens.Columns and matches each header against
 * localized StringTable texts. It then sets each matched column's visibility from its flag.
 * Columns whose headers match none of the texts keep whatever visibility they had.
 */
using ConfigSuite.Internationalization;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects.Trend
{
    /// <summary>
    /// Interaction logic for TrendScottPlotObject.xaml
    /// </summary>
    public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged, IDisposable
    {
        #region Methods
        /// <summary>
        /// Each column flag maps to one header text, and unnamed covers columns whose header is
        /// null. showGrid is the only flag not tied to a column. All parameters are bool and passed
        /// by position, so swapping two arguments compiles and silently swaps which columns appear.
        /// </summary>
        private void ApplyColumnVisibility(bool showGrid, bool tag, bool description, bool sample, bool lineStyle, bool thickness, bool penColor, bool interpolated, bool min, bool cursor, bool max, bool reset, bool marker, bool legend, bool hide, bool name, bool unnamed, bool tagValue)
        {
            // showGrid is left out of this test. When every column flag is false, the grid is
            // collapsed even if showGrid is true. The return also skips the column loop, so column
            // visibilities stay as they were until a later call sets a flag.
            if (!(tag || description || sample || lineStyle || thickness || penColor || interpolated || min || cursor || max || reset || marker || legend || hide || name || unnamed || tagValue))
            {
                gridPens.Visibility = Visibility.Collapsed;
                return;
            }
            // Headers are compared with Equals against the StringTable texts of the current
            // language, so a column matches only if its header holds the same text. If two texts
            // were equal, the earlier branch would win.
            foreach (DataGridColumn column in gridPens.Columns)
            {
                // Tested first because calling Equals on a null header would throw. Columns with a
                // null header follow the unnamed flag.
                if (column.Header == null)
                {
                    // Every branch first makes its column visible and then collapses it when its
                    // flag is false. The end result is the flag itself, so a column hidden by an
                    // earlier call comes back when its flag is set again.
                    column.Visibility = Visibility.Visible;
                    if (!unnamed) column.Visibility = Visibility.Collapsed;
                }
                else if (column.Header.Equals(StringTable.Trend_Grid_Tag))
                {
                    column.Visibility = Visibility.Visible;
                    if (!tag) column.Visibility = Visibility.Collapsed;
                }
                else if (column.Header.Equals(StringTable.Trend_Grid_Hide))
                {
                    column.Visibility = Visibility.Visible;
                    if (!hide) column.Visibility = Visibility.Collapsed;
                }
                else if (column.Header.Equals(StringTable.SPC_Name))
                {
                    // The name column is matched through SPC_Name rather than a Trend_Grid text,
                    // but it is handled the same way as the others.
                    column.Visibility = Visibility.Visible;
                    if (!name) column.Visibility = Visibility.Collapsed;
                }
                else if (column.Header.Equals(StringTable.Trend_Grid_Description))
                {
                    column.Visibility = Visibility.Visible;
                    if (!description) column.Visibility = Visibility.Collapsed;
                }
                else if (column.Header.Equals(StringTable.Trend_Grid_Sample))
                {
                    column.Visibility = Visibility.Visible;
                    if (!sample) column.Visibility = Visibility.Collapsed;
                }
                else if (column.Header.Equals(StringTable.Trend_Grid_Interpolated))
                {
                    column.Visibility = Visibility.Visible;
                    if (!interpolated) column.Visibility = Visibility.Collapsed;
                }
                else if (column.Header.Equals(StringTable.Trend_Grid_Min))
                {
                    column.Visibility = Visibility.Visible;
                    if (!min) column.Visibility = Visibility.Collapsed;
                }
                else if (column.Header.Equals(StringTable.Trend_Grid_Max))
                {
                    column.Visibility = Visibility.Visible;
                    if (!max) column.Visibility = Visibility.Collapsed;
                }
                else if (column.Header.Equals(StringTable.Trend_Grid_CursorValue))
                {
                    column.Visibility = Visibility.Visible;
                    if (!cursor) column.Visibility = Visibility.Collapsed;
                }
                else if (column.Header.Equals(StringTable.Trend_Grid_TagValue))
                {
                    column.Visibility = Visibility.Visible;
                    if (!tagValue) column.Visibility = Visibility.Collapsed;
                }
                else if (column.Header.Equals(StringTable.Trend_Grid_MarkerType))
                {
                    column.Visibility = Visibility.Visible;
                    if (!marker) column.Visibility = Visibility.Collapsed;
                }
                else if (column.Header.Equals(StringTable.Trend_Grid_Thickness))
                {
                    column.Visibility = Visibility.Visible;
                    if (!thickness) column.Visibility = Visibility.Collapsed;
                }
                else if (column.Header.Equals(StringTable.Trend_Grid_PenColor))
                {
                    column.Visibility = Visibility.Visible;
                    if (!penColor) column.Visibility = Visibility.Collapsed;
                }
                else if (column.Header.Equals(StringTable.Trend_Grid_LineStyle))
                {
                    column.Visibility = Visibility.Visible;
                    if (!lineStyle) column.Visibility = Visibility.Collapsed;
                }
                else if (column.Header.Equals(StringTable.Trend_Grid_ShowLegend))
                {
                    column.Visibility = Visibility.Visible;
                    if (!legend) column.Visibility = Visibility.Collapsed;
                }
                else if (column.Header.Equals(StringTable.Trend_Grid_Reset))
                {
                    column.Visibility = Visibility.Visible;
                    if (!reset) column.Visibility = Visibility.Collapsed;
                }
            }
            // Reached only when at least one column flag was true, and then showGrid alone
            // decides. For example, tag true with showGrid false sets up the columns but keeps the
            // grid collapsed.
            gridPens.Visibility = showGrid ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion
    }
}
