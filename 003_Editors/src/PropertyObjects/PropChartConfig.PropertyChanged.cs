/*
 * Detaches and routes change notifications for a chart configuration's child properties.
 * UnsetNotificationChanges removes the changed and changing handlers from the series and
 * categories collections, from each item they hold, and from each setting property.
 * ProcessPropertyChanged is the shared changed handler for those settings: it finds which field
 * raised the event and passes the matching property name to SetChanged. A chart type change also
 * refreshes visibility state and clears the selected series before it is reported.
 */
using Kernel;
using Kernel.Helpers;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using WPFHelpers.Collections;

#nullable enable
namespace Editors.PropertyObjects
{
  public partial class PropChartConfig : AbstractPropertyContainer, IComparable, ICloneable, IDisposable, IDataErrorInfo, IScreenTagProperty
  {
    /// <summary>
    /// Detaches handlers at three levels: the collection objects, the items in them, and the
    /// individual setting properties. Items are visited only if they are in the collections when
    /// this runs.
    /// </summary>
    public virtual void UnsetNotificationChanges() {
      this._series.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(this.SeriesCollectionChanged));
      this._series.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.SeriesCollectionChanging));
      // Each series item had two handlers on it, SerieChanged and SerieChanging, and both are
      // removed here.
      foreach(Serie serie in this._series) {
        serie.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.SerieChanged));
        serie.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.SerieChanging));
      }
      this._categories.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(this.CategoriesCollectionChanged));
      this._categories.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.Categories_PropertyChanging));
      // Category items use Series_PropertyChanged as their changed handler. Their changing handler
      // is Categories_PropertyChanging, which is also the collection-level changing handler.
      foreach(ChartValue category in this._categories) {
        category.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.Series_PropertyChanged));
        category.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.Categories_PropertyChanging));
      }
      // The setting properties share ProcessPropertyChanged and ProcessPropertyChanging, so one
      // handler pair serves every setting and tells them apart by sender.
      this.m_bShowLine.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
      this.m_bShowLine.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
      this.m_bHistoricalData.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
      this.m_bHistoricalData.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
      this._chartType.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
      this._chartType.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
      this.m_iInitialPointsCount.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
      this.m_iInitialPointsCount.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
      this.m_bShowGridBorder.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
      this.m_bShowVerticalLines.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
      this.m_bShowHorizontalLines.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
      this.m_BackgroundColor.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
      this.m_DataColor.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
      this.m_AxisColor.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
      this.m_TitleColor.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
      this.m_LegendColor.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
      // The changing handlers of the grid and color settings come off in this second run, after
      // their changed handlers were removed above.
      this.m_bShowGridBorder.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
      this.m_bShowVerticalLines.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
      this.m_bShowHorizontalLines.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
      this.m_BackgroundColor.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
      this.m_DataColor.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
      this.m_AxisColor.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
      this.m_TitleColor.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
      this.m_LegendColor.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
      this.m_bShowMarkers.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
      this.m_bShowMarkers.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
      this.m_dHistoricalDataDates.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
      this.m_dHistoricalDataDates.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
    }

    /// <summary>
    /// Compares the sender against each setting field in turn, and the first match picks the name.
    /// The name can differ from the field: a change raised by m_DataColor is reported as
    /// "PlotAreaColor".
    /// </summary>
    public virtual void ProcessPropertyChanged(object sender, PropertyChangedEventArgs e) {
      // The == operator on object operands compares references, so only the exact field instance
      // matches, not an equal value.
      if(sender == this.m_bShowLine)
        this.SetChanged("ShowLine");
      else if(sender == this.m_bHistoricalData)
        this.SetChanged("HistoricalData");
      else if(sender == this.m_bShowGridBorder)
        this.SetChanged("ShowGridBorder");
      else if(sender == this.m_bShowVerticalLines)
        this.SetChanged("ShowVerticalLines");
      else if(sender == this.m_bShowHorizontalLines)
        this.SetChanged("ShowHorizontalLines");
      else if(sender == this.m_bShowMarkers)
        this.SetChanged("ShowMarkers");
      else if(sender == this.m_AxisColor)
        this.SetChanged("AxisColor");
      else if(sender == this.m_BackgroundColor)
        this.SetChanged("BackgroundColor");
      else if(sender == this.m_DataColor)
        this.SetChanged("PlotAreaColor");
      else if(sender == this.m_TitleColor)
        this.SetChanged("TitleColor");
      else if(sender == this.m_LegendColor)
        this.SetChanged("LegendColor");
      else if(sender == this.m_dHistoricalDataDates)
        this.SetChanged("HistoricalDataDates");
      else if(sender == this.ChartType) {
        // The visibility updates run before the changes are reported, so they have run by the time
        // the ChartType change goes out.
        this.UpdateColorVisibility();
        this.UpdateShowLineVisibility();
        // m_bCanChanging is false only for the SelectedSerie assignment and is set back to true at
        // once, so the clear happens while the flag is off.
        this.m_bCanChanging = false;
        this.SelectedSerie = null;
        this.m_bCanChanging = true;
        // A chart type change raises two names, ChartType and then AxisName.
        this.SetChanged("ChartType");
        this.SetChanged("AxisName");
      } else {
        // A sender that matches no field falls through to here. Its property name is forwarded as
        // is, unless it is one of these five names, which are dropped. For example,
        // "SelectedIndex" is ignored, while "Title" would call SetChanged("Title").
        if(e.PropertyName == "SelectedSerie" || e.PropertyName == "PieVisibility" || e.PropertyName == "SeriesIndex" || e.PropertyName == "SelectedIndex" || e.PropertyName == "ShowLineVisibility")
          return;
        this.SetChanged(e.PropertyName);
      }
    }
  }
}
#nullable restore
