/*
 * Inserts a UIElement, string or Inline into a WPF FlowDocument at a text pointer, wrapping the
 * first two in an InlineUIContainer or Run. InsertElement finds or creates the paragraph to hold
 * it, splitting the run the pointer falls inside, and can move a RichTextBox caret after the new
 * inline. The same partial class also wires its enable-logic expression to an engine and picks
 * unused chart names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Editors;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using ReportEditor.Objects;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace ReportEditor
{
	public partial class ReportDocument : AbstractDocument, IReferencedObject
	{
		#region Event Handlers
		public Inline InsertElement(object element, TextPointer pointer, FlowDocument fdocument, RichTextBox rtb = null, bool ignoreLists = false)
		{
			try
			{
				Inline newInline = null;

				// Other element types leave newInline null, and the method returns null.
				if (element is UIElement) newInline = new InlineUIContainer((UIElement) element);
				else if (element is string) newInline = new Run((string) element);
				else if (element is Inline) newInline = (Inline) element;

				if (newInline != null)
				{
					Paragraph paragraph = pointer.Paragraph;
					if (paragraph == null)
					{
						// With no paragraph at the pointer, the element just ahead of it decides
						// where the inline goes.
						DependencyObject dObj= pointer.GetAdjacentElement(LogicalDirection.Forward);
						if (dObj is Paragraph)
						{
							paragraph = dObj as Paragraph;
							paragraph.Inlines.Add(newInline);
						}
						else if (dObj is TableRow)
						{
							// FindParagraph only walks up through parents. If it finds no
							// Paragraph, a new one is placed at the start of the row's first cell.
							// With no cell to hold it, nothing is inserted and null is returned.
							paragraph = FindParagraph(dObj as TableRow);
							if (paragraph == null && ((TableRow) dObj).Cells.Count > 0)
							{
								TableCell cell = ((TableRow) dObj).Cells[0];
								paragraph = new Paragraph();
								if (cell.Blocks.FirstBlock != null) cell.Blocks.InsertBefore(cell.Blocks.FirstBlock, paragraph);
								else cell.Blocks.Add(paragraph);
							}
							if (paragraph != null) paragraph.Inlines.Add(newInline);
							else return null;
						}
						else
						{
							// Any other neighbour gets a new paragraph appended to the end of the
							// document.
							paragraph = new Paragraph();
							paragraph.Inlines.Add(newInline);
							fdocument.Blocks.Add(paragraph);
						}
					}
					else
					{
						InlineCollection col = paragraph.Inlines;
						Inline closeInline = null;
						if (col.FirstInline != null)
						{
							// Inlines are scanned in order. The first one starting at or after the
							// pointer takes the new inline before it, and an inline ending exactly
							// at the pointer takes it after. With ignoreLists set, the first
							// inline always takes it before, at the paragraph start.
							foreach (Inline item in col)
							{
								int startCompare = pointer.CompareTo(item.ContentStart);
								int endCompare = pointer.CompareTo(item.ContentEnd);
								if (ignoreLists || startCompare <= 0) col.InsertBefore(item, newInline);
								else if (endCompare == 0) col.InsertAfter(item, newInline);
								else
								{
									// The pointer lies past this inline, so the scan moves on;
									// otherwise it sits strictly inside, and that inline gets
									// split.
									if (endCompare >= 0) continue;
									closeInline = item;
									break;
								}
								if (rtb != null)
								{
									rtb.CaretPosition = newInline.ContentEnd;
									rtb.Focus();
								}
								// Returning here leaves the foreach before the modified collection
								// is enumerated again.
								return newInline;
							}

							Inline currentInline = closeInline;
							if (currentInline != null)
							{
								// This range runs from the pointer to the inline's end, so
								// startInline holds the text after the insertion point.
								TextRange startRange = new TextRange(pointer, currentInline.ContentEnd);
								Run startInline = new Run(startRange.Text);
								startInline.FontWeight = currentInline.FontWeight;
								startInline.FontStyle = currentInline.FontStyle;
								startInline.Foreground = currentInline.Foreground;
								startInline.FontFamily = currentInline.FontFamily;
								startInline.FontSize = currentInline.FontSize;
								startInline.SetValue(Inline.TextDecorationsProperty,currentInline.GetValue(Inline.TextDecorationsProperty));
								col.InsertAfter(currentInline, startInline);
								TextRange endRange = new TextRange(currentInline.ContentStart, pointer);
								Run endInline = new Run(endRange.Text);
								endInline.FontWeight = currentInline.FontWeight;
								endInline.FontStyle = currentInline.FontStyle;
								endInline.Foreground = currentInline.Foreground;
								endInline.FontFamily = currentInline.FontFamily;
								endInline.FontSize = currentInline.FontSize;
								endInline.SetValue(Inline.TextDecorationsProperty,currentInline.GetValue(Inline.TextDecorationsProperty));
								// Each InsertAfter goes right after currentInline, so endInline
								// lands before newInline. For "Hello" split after "He", the result
								// is "He", new inline, "llo", and then the original run is
								// removed.
								col.InsertAfter(currentInline, newInline);
								col.InsertAfter(currentInline, endInline);
								col.Remove(currentInline);
							}
							else col.Add(newInline);
						}
						else col.Add(newInline);
					}

					if (rtb != null)
					{
						rtb.CaretPosition = newInline.ContentEnd;
						rtb.Focus();
					}
					return newInline;
				}
			}
			catch(Exception ex)
			{
				// Any exception is logged at debug level, and the caller gets null.
				Logger.Log(MessageSeverity.Debug,ex);
			}
			return null;
		}

		private Paragraph FindParagraph(TextElement element)
		{
			Paragraph paragraph = null;
			if (element != null)
			{
				paragraph = element as Paragraph;
				// Walks up Parent links and stops with null once a parent is not a TextElement.
				if (paragraph == null) paragraph = FindParagraph(element.Parent as TextElement);
			}
			return paragraph;
		}

		public void EnableChanged()
		{
			// The boolean result is stored as its string form, "True" or "False".
			Enabled = enableLogicExpr.Execute<bool>(null).ToString();
		}
		#endregion Event Handlers

		#region Methods
		public override void Subscribe(IEngine eng, bool activate)
		{
			if (enableLogicExpr == null)
			{
				// The expression is built lazily. If it is still null, no subscription happens.
				UpdateEnableLogic();
			}
			if (enableLogicExpr != null)
			{
				enableLogicExpr.Subscribe(eng, new object[] {null, this}, 2, activate);
			}
		}

		public string GetNewChartName()
		{
			List<string> names;
			string name;
			int index = 0;
			// Every item in charts must be an RChart, or Cast throws.
			names = charts.Cast<RChart>().Select(xx => xx.Name).ToList();
			// Tries Chart0, Chart1 and so on, returning the first free one. With Chart0 and Chart2
			// taken, it returns Chart1.
			while(true)
			{
				name = string.Format("Chart{0}", index);
				index++;
				if (!names.Contains(name)) return name;
			}
		}
		#endregion Methods
	}
}
