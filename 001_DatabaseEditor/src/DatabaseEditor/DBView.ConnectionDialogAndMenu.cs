/*
 * Holds the parts of the database view that edit connection settings, answer menu commands and
 * update the tag grid and query list. ShowConnectionDialog loads the stored source, provider and
 * connection string from Settings into a connection dialog and, on OK, maps the chosen names back
 * into Settings before calling UpdateDBPath. MenuCommand runs a save only after
 * TGrid.SaveDocuments and the grid's error check pass, then saves the document, writes the grid
 * and clears the undo history. Undo and Redo are passed through to the view's history methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Editors;
using Editors.Controls;
using Kernel;
using Kernel.Helpers;
using Memento;
using Microsoft.Data.ConnectionUI;
using WPFHelpers;

namespace DatabaseEditor
{
	public partial class DBView : INotifyPropertyChanged
	{
		/// <summary>
		/// Renames a group by changing the first '/'-separated part of each matching grid item,
		/// e.g. with startName "A" and newStartName "C", item "A/B" becomes "C/B"; items with
		/// another first part are left alone.
		/// </summary>
		private void RenameGroupItem(string startName, string newStartName)
		{
            bool updated = false;
            foreach (TagsListItem t in TGrid.Items)
            {
                var myKey = StringLine.GetElement(t.Item, 0, '/');
                if (myKey.Equals(startName))
                {
                    t.Item = newStartName + "/" + StringLine.GetElement(t.Item, 1, '/');
                    updated = true;
                }
            }
            // The grid is laid out and refreshed only when at least one item changed, so a rename
            // that matches nothing causes no redraw.
            if (updated == true)
            {
                TGrid.UpdateLayout();
                TGrid.Items.Refresh();
            }
        }
		private void ShowConnectionDialog(object sender, RoutedEventArgs e)
		{
            Microsoft.Data.ConnectionUI.DataConnectionDialog dcd = new Microsoft.Data.ConnectionUI.DataConnectionDialog();
            // A null path is passed when Settings.DBFilePath is empty, so the configuration is
            // built without a file path.
            string configPath = null;
            if (!string.IsNullOrEmpty(Settings.DBFilePath))
            {
                configPath = Settings.DBFilePath;
            }
            Microsoft.Data.ConnectionUI.DataConnectionConfiguration dcs = new Microsoft.Data.ConnectionUI.DataConnectionConfiguration(configPath);
            dcs.LoadConfiguration(dcd);
            // The stored selections are restored only when a connection string was saved before;
            // otherwise the dialog opens with its loaded configuration as is.
            if (Settings.ConnectionString.Length > 0)
            {
                try
                {
                    switch (Settings.SelectedSource)
                    {
                        case DBSource.SqlServer:
                            dcd.SelectedDataSource = DataSource.SqlDataSource;
                            break;
                        case DBSource.SqlServerFile:
                            dcd.SelectedDataSource = DataSource.SqlFileDataSource;
                            break;
                        case DBSource.Oracle:
                            dcd.SelectedDataSource = DataSource.OracleDataSource;
                            break;
                        case DBSource.Access:
                            dcd.SelectedDataSource = DataSource.AccessDataSource;
                            break;
                        case DBSource.Odbc:
                            dcd.SelectedDataSource = DataSource.OdbcDataSource;
                            break;
                        case DBSource.Unspecified:
                            dcd.SelectedDataSource = DataSource.CreateUnspecified();
                            break;
                    }
                    // The provider is not set for these source and provider pairs: SqlClient with
                    // SqlServerFile, OleDB with Access, and Odbc with Odbc; the dialog keeps the
                    // provider it has for them.
                    switch (Settings.SelectedProvider)
                    {
                        case DBProvider.SqlClient:
                            if (Settings.SelectedSource != DBSource.SqlServerFile)
                            {
                                dcd.SelectedDataProvider = DataProvider.SqlDataProvider;
                            }
                            break;
                        case DBProvider.OracleClient:
                            dcd.SelectedDataProvider = DataProvider.OracleDataProvider;
                            break;
                        case DBProvider.OleDB:
                            if (Settings.SelectedSource != DBSource.Access)
                            {
                                dcd.SelectedDataProvider = DataProvider.OleDBDataProvider;
                            }
                            break;
                        case DBProvider.Odbc:
                            if (Settings.SelectedSource != DBSource.Odbc)
                            {
                                dcd.SelectedDataProvider = DataProvider.OdbcDataProvider;
                            }
                            break;
                    }
                    dcd.ConnectionString = Settings.ConnectionString;
                }
                catch (Exception)
                {
                    // If restoring any stored value throws, the partly filled dialog is replaced
                    // by a fresh one with the configuration loaded again, so the user still gets a
                    // usable dialog.
                    dcd = new Microsoft.Data.ConnectionUI.DataConnectionDialog();
                    dcs.LoadConfiguration(dcd);
                }
            }
            // Settings change only when the dialog returns OK; on cancel the stored provider,
            // source and connection string stay as they were.
            if (MockHelper.Mock.notification.DataConnectionDialogShow(dcd) == System.Windows.Forms.DialogResult.OK)
            {
                // Any provider name not listed here is stored as OleDB.
                string providerName = MockHelper.Mock.notification.dcdSelectedDataProvider.Name;
                if (providerName == "System.Data.SqlClient")
                {
                    Settings.SelectedProvider = DBProvider.SqlClient;
                }
                else if (providerName == "Oracle.ManagedDataAccess.Client")
                {
                    Settings.SelectedProvider = DBProvider.OracleClient;
                }
                else if (providerName == "System.Data.Odbc")
                {
                    Settings.SelectedProvider = DBProvider.Odbc;
                }
                else
                {
                    Settings.SelectedProvider = DBProvider.OleDB;
                }
                // Any source name not listed here is stored as Unspecified.
                string sourceName = MockHelper.Mock.notification.dcdSelectedDataSource.Name;
                if (sourceName == "MicrosoftSqlServer")
                {
                    Settings.SelectedSource = DBSource.SqlServer;
                }
                else if (sourceName == "MicrosoftSqlServerFile")
                {
                    Settings.SelectedSource = DBSource.SqlServerFile;
                }
                else if (sourceName == "Oracle")
                {
                    Settings.SelectedSource = DBSource.Oracle;
                }
                else if (sourceName == "MicrosoftAccess")
                {
                    Settings.SelectedSource = DBSource.Access;
                }
                else if (sourceName == "OdbcDsn")
                {
                    Settings.SelectedSource = DBSource.Odbc;
                }
                else
                {
                    Settings.SelectedSource = DBSource.Unspecified;
                }
                Settings.ConnectionString = dcd.ConnectionString;
                UpdateDBPath();
            }
		}
        /// <summary>
        /// Refreshes the query list and, if a query is selected and has tables, makes its first
        /// table the current one.
        /// </summary>
        public void UpdateQueriesList()
        {
            lstQueries.Items.Refresh();
            if (SelectedQuery != null)
            {
                if (SelectedQuery.Tables.Count() > 0)
                {
                    SelectedQuery.Table = SelectedQuery.Tables.First();
                }
            }
        }

		public void MenuCommand(string cmd)
		{
			switch(cmd)
			{
				case "Save":
                case "SaveAs":
                case "SaveAll":
                    // The first SaveDocuments call with false must succeed and the grid must show
                    // no error before anything is saved.
                    if (TGrid.SaveDocuments(Document.Editor.Container, false))
                    { 
                        if(!TGrid.HasError)
                        {
                            // The updated items are copied into a list before the document is
                            // saved, and that list is what SaveGrid later writes.
                            List<TagsListItem> updatedItems = TGrid.UpdatedItems.ToList();
                            if (cmd == "Save" || cmd == "SaveAll")
                            {
                                Document.Save();
                            }
                            else
                            {
                                Document.SaveAs();
                            }
                            // When the save was cancelled the grid is not written and the undo
                            // history is kept.
                            if (!((DBDocument)Document).SaveCancel)
                            {
                                // UpdateGrid is removed from UpdateViewEvent while the grid is
                                // written and added back afterwards, so that handler does not run
                                // during the grid save.
                                TagsGrid.UpdateViewEvent -= TGrid.UpdateGrid;
                                TGrid.CanOrderCollection = false;
                                TGrid.ForceUpdateGroup(document.FullName);
                                TGrid.HostName = ((DBDocument)Document).ConnectionString;
                                TGrid.SaveGrid(updatedItems);
                                TagsGrid.UpdateViewEvent += TGrid.UpdateGrid;
                                if (TGrid.TGCellChanged)
                                {
                                    // IsDirty is cleared only when a grid cell changed.
                                    Document.IsDirty = false;
                                }
                                // The history is cleared after a save, so Undo cannot step back
                                // past the saved state.
                                history.Clear();
                                TGrid.SaveDocuments(Document.Editor.Container, true);
                            }
                        }
                    }
                    // SaveAll refreshes the view even when the save checks failed or the save was
                    // cancelled, since this check sits outside them.
                    if (cmd == "SaveAll")
                    {
                        OnRefresh();
                    }
					break;
                // Commands other than the save commands, Undo and Redo fall through the switch and
                // do nothing.
                case "Undo":
                    Undo();
                    break;
                case "Redo":
                    Redo();
                    break;
			}
		}

    }
}
