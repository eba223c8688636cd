/*
 * Tears down a chart graph object and supports its chart display. Dispose unhooks this graph's
 * handlers from its seven property objects, disposes and clears each one, then detaches the
 * chart's Loaded handler. WaitForChartLayout polls the chart until its layout is ready, then
 * updates round values and grid line visibility. ApplyLegendItemStyles restyles legend items. All
 * three depend on the disposed flag and the _chart field.
 */
using DynamicExpresso;
using Editors;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Tag;
using Newtonsoft.Json;
using ScottPlot.WPF;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Compression;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;
using WPFHelpers;
using WPFHelpers.Collections;

namespace Graphics.Objects.ChartObjects
{
  public partial class GAbstractGraph : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler, Graphics.Objects.Properties.INumberOfDecimals
  {
    /// <summary>
    /// The disposed flag makes repeat calls no-ops. When disposing is false, the property objects
    /// are left untouched, but the base cleanup still runs and the flag is still set.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        if (disposing)
        {
          if (this.chartConfig != null)
          {
            // Handlers are removed before Dispose so the property object stops calling back into
            // this graph while it is being torn down.
            this.chartConfig.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
            this.chartConfig.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
            this.chartConfig.UnregisterGetScreenTag(new GPropChartConfig.ScreenTags(this.GetScreenTags));
            this.chartConfig.UnregisterScreenTagChangedEvent(new GPropChartConfig.ScreenTagChanged(this.Config_ScreenTagChangedEvent));
            this.chartConfig.Dispose();
            // Nulling the field means the null check skips this object on any later pass.
            this.chartConfig = null;
          }
          if (this.titleExpression != null)
          {
            this.titleExpression.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
            this.titleExpression.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
            this.titleExpression.Dispose();
            this.titleExpression = null;
          }
          if (this.titleFont != null)
          {
            this.titleFont.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
            this.titleFont.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
            this.titleFont.Dispose();
            this.titleFont = null;
          }
          if (this.titleAlignment != null)
          {
            this.titleAlignment.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
            this.titleAlignment.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
            this.titleAlignment.Dispose();
            this.titleAlignment = null;
          }
          if (this.legendFont != null)
          {
            this.legendFont.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
            this.legendFont.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
            this.legendFont.Dispose();
            this.legendFont = null;
          }
          if (this.legendSize != null)
          {
            this.legendSize.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
            this.legendSize.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
            this.legendSize.Dispose();
            this.legendSize = null;
          }
          if (this.numberOfDecimals != null)
          {
            this.numberOfDecimals.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
            this.numberOfDecimals.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
            this.numberOfDecimals.Dispose();
            this.numberOfDecimals = null;
          }
          if (this._chart != null)
          {
            // A fresh delegate over the same instance and method compares equal to the one
            // attached earlier, so this removes it.
            this._chart.Loaded -= new RoutedEventHandler(this.OnChartLoaded);
            // Clearing _chart makes a running WaitForChartLayout loop return at its next check
            // without updating.
            this._chart = null;
          }
        }
        // The base cleanup runs for both values of disposing, before the flag is set.
        base.Dispose(disposing);
        this.disposed = true;
      }
    }

    /// <summary>
    /// Blocks the calling thread until the chart has no series or has built at least one axis. For
    /// example, two series and zero axes keep it looping in rounds of about 100 ms. Any exception
    /// is swallowed, so a failed update leaves no error.
    /// </summary>
    private void WaitForChartLayout()
    {
      try
      {
        bool flag = false;
        while (!flag)
        {
          if (this._chart == null)
            return;
          flag = this._chart.Series.Count == 0 || this._chart.ActualAxes.Count > 0;
          if (!flag)
          {
            // Pumping pending dispatcher work lets layout progress while this loop holds the
            // thread.
            WPFHelper.DoEvents();
            Thread.Sleep(100);
          }
        }
        // Reached only when the wait ends with the chart still present.
        this.updateRoundValues();
        this.updateGridLinesVisibility();
      }
      catch
      {
      }
    }

    /// <summary>
    /// Once disposed, _chart has been nulled, so the early return avoids dereferencing it.
    /// </summary>
    private void ApplyLegendItemStyles()
    {
      if (this.disposed)
        return;
      IEnumerator<object> enumerator = this._chart.LegendItems.GetEnumerator();
      try
      {
        // The style resource is looked up again for each item. Every item is cast to LegendItem
        // before the style is set.
        while (enumerator.MoveNext())
          ((System.Windows.FrameworkElement) (LegendItem) enumerator.Current).Style = (Style) Application.Current.FindResource((object) "LegendItemStyle");
      }
      finally
      {
        // The enumerator is released even if a lookup or cast throws.
        if (enumerator != null)
          enumerator.Dispose();
      }
    }
  }
}
