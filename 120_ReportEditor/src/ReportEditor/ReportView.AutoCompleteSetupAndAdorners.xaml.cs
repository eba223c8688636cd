/*
 * Manages a temporary auto-complete box inside the rich text report, replays selection after a
 * memento action, rebinds data grids to current tables, attaches one resizing adorner to images,
 * and routes image and chart clicks to registered handlers. SetupAutoComplete and _kill share the
 * fields autoCompleteBox, currentInline and caretParagraph. The first inserts the box and records
 * the paragraph holding the caret; the second removes the inline from that paragraph and clears
 * all three. Click handling stores the selected image or chart in fields that
 * ReSelectAfterMementoAction later replays.
 */
namespace ReportEditor
{
  using System;
  using System.ComponentModel;
  using System.Linq;
  using System.Xml.Linq;

  using System.Printing;

  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Resources;
  using System.Windows.Documents;

  using System.Windows.Input;

  using ReportEditor.Objects;
  using RtfPipe;

  using Editors;
  using System.Collections.Generic;
  using System.ComponentModel.Design;
  using System.Windows.Xps.Packaging;
  using System.IO.Packaging;
  using Microsoft.Win32;
  using System.ComponentModel.Design.Serialization;
  using System.Xml.Serialization;


  public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
  {

    private void SetupAutoComplete(TextPointer tp)
    {
      // The flag is true only while the box is built and inserted and is reset at the end, so it
      // marks setup in progress rather than the box's existence.
      this.isAutoCompleteCreated = true;
      this.autoCompleteBox = new AutoCompleteBox();

      this.autoCompleteBox.ShouldHideTextBox = true;

      this.autoCompleteBox.IsTextCompletionEnabled = true;
      this.autoCompleteBox.ShowPopup = true;
      this.autoCompleteBox.FontSize = 16.2;

      this.currentInline = this.reportDocument.InsertElement(this.autoCompleteBox, tp, RTBReport.Document, RTBReport, true);

      // _kill removes currentInline from this paragraph's Inlines, so removal depends on this
      // being the paragraph that received the inline.
      this.caretParagraph = RTBReport.CaretPosition.Paragraph;

      this.autoCompleteBox.Populating += OnAutoCompletePopulating;
      this.autoCompleteBox.SelectionChanged += HandleSelectionChanged;

      this.autoCompleteBox.PreviewMouseDown += HandleMouseDown;
      this.autoCompleteBox.PreviewMouseUp += HandleSuggestionMouseDown;

      this.isAutoCompleteCreated = false;
    }

    /// <summary>
    /// Reselects the document-level property first, then each remembered chart, table, data grid
    /// and image in turn. Change notifications are re-subscribed for the chart, table and grid.
    /// </summary>
    public void ReSelectAfterMementoAction()
    {
      this.ClearResizingAdorners();

      this.chartClickHandler2(getPropertyForDoc(), null);

      if (this.chartClickHandler != null)
        if (this._selectedChart != null)
        {
          this.chartClickHandler(this._selectedChart, null);
          this.SubscribeEvents(this._selectedChart);
        }

      if (this.mouseClickHandler != null)
        if (this._selectedTable != null)
        {
          this.mouseClickHandler(this._selectedTable, null);
          this.SetNotificationChangesForTable(this._selectedTable);
        }

      if (this.mouseClickHandler != null)
        if (this._selectedDataGrid != null)
        {
          this.mouseClickHandler(this._selectedDataGrid, null);
          this.SetNotificationChangesForDataGrid(this._selectedDataGrid);
        }

      if (this.imageClickHandler != null)
        if (this._selectedImage != null)
          this.imageClickHandler(this._selectedImage, null);
    }

    public void SyncDatagrids()
    {
      foreach (RDataGrid dg in this.reportDocument.DataGrids)
      {
        // Each grid is rebound to the document table looked up by the name of the table it
        // currently holds.
        var table = this.reportDocument.GetTableByName(dg.Table.Name);
        dg.SetTable(table);
      }
    }

    private void _kill()
    {
      if (this.autoCompleteBox != null)
      {
        // Any exception here is swallowed, so the fields stay set if Remove throws before they are
        // cleared.
        try
        {
          if (this.caretParagraph != null)
          {
            if (this.caretParagraph.Inlines != null)
            {
              if (this.currentInline != null)
                this.caretParagraph.Inlines.Remove(this.currentInline);
            }
          }

          if (this.autoCompleteBox != null)
          {
            this.autoCompleteBox.Populating -= OnAutoCompletePopulating;
            this.autoCompleteBox.SelectionChanged -= HandleSelectionChanged;

            this.currentInline = null;
            this.caretParagraph = null;
            this.autoCompleteBox = null;
          }
        }
        catch (Exception) { }
      }
    }

    private void AttachAdorner(Image image)
    {
      try
      {
        if (image != null)
        {
          ResizingAdorner resize;
          RChart chart;
          Adorner[] adorners;
          Boolean add;

          // For chart images, the chart's stored size is copied from the image's rendered size
          // before the adorner is attached.
          if (image.Name != null && image.Name.StartsWith("Chart"))
          {
            chart = this.reportDocument.GetChartByName(image.Name);

            if (chart != null)
            {
              chart.Size._Width = image.ActualWidth;
              chart.Size._Height = image.ActualHeight;
            }
          }

          this.activeImage = image;

          resize = new ResizingAdorner(image);
          this.adornerLayer = AdornerLayer.GetAdornerLayer(image);

          if (this.adornerLayer != null)
          {
            adorners = this.adornerLayer.GetAdorners(image);
            add = true;

            // An adorner is added only when the layer holds no ResizingAdorner for this image, so
            // clicking the same image twice leaves one adorner. The one built above is then
            // discarded.
            if (adorners != null && adorners.Where(adorner => adorner is ResizingAdorner).Count() > 0)
              add = false;

            if (add)
              this.adornerLayer.Add(resize);
          }
        }
      }
      catch { }
    }

    public void DoMouseClick()
    {
      // 0x0004 is the Win32 left-button-up flag, so this simulates releasing the left button at
      // the current cursor position.
      const uint MOUSEEVENTF_LEFTUP = 0x0004;

      //Call the imported function with the cursor's current position
      uint X = (uint)System.Windows.Forms.Cursor.Position.X;
      uint Y = (uint)System.Windows.Forms.Cursor.Position.Y;
      mouse_event(MOUSEEVENTF_LEFTUP, X, Y, 0, 0);
    }

    private void rtbReport_PreviewImageMouseLeftButtonDown(Image image, MouseButtonEventArgs e)
    {
      try
      {
        if (image != null)
        {
          RImage img = null;
          RChart chart;

          if (image.Name != null)
          {
            // A new RImage wrapper is built on each click, while charts are looked up in the
            // document. Names with neither prefix are ignored.
            if (image.Name.StartsWith("Image"))
            {
              img = new RImage(image);
              if (img != null)
              {
                this.SubscribeEvents(img);
                _selectedImage = img;

                // Copying the handler to a local keeps it from changing between the null check and
                // the call.
                MouseButtonEventHandler imageHandler = this.imageClickHandler;
                if (imageHandler != null)
                  imageHandler(img, e);
              }
            }
            else if (image.Name.StartsWith("Chart") && this.reportDocument != null)
            {
              chart = this.reportDocument.GetChartByName(image.Name);

              if (chart != null)
              {
                _selectedChart = chart;

                MouseButtonEventHandler chartHandler = this.chartClickHandler;
                if (chartHandler != null)
                  chartHandler(_selectedChart, e);

                // The clicked chart also becomes the hover chart.
                this.hoverChart = _selectedChart;
                this.SubscribeEvents(chart);
              }
            }
          }
        }
      }
      catch { }
    }

  }
}
