/*
 * Models one configured database query: either a whole table or free SQL, plus the names of its
 * key, value, timestamp and quality columns. It is stored through DataContract and edited through
 * property setters that raise PropertyChanged. The SQLQuery and SQLUpdate getters build the
 * statement text. Read polls rows at the pooling rate and copies values into the tags of the bound
 * items. Update and UpdateItem write one tag back through a parameterized command that
 * BuildCommandText fills in. CompileEnableQuery must run before ExpressionQuery can return true,
 * and FirstUpdate must be cleared before Update writes anything.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Kernel;
using ConfigSuite;
using Kernel.Logic;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Tag;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Engine;
using System.ComponentModel;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace DatabaseEditor
{
    /// <summary>
    /// Defines the <see cref="DBQuery" />
    /// </summary>
    [DataContract(Name = "DBQuery", Namespace = "DatabaseEditor")]
    public class DBQuery : INotifyPropertyChanged, IDisposable
    {
        #region Members

        /// <summary>
        /// Defines the _name
        /// </summary>
        [DataMember(Name = "Name")]
        private string _name;

        /// <summary>
        /// Defines the _isTableQuery
        /// </summary>
        [DataMember(Name = "IsTableQuery")]
        private bool _isTableQuery;

        /// <summary>
        /// Defines the _sqlQuery
        /// </summary>
        [DataMember(Name = "SqlQuery")]
        private string _sqlQuery;

        /// <summary>
        /// Defines the _sqlUpdate
        /// </summary>
        [DataMember(Name = "SqlUpdate")]
        private string _sqlUpdate;

        /// <summary>
        /// Defines the _table
        /// </summary>
        [DataMember(Name = "Table")]
        private string _table;

        /// <summary>
        /// Defines the _enableQuery
        /// </summary>
        [DataMember(Name = "EnableQuery")]
        private string _enableQuery;

        /// <summary>
        /// Defines the _configColumns
        /// </summary>
        [DataMember(Name = "ConfigColumns")]
        private string[] _configColumns;

        /// <summary>
        /// Defines the _poolingRate
        /// </summary>
        [DataMember(Name = "PoolingRate")]
        private int _poolingRate;

        /// <summary>
        /// Defines the _sqlSimultaneousUpdates
        /// </summary>
        [DataMember(Name = "SqlSimultaneousUpdates")]
        private int _sqlSimultaneousUpdates;

        /// <summary>
        /// Defines the _queryKeys
        /// </summary>
        [DataMember(Name = "QueryKeys")]
        private string[] _queryKeys;

        /// <summary>
        /// Defines the _items
        /// </summary>
        private IList<DBItem> _items;

        /// <summary>
        /// Defines the _timeoutCounter
        /// </summary>
        private TimeoutCounter _timeoutCounter;

        /// <summary>
        /// Defines the _engInfo
        /// </summary>
        private EngineInfo _engInfo;

        /// <summary>
        /// Defines the _doc
        /// </summary>
        private DBDocument _doc;

        /// <summary>
        /// Defines the _firstUpdate
        /// </summary>
        private bool _firstUpdate;

        /// <summary>
        /// Defines the _evalEnable
        /// </summary>
        private bool _evalEnable;

        /// <summary>
        /// Defines the _querylogex
        /// </summary>
        private ILogicalExpr _querylogex;

        /// <summary>
        /// Defines the _queryServer
        /// </summary>
        static LogicalFactory _queryServer = new LogicalFactory();

        /// <summary>
        /// Defines the PropertyChanged
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Defines the _disposed
        /// </summary>
        private bool _disposed = false;
        #endregion

        /// <summary>
        /// Gets a value indicating whether _evalEnable
        /// </summary>
        private bool _evalEnable1
        {
            get
            {
                return _evalEnable;
            }
            set
            {
                // The Table and QueryType setters raise this flag only while their change
                // notifications are being raised, then lower it again.
                _evalEnable = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DBQuery"/> class.
        /// </summary>
        /// <param name="doc">The doc<see cref="DBDocument"/></param>
        public DBQuery(DBDocument doc)
        {
            // DataContract deserialization does not run this constructor, so these defaults apply
            // only to queries created in code. A deserialized query gets its fields from the
            // stream, and its document must be attached through SetDoc.
            _name = string.Empty;
            _isTableQuery = true;
            _sqlQuery = string.Empty;
            _sqlUpdate = string.Empty;
            _table = string.Empty;
            // Starting with "TRUE" means a new query is enabled once CompileEnableQuery has turned
            // this text into an expression.
            _enableQuery = "TRUE";
            // The four slots are fixed by position: 0 is the key column, 1 the value, 2 the
            // timestamp and 3 the quality. An empty name means the column is not used.
            // BuildCommandText, Read and GetKeys all index the array this way.
            _configColumns = new string[] { "", "", "", "" };
            // This rate is read only when Read first creates its TimeoutCounter. Changing
            // PoolingRate later does not change a counter that already exists.
            _poolingRate = 1000;
            _sqlSimultaneousUpdates = 1;
            // Update writes nothing while this is true, so some caller has to clear it before
            // writes can start.
            FirstUpdate = true;
            _doc = doc;
        }

        /// <summary>
        /// The HasTimeStampCol
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public bool HasTimeStampCol()
        {
            // Slot 2 holds the timestamp column. A null array, an array with two or fewer slots,
            // or an empty name all mean there is no timestamp column. Both SQLUpdate and Read
            // follow this test.
            if (_configColumns == null)
                return false;
            if (_configColumns.Length <= 2)
                return false;
            return !string.IsNullOrEmpty(_configColumns[2]);
        }

        /// <summary>
        /// The HasQualityCol
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public bool HasQualityCol()
        {
            // The same test for slot 3, the quality column. For example, columns
            // {"id","val","",""} give false here and in HasTimeStampCol.
            if (_configColumns == null)
                return false;
            if (_configColumns.Length <= 3)
                return false;
            return !string.IsNullOrEmpty(_configColumns[3]);
        }

        /// <summary>
        /// Gets or sets the Name
        /// </summary>
        public string Name
        {
            get
            {
                // Turns a null name (after deserialization or Dispose) into "" for bindings.
                // ToString returns the raw field instead.
                if (_name == null) return "";
                return _name;
            }
            set
            {
                _name = value;
                SetChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets the SQLQuery
        /// </summary>
        public string SQLQuery
        {
            get
            {
                string cmdQ;
                // In table mode the stored _sqlQuery is ignored and the text is rebuilt from Table
                // on every read. For example, Table "Tags" gives Select * from "Tags" with
                // PostgreSQL, which keeps the name's case, and Select * from Tags with the other
                // providers.
                if (IsTableQuery)
                {
                    string cmdTb;
                    if (_doc.SelectedProvider == DBProvider.PostgresSQL)
                        cmdTb = "\"" + Table + "\"";
                    else
                        cmdTb = Table;
                    cmdQ = "Select * from " + cmdTb;
                }
                else
                {
                    if (_sqlQuery == null)
                        return "";
                    // In free mode the getter has a side effect. The first document table whose
                    // name occurs anywhere in the SQL text becomes Table, and that fires the Table
                    // notifications. The match is a substring match, so a table "Tag" listed
                    // before "TagHistory" is picked for a query on TagHistory.
                    string[] _tables = Tables;
                    for (int i = 0; i < _tables.Length; i++)
                    {
                        string tables = _tables[i];
                        if (!_sqlQuery.Contains(tables))
                            continue;
                        if (Table != tables)
                            Table = tables;
                        return _sqlQuery;
                    }
                    // A bare template with no table name gets the current Table filled in. For
                    // example, "Select * from " with Table "Tags" yields "Select * from Tags". The
                    // quoted empty form is filled the same way, inside the quotes.
                    if (_sqlQuery == "Select * from ")
                        return _sqlQuery + Table;
                    if (_sqlQuery == "Select * from \"\"")
                        return "Select * from \"" + Table + "\"";
                    return _sqlQuery;
                }
                return cmdQ;
            }
            set
            {
                if (_sqlQuery != value)
                {
                    _sqlQuery = value;
                    // In table mode the stored text is saved but not announced, because the getter
                    // does not use it.
                    if (IsTableQuery)
                        return;
                    SetChanged("SQLQuery");
                    SetChanged("DBColumns");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsTableQuery
        /// </summary>
        public bool IsTableQuery
        {
            get
            {
                return _isTableQuery;
            }
            set
            {
                // Switching mode changes what both the SQLQuery and SQLUpdate getters return, so
                // both are announced along with the mode.
                _isTableQuery = value;
                SetChanged("IsTableQuery");
                SetChanged("SQLUpdate");
                SetChanged("SQLQuery");
            }
        }

        /// <summary>
        /// Gets or sets the Table
        /// </summary>
        public string Table
        {
            get
            {
                if (_table != null)
                    return _table;
                return "";
            }
            set
            {
                // Null and empty values are ignored, so a table name cannot be cleared through
                // this setter. Setting the current name again is also ignored (string.CompareTo
                // compares by culture), so notifications fire only on a real change.
                if (value != null)
                {
                    if (value.CompareTo(Table) == 0) return;
                    if (string.IsNullOrEmpty(value)) return;
                    _table = value;
                    _evalEnable1 = true;
                    // DBColumns is announced because its schema is read by running SQLQuery, which
                    // depends on Table.
                    SetChanged("TableIndex");
                    SetChanged("Table");
                    SetChanged("DBColumns");
                    _evalEnable1 = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the SimultaneousUpdates
        /// </summary>
        public int SimultaneousUpdates
        {
            get
            {
                return _sqlSimultaneousUpdates;
            }
            set
            {
                // Equal values are dropped so bound views are not notified without a change.
                if (_sqlSimultaneousUpdates == value)
                    return;
                _sqlSimultaneousUpdates = value;
                SetChanged("SimultaneousUpdates");
            }
        }

        /// <summary>
        /// Gets or sets the SQLUpdate
        /// </summary>
        public string SQLUpdate
        {
            get
            {
                string query;
                if (IsTableQuery)
                {
                    // In table mode the statement is a template. Its $$ tokens are left for
                    // BuildCommandText, which replaces each fragment by the parameter type that
                    // DBCmdEnumerator reports. With neither optional column the result is "UPDATE
                    // $$tb SET $$val=$$valval WHERE $$key=$$valkey". Adding a quality column
                    // inserts ", $$qual=$$valqual" before the WHERE, and then a timestamp column
                    // inserts ", $$ts=$$valts".
                    query = "UPDATE $$tb SET $$val=$$valval";
                    if (HasQualityCol())
                        query += ", $$qual=$$valqual";
                    if (HasTimeStampCol())
                        query += ", $$ts=$$valts";
                    query += " WHERE $$key=$$valkey";
                    return query;
                }
                // In free mode the user's text is returned unchanged and still goes through
                // BuildCommandText, so it may contain the same $$ tokens.
                if (_sqlUpdate == null)
                    return "";
                return _sqlUpdate;
            }
            set
            {
                if (_sqlUpdate != value)
                {
                    _sqlUpdate = value;
                    if (IsTableQuery) return;
                    SetChanged("SQLUpdate");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether FirstUpdate
        /// </summary>
        public bool FirstUpdate
        {
            get
            {
                return _firstUpdate;
            }
            set
            {
                // Plain flag with no notification. Update checks it before every write.
                _firstUpdate = value;
            }
        }

        /// <summary>
        /// Gets the ConfigColumns
        /// </summary>
        public string[] ConfigColumns
        {
            get
            {
                return _configColumns;
            }
        }

        /// <summary>
        /// Gets or sets the ConfigColumn1
        /// </summary>
        public string ConfigColumn1
        {
            get
            {
                return _configColumns[0];
            }
            set
            {
                // Assigning the name already in slot 0 returns without a notification. Slot 0
                // names the key column, so changing it changes which rows Read and GetKeys match
                // against item keys.
                if (_configColumns[0].Equals(value))
                    return;
                _configColumns[0] = value;
                SetChanged("ConfigColumn1");
            }
        }

        /// <summary>
        /// Gets or sets the ConfigColumn2
        /// </summary>
        public string ConfigColumn2
        {
            get
            {
                return _configColumns[1];
            }
            set
            {
                // Slot 1 is the value column. Its parameter in SQLUpdate receives the tag's
                // current value.
                if (_configColumns[1].Equals(value))
                    return;
                _configColumns[1] = value;
                SetChanged("ConfigColumn2");
            }
        }

        /// <summary>
        /// Gets or sets the ConfigColumn3
        /// </summary>
        public string ConfigColumn3
        {
            get
            {
                return _configColumns[2];
            }
            set
            {
                // Changing slot 2 also changes HasTimeStampCol and with it the generated
                // SQLUpdate, but only ConfigColumn3 is announced here.
                if (_configColumns[2].Equals(value))
                    return;
                _configColumns[2] = value;
                SetChanged("ConfigColumn3");
            }
        }

        /// <summary>
        /// Gets or sets the ConfigColumn4
        /// </summary>
        public string ConfigColumn4
        {
            get
            {
                return _configColumns[3];
            }
            set
            {
                // Changing slot 3 also changes HasQualityCol, which decides both whether SQLUpdate
                // writes a quality and how Read sets tag quality.
                if (_configColumns[3].Equals(value))
                    return;
                _configColumns[3] = value;
                SetChanged("ConfigColumn4");
            }
        }

        /// <summary>
        /// Gets or sets the PoolingRate
        /// </summary>
        public int PoolingRate
        {
            get
            {
                return _poolingRate;
            }
            set
            {
                // Only announces the change. An existing read throttle keeps the rate it was
                // created with.
                if (_poolingRate == value)
                    return;
                _poolingRate = value;
                SetChanged("PoolingRate");
            }
        }

        /// <summary>
        /// The CompileEnableQuery
        /// </summary>
        /// <param name="isRunTime">The isRunTime<see cref="bool"/></param>
        /// <returns>The <see cref="ILogicalExpr"/></returns>
        public ILogicalExpr CompileEnableQuery(bool isRunTime)
        {
            // The expression object is created once, named from the document's compiled group path
            // plus Name and "_qEnable". Later calls only replace its SourceCode, so renaming the
            // query afterwards does not rename the expression.
            if (_querylogex == null)
                _querylogex = _queryServer.CreateExpr(Paths.ReturnCompiledGroupName(_doc.FullName, _doc.Editor.DocDirectory) + Name + "_qEnable", false);
            try
            {
                // bool.TryParse accepts any casing, so "TRUE" or "False" is stored lowercased as
                // "true" or "false". Any other text is stored as is, and ParsedCode is read and
                // discarded so that a parse error is thrown inside this try. The catch then sets
                // the expression to "false", which disables the query instead of letting the error
                // reach the caller.
                if (bool.TryParse(EnableQuery, out var _evalEn))
                    _querylogex.SourceCode = EnableQuery.ToLower();
                else
                {
                    _querylogex.SourceCode = EnableQuery;
                    _ = _querylogex.ParsedCode;
                }
            }
            catch
            {
                _querylogex.SourceCode = "false";
            }
            return _querylogex;
        }

        /// <summary>
        /// Gets or sets the EnableQuery
        /// </summary>
        public string EnableQuery
        {
            get
            {
                if (_enableQuery == null)
                    return "";
                return _enableQuery;
            }
            set
            {
                if (_enableQuery != value)
                {
                    _enableQuery = value;
                    SetChanged("EnableQuery");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether ExpressionQuery
        /// </summary>
        public bool ExpressionQuery
        {
            get
            {
                // Evaluates the expression on every access, and returns false until
                // CompileEnableQuery has created it. Update reads this on the item's own query to
                // decide whether a write may go ahead.
                if (_querylogex != null)
                    return _querylogex.Execute<bool>(null);
                return false;
            }
        }

        /// <summary>
        /// The Subscribe
        /// </summary>
        /// <param name="eng">The eng<see cref="IEngine"/></param>
        /// <param name="activate">The activate<see cref="bool"/></param>
        public void Subscribe(IEngine eng, bool activate)
        {
            // Does nothing before CompileEnableQuery has run, because there is no expression to
            // subscribe yet.
            if (_querylogex != null)
                _querylogex.Subscribe(eng, this, 0, activate);
        }

        /// <summary>
        /// Gets the Items
        /// </summary>
        public IList<DBItem> Items
        {
            get
            {
                // Created on first use because _items is not a DataMember and the constructor is
                // skipped on deserialization. This also hands out a new empty list after Dispose.
                if (_items == null)
                    _items = new List<DBItem>();
                return _items;
            }
        }

        /// <summary>
        /// The SetEngineInfo
        /// </summary>
        /// <param name="engine">The engine<see cref="IEngine"/></param>
        /// <param name="info">The info<see cref="string"/></param>
        public void SetEngineInfo(IEngine engine, string info)
        {
            // Read passes this object with every tag value it writes. If this is never called,
            // null is passed instead.
            _engInfo = new EngineInfo(engine);
            _engInfo.Info = info;
        }

        /// <summary>
        /// The ToString
        /// </summary>
        /// <returns>The <see cref="string"/></returns>
        public override string ToString()
        {
            // Returns the raw field, so unlike Name this can yield null.
            return _name;
        }

        /// <summary>
        /// The SetDoc
        /// </summary>
        /// <param name="doc">The doc<see cref="DBDocument"/></param>
        public void SetDoc(DBDocument doc)
        {
            // Attaches the owning document. Every database call and every provider check goes
            // through _doc, so this must be set before use.
            _doc = doc;
        }

        /// <summary>
        /// Gets the DBColumns
        /// </summary>
        public string[] DBColumns
        {
            get
            {
                // Each access runs SQLQuery against the database with the third argument true and
                // returns the ColumnName of every row in the reader's schema table. Without a
                // document, without a table, or with a null reader or schema, the result is an
                // empty array. Exceptions from Execute are not caught here and reach the caller.
                IDataReader reader = null;
                string tab = "";
                int index;
                string schemaTable;
                try
                {
                    if (_doc != null)
                    {
                        if (string.IsNullOrEmpty(Table))
                            return new string[0];
                        // Takes the catalog setting out of the connection string, including its
                        // prefix. For example, "Data Source=s;Initial Catalog=Plant;User ID=u"
                        // gives "Catalog=Plant". Without a following ';' the rest of the string is
                        // taken. This text is passed as Execute's second argument.
                        if (_doc.ConnectionString != null && _doc.ConnectionString.Contains("Catalog="))
                        {
                            index = _doc.ConnectionString.IndexOf("Catalog=");
                            schemaTable = _doc.ConnectionString.Substring(index);
                            index = schemaTable.IndexOf(';');
                            if (index >= 0)
                                tab = schemaTable.Substring(0, index);
                            else
                                tab = schemaTable.Substring(0);
                        }
                        // In free mode, reading SQLQuery here may also change Table through the
                        // getter's table scan.
                        reader = _doc.Execute(SQLQuery, tab, true);
                        if (reader == null)
                            return new string[0];
                        DataTable st = reader?.GetSchemaTable();
                        string[] schema;
                        if (st != null)
                        {
                            int count = st.Rows.Count;
                            schema = new string[count];
                            for (int i = 0; i < count; i++)
                            {
                                schema[i] = st.Rows[i]["ColumnName"].ToString();
                            }
                            return schema;
                        }
                    }
                    return new string[0];
                }
                finally
                {
                    // The finally block closes the reader on every exit, including the early
                    // returns inside the try.
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                        reader = null;
                    }
                }
            }
        }

        /// <summary>
        /// The GetKeys
        /// </summary>
        /// <returns>The <see cref="string[]"/></returns>
        public string[] GetKeys()
        {
            IDataReader r = null;
            string[] keys;
            try
            {
                // Runs SQLQuery and collects the key column (slot 0) of every row, trimmed: " 17 "
                // becomes "17". The list is cached in _queryKeys, which is serialized as
                // QueryKeys.
                r = _doc.Execute(SQLQuery, null, false);

                List<string> lst;

                // A null reader gives an empty array and leaves the cached _queryKeys as they
                // were.
                if (r != null)
                {
                    lst = new List<string>();

                    while (r.Read())
                        lst.Add(r[_configColumns[0]].ToString().Trim());

                    _queryKeys = lst.ToArray();
                    keys = _queryKeys;
                }
                else
                {
                    keys = new string[0];
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing key column, is logged with a reference to this
                // query's editor and gives an empty array. The cached keys are not changed in that
                // case.
                Logger.Log(MessageSeverity.Error, new MessageData(StringTable.GetKeys_Exception, ex, _doc.FullNameDocument, _doc.GetEditorReference(Name)));
                keys = new string[0];
            }
            finally
            {
                if (r != null)
                {
                    r.Close();
                    r.Dispose();
                    r = null;
                }
            }
            return keys;
        }

        /// <summary>
        /// The Read
        /// </summary>
        public void Read()
        {
            IDataReader reader = null;
            DBRegister register = null;
            Dictionary<string, DBRegister> registers;

            // This throttles reads. The first call creates the counter and reads at once. Later
            // calls read only when the counter reports IsTimedOut, and otherwise return without
            // touching any tag.
            if (_timeoutCounter == null)
                _timeoutCounter = new TimeoutCounter(_poolingRate, false);
            else if (!_timeoutCounter.IsTimedOut)
                return;

            registers = new Dictionary<string, DBRegister>();
            try
            {
                // A null reader is treated as a connection failure: it is logged and Read returns,
                // leaving the items' values and qualities unchanged.
                reader = _doc.Execute(SQLQuery, null, false);
                if (reader == null)
                {
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.Database_Connection_Error);
                    return;
                }
                try
                {
                    // Without a key column name nothing is read. This return is inside the try, so
                    // the finally still closes the reader.
                    string col = _configColumns[0];
                    if (string.IsNullOrEmpty(col))
                        return;
                    // Probing the key column first means a misnamed column raises
                    // IndexOutOfRangeException before any row is read. The catch below then sets
                    // every item's quality to 0 and reports status 4 once per item.
                    reader.GetOrdinal(col);
                    while (reader.Read())
                    {
                        register = new DBRegister(reader, this);
                        // Each row's key must be unique. Dictionary.Add throws ArgumentException
                        // on a repeated key, and only IndexOutOfRangeException is caught here.
                        registers.Add(register.key, register);
                    }
                }
                catch (IndexOutOfRangeException odEx)
                {
                    foreach (var dbItem in Items)
                    {
                        dbItem.Tag.Quality.ValueInt = 0;
                        _doc.UpdateStatusTag(4, 1);
                    }
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.DBQuery_Read_Exception, odEx);
                    return;
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }
            }

            // The rows are fully read and the reader closed before any tag is touched. Each item
            // is then matched to a row by its Key.
            foreach (var item in Items)
            {
                // In read/write mode an item whose quality is not 192 is skipped. A failed or pending
                // item is therefore not overwritten from the table until its quality is good
                // again.
                if (_doc.Action == Actions.ReadWrite && item.Tag.Quality.ValueInt != 192)
                    continue;
                // An item with a local change not yet written is skipped, so the table does not
                // overwrite it before UpdateItem runs.
                if (item.HasChanged)
                    continue;

                // An item whose key has no row is marked quality 0, reported with status 3 (second
                // argument 1, as in every Read call; UpdateItem uses 2) and logged by tag name and
                // key.
                if (!registers.ContainsKey(item.Key))
                {
                    item.Tag.Quality.ValueInt = 0;
                    _doc.UpdateStatusTag(3, 1);
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, string.Format(StringTable.KeyNotFound_Error, item.Tag.AtomicName, item.Key));
                    continue;
                }

                // A matched row reports status 0 once per item, so a later miss or success in this
                // loop reports again.
                _doc.UpdateStatusTag(0, 1);
                register = registers[item.Key];
                ITag info = item.Tag;

                // A tag marked bad earlier (a missing key, a lost connection) gets its quality back
                // once its row is read again, even when the value has not changed.
                if (info.Quality.ValueInt != 192)
                    info.Quality.Value = HasQualityCol() ? register.quality : 192;

                // Values are compared through their string forms, so 1 and 1.0 of different types
                // can count as different and be written again. When the strings match, the
                // timestamp column is not applied, nor the quality column while the tag is good.
                if (info.Value.Value.ToString() == register.value.ToString())
                    continue;

                // Passes the engine info from SetEngineInfo along with the value. The debug
                // message started here collects the timestamp and quality parts when they apply.
                info.SetValueWithEngineInfo(register.value, _engInfo);
                string msg = string.Format(StringTable.DBQuery_Read_Value, info.AtomicName, register.value.ToString());

                // The timestamp column is applied only when a value has actually changed.
                if (HasTimeStampCol() && register != null)
                {
                    info.Timestamp.ValueDateTime = register.timestamp;
                    msg += string.Format(StringTable.DBQuery_Read_Timestamp, register.timestamp.ToString());
                }

                // The quality column is copied here while the tag quality is 192 (writing the
                // value sets it so); a tag that is not good takes it above.
                if (HasQualityCol() && info.Quality.ValueInt == 192)
                {
                    info.Quality.Value = register.quality;
                    msg += string.Format(StringTable.DBQuery_Read_Quality, register.quality.ToString());
                }

                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, msg);
            }
        }

        /// <summary>
        /// The Update
        /// </summary>
        /// <param name="item">The item<see cref="DBItem"/></param>
        public void Update(DBItem item)
        {
            // A write needs all of the following: an item, the document's Expression flag, a true
            // enable expression on the item's own query, and FirstUpdate cleared. If any one is
            // missing, the call does nothing and logs nothing.
            if (item == null)
                return;
            if (!_doc.Expression)
                return;
            if (!item.Query.ExpressionQuery)
                return;
            if (!FirstUpdate)
            {
                UpdateItem(item);
            }
        }

        /// <summary>
        /// The BuildCommandText
        /// </summary>
        /// <param name="query">The query<see cref="string"/></param>
        /// <param name="cmd">The cmd<see cref="IDbCommand"/></param>
        /// <param name="item">The item<see cref="DBItem"/></param>
        /// <returns>The <see cref="string"/></returns>
        private string BuildCommandText(string query, IDbCommand cmd, DBItem item)
        {
            // Builds the final SQL text from a template and adds one command parameter per value
            // placeholder. The four column names are decorated first: Access wraps them in
            // brackets, and other sources add the document's ColumnPrefix and ColumnSuffix. Slots
            // beyond the array stay null.
            DBCmdEnumerator cmdEnum = new DBCmdEnumerator(query);
            StringBuilder sb = new StringBuilder();
            int paramCount = 0;
            string[] columns = new string[4];

            for (int i = 0; i < 4; i++)
            {
                if (_configColumns.Length <= i)
                    continue;
                if (_doc.SelectedSource == DBSource.Access)
                    columns[i] = "[" + _configColumns[i] + "]";
                else
                    columns[i] = _doc.ColumnPrefix + _configColumns[i] + _doc.ColumnSuffix;
            }

            while (cmdEnum.MoveNext())
            {
                // With PostgreSQL, table and column names also get double quotes on top of any
                // prefix and suffix. For example, value column "val" with no prefix or suffix
                // becomes "val" in quotes. Each placeholder's replacement is followed by the
                // literal fragment that comes after it.
                bool quoted = _doc.SelectedProvider == DBProvider.PostgresSQL;
                string fraction = cmdEnum.Current.CmdFraction;
                DBParamType type = cmdEnum.Current.Type;
                switch (type)
                {
                    case DBParamType.None:
                        sb.Append(fraction);
                        break;
                    case DBParamType.Table:
                        sb.Append((quoted ? "\"" + Table + "\"" : Table) + fraction);
                        break;
                    case DBParamType.Key:
                        sb.Append((quoted ? "\"" + columns[0] + "\"" : columns[0]) + fraction);
                        break;
                    case DBParamType.Value:
                        sb.Append((quoted ? "\"" + columns[1] + "\"" : columns[1]) + fraction);
                        break;
                    case DBParamType.TimeStamp:
                        sb.Append((quoted ? "\"" + columns[2] + "\"" : columns[2]) + fraction);
                        break;
                    case DBParamType.Quality:
                        sb.Append((quoted ? "\"" + columns[3] + "\"" : columns[3]) + fraction);
                        break;
                    case DBParamType.KeyValue:
                    case DBParamType.ValueValue:
                    case DBParamType.QualityValue:
                    case DBParamType.TimeStampValue:
                        if (cmd == null)
                            break;
                        IDbDataParameter param = cmd.CreateParameter();
                        if (_doc.SelectedProvider == DBProvider.SqlClient
                            || _doc.SelectedProvider == DBProvider.OracleClient
                            || _doc.SelectedProvider == DBProvider.PostgresSQL)
                        {
                            // SqlClient, Oracle and PostgreSQL get named parameters: a prefix (":"
                            // for Oracle, "@" otherwise), then the document Name, then a running
                            // count. For example, document "Plant" gives @Plant0, @Plant1 and so
                            // on. Other providers get positional "?" markers, which works because
                            // parameters are added in the same order as their placeholders appear.
                            string prefix = _doc.SelectedProvider == DBProvider.OracleClient ? ":" : "@";
                            param.ParameterName = string.Format("{0}{1}{2}", prefix, _doc.Name, paramCount++);
                            sb.Append(param.ParameterName + fraction);
                        }
                        else
                        {
                            sb.Append("?" + fraction);
                        }

                        if (type == DBParamType.KeyValue)
                        {
                            // A key that parses as an integer is sent as int ("17" becomes 17),
                            // otherwise as the string ("A7"), so the value matches a numeric key
                            // column.
                            if (int.TryParse(item.Key, out int key))
                                param.Value = key;
                            else
                                param.Value = item.Key;
                        }
                        else if (type == DBParamType.ValueValue)
                        {
                            param.Value = item.Tag.Value.Value;
                        }
                        else if (type == DBParamType.TimeStampValue)
                        {
                            // An unset timestamp is replaced by the local time now. Access
                            // receives the time as an OLE Automation date number, and other
                            // sources receive the DateTime.
                            DateTime ts = item.Tag.Timestamp.ValueDateTime;
                            if (ts == default(DateTime))
                                ts = DateTime.Now;
                            if (_doc.SelectedSource == DBSource.Access)
                                param.Value = ts.ToOADate();
                            else
                                param.Value = ts;
                        }
                        else
                        {
                            // The remaining case, QualityValue, sends the tag's current quality.
                            param.Value = item.Tag.Quality.Value;
                        }
                        cmd.Parameters.Add(param);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The UpdateItem
        /// </summary>
        /// <param name="item">The item<see cref="DBItem"/></param>
        protected void UpdateItem(DBItem item)
        {
            // Builds the update from SQLUpdate and runs it. If the document gives no command, the
            // method returns without touching the tag's quality.
            string cmdText = "";
            IDbCommand cmd = null;
            try
            {
                cmd = _doc.GetCommand();
                if (cmd == null)
                    return;
                cmdText = BuildCommandText(SQLUpdate, cmd, item);
                cmd.CommandText = cmdText;
                int lines = cmd.ExecuteNonQuery();
                cmd.Dispose();
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, string.Format(StringTable.DBQuery_UpdateItem, item.Tag.AtomicName, item.Tag.Value.ValueString, item.Tag.Timestamp.ValueString, item.Tag.Quality.ValueString));
                // The affected row count is only logged. For example, 0 rows (key not in the
                // table) or 2 rows (duplicate key) give a warning, but the write still counts as a
                // success below.
                if (lines < 1)
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System, StringTable.UpdateItem_NoLine_Error);
                else if (lines > 1)
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System, StringTable.UpdateItem_MoreThan1Line_Error);
                // Success reports status 0 and sets quality 192. A failure sets quality 0, which
                // Read in read/write mode then respects, and reports status 11 before logging the
                // exception.
                _doc.UpdateStatusTag(0, 2);
                if (item.Tag != null)
                    item.Tag.Quality.Value = 192;
            }
            catch (Exception ex)
            {
                if (item.Tag != null)
                    item.Tag.Quality.Value = 0;
                _doc.UpdateStatusTag(11, 2);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, ex);
            }
        }

        /// <summary>
        /// The Dispose
        /// </summary>
        public void Dispose()
        {
            // Standard dispose pattern. GC.SuppressFinalize is called even though the class
            // defines no finalizer of its own.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The Dispose
        /// </summary>
        /// <param name="disposing">The disposing<see cref="bool"/></param>
        protected virtual void Dispose(bool disposing)
        {
            // A second call returns at once, so disposing twice is harmless.
            if (_disposed) 
                return;

            if (disposing)
            {
                int i;
                _name = null;
                if (_items != null)
                {
                    // Each item is disposed and its slot cleared before the list is released.
                    // _items is still set while Items.Count is read, so no new list is created
                    // during the loop.
                    for (i = 0; i < Items.Count; i++)
                    {
                        _items[i].Dispose();
                        _items[i] = null;
                    }
                    _items.Clear();
                    _items = null;
                }

                if (_configColumns != null)
                {
                    for (i = 0; i < _configColumns.Length; i++)
                    {
                        _configColumns[i] = null;
                    }
                    _configColumns = null;
                }

                if (_queryKeys != null)
                {
                    for (i = 0; i < _queryKeys.Length; i++)
                    {
                        _queryKeys[i] = null;
                    }
                    _queryKeys = null;
                }

                // The engine info and the compiled enable expression are released. A later
                // CompileEnableQuery would build a new expression.
                if (_engInfo != null)
                    _engInfo.Dispose();
                _engInfo = null;

                if(_querylogex != null)
                    _querylogex.Dispose();
                _querylogex = null;

                // With the document cleared, members that reach _doc, such as SQLQuery, Read and
                // Update, must not be called after this.
                _doc = null;
                _sqlQuery = null;
                _sqlUpdate = null;
                _table = null;
                _enableQuery = null;
            }
            _disposed = true;
        }

        /// <summary>
        /// The RegisterOnPropertyChanged
        /// </summary>
        /// <param name="handler">The handler<see cref="PropertyChangedEventHandler"/></param>
        public virtual void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Keeps at most one subscription per handler method. Any delegate with the same method
            // is removed before the handler is added. The match is on the method alone, so
            // registering a second instance of the same handler method drops the first instance's
            // subscription.
            if (PropertyChanged == null)
            {
                PropertyChanged += handler;
                return;
            }
            else
            {
                UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
        }

        /// <summary>
        /// The UnregisterOnPropertyChanged
        /// </summary>
        /// <param name="handler">The handler<see cref="PropertyChangedEventHandler"/></param>
        public virtual void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null)
                return;
            // GetInvocationList returns a copy of the subscribers, so removing delegates inside
            // the loop does not disturb the iteration.
            var list = PropertyChanged.GetInvocationList();
            for (int i = 0; i < list.Length; i++)
            {
                var e = list[i];
                if (e.Method == handler.Method)
                    PropertyChanged -= (PropertyChangedEventHandler)e;
            }
        }

        /// <summary>
        /// The SetChanged
        /// </summary>
        /// <param name="prop">The prop<see cref="string"/></param>
        protected void SetChanged(string prop)
        {
            // Handlers run synchronously inside the setter that called this, so in the Table and
            // QueryType setters they see _evalEnable raised.
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// The IsPropertyChangedEventHandlerRegistered
        /// </summary>
        /// <param name="prospectiveHandler">The prospectiveHandler<see cref="PropertyChangedEventHandler"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool IsPropertyChangedEventHandlerRegistered( PropertyChangedEventHandler prospectiveHandler)
        {
            if (PropertyChanged != null)
            {
                var list = PropertyChanged.GetInvocationList();
                for (int i = 0; i < list.Length; i++)
                {
                    // Matches on method name only, which is looser than the MethodInfo comparison
                    // in UnregisterOnPropertyChanged. A same-named method on another type counts
                    // as registered.
                    if (((PropertyChangedEventHandler)list[i]).Method.Name == prospectiveHandler.Method.Name)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether QueryType
        /// </summary>
        public int QueryType 
        { 
            get 
            {
                // 0 means table mode and 1 means free SQL mode.
                if (IsTableQuery)
                    return 0;
                return 1;
            }
            set
            {
                // Negative values are ignored, and any other non-zero value (1 or 5, say) selects
                // free SQL mode. Changing the mode clears all four column names, each announced
                // only if it was not already empty, because names picked for one mode do not carry
                // over to the other.
                if (value < 0) return;
                _evalEnable1 = true;
                IsTableQuery = value == 0;
                ConfigColumn1 = "";
                ConfigColumn2 = "";
                ConfigColumn3 = "";
                ConfigColumn4 = "";
                SetChanged("TableQueryVisibility");
                SetChanged("FreeQueryVisibility");
                SetChanged("QueryType");
                _evalEnable1 = false;
            }
        }

        /// <summary>
        /// Gets the Tables
        /// </summary>
        public string[] Tables
        {
            get
            {
                // Delegates to the document. The free-mode SQLQuery getter scans this list to pick
                // Table.
                return _doc.Tables;
            }
        }

        /// <summary>
        /// The Clone
        /// </summary>
        /// <returns>The <see cref="DBQuery"/></returns>
        public DBQuery Clone()
        {
            // The copy shares the same document and starts with FirstUpdate true and no items,
            // counter, engine info or compiled expression. The property setters skip no-op values:
            // a null or empty _table leaves the clone's Table as "". Column names and cached keys
            // are copied into new arrays, so editing the clone does not change the original.
            DBQuery clone = new DBQuery(_doc)
            {
                Name = _name,
                IsTableQuery = _isTableQuery,
                SQLQuery = _sqlQuery,
                SQLUpdate = _sqlUpdate,
                Table = _table,
                EnableQuery = _enableQuery,
                _configColumns = _configColumns?.ToArray(),
                PoolingRate = _poolingRate,
                _sqlSimultaneousUpdates = _sqlSimultaneousUpdates,
                _queryKeys = _queryKeys?.ToArray(),
            };

            return clone;
        }
    }
}
