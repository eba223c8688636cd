/*
 * Handles the query toolbar of the database view: opening the advanced dialog and adding, renaming
 * and deleting queries of the shown document. Each dialog is shown through
 * MockHelper.Mock.notification. Its window and owner are set first, and the entered name is read
 * from it after AskName. Add, rename and delete register the query with controls.Add and pass the
 * returned index to a memento given to ApplyMemento. Rename and delete wrap their steps between
 * history.BeginCompoundDo and EndCompoundDo. After each change the query combo is rebound, the
 * selection moves, and the Delete and Rename buttons follow the query count.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using DatabaseEditor.Properties;
using Editors.Controls;
using Kernel.Helpers;
using Npgsql;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers;
using WPFHelpers.Dialogs;
using System.Data.OleDb;
using Memento;
using Editors;
using ConfigSuite.ProjectSettings;
using UndoInsertCommands;
using UndoRemoveCommands;
using UndoReplaceCommands;

namespace DatabaseEditor
{
    /// <summary>
    /// Interaction logic for DBView.xaml
    /// </summary>
    public partial class DBView : ScrollViewer, ICommunicationView, INotifyPropertyChanged
    {
        private void OnAdvancedClick(object sender, RoutedEventArgs e)
        {
            // The using block disposes the DBAdvanced window once its modal dialog returns.
            using (var advanced = new DBAdvanced(document))
            {
                advanced.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // The notification helper shows whatever window is stored in these fields, so both
                // must be set before GenericShowDialog.
                MockHelper.Mock.notification.genericWindow = advanced;
                MockHelper.Mock.notification.genericWOwner = MockHelper.Mock.MainWindow;
                MockHelper.Mock.notification.GenericShowDialog();
            }
        }

        private void OnAddQueryClick(object sender, RoutedEventArgs e)
        {
            var nameDlg = new NameDialog();

            DBQuery query;

            MockHelper.Mock.notification.genericWindow = nameDlg;
            MockHelper.Mock.notification.genericWOwner = MockHelper.Mock.MainWindow;
            // AskName returns false when the dialog is cancelled; then nothing changes and the
            // dialog is only disposed.
            if (nameDlg.AskName())
            {
                query = new DBQuery(document);
                query.Name = MockHelper.Mock.notification.nameDlgReturnedName;

                // Names compare with ==, so the check is ordinal and case-sensitive: "Q1" blocks
                // "Q1" but lets "q1" through. On a match the handler calls itself to ask again,
                // and each nested call returns through here.
                foreach (var oldName in document.Queries.Keys)
                {
                    if (oldName == query.Name)
                    {
                        CustomMessageBox.Show(Window.GetWindow(this), string.Format(StringTable.AddTag_InvalidQuery_Error, query.Name, document.Name), StringTable.Notification);
                        OnAddQueryClick(sender, e);
                        return;
                    }
                }

                document.AddQuery(query);

                //Actions History
                int addedIndex = controls.Add(query);
                // The index returned by controls.Add ties this memento to the added query's entry.
                ApplyMemento(new ListItemRemovalMemento(addedIndex, query));

                queries.Add(currentQuery);
                cbNameQuery.ItemsSource = SettingsForCombo.QueriesForCombo;

                // A new query starts on its first table when it has any; otherwise Table is left
                // as it is.
                if (query.Tables.Count() > 0)
                    query.Table = query.Tables.First();

                SelectedQuery = query;

                // The buttons are switched on only on the step from no queries to at least one.
                if (document.Queries.Count > 0 && DeleteButton.IsEnabled == false && RenameButton.IsEnabled == false)
                {
                    DeleteButton.IsEnabled = true;
                    RenameButton.IsEnabled = true;
                }
            }
            nameDlg.Dispose();
        }

        private void OnRenameQueryClick(object sender, RoutedEventArgs e)
        {
            if (currentQuery == null)
            {
                MockHelper.Mock.notification.Show(Window.GetWindow(this), StringTable.DBSelectQuery);
                return;
            }

            NameDialog nameDlg = new NameDialog();
            DBQuery oldSelectedQuery = currentQuery;
            DBQuery newSelectedQuery = currentQuery;

            string oldName = currentQuery.Name;

            nameDlg.setText(oldSelectedQuery.Name);

            MockHelper.Mock.notification.genericWindow = nameDlg;
            MockHelper.Mock.notification.genericWOwner = MockHelper.Mock.MainWindow;
            if (nameDlg.AskName())
            {
                foreach (var name in document.Queries.Keys)
                {
                    // Entering the current name unchanged also matches an existing key and is
                    // rejected here.
                    if (name == MockHelper.Mock.notification.nameDlgReturnedName)
                    {
                        CustomMessageBox.Show(Window.GetWindow(this), StringTable.AddTag_InvalidQuery_Error, StringTable.Notification);
                        // Under unit tests the dialog is not reopened, so a duplicate name simply
                        // ends the rename.
                        if (!ProjectSettingsHandler.IsUnitTest) OnRenameQueryClick(sender, e);
                        return;
                    }
                }

                int renamedIndex = controls.Add(oldSelectedQuery);

                // The memento, removal, rename and tag regrouping are recorded as one compound
                // history step.
                history.BeginCompoundDo();

                ApplyMemento(new ReplaceItemMemento(renamedIndex, newSelectedQuery, oldSelectedQuery.Name, MockHelper.Mock.notification.nameDlgReturnedName));
                document.RemoveQuery(currentQuery);
                document.RenameQuery(newSelectedQuery, MockHelper.Mock.notification.nameDlgReturnedName);

                cbNameQuery.ItemsSource = null;
                // Assigning null first makes the combo rebind even if QueriesForCombo returns the
                // same collection instance.
                cbNameQuery.ItemsSource = SettingsForCombo.QueriesForCombo;

                SelectedQuery = newSelectedQuery;
                // oldName was captured before the dialog, so the grouping can move from the old
                // name to the new one.
                RenameGroupItem(oldName, MockHelper.Mock.notification.nameDlgReturnedName);

                history.EndCompoundDo();
            }
            nameDlg.Dispose();
        }

        private void OnDeleteQueryClick(object sender, RoutedEventArgs e)
        {
            int removedTag = 0;

            // With no selected query there is nothing to delete, and no prompt is shown.
            if (currentQuery == null)
                return;

            if (MockHelper.Mock.notification.Show(Window.GetWindow(this), StringTable.DBView_DeleteQuery_Confirm_Text, StringTable.StudioTreeView_Delete_Confirm_Caption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                removedTag = controls.Add(currentQuery);
                history.BeginCompoundDo();
                ApplyMemento(new InsertItemMemento(removedTag, currentQuery));

                // The name is saved before removal so that the query's tags can be dropped from
                // the grid afterwards.
                string removedName = currentQuery.Name;
                document.RemoveQuery(currentQuery);

                // The selection falls back to the first remaining query in Values order, or to
                // null when the last query was deleted.
                if (document.Queries.Count > 0)
                    SelectedQuery = document.Queries.Values.ToArray()[0];
                else
                    SelectedQuery = null;

                queries.Add(currentQuery);
                cbNameQuery.ItemsSource = SettingsForCombo.QueriesForCombo;

                UpdateTagsGridItems(removedName);
                history.EndCompoundDo();

                // The buttons are switched off only once the last query is gone.
                if (document.Queries.Count == 0 && DeleteButton.IsEnabled && RenameButton.IsEnabled)
                {
                    DeleteButton.IsEnabled = false;
                    RenameButton.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Removes from the tag grid every item whose first '/'-separated segment of Item equals
        /// queryName, so that query's tags are dropped. Items are collected first and removed
        /// afterwards, since TGrid.Items is being enumerated.
        /// </summary>
        public void UpdateTagsGridItems(string queryName)
        {
            var toRemove = new List<TagsListItem>();

            foreach (var currTag in TGrid.Items)
            {
                TagsListItem tt = (TagsListItem)currTag;
                // For example, an Item "Q1/Temp" has segment 0 "Q1", so it is removed when
                // queryName is "Q1". A null queryName throws here, because Equals is called on it.
                if (queryName.Equals(StringLine.GetElement(tt.Item, 0, '/')))
                {
                    toRemove.Add(tt);
                }
            }

            TGrid.RemoveItemsList(toRemove);
        }
    }
}
