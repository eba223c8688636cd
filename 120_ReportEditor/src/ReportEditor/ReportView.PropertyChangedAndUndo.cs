/*
 * Keeps the report view in step with its document when report items change, and drives undo. A
 * property change on an item may reapply the page layout, swap a chart's placeholder image by
 * chart type, or mark the document dirty. Before an item changes, a memento is pushed unless the
 * change comes from undo or redo, list cleanup or a restore. Undo sets isRestoring around the
 * restore so those pushes are suppressed, then resyncs the charts through RefreshCharts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Editors;
using ReportEditor.Objects;
using WPFHelpers;
#nullable disable
namespace ReportEditor
{
  public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable, IComponentConnector
  {
    /// <summary>
    /// Copies each chart's displayed image size into its model and resubscribes events for charts
    /// that FindChart locates. Null entries are skipped.
    /// </summary>
    public void RefreshCharts()
    {
      for(int a=0;a<reportDocument.Charts.Count;a++)
      {
                ReportEditor.Objects.RChart b = reportDocument.Charts[a];
                if (b == null)
                    continue;
                reportDocument.GetRImageByName(b.Name);
                System.Windows.Controls.Image d = reportDocument.GetImageByName(b.Name);
                if (d != null)
                {
                    // The model follows the rendered control, so an image 200 wide and 150 high
                    // sets Width 200 and Height 150.
                    b.Size.Height.Value = new double?(d.Height);
                    b.Size.Width.Value = new double?(d.Width);
                }

                if(reportDocument.Charts[a] != null)
                {
                    if (FindChart(reportDocument.Charts[a].Name) != null)
                    {
                        SubscribeEvents(reportDocument.Charts[a]);
                    }
                }

            }
        }

    public void ProcessPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // These properties change page geometry. Handling continues afterwards, so they also mark
      // the document dirty.
      if (e.PropertyName == "Output" || e.PropertyName == "Orientation" || e.PropertyName == "PageSize")
        ApplyPageLayout();
      RChart d = sender as RChart;
      if (d != null)
      {
        Image b = reportDocument.GetImageByName(d.Name);
        if (b != null && d.Config.ChartType != null)
        {
          // Indexes 0 to 5 pick a preview image. Any other index leaves Source unchanged, but
          // stretch and size are still applied.
          switch (d.Config.ChartType.SelectedIndex)
          {
            case 0:
              b.Source = new BitmapImage(new Uri("pack://application:,,,/ReportEditor;component/images/columnchartimage.png", UriKind.Absolute));
              break;
            case 1:
              b.Source = new BitmapImage(new Uri("pack://application:,,,/ReportEditor;component/images/piechartimage.png", UriKind.Absolute));
              break;
            case 2:
              b.Source = new BitmapImage(new Uri("pack://application:,,,/ReportEditor;component/images/areachartimage.png", UriKind.Absolute));
              break;
            case 3:
              b.Source = new BitmapImage(new Uri("pack://application:,,,/ReportEditor;component/images/barchartimage.png", UriKind.Absolute));
              break;
            case 4:
              b.Source = new BitmapImage(new Uri("pack://application:,,,/ReportEditor;component/images/scatterchartimage.png", UriKind.Absolute));
              break;
            case 5:
              b.Source = new BitmapImage(new Uri("pack://application:,,,/ReportEditor;component/images/linechartimage.png", UriKind.Absolute));
              break;
          }
          b.Stretch = Stretch.Fill;
          // Here the size flows from the model to the image, the opposite direction from
          // RefreshCharts.
          if (b.Width != d.Size._Width)
            b.Width = d.Size._Width;
          if (b.Height != d.Size._Height)
            b.Height = d.Size._Height;
        }
      }
      // Selection, visibility, naming and location changes do not count as edits. "IsDirty" is
      // listed so the flag's own notification is not treated as a change.
      if (e.PropertyName == "SelectedSerie"
          || e.PropertyName == "SerieVisibility"
          || e.PropertyName == "PieVisibility"
          || e.PropertyName == "ColorVisibility"
          || e.PropertyName == "IsDirty"
          || e.PropertyName == "Name"
          || e.PropertyName == "Path"
          || e.PropertyName == "FullName"
          || e.PropertyName == "RelativeFolder"
          || e.PropertyName == "Folder")
        return;
      reportDocument.IsDirty = true;
    }

    /// <summary>
    /// Begin and End bracket several changes into one undo step and are meant to be called in
    /// pairs.
    /// </summary>
    public void ReportView_BeginCompoundDo()
    {
      this.undoManager.BeginCompoundDo();
    }

    public void ReportView_EndCompoundDo()
    {
      this.undoManager.EndCompoundDo();
    }
    /// <summary>
    /// Runs before the change, so the pushed memento holds the state before the edit.
    /// </summary>
    private void ReportItem_PropertyChanging(object a, PropertyChangingEventArgs b)
    {
      if (a is RChart && ((RChart) a).InUndoRedo)
        return;
      if (a is RImage && ((RImage) a).InUndoRedo)
        return;
      if (this.reportDocument.isCleaningParallelLists || this.isRestoring)
        return;
      this.PushReportMemento(null);
    }

    public void Undo()
    {
      // Cleanup runs before and after the restore. During cleanup isCleaningParallelLists makes
      // ReportItem_PropertyChanging skip pushes.
      this.reportDocument.CleanupParallelDataLists();
      this.isRestoring = true;
      if (this.undoManager.CanUndo)
      {
        this.undoManager.Undo();
        this.undoManager.ClearIsDirty(this.reportDocument);
        // Once the history is empty, firstKeyDown is reset.
        if (!this.undoManager.CanUndo)
          this.firstKeyDown = true;
        // The Tag maps runs to character offsets. For offset 10, the one character between offsets
        // 10 and 11 is cleared, and the run is inserted at 10.
        if (this.reportDocument.Editor.Document.Tag is Dictionary<Run, int> dictionary)
        {
          foreach (KeyValuePair<Run, int> keyValuePair in dictionary)
          {
            TextPointer position = new TextRange(this.reportDocument.Editor.Document.ContentStart, this.reportDocument.Editor.Document.ContentEnd).Start.GetPositionAtOffset(keyValuePair.Value, LogicalDirection.Forward);
            new TextRange(position, new TextRange(this.reportDocument.Editor.Document.ContentStart, this.reportDocument.Editor.Document.ContentEnd).Start.GetPositionAtOffset(keyValuePair.Value + 1, LogicalDirection.Forward)).Text = "";
            this.reportDocument.InsertElement(keyValuePair.Key, position, this.reportDocument.Editor.Document, null, false);
          }
        }
        this.reportDocument.Editor.UpdateLayout();
      }
      else
        this.reportDocument.IsDirty = false;
      this.RefreshCharts();
      this.isRestoring = false;
      this.reportDocument.CleanupParallelDataLists();
    }
  }
}
