/*
 * A WPF scrolling view that hosts a rich-text report editor tied to a ReportDocument. The
 * constructor hooks document callbacks and editor events, loads the content, and sizes the editor
 * to the page. It then hands the document's collections and option controls to an undo history.
 * BeginUndoGroup and FinishEditing open and close one compound undo step, and clicks on the view
 * activate the hosting dock. Helpers renumber runs of decimal lists and step text pointers by
 * insertion positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;
using AvalonDock;
using Editors;
using Editors.Controls;
using Kernel;
using WPFHelpers;
using System.Linq;
using ReportEditor.DockableWindows;
using System.Windows.Controls.DataVisualization.Charting;
using EditHistory;

namespace ReportEditor;

public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable, IComponentConnector
{
	public ReportView(ReportDocument document)
	{
		// InitializeComponent must run first so that rtbReport, BControl and the option controls
		// exist before events are attached to them.
		InitializeComponent();
		// Tags are typed as "@Name.Member[index]"; a tag starts after one of these delimiters.
		originalPath = "@";
		TagPattern = "@";
		memberSeparator = ".";
		DelimiterChars = new[] { ' ', '+', '-', '*', '/', '(', ')', ';', '\r', '\n', '\t', '!' };
		// The undo steps reach the view through their control's DataContext.
		DataContext = this;
		chartList = new List<MyChart>();
		reportDocument = document;
		reportDocument.RegisterSaved(FocusReportEditor);
		reportDocument.RegisterOnPropertyChanged(ProcessPropertyChanged);
		reportDocument.RegisterOnPropertyChanging(OnDocumentPropertyChanging);
		reportDocument.Editor = rtbReport;
		Loaded += ReportView_Loaded;
		rtbReport.TextChanged += OnReportTextChanged;
		BControl.Name = EnableControlName;
		rtbReport.UpdateLayout();
		rtbReport.CaretPosition = rtbReport.Document.ContentEnd;

		LoadObjects(false);
		rtbReport.Document.FontFamily = new FontFamily("Segoe UI");
		rtbReport.Document.FontSize = 16.200000000000003;
		reportDocument.LoadFlowDocumentContent();
		rtbReport.PreviewTextInput += HandleTextInput;
		rtbReport.AllowDrop = false;
		RTBReport.LostKeyboardFocus += OnReportLostKeyboardFocus;
		// This runs after the content is loaded, so the page and editor sizes follow the
		// document's current output, page size and orientation.
		ApplyPageLayout();
		ResetState();
		Keyboard.ClearFocus();
		firstKeyDown = true;
		UpdateTableDictionary();
		// The undo history is built last, after every tracked collection and control exists, and
		// it receives them as one list.
		historyItems = new ArrayList();
		historyItems.Add(reportDocument.TableDictionary);
		historyItems.Add(reportDocument.DataGrids);
		historyItems.Add(reportDocument.Charts);
		historyItems.Add(BControl);
		historyItems.Add(rtbReport);
		historyItems.Add(m_oRelative);
		historyItems.Add(m_oComboBoxPageSize);
		historyItems.Add(m_oComboBoxOrientation);
		historyItems.Add(m_oComboBoxOutput);
		historyItems.Add(m_oPhiTextBoxFilePath);
		historyItems.Add(m_oTagPickerTrigger);

		undoManager = new ReportUndoHistory<ArrayList>(historyItems);
		PreviewMouseDown += OnDocumentMouseDown;
	}

	private void HandleCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		if (reportDocument.isCleaningParallelLists)
		{
			return;
		}
	}

	private void OnReportLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
	{
		if (!isAutoCompleteCreated)
		{
			HandleFocusLost();
		}
	}

	/// <summary>
	/// Page size in inches: Printer always uses 8.27 x 11.69; File uses that only for A4 and 8.5 x
	/// 11.0 otherwise; any other output uses 8.5 x 11.0.
	/// </summary>
	private void ApplyPageLayout()
	{
		Size pageSize;
		if (((ReportDocument)Document).Output == eReportOutput.Printer)
		{
			pageSize = new Size(8.27, 11.69);
		}
		else if (((ReportDocument)Document).Output == eReportOutput.File)
		{
			if (((ReportDocument)Document).PageSize == eReportPageSize.A4)
			{
				pageSize = new Size(8.27, 11.69);
			}
			else
			{
				pageSize = new Size(8.5, 11.0);
			}
		}
		else
		{
			pageSize = new Size(8.5, 11.0);
		}

		// Inches become layout units at 110 per inch. For example, A4 portrait at 8.27 x 11.69
		// becomes about 909.7 x 1285.9.
		pageSize = ScaleSize(pageSize);
		// Landscape swaps the scaled sides, so A4 landscape gets a PageWidth of about 1285.9 and a
		// PageHeight of about 909.7.
		rtbReport.Document.PageWidth = ((((ReportDocument)Document).Orientation == eReportOrientation.Portrait) ? pageSize.Width : pageSize.Height);
		FlowDocument flowDocument = rtbReport.Document;
		flowDocument.PageHeight = ((((ReportDocument)Document).Orientation == eReportOrientation.Portrait) ? pageSize.Height : pageSize.Width);
		// Adding the system scroll bar width keeps the full page width visible beside the vertical
		// scroll bar.
		rtbReport.Width = rtbReport.Document.PageWidth + SystemParameters.VerticalScrollBarWidth;
		rtbReport.Height = 500.0;
	}

	private Size ScaleSize(Size size)
	{
		return new Size(size.Width * 110.0, size.Height * 110.0);
	}

	private void BeginUndoGroup(object sender, MouseButtonEventArgs e)
	{
		// The isCompoundActive flag stops a second mouse-down from opening a nested group before
		// FinishEditing closes the current one.
		if (undoManager != null && !isCompoundActive)
		{
			undoManager.BeginCompoundDo();
			isCompoundActive = true;
		}
	}

	private void FinishEditing(object sender, RoutedEventArgs e)
	{
		if (undoManager != null && isCompoundActive)
		{
			undoManager.EndCompoundDo();
			isCompoundActive = false;
			// Once the group is closed, Settings.FileName is passed through ChangePathMode using
			// the folder and the relative-path flag.
			Settings.FileName = Kernel.Helpers.Paths.ChangePathMode(Settings.FileName, Settings.Folder, Settings.IsRelativePath);
		}
	}

	private void OnDocumentMouseDown(object sender, MouseButtonEventArgs e)
	{
		ReportDock dock;
		// When the view sits inside a Grid, the dock is the Grid's parent rather than the view's
		// direct parent.
		if (Parent is System.Windows.Controls.Grid)
		{
			dock = ((System.Windows.Controls.Grid)Parent).Parent as ReportDock;
		}
		else
		{
			dock = Parent as ReportDock;
		}
		if (rtbReport != null)
		{
			// With text selected the click goes to the properties handler and the dock is not
			// activated; that handler is called here only when one is assigned.
			if (rtbReport != null && !rtbReport.Selection.IsEmpty)
			{
				selectDocPropertiesHandler?.Invoke();
				return;
			}
		}
		if (dock != null)
		{
			dock.Manager.SelectDocument(dock);
			dock.Activate();
		}
		else if (selectDocPropertiesHandler != null)
		{
			selectDocPropertiesHandler();
		}
	}

	private void RenumberLists(int index)
	{
		// Numbering continues from a decimal list just before index, otherwise it starts at 1. For
		// example, if the previous list has StartIndex 3, the list at index gets 4 and the next
		// one gets 5.
		int number = 1;
		int previous = index - 1;
		if (previous >= 0)
		{
			Block block = RTBReport.Document.Blocks.ElementAt(previous);
			if (block is List && ((List)block).MarkerStyle == TextMarkerStyle.Decimal)
			{
				number = (RTBReport.Document.Blocks.ElementAt(previous) as List).StartIndex + 1;
			}
		}
		// Each consecutive decimal list gets the next number as its StartIndex. The walk stops at
		// the first block that is not a decimal list.
		for (int j = index; j < RTBReport.Document.Blocks.Count; j++)
		{
			Block element = RTBReport.Document.Blocks.ElementAt(j);
			if (!(element is List) || ((List)element).MarkerStyle != TextMarkerStyle.Decimal)
			{
				break;
			}
			((List)element).StartIndex = number;
			number++;
		}
	}

	private TextPointer GetPointerAtOffset(int offset, TextPointer start)
	{
		TextPointer textPointer = start;
		// The offset counts insertion positions, not characters. An offset of zero or less returns
		// start unchanged.
		if (offset == 0)
		{
			return textPointer;
		}
		// The walk stops early at ContentEnd or a null pointer. When no next position exists, the
		// pointer stays where it is.
		for (int i = 0; i < offset; i++)
		{
			if (textPointer == null)
			{
				break;
			}
			if (textPointer.CompareTo(rtbReport.Document.ContentEnd) == 0)
			{
				break;
			}
			TextPointer next = textPointer.GetNextInsertionPosition(LogicalDirection.Forward);
			if (next != null)
			{
				textPointer = next;
			}
		}
		return textPointer;
	}
}
