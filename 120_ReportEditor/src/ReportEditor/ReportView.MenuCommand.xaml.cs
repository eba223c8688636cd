/*
 * Routes toolbar and menu command strings to the report editor's actions: the first character
 * selects a group, then the full string picks the action, and unknown strings do nothing. Most
 * editing actions push a report memento before changing the rich text box so that Undo can restore
 * the earlier state. They then set reportDocument.IsDirty and give focus back to rtbReport. Undo
 * and Redo both call ReSelectAfterMementoAction afterwards, and saving clears the undo history.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using WPFHelpers;
using WPFHelpers.Controls.ColorPicker;
using Editors;
using Memento;
using ReportEditor.Objects;

namespace ReportEditor
{
  public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable, IComponentConnector
  {
    public void MenuCommand(string cmd)
    {
      // CheckDropContainer runs for every call, even when cmd is null or empty.
      CheckDropContainer();
      if (string.IsNullOrEmpty(cmd))
        return;
      switch (cmd[0])
      {
        case 'R':
          switch (cmd)
          {
            case "RemoveChart":
              // The parameterless RemoveChart runs first. The loop below then handles chartList,
              // which is refilled from the charts in the current selection when it is empty.
              RemoveChart();
              if (chartList.Count == 0)
                chartList = reportDocument.GetChart(rtbReport.Selection).Keys.ToList<MyChart>();
              if (chartList.Count == 0)
                return;
              // Wrapping the loop in a compound operation lets a single Undo restore every chart
              // removed here.
              undoManager.BeginCompoundDo();
              foreach (MyChart chart in chartList)
              {
                ChartLookup lookup = new ChartLookup();
                lookup.chart = chart;
                // Picks the first RChart for which the lookup's MatchesChartName returns true, or
                // null if there is none. That chart is passed through hoverChart, which is cleared
                // after the loop.
                hoverChart = Enumerable.FirstOrDefault<ReportEditor.Objects.RChart>(reportDocument.Charts, new Func<ReportEditor.Objects.RChart, bool>(lookup.MatchesChartName));
                RemoveChart(hoverChart);
              }
              undoManager.EndCompoundDo();
              hoverChart = null;
              reportDocument.IsDirty = true;
              return;
            case "RemoveTable":
              // With no table selected the command does nothing and the document is not marked
              // dirty. RemoveDataGrid below follows the same rule.
              if (_selectedTable == null)
                return;
              RemoveTable();
              reportDocument.IsDirty = true;
              return;
            case "RemoveReportImage":
              RemoveImage();
              return;
            case "RemoveDataGrid":
              if (_selectedDataGrid == null)
                return;
              RemoveDataGrid();
              reportDocument.IsDirty = true;
              return;
            case "Redo":
              Redo();
              ReSelectAfterMementoAction();
              return;
            default:
              return;
          }
        case 'S':
          if (cmd == "Save")
          {
            // The undo history is kept when SaveCancel is set. isInitialized becomes true either
            // way, and SaveAll below follows the same steps.
            if (!((ReportDocument) Document).SaveCancel)
              undoManager.Clear();
            this.isInitialized = true;
            return;
          }
          if (cmd == "SetBullets")
          {
            PushReportMemento();
            reportDocument.IsDirty = true;
            // hasFailed is false only while ApplyListStyle runs and is left true afterwards.
            // SetNumbering below does the same with decimal markers.
            hasFailed = false;
            ApplyListStyle(TextMarkerStyle.Disc);
            hasFailed = true;
            return;
          }
          if (cmd == "SaveAll")
          {
            if (!((ReportDocument) Document).SaveCancel)
              undoManager.Clear();
            this.isInitialized = true;
            return;
          }
          if (cmd == "SetNumbering")
          {
            PushReportMemento();
            reportDocument.IsDirty = true;
            hasFailed = false;
            ApplyListStyle(TextMarkerStyle.Decimal);
            hasFailed = true;
            return;
          }
          if (cmd == "SetItalic")
          {
            // An undo snapshot is taken and the document marked dirty only when text is selected.
            // With an empty selection the toggle still runs, but neither happens. Bold and
            // underline follow the same rule.
            if (!string.IsNullOrEmpty(rtbReport.Selection.Text))
            {
              this.PushReportMemento();
              reportDocument.IsDirty = true;
            }
            rtbReport.Focus();
            EditingCommands.ToggleItalic.Execute(null, rtbReport);
            rtbReport.Focus();
            return;
          }
          if (cmd == "SetColor")
          {
            // The memento is pushed before the dialog opens, so a snapshot exists even when the
            // user cancels.
            this.PushReportMemento();
            CustomColorDialog colorDialog = new CustomColorDialog();
            colorDialog.CustomColors = ProjectSettingsHandler.IntRGBList.ToArray();
            // The UI culture is set on the current thread before the dialog is shown through the
            // mock notification helper.
            Thread.CurrentThread.CurrentUICulture = InternationalizationHelper.GetCulture();
            WPFHelpers.MockHelper.Mock.notification.colorDlgWF = colorDialog;
            if (WPFHelpers.MockHelper.Mock.notification.ColorWFShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
              // On cancel the document is still marked dirty, but no color is applied and the
              // stored custom colors are left unchanged.
              reportDocument.IsDirty = true;
              rtbReport.Focus();
              return;
            }
            // Custom colors are read from the project settings and written back to them only after
            // the dialog is confirmed.
            ProjectSettingsHandler.IntRGBList = colorDialog.CustomColors.ToList<int>();
            rtbReport.Focus();
            System.Drawing.Color color = colorDialog.Color;
            // The four channels are copied one by one into a WPF color. For example, A=255, R=200,
            // G=0, B=0 gives an opaque red brush, which is stored as the document's FontColor and
            // applied to the selection's foreground.
            int a = color.A;
            color = colorDialog.Color;
            int r = color.R;
            color = colorDialog.Color;
            int g = color.G;
            color = colorDialog.Color;
            int b = color.B;
            ((ReportDocument) Document).FontColor = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte) a, (byte) r, (byte) g, (byte) b));
            this.rtbReport.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, ((ReportDocument) Document).FontColor);
            reportDocument.IsDirty = true;
            this.rtbReport.Focus();
            return;
          }
          if (cmd == "SetBold")
          {
            if (!string.IsNullOrEmpty(rtbReport.Selection.Text))
            {
              this.PushReportMemento();
              reportDocument.IsDirty = true;
            }
            this.rtbReport.Focus();
            EditingCommands.ToggleBold.Execute(null, rtbReport);
            this.rtbReport.Focus();
            return;
          }
          if (!(cmd == "SetUnderline"))
            return;
          if (!string.IsNullOrEmpty(rtbReport.Selection.Text))
          {
            this.PushReportMemento();
            reportDocument.IsDirty = true;
          }
          this.rtbReport.Focus();
          EditingCommands.ToggleUnderline.Execute(null, rtbReport);
          this.rtbReport.Focus();
          return;
        case 'T':
          return;
        case 'U':
          if (!(cmd == "Undo"))
            return;
          // Any open auto-complete box is closed with _kill before undoing.
          if (this.autoCompleteBox != null)
            _kill();
          Undo();
          ReSelectAfterMementoAction();
          return;
        default:
          switch (cmd[0])
          {
            case 'A':
              if (cmd == "AlignCenter")
              {
                this.PushReportMemento();
                EditingCommands.AlignCenter.Execute(null, rtbReport);
                reportDocument.IsDirty = true;
                rtbReport.Focus();
                return;
              }
              if (cmd == "AlignLeft")
              {
                PushReportMemento();
                EditingCommands.AlignLeft.Execute(null, rtbReport);
                reportDocument.IsDirty = true;
                rtbReport.Focus();
                return;
              }
              if (!(cmd == "AlignRight"))
                return;
              this.PushReportMemento();
              EditingCommands.AlignRight.Execute(null, rtbReport);
              reportDocument.IsDirty = true;
              rtbReport.Focus();
              return;
            case 'C':
              // This command only records a memento and makes no further change.
              if (!(cmd == "ContinueRestartNumbering"))
                return;
              PushReportMemento();
              return;
            case 'I':
              if (cmd == "InsertTable")
              {
                // The ScheduleDirtyCheck handler is subscribed before the table is inserted at the
                // selection start.
                this.SubscribeDocProperties(new DocPropertiesArgs(this.ScheduleDirtyCheck));
                InsertTable(rtbReport.Selection.Start, null);
                reportDocument.IsDirty = true;
                return;
              }
              if (cmd == "InsertReportImage")
              {
                // Unlike the other insert commands, this branch does not set IsDirty here.
                InsertImage();
                return;
              }
              if (cmd == "InsertChart")
              {
                InsertChart(rtbReport.Selection.Start);
                reportDocument.IsDirty = true;
                return;
              }
              if (!(cmd == "InsertDataGrid"))
                return;
              InsertDataGrid(rtbReport.Selection.Start, null, true);
              reportDocument.IsDirty = true;
              return;
            default:
              return;
          }
      }
    }
  }
}
