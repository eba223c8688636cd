/*
 * Routes keyboard focus, forwards selection to a chart handler, tears the view down, and builds
 * its controls in code. setFocus chooses how to focus by the runtime type of ObjToFocus.
 * InitializeComponent creates a Grid of editor controls, attaches handlers and three command
 * bindings to the rich text box, and sets the grid as Content. Dispose detaches many of those
 * handlers, clears or disposes the objects the view holds, then nulls their references. The isBusy
 * flag stops InitializeComponent from building twice, and isHandlingKey, set at the end of
 * Dispose, makes later Dispose calls return at once.
 */
using Editors;
using Editors.Controls;
using ReportEditor.DockableWindows;
using ReportEditor.Objects;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Memento;
using WPFHelpers.Controls;
using Kernel;
using System.Printing;
using System.Windows.Threading;
using WPFHelpers;


namespace ReportEditor
{
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
    {
        public void setFocus()
        {
            if (ObjToFocus is BoolControl)
            {
                (ObjToFocus as BoolControl).FocusTagExpression();
            }
            else if (ObjToFocus is PhiTextBox)
            {
                (ObjToFocus as PhiTextBox).Focus();
                (ObjToFocus as PhiTextBox).SelectAll();
            }
            else if (ObjToFocus is RichTextBox)
            {
                (ObjToFocus as RichTextBox).Focus();
                // When this view sits in a Grid whose parent is a ReportDock, the rich text box is
                // also stored as that dock's focused element, so the dock's focus scope points at
                // it.
                if (Parent is Grid && ((FrameworkElement)Parent).Parent is ReportDock)
                {
                    ((FrameworkElement)Parent).Parent.SetValue(FocusManager.FocusedElementProperty, ObjToFocus);
                }
            }
            else
            {
                // Any other type, including a null ObjToFocus, puts focus on the view itself.
                Focus();
            }
        }

        public void OnSelected()
        {
            // Passes the document's property object as the sender with null event args; nothing
            // happens when no handler is assigned.
            chartClickHandler2?.Invoke(getPropertyForDoc(), null);
        }

        public void OnSelected(BoolEventArgs e)
        {
        }

        /// <summary>
        /// Both accessors are empty, so handlers added here are never stored or raised.
        /// </summary>
        public event EventHandler Saved
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Hides FrameworkElement.Loaded when accessed through ReportView; subscriptions made that
        /// way are discarded.
        /// </summary>
        public new event EventHandler Loaded
        {
            add { }
            remove { }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // isHandlingKey is set only at the end of this method, so every call after the first
            // returns here.
            if (isHandlingKey) return;

            if (disposing)
            {
                clearSelectionTracking();

                rtbReport.TextChanged -= OnReportTextChanged;
                rtbReport.PreviewTextInput -= HandleTextInput;
                Loaded -= ReportView_Loaded;
                this.PreviewMouseDown -= OnDocumentMouseDown;
                rtbReport.PreviewMouseLeftButtonUp -= ReportMouseDown;
                if (undoManager != null)
                {
                    undoManager.Clear();
                    undoManager = null;
                }
                if (historyItems != null)
                {
                    historyItems.Clear();
                    historyItems = null;
                }
                if (reportDocument != null)
                {
                    // Callbacks are unregistered before the document is disposed, so it can no
                    // longer call back into this view.
                    reportDocument.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    reportDocument.UnregisterOnPropertyChanging(OnDocumentPropertyChanging);
                    reportDocument.UnregisterSaved(FocusReportEditor);
                    reportDocument.Dispose();
                    reportDocument = null;
                }
                if (_selectedTable != null)
                {
                    // The table's change notifications are detached before it is disposed.
                    UnsetNotificationChangesForTable(_selectedTable);
                    _selectedTable.Dispose();
                    _selectedTable = null;
                }
                if (_selectedChart != null)
                {
                    _selectedChart.Dispose();
                    _selectedChart = null;
                }
                if (_selectedImage != null)
                {
                    _selectedImage.Dispose();
                    _selectedImage = null;
                }
                if (chartList != null)
                {
                    for (int i = 0; i < chartList.Count; i++)
                    {
                        // Each slot is nulled before the list itself is cleared and dropped.
                        chartList[i] = null;
                    }
                    chartList.Clear();
                    chartList = null;
                }
                _insertPointer = null;
                activeChart = null;
                autoCompleteBox = null;
                currentFilter = null;
                fontSizeText = null;
                originalPath = null;
                TagPattern = null;
                DelimiterChars = null;
            }

            isHandlingKey = true;
        }

        private void OnFilePathTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Returns at once when isBusy is already set; this method never resets it, so a second
        /// call creates no duplicate controls.
        /// </summary>
        public void InitializeComponent()
        {
            if (isBusy)
            {
                return;
            }
            isBusy = true;

            this.Grid = new Grid();

            m_oTagPickerTrigger = new TagPicker();
            m_oComboBoxOutput = new ComboBox();

            m_oPhiTextBoxFilePath = new PhiTextBox();
            m_oPhiTextBoxFilePath.tbTextChanged += OnFilePathTextChanged;

            m_oButtonBrowser = new Button();
            m_oButtonBrowser.Click += OnBrowseClicked;

            m_oRelative = new CheckBox();
            m_oRelative.PreviewMouseDown += BeginUndoGroup;
            m_oRelative.Checked += FinishEditing;
            m_oRelative.Unchecked += FinishEditing;

            m_oComboBoxPageSize = new ComboBox();
            m_oComboBoxOrientation = new ComboBox();

            Button printButton = new Button();
            printButton.Click += OnPrintClicked;

            this.BControl = new BoolControl();

            this.rtbReport = new RichTextBox();
            rtbReport.PreviewMouseLeftButtonUp += ReportMouseDown;
            rtbReport.PreviewKeyDown += HandleEditorKeyDown;
            rtbReport.PreviewKeyUp += HandleKeyDown;
            rtbReport.LostFocus += OnReportLostFocus;

            CommandBinding firstBinding = new CommandBinding();
            firstBinding.Executed += OnFirstCommandExecuted;
            firstBinding.CanExecute += CanExecuteFirstCommand;
            rtbReport.CommandBindings.Add(firstBinding);

            CommandBinding secondBinding = new CommandBinding();
            secondBinding.Executed += OnSecondCommandExecuted;
            secondBinding.CanExecute += CanExecuteSecondCommand;
            rtbReport.CommandBindings.Add(secondBinding);

            CommandBinding thirdBinding = new CommandBinding();
            thirdBinding.Executed += OnThirdCommandExecuted;
            thirdBinding.CanExecute += CanExecuteThirdCommand;
            rtbReport.CommandBindings.Add(thirdBinding);

            this.Grid.Children.Add(m_oTagPickerTrigger);
            this.Grid.Children.Add(m_oComboBoxOutput);
            this.Grid.Children.Add(m_oPhiTextBoxFilePath);
            this.Grid.Children.Add(m_oButtonBrowser);
            this.Grid.Children.Add(m_oRelative);
            this.Grid.Children.Add(m_oComboBoxPageSize);
            this.Grid.Children.Add(m_oComboBoxOrientation);
            this.Grid.Children.Add(printButton);
            this.Grid.Children.Add(this.BControl);
            this.Grid.Children.Add(this.rtbReport);

            Content = this.Grid;
        }

        private bool MatchesSelectedDataGrid(ReportEditor.Objects.RDataGrid dataGrid)
        {
            // Grids match by Name alone, and _selectedDataGrid must be non-null or the access
            // throws.
            return dataGrid.Name == _selectedDataGrid.Name;
        }
    }
}
