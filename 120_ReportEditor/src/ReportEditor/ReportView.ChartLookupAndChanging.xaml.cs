/*
 * Finds chart controls in the report's rich text document by element name, removes a chart from
 * both the document flow and the report's chart list, and handles property-changing events. Those
 * handlers save an undo memento and mark the report dirty before each change takes effect.
 * FindChartContainer scans only top-level paragraphs, while FindChartInBlocks also descends into
 * figures.
 */
namespace ReportEditor
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Controls.DataVisualization.Charting;
	using System.Windows.Documents;
	using System.Windows.Input;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Controls;
	using System.Windows.Markup;
	using Microsoft.Win32;
	using System.Drawing;
	using System.ComponentModel.Design;
	using System.Windows.Shapes;
	using Editors;
	using Kernel;
	using ReportEditor.Objects;
	using Editors.PropertyObjects;
	using Graphics;
	using WPFHelpers;
	using Application = System.Windows.Application;
	using Clipboard = System.Windows.Clipboard;
	using Color = System.Windows.Media.Color;
	using Cursors = System.Windows.Input.Cursors;
	using Image = System.Windows.Controls.Image;
	using ListBox = System.Windows.Controls.ListBox;
	using MessageBox = System.Windows.MessageBox;
	using Point = System.Windows.Point;
	using Rectangle = System.Windows.Shapes.Rectangle;

	#region Class ReportView

	public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
	{
		/// <summary>
		/// Matches an inline chart host by its element name, or searches a figure's tables cell by
		/// cell. It calls itself on each paragraph inline, so charts inside nested figures are
		/// found too; blocks in a figure other than tables are ignored.
		/// </summary>
		private MyChart FindChartInBlocks(Inline ip, string s)
		{
			if (ip is InlineUIContainer inline && inline.Child is MyChart)
			{
				if (((FrameworkElement)inline.Child).Name.Equals(s))
					return inline.Child as MyChart;
			}
			else if (ip is Figure)
			{
				foreach (Block block in (ip as Figure).Blocks)
				{
					if (block is Table)
					{
						foreach (TableRowGroup trg in ((Table)block).RowGroups)
						{
							foreach (TableRow trow in trg.Rows)
							{
								foreach (TableCell tcell in trow.Cells)
								{
									foreach (Block tblock in tcell.Blocks)
									{
										if (tblock is Paragraph)
										{
											foreach (Inline chartCont in ((Paragraph)tblock).Inlines)
											{
												MyChart chart = FindChartInBlocks(chartCont, s);
												if (chart != null)
													return chart;
											}
										}
									}
								}
							}
						}
					}
				}
				return null;
			}
			return null;
		}
		/// <summary>
		/// Walks top-level paragraphs with FirstBlock/NextBlock and FirstInline/NextInline and
		/// returns the first host whose chart Name equals s exactly. Charts inside figures or
		/// tables are not reached here.
		/// </summary>
		private InlineUIContainer FindChartContainer(string s)
		{
			Block b = rtbReport.Document.Blocks.FirstBlock;
			while (b != null)
			{
				if (b is Paragraph)
				{
					Inline c = (b as Paragraph).Inlines.FirstInline;
					while (c != null)
					{
						if (c is InlineUIContainer && (c as InlineUIContainer).Child is MyChart)
						{
							if (((FrameworkElement)(c as InlineUIContainer).Child).Name.Equals(s))
								return c as InlineUIContainer;
						}
						c = c.NextInline;
					}
				}
				b = b.NextBlock;
			}
			return null;
		}

		public void UpdateChart(RChart rChart)
		{
		}



		public TextPointer RemoveChart(RChart rChart)
		{
			TextPointer retTP = null;
			if (rChart is null)
				return retTP;
			UnsubscribeEvents(rChart);
			try
			{
				foreach(Block block in rtbReport.Document.Blocks)
				{
					if(block is Paragraph)
					{
						Paragraph paragraph = block as Paragraph;
						// The container is removed only from the paragraph that directly holds it,
						// and the loop stops after the first removal.
						InlineUIContainer container = FindChartContainer(rChart.Name);
						if (container != null && paragraph.Inlines.Contains(container))
						{
							((MyChart)container.Child).Series.Clear();
							paragraph.Inlines.Remove(container);
							break;
						}
					}

				}
				// The chart leaves the report's list even when no host was found in the document.
				reportDocument.Charts.Remove(rChart);

				_selectedChart = null;
				firstKeyDown = true;
				if (chartClickHandler2 != null)
				{
					// The listener receives the document's property object, since no chart is
					// selected anymore.
					chartClickHandler2(getPropertyForDoc(), null);
				}
				if (retTP != null)
					rtbReport.CaretPosition = retTP;
			}
			catch (Exception) { }
			return retTP;
		}

		private void OnDocumentChanging(object sender, PropertyChangingEventArgs e)
		{
			// The memento is pushed in the changing event, before the new value applies, so undo
			// restores the prior state.
			PushReportMemento(null);
			reportDocument.IsDirty = true;
		}
		private void OnIntPropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			PushReportMemento(null);
			// Captures the value from before the change.
			highlightStart = (sender as Editors.PropertyObjects.PropEditInt).Value;
			reportDocument.IsDirty = true;
		}

	}

	#endregion
}
