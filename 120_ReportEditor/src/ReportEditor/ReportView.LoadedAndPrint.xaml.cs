using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;

using Editors;
using ReportEditor.Objects;
using System.Windows.Controls.DataVisualization.Charting;
using System.Collections.Specialized;
using WPFHelpers;

namespace ReportEditor
{
	public partial class ReportView : ScrollViewer, System.ComponentModel.INotifyPropertyChanged, IView, ISelectable, IDisposable
	{
		private void OnAutoCompletePopulating(object sender, PopulatingEventArgs e)
		{
			isPopulating = true;
			
			if(autoCompleteBox != null)
			{
				autoCompleteBox.ItemsSource = objectItems;
				autoCompleteBox.PopulateComplete(true);
				isPopulating = false;
				
				if(objectItems.Count == 0)
					_kill();
			}
		}
		
		/// <summary>
		/// Clear selected control from previous selections.
		/// </summary>
		private void ReportView_MouseDown(object sender, RoutedEventArgs e)
		{
			// A mouse down anywhere on the view drops the previous picture and chart selections
			// along with their adorners.
			ClearResizingAdorners();
			
			// Clear the selected image.
			activeImage = null;
			_selectedImage = null;
			
			// Clear the selected chart.
			activeChart = null;
			_selectedChart = null;
		}
		public void ReportView_Loaded(object sender, EventArgs e)
		{
			// A4 portrait is the default. Outputs other than Printer and File keep this default.
			eReportPageSize pageSize = eReportPageSize.A4;
			eReportOrientation orientation = eReportOrientation.Portrait;

			if(reportDocument.Output == eReportOutput.Printer)
			{
				// DMPAPER_LETTER
				if(reportDocument.RPrinterSettings.devMode.dmPaperSize == 1)
					pageSize = eReportPageSize.Letter;
				
				// DMORIENT_LANDSCAPE
				if(reportDocument.RPrinterSettings.devMode.dmOrientation == 2)
					orientation = eReportOrientation.Landscape;
			}
			else if(reportDocument.Output == eReportOutput.File)
			{
				if(reportDocument.PageSize == eReportPageSize.Letter)
					pageSize = eReportPageSize.Letter;
				
				if(reportDocument.Orientation == eReportOrientation.Landscape)
					orientation = eReportOrientation.Landscape;
			}
			
			SetPageWidth(orientation, pageSize);
		}
		private int ScaleToDpi(int width, PrinterSettings settings, IntPtr hdc)
		{
			int cxTarget, cxInch;
			
			cxTarget = 1440;
			// LOGPIXELSX
			cxInch = WPFHelpers.Utils.ReportHelper.GetDeviceCaps(hdc, 88);

			// Width is taken in twips, 1440 per inch, and converted to device pixels. For example,
			// 2880 twips at 96 pixels per inch gives 2880 * 96 / 1440 = 192. Multiplying before
			// dividing keeps the integer result from truncating to zero for widths under one inch.
			return width * cxInch/cxTarget;
		}
		/// <summary>
		/// Sets the width of the page.  This is the view area for
		/// the page on the screen.
		/// </summary>
		public void SetPageWidth(eReportOrientation orientation, eReportPageSize pageSize)
		{
			// Size and orientation pairs that are not matched below leave the page width
			// unchanged.
			if(pageSize == eReportPageSize.Letter)
			{
				if (orientation == eReportOrientation.Portrait)
				{
					rtbReport.Document.PageWidth = 753;
	                return;
				}
				else if (orientation == eReportOrientation.Landscape)
				{
					rtbReport.Document.PageWidth = 1002;
					return;
				}
			}
			
			if(pageSize == eReportPageSize.A4)
			{
				if (orientation == eReportOrientation.Portrait)
				{
					rtbReport.Document.PageWidth = 737;
	                return;
				}
				else if (orientation == eReportOrientation.Landscape)
				{
					rtbReport.Document.PageWidth = 1065;
					return;
				}
			}
		}
		
		/// <summary>
		/// Launches the default printer dialog and sets the printer settings.
		/// </summary>
        private void OnPrintClicked(object sender, RoutedEventArgs e)
        {
			PrinterSettings printerSettings = new PrinterSettings();
			
			// Get the current printer settings from the document.
			reportDocument.RPrinterSettings.GetPrinterSettings(ref printerSettings);
			
			// PrintDlg structure
			WPFHelpers.Utils.ReportHelper.PRINTDLG m_PD;
		 
			// Set up PRINTDLG structure
			m_PD = new WPFHelpers.Utils.ReportHelper.PRINTDLG();
			
			m_PD.lStructSize = System.Runtime.InteropServices.Marshal.SizeOf(m_PD);
			
			// Get the printer settings for the dialog.
			m_PD.hDevMode = printerSettings.GetHdevmode();
			
			// Get the printer handle
			m_PD.hDevNames = printerSettings.GetHdevnames();
			
			// Set flags
			m_PD.Flags = 0x0040 | 0x40000 | 0x100000;
			
			m_PD.nCopies = 1;
			m_PD.nFromPage = 0xFFFF;
			m_PD.nToPage = 0xFFFF;
			
			m_PD.nMinPage = 1;
			m_PD.nMaxPage = 0xFFFF;
			
			DEVMODE_TYPE DevMode;
			DevMode = new DEVMODE_TYPE();
			System.Runtime.InteropServices.Marshal.PtrToStructure(WPFHelpers.Utils.ReportHelper.GlobalLock(m_PD.hDevMode), DevMode);
			
			System.Windows.Forms.PrintDialog p = new System.Windows.Forms.PrintDialog();
			p.PrinterSettings = printerSettings;
			p.UseEXDialog = true;
			p.AllowPrintToFile = false;
			
			// Settings are stored and the document is marked dirty only on OK. Cancelling leaves
			// the stored settings as they were.
			if (p.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				PrinterSettings s = p.PrinterSettings;
				reportDocument.RPrinterSettings.SetPrinterSettings(s);
				reportDocument.IsDirty = true;
			}
        }
		
		/// <summary>
		/// Determines if the selection contains a Chart or a child object.
		/// </summary>
		private bool FindMatchingChart()
		{
			// When several keys match, the last non-null key decides the result. If there are no
			// keys, hoverChart keeps its earlier value.
			foreach(var key in reportDocument.GetChart(rtbReport.Selection).Keys.ToList())
			{
				if(key != null)
					hoverChart = reportDocument.Charts.FirstOrDefault(x => x.Name == key.Name);
			}
			
			return hoverChart != null;
		}
		
		/// <summary>
		/// Refreshes the current chart when one is added, and takes its container
		/// out of the document when charts are removed or cleared.
		/// </summary>	
		private void OnChartsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Skip all work while the document is clearing its parallel lists, so this handler
			// does not act on a half-cleared chart list.
			if(reportDocument.isCleaningParallelLists)
				return;
			
			if(e.Action == NotifyCollectionChangedAction.Add)
			{
				if(hoverChart != null)
					UpdateChart2(hoverChart, false);
				else if(_selectedChart != null)
					UpdateChart2(_selectedChart, false);
				
				return;
			}
			
			// Only Remove and Reset take the chart's container out of the document. Move and
			// Replace are ignored, and Add has already returned above.
			if(e.Action != NotifyCollectionChangedAction.Remove && e.Action != NotifyCollectionChangedAction.Reset)
				return;
			
			foreach(Block block in rtbReport.Document.Blocks)
			{
				var paragraph = block as Paragraph;
				if(paragraph == null)
					continue;
				
				// The container lookup does not depend on the paragraph. The hover chart wins over
				// the selected chart, and the loop stops after the first paragraph that holds the
				// container.
				InlineUIContainer container = null;
				if(hoverChart != null)
					container = FindChartContainer(hoverChart.Name);
				else if(_selectedChart != null)
					container = FindChartContainer(_selectedChart.Name);
				
				if(container == null)
				{
					continue;
				}
				
				if(paragraph.Inlines.Contains(container))
				{
					// remove from document
					((Chart)container.Child).Series.Clear();
					paragraph.Inlines.Remove(container);
					break;
				}
			}
		}
	}
}
