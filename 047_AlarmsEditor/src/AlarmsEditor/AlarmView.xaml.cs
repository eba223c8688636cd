/*
 * A WPF scrolling view that shows an alarm document's alarms in a list box, with combo boxes for
 * the alarm type and database connection. The document constructor first runs the parameterless
 * one, which builds the controls and the name set. It then subscribes to the document's
 * property-changing, property-changed and fill-view notifications and copies the alarm type and
 * connection into the controls. Pressing Delete removes the selected alarm unless one of its
 * enabled text boxes has focus. A mouse press activates the enclosing dock and raises
 * SelectDocPropertiesEvent.
 */
using AlarmsEditor.DockableWindows;
using AlarmsEditor.Objects.Properties;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.Messages;
using Memento;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls; 
using System.Windows.Input;
using System.Windows.Media;
using WPFHelpers;

namespace AlarmsEditor
{
    /// <summary>
    /// Interaction logic for AlarmView.xaml
    /// </summary>
    public partial class AlarmView : ScrollViewer, IView, ISelectable, IDisposable
    {
        public delegate void SelectDocPropertiesHandler();

        private ADocument document;
        private List<object> items;
        /// <summary>
        /// Compared case-insensitively under the current culture, so "Alarm1" and "ALARM1" count as
        /// the same name.
        /// </summary>
        private HashSet<string> uniqueNames;
        private UndoRedoHistory<ArrayList> undoHistory;
        private ArrayList connectionItems2;
        private List<IndexAlarmWrapper> indexWrappers;
        private SelectDocPropertiesHandler selectDocPropertiesHandler;
        private List<string> connectionItems;
        /// <summary>
        /// Static, so one value is shared by every AlarmView instance.
        /// </summary>
        public static bool toOverWrite = false;
        private EditorReference editorReference;
        private EventHandler refreshHandler;
        private AlarmDocProperty alarmDocProperty;
        private MouseButtonEventHandler mouseDownHandler;
        private bool stateFlag = false; 
        internal ComboBox cbAlarmType;
        internal TextBlock lbConnItem;
        internal ComboBox cbConnItem;
        internal ListBox AlarmsListBox;

        public event SelectDocPropertiesHandler SelectDocPropertiesEvent
        {
            // Lock-free compare-and-swap loop: if another thread replaced the field after it was
            // read, CompareExchange returns that newer value, which differs from previous, so the
            // combine is retried against it.
            add
            {
                SelectDocPropertiesHandler previous;
                SelectDocPropertiesHandler current = this.selectDocPropertiesHandler;
                do
                {
                    previous = current;
                    SelectDocPropertiesHandler combined = (SelectDocPropertiesHandler)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<SelectDocPropertiesHandler>(ref this.selectDocPropertiesHandler, combined, previous);
                }
                while (current != previous);
            }
            // Same retry loop as add; removing a handler that was never added leaves the
            // invocation list unchanged.
            remove
            {
                SelectDocPropertiesHandler previous;
                SelectDocPropertiesHandler current = this.selectDocPropertiesHandler;
                do
                {
                    previous = current;
                    SelectDocPropertiesHandler reduced = (SelectDocPropertiesHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<SelectDocPropertiesHandler>(ref this.selectDocPropertiesHandler, reduced, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Initialize a new view
        /// </summary>
        public AlarmView()
        {
            this.uniqueNames = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

            InitializeComponent();
            // Mapping the highlight and control brushes to transparent in the list box's own
            // resources hides the system selection background, focused or not. Each key is removed
            // first because adding a key the dictionary already holds throws.
            if (AlarmsListBox.Resources.Contains(SystemColors.HighlightBrushKey))
                this.AlarmsListBox.Resources.Remove(SystemColors.HighlightBrushKey);
            this.AlarmsListBox.Resources.Add(SystemColors.HighlightBrushKey, Brushes.Transparent);
            if (AlarmsListBox.Resources.Contains(SystemColors.ControlBrushKey))
                this.AlarmsListBox.Resources.Remove(SystemColors.ControlBrushKey);
            this.AlarmsListBox.Resources.Add(SystemColors.ControlBrushKey, Brushes.Transparent);
        }

        public AlarmView(ADocument document)
            : this()
        {
            this.document = document;
            this.document.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.OnDocumentPropertyChanging));
            this.document.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.OnDocumentPropertyChanged));
            this.document.RegisterFillViewEvent(new ADocument.FillView(this.OnFillView));
            this.AlarmsListBox.SelectionChanged += new SelectionChangedEventHandler(this.AlarmsListBox_SelectionChanged);
            this.AlarmsListBox.PreviewKeyDown += new KeyEventHandler(this.OnAlarmsKeyDown);
            this.AlarmsListBox.PreviewMouseDown += new MouseButtonEventHandler(this.OnAlarmsMouseDown);

            // The alarm type is used directly as the combo index; index 0 hides the connection
            // combo and its label below.
            this.cbAlarmType.SelectedIndex = this.document.AlarmType;
            this.cbConnItem.ItemsSource = this.document.ConnectionItems;
            this.cbConnItem.SelectedItem = this.document.DatabaseConnection;
            // Records the starting alarm type as the saved value.
            this.document.AlarmTypeSaved = this.document.AlarmType;
            // Hidden, unlike Collapsed, keeps the controls' layout space, so the view does not
            // shift when the type changes.
            cbConnItem.Visibility = cbAlarmType.SelectedIndex == 0 ? Visibility.Hidden : Visibility.Visible;
            this.lbConnItem.Visibility = this.cbAlarmType.SelectedIndex == 0 ? Visibility.Hidden : Visibility.Visible;
        }

        private void OnAlarmsKeyDown(object sender, KeyEventArgs e)
        {
            // ContainerFromItem gives null when nothing is selected or the item has no generated
            // container, and the pattern then skips the whole block.
            if (AlarmsListBox.ItemContainerGenerator.ContainerFromItem(AlarmsListBox.SelectedItem) is ListBoxItem listBoxItem)
            {
                var textBoxes = WPFHelper.FindAllVisualChildFromTypes<UIElement>(listBoxItem, new List<Type> { typeof(TextBox) }).Where(element => element.IsEnabled).ToList();
                // Delete pressed inside a focused, enabled text box is left to that box for
                // editing text, so only Delete elsewhere in the item removes the alarm.
                if (e.Key == Key.Delete)
                {
                    var isTextBoxFocused = false;
                    for (var i = 0; i < textBoxes.Count; i++)
                        isTextBoxFocused |= textBoxes[i].IsFocused;
                    if (!isTextBoxFocused)
                        RemoveAlarm();
                }
            }
            DoNothing();
        }

        private void OnAlarmsMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The view may sit in a Grid inside the dock or directly in the dock; any other parent
            // yields null and the click does nothing here.
            var alarmsDock = base.Parent is Grid parentGrid ? parentGrid.Parent as AlarmsDock : base.Parent as AlarmsDock;
            if (alarmsDock != null)
            {
                alarmsDock.Activate();
                alarmsDock.Manager.SelectDocument(alarmsDock);
                // Raised only when at least one handler is subscribed.
                if (selectDocPropertiesHandler != null)
                    selectDocPropertiesHandler();
            }
        }

        /// <summary>
        /// The document associated to this view
        /// </summary>
        public IDocument Document
        {
            get
            {
                return this.document;
            }
            set
            {
                // A document that is not an ADocument sets the field to null.
                this.document = value as ADocument;
            }
        }
        /// <summary>
        /// Reads 0 when there is no document; setting requires one.
        /// </summary>
        public int SaveType { get => this.document?.AlarmType ?? 0; set { this.document.AlarmType = value; } }
        public List<string> ConnectionItems
        {
            get
            {
                // A stored list is used only when it is non-empty; assigning an empty list falls
                // back to a fresh list of the project's connection names, built on each read.
                if (this.connectionItems != null && this.connectionItems.Count > 0)
                    return this.connectionItems;
                var connectionNames = new List<string>();
                foreach (string connectionName in ProjectSettingsHandler.DataBaseConnections.Keys)
                    connectionNames.Add(connectionName);
                return connectionNames;
            }
            set { this.connectionItems = value; }
        }
        public string DatabaseConnection { 
            // Reads an empty string when there is no document.
            get => this.document != null ? document.DatabaseConnection : ""; 
            // Writes to the document only when the value actually differs.
            set { if (this.document.DatabaseConnection != value) this.document.DatabaseConnection = value; }
        }

        public void UpdateData()
        {
            // Keeping focus on the list box lets its PreviewKeyDown handler see the Delete key.
            Keyboard.Focus(this.AlarmsListBox);
        }

        private void OnFillView(ADocument document)
        {
            // Refills the view from the document passed by the document's fill-view notification.
            FillView(document);
        }

    }

}
