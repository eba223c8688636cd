/*
 * Writes audit entries into an audit database table, or hands them to ServiceClientHelper when
 * ViewerTagManager.IsRunning is true. It also creates the audit table if it is missing and reads
 * rows back from it. All database work goes through one cached DatabaseManager from GetDbm. Every
 * database path first checks ProjectSettingsHandler.AuditEnabled and catches exceptions, so
 * callers get false or an empty list rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using Kernel.AppClient;
using Kernel.DataBaseHelper;
using Kernel.Messages;
using Kernel.Security;
using Kernel.Tag;

namespace Kernel.Helpers
{
    public class AuditHelper
    {
        /// <summary>
        /// Created on the first GetDbm call with the audit database setting current at that moment,
        /// then shared by all methods.
        /// </summary>
        private static DatabaseManager _dbm = null;

        public const string AuditColumnUser          = "user_login";
        public const string AuditColumnAction        = "action";
        public const string AuditColumnComment       = "comment";
        public const string AuditColumnMessage       = "message";
        public const string AuditColumnTimestamp     = "timestamp";

        /// <summary>
        /// Do the audit log operation.
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="message"></param>
        /// <param name="action"></param>
        /// <param name="comment"></param>
        /// <returns>
        /// the operation result.
        /// </returns>
        public static bool AuditLog(string userName, string message, string action, string comment)
        {
            // Only the local path checks AuditEnabled and writes to the database; the other path
            // passes all four arguments through unchanged.
            if (!ViewerTagManager.IsRunning)
                return AuditLogLocal(userName, message, action, comment);
            else
                return ServiceClientHelper.AuditLog(userName, message, action, comment);
        }

        private static DatabaseManager GetDbm()
        {
            if (_dbm == null) _dbm = new DatabaseManager(ProjectSettingsHandler.AuditDatabase);
            return _dbm;
        }

        /// <summary>
        /// Do the audit log operation.
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="message"></param>
        /// <param name="action"></param>
        /// <param name="comment"></param>
        /// <returns>
        /// the operation result.
        /// </returns>
        private static bool AuditLogLocal(object userName, object message, object action, object comment)
        {
            bool registryAdded = false;
            DatabaseManager dbm = null;

            try
            {
                // With auditing disabled nothing is written and the method returns false.
                if (ProjectSettingsHandler.AuditEnabled)
                {
                    dbm = GetDbm();

                    DateTime now = DateTime.Now;
                    // A null user falls back to the current user's login; a non-string argument
                    // makes the cast throw, which ends in a false result.
                    string userVAL = (userName != null) ? (string)userName : Security.SecurityHandler.CurrentUser.Login;
                    string actionVAL = (string)action;
                    // A null or empty action is stored as "user message", the same text as
                    // AuditActions.UserMessage.
                    if (string.IsNullOrEmpty(actionVAL)) actionVAL = "user message";
                    // Only comment gets an empty-string default; a null message is passed through
                    // as is.
                    if (comment == null) comment = string.Empty;
                    string timeNowVAL = now.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator);
                    // Uses the local time text, while the stored timestamp column uses UTC ticks;
                    // this text goes only to the runtime log.
                    string logString = string.Format(StringTable.Audit_NewEntry, userVAL, message, actionVAL, timeNowVAL);
                    List<DataBaseItems> auditColumns = new List<DataBaseItems>();
                    DataBaseItems ua = new DataBaseItems(AuditColumnUser, userVAL, "VARCHAR", DbType.String);
                    auditColumns.Add(ua);
                    DataBaseItems ac = new DataBaseItems(AuditColumnAction, actionVAL, "VARCHAR", DbType.String);
                    auditColumns.Add(ac);
                    DataBaseItems ma = new DataBaseItems(AuditColumnMessage, message, "VARCHAR", DbType.String);
                    auditColumns.Add(ma);
                    DataBaseItems ca = new DataBaseItems(AuditColumnComment, comment, "VARCHAR", DbType.String);
                    auditColumns.Add(ca);
                    // Stored as UTC ticks of 100 ns each, so entries one second apart differ by
                    // 10,000,000.
                    DataBaseItems ta = new DataBaseItems(AuditColumnTimestamp, DateTime.Now.ToUniversalTime().Ticks, "DECIMAL", DbType.Decimal);
                    auditColumns.Add(ta);
                    // The SaveItem result becomes the return value, and the runtime log entry is
                    // written only when it reports success.
                    registryAdded = dbm.SaveItem("", auditColumns, "audit", ProjectSettingsHandler.AuditDatabase);
                    if(registryAdded) RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Audit, logString);
                }
            }
            catch
            {
                // Any exception, from the casts, the format call or the database, gives false, and
                // nothing is logged.
                registryAdded = false;
            }

            return registryAdded;
        }

        /// <summary>
        /// try to add audit database.
        /// </summary>
        public static void TryAddAuditDatabase()
        {
            DatabaseManager dbm = null;

            try
            {
                if (ProjectSettingsHandler.AuditEnabled)
                {
                    // Creates the columns of a database
                    dbm = GetDbm();
                    // Column values here are placeholders; the names and SQL and DbType types
                    // describe the table layout passed to CreateTable.
                    if (dbm == null) return;

                    List<DataBaseItems> auditColumns = new List<DataBaseItems>();
                    DataBaseItems ua = new DataBaseItems(AuditColumnUser, string.Empty, "VARCHAR", DbType.String);
                    auditColumns.Add(ua);
                    DataBaseItems ac = new DataBaseItems(AuditColumnAction, string.Empty, "VARCHAR", DbType.String);
                    auditColumns.Add(ac);
                    DataBaseItems ma = new DataBaseItems(AuditColumnMessage, string.Empty, "VARCHAR", DbType.String);
                    auditColumns.Add(ma);
                    DataBaseItems ca = new DataBaseItems(AuditColumnComment, string.Empty, "VARCHAR", DbType.String);
                    auditColumns.Add(ca);
                    DataBaseItems ta = new DataBaseItems(AuditColumnTimestamp, DateTime.Now.ToUniversalTime().Ticks, "DECIMAL", DbType.Decimal);
                    auditColumns.Add(ta);
                    // The table name is the "audit_" prefix plus the suffix the manager returns
                    // for the audit database.
                    string tableName = "audit_" + dbm.GetSuffix(ProjectSettingsHandler.AuditDatabase);
                    dbm.TryConnect(10);
                    // The table is created only when it is absent, so repeated calls leave an
                    // existing audit table as it is.
                    if(!dbm.CheckTableExists(tableName))
                    {
                        dbm.CreateTable(auditColumns, "audit", ProjectSettingsHandler.AuditDatabase);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Read the database.
        /// Really, it's a generic function, but for now, it's only used to read audit
        /// from the database screen.
        /// </summary>
        /// <param name="columns"></param>
        /// <param name="filter"></param>
        /// <returns>
        /// A list of lists, for columns, for each column, a list of values.
        /// </returns>
        public static List<List<Object>> Read(string columns, string filter)
        {
            // This empty list is returned when auditing is disabled, when no manager exists, or
            // when any step throws.
            List<List<Object>> ret = new List<List<Object>>();

            try
            {
                if (!ProjectSettingsHandler.AuditEnabled) return ret;

                DatabaseManager dbm = GetDbm();
                if(dbm == null)
                {
                    return ret;
                }

                string tableName = GetAuditTable();
                // Minor changes for MySQL and Oracle databases
                if(dbm.IsOdbcMySql() || dbm.IsOracle)
                {
                    // For example, on Oracle the column text "\"timestamp\", comment" becomes
                    // "timestamp, commentary".
                    columns = columns.Replace("\"timestamp\"", "timestamp");
                    if(dbm.IsOracle)
                        columns = columns.Replace(AuditColumnComment, "commentary");
                }

                // The result holds one inner list per requested column, each with that column's
                // values.
                ret = dbm.ReadTable(tableName, columns, filter, 4, "");
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// Gets the table root and prefix.
        /// </summary>
        /// <returns>
        /// the table name.
        /// </returns>
        public static string GetAuditTable()
        {
            DatabaseManager dbm = null;

            dbm = GetDbm();
            if (dbm == null) return "";
            // Unlike the name built in TryAddAuditDatabase, the suffix is lowercased here, so
            // suffix "Main" gives "audit_main".
            return "audit_" + dbm.GetSuffix(ProjectSettingsHandler.AuditDatabase).ToLower();
        }
    }
}
