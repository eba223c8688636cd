/*
 * Refreshes a database document's source, provider, connection string, file path and relative-path
 * flag from the named connection entry in the project settings, and reports whether any of them
 * changed. The entry is a string list whose first four items are read as connection string, driver
 * name, driver class name and relative flag. Driver names and class names are mapped to DBSource
 * and DBProvider values, with Unspecified and OleDB as fallbacks. When no entry matches, the
 * existing values stay, unless cleanValues requests a reset while ConnectionItem is empty.
 */
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using Newtonsoft.Json;
using System;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.SqlClient;

namespace DatabaseEditor
{
    public partial class DBDocument : AbstractDocument, IReferencedObject, IDriverAsDeviceDocument
    {
        /// <summary>
        /// Returns true when at least one property received a new value. The reset branch returns
        /// true even if the values were already the defaults.
        /// </summary>
        public bool UpdateConnectionItem(bool cleanValues = false)
        {
            // Collects the result of every comparison below; each property is assigned only when
            // it differs, so unchanged values are never rewritten.
            var valueChanged = false;

            //check if the connection item exists on the current project settings else existing connection string remains
            if (!string.IsNullOrEmpty(ConnectionItem) &&
                ProjectSettingsHandler.DataBaseConnections.TryGetValue(ConnectionItem,
                    out var dataBaseConnectionAsStringList))
            {
                // Any entry without exactly seven items is rejected before parsing, which leaves
                // the document untouched and returns false; items 4 to 6 are not read here.
                if (dataBaseConnectionAsStringList.Count != 7)
                    return false;

                var connectionString = dataBaseConnectionAsStringList[0];
                var drivername = dataBaseConnectionAsStringList[1];
                var driverClassName = dataBaseConnectionAsStringList[2];
                // bool.Parse accepts only "True" or "False" (case-insensitive), so any other text
                // throws a FormatException out of this method.
                var isRelative = bool.Parse(dataBaseConnectionAsStringList[3]);

                // Short and long spellings map to the same source; for example, both "Access" and
                // "MicrosoftAccess" select DBSource.Access.
                switch (drivername)
                {
                    case "Odbc":
                    case "OdbcDsn":

                        if (SelectedSource != DBSource.Odbc)
                        {
                            SelectedSource = DBSource.Odbc;
                            valueChanged = true;
                        }

                        break;

                    case "Access":
                    case "MicrosoftAccess":

                        if (SelectedSource != DBSource.Access)
                        {
                            SelectedSource = DBSource.Access;
                            valueChanged = true;
                        }

                        break;

                    case "Oracle":

                        if (SelectedSource != DBSource.Oracle)
                        {
                            SelectedSource = DBSource.Oracle;
                            valueChanged = true;
                        }

                        break;

                    case "SqlServer":
                    case "MicrosoftSqlServer":

                        if (SelectedSource != DBSource.SqlServer)
                        {
                            SelectedSource = DBSource.SqlServer;
                            valueChanged = true;
                        }

                        break;

                    case "PostgresSQL":

                        if (SelectedSource != DBSource.PostgresSQL)
                        {
                            SelectedSource = DBSource.PostgresSQL;
                            valueChanged = true;
                        }

                        break;

                    case "SqlServerFile":
                    case "MicrosoftSqlServerFile":

                        if (SelectedSource != DBSource.SqlServerFile)
                        {
                            SelectedSource = DBSource.SqlServerFile;
                            valueChanged = true;
                        }

                        break;

                    // Any unrecognised driver name, including an empty one, falls back to
                    // Unspecified.
                    default:

                        if (SelectedSource != DBSource.Unspecified)
                        {
                            SelectedSource = DBSource.Unspecified;
                            valueChanged = true;
                        }

                        break;
                }

                // The provider is chosen independently of the source, so no source/provider
                // combination is checked here.
                switch (driverClassName)
                {
                    case "Odbc":
                    case "System.Data.Odbc":

                        if (SelectedProvider != DBProvider.Odbc)
                        {
                            SelectedProvider = DBProvider.Odbc;
                            valueChanged = true;
                        }

                        break;

                    case "MySQL":

                        if (SelectedProvider != DBProvider.MySQL)
                        {
                            SelectedProvider = DBProvider.MySQL;
                            valueChanged = true;
                        }

                        break;

                    case "SqlClient":
                    case "System.Data.SqlClient":

                        if (SelectedProvider != DBProvider.SqlClient)
                        {
                            SelectedProvider = DBProvider.SqlClient;
                            valueChanged = true;
                        }

                        break;

                    case "PostgresSQL":

                        if (SelectedProvider != DBProvider.PostgresSQL)
                        {
                            SelectedProvider = DBProvider.PostgresSQL;
                            valueChanged = true;
                        }

                        break;

                    case "OracleClient":
                    case "Oracle.ManagedDataAccess.Client":

                        if (SelectedProvider != DBProvider.OracleClient)
                        {
                            SelectedProvider = DBProvider.OracleClient;
                            valueChanged = true;
                        }

                        break;

                    // Any unrecognised class name selects OleDB.
                    default:

                        if (SelectedProvider != DBProvider.OleDB)
                        {
                            SelectedProvider = DBProvider.OleDB;
                            valueChanged = true;
                        }

                        break;
                }

                if (ConnectionString != connectionString)
                {
                    valueChanged = true;
                    ConnectionString = connectionString;
                }

                var dataSourcePath = "";
                // Only segments that begin exactly with "Data Source=" match; the check is
                // case-sensitive and allows no leading space. For example, "Provider=X;Data
                // Source=\"C:\db\a.mdb\"" yields C:\db\a.mdb with the quotes removed. If several
                // segments match, the last one wins; if none match, dataSourcePath stays empty and
                // DBFilePath keeps its old value.
                var splitDataSource = connectionString.Split(';');
                for (var i = 0; i < splitDataSource.Length; i++)
                {
                    if (!splitDataSource[i].StartsWith("Data Source=")) continue;

                    // Replace removes every occurrence of the prefix and of quote characters, not
                    // just the leading ones.
                    var dbFilePath = splitDataSource[i].Replace("Data Source=", "").Replace("\"", "");

                    if (DBFilePath != dbFilePath)
                    {
                        valueChanged = true;
                        DBFilePath = dbFilePath;
                    }

                    dataSourcePath = dbFilePath;
                }

                if (IsRelativePath != isRelative)
                {
                    valueChanged = true;
                    IsRelativePath = isRelative;
                }

                // In relative mode the absolute path just stored is replaced by its form relative
                // to the project and Paths.DatabasePath, so DBFilePath can change twice in one
                // call. Without a Data Source segment, the empty string is passed.
                if (isRelative)
                {
                    var isRelativepath =
                        Paths.GetPathRelativeFromProjectPath(dataSourcePath, true, Paths.DatabasePath);
                    if (DBFilePath != isRelativepath)
                    {
                        valueChanged = true;
                        DBFilePath = isRelativepath;
                    }
                }

                return valueChanged;
            }

            // Reached when ConnectionItem is empty or names no known connection. Only the empty
            // case is reset; an unknown non-empty name keeps its old values and returns false.
            if (cleanValues && string.IsNullOrEmpty(ConnectionItem))
            {
                ConnectionItem = "";
                SelectedSource = DBSource.Unspecified;
                SelectedProvider = DBProvider.OleDB;
                ConnectionString = "";
                DBFilePath = "";
                IsRelativePath = false;
                return true;
            }

            return false;
        }
    }
}
