/*
 * Runs SQL text against the document's connection and drives a polling cycle over its queries.
 * Execute builds a command, can rewrite a SELECT so only the result schema comes back, and returns
 * a reader; on failure it logs, stores the catalog and message, and closes the connection unless
 * PostgreSQL reported an undefined table. Process opens the connection, sets every item's tag
 * quality when that fails, and otherwise reads each expression query under a lock on this
 * document. GetTagReferences searches the Enable text for tag references and can rename one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using Npgsql;
using NpgsqlTypes;

namespace DatabaseEditor
{
    public partial class DBDocument : AbstractDocument, IReferencedObject, IDriverAsDeviceDocument
    {
        /// <summary>
        /// Holds the catalog passed to the last failing Execute call; together with Erro it keeps
        /// repeated identical failures from being logged again.
        /// </summary>
        public string Catalog
        {
            get => catalogName;
            set
            {
                catalogName = value;
            }
        }
        /// <summary>
        /// Holds the message of the last exception caught in Execute.
        /// </summary>
        public string Erro
        {
            get => actionText;
            set
            {
                actionText = value;
            }
        }

        #region Execute QuerryCMD

        /// <summary>exeCuteReader</summary>
        /// <returns>IDataReader</returns>
        public IDataReader Execute(string str, string cat = null, bool onlySchema = false)
        {
            // Null text returns null without creating a command.
            if (str == null)
                return null;
            IDataReader dataReader = null;
            IDbCommand dbCommand = null;
            try
            {
                // If no command is returned, the reader stays null and null is returned.
                dbCommand = GetCommand();
                if (dbCommand != null)
                {
                    if (onlySchema)
                    {
                        // The regex is anchored at the start, so "select a from t" becomes "SELECT
                        // TOP 0 a from t" for SqlCommand or a matching ODBC driver. Other
                        // non-Access sources get " limit 0" appended to the end, and Access gets
                        // TOP 1. Text that does not start with SELECT is not rewritten by either
                        // regex.
                        if (dbCommand is SqlCommand || HasMsOdbcDriver())
                            str = Regex.Replace(str, @"(?i)^select\s+", "SELECT TOP 0 ", RegexOptions.IgnoreCase);
                        else if (selectedSource != DBSource.Access)
                            str += " limit 0";
                        else
                            str = Regex.Replace(str, @"(?i)^select\s+", "SELECT TOP 1 ", RegexOptions.IgnoreCase);
                    }
                    dbCommand.CommandText = str;
                    dataReader = dbCommand.ExecuteReader();
                }
            }
            catch (Exception e)
            {
                // Catalog is compared before being overwritten, so a failure is logged only when
                // the catalog or the message differs from the previous failure.
                if (cat != Catalog || actionText != e.Message)
                    Logger.Log(LogLevel.MessageSeverity.Error, new MessageData(e, Name));
                Catalog = cat;
                Erro = e.Message;
                dataReader = null;
                PostgresException postgresException = e as PostgresException;
                // SQLSTATE 42P01 is PostgreSQL's undefined-table error. For that error the
                // connection stays open; every other failure, including non-PostgreSQL ones,
                // closes it.
                if (postgresException == null || postgresException.SqlState != "42P01")
                    CloseConnection(false);
            }
            finally
            {
                dbCommand?.Dispose();
            }
            return dataReader;
        }

        private bool HasMsOdbcDriver()
        {
            // A driver name containing either substring is treated as supporting TOP syntax.
            return OdbcDriverMatches("msodbcsql") || OdbcDriverMatches("SQLSRV");
        }

        private bool OdbcDriverMatches(string driverName)
        {
            // An empty name matches any ODBC connection.
            if (string.IsNullOrEmpty(driverName))
                return connection is OdbcConnection;
            OdbcConnection odbcConnection = connection as OdbcConnection;
            if (odbcConnection == null)
            {
                return false;
            }
            // Contains is ordinal and case-sensitive.
            return odbcConnection.Driver.Contains(driverName);
        }

        #endregion

        #region Open/Close
        /// <summary>
        /// closeConnection
        /// </summary>
        public void CloseConnection(bool disposeTimer = false)
        {
            try
            {
                // The status tag is updated once before closing and once after. If Close throws,
                // the field keeps its connection and the second update is skipped; the exception
                // is logged, not rethrown.
                UpdateStatusTag(2, 0);
                // This only drops the reference to the timer counter.
                if (disposeTimer)
                    timeoutCounter = null;
                if (connection != null)
                    connection.Close();
                connection = null;
                UpdateStatusTag(-1, 0);
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, new MessageData(ex, Name));
            }
        }

        #endregion

        #region Process
        /// <summary>
        /// Process
        /// </summary>

        public void Process()
        {
            if (!OpenConnection())
            {
                // When the connection cannot be opened, every item of every query gets quality 8
                // and no query runs this cycle.
                foreach (DBQuery q in Queries.Values)
                {
                    foreach (DBItem item in q.Items)
                        item.Tag.Quality.Value = 8;
                }
                UpdateStatusTag(1, 1);
                return;
            }
            // Every item is marked changed only while connectionOpened is set, and the flag is
            // cleared at the end of the cycle, so this happens once per time the flag is raised.
            if (connectionOpened && (Action == Actions.Write || Action == Actions.WriteRead))
            {
                foreach (DBQuery q in Queries.Values)
                {
                    foreach (DBItem item in q.Items)
                        item.HasChanged = true;
                }
            }
            foreach (DBQuery q in queries.Values)
            {
                // TryEnter does not wait: if another thread holds the lock on this document, that
                // query is skipped for this cycle.
                if (Monitor.TryEnter(this))
                {
                    try
                    {
                        if (q.ExpressionQuery)
                        {
                            // Write has no case, so expression queries are not read in Write mode.
                            // FirstUpdate is still cleared for every query that gets the lock.
                            switch (Action)
                            {
                                case Actions.ReadWrite: q.Read(); break;
                                case Actions.Read: q.Read(); break;
                                case Actions.WriteRead: q.Read(); break;
                            }
                        }
                        q.FirstUpdate = false;
                    }
                    finally
                    {
                        Monitor.Exit(this);
                    }
                }
            }
            connectionOpened = false;
        }

        #endregion

        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            List<MessageData> messageDatas = new List<MessageData>();
            int count = 0;
            // Only Enable text containing "@" is searched.
            if (Enable.Contains("@"))
            {
                count = messageDatas.Count;
                SearchTags(searchEntry, Enable, messageDatas, GetEditorReference("Enable"), isCaseSensitive, isMatchWholeWord, -1, -1, -1, -1, -1, -1, -1);
                if (replace && messageDatas.Count > count)
                {
                    // Uses the last reference found, which is the one added by this SearchTags
                    // call since the count grew; outside whole-word mode only the matched text
                    // after "@" is replaced by newName. Its column is relative to its line, so the
                    // start of that line is added.
                    DataBaseEditorReference dataBaseEditorReference = (DataBaseEditorReference)messageDatas[messageDatas.Count - 1].m_Reference;
                    int lineStart = GetLastMatchLineStart(Enable, searchEntry, isCaseSensitive, isMatchWholeWord);
                    Enable = ReplaceTagMatch(Enable, lineStart + dataBaseEditorReference.Column, dataBaseEditorReference.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                }
            }
            return messageDatas;
        }

        private int GetLastMatchLineStart(string text, string searchEntry, bool isCaseSensitive, bool isMatchWholeWord)
        {
            int offset = 0;
            int lineStart = 0;
            foreach (string line in text.Split('\n'))
            {
                List<MessageData> found = new List<MessageData>();
                SearchTags(searchEntry, line, found, GetEditorReference("Enable"), isCaseSensitive, isMatchWholeWord, -1, -1, -1, -1, -1, -1, -1);
                if (found.Count > 0)
                    lineStart = offset;
                offset += line.Length + 1;
            }
            return lineStart;
        }
    }
}
