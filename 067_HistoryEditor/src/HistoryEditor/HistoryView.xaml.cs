/*
 * Builds a scrollable editing view bound to a HistoryDocument. The constructor makes the document
 * the data context, creates a default item when the document has none, and subscribes the view's
 * handlers to change notifications from both. It collects the default item and several controls
 * into one list for an undo/redo history, and hooks mouse, key and cell-edit events.
 * UpdateConnectionItems relies on the document set by the constructor.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Editors.Controls;

using Kernel;
using Kernel.Messages;

using Memento;

using WPFHelpers;

using WPFHelpers.Controls;

namespace HistoryEditor
{
    /// <summary>
    /// Interaktionslogik für HistoryView.xaml
    /// </summary>
    public partial class HistoryView : ScrollViewer
    {
        public delegate void SelectDocPropertiesHandler();
        public event SelectDocPropertiesHandler SelectDocPropertiesEvent;

        private UndoRedoHistory<ArrayList> undoHistory;
        private ArrayList itemList;

        private HistoryDocument document;

        private ObservableCollection<HistoryItem> historyItems;

        /// <summary>
        /// -1 means no timestamp format; otherwise it holds the default item's TsFormatIndex, which
        /// is taken only when SaveTsFormatted is set.
        /// </summary>
        private int formatIndex = -1;

        private bool isCellEditing;

        private bool retrievingInfos;

        private bool isReady;

        private EditorReference editorReference;

        private Objects.Properties.HistoryDocProperty docProperty;

        private bool isDisposed;

        internal static HistoryView Current;

        public HistoryView(HistoryDocument doc)
        {
            InitializeComponent();

            document = doc;
            DataContext = document;

            // A new default item is flagged and given the same two handlers the document receives
            // below, so its changes reach the view the same way.
            if (document.DefaultItem == null)
            {
                document.DefaultItem = new HistoryItem();
                document.DefaultItem.IsDefaultItem = true;
                document.DefaultItem.ChangeVState();
                document.DefaultItem.RegisterOnPropertyChanged(OnDocumentPropertyChanged);
                document.DefaultItem.RegisterOnPropertyChanging(OnItemPropertyChanging);
            }
            // Saves only when a file already exists at the document's path; a document with no
            // file yet is not written here.
            if (File.Exists(document.Path))
            {
                document.Save();
            }

            document.RegisterOnPropertyChanged(OnDocumentPropertyChanged);
            document.RegisterOnPropertyChanging(OnItemPropertyChanging);
            document.RegisterFillViewEvent(OnDocumentChanged);

            // Example: with SaveTsFormatted false the result is -1, whatever TsFormatIndex holds.
            formatIndex = document.DefaultItem.SaveTsFormatted ? document.DefaultItem.TsFormatIndex : -1;

            itemList = new ArrayList();

            // The default item goes first, then the controls; the undo history is built from this
            // exact list.
            itemList.Add(document.DefaultItem);
            itemList.Add(dgHistoryItems);
            itemList.Add(cbTableType);
            itemList.Add(ptbTableName);
            itemList.Add(ckbStoreQuality);
            itemList.Add(EnableControl);
            itemList.Add(m_oTagPickerTrigger);

            undoHistory = new UndoRedoHistory<ArrayList>(itemList);

            this.PreviewMouseDown += OnDockMouseDown;

            this.PreviewKeyDown += HandleClipboardKeys;

            this.SelectDocPropertiesEvent += NotifyDockSelected;

            dgHistoryItems.BeginningEdit += OnBeginningEdit;

            dgHistoryItems.CellEditEnding += OnCellEditEnding;

            // Called on the HistoryItem type, so the index lookup is registered once for the type
            // rather than per item.
            HistoryItem.RegisterGetItemIndex(GetItemIndex);
        }

        public void UpdateConnectionItems()
        {
            // The source is set before the selection so the stored connection can be matched among
            // the new items.
            cbConnItems.ItemsSource = document.DefaultItem.ConnectionItems;
            cbConnItems.SelectedItem = document.DefaultItem.DatabaseConnection;
        }
    }
}
