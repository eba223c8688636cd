/*
 * Edits a VXL document in WPF: its server IP, server port, action, enable expression and a tags
 * grid. Each property change the document announces is recorded as a memento in an undo/redo
 * history that works over m_oAllControls, and the memento stores the control's index in that list.
 * Saving goes through MenuCommand: the grid saves first, then the document, then the grid is
 * regrouped and saved and the history is cleared. Static TagsGrid events and the TagManager reload
 * event are subscribed in the constructor and unsubscribed in Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using WPFHelpers;
using WPFHelpers.Controls;
using VXLEditor;
using Kernel;
using VXLEditor.Objects.Properties;
using Kernel.Helpers;
using Kernel.Tag;
using System.Windows.Media.Effects;
using Editors.Controls;
using System.ComponentModel;
using Memento;
using Memento.Controls;
using Editors;
using Kernel.Messages;
using VXLEditor.DockableWindows;
using ConfigSuite;
using System.Runtime.InteropServices;
using BoolControlMementos;
using ActionMementos;
using PhiTextBoxTextMementos;
using PhiTextBoxValueMementos;

namespace VXLEditor
{
    /// <summary>
    /// Interaction logic for VXLView.xaml
    /// </summary>
    public partial class VXLView : ScrollViewer, ICommunicationView, INotifyPropertyChanged
    {
        /// <summary>
        /// Signature of the event raised when a click reaches this view while it is hosted in a
        /// VXLDock.
        /// </summary>
        public delegate void SelectDocPropertiesHandler();

        /// <summary>
        /// Raised by VXLView_PreviewMouseDown only after the parent dock has been found, activated
        /// and selected.
        /// </summary>
        public event SelectDocPropertiesHandler SelectDocPropertiesEvent;

        /// <summary>
        /// The command history
        /// </summary>
        UndoRedoHistory<ArrayList> m_oCommandHistory;

        /// <summary>
        /// Document being edited. The Document setter stores null when the value is not a
        /// VXLDocument.
        /// </summary>
        VXLDocument m_oVXLDoc;

        /// <summary>
        /// Created on the first call to getPropertyForDoc and returned on every later call.
        /// </summary>
        VXLDocProperty m_DocProperties;

        /// <summary>
        /// Mementos refer to controls by their position in this list, and the undo history is built
        /// over the same instance.
        /// </summary>
        ArrayList m_oAllControls;
        /// <summary>
        /// Disposed?
        /// </summary>
        bool m_bDisposed = false;

        #region Controls

        #region m_oTextBoxServerIP

        /// <summary>
        /// Reloads the box from the document's ServerIP, so after editing ends the box shows the
        /// value the document holds.
        /// </summary>
        public void m_oTextBoxServerIP_LostFocus(object sender, RoutedEventArgs e)
        {
            m_oTextBoxServerIP.Valor = m_oVXLDoc.ServerIP;
        }

        #endregion

        #endregion

        public VXLView(VXLDocument doc)
        {
            m_oVXLDoc = doc;

            // Property-changing handlers run before the document value changes, so the
            // OnXxxChanging methods read the old value and store it in the undo entry.
            m_oVXLDoc.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.OnPropertyChanging));

            InitializeComponent();

            // The bool control is named from the compiled group name; see EnableControlName for
            // how that name is formed.
            BControl.Name = EnableControlName;

            // The order of the Add calls below fixes the indexes: server IP 0, port 1, actions 2,
            // bool control 3, tag list 4, updated items 5. Inserting or reordering entries shifts
            // the indexes that mementos rely on.
            m_oAllControls = new ArrayList();
            // Create a new Command History 
            m_oCommandHistory = new UndoRedoHistory<ArrayList>(m_oAllControls);

            // Add Controls to all controls list.
            m_oAllControls.Add(m_oTextBoxServerIP);
            m_oAllControls.Add(m_oTextBoxServerPort);
            m_oAllControls.Add(m_oComboboxActions);
            m_oAllControls.Add(BControl);
            m_oAllControls.Add(TGrid.oTagsList);
            m_oAllControls.Add(TGrid.UpdatedItems);

            m_oTextBoxServerIP.LostFocus += new RoutedEventHandler(m_oTextBoxServerIP_LostFocus);
            
            TGrid.InitializeTagsGrid(m_oVXLDoc.FullName, m_oVXLDoc.Editor.Server);
            TGrid.HostName = m_oVXLDoc.ServerIP;

            // These are static registrations, so each one needs the matching Unregister call in
            // Dispose. A new delegate for the same target and method compares equal, so Dispose
            // can remove them.
            TagsGrid.RegisterUpdateView(new TagsGrid.UpdateView(TGrid.UpdateGrid));
            TagsGrid.RegisterRefreshEvent(new TagsGrid.Refresh(TGrid.RefreshTGrid));
            TagsGrid.RegisterSaveDocumentEvent(new TagsGrid.SaveDocument(this.FinishSave));

            // The handler posts the refresh through the Dispatcher, so the grid is refreshed on
            // the view's UI thread.
            Kernel.Tag.TagManager.RegisterOnTagManagerReloaded(this.OnTagManagerReloaded);

            PreviewMouseDown += new MouseButtonEventHandler(VXLView_PreviewMouseDown);
        }

        void OnTagManagerReloaded(string e)
        {
            Dispatcher.BeginInvoke(new Action(this.RefreshTagList));
        }

        private void RefreshTagList()
        {
            this.TGrid.RefreshTGrid();
        }

        /// <summary>
        /// This routed event is a lock-down on the parent container
        /// to force the parent container to set the focus on this
        /// document when the parent gets focus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void VXLView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The view may sit directly in a VXLDock or inside a Grid held by one, so both layouts
            // are checked. Any other parent means nothing is activated and the event is not
            // raised.
            VXLDock parent = null;
            if (this.Parent is Grid)
                parent = (this.Parent as Grid).Parent as VXLDock;
            else parent = this.Parent as VXLDock;

            if (parent != null)
            {
                parent.Activate();
                parent.Manager.SelectDocument(parent);

                if (this.SelectDocPropertiesEvent != null)
                    SelectDocPropertiesEvent();
            }
        }

        public void Remote_GotFocus(object sender, RoutedEventArgs e)
        {
            m_oTextBoxServerIP.SelectAll();
        }

        /// <summary>
        /// Returns false only when the name equals the current document's name and no file with
        /// that name is found under the VXL path. Any other name returns true without looking on
        /// disk. For example, "A" for document "A" with no file gives false, and "B" gives true.
        /// </summary>
        private bool DocumentNameExist(string oFileName)
        {
            if (oFileName.CompareTo(Document.Name) == 0)
            {
                IList<string> fileNames = new List<string>();
                // Lists documents with the editor's extension, subfolders included, into
                // fileNames.
                Paths.GetDocumentsWithSubFolders(Paths.VXLPath, fileNames, "*." + Document.Editor.Extention, "");

                if (!fileNames.Contains(Document.Name))
                    return false;
            }
            return true;
        }

        private void FinishSave()
        {
            // Runs the document and grid save and the history reset, then notifies the hosting
            // dock when the view sits inside a Grid in a VXLDock.
            MenuCommand("Save");

            // When the view is not inside Grid and VXLDock, the save still runs but no dock is
            // notified.
            if (!(this.Parent is Grid))
                return;

            if (!(((Grid)this.Parent).Parent is VXLDock))
                return;

            ((VXLDock)((Grid)this.Parent).Parent).OnSaved();
        }

        /// <summary>
        /// Uses the sender's Window ancestor as dialog owner, or the application's main window if
        /// none is found. The chosen item is returned to the grid through the event args' NewItem.
        /// </summary>
        private void BrowseItem(object sender, RoutedEventArgs e)
        {
            Window parent = WPFHelper.GetVisualParent<Window>(sender as Visual);
            if (parent == null)
                parent = System.Windows.Application.Current.MainWindow;

            ((TGRoutedEventArgs) e).NewItem = Document.BrowseItem(parent, ((TGRoutedEventArgs) e).CurrentItem);
        }

        #region ICommunicationView Members

        public System.Windows.FrameworkElement Container
        {
            get { return this; }
        }

        public IDocument Document
        {
            get { return m_oVXLDoc; }
            set { m_oVXLDoc = value as VXLDocument; }
        }

        public string EnableControlName
        {
            get
            {
                // Group name derived from the document's full name relative to the editor's
                // document directory.
                string groupName = Paths.ReturnCompiledGroupName(m_oVXLDoc.FullName, m_oVXLDoc.Editor.DocDirectory);

                // With no group name, the enable control name is the empty string.
                if (string.IsNullOrEmpty(groupName))
                    return "";

                // For underscore
                if (char.IsDigit(groupName[0])) groupName = "_" + groupName;

                // For example, group "3Pumps" gives "_3Pumps_Enable" and group "Main" gives
                // "Main_Enable". The underscore keeps the name from starting with a digit, which a
                // WPF element Name does not accept.
                return (groupName + "_Enable");
            }
        }

        public VXLDocument Settings
        {
            get { return m_oVXLDoc; }
        }

        public void UpdateData()
        {
            Keyboard.Focus(this);
        }

        public void MenuCommand(string cmd)
        {
            switch (cmd)
            {
                case "Save":
                case "SaveAll":
                case "SaveAs":
                    // The first grid save runs with false. If it fails, neither the document nor
                    // the grid is saved and the history is kept.
                    if (!TGrid.SaveDocuments(Document.Editor.Container, false))
                        return;

                    // Copies the pending updated items before the document is saved, and SaveGrid
                    // receives this copy.
                    List<TagsListItem> items = new List<TagsListItem>();

                    foreach (TagsListItem item in TGrid.UpdatedItems)
                    {
                        items.Add(item);
                    }

                    if (cmd == "SaveAs")
                        Document.SaveAs();
                    else
                        Document.Save();

                    // If the save was cancelled, the grid and the undo history are left as they
                    // were.
                    if (((VXLDocument)Document).SaveCancel)
                        return;

                    // The grid's UpdateGrid handler is detached while the grid is regrouped and
                    // saved, and reattached after SaveGrid.
                    TagsGrid.UpdateViewEvent -= new TagsGrid.UpdateView(TGrid.UpdateGrid);
                    TGrid.CanOrderCollection = false;
                    // Reset the grouping group.
                    TGrid.ForceUpdateGroup(m_oVXLDoc.FullName);
                    TGrid.HostName = m_oVXLDoc.ServerIP;
                    TGrid.SaveGrid(items);
                    TagsGrid.RegisterUpdateView(new TagsGrid.UpdateView(TGrid.UpdateGrid));

                    // The dirty flag is cleared here only when the grid reports a changed cell.
                    if (TGrid.TGCellChanged)
                        Document.IsDirty = false;

                    // Clearing the history means undo cannot reach past a save.
                    m_oCommandHistory.Clear();
                    // The second grid save runs with true, after the document and grid have been
                    // saved.
                    TGrid.SaveDocuments(Document.Editor.Container, true);
                    break;

                case "Undo":
                    Undo();
                    break;

                case "Redo":
                    Redo();
                    break;
            }
        }

        public void Undo()
        {
            if (!m_oCommandHistory.CanUndo) return;

            m_oCommandHistory.Undo();

            // Dirtiness is recomputed by the history for this document after an undo, while Redo
            // always marks the document dirty.
            m_oCommandHistory.ClearIsDirty(this.m_oVXLDoc);
        }

        public void Redo()
        {
            if (!m_oCommandHistory.CanRedo) return;

            m_oCommandHistory.Redo();

            m_oVXLDoc.IsDirty = true;
        }

        void OnPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Only these four property names create undo entries; changes to other properties are
            // not recorded.
            if (string.Compare(e.PropertyName, "ServerIP") == 0) 
                this.OnServerIPChanging();
            else if (string.Compare(e.PropertyName, "ServerPort") == 0)
                this.OnServerPortChanging();
            else if (string.Compare(e.PropertyName, "Action") == 0)
                this.OnActionChanging();
            else if (string.Compare(e.PropertyName, "Enable") == 0)
                this.OnEnableChanging();
        }

        void FixHistory(IMemento<ArrayList> command)
        {
            // Changes made while the history is applying an undo or redo are not recorded again.
            // Without this check, each undo would push a new command.
            if (!m_oCommandHistory.InUndoRedo)
                m_oCommandHistory.Do(command);
        }

        void OnServerIPChanging()
        {
            // Stores the control's list index with the document's value from before the change.
            PhiTextBoxValueMemento oChange = new PhiTextBoxValueMemento(m_oAllControls.IndexOf(this.m_oTextBoxServerIP), this.m_oVXLDoc.ServerIP);
            FixHistory(oChange);
        }

        void OnServerPortChanging()
        {
            PhiTextBoxTextMemento oChange = new PhiTextBoxTextMemento(m_oAllControls.IndexOf(this.m_oTextBoxServerPort), this.m_oVXLDoc.ServerPort);
            FixHistory(oChange);
        }

        void OnActionChanging()
        {
            // The action enum value is stored as an int for the combo box memento.
            ComboBoxSelectionMemento oChange = new ComboBoxSelectionMemento(m_oAllControls.IndexOf(this.m_oComboboxActions), (int)m_oVXLDoc.Action);
            FixHistory(oChange);
        }

        void OnEnableChanging()
        {
            BoolControlMemento oChange = new BoolControlMemento(m_oAllControls.IndexOf(this.BControl), m_oVXLDoc.Enable);
            FixHistory(oChange);
        }
        #endregion

        public IPropertyContainer getPropertyForDoc()
        {
            if (m_DocProperties == null)
                m_DocProperties = new VXLDocProperty(m_oVXLDoc);
            return m_DocProperties;
        }

        #region ICommunicationView Members

        /// <summary>
        /// Late highlighting is not supported: the getter returns null and the setter ignores the
        /// value.
        /// </summary>
        public Kernel.Messages.EditorReference LateHighlight
        {
            get
            {
                return null;
            }
            set
            {
                // Do nothing
            }
        }

        #endregion

        #region ICommunicationView Members

        public int UndoCount
        {
            get { return m_oCommandHistory.UndoCount; }
        }

        public int RedoCount
        {
            get { return m_oCommandHistory.RedoCount; }
        }

        #endregion

        #region IOPCDocument Members

        public string ServerIP
        {
            get { return m_oVXLDoc.ServerIP; }
            set
            {
                // Setting an equal value is skipped, so no property-changing notification and no
                // undo entry are produced. The ServerPort setter below has no such check.
                if (string.Compare(value,m_oVXLDoc.ServerIP)==0) return;
                m_oVXLDoc.ServerIP = value;
            }
        }

        public string Enable
        {
            get { return m_oVXLDoc.Enable; }
            set
            {
                if (string.Compare(value, m_oVXLDoc.Enable) == 0) return;
                m_oVXLDoc.Enable = value;
            }
        }

        public ushort ServerPort
        {
            get { return m_oVXLDoc.ServerPort; }
            set
            {
                m_oVXLDoc.ServerPort = value;
            }
        }
        
        /// <summary>
        /// The accessors are empty, so handlers added here are dropped and never called.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { }
            remove { }
        }

        #endregion

        public void Highlight(EditorReference reference)
        {
            // Any previous cell selection is cleared before the new reference is shown, even when
            // the reference matches no case.
            TGrid.UnselectAllCells();

            if (reference is TagEditorReference)
                TGrid.TagsGrid_Highlight(((TagEditorReference)reference).m_sName);
            else if (reference is VXLEditorReference)
            {
                // For a VXL reference, "Enabled" moves focus to the enable expression. Otherwise a
                // non-empty tag name highlights that tag in the grid.
                if (reference.GetReferenceInfo() == "Enabled")
                {
                    // The enable reference is focused through the bool control's expression box.
                    FocusManager.SetFocusedElement(this, this.BControl.expContent());
                    this.BControl.FocusTagExpression();
                }
                else if (!string.IsNullOrEmpty(((VXLEditorReference)reference).TagName))
                    TGrid.TagsGrid_Highlight(((VXLEditorReference)reference).TagName);
            }
        }

        /// <summary>
        /// Adds an undo entry only when the grid is not editing a cell. The document is marked
        /// dirty in every case.
        /// </summary>
        void TGrid_OnChange(object sender, RoutedEventArgs e)
        {
            TagsGrid oTG = (TagsGrid)sender;
            TGChangedRoutedEventArgs oTGEvent = (TGChangedRoutedEventArgs)e;

            // Index of the Tag list
            int iListIndex = m_oAllControls.IndexOf(TGrid.oTagsList);
            // Index of the updated list
            int iUpdatedIndex = m_oAllControls.IndexOf(TGrid.UpdatedItems);

            if (!oTG.IsEditingCell)
            {
                // Any action other than New or Replaced is treated as a removal at the selected
                // index.
                if (oTGEvent.Action == TGAction.New)
                {
                    // Insert memento for the row at the grid's editing index.
                    TagsGridInsertMemento oInsert = new TagsGridInsertMemento(iListIndex, iUpdatedIndex, TGrid.EditingIndex, false);
                    FixHistory(oInsert);
                }
                // Handle the paste and clear change
                else if (oTGEvent.Action == TGAction.Replaced)
                {
                    // Stores the previous tag and item at the editing index so undo can put them
                    // back.
                    TagsGridReplaceMemento oReplace = new TagsGridReplaceMemento(iListIndex, iUpdatedIndex, TGrid.EditingIndex, TGrid.ItemOldValue.Tag, TGrid.ItemOldValue.Item);
                    FixHistory(oReplace);
                }
                // Handle the delete.
                else
                {
                    // Uses the selected index and the previous item value to restore the removed
                    // row.
                    TagsGridRemoveMemento oRemove = new TagsGridRemoveMemento(iListIndex, iUpdatedIndex, TGrid.SelectedIndex, TGrid.ItemOldValue, false);
                    FixHistory(oRemove);
                }
            }

            Document.IsDirty = true;
        }

        public bool DeleteTGCommunication()
        {
            // A copy of the tag list is taken before deletion, and the same copy is passed to both
            // save calls.
            List<TagsListItem> li = new List<TagsListItem>(TGrid.oTagsList);

            // If the first save fails, nothing is deleted and false is returned.
            if (!TGrid.SaveDocuments(Document.Editor.Container, false, li, true))
                return false;

            TGrid.DeleteTGCommunication();
            TGrid.SaveDocuments(Document.Editor.Container, true, li, true);
            return true;
        }

        public void RenameOpenedTagsGrid()
        {
            // Regroups the grid under the document's current full name.
            TGrid.ForceUpdateGroup(m_oVXLDoc.FullName);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first dispose.
            if (m_bDisposed) return;
            if (disposing)
            {
                // New delegates for the same target and method are equal to the ones registered in
                // the constructor, so these calls remove them.
                TagsGrid.UnregisterUpdateView(new TagsGrid.UpdateView(TGrid.UpdateGrid));
                TagsGrid.UnregisterRefreshEvent(new TagsGrid.Refresh(TGrid.RefreshTGrid));
                TagsGrid.UnregisterSaveDocumentEvent(new TagsGrid.SaveDocument(this.FinishSave));
                Kernel.Tag.TagManager.UnregisterOnTagManagerReloaded(this.OnTagManagerReloaded);

                this.m_oTextBoxServerIP.LostFocus -= new RoutedEventHandler(m_oTextBoxServerIP_LostFocus);
                this.PreviewMouseDown -= new MouseButtonEventHandler(VXLView_PreviewMouseDown);

                if(m_oCommandHistory != null)
                {
                    m_oCommandHistory.Clear();
                    m_oCommandHistory = null;
                }
                if (m_oAllControls != null)
                    m_oAllControls.Clear();
                m_oAllControls = null;

                // The view disposes the document it was given and stops listening to its property
                // changes.
                if(m_oVXLDoc != null)
                {
                    m_oVXLDoc.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.OnPropertyChanging));
                    m_oVXLDoc.Dispose();
                    m_oVXLDoc = null;
                }

                TGrid.Dispose();
            }

            m_bDisposed = true;
        }

        #endregion
    }
}
