/*
 * Connects the tags grid and the database connection panel to the document behind this view. Grid
 * change events become insert, replace or remove mementos, built from where the grid's old and
 * updated tag lists sit in the controls collection, and every change event marks the document
 * dirty. Highlight sends an editor reference either to a tag row, which is selected and scrolled
 * into view, or to one of the status, enable or tags-list fields. The other methods work out the
 * database file path from the connection string or a file dialog, and refill the connection fields
 * from Settings before saving them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using ConfigSuite.Internationalization;
using DatabaseEditor.Objects.Properties;
using Editors;
using Editors.Controls;
using Kernel.Helpers;
using Kernel.Messages;
using Memento.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;
using WPFHelpers;
using WPFHelpers.Controls;


namespace DatabaseEditor
{
    /// <summary>
    /// DBView.xaml 的互動邏輯
    /// </summary>
    public partial class DBView : ScrollViewer, ICommunicationView, INotifyPropertyChanged
    {
        #region Helper Methodes

        /// <summary>
        /// Creates the document property container on first use and caches it in
        /// databaseDocProperty, so later calls return the same instance.
        /// </summary>
        public IPropertyContainer getPropertyForDoc()
        {

            if (databaseDocProperty == null)
                databaseDocProperty = new DatabaseDocProperty((DBDocument)Document);

            return databaseDocProperty;
        }
        #endregion


        private void TGrid_BrowseItem(object sender, RoutedEventArgs e)
        {
            // A sender with no Window ancestor falls back to the main window as the dialog owner;
            // the chosen item is passed back through NewItem on the event args.
            Window o = WPFHelper.GetVisualParent<Window>(sender as Visual);
            if (o == null)
                o = MockHelper.Mock.MainWindow;
            (e as TGRoutedEventArgs).NewItem = this.Document.BrowseItem(o, (e as TGRoutedEventArgs).CurrentItem);
        }

        private void OnTagsGridChanged(object sender, RoutedEventArgs e)
        {
            TagsGrid item = (TagsGrid)sender;
            TGChangedRoutedEventArgs args = (TGChangedRoutedEventArgs)e;
            // Both positions come from the shared controls collection and go into the memento, so
            // that undo and redo can find the lists again.
            int oldIndex = controls.IndexOf(TGrid.oTagsList);
            int newIndex = controls.IndexOf(TGrid.UpdatedItems);
            // No memento is recorded while a cell is still being edited, but the document is
            // marked dirty either way.
            if (!item.IsEditingCell)
            {
                if (args.Action == TGAction.New)
                {
                    TagsGridInsertMemento item1 = new TagsGridInsertMemento(oldIndex,
                        newIndex, TGrid.EditingIndex, false);
                    ApplyMemento(item1);

                }
                else if (args.Action == TGAction.Replaced)
                {
                    // The replace memento keeps the previous tag and item from ItemOldValue so
                    // that the old entry can be restored.
                    TagsGridReplaceMemento item1 = new TagsGridReplaceMemento(oldIndex,
                        newIndex, TGrid.EditingIndex, TGrid.ItemOldValue.Tag, TGrid.ItemOldValue.Item);
                    ApplyMemento(item1);
                }
                else
                {
                    // Any action other than New or Replaced is treated as a removal, placed at the
                    // grid's current SelectedIndex.
                    TagsGridRemoveMemento item1 = new TagsGridRemoveMemento(oldIndex, newIndex,
                        (TGrid as System.Windows.Controls.Primitives.Selector).SelectedIndex, TGrid.ItemOldValue, false);
                    ApplyMemento(item1);

                }
            }
            this.Document.IsDirty = true;
        }

        #region Methodes


        public bool DeleteTGCommunication()
        {
            // The list is copied first so that both saves work on the same snapshot of the items
            // from before the deletion.
            List<TagsListItem> L = new List<TagsListItem>(TGrid.oTagsList);
            // If the first save fails, nothing is deleted and false is returned; the result of the
            // second save, made after deletion with the flag set to true, is not checked.
            if (!TGrid.SaveDocuments(this.Document.Editor.Container, false, L, true))
                return false;
            TGrid.DeleteTGCommunication();
            TGrid.SaveDocuments(this.Document.Editor.Container, true, L, true);
            return true;
        }
        #endregion




        #region Interface implementation
        /// <summary>
        /// Only stores a reference in editorReference; nothing is highlighted when it is set.
        /// </summary>
        public EditorReference LateHighlight
        {
            get { return editorReference; }
            set { editorReference = value; }
        }

        public void Highlight(EditorReference reference)
        {
            // Selection is cleared first, so a reference that matches nothing leaves the grid with
            // no selection.
            this.TGrid.UnselectAllCells();
            if (reference is TagEditorReference)
            {
                this.TGrid.TagsGrid_Highlight(((TagEditorReference)reference).m_sName);
                // A negative SelectedIndex means the tag name was not found, so there is nothing
                // to scroll to.
                if (this.TGrid.SelectedIndex < 0)
                    return;
                if (this.TGrid.Items.Count > this.TGrid.SelectedIndex)
                {
                    this.TGrid.ScrollIntoView(this.TGrid.Items[this.TGrid.SelectedIndex]);
                    return;
                }
                return;
            }
            if (!(reference is DataBaseEditorReference))
                return;
            // Database references are dispatched on their info string; a string that matches none
            // of these branches does nothing.
            if (reference.GetReferenceInfo() == "Status")
            {
                this.tpStatus.GetTextObj().Focus();
                tpStatus.GetTextObj().SelectAll();
                return;
            }
            if (reference.GetReferenceInfo() == "StatusRead")
            {
                this.tpStatusRead.GetTextObj().Focus();
                tpStatusRead.GetTextObj().SelectAll();
                return;
            }
            if (reference.GetReferenceInfo() == "StatusWrite")
            {
                this.tpStatusWrite.GetTextObj().Focus();
                tpStatusWrite.GetTextObj().SelectAll();
                return;
            }
            if (reference.GetReferenceInfo() == "Enable")
            {
                // Logical focus moves to the expression content before the tag expression itself
                // takes keyboard focus.
                FocusManager.SetFocusedElement(this, BControl.expContent());
                BControl.FocusTagExpression();
                return;
            }
            if (reference.GetReferenceInfo() == "Tags List")
            {
                // Like the tag-reference branch above, a tag that is not found leaves no selection
                // and nothing is scrolled.
                this.TGrid.TagsGrid_Highlight(((DataBaseEditorReference)reference).TagName);
                if (this.TGrid.SelectedIndex >= 0)
                    this.TGrid.ScrollIntoView(this.TGrid.Items[this.TGrid.SelectedIndex]);
            }
        }
        #endregion

        #region More methodes


        public void RenameOpenedTagsGrid()
        {
            // Regroups the grid under the document's current full name.
            this.TGrid.ForceUpdateGroup(this.document.FullName);
        }
        #endregion

        #region Document interface

        public void UpdateDBPath()
        {
            if (this.Settings == null)
                return;
            if (Settings.ConnectionString == null)
                return;
            // For example, Provider=X;Data Source="C:\db\a.mdb" gives C:\db\a.mdb. Only the first
            // matching segment is used, and the relative box is unchecked because the path is
            // stored exactly as written. If no segment matches, neither the path nor the box
            // changes.
            string[] strArray = Settings.ConnectionString.Split(';');
            for (int index = 0; index < strArray.Length; ++index)
            {
                if (strArray[index].StartsWith("Data Source="))
                {
                    Settings.DBFilePath = strArray[index].Replace("Data Source=", "").Replace("\"", "");
                    this.m_oRelative.IsChecked = new bool?(false);
                    break;
                }
            }
        }

        #endregion

        private void BrowseDBFile(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = null;
            openFileDialog = new OpenFileDialog();
            openFileDialog.AddExtension = true;

            // The default extension and filter depend on the source type; any other source shows
            // all files.
            if (Settings.SelectedSource == DBSource.Access)
            {
                openFileDialog.DefaultExt = "*.accdb;*.mdb";
                openFileDialog.Filter = "Microsoft Access Databases|*.accdb;*.mdb|All files(*.*)|*.*";
            }
            else if (Settings.SelectedSource == DBSource.SqlServerFile)
            {
                openFileDialog.DefaultExt = "mdf";
                openFileDialog.Filter = "Microsoft SQL Server Databases|*.mdf|All files(*.*)|*.*";
            }
            else
                openFileDialog.Filter = "All files (*.*)|*.*";

            // A stored DBFilePath is preferred over Settings.Path. It is resolved against the
            // project folder, and its directory becomes the dialog's starting folder.
            var fileName = !string.IsNullOrEmpty(Settings.DBFilePath) ? Settings.DBFilePath : Settings.Path;
            string absolutePath = Paths.GetPathAbsolutFromProjectPath(fileName, Settings.Folder);
            if (!string.IsNullOrEmpty(absolutePath))
            {
                absolutePath = System.IO.Path.GetDirectoryName(absolutePath);
            }
            openFileDialog.InitialDirectory = absolutePath;
            openFileDialog.Title = StringTable.DBView_DBFilePathDlgBrowseTitle;

            openFileDialog.ValidateNames = true;
            if (!string.IsNullOrEmpty(fileName))
            {
                var fileAbsPath = Paths.GetPathAbsolutFromProjectPath(fileName,
                     Settings.Folder);
                openFileDialog.FileName = fileAbsPath;
            }

            // The dialog is shown through the mock notification object, and the chosen file name
            // is read back from it; a cancelled dialog or an empty name leaves the settings
            // unchanged.
            MockHelper.Mock.notification.fileDlg = openFileDialog;
            if (MockHelper.Mock.notification.FileShowDialog() != true)
                return;
            if (string.IsNullOrEmpty(MockHelper.Mock.notification.fileDlgFileName))
                return;

            // The chosen file is stored relative to the project folder when IsRelativePath is set.
            // If the stored path still equals the absolute name, the relative box is unchecked.
            Settings.DBFilePath = Paths.GetPathRelativeFromProjectPath(
                MockHelper.Mock.notification.fileDlgFileName, Settings.IsRelativePath,
                     Settings.Folder);

            if (this.Settings.DBFilePath == MockHelper.Mock.notification.fileDlgFileName)
            {
                this.m_oRelative.IsChecked = new bool?(false);
            }
        }


        private void OnPlaceholderClick(object sender, RoutedEventArgs e)
        {
        }

        #region IDocument Implementation

        /// <summary>
        /// Builds a new list from the project's database connection names on every get, so callers
        /// always see the current keys.
        /// </summary>
        public List<string> ConnectionItems
        {
            get
            {
                List<string> lItems = new List<string>();
                foreach (string sString in ConfigSuite.ProjectSettings.ProjectSettingsHandler.DataBaseConnections.Keys)
                {
                    lItems.Add(sString);
                }
                return lItems;
            }
        }

        /// <summary>
        /// Rebinds the combo box to a fresh list, selects the saved connection, copies the path and
        /// connection string into their fields and then saves the settings.
        /// </summary>
        public void UpdateConnectionItems()
        {

            cbConnectionItem.ItemsSource = ConnectionItems;
            cbConnectionItem.SelectedItem = Settings.ConnectionItem;

            dbRPath.Valor = Settings.DBFilePath;
            m_oTextBoxConnString.Valor = Settings.ConnectionString;

            Settings.Save();

        }

        #endregion


    }
}
