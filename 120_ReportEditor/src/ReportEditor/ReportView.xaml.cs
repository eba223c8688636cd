/*
 * Declares the events and instance state of a report-editing view that is a ScrollViewer and also
 * implements INotifyPropertyChanged, IView, ISelectable and IDisposable. Each of the five custom
 * events keeps its handlers in a private delegate field. Attaching or detaching a handler changes
 * that field with a compare-and-swap loop, so it works from several threads without a lock. A
 * Win32 import for synthesizing mouse input is declared alongside. The remaining fields hold the
 * named UI elements, the selected chart, grid, table and image, caret and highlight positions,
 * undo history and state flags that the class's methods read and update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using WPFHelpers.Controls;
using Editors;
using Editors.Controls;
using ReportEditor.Objects;
using ReportEditor.Objects.Properties;
using Kernel.Messages;

namespace ReportEditor
{
    /// <summary>
    /// Interaction logic for ReportView.xaml
    /// </summary>
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
    {

        #region P/Invokes
        /// <summary>
        /// Imports the Win32 mouse_event function from user32.dll. It injects synthetic mouse
        /// motion and button actions into the input stream: dwFlags chooses which actions, dx and
        /// dy give the movement or position, and cButtons carries wheel or extra-button data.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern void mouse_event(uint dwFlags, uint dx, uint dy, uint cButtons, uint dwExtraInfo);
        #endregion P/Invokes


        #region Events
        /// <summary>
        /// Handlers live in chartClickHandler, which is null while none are attached.
        /// </summary>
        public event MouseButtonEventHandler ChartSelected
        {
            add
            {
                MouseButtonEventHandler mouseButtonEventHandler2;
                MouseButtonEventHandler mouseButtonEventHandler = chartClickHandler;
                // Retry loop: take a snapshot, build the combined delegate from it, and install it
                // only if the field still equals the snapshot. Delegates are immutable, so
                // combining creates a new instance and never alters the snapshot.
                do
                {
                    mouseButtonEventHandler2 = mouseButtonEventHandler;
                    MouseButtonEventHandler combined = mouseButtonEventHandler2 + value;
                    // CompareExchange returns the value it found in the field. If that equals the
                    // snapshot, the swap took place and the loop ends. Otherwise another thread
                    // changed the field first, and the returned value becomes the next snapshot,
                    // so no concurrent add or remove is lost.
                    mouseButtonEventHandler = Interlocked.CompareExchange(ref chartClickHandler, combined, mouseButtonEventHandler2);
                }
                while (mouseButtonEventHandler != mouseButtonEventHandler2);
            }
            // Mirror of add, using delegate subtraction in the same compare-and-swap loop.
            remove
            {
                MouseButtonEventHandler mouseButtonEventHandler;
                MouseButtonEventHandler mouseButtonEventHandler2 = chartClickHandler;

                do
                {
                    mouseButtonEventHandler = mouseButtonEventHandler2;
                    // Subtraction removes the last occurrence of value from the invocation list.
                    // For example, with [A, B, A], removing A gives [A, B]. Removing a handler
                    // that is not in the list leaves it unchanged, and removing the only handler
                    // gives null.
                    MouseButtonEventHandler remaining = mouseButtonEventHandler - value;
                    mouseButtonEventHandler2 = Interlocked.CompareExchange(ref chartClickHandler, remaining, mouseButtonEventHandler);
                }
                while (mouseButtonEventHandler2 != mouseButtonEventHandler);
            }
        }
        /// <summary>
        /// Same lock-free add and remove as ChartSelected, but the backing field is
        /// mouseClickHandler.
        /// </summary>
        public event MouseButtonEventHandler TableSelected
        {
            add
            {
                MouseButtonEventHandler mouseButtonEventHandler2;
                MouseButtonEventHandler mouseButtonEventHandler = mouseClickHandler;
                do
                {
                    mouseButtonEventHandler2 = mouseButtonEventHandler;
                    MouseButtonEventHandler combined = mouseButtonEventHandler2 + value;
                    mouseButtonEventHandler = Interlocked.CompareExchange(ref mouseClickHandler, combined, mouseButtonEventHandler2);
                }
                while (mouseButtonEventHandler != mouseButtonEventHandler2);
            }
            remove
            {
                MouseButtonEventHandler mouseButtonEventHandler;
                MouseButtonEventHandler mouseButtonEventHandler2 = mouseClickHandler;

                do
                {
                    mouseButtonEventHandler = mouseButtonEventHandler2;
                    MouseButtonEventHandler remaining = mouseButtonEventHandler - value;
                    mouseButtonEventHandler2 = Interlocked.CompareExchange(ref mouseClickHandler, remaining, mouseButtonEventHandler);
                }
                while (mouseButtonEventHandler2 != mouseButtonEventHandler);
            }
        }
        /// <summary>
        /// Same lock-free pattern, backed by imageClickHandler.
        /// </summary>
        public event MouseButtonEventHandler ImageSelected
        {
            add
            {
                MouseButtonEventHandler mouseButtonEventHandler2;
                MouseButtonEventHandler mouseButtonEventHandler = imageClickHandler;
                do
                {
                    mouseButtonEventHandler2 = mouseButtonEventHandler;
                    MouseButtonEventHandler combined = mouseButtonEventHandler2 + value;
                    mouseButtonEventHandler = Interlocked.CompareExchange(ref imageClickHandler, combined, mouseButtonEventHandler2);
                }
                while (mouseButtonEventHandler != mouseButtonEventHandler2);
            }
            remove
            {
                MouseButtonEventHandler mouseButtonEventHandler;
                MouseButtonEventHandler mouseButtonEventHandler2 = imageClickHandler;

                do
                {
                    mouseButtonEventHandler = mouseButtonEventHandler2;
                    MouseButtonEventHandler remaining = mouseButtonEventHandler - value;
                    mouseButtonEventHandler2 = Interlocked.CompareExchange(ref imageClickHandler, remaining, mouseButtonEventHandler);
                }
                while (mouseButtonEventHandler2 != mouseButtonEventHandler);

            }
        }
        /// <summary>
        /// Same lock-free pattern, backed by chartClickHandler2 rather than chartClickHandler, so
        /// ChartSelected and Selected keep separate handler lists.
        /// </summary>
        public event MouseButtonEventHandler Selected
        {
            add
            {
                MouseButtonEventHandler mouseButtonEventHandler2;
                MouseButtonEventHandler mouseButtonEventHandler = chartClickHandler2;
                do
                {
                    mouseButtonEventHandler2 = mouseButtonEventHandler;
                    MouseButtonEventHandler combined = mouseButtonEventHandler2 + value;
                    mouseButtonEventHandler = Interlocked.CompareExchange(ref chartClickHandler2, combined, mouseButtonEventHandler2);
                }
                while (mouseButtonEventHandler != mouseButtonEventHandler2);
            }
            remove
            {
                MouseButtonEventHandler mouseButtonEventHandler;
                MouseButtonEventHandler mouseButtonEventHandler2 = chartClickHandler2;

                do
                {
                    mouseButtonEventHandler = mouseButtonEventHandler2;
                    MouseButtonEventHandler remaining = mouseButtonEventHandler - value;
                    mouseButtonEventHandler2 = Interlocked.CompareExchange(ref chartClickHandler2, remaining, mouseButtonEventHandler);
                }
                while (mouseButtonEventHandler2 != mouseButtonEventHandler);
            }
        }
        /// <summary>
        /// Handler type for SelectDocPropertiesEvent: the view asks its dock to select the
        /// document's properties.
        /// </summary>
        public delegate void SelectDocPropertiesHandler ();
        /// <summary>
        /// Same compare-and-swap pattern applied to the parameterless SelectDocPropertiesHandler,
        /// stored in selectDocPropertiesHandler.
        /// </summary>
        public event SelectDocPropertiesHandler SelectDocPropertiesEvent
        {
            add
            {
                SelectDocPropertiesHandler SelectDocPropertiesHandler2;
                SelectDocPropertiesHandler SelectDocPropertiesHandler = selectDocPropertiesHandler;
                do
                {
                    SelectDocPropertiesHandler2 = SelectDocPropertiesHandler;
                    SelectDocPropertiesHandler SelectDocPropertiesHandler3 = SelectDocPropertiesHandler2 + value;
                    SelectDocPropertiesHandler = Interlocked.CompareExchange(ref selectDocPropertiesHandler, SelectDocPropertiesHandler3, SelectDocPropertiesHandler2);
                }
                while (SelectDocPropertiesHandler != SelectDocPropertiesHandler2);
            }
            remove
            {
                SelectDocPropertiesHandler SelectDocPropertiesHandler2;
                SelectDocPropertiesHandler SelectDocPropertiesHandler = selectDocPropertiesHandler;

                do
                {
                    SelectDocPropertiesHandler2 = SelectDocPropertiesHandler;
                    SelectDocPropertiesHandler SelectDocPropertiesHandler3 = SelectDocPropertiesHandler2 - value;
                    SelectDocPropertiesHandler = Interlocked.CompareExchange(ref selectDocPropertiesHandler, SelectDocPropertiesHandler3, SelectDocPropertiesHandler2);
                }
                while (SelectDocPropertiesHandler != SelectDocPropertiesHandler2);
            }
        }
        #endregion


        #region Methods
        private void SubscribeDocProperties(DocPropertiesArgs value)
        {
        }

        private void UnsubscribeDocProperties(DocPropertiesArgs value)
        {
        }
        #endregion Methods

        /// <summary>
        /// Static, so a single value is shared by every ReportView instance rather than one per
        /// view.
        /// </summary>
        private static ReportView currentView;

        private ReportDocument reportDocument;

        /// <summary>
        /// Backing list for ChartSelected; it is null while no handler is attached, so any code
        /// that raises the event must check for null first.
        /// </summary>
        private MouseButtonEventHandler chartClickHandler;

        private MouseButtonEventHandler mouseClickHandler;

        private MouseButtonEventHandler imageClickHandler;

        /// <summary>
        /// Backing list for the Selected event, kept apart from chartClickHandler.
        /// </summary>
        private MouseButtonEventHandler chartClickHandler2;

        /// <summary>
        /// The view's named elements, built in code by InitializeComponent (ReportView.InitializeAndDispose.xaml.cs).
        /// They are null until it has run.
        /// </summary>
        internal Grid Grid;

        internal TagPicker m_oTagPickerTrigger;

        internal ComboBox m_oComboBoxOutput;

        internal PhiTextBox m_oPhiTextBoxFilePath;

        internal Button m_oButtonBrowser;

        internal CheckBox m_oRelative;

        internal ComboBox m_oComboBoxPageSize;

        internal ComboBox m_oComboBoxOrientation;

        internal BoolControl BControl;

        internal RichTextBox rtbReport;

        /// <summary>
        /// Public fields holding the current selection by object kind; each is null until a
        /// selection of that kind is stored.
        /// </summary>
        public RChart _selectedChart;

        public RDataGrid _selectedDataGrid;

        public RTable _selectedTable;

        public RImage _selectedImage;

        private MyChart activeChart;

        private Image activeImage;


        /// <summary>
        /// An AdornerLayer draws decorations above the elements it belongs to without changing
        /// their layout.
        /// </summary>
        private AdornerLayer adornerLayer;

        private RChart hoverChart;

        private Insertion.ReportContainer dropContainer;

        private bool isUpdating;

        /// <summary>
        /// A TextPointer marks a position inside one specific FlowDocument. It cannot be used with
        /// a different document, so it must be reset whenever rtbReport's document is replaced.
        /// </summary>
        public TextPointer _insertPointer;

        public bool firstKeyDown;

        /// <summary>
        /// Highlight bounds stored as integers. Both start at 0, so an empty range means no
        /// highlight until they are set.
        /// </summary>
        private int highlightStart;

        private int highlightEnd;

        /// <summary>
        /// Typed as object, so it can hold any element or item; it is null until assigned.
        /// </summary>
        public object ObjToFocus;

        private AutoCompleteBox autoCompleteBox;

        private bool hasFailed;

        private Paragraph caretParagraph;

        private Inline currentInline;

        private bool isInitialized;

        /// <summary>
        /// The tag pattern string and delimiter characters start as null. They must be assigned
        /// before any code splits or matches text with them.
        /// </summary>
        private string TagPattern;

        private char[] DelimiterChars;

        private ObjectsList objectItems;

        private string originalPath;

        private string memberSeparator;

        private bool isPopulating;

        private bool isCollecting;

        private TextPointer lastPointer;


        private string currentFilter;

        private string fontSizeText;

        /// <summary>
        /// Chart and image lists start as null rather than empty. Code that iterates them needs
        /// them created first.
        /// </summary>
        private List<MyChart> chartList;

        private SelectDocPropertiesHandler selectDocPropertiesHandler;

        /// <summary>
        /// The undo history stores ArrayList entries, matching historyItems below, so each history
        /// step is a list of items rather than a single object.
        /// </summary>
        private EditHistory.ReportUndoHistory<ArrayList> undoManager;

        private ArrayList historyItems;

        public bool EnableMementoDuringHighlight;

        private bool isCompoundActive;

        /// <summary>
        /// Like _insertPointer, this position belongs to the FlowDocument that was current when it
        /// was saved.
        /// </summary>
        private TextPointer savedCaretPosition;

        private bool isDragging;

        private List<Image> imageList;

        private int activeIndex;

        private bool fontFamilyPending;

        private bool fontSizePending;

        /// <summary>
        /// Stores PropertyChangedEventHandler delegates and is null while none are attached.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        private ReportDocProperty docProperty;

        /// <summary>
        /// Pending column and row counts start at 0 until a value is stored.
        /// </summary>
        private int pendingColumnCount;

        private int pendingRowCount;

        private bool isAutoCompleteCreated;

        /// <summary>
        /// A separate FlowDocument reference, kept apart from the one shown in rtbReport.
        /// </summary>
        private FlowDocument backupDocument;

        private bool dropDownWasOpen;

        private bool isSyncing;

        private bool isBusy;

        private bool isRestoring;

        private EditorReference editorReference;

        /// <summary>
        /// Like the other bool fields here, this starts as false until set.
        /// </summary>
        private bool isHandlingKey;
    }
}
