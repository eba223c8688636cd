/*
 * Binds a database document's connection settings, queries and tag grid to WPF controls, and keeps
 * an undo/redo history over those controls. The constructor wires everything in order: it takes
 * the document's first query, runs InitializeComponent so the named controls exist, hooks the
 * static TagsGrid events and the compound-do events for this document, then fills the list the
 * history tracks. A mouse click activates the enclosing dock so the matching properties grid is
 * shown. Refresh and save requests from the tag grid come back through OnRefresh and
 * OnSaveDocument.
 */
#pragma warning disable CA2007
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AvalonDock;
using Editors;
using Editors.Controls;
using DatabaseEditor.DockableWindows;
using DatabaseEditor.Objects.Properties;
using WPFHelpers.Controls;
using WPFHelpers.Utils;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;
using Memento;
using Kernel.Messages;

namespace DatabaseEditor
{
    /// <summary>
    ///     Interaction logic for DatabaseDocument.xaml
    /// </summary>
    public partial class DBView : ScrollViewer, ICommunicationView, INotifyPropertyChanged
    {
        DBDocument document;
        DBQuery currentQuery;
        private List<DBQuery> queries;

        public delegate void SelectDocPropertiesHandler();
        public event SelectDocPropertiesHandler SelectDocPropertiesEvent;

        //for undo redo
        private UndoRedoHistory<ArrayList> history;
        private ArrayList controls;

        private PropertyChangedEventHandler propertyChangedHandler;
        private DatabaseDocProperty databaseDocProperty;
        private EditorReference editorReference;
        private bool isDisposed;

        internal TextBlock tbStatus;
        internal TagPicker tpStatus;
        internal BoolControl BControl;
        internal TextBlock tbStatusRead;
        internal TagPicker tpStatusRead;
        internal TextBlock tbStatusWrite;
        internal TagPicker tpStatusWrite;
        internal ComboBox cbConnectionItem;
        internal PhiTextBox dbRPath;
        internal CheckBox m_oRelative;
        internal PhiTextBox m_oTextBoxConnString;
        internal PhiTextBox m_oTextBoxTimeout;
        internal PhiTextBox m_oTextBoxRetryInterval;
        internal ComboBox m_oComboboxActions;
        internal ComboBox cbNameQuery;
        internal Button RenameButton;
        internal Button DeleteButton;
        internal ListBox lstQueries;
        internal TagsGrid TGrid;

        public DBView(DBDocument document)
        {
            queries = new List<DBQuery>();

            this.document = document;

            if (document.Queries.Count > 0)
            {
                // Takes the first query in the dictionary's enumeration order and listens to its
                // property changes. With no queries, currentQuery stays null.
                currentQuery = document.Queries.Values.ToArray()[0];
                currentQuery.RegisterOnPropertyChanged(OnQueryPropertyChanged);
            }

            document.RegisterOnPropertyChanging(DocPropertyChanging);

            // Named controls such as BControl, TGrid and the buttons are only assigned by
            // InitializeComponent, so every use of them has to come after this call.
            InitializeComponent();
            BControl.Name = EnableControlName;

            TGrid.InitializeTagsGrid(document.FullName, document.Editor.Server);

            // These registrations are static on TagsGrid, so the handlers are attached to the type
            // rather than to this TGrid instance.
            TagsGrid.RegisterUpdateView(TGrid.UpdateGrid);

            TagsGrid.RegisterRefreshEvent(OnRefresh);

            TagsGrid.RegisterSaveDocumentEvent(OnSaveDocument);
            this.PreviewMouseDown += OnPreviewMouseDown;

            // Keyed by the document's full name, so begin/end compound-do signals group undo steps
            // only for this document's history.
            WPFHelpers.Utils.Events.RegisterGViewBeginCompoundDo(GViewBeginCompoundDo, Document.FullName);
            WPFHelpers.Utils.Events.RegisterGViewEndCompoundDo(OnEndCompoundDo, Document.FullName);

            // With no query there is nothing to rename or delete, so both buttons start disabled.
            if (document.Queries.Count == 0)
            {
                DeleteButton.IsEnabled = false;
                RenameButton.IsEnabled = false;
            }

            controls = new ArrayList();
            // The controls list is handed to the history here and only filled afterwards, so the
            // history tracks whatever is in the list at the time it records.
            history = new UndoRedoHistory<ArrayList>(controls);

            controls.Add(cbConnectionItem);
            controls.Add(m_oTextBoxConnString);
            controls.Add(m_oTextBoxTimeout);
            controls.Add(m_oTextBoxRetryInterval);
            controls.Add(m_oComboboxActions);
            controls.Add(cbNameQuery);
            controls.Add(BControl);
            controls.Add(Settings);
            controls.Add(TGrid.oTagsList);
            controls.Add(TGrid.UpdatedItems);

            DBEditor editor = document.Editor as DBEditor;

            editor?.UpdateConnectionItem(document, null);

            lstQueries.Items.Clear();
            // The list box shows only the current query, which is null when the document has no
            // queries.
            lstQueries.Items.Add(currentQuery);
            controls.Add(currentQuery);

            if (currentQuery != null)
            {
                currentQuery.SetDoc(document);
            }
        }

        private void GViewBeginCompoundDo(bool forceDo = true)
        {
            // Compound-do events can arrive before the history exists, so each handler checks for
            // null first.
            if (history != null)
            {
                history.BeginCompoundDo();
            }
        }

        private void OnEndCompoundDo(bool forceDo = true)
        {
            if (history != null)
            {
                history.EndCompoundDo();
            }
        }

        #region POINTER_EVENTS
        /// <summary>
        /// when user clicks in the DatabaseEditor, then ensure this document is the selected window in the dockingManager
        /// Down the visual tree, the corresponding DockablePane DB-Doc is activated
        /// in result, we can enable the corresponding properties grid document properties easily.
        /// </summary>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The view may sit directly in the dock or inside a Grid wrapped by it, so both parent
            // shapes are tried.
            DatabaseDock grid = Parent is Grid ? (((Grid)Parent).Parent as DatabaseDock) : Parent as DatabaseDock;
            if (grid != null)
            {
                grid.Activate();
                grid.Manager.SelectDocument(grid);
                if (SelectDocPropertiesEvent != null)
                {
                    SelectDocPropertiesEvent();
                }
            }
        }
        #endregion

        private bool ContainsDocumentName(string name)
        {
            // Any name that differs from the document's own name returns true without searching.
            // For example, name "A" with document "B" gives true. Only an equal name triggers the
            // scan of the database folder for files with the editor's extension.
            if (name.CompareTo(Document.Name) != 0)
            {
                return true;
            }
            IList<string> arrchecker = new List<string>();
            Kernel.Helpers.Paths.GetDocumentsWithSubFolders(Kernel.Helpers.Paths.DatabasePath, arrchecker, "*." + Document.Editor.Extention, "");
            return arrchecker.Contains(Document.Name);
        }

        #region SAVING

        private void OnRefresh()
        {
            // The refresh is skipped while the document has unsaved changes, so the grid is not
            // reloaded over them.
            if (Document.IsDirty)
            {
                return;
            }
            TGrid.RefreshTGrid();
        }

        private void OnSaveDocument()
        {
            // The "Save" command saves the document, and the dock is told afterwards, so it only
            // sees the saved state.
            MenuCommand("Save");
            // Only a dock reached through a Grid parent is notified. Unlike OnPreviewMouseDown, a
            // dock that is the direct parent is not told.
            if (Parent is Grid && ((Grid)Parent).Parent is DatabaseDock)
            {
                ((DatabaseDock) ((Grid) Parent).Parent).OnSaved();
            }
        }
        #endregion
    }
}
