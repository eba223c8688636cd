/*
 * Syncs the document's connection fields from a named entry in the project settings'
 * DataBaseConnections table. It looks up ConnectionItem, maps the entry's source and provider
 * names onto the DBSource and DBProvider enums, and copies its connection string. It then takes
 * DBFilePath from the string's Data Source segment and converts that path when the entry is
 * flagged relative. The result reports whether any field was changed, so callers can tell when the
 * document needs refreshing.
 */
using System;
using System.Data.OleDb;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using Npgsql;

namespace DatabaseEditor
{
	public partial class DBDocument: AbstractDocument, IReferencedObject, IDriverAsDeviceDocument
    {
		/// <summary>
		/// With cleanValues false, an empty ConnectionItem leaves every field untouched; with it
		/// true, the fields are reset to defaults.
		/// </summary>
		public bool UpdateConnectionItem(bool cleanValues = false)
        { 
            bool changed = false;

            if (string.IsNullOrEmpty(ConnectionItem))
            {
                // Without the cleanValues request, an unset item is not an error: nothing is
                // changed and false is returned.
                if (!cleanValues)
                {
                    return false;
                }

                this.ConnectionItem = "";

                this.SelectedSource = DBSource.Unspecified;
                this.SelectedProvider = DBProvider.OleDB;
                this.ConnectionString = "";
                this.DBFilePath = "";
                this.IsRelativePath = false;
                return true;
            }
           
            // An item name missing from the table, or an entry of the wrong shape, returns false
            // without touching any field.
            if(ProjectSettingsHandler.DataBaseConnections.TryGetValue(ConnectionItem, out var o))
            {
                // Only the first four of the seven strings are read: connection string, source,
                // provider and relative flag.
                if(o.Count == 7)
                {
                    string ConnectionString = o[0];
                    string ConnectionSource = o[1];
                    string ConnectionProvider = o[2];
                    // bool.Parse accepts only "True" or "False" in any letter case; any other text
                    // throws FormatException out of this method.
                    bool IsRelativePath = bool.Parse(o[3]);

                    // Each source has a short and a long spelling, and both map to one enum value.
                    // Matching is case-sensitive.
                    switch(ConnectionSource)
                    {
                        case "SqlServer":
                        case "MicrosoftSqlServer":
                        {
                            if(this.SelectedSource != DBSource.SqlServer)
                            {
                                this.SelectedSource = DBSource.SqlServer;
                                changed = true;
                            }

							break;
                        }
						case "SqlServerFile":
						case "MicrosoftSqlServerFile":
						{
							if (this.SelectedSource != DBSource.SqlServerFile)
							{
								this.SelectedSource = DBSource.SqlServerFile;
								changed = true;
							}

							break;
						}
						case "Access":
						case "MicrosoftAccess":
						{
							if (this.SelectedSource != DBSource.Access)
							{
								this.SelectedSource = DBSource.Access;
								changed = true;
							}

							break;
						}
						case "Oracle":
						{
							if (this.SelectedSource != DBSource.Oracle)
							{
								this.SelectedSource = DBSource.Oracle;
								changed = true;
							}

							break;
						}
						case "PostgresSQL":
						{
							if (this.SelectedSource != DBSource.PostgresSQL)
							{
								this.SelectedSource = DBSource.PostgresSQL;
								changed = true;
							}

							break;
						}
						case "Odbc":
						case "OdbcDsn":
                        {
							if (this.SelectedSource != DBSource.Odbc)
							{
								this.SelectedSource = DBSource.Odbc;
								changed = true;
							}

							break;
						}
						// Any unrecognised source name, including an empty one, falls back to
						// Unspecified.
						default:
						{
							if (this.SelectedSource != DBSource.Unspecified)
							{
								this.SelectedSource = DBSource.Unspecified;
								changed = true;
							}

							break;
						}
                    }

                    switch(ConnectionProvider)
                    {
						case "SqlClient":
						case "System.Data.SqlClient":
						{
                            if(this.SelectedProvider != DBProvider.SqlClient)
                            {
                                this.SelectedProvider = DBProvider.SqlClient;
                                changed = true;
                            }

							break;
						}
						case "PostgresSQL":
						{
							if (this.SelectedProvider != DBProvider.PostgresSQL)
							{
								this.SelectedProvider = DBProvider.PostgresSQL;
								changed = true;
							}

							break;
						}
						case "OracleClient":
						case "Oracle.ManagedDataAccess.Client":
						{
							if (this.SelectedProvider != DBProvider.OracleClient)
							{
								this.SelectedProvider = DBProvider.OracleClient;
								changed = true;
							}

							break;
						}
						case "Odbc":
						case "System.Data.Odbc":
						{
							if (this.SelectedProvider != DBProvider.Odbc)
							{
								this.SelectedProvider = DBProvider.Odbc;
								changed = true;
							}

							break;
						}
						// Unrecognised provider names fall back to OleDB. The source and provider
						// are mapped independently, so a PostgresSQL source can still end up with
						// OleDB.
						default:
                        {
							if (this.SelectedProvider != DBProvider.OleDB)
							{
								this.SelectedProvider = DBProvider.OleDB;
								changed = true;
							}

							break;
						}
                    }

                    if (this.ConnectionString != ConnectionString)
                    {
                        this.ConnectionString = ConnectionString;

                        changed = true;
                    }

                    // dbPath keeps the raw path from the connection string, because DBFilePath may
                    // be replaced below.
                    string dbPath = "";
                    // For example, Provider=X;Data Source="C:\db\a.mdb"; splits into three
                    // segments. The second yields the path C:\db\a.mdb once its quotes are
                    // removed.
                    string[] r = this.ConnectionString.Split(';');
                    int Length = r.Length;
                    for(int i = 0; i < Length; i++)
                    {
                        // A segment must begin exactly with Data Source=, with no leading space.
                        // If several segments match, the last one wins.
                        if (r[i].StartsWith("Data Source="))
                        {
                            string path = r[i].Replace("Data Source=", "").Replace("\"", "");

                            if(this.DBFilePath != path)
                            {
                                this.DBFilePath = path;

                                changed = true;
                            }

                            dbPath = path;
                        }
                    }

                    this.IsRelativePath = IsRelativePath;

					if (IsRelativePath)
					{
                        changed = true;

                        // The path is converted with Paths.DatabasePath as the base. If the string
                        // has no Data Source segment, dbPath is empty when it is passed in.
                        string relativePath = Paths.GetPathRelativeFromProjectPath(dbPath, true, Paths.DatabasePath);

                        if (this.DBFilePath != relativePath)
                        {
                            this.DBFilePath = relativePath;
                            changed = true;
                        }
					}
                }
                else
                {
                    // An entry with a count other than seven leaves every field as it was.
                    return changed;
                }
            }
            else
            {
                return changed;
            }

            return changed;
        }
	}
}
