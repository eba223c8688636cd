/*
 * Lets the user view, add, edit, rename, remove, export and import the project's database
 * connections before they are written back to ProjectSettingsHandler. The constructor copies the
 * settings into dbcItems, a map from name to a list with seven slots: connection string, data
 * source name, provider name, relative-path flag, table suffix, default-suffix flag and stored
 * relative path. Every editing handler changes dbcItems, re-sorts it where order can change,
 * rebuilds baseItens as the list box source, sets _editsMade and then redraws the property grid
 * through lbItens_SelectionChanged. Ok_Click, or a Yes at the save prompt in OnClosing, assigns
 * dbcItems back to the settings, while renames are collected in toRename for the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using System.Collections.ObjectModel;
using Microsoft.Data.ConnectionUI;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Messages;
using WPFHelpers.MockHelper;

namespace Suite.Dialogs
{
    public partial class DataBaseConnectionsDlg : System.Windows.Window, IDisposable
    {
        /// <summary>
        /// True while dbcItems holds changes not yet written to the settings; OnClosing asks to
        /// save only when it is set, and Ok_Click clears it.
        /// </summary>
        private bool _editsMade = false;
        /// <summary>
        /// Names shown in lbItens; it is rebuilt from dbcItems' keys after every change rather than
        /// edited in place, so its order is the order of the dictionary at that moment.
        /// </summary>
        private ObservableCollection<string> baseItens;
        /// <summary>
        /// Entries whose list does not have seven slots are skipped by the grid, edit and rename
        /// handlers; export and CheckRelativePath also accept a four-slot form.
        /// </summary>
        private Dictionary<string, List<string>> dbcItems = new Dictionary<string, List<string>>();
        /// <summary>
        /// Maps the name a connection had when the dialog opened to its current name; the caller
        /// reads it after the dialog closes, and btRemove_Click uses it to find a renamed item's
        /// original name.
        /// </summary>
        public Dictionary<string, string> toRename = new Dictionary<string, string>();
        /// <summary>
        /// Filled by the caller with original connection names; a name found here makes
        /// btRemove_Click show the in-use confirmation text instead of the plain one.
        /// </summary>
        public List<string> itemsInUse = new List<string>();
        private bool _disposedValue = false;

        /// <summary>
        /// project is used only to pick the window image. baseItens is built after
        /// CheckRelativePath and Sort, so the list starts with the final set of names in sorted
        /// order.
        /// </summary>
        public DataBaseConnectionsDlg(string project = "Suite")
        {
            InitializeComponent();
            WPFHelpers.ConfigurationHelper.SetWindowImage(this, project);
            // Hooking Closing sends every way of closing, Cancel included, through the
            // unsaved-changes prompt.
            Closing += OnClosing;

            foreach (string item in ProjectSettingsHandler.DataBaseConnections.Keys)
            {
                List<string> dbcItem = new List<string>();
                if (ProjectSettingsHandler.DataBaseConnections.TryGetValue(item, out dbcItem))
                {
                    dbcItems.Add(item, dbcItem);
                }
            }
            CheckRelativePath();
            dbcItems = Sort();

            baseItens = new ObservableCollection<string>(dbcItems.Keys);
            lbItens.ItemsSource = baseItens;
            Loaded += OnLoaded;
        }
        /// <summary>
        /// Brings the window to the front on its first load, then unhooks itself so later Loaded
        /// events do not activate it again.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.Activate();
            this.Loaded -= OnLoaded;
        }
        #region Event Methods

        /// <summary>
        /// Rebuilds the right-hand grid for the selected connection, one row per property with the
        /// label in column 1 and the value in column 3. Other handlers call it with null event
        /// args, which it never reads. Nothing is drawn when no item is selected or the entry lacks
        /// seven slots.
        /// </summary>
        private void lbItens_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            List<string> dbcItemData;
            gPropGrid.Children.Clear();
            gPropGrid.RowDefinitions.Clear();
            if (lbItens.SelectedItem != null)
            {
                dbcItemData = new List<string>();
                dbcItems.TryGetValue(lbItens.SelectedItem.ToString(), out dbcItemData);
                if (dbcItemData != null && dbcItemData.Count == 7)
                {
                    List<string> properties = new List<string>();
                    properties.Add(ConfigSuite.Internationalization.StringTable.DataBaseConnDlg_Type + dbcItemData[1]);
                    // Each ';'-separated part of the connection string becomes its own row, so
                    // "Provider=P;Data Source=D:\a.mdb" adds rows "Provider" and "Data Source"; a
                    // trailing ';' adds an empty row.
                    string[] connectionParts = dbcItemData[0].Split(';');
                    for (int i = 0; i < connectionParts.Length; i++)
                    {
                        properties.Add(connectionParts[i]);
                    }
                    // The relative-path row is shown only for the two file-based source types.
                    if (dbcItemData[1].Equals("MicrosoftAccess") || dbcItemData[1].Equals("MicrosoftSqlServerFile"))
                    {
                        properties.Add(dbcItemData[3] == "true" ? "RelativePath=True" : "RelativePath=False");
                    }
                    properties.Add("TableSuffix=" + dbcItemData[4]);
                    properties.Add(dbcItemData[5] == "true" ? "DefaultSuffix=True" : "DefaultSuffix=False");
                    // For relative entries the third row, which is the second connection-string
                    // part (Data Source in the example above), is replaced so the grid shows the
                    // stored relative path from slot 6.
                    if (dbcItemData[3] == "true")
                    {
                        properties[2] = "Data Source=" + dbcItemData[6];
                    }

                    for (int row = 0; row < properties.Count; row++)
                    {
                        string item = properties[row];
                        #region Left Side Data
                        // Splits on the first '=' only: "Password=a=b" gives label "Password" and
                        // value "a=b"; text without '=' becomes a label with an empty value and no
                        // colon.
                        string data = item.Contains("=") ? item.Remove(item.IndexOf("=")) : item;
                        string dataItem = item.Contains("=") ? item.Remove(0, item.IndexOf("=") + 1) : "";
                        #endregion
                        #region Right Side Data
                        TextBlock tbProperty = new TextBlock();
                        tbProperty.Text = Format(data) + (dataItem == "" ? "" : ": ");
                        tbProperty.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        Grid.SetRow(tbProperty, row);
                        Grid.SetColumn(tbProperty, 1);
                        if (row == 0)
                        {
                            Grid.SetColumnSpan(tbProperty, 1);
                        }
                        #endregion

                        #region Value
                        TextBlock mainParam = new TextBlock();
                        // Labels are compared trimmed and upper-cased, so "pwd" and " Password"
                        // are masked too; for these keys the real value is never placed in the
                        // cell or its tooltip.
                        string key = data.Trim().ToUpper();
                        if (key == "PASSWORD" || key == "PWD" || key == "JET OLEDB:DATABASE PASSWORD")
                        {
                            mainParam.Text = "*****";
                        }
                        else if (!string.IsNullOrWhiteSpace(dataItem))
                        {
                            mainParam.Text = dataItem.Trim();
                            mainParam.ToolTip = dataItem.Trim();
                        }
                        mainParam.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        Grid.SetRow(mainParam, row);
                        Grid.SetColumn(mainParam, 3);
                        #endregion

                        // One row definition is added per property, keeping Grid row indexes equal
                        // to positions in properties.
                        RowDefinition rowDefinition = new RowDefinition();
                        rowDefinition.MinHeight = 20;
                        gPropGrid.RowDefinitions.Add(rowDefinition);
                        gPropGrid.Children.Add(tbProperty);
                        gPropGrid.Children.Add(mainParam);
                    }
                    gPropGrid.UpdateLayout();
                }
            }
        }
        /// <summary>
        /// F2 and Delete reuse the Rename and Remove button handlers with the list as sender; other
        /// keys pass through untouched.
        /// </summary>
        private void lbItens_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
            {
                btRename_Click(sender, new RoutedEventArgs());
            }
            else if (e.Key == Key.Delete)
            {
                btRemove_Click(sender, new RoutedEventArgs());
            }

        }
        private void lbItens_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ChangeValue(sender, new RoutedEventArgs());
        }
        /// <summary>
        /// Reopens the connection dialog prefilled from the selected entry and, on OK, replaces its
        /// connection string, source and provider while keeping its flags and suffix.
        /// </summary>
        private void ChangeValue(object sender, RoutedEventArgs e)
        {
            List<string> data = null;
            string name;
            string isRelativePath;
            string suffix;
            string isDefCon;
            string connectionString;
            if (lbItens.SelectedItem == null) return;

            name = lbItens.SelectedItem.ToString();
            data = new List<string>();
            dbcItems.TryGetValue(name, out data);
            if (data == null || data.Count != 7) return;

            isRelativePath = data[3];
            suffix = data[4];
            isDefCon = data[5];
            connectionString = data[0];

            string dataSourcePath = "";
            // The last "Data Source=" part wins and its quotes are removed; the result is "" when
            // there is none and is used only to seed DataConnectionConfiguration.
            string[] connectionParts = connectionString.Split(';');
            for (int i = 0; i < connectionParts.Length; i++)
            {
                if (connectionParts[i].StartsWith("Data Source="))
                {
                    dataSourcePath = connectionParts[i].Replace("Data Source=", "").Replace("\"", "");
                }
            }

            DataConnectionDialog dcd = new DataConnectionDialog();
            // The fallback configuration uses the project path with its last character dropped;
            // ProjectPath must not be empty, or Remove throws outside the try. If the
            // data-source-based constructor throws, this fallback is kept.
            DataConnectionConfiguration dcc = new DataConnectionConfiguration(Kernel.Helpers.Paths.ProjectPath.Remove(Kernel.Helpers.Paths.ProjectPath.Length - 1));
            try
            {
                dcc = new DataConnectionConfiguration(dataSourcePath);
            }
            catch
            {
            }
            dcc.LoadConfiguration(dcd);

            // An empty stored connection string leaves the dialog at its loaded defaults.
            if (!string.IsNullOrEmpty(connectionString))
            {
                try
                {
                    // Both spellings of each source are accepted, e.g. "Access" and
                    // "MicrosoftAccess"; an unknown name selects an unspecified source.
                    switch (data[1])
                    {
                        case "Odbc":
                        case "OdbcDsn":
                            dcd.SelectedDataSource = Microsoft.Data.ConnectionUI.DataSource.OdbcDataSource;
                            break;
                        case "Access":
                        case "MicrosoftAccess":
                            dcd.SelectedDataSource = Microsoft.Data.ConnectionUI.DataSource.AccessDataSource;
                            break;
                        case "Oracle":
                            dcd.SelectedDataSource = Microsoft.Data.ConnectionUI.DataSource.OracleDataSource;
                            break;
                        case "SqlServer":
                        case "MicrosoftSqlServer":
                            dcd.SelectedDataSource = Microsoft.Data.ConnectionUI.DataSource.SqlDataSource;
                            break;
                        case "PostgresSQL":
                            dcd.SelectedDataSource = Microsoft.Data.ConnectionUI.DataSource.PostgresDataSourceSQL;
                            break;
                        case "SqlServerFile":
                        case "MicrosoftSqlServerFile":
                            dcd.SelectedDataSource = Microsoft.Data.ConnectionUI.DataSource.SqlFileDataSource;
                            break;
                        default:
                            dcd.SelectedDataSource = Microsoft.Data.ConnectionUI.DataSource.CreateUnspecified();
                            break;
                    }
                    // A provider is set only where the source does not already fix it: an OdbcDsn
                    // source with an Odbc provider, for example, leaves SelectedDataProvider
                    // untouched. Unknown provider names set nothing.
                    switch (data[2])
                    {
                        case "Odbc":
                        case "System.Data.Odbc":
                            if (data[1] != "OdbcDsn")
                            {
                                dcd.SelectedDataProvider = Microsoft.Data.ConnectionUI.DataProvider.OdbcDataProvider;
                            }
                            break;
                        case "OleDB":
                        case "System.Data.OleDb":
                            if (data[1] != "MicrosoftAccess")
                            {
                                dcd.SelectedDataProvider = Microsoft.Data.ConnectionUI.DataProvider.OleDBDataProvider;
                            }
                            break;
                        case "SqlClient":
                        case "System.Data.SqlClient":
                            if (data[1] != "MicrosoftSqlServerFile")
                            {
                                dcd.SelectedDataProvider = Microsoft.Data.ConnectionUI.DataProvider.SqlDataProvider;
                            }
                            break;
                        case "PostgresSQL":
                            if (data[1] != "PostgresSQL")
                            {
                                dcd.SelectedDataProvider = Microsoft.Data.ConnectionUI.DataProvider.PostgresSQLDataProvider;
                            }
                            break;
                        case "OracleClient":
                        case "Oracle.ManagedDataAccess.Client":
                            dcd.SelectedDataProvider = Microsoft.Data.ConnectionUI.DataProvider.OracleDataProvider;
                            break;
                    }
                    dcd.ConnectionString = connectionString;
                }
                catch (Exception)
                {
                    dcd = new DataConnectionDialog();
                    dcc.LoadConfiguration(dcd);
                }
            }

            // The saved source and provider names are read from Mock.notification after the dialog
            // closes, not from dcd.
            if (Mock.notification.DataConnectionDialogShow(dcd) == System.Windows.Forms.DialogResult.OK)
            {
                List<string> newData = new List<string>
                {
                    dcd.ConnectionString,
                    Mock.notification.dcdSelectedDataSource.Name,
                    Mock.notification.dcdSelectedDataProvider.Name,
                    isRelativePath,
                    suffix,
                    isDefCon
                };
                string relativePath = "";
                // The relative path is recomputed from the new connection string, so a changed
                // Data Source updates slot 6; for absolute entries slot 6 becomes "".
                if (isRelativePath == "true")
                {
                    relativePath = Kernel.Helpers.Paths.GetPathRelativeFromProjectPath(GetRelativePath(dcd.ConnectionString), true, Kernel.Helpers.Paths.ProjectPath);
                }
                newData.Add(relativePath);
                dbcItems.Remove(name);
                dbcItems.Add(name, newData);
                dbcItems = Sort();
                baseItens = new ObservableCollection<string>(dbcItems.Keys);
                lbItens.ItemsSource = baseItens;
                lbItens.Items.Refresh();
                _editsMade = true;
            }
            // Runs whether or not OK was pressed, so the grid always reflects the current
            // selection.
            lbItens_SelectionChanged(sender, null);
        }

        /// <summary>
        /// Returns the value of the last part starting exactly with "Data Source=" (case-sensitive,
        /// no leading space), with all double quotes removed, or "" when none matches; the argument
        /// must be a string or the cast throws. "Provider=X;Data Source=\"C:\d.mdb\"" yields
        /// C:\d.mdb.
        /// </summary>
        private static string GetRelativePath(object olddb)
        {
            string the_path = "";
            string[] parts = ((string)olddb).Split(';');
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].StartsWith("Data Source="))
                {
                    the_path = parts[i].Replace("Data Source=", "").Replace("\"", "");
                }
            }
            return the_path;
        }
        /// <summary>
        /// Turns a property key into a label: splits on '_' and spaces, drops empty pieces,
        /// upper-cases each piece's first character and joins with single spaces, so "data_source
        /// name" becomes "Data Source Name"; the rest of each piece keeps its case.
        /// </summary>
        private string Format(string a)
        {
            string[] spt = a.Trim().Split(new string[2] { "_", " " }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < spt.Length; i++)
            {
                if (!string.IsNullOrEmpty(spt[i]))
                {
                    spt[i] = spt[i][0].ToString().ToUpper() + spt[i].Substring(1);
                }
            }
            return string.Join<string>(' ', spt);
        }
        /// <summary>
        /// On a successful Insert the list is re-sorted, rebound and marked as edited.
        /// </summary>
        private void btAdd_Click(object sender, RoutedEventArgs e)
        {
            if (Insert(this, dbcItems))
            {
                dbcItems = Sort();
                baseItens = new ObservableCollection<string>(dbcItems.Keys);
                lbItens.ItemsSource = baseItens;
                lbItens.Items.Refresh();
                _editsMade = true;
            }
            lbItens_SelectionChanged(sender, null);
        }
        /// <summary>
        /// Static so any owner window can add a connection to any dictionary. Returns false only
        /// when the connection dialog is not accepted; otherwise one new seven-slot entry is added
        /// and true is returned.
        /// </summary>
        public static bool Insert(Window owner, Dictionary<string, List<string>> dbcItems)
        {
            DataConnectionDialog dcd = new DataConnectionDialog();
            new DataConnectionConfiguration(null).LoadConfiguration(dcd);
            if (Mock.notification.DataConnectionDialogShow(dcd) != System.Windows.Forms.DialogResult.OK)
            {
                return false;
            }

            int index = 1;
            string name = "";
            // The base name comes from the chosen data source; an unknown source uses
            // "DataBaseConnection".
            switch (Mock.notification.dcdSelectedDataSource.Name)
            {
                case "MicrosoftSqlServer":
                    name = "SQLServer";
                    break;
                case "MicrosoftSqlServerFile":
                    name = "SQLServerFile";
                    break;
                case "Oracle":
                    name = "OracleDB";
                    break;
                case "MicrosoftAccess":
                    name = "AccessFile";
                    break;
                case "OdbcDsn":
                    name = "ODBC";
                    break;
                case "PostgresSQL":
                    name = "PostgresSQL";
                    break;
                default:
                    name = "DataBaseConnection";
                    break;
            }

            List<string> value = new List<string>();
            value.Add(dcd.ConnectionString);
            value.Add(Mock.notification.dcdSelectedDataSource.Name);
            value.Add(Mock.notification.dcdSelectedDataProvider.Name);
            string isRelativePath = "false";
            string isDefaultSuffix = "true";
            bool isAccess = value[1].Equals("MicrosoftAccess") || value[1].Equals("MicrosoftSqlServerFile");
            // Picks the first free three-digit number: with SQLServer001 and SQLServer002 present,
            // the name becomes SQLServer003. Past 999 the number is written unpadded, e.g.
            // SQLServer1000.
            while (dbcItems.ContainsKey(name + index.ToString().PadLeft(3, '0')))
            {
                index++;
            }
            name += index.ToString().PadLeft(3, '0');
            // The table suffix defaults to the project-file value and is replaced only when the
            // naming dialog is accepted with its default-suffix option off.
            string suffix = Kernel.Helpers.Paths.ProjectFile;

            DBConnRenameDlg dbConnRenameDlg = new DBConnRenameDlg(name, isAccess, false, false, dbcItems.Keys.ToList(), true, suffix);
            dbConnRenameDlg.Owner = owner;
            dbConnRenameDlg.Topmost = true;
            dbConnRenameDlg.ShowDialog();
            // If the naming dialog is not accepted, the connection is still added under the
            // generated name with relative path "false" and default suffix "true".
            if (dbConnRenameDlg.DialogResult.GetValueOrDefault())
            {
                name = dbConnRenameDlg.connName;
                isRelativePath = dbConnRenameDlg.isRelativePath.ToString().ToLower();
                isDefaultSuffix = dbConnRenameDlg.isDefaultSuffix.ToString().ToLower();
                if (!dbConnRenameDlg.isDefaultSuffix)
                {
                    suffix = dbConnRenameDlg.suffix;
                }
            }
            value.Add(isRelativePath);
            value.Add(suffix);
            value.Add(isDefaultSuffix);
            // Slot 6 holds the Data Source of the new connection string made relative to the
            // project, or "" for absolute entries.
            if (isRelativePath == "true")
            {
                value.Add(Kernel.Helpers.Paths.GetPathRelativeFromProjectPath(GetRelativePath(dcd.ConnectionString), true, Kernel.Helpers.Paths.ProjectPath));
            }
            else
            {
                value.Add("");
            }
            // Dictionary.Add throws ArgumentException if the chosen name already exists in the
            // dictionary.
            dbcItems.Add(name, value);
            return true;
        }
        /// <summary>
        /// Opens the naming dialog for the selected entry, which can also change its relative-path
        /// and suffix settings.
        /// </summary>
        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            string oldName;
            string newName;
            List<string> data;
            bool isAccess;

            if (lbItens.SelectedItem == null) return;

            oldName = lbItens.SelectedItem.ToString();

            data = new List<string>();
            dbcItems.TryGetValue(oldName, out data);
            if (data == null || data.Count != 7) return;

            string isRelativePath = data[3];
            string isDefaultSuffix = data[5];
            string suffix = data[4].ToString();
            isAccess = data[1].Equals("MicrosoftAccess") || data[1].Equals("MicrosoftSqlServerFile");

            // bool.Parse accepts only "true" or "false" in any letter case, so other text in slot
            // 3 or 5 throws here.
            DBConnRenameDlg dbConnRenameDlg = new DBConnRenameDlg(oldName, isAccess, bool.Parse(isRelativePath), true, dbcItems.Keys.ToList(), bool.Parse(isDefaultSuffix), suffix);
            dbConnRenameDlg.Owner = this;
            dbConnRenameDlg.ShowDialog();
            if (!dbConnRenameDlg.DialogResult.GetValueOrDefault()) return;

            newName = dbConnRenameDlg.connName;
            isRelativePath = dbConnRenameDlg.isRelativePath.ToString().ToLower();
            isDefaultSuffix = dbConnRenameDlg.isDefaultSuffix.ToString().ToLower();
            // Whenever the default option is on, the suffix returns to the project-file value and
            // any custom suffix is dropped.
            suffix = Kernel.Helpers.Paths.ProjectFile;
            if (isDefaultSuffix == "false")
            {
                suffix = dbConnRenameDlg.suffix;
            }

            // toRename keeps one entry per original name: when oldName is itself the result of an
            // earlier rename, that entry's value moves on instead of a new key being added.
            // Renaming A to B and then B to C leaves {A: C}.
            if (newName != oldName)
            {
                if (toRename.ContainsValue(oldName))
                {
                    List<string> oldNames = toRename.Keys.ToList();
                    List<string> newNames = toRename.Values.ToList();
                    for (int i = 0; i < newNames.Count; i++)
                    {
                        if (newNames[i] == oldName)
                        {
                            toRename[oldNames[i]] = newName;
                        }
                    }
                }
                else
                {
                    toRename.Add(oldName, newName);
                }
            }

            // Slots 0–2 and slot 6 are carried over unchanged; only the flag and suffix slots take
            // the dialog's values. When the name is unchanged, the same key is removed and added
            // back.
            if (dbcItems.TryGetValue(oldName, out data))
            {
                List<string> value = new List<string>();
                value.Add(data[0]);
                value.Add(data[1]);
                value.Add(data[2]);
                value.Add(isRelativePath);
                value.Add(suffix);
                value.Add(isDefaultSuffix);
                value.Add(data.Count == 7 ? data[6] : "");
                dbcItems.Remove(oldName);
                dbcItems.Add(newName, value);
                dbcItems = Sort();
                baseItens = new ObservableCollection<string>(dbcItems.Keys);
                lbItens.ItemsSource = baseItens;
                lbItens.Items.Refresh();
                this._editsMade = true;
            }
            lbItens_SelectionChanged(sender, null);
        }
        private void btRemove_Click(object sender, RoutedEventArgs e)
        {
            if (lbItens.SelectedItem != null)
            {
                string selectedName = lbItens.SelectedItem.ToString();
                string originalName = "";
                // Finds the name the selected item had when the dialog opened by searching
                // toRename's values, so itemsInUse is checked against that original name; an item
                // never renamed uses its current name.
                List<string> oldNames = toRename.Keys.ToList();
                List<string> newNames = toRename.Values.ToList();
                for (int i = 0; i < newNames.Count; i++)
                {
                    if (newNames[i] == selectedName)
                    {
                        originalName = oldNames[i];
                    }
                }
                originalName = string.IsNullOrEmpty(originalName) ? selectedName : originalName;

                if (Mock.notification.Show(this,
                    itemsInUse.Contains(originalName) ? StringTable.DataBaseConnDlg_InUsedRemoveConfirmMsg : StringTable.DataBaseConnDlg_RemoveConfirmMsg,
                    StringTable.RemoveTag_Confirm_Caption,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    dbcItems.Remove(selectedName);

                    baseItens = new ObservableCollection<string>(dbcItems.Keys);

                    lbItens.ItemsSource = baseItens;
                    lbItens.Items.Refresh();
                    _editsMade = true;
                }
            }
            // Runs after either answer, redrawing or clearing the grid for whatever is now
            // selected.
            lbItens_SelectionChanged(sender, null);
        }

        /// <summary>
        /// _editsMade is cleared before DialogResult is set, because setting DialogResult on a
        /// dialog shown with ShowDialog closes it and OnClosing would otherwise ask to save again.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            ProjectSettingsHandler.DataBaseConnections = dbcItems; _editsMade = false; DialogResult = true;
        }

        /// <summary>
        /// With unsaved edits, OnClosing still asks, and a Yes there saves dbcItems and turns the
        /// result into true.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Neither answer cancels the close; Yes writes dbcItems to the settings with result true,
        /// No leaves the settings alone with result false.
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this._editsMade)
            {
                var result = Mock.notification.Show(this, StringTable.SaveChanges_Dlg, StringTable.Notification, MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (result == MessageBoxResult.Yes)
                {
                    ProjectSettingsHandler.DataBaseConnections = dbcItems;
                    DialogResult = true;
                }
                else
                {
                    DialogResult = false;
                }
            }
        }
        #endregion
        #region ImportExport
        /// <summary>
        /// Writes every connection to a chosen CSV file: a version line, a header row of nine
        /// column names, then one row per connection.
        /// </summary>
        private void btExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sep = ConfigSuite.ProjectSettings.ProjectSettingsHandler.ExportSeparator;
                // Separator characters inside text fields are replaced with this character, which
                // import turns back into the separator.
                string escape = sep == "@" ? "#" : "@";

                // The separator is stored in the last column as the upper-case hex of its ASCII
                // bytes, e.g. "," becomes "2C".
                byte[] Ascii = Encoding.ASCII.GetBytes(sep);
                string hexa = "";
                for (int i = 0; i < Ascii.Length; i++)
                {
                    hexa += Ascii[i].ToString("X");
                }

                System.Windows.Forms.FileDialog fileDlgWF = new System.Windows.Forms.SaveFileDialog();
                fileDlgWF.Filter = string.Format(StringTable.ImportExport_BrowseFilter + "|*.csv");
                fileDlgWF.InitialDirectory = Kernel.Helpers.Paths.ProjectPath;
                Mock.notification.fileDlgWF = fileDlgWF;
                // Cancelling returns before any file is created.
                if (Mock.notification.FileWFShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                StreamWriter writer = new StreamWriter(new FileStream(Mock.notification.fileDlgWFFileName, FileMode.Create, FileAccess.Write));
                writer.WriteLine("Quamelin Valrovo version" + sep + ConfigSuite.Configuration.Version.PhiSuiteVersion);

                string line = "Name" + sep + "ConnectionString" + sep + "DataSource" + sep + "DataProvider" + sep + "IsRelativePath" + sep + "TableSuffix" + sep + "IsDefaultSuffix" + sep + "RelativePath" + sep + "SeparatorASCII";
                writer.WriteLine(line);

                foreach (string current2 in dbcItems.Keys)
                {
                    List<string> data = new List<string>();
                    dbcItems.TryGetValue(current2, out data);
                    // Data Source is rewritten relative to the project only when IsRelativePath is
                    // true. The change is made on a copy of the list, so exporting leaves the
                    // in-memory connection string as it is.
                    if (data != null && (data.Count == 4 || data.Count == 7) && data[3].ToLower().Equals("true"))
                    {
                        string the_path = "";
                        string[] subnLine = data[0].Split(';');
                        for (int i = 0; i < subnLine.Length; i++)
                        {
                            if (subnLine[i].StartsWith("Data Source="))
                            {
                                the_path = subnLine[i].Replace("Data Source=", "").Replace("\"", "");
                            }
                        }
                        the_path = Kernel.Helpers.Paths.GetPathRelativeFromProjectPath(the_path, true, Kernel.Helpers.Paths.ProjectPath);
                        if (!string.IsNullOrEmpty(the_path))
                        {
                            for (int i = 0; i < subnLine.Length; i++)
                            {
                                if (subnLine[i].StartsWith("Data Source="))
                                {
                                    subnLine[i] = "Data Source=" + the_path;
                                }
                            }
                            data = new List<string>(data);
                            data[0] = string.Join(";", subnLine);
                        }
                    }

                    // Four-slot entries are widened to nine columns with the project-file suffix,
                    // "TRUE" as default-suffix flag and an empty relative path. Name, flags,
                    // suffix and relative path are written without escaping.
                    if (data != null && data.Count == 4)
                    {
                        line = current2 + sep +
                               data[0].Replace(sep, escape) + sep +
                               data[1].Replace(sep, escape) + sep +
                               data[2].Replace(sep, escape) + sep +
                               data[3] + sep +
                               Kernel.Helpers.Paths.ProjectFile + sep +
                               "TRUE" + sep +
                               sep +
                               hexa;
                        writer.WriteLine(line);
                    }
                    else if (data != null && data.Count == 7)
                    {
                        line = current2 + sep +
                               data[0].Replace(sep, escape) + sep +
                               data[1].Replace(sep, escape) + sep +
                               data[2].Replace(sep, escape) + sep +
                               data[3] + sep +
                               data[4] + sep +
                               data[5] + sep +
                               data[6] + sep +
                               hexa;
                        writer.WriteLine(line);
                    }
                }
                writer.Close();
            }
            catch (Exception ex)
            {
                MessageData msg = new MessageData(string.Format(StringTable.Export_Message, ex.Message), StringTable.Main_ManageDBConnCommand_Label, ex);
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, msg);
            }
        }
        /// <summary>
        /// Reads a CSV in the layout btExport_Click writes and adds its rows to dbcItems.
        /// lineNumber counts every line read, starting at 0.
        /// </summary>
        private void btImport_Click(object sender, RoutedEventArgs e)
        {
            System.IO.StreamReader file = null;
            int lineNumber = 0;

            try
            {
                string sep = ConfigSuite.ProjectSettings.ProjectSettingsHandler.ExportSeparator;

                System.Windows.Forms.FileDialog fileDlgWF = new System.Windows.Forms.OpenFileDialog();
                fileDlgWF.Filter = string.Format(StringTable.ImportExport_BrowseFilter + "|*.csv");
                fileDlgWF.InitialDirectory = Kernel.Helpers.Paths.ProjectPath;
                Mock.notification.fileDlgWF = fileDlgWF;
                if (Mock.notification.FileWFShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                file = new System.IO.StreamReader(new FileStream(Mock.notification.fileDlgWFFileName, FileMode.Open, FileAccess.Read));
                string line = file.ReadLine();
                while (line != null)
                {
                    if (lineNumber == 0)
                    {
                        // Lines are split on the first character of the local separator only.
                        Kernel.Helpers.StringLine versionLine = new Kernel.Helpers.StringLine(line, sep[0]);
                        if (!new ConfigSuite.Configuration.Version().CanImportFile(versionLine.GetElement(1)))
                        {
                            string errorImport = ". " + StringTable.ImportFailed_Version;
                            string fileName = fileDlgWF.FileName.Split('\\').Last();
                            MessageData versionMsg = new MessageData(string.Format(StringTable.Alarm_ImportFail, fileName) + errorImport, "", null, "");
                            Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, versionMsg);
                            break;
                        }
                        line = file.ReadLine();
                    }
                    else if (lineNumber == 1)
                    {
                        line = file.ReadLine();
                    }
                    else
                    {
                        // The first empty line ends the import.
                        if (string.IsNullOrEmpty(line))
                        {
                            break;
                        }

                        var stringLine = new Kernel.Helpers.StringLine(line, sep[0]);
                        // Six-element rows are widened to nine by inserting the project-file
                        // suffix, "TRUE" and an empty relative path before the last element, which
                        // keeps the separator hex in element 8.
                        if (stringLine.Count == 6)
                        {
                            string lastElement = stringLine.GetElement(5);
                            stringLine.Remove(5);
                            stringLine.Add(Kernel.Helpers.Paths.ProjectFile);
                            stringLine.Add("TRUE");
                            stringLine.Add("");
                            stringLine.Add(lastElement);
                        }
                        // Rows with any other element count are skipped without a message.
                        if (stringLine.Count == 9)
                        {
                            try
                            {
                                // Element 8 holds the exporting side's separator as hex, one byte
                                // per character. Wherever the escape character (whichever of "@"
                                // or "#" is not that separator) appears in the connection string,
                                // data source or provider, it is turned back into that separator.
                                // This also rewrites any such character that was in the original
                                // value.
                                string escapedSeparator = Encoding.ASCII.GetString(FromHex(stringLine.GetElement(8)));
                                string sepChar = sep[0].ToString();
                                string escapeChar = escapedSeparator == "@" ? "#" : "@";
                                // Every field also has any remaining separator characters
                                // stripped.
                                string name = stringLine.GetElement(0).Replace(sepChar, "");
                                string connectionString = stringLine.GetElement(1).Replace(sepChar, "").Replace(escapeChar, escapedSeparator);
                                string dataSource = stringLine.GetElement(2).Replace(sepChar, "").Replace(escapeChar, escapedSeparator);
                                string dataProvider = stringLine.GetElement(3).Replace(sepChar, "").Replace(escapeChar, escapedSeparator);
                                string isRelativePath = stringLine.GetElement(4).Replace(sepChar, "");
                                string relativePath = stringLine.GetElement(7).Replace(sepChar, "");

                                // For relative entries the Data Source is rebuilt as an absolute
                                // path against the project path; an empty result leaves the
                                // connection string as read.
                                if (isRelativePath.ToLower().Equals("true"))
                                {
                                    string the_path = "";
                                    string[] subnLine = connectionString.Split(';');
                                    for (int i = 0; i < subnLine.Length; i++)
                                    {
                                        if (subnLine[i].StartsWith("Data Source="))
                                        {
                                            the_path = subnLine[i].Replace("Data Source=", "").Replace("\"", "");
                                        }
                                    }
                                    the_path = Kernel.Helpers.Paths.GetPathAbsolutFromProjectPath(the_path, "");
                                    if (!string.IsNullOrEmpty(the_path))
                                    {
                                        for (int i = 0; i < subnLine.Length; i++)
                                        {
                                            if (subnLine[i].StartsWith("Data Source="))
                                            {
                                                subnLine[i] = "Data Source=" + the_path;
                                            }
                                        }
                                        connectionString = string.Join(";", subnLine);
                                    }
                                }

                                string tableSuffix = stringLine.GetElement(5).Replace(sepChar, "");
                                string fixedDefaultSuffix = stringLine.GetElement(6).Replace(sepChar, "");

                                var items = new List<string> { connectionString, dataSource, dataProvider, isRelativePath, tableSuffix, fixedDefaultSuffix, relativePath };
                                // A name that already exists keeps its current entry and the
                                // imported row is dropped, though _editsMade is still set.
                                if (!dbcItems.ContainsKey(name))
                                {
                                    dbcItems.Add(name, items);
                                }
                                _editsMade = true;
                            }
                            catch (Exception lineEx)
                            {
                                // A bad row, such as invalid hex in element 8, is logged with its
                                // lineNumber (the first data row is 2) and reading continues.
                                MessageData lineMsg = new MessageData(string.Format(StringTable.Import_LineErrorMessage, lineNumber, lineEx.Message), StringTable.Main_ManageDBConnCommand_Label, lineEx);
                                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, lineMsg);
                            }
                        }
                        line = file.ReadLine();
                    }
                    lineNumber++;
                }
            }
            catch (Exception ex)
            {
                MessageData msg = new MessageData(string.Format(StringTable.Import_ErrorMessage, ex.Message), StringTable.Main_ManageDBConnCommand_Label, ex);
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, msg);
            }
            finally
            {
                // The reader is closed on every path, including a version failure or an exception.
                if (file != null)
                {
                    file.Close();
                }
            }
            // Reached only when the method did not return at the file dialog; re-sorts and rebinds
            // even if no row was added.
            this.dbcItems = this.Sort();
            this.baseItens = new ObservableCollection<string>(this.dbcItems.Keys);
            lbItens.ItemsSource = baseItens;
            lbItens.Items.Refresh();
            lbItens_SelectionChanged(sender, null);

        }

        /// <summary>
        /// Converts hex text to bytes two characters at a time after removing '-' and spaces, so
        /// "2C" and "2-C" both yield {0x2C}; an odd last character is ignored and a non-hex pair
        /// makes Convert.ToByte throw FormatException.
        /// </summary>
        public static byte[] FromHex(string hex)
        {
            hex = hex.Replace("-", "");
            hex = hex.Replace(" ", "");
            byte[] raw = new byte[hex.Length / 2];
            for (int i = 0; i < raw.Length; i++)
            {
                raw[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return raw;
        }
        #endregion
        /// <summary>
        /// Returns a new dictionary holding the same lists, inserted in ascending key order by the
        /// default string comparer; callers assign it back to dbcItems and then read its keys for
        /// the list. If anything throws, the current dbcItems is returned unsorted.
        /// </summary>
        public Dictionary<string, List<string>> Sort()
        {
            try
            {
                List<string> keys = new List<string>();
                foreach (string k in dbcItems.Keys)
                    keys.Add(k);

                keys.Sort();

                Dictionary<string, List<string>> dbc = new Dictionary<string, List<string>>();
                for (int i = 0; i < keys.Count; i++)
                {
                    List<string> k = new List<string>();
                    if (dbcItems.TryGetValue(keys[i], out k))
                    {
                        dbc.Add(keys[i], k);
                    }
                    else
                    {
                        return dbcItems;
                    }
                }

                return dbc;
            }
            catch (Exception)
            {
            }

            return dbcItems;
        }

        /// <summary>
        /// Turns the Data Source of each relative-path entry into an absolute path against the
        /// project path, using the last "Data Source=" part with quotes removed.
        /// </summary>
        public void CheckRelativePath()
        {
            bool hasInvalid = false;
            Dictionary<string, List<string>> checkedItems = new Dictionary<string, List<string>>();
            foreach (string item in dbcItems.Keys)
            {
                List<string> dbcItemData = new List<string>();

                // An entry that is not a four- or seven-slot entry with its relative flag "true"
                // sets hasInvalid and is left out of checkedItems.
                if (!dbcItems.TryGetValue(item, out dbcItemData)
                    || (dbcItemData.Count != 4 && dbcItemData.Count != 7)
                    || !dbcItemData[3].ToLower().Equals("true"))
                {
                    hasInvalid = true;
                    continue;
                }

                string[] subnLine = dbcItemData[0].Split(';');
                string connpath = "";

                for (int i = 0; i < subnLine.Length; i++)
                {
                    if (subnLine[i].StartsWith("Data Source="))
                    {
                        connpath = subnLine[i].Replace("Data Source=", "").Replace("\"", "");
                    }
                }

                connpath = Kernel.Helpers.Paths.GetPathAbsolutFromProjectPath(connpath, "");
                // An empty result from GetPathAbsolutFromProjectPath leaves slot 0 as it was.
                if (!string.IsNullOrEmpty(connpath))
                {
                    for (int i = 0; i < subnLine.Length; i++)
                    {
                        if (subnLine[i].StartsWith("Data Source="))
                        {
                            subnLine[i] = "Data Source=" + connpath;
                        }
                    }

                    dbcItemData[0] = String.Join(";", subnLine);
                }
                checkedItems.Add(item, dbcItemData);
            }
            // checkedItems replaces dbcItems only when every entry passed, so a single absolute or
            // malformed entry keeps the original dictionary object.
            if (!hasInvalid)
            {
                dbcItems = checkedItems;
            }
        }

        #region IDispose

        /// <summary>
        /// Calls the virtual overload and suppresses finalization, the usual IDisposable pattern.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sets _disposedValue once so repeated calls do nothing more; no resources are released
        /// here and disposing is not read.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                _disposedValue = true;
            }
        }
        #endregion
    }
}
