using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Threading;

namespace Kernel.DataBaseHelper
{
    public partial class DatabaseManager
    {
        /// <summary>
        /// Lists the tables of the connected database, retrying the connection check once after a
        /// one-second wait; returns an empty array when the connection stays down.
        /// </summary>
        public string[] GetTables()
        {
            bY9E03O91m(qiHp8tQkwa, pbmp3eVhnZ);
            if (!LNgpOnk0hY())
            {
                Thread.Sleep(1000);
                if (!LNgpOnk0hY())
                {
                    return new string[0];
                }
            }

            return GetTables(pbmp3eVhnZ);
        }

        /// <summary>
        /// Builds schema restrictions per provider name; unknown names fall through to the OleDb
        /// form. Returns an empty array when the connection is not a DbConnection or the schema
        /// query throws.
        /// </summary>
        public string[] GetTables(string provider)
        {
            if (!(HlQpfutouF is DbConnection))
            {
                return new string[0];
            }

            try
            {
                // Locks on the manager's connection lock, so every call on the shared connection
                // is serialized.
                lock (connectionLock)
                {
                    string[] restrictions;
                    switch (provider)
                    {
                        case "Odbc":
                        case "System.Data.Odbc":
                        case "PostgresSQL":
                            restrictions = new string[3];
                            break;
                        case "MySQL":
                            // Restriction positions follow catalog, schema, table, type; MySQL
                            // fills the catalog slot with the current database.
                            restrictions = new string[] { null, HlQpfutouF.Database, null, "BASE TABLE" };
                            break;
                        case "SqlClient":
                        case "System.Data.SqlClient":
                            restrictions = new string[] { null, null, null, "BASE TABLE" };
                            break;
                        case "OracleClient":
                        case "Oracle.ManagedDataAccess.Client":
                            restrictions = new string[2];
                            break;
                        case "OleDb":
                        case "System.Data.OleDb":
                        default:
                            restrictions = new string[] { null, null, null, "TABLE" };
                            break;
                    }

                    DataTable schema;
                    if (HlQpfutouF is OleDbConnection oleDbConnection)
                    {
                        // OleDb connections use their own schema call with the OleDb table
                        // restrictions instead of GetSchema.
                        schema = oleDbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, restrictions);
                    }
                    else
                    {
                        schema = ((DbConnection)HlQpfutouF).GetSchema("Tables", restrictions);
                    }

                    string[] tables = new string[schema.Rows.Count];
                    for (int i = 0; i < schema.Rows.Count; i++)
                    {
                        object value = schema.Rows[i]["TABLE_NAME"];
                        // A missing TABLE_NAME value leaves a null entry, so the array length
                        // always equals the row count.
                        tables[i] = value?.ToString();
                    }

                    return tables;
                }
            }
            catch (Exception ex)
            {
                I4BEh0r3uF(ex);
                return new string[0];
            }
        }

        /// <summary>
        /// Does nothing when both stored connection settings are empty or the connection cannot be
        /// confirmed after one retry.
        /// </summary>
        public void DropTable(string tableName)
        {
            if (string.IsNullOrEmpty(qiHp8tQkwa) && string.IsNullOrEmpty(pbmp3eVhnZ))
            {
                return;
            }

            bY9E03O91m(qiHp8tQkwa, pbmp3eVhnZ);
            if (!LNgpOnk0hY())
            {
                Thread.Sleep(1000);
                if (!LNgpOnk0hY())
                {
                    return;
                }
            }

            lock (connectionLock)
            {
                try
                {
                    // The name is inserted into the SQL text directly, so only names made of word
                    // characters, dots, brackets, quotes and backticks are run.
                    if (IsValidTableName(tableName))
                    {
                        IDbCommand command = HlQpfutouF.CreateCommand();
                        command.CommandText = string.Format("DROP TABLE {0}", tableName);
                        command.ExecuteNonQuery();
                        command.Dispose();
                        // Drops the name from the cache of confirmed tables so a later existence
                        // check queries again.
                        if (IICpcfh3Ph.Contains(tableName))
                        {
                            IICpcfh3Ph.Remove(tableName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    I4BEh0r3uF(ex);
                }

                // The connection is closed and disposed whether or not the drop succeeded.
                HlQpfutouF.Close();
                HlQpfutouF.Dispose();
            }
        }

        /// <summary>
        /// Names already in the cache return true without a query; a successful count query adds
        /// the name.
        /// </summary>
        public bool CheckTableExists(string tableName)
        {
            if (IICpcfh3Ph.Contains(tableName))
            {
                return true;
            }

            try
            {
                bY9E03O91m(qiHp8tQkwa, pbmp3eVhnZ);
                if (!LNgpOnk0hY())
                {
                    Thread.Sleep(1000);
                }

                // A table is also reported as existing when the connection stays down or is null,
                // since no query runs and no exception is raised.
                if (LNgpOnk0hY() && HlQpfutouF != null)
                {
                    lock (connectionLock)
                    {
                        if (!IsValidTableName(tableName))
                        {
                            return false;
                        }

                        IDbCommand command = HlQpfutouF.CreateCommand();
                        command.CommandText = string.Format("SELECT COUNT(*) FROM {0}", tableName);
                        // Any exception from the query, such as a missing table, makes the method
                        // return false.
                        command.ExecuteNonQuery();
                        command.Dispose();
                        IICpcfh3Ph.Add(tableName);
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

    }
}
