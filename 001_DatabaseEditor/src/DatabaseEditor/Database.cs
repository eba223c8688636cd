/*
 * Names the database access providers and the kinds of database source as two separate
 * enumerations.
 */
using Microsoft.Win32;
using System.Data.Common;
using System.Data.OleDb;
using System.Timers;

namespace DatabaseEditor
{
    public enum DBProvider
    {
        SqlClient,
        OracleClient,
        OleDB,
        Odbc,
        PostgresSQL
    }
    public enum DBSource
    {
        SqlServer,
        SqlServerFile,
        Oracle,
        Access,
        Odbc,
        PostgresSQL,
        /// <summary>
        /// Unspecified is last, with value 6, so the named sources keep the values 0 through 5.
        /// </summary>
        Unspecified
    }
}
