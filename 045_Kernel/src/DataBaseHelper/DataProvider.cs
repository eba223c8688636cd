/*
 * Builds an unopened ADO.NET connection from a provider name and a connection string.
 * GetDbConnection creates PostgreSQL, Oracle and MySQL connections directly for three fixed names.
 * For any other name it asks GetDbProviderFactory for a factory and falls back to an OLE DB
 * connection when none is found. GetDbProviderFactory looks the name up in the process-wide
 * DbProviderFactories registry. For four known invariant names it registers the bundled factory on
 * a miss and looks the name up again, so later calls find it at once.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Runtime.InteropServices;
using ConfigSuite.Internationalization;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Npgsql;
using MySqlConnector;

namespace Kernel.DataBaseHelper
{
    public class DataProvider
    {
        /// <summary>
        /// Names are matched exactly and case-sensitively. For example, "MySQL" yields a
        /// MySqlConnection, while "mysql" falls to the default branch and takes the factory lookup
        /// path.
        /// </summary>
        public static IDbConnection GetDbConnection(string providerName, string connString)
        {
            DbProviderFactory dbFact; 
            IDbConnection res = null;

            switch (providerName)
            {
                case "PostgresSQL":
                    res = new NpgsqlConnection(connString);
                    break;

                case "Oracle.ManagedDataAccess.Client":
                    res = new OracleConnection(connString);
                    break;

                case "MySQL":
                    res = new MySqlConnection(connString);
                    break;

                default:
                    // The Oracle name is caught by the case above, so here only SqlClient, OleDb,
                    // Odbc or names registered elsewhere can produce a factory.
                    dbFact = GetDbProviderFactory(providerName);
                    if (dbFact != null)
                    {
                        res = dbFact.CreateConnection();
                        res.ConnectionString = connString;
                    }

                    // This is reached when no factory was found. An unrecognized name therefore
                    // gives an OLE DB connection built from the same string, rather than an error.
                    if (res == null)
                    {
                        res = new OleDbConnection(connString);
                    }
                    break;
            }

            return res;
        }

        /// <summary>
        /// Returns null when the name is neither registered nor one of the four names handled
        /// below.
        /// </summary>
        public static DbProviderFactory GetDbProviderFactory(string providerName)
        {
            // First try to get it directly from the installed provider factories. These should
            // be the ones mentioned in the machine.config plus those registered explicitly
            // in the application's code.

            DbProviderFactory dbFactory = null;

            switch (providerName)
            {
                case "System.Data.SqlClient":
                    // TryGetFactory leaves dbFactory null on a miss, and that is what triggers the
                    // register-and-retry step.
                    DbProviderFactories.TryGetFactory(providerName, out dbFactory);

                    if (dbFactory == null)
                    {
                        // Not there? Then register and try again
                        DbProviderFactories.RegisterFactory(
                            "System.Data.SqlClient", SqlClientFactory.Instance);
                        DbProviderFactories.TryGetFactory(providerName, out dbFactory);
                    }

                    return dbFactory;

                case "System.Data.OleDb":
                    DbProviderFactories.TryGetFactory(providerName, out dbFactory);

                    if (dbFactory == null)
                    {
                        // On Linux the OLE DB factory is not registered. The call throws instead,
                        // with a localized message.
                        if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                        {
                            throw new NotImplementedException(
                                string.Format(StringTable.NotImplemented_Linux, "OLEDB provider"));
                        }

                        // Not there? Then register and try again
                        DbProviderFactories.RegisterFactory(
                            "System.Data.OleDb", OleDbFactory.Instance);
                        DbProviderFactories.TryGetFactory(providerName, out dbFactory);
                    }
                    return dbFactory;

                case "Oracle.ManagedDataAccess.Client":
                    DbProviderFactories.TryGetFactory(providerName, out dbFactory);

                    if (dbFactory == null)
                    {
                        // Not there? Then register and try again
                        DbProviderFactories.RegisterFactory(
                            "Oracle.ManagedDataAccess.Client", OracleClientFactory.Instance);
                        DbProviderFactories.TryGetFactory(providerName, out dbFactory);
                    }

                    return dbFactory;

                case "System.Data.Odbc":
                    DbProviderFactories.TryGetFactory(providerName, out dbFactory);

                    if (dbFactory == null)
                    {
                        // Not there? Then register and try again
                        DbProviderFactories.RegisterFactory(
                            "System.Data.Odbc", OdbcFactory.Instance);
                        DbProviderFactories.TryGetFactory(providerName, out dbFactory);
                    }

                    return dbFactory;

                // Names outside the four cases are never registered here, so they resolve only if
                // the process registered them itself.
                default:
                    DbProviderFactories.TryGetFactory(providerName, out dbFactory);
                    return dbFactory;
            }
        }
    }
}
