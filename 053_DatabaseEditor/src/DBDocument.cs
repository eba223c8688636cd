/*
 * Holds a database connection setup and its named queries as a document that is stored through
 * DataContract members. Open loads through the base class and then fixes up the stored data: for
 * Access or SQL Server file sources it takes the file path from the connection string, and for
 * relative paths it rebuilds a connection string that does not check out. Both of these fix-ups
 * save the document straight away. Save makes sure the target folder exists, sends or copies
 * device values depending on IsDriverDevice, runs BuildDll, and then lets the base class write the
 * file. The setters wrap each change in SetChanging and SetChanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.IO;
using Npgsql;

using Editors;

using ConfigSuite;
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using Kernel.Tag;
using Kernel.Logic;
using Kernel.Helpers.Drivers;

namespace DatabaseEditor
{
    [DataContract(Name = "DBDocument", Namespace = "DatabaseEditor")]
    [KnownType(typeof(DBQuery))]
    [KnownType(typeof(LogicalExpr))]
    public partial class DBDocument : AbstractDocument, IReferencedObject, Kernel.Helpers.IDriverAsDeviceDocument
    {
        #region static
        /// <summary>
        /// Query templates keyed by query kind, with %NAME% placeholders to substitute. Lookups
        /// must use the keys exactly as written, spacing included.
        /// </summary>
        private static readonly Dictionary<string, string> rfc = new Dictionary<string, string> 
        {{"INSERT  QUERY",  "INSERT INTO %TABLENAME% (%COLUMNLIST%) VALUES (%VALUES%)"},
            {"UPDATE QUERY",    "UPDATE %TABLENAME% SET %SETLIST% WHERE %CONDITION%"},
            {"REPLACE QUERY",   "REPLACE INTO %TABLENAME% (%COLUMNLIST%) VALUES (%VALUES%)"},
            {"SELECT  QUERY",   "SELECT %COLUMNLIST% FROM %TABLENAME% WHERE %CONDITION%"}};

        static LogicalFactory logicalFactory = new LogicalFactory();
        private static readonly Dictionary<string, string> headerPropertyNames;
        #endregion

        #region Fields
        [DataMember(Name = "ConnectionItem")]
        private string connectionItem;

        [DataMember(Name = "ConnectionString")]
        private string connectionString;

        [DataMember(Name = "RetryInterval")]
        private int retryInterval;

        [DataMember(Name = "TimeOut")]
        private int timeOut;

        [DataMember(Name = "Enable")]
        private string enableValue;

        [DataMember(Name = "EnableLogic")]
        private ILogicalExpr enableLogic;

        bool isUpdatingDeviceInfoValue = false;

        public bool IsUpdateingDeviceInfo
        {
            get { return isUpdatingDeviceInfoValue; }
            set { isUpdatingDeviceInfoValue = value; }
        }

        IDbConnection connection;

        [DataMember(Name = "ColumnPrefix")]
        private string columnPrefix;

        [DataMember(Name = "ColumnSuffix")]
        private string columnSuffix;

        [DataMember(Name = "VarName")]
        private string varName;

        [DataMember(Name = "VarIncrement")]
        private bool varIncrement;

        [DataMember(Name = "SupportMS")]
        private bool supportMS = false;

        [DataMember(Name = "DBFilePath")]
        private string filePath;
        /// <summary>
        /// Ref-returning alias of filePath, so a write through dbFilePath changes the serialized
        /// DBFilePath member directly.
        /// </summary>
        private ref string dbFilePath => ref filePath;

        [DataMember(Name = "RelativePath")]
        bool relativePath = false;
        /// <summary>
        /// Ref-returning alias of relativePath, so writes through it change the serialized
        /// RelativePath member.
        /// </summary>
        private ref bool isRelativePath => ref relativePath;

        [DataMember(Name = "Queries")]
        private Dictionary<string, DBQuery> queries;

        [DataMember(Name = "SelectedSource")]
        private DBSource selectedSource;

        [DataMember(Name = "SelectedProvider")]
        private DBProvider selectedProvider;

        [DataMember(Name = "Status")]
        private string status;

        [DataMember(Name = "StatusRead")]
        private string statusRead;

        [DataMember(Name = "StatusWrite")]
        private string statusWrite;

        [DataMember(Name = "IsDriverDevice")]
        private bool isDriverDeviceValue = true;

        public bool IsDriverDevice
        {
            get { return isDriverDeviceValue; }
            set { isDriverDeviceValue = value; }
        }

        public bool _isUndoRedo = false;

        TimeoutCounter timeoutCounter;

        private bool connectionOpened;
        private bool connectionChanged;
        private bool? cachedEnableResult;
        private bool isOpen;
        private DriverStatus driverStatus;
        private ILogicalCompiler compiler;
        private string catalogName;
        private string actionText;
        private bool isDisposed;
        #endregion

        #region props
        public string Enable
        {
            // A null enable text reads as an empty string.
            get { return enableValue ?? ""; }
            set
            {
                // Setting the same text returns before any change notification.
                if (enableValue == value)
                    return;

                SetChanging("Enable");
                enableValue = value;
                // Runs after the field holds the new text and before SetChanged, so the enable
                // logic is already applied when the change is reported.
                ApplyEnableLogic();
                SetChanged("Enable");
            }
        }

        public string ConnectionItem
        {
            get { return connectionItem ?? ""; }
            set
            {
                if (connectionItem == value)
                    return;

                SetChanging("ConnectionItem");
                connectionItem = value;
                SetChanged("ConnectionItem");
            }
        }

        public string ActionString
        {
            get
            {
                // The default branch covers ReadWrite as well as any other Action value.
                switch (Action)
                {
                    case Actions.Read:
                        return StringTable.VXL_OPCDA_DB_ReadOption;
                    case Actions.Write:
                        return StringTable.VXL_OPCDA_DB_WriteOption;
                    default:
                        return StringTable.VXL_OPCDA_DB_ReadWriteOption;
                }
            }

            set
            {
                // Both sides are lowercased, so the match ignores case; for example "READ" matches
                // a read option of "Read". A null value throws here, and text that matches no
                // option leaves Action unchanged.
                value = value.ToLower();
                if (value == StringTable.VXL_OPCDA_DB_ReadOption.ToLower())
                    Action = Actions.Read;
                else if (value == StringTable.VXL_OPCDA_DB_WriteOption.ToLower())
                    Action = Actions.Write;
                else if (value == StringTable.VXL_OPCDA_DB_ReadWriteOption.ToLower())
                    Action = Actions.ReadWrite;
            }
        }

        public int RetryInterval
        {
            get { return retryInterval; }
            set
            {
                if (retryInterval == value)
                    return;

                SetChanging("RetryInterval");
                retryInterval = value;
                SetChanged("RetryInterval");
            }

        }

        public string RetryIntervalString
        {
            get { return RetryInterval.ToString(); }
            set
            {
                int x;
                // Text that does not parse, such as "abc", is ignored and the interval stays as it
                // was. "30" goes through RetryInterval, so the change notification fires.
                if (int.TryParse(value, out x))
                    RetryInterval = x;
            }
        }

        public int TimeOut
        {
            get { return timeOut; }
            set
            {
                if (timeOut == value)
                    return;

                SetChanging("TimeOut");
                timeOut = value;
                SetChanged("TimeOut");
            }

        }

        public string TimeOutString
        {
            get { return TimeOut.ToString(); }
            set
            {
                int x;
                // As with RetryIntervalString, text that does not parse leaves TimeOut unchanged.
                if (!int.TryParse(value, out x))
                    return;

                TimeOut = x;
            }
        }
        #endregion

        #region open save
        public override IDocument Open(string path)
        {
            // If the base opens something that is not a DBDocument, the as-cast gives null and
            // null is returned.
            DBDocument d = base.Open(path) as DBDocument;

            if (d == null) return d;
            if (d.SelectedSource == DBSource.Access || d.SelectedSource == DBSource.SqlServerFile)
            {
                // Only runs when the connection string names a data source and no file path is
                // stored yet.
                if (d.ConnectionString.Contains("Data Source") && string.IsNullOrEmpty(d.DBFilePath))
                {
                    // Splits on ';' and keeps the value of the "Data Source=" segment with its
                    // quotes removed. For example, Provider=X;Data Source="db.mdb" gives
                    // DBFilePath db.mdb. A segment with a leading space does not match StartsWith,
                    // and the document is saved once for each matching segment.
                    var cs = d.ConnectionString.Split(';');
                    for (int i = 0; i < cs.Length; i++)
                    {
                        if (cs[i].StartsWith("Data Source="))
                        {
                            d.DBFilePath = cs[i].Replace("Data Source=", "").Replace("\"", "");
                            d.Save();
                        }
                    }
                }
            }
            // Documents with absolute paths are returned without checking the connection string.
            if (!d.IsRelativePath)
                return d;

            // Saves only when the connection string failed the check and UpdateConnectionString
            // reports success.
            if (d.ConnectionStringIsCorrect == false)
                if (d.UpdateConnectionString())
                {
                    d.Save();
                }
            return d;
        }

        public override void Save()
        {
            // Creates the folder of Path when it is missing, so that base.Save has somewhere to
            // write.
            if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(Path)))
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));

            // A driver device sends its values only when the document is dirty. Other documents
            // copy the device values unless IsUpdateingDeviceInfo is set.
            if (IsDriverDevice)
            {
                if (IsDirty)
                    SendDeviceValue();
            }
            else if (!IsUpdateingDeviceInfo)
                CopyDeviceValue();

            // BuildDll runs with false on every save, before the base class writes the document.
            BuildDll(false);

            base.Save();
        }
        public override void SaveAs()
        {
            // Driver devices go through SaveAsDevice, and every other document uses the plain base
            // SaveAs.
            if (IsDriverDevice)
                base.SaveAsDevice();
            else
                base.SaveAs();
            
        }
        #endregion
    }
}
