/*
 * Relabels the trend chart's bottom-axis ticks as date and time text and routes plot actions to
 * time-window updates, pen autoscaling, image saving, cursor snapping and cursor removal. Each
 * tick position is read as an OLE Automation date and formatted with the current project's date
 * format and time format on two lines.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using ScottPlot;
using WPFHelpers;
using ConfigSuite.ProjectSettings;

#pragma warning disable CA1001

namespace Graphics.Objects.Trend
{
    public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged, IDisposable
    {
        private void FormatDateTicks(object s, ScottPlot.RenderPack a)
        {
            ScottPlot.Tick[] ticksx;       
            string x;                      
            int i;
            DateTime x1;

            // Without a current project setting, the ticks keep their default labels.
            if (ProjectSettingsHandler.CurrentProjectSetting == null)
                return;
            ticksx = Trend.Plot.Axes.Bottom.TickGenerator.Ticks;
            for (i = 0; i < ticksx.Length; i++)
            {
                try
                {
                    // A position outside the valid OA date range throws here, and the empty catch
                    // leaves that tick as it was.
                    x1 = DateTime.FromOADate(ticksx[i].Position);
                    x = x1.ToString(ProjectSettingsHandler.CurrentProjectSetting.DateFormat + "\n"
                    + ProjectSettingsHandler.CurrentProjectSetting.TimeFormat);
                    // The tick keeps its position and only its label changes.
                    ticksx[i] = new ScottPlot.Tick(ticksx[i].Position,x);
                }
                catch
                {
                }
            }
        }

        private void OnPlotActionPrimary(IPlotControl a) => UpdateTimeWindow();

        private void OnPlotActionSecondary(IPlotControl a) => AutoScaleAllPens();

        private void OnSaveImageRequested(IPlotControl a)
        {
            if (!(Trend.Menu is ScottPlot.WPF.WpfPlotMenu plotMenu))
                return;
            plotMenu.OpenSaveImageDialog(a);
        }

        private void ApplyPlotSettings(IPlotControl a) => SnapCursorToPlot((object)a as ScottPlot.WPF.WpfPlot);

        private void OnRemoveCursorRequested(IPlotControl a) => RemoveCursor();

        /// <summary>
        /// The property's value and cursorColor are compared by their string forms.
        /// </summary>
        private bool MatchesCursorColor(PropertyInfo a) => a.GetValue(this, (object[])null).ToString().Equals(this.cursorColor.ToString());

        private void FocusStartDateTextBox()
        {
            // The text box is found in the picker's visual tree once and then cached; if it is not
            // found, nothing is focused.
            if (this.startDateTextBox == null)
                this.startDateTextBox = WPFHelpers.WPFHelper.FindVisualChild<TextBox>(this.oStartDataTimePicker);
            TextBox startTextBox = this.startDateTextBox;
            if (startTextBox == null)
                return;
            startTextBox.Focus();
        }
    }
}
