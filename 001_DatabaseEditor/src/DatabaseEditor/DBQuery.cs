using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;

using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings.LogLevel;

using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;

using Npgsql;

namespace DatabaseEditor
{
	[System.Runtime.Serialization.DataContract(Name="DBQuery", Namespace="DatabaseEditor")]
	public class DBQuery: INotifyPropertyChanged, IDisposable
	{
		#region FIELDS
		[System.Runtime.Serialization.DataMember(Name="Name")]
		private string strName;
		[System.Runtime.Serialization.DataMember(Name="IsTableQuery")]
		private bool isTableQuery;
		[System.Runtime.Serialization.DataMember(Name="SqlQuery")]
		private string strSQLQuery;
		[System.Runtime.Serialization.DataMember(Name="SqlUpdate")]
		private string strSQLUpdate;
		[System.Runtime.Serialization.DataMember(Name="Table")]
		private string strTable;
		[System.Runtime.Serialization.DataMember(Name="EnableQuery")]
		private string strEnableQuery;
		[System.Runtime.Serialization.DataMember(Name="ConfigColumns")]
		private string[] strConfigColumns;
		[System.Runtime.Serialization.DataMember(Name="PoolingRate")]
		private int nPoolingRate;
		[System.Runtime.Serialization.DataMember(Name="SqlSimultaneousUpdates")]
		private int nSimultaneousUpdates;
		[System.Runtime.Serialization.DataMember(Name="QueryKeys")]
		private string[] QKey;
		private IList<DBItem> items;
		private TimeoutCounter? timeout;
		private EngineInfo? engineInfo;
		private DBDocument parent;
		private DBView? view;
		private bool bFirstUpdate;
		private bool isUpdating;
		private ILogicalExpr? qenableExpr;
		private static LogicalFactory logicalFactory;
		private bool disposed;

		#endregion
		#region PROPERTIES
		private bool IsUpdating
		{
			get
			{
				return this.isUpdating;
			}
			set
			{
				this.isUpdating = value;
			}
		}

		/// <summary>
		/// Constructor. Initializes fields.
		/// </summary>
		/// <param name="doc">Parent <see cref="DBDocument">document</see>.</param>
		public DBQuery(DBDocument doc)
		{
			strName = "";
			isTableQuery = true;
			strSQLQuery = "";
			strSQLUpdate = "";
			strTable = "";
			strEnableQuery = "TRUE";
			strConfigColumns = new string[]{"", "", "", ""};
			nPoolingRate = 1000;
			nSimultaneousUpdates = 1;
			bFirstUpdate = true;
			this.parent = doc;
		}

		/// <summary>
		/// Checks if the timestamp column is set.
		/// </summary>
		/// <returns><see langword="true"/> if the timestamp column is set, else it returns <see langword="false"/>
		/// </returns>
		public bool HasTimeStampCol()
		{
			if(strConfigColumns != null && strConfigColumns.Length > 2 && !string.IsNullOrEmpty(strConfigColumns[2]))
				return true;
			return false;
		}

		/// <summary>
		/// Checks if the quality column is set.
		/// </summary>
		/// <returns><see langword="true"/> if the quality column is set, else it returns <see langword="false"/></returns>
		public bool HasQualityCol()
		{
			if(strConfigColumns != null && strConfigColumns.Length > 3 && !string.IsNullOrEmpty(strConfigColumns[3]))
				return true;
			return false;
		}

		/// <summary>
		/// Gets or sets the <see cref="DBQuery"/> object name.
		/// </summary>
		public string Name
		{
			get
			{
				if(strName != null)
					return strName;
				return "";
			}
			set
			{
				strName = value;
				this.SetChanged("Name");
			}
		}

		public void SetView(DBDocument doc, DBView view)
		{
			parent = doc;
			this.view = view;
		}

		/// <summary>
		/// Updates queries list
		/// </summary>
		public void UpdateQueriesList()
		{
			if(this.view != null)
				this.view.UpdateQueriesList();
		}

		/// <summary>
		/// Gets or sets the free query.
		/// </summary>
		/// <remarks>
		/// This property is for free queries, which is used if <c>IsTableQuery</c> is set to false.
		/// </remarks>
		public string SQLQuery
		{
			get
			{
				// Table queries ignore strSQLQuery and select all columns. On PostgreSQL the table
				// name is quoted so that mixed-case names keep their case.
				if(this.IsTableQuery)
				{
					string tableName;
					if(this.parent.SelectedProvider == DBProvider.PostgresSQL)
						tableName = "\"" + Table + "\"";
					else
						tableName = Table;
					return "Select * from " + tableName;
				}
				if(strSQLQuery == null)
					return "";
				string[] tables = Tables;
				int c;
				// The first known table whose name occurs anywhere in the free query becomes
				// Table. Because this is a substring match, a short table name can match inside a
				// longer one.
				for(c = 0; c < tables.Length; c++)
				{
					string tableName = tables[c];
					if(strSQLQuery.Contains(tableName))
					{
						if(Table != tableName)
							Table = tableName;
						return strSQLQuery;
					}
				}
				// An unfinished template that ends right after "from" gets the current table
				// appended. The quoted form does the same for PostgreSQL.
				if("Select * from " == strSQLQuery)
					return strSQLQuery + Table;
				if("Select * from \"\"" == strSQLQuery)
					return "Select * from \"" + Table + "\"";
				return strSQLQuery;
			}
			set
			{
				// Setting the same text again records no undo step and raises no events.
				if(strSQLQuery == value)
					return;
				if(this.view != null && !this.IsTableQuery)
					this.view.PushSQLQueryMemento(this);
				strSQLQuery = value;
				// Change events are raised only in free-query mode, because the getter ignores
				// this text for table queries.
				if(!this.IsTableQuery)
				{
					this.SetChanged("SQLQuery");
					this.SetChanged("DBColumns");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use a <see cref="Table">database table</see> as the source
		/// instead of a query.
		/// </summary>
		/// <remarks>This is useful for some databases, for example, SAP to get query results or to execute
		/// a stored procedure or function. In these cases, a free SQL query must be used.
		/// </remarks>
		public bool IsTableQuery
		{
			get
			{
				return this.isTableQuery;
			}
			set
			{
				this.isTableQuery = value;
				this.SetChanged("IsTableQuery");
				this.SetChanged("SQLUpdate");
				this.SetChanged("SQLQuery");
			}
		}

		/// <summary>
		/// Gets or sets the database table.
		/// </summary>
		public string Table
		{
			get
			{
				if(strTable != null)
					return strTable;
				return "";
			}
			set
			{
				// Null or identical names return before the undo step. An empty name still pushes
				// an undo step but is not stored.
				if(value == null || value.CompareTo(Table) == 0)
					return;
				if(view != null)
					view.PushDatabaseTableMemento(this);
				if(string.IsNullOrEmpty(value))
					return;
				this.strTable = value;
				// IsUpdating stays true while change events run. Column setters called from those
				// handlers therefore push no undo steps of their own.
				this.IsUpdating = true;
				this.SetChanged("TableIndex");
				this.SetChanged("Table");
				this.SetChanged("DBColumns");
				this.IsUpdating = false;
			}
		}

		/// <summary>
		/// Gets or sets the value of the simultaneous updates.
		/// </summary>
		public int SimultaneousUpdates
		{
			get
			{
				return nSimultaneousUpdates;
			}
			set
			{
				if(this.nSimultaneousUpdates != value)
				{
					if(view != null)
						this.view.PushSimultaneousUpdatesMemento(this);
					this.nSimultaneousUpdates = value;
					this.SetChanged("SimultaneousUpdates");
				}
			}
		}

		/// <summary>
		/// Gets or sets the free update query.
		/// </summary>
		/// <seealso cref="SQLQuery"/>
		/// <seealso cref="IsTableQuery"/>
		public string SQLUpdate
		{
			get
			{
				string result;
				if(this.isTableQuery)
				{
					// Table queries always use this template. The quality and timestamp
					// assignments are added only when their columns are set, so the parameter
					// count follows the configuration.
					result = "UPDATE $$tb SET $$val=$$valval";
					if (this.HasQualityCol())
						result += ", $$qual=$$valqual";
					if (this.HasTimeStampCol())
						result += ", $$ts=$$valts";
					result += " WHERE $$key=$$valkey";
					return result;
				}
				if(strSQLUpdate == null)
					return "";
				return strSQLUpdate;
			}
			set
			{
				if(this.strSQLUpdate == value)
					return;
				if(this.view != null && !this.IsTableQuery)
					this.view.PushSQLUpdateMemento(this);
				this.strSQLUpdate = value;
				if(!this.isTableQuery)
					SetChanged("SQLUpdate");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the first attempt to update must be done disregarding tag changes.
		/// </summary>
		/// <remarks>This property is used to ensure that initial values for a tag are sotred in a database
		/// equipment without caring whether the tag value, quality or timestamp are different from the tag values
		/// stored in memory.
		/// </remarks>
		public bool FirstUpdate
		{
			get
			{
				return this.bFirstUpdate;
			}
			set
			{
				this.bFirstUpdate = value;
			}
		}

		/// <summary>
		/// Gets an array containing the configuration columns from the data table query.
		/// </summary>
		public string[] ConfigColumns
		{
			get
			{
				return this.strConfigColumns;
			}
		}

		/// <summary>
		/// Gets or sets the tag name column.
		/// </summary>
		public string ConfigColumn1
		{
			get
			{
				return this.strConfigColumns[0];
			}
			set
			{
				// Equals is called on the stored value, so a null entry here throws, for example
				// after Dispose has cleared the array.
				if (this.strConfigColumns[0].Equals(value))
					return;
				if(this.view != null && !this.IsUpdating)
					this.view.PushConfigColumn1Memento(this);
				this.strConfigColumns[0] = value;
				this.SetChanged("ConfigColumn1");
			}
		}

		/// <summary>
		/// Gets or sets the value column.
		/// </summary>
		public string ConfigColumn2
		{
			get
			{
				return this.strConfigColumns[1];
			}
			set
			{
				if (!this.strConfigColumns[1].Equals(value))
				{
					if (this.view != null && !this.IsUpdating)
						this.view.PushConfigColumn2Memento(this);
					this.strConfigColumns[1] = value;
					this.SetChanged("ConfigColumn2");
				}
			}
		}

		/// <summary>
		/// Gets or sets the timestamp column.
		/// </summary>
		public string ConfigColumn3
		{
			get
			{
				return this.strConfigColumns[2];
			}
			set
			{
				if (!this.strConfigColumns[2].Equals(value))
				{
					if (this.view != null && !this.IsUpdating)
						this.view.PushConfigColumn3Memento(this);
					this.strConfigColumns[2] = value;
					this.SetChanged("ConfigColumn3");
				}
			}
		}

		/// <summary>
		/// Gets or sets the quality column.
		/// </summary>
		public string ConfigColumn4
		{
			get
			{
				return this.strConfigColumns[3];
			}
			set
			{
				if (!this.strConfigColumns[3].Equals(value))
				{
					if (this.view != null && !this.IsUpdating)
						this.view.PushConfigColumn4Memento(this);
					this.strConfigColumns[3] = value;
					this.SetChanged("ConfigColumn4");
				}
			}
		}

		/// <summary>
		/// Gets or sets the pooling rate in milliseconds.
		/// </summary>
		public int PoolingRate
		{
			get
			{
				return nPoolingRate;
			}
			set
			{
				if (this.nPoolingRate != value)
				{
					if(this.view != null)
						this.view.PushPoolingRateMemento(this);
					this.nPoolingRate = value;
					this.SetChanged("PoolingRate");
				}
			}
		}

		/// <summary>
		/// Compiles the expression of the enable query if it is a compound query that uses tags.
		/// </summary>
		/// <param name="isRunTime"><see langword="true"/> if the compilation process happens at run-time; else it
		/// returns <see langword="false"/>.
		/// </param>
		/// <returns>The qEnable logical expression compiled
		/// </returns>
		public ILogicalExpr CompileEnableQuery(bool isRunTime)
		{
			bool direct;
			// The expression object is created once and reused. Later calls only replace its
			// source code.
			if(qenableExpr == null)
				this.qenableExpr = logicalFactory.CreateExpr(Paths.ReturnCompiledGroupName(this.parent.FullName,
					this.parent.Editor.DocDirectory) + this.strName + "_qEnable", false);
			try
			{
				// Literal "True" or "False" is lowered to "true" or "false". Any other text is
				// parsed as an expression, and a parse error turns it into "false".
				if(bool.TryParse(this.EnableQuery, out direct))
					this.qenableExpr.SourceCode = this.EnableQuery.ToLower();
				else
				{
					this.qenableExpr.SourceCode = this.EnableQuery;
					dynamic parsedCode = this.qenableExpr.ParsedCode;
				}
			}
			catch
			{
				this.qenableExpr.SourceCode = "false";
			}
			return this.qenableExpr;
		}

		/// <summary>
		/// Gets or sets the expression that allows completing the query.
		/// </summary>
		/// <remarks>
		/// <para>It is a free query, which uses binary tags. If it becomes <see langword="true"/> when evaluated, the
		/// query is executed completely; else the query execution process is deferred.</para>
		/// </remarks>
		public string EnableQuery
		{
			get
			{
				if(strEnableQuery != null)
					return strEnableQuery;
				return "";
			}
			set
			{
				if(strEnableQuery != value)
				{
					// Clearing the text to "" does not record an undo step.
					if(value != "" && view != null)
						view.PushEnableQueryMemento(this);
					strEnableQuery = value;
					SetChanged("EnableQuery");
				}
			}
		}

		/// <summary>
		/// Gets the result of the compiled <see cref="EnableQuery"/> expression.
		/// </summary>
		/// <returns>The value of the evaluated expression; <see langword="false"/> if the expression has not been
		/// compiled.</returns>
		public bool ExpressionQuery
		{
			get
			{
				if(qenableExpr == null)
					return false;
				return qenableExpr.Execute<bool>(null);
			}
		}

		/// <summary>
		/// Subscribes the logical expression to the engine.
		/// </summary>
		/// <param name="eng">The engine</param>
		/// <param name="activate"><see langword="true"/> if the engine must be activated</param>
		public void Subscribe(IEngine eng, bool activate)
		{
			if(qenableExpr != null)
				qenableExpr.Subscribe(eng, this, 0, activate);
		}

		/// <summary>
		/// Gets a <see cref="List{T}">list</see> of <see cref="DBItem"/> elements contained in the DB Query.
		/// </summary>
		public IList<DBItem> Items
		{
			get
			{
				if(items == null)
					items = new List<DBItem>();
				return items;
			}
		}

		/// <summary>
		/// Sets the engine informations for all the <see cref="DBItem"/> elements stored in the <see cref="Items"/>
		/// list.
		/// </summary>
		/// <param name="engine">The <see cref="IEngine"/> object</param>
		/// <param name="info">Additional engine informations</param>
		/// <exception cref="NullReferenceException"><paramref name="engine"/> is a null reference</exception>
		public void SetEngineInfo(IEngine engine, string info)
		{
			engineInfo = new EngineInfo(engine);
			engineInfo.Info = info;
		}

		/// <summary>
		/// Returns the name of the DB Query.
		/// </summary>
		/// <returns>The name of the DB Query</returns>
		public override string ToString()
		{
			return strName;
		}

		/// <summary>
		/// Changes the <see cref="DBDocument">document</see>.
		/// </summary>
		/// <param name="doc">The <see cref="DBDocument">document</see> object</param>
		public void SetDoc(DBDocument doc)
		{
			parent = doc;
		}

		/// <summary>
		/// Gets an array containing the data table query columns.
		/// </summary>
		public string[] DBColumns
		{
			get
			{
				IDataReader reader = null;
				string catalog;
				if(this.parent == null || string.IsNullOrEmpty(this.strTable))
					return new string[0];
				catalog = "";
				// Only the "Catalog=..." part up to the next ';' is passed on. For "Initial
				// Catalog=X;User=Y" the result is "Catalog=X".
				if(this.parent.ConnectionString != null && this.parent.ConnectionString.Contains("Catalog="))
				{
					int start = this.parent.ConnectionString.IndexOf("Catalog=");
					string catalogPart = this.parent.ConnectionString.Substring(start);
					int end = catalogPart.IndexOf(';');
					if(end < 0)
						catalog = catalogPart.Substring(0);
					else
						catalog = catalogPart.Substring(0, end);
				}
				string[] strResult;
				try
				{
					reader = this.parent.Execute(SQLQuery, catalog);
					if(reader != null)
					{
						DataTable table = reader.GetSchemaTable();
						if(table != null)
						{
							int c;
							// There is one entry per schema row, in the column order of the
							// result.
							strResult = new string[table.Rows.Count];
							for(c = 0; c < table.Rows.Count; c++)
							{
								strResult[c] = table.Rows[c]["ColumnName"].ToString();
							}
						}
						else
						{
							strResult = new string[0];
						}
					}
					else
					{
						strResult = new string[0];
					}
				}
				finally
				{
					if(reader != null)
					{
						reader.Close();
						reader.Dispose();
						reader = null;
					}
				}
				return strResult;
			}
		}

		/// <summary>
		/// Gets an array containing the data table query keys.
		/// </summary>
		public string[] GetKeys()
		{
			IDataReader reader = null;
			string[] strKeys;
			List<string> list;
			try
			{
				reader = this.parent.Execute(this.SQLQuery, null);
				if(reader != null)
				{
					list = new List<string>();
					while(reader.Read())
						list.Add(((IDataRecord)reader)[this.strConfigColumns[0]].ToString().Trim());
					// Keys are trimmed, and the last successful call caches them in QKey.
					this.QKey = list.ToArray();
					strKeys = this.QKey;
				}
				else
					strKeys = new string[0];
			}
			catch(Exception ex)
			{
				Logger.Log(MessageSeverity.ERROR, new MessageData(
					StringTable.GetKeys_Exception, ex, this.parent.FullNameDocument, parent.GetEditorReference(Name)));
				strKeys = new string[0];
			}
			finally
			{
				if(reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
			}
			return strKeys;
		}

		/// <summary>
		/// Reads the database and updates the tags.
		/// </summary>
		public void Read()
		{
			Dictionary<string, DBRegister> registers;
			IDataReader reader;
			// The first call creates the counter and reads at once. Later calls return early until
			// the polling interval has elapsed, so the rate is set from nPoolingRate at the first
			// read only.
			if(this.timeout == null)
				this.timeout = new TimeoutCounter(this.nPoolingRate, false);
			else if(!this.timeout.IsTimedOut)
				return;
			registers = new Dictionary<string, DBRegister>();
			reader = null;
			try
			{
				reader = this.parent.Execute(this.SQLQuery, null);
				if(reader == null)
				{
					RuntimeLogger.Log(MessageSeverity.ERROR, RuntimeSource.Database, StringTable.Database_Connection_Error);
					return;
				}
				try
				{
					string keyColumn = this.strConfigColumns[0];
					if(string.IsNullOrEmpty(keyColumn))
						return;
					// GetOrdinal throws IndexOutOfRangeException when the key column is missing
					// from the result. The catch below then marks every item with quality 0.
					reader.GetOrdinal(keyColumn);
					while(reader.Read())
					{
						DBRegister register = new DBRegister(reader, this);
						// Dictionary.Add throws on a duplicate key. A result with two rows holding
						// the same key value therefore aborts the read, and that exception is not
						// caught here.
						registers.Add(register.key, register);
					}
				}
				catch(IndexOutOfRangeException ex)
				{
					foreach(DBItem badItem in this.Items)
					{
						badItem.Tag.Quality.ValueInt = 0;
						this.parent.UpdateStatusTag(4, 1);
					}
					RuntimeLogger.Log(MessageSeverity.ERROR, RuntimeSource.Database, StringTable.DBQuery_Read_Exception, ex);
					return;
				}
			}
			finally
			{
				if(reader != null)
				{
					reader.Close();
					reader.Dispose();
					reader = null;
				}
			}
			foreach(DBItem item in this.Items)
			{
				// In read-write mode, tags whose quality is not 192 are left alone. Otherwise a
				// failed write, which sets quality to 0, would be overwritten by the stale
				// database value.
				if(this.parent.Action == Actions.ReadWrite && item.Tag.Quality.ValueInt != 192)
					continue;
				// Tags with pending local changes are skipped, so a poll cannot overwrite a value
				// that has not been written back yet.
				if(item.HasChanged)
					continue;
				// A key that is absent from the result gives the tag quality 0 and is logged, but
				// the loop goes on with the other items.
				if(!registers.ContainsKey(item.Key))
				{
					item.Tag.Quality.ValueInt = 0;
					this.parent.UpdateStatusTag(3, 1);
					RuntimeLogger.Log(MessageSeverity.ERROR, RuntimeSource.Database, string.Format(StringTable.KeyNotFound_Error,
						((ITypeString)item.Tag).AtomicName, item.Key));
					continue;
				}
				this.parent.UpdateStatusTag(0, 1);
				DBRegister register = registers[item.Key];
				ITag tag = item.Tag;
				// A tag marked bad earlier (a missing key, a lost connection) gets its quality back
				// once its row is read again, even when the value has not changed.
				if(tag.Quality.ValueInt != 192)
					tag.Quality.Value = this.HasQualityCol() ? register.quality : 192;
				// A value that is equal as text is skipped, so the timestamp of that row is not
				// copied either, nor the quality of a good tag, even if they differ in the database.
				if(tag.Value.Value.ToString() == register.value.ToString())
					continue;
				tag.SetValueWithEngineInfo(register.value, this.engineInfo);
				string message = string.Format(StringTable.DBQuery_Read_Value, ((ITypeString)tag).AtomicName,
					register.value.ToString());
				if(this.HasTimeStampCol() && register != null)
				{
					tag.Timestamp.ValueDateTime = register.timestamp;
					message += string.Format(StringTable.DBQuery_Read_Timestamp, register.timestamp.ToString());
				}
				// The database quality is applied here while the tag quality is 192 (writing the
				// value sets it so); a tag that is not good takes it above.
				if(this.HasQualityCol() && tag.Quality.ValueInt == 192)
				{
					tag.Quality.Value = register.quality;
					message += string.Format(StringTable.DBQuery_Read_Quality, register.quality.ToString());
				}
				RuntimeLogger.Log(MessageSeverity.DEBUG, RuntimeSource.Database, message);
			}
		}

		/// <summary>
		/// Updates an individual <see cref="DBItem">DB Item</see>.
		/// </summary>
		/// <param name="item">The <see cref="DBItem">DB Item</see> object</param>
		/// <exception cref="NullReferenceException"><paramref name="item"/> Tag property is a null reference
		/// </exception>
		/// <seealso cref="DBItem"/>
		/// <seealso cref="DBItem.Tag"/>
		public void Update(DBItem item)
		{
			if(item == null)
				return;
			// Writes happen only when both the document and this query's enable expression are
			// true, and never while FirstUpdate is still set.
			if(!this.parent.Expression || !item.Query.ExpressionQuery || this.bFirstUpdate)
				return;
			this.UpdateItem(item);
		}
		#endregion
		#region METHODS
		/// <summary>
		/// Creates a <see cref="System.Data.IDbCommand">command</see> object for the connection with the database,
		/// using the <see cref="SQLUpdate"/> property text as parameter of the create method.
		/// 
		/// This method is protected against SQL injection attacks and also manages the time-stamp and the
		/// quality if they are configured.
		/// </summary>
		/// <param name="query">SQL update query</param>
		/// <param name="command">The <see cref="System.Data.IDbCommand">command</see> object</param>
		/// <param name="item">The DB item</param>
		/// <returns>The SQL String</returns>
		/// <exception cref="NullReferenceException"><paramref name="item"/>.Tag property is a null reference
		/// </exception>
		private string PrepareCommand(string query, IDbCommand command, DBItem item)
		{
			DBCmdEnumerator loop;
			StringBuilder returnString = new StringBuilder();
			int c;
			int paramIndex;
			string[] configStr = new string[4];
			for(c = 0; c < 4; c++)
			{
				// Missing config columns become null, so a placeholder for them produces an empty
				// name in the SQL.
				if(c >= strConfigColumns.Length)
					configStr[c] = null;
				else
					if(parent.SelectedSource == DBSource.Access)
						configStr[c] = "[" + strConfigColumns[c] + "]";
					else
						configStr[c] = parent.ColumnPrefix + strConfigColumns[c] + parent.ColumnSuffix;
			}
			string tableName;
			string columnName;
			string prefix;
			DateTime timestamp;
			int intKey;
			IDbDataParameter parameter;
			loop = new DBCmdEnumerator(query);
			paramIndex = 0;
			while(loop.MoveNext())
			{
				switch(loop.Current.Type)
				{
				case DBParamType.None:
					returnString.Append(loop.Current.CmdFraction);
					break;
				case DBParamType.Table:
					if(this.parent.SelectedProvider == DBProvider.PostgresSQL)
						tableName = "\"" + Table + "\"";
					else
						tableName = Table;
					returnString.Append(tableName + loop.Current.CmdFraction);
					break;
				case DBParamType.Key:
					if(this.parent.SelectedProvider == DBProvider.PostgresSQL)
						columnName = "\"" + configStr[0] + "\"";
					else
						columnName = configStr[0];
					returnString.Append(columnName + loop.Current.CmdFraction);
					break;
				case DBParamType.Value:
					if(this.parent.SelectedProvider == DBProvider.PostgresSQL)
						columnName = "\"" + configStr[1] + "\"";
					else
						columnName = configStr[1];
					returnString.Append(columnName + loop.Current.CmdFraction);
					break;
				case DBParamType.Quality:
					if(this.parent.SelectedProvider == DBProvider.PostgresSQL)
						columnName = "\"" + configStr[3] + "\"";
					else
						columnName = configStr[3];
					returnString.Append(columnName + loop.Current.CmdFraction);
					break;
				case DBParamType.TimeStamp:
					if(this.parent.SelectedProvider == DBProvider.PostgresSQL)
						columnName = "\"" + configStr[2] + "\"";
					else
						columnName = configStr[2];
					returnString.Append(columnName + loop.Current.CmdFraction);
					break;
				case DBParamType.KeyValue:
				case DBParamType.ValueValue:
				case DBParamType.QualityValue:
				case DBParamType.TimeStampValue:
					// With no command, value placeholders add nothing at all, not even their
					// trailing fraction, so the returned text is incomplete.
					if(command == null)
						break;
					parameter = command.CreateParameter();
					if(this.parent.SelectedProvider == DBProvider.SqlClient
						|| this.parent.SelectedProvider == DBProvider.OracleClient
						|| this.parent.SelectedProvider == DBProvider.PostgresSQL)
					{
						if(this.parent.SelectedProvider == DBProvider.OracleClient)
							prefix = ":";
						else
							prefix = "@";
						// Parameter names join the prefix, the document name and a running index,
						// so they stay unique within one command. With document "D", the first two
						// are "@D0" and "@D1", or ":D0" and ":D1" on Oracle.
						parameter.ParameterName = string.Format("{0}{1}{2}", prefix, parent.Name, paramIndex++);
						returnString.Append(parameter.ParameterName + loop.Current.CmdFraction);
					}
					else
						returnString.Append("?" + loop.Current.CmdFraction);
					if(loop.Current.Type == DBParamType.KeyValue)
					{
						// A key that parses as an integer is sent as int, so numeric key columns
						// compare without a type mismatch. Any other key is sent as text.
						if(int.TryParse(item.Key, out intKey))
							parameter.Value = intKey;
						else
							parameter.Value = item.Key;
					}
					else if(loop.Current.Type == DBParamType.ValueValue)
						parameter.Value = item.Tag.Value.Value;
					else if(loop.Current.Type == DBParamType.TimeStampValue)
					{
						timestamp = item.Tag.Timestamp.ValueDateTime;
						// An unset tag timestamp (DateTime.MinValue) is replaced with the current
						// local time.
						if(timestamp == default(DateTime))
							timestamp = DateTime.Now;
						if(this.parent.SelectedSource == DBSource.Access)
							parameter.Value = timestamp.ToOADate();
						else
							parameter.Value = timestamp;
					}
					else
						parameter.Value = item.Tag.Quality.Value;
					command.Parameters.Add(parameter);
					break;
				}
			}
			return returnString.ToString();
		}

		/// <summary>
		/// Updates an individual <see cref="DBItem">DB Item</see>.
		/// </summary>
		/// <param name="item">The <see cref="DBItem">DS Item</see></param>
		protected void UpdateItem(DBItem item)
		{
			string sql_cmd = "";
			IDbCommand cmd;
			int rows_affected;
			try
			{
				// rows_affected starts at 1 and ExecuteNonQuery overwrites it. A count of 0 or
				// above 1 only logs a warning; quality is still set to 192.
				rows_affected = 1;
				cmd = this.parent.GetCommand();
				if(cmd == null)
					return;
				sql_cmd = this.PrepareCommand(this.SQLUpdate, cmd, item);
				cmd.CommandText = sql_cmd;
				rows_affected = cmd.ExecuteNonQuery();
				// The command is disposed only on success. If an exception is thrown, it is left
				// for the connection owner.
				cmd.Dispose();
				RuntimeLogger.Log(MessageSeverity.DEBUG, RuntimeSource.Database, string.Format(StringTable.DBQuery_UpdateItem,
					((ITypeString)item.Tag).AtomicName, item.Tag.Value.ValueString,
					item.Tag.Timestamp.ValueString, item.Tag.Quality.ValueString));
				if(rows_affected > 1)
					RuntimeLogger.Log(MessageSeverity.WARNING, RuntimeSource.Database, StringTable.UpdateItem_MoreThan1Line_Error);
				else if(rows_affected < 1)
					RuntimeLogger.Log(MessageSeverity.WARNING, RuntimeSource.Database, StringTable.UpdateItem_NoLine_Error);
				this.parent.UpdateStatusTag(0, 2);
				if(item.Tag != null)
					item.Tag.Quality.Value = 192;
			}
			catch(Exception ex)
			{
				// Any failure while preparing or running the update marks the tag quality 0, which
				// makes Read skip that tag in read-write mode.
				if(item.Tag != null)
					item.Tag.Quality.Value = 0;
				parent.UpdateStatusTag(11, 2);
				RuntimeLogger.Log(MessageSeverity.ERROR, RuntimeSource.Database, ex);
			}
		}
		#endregion

		#region Implementation of INotifyPropertyChanged
		#region EVENTS
		/// <summary>
		/// Adds or removes an event associated with a code to be executed
		/// automatically when some property is set in this object (RunTime).
		/// </summary>
		/// <remarks>Every time a property of this object is set this event handler
		/// is called in order to inform that the program must execute the code related
		/// to that event. In order to know which property was changed use the object
		/// the event handler receives as a parameter to know who raised the event.
		/// 
		/// Once the method receives the object, it checks if it is this objects
		/// name, and then, executes the code. It is now the responsibility of the
		/// event handling method to check which property was updated if it contains more
		/// than one.
		/// </remarks>
		/// <seealso cref="PropertyChanged"/>
		public event PropertyChangedEventHandler? PropertyChanged;
		#endregion
		#region METHODS
		/// <summary>
		/// Registers an event handler method (code section, used by
		/// CodeEditor).
		/// </summary>
		/// <param name="handler">The delegate with the method to call.</param>
		/// <seealso cref="UnregisterOnPropertyChanged"/>
		public virtual void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			// Handlers are matched by method, so registering the same method again replaces the
			// old entry instead of adding a second one.
			if(this.PropertyChanged != null)
			{
				this.UnregisterOnPropertyChanged(handler);
			}
			this.PropertyChanged += handler;
		}

		/// <summary>
		/// Unregisters an event handler method (code section, used by
		/// CodeEditor).
		/// </summary>
		/// <param name="handler">The delegate with the method to call.</param>
		/// <seealso cref="RegisterOnPropertyChanged"/>
		public virtual void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			if(this.PropertyChanged != null)
			{
				Delegate[] dele = this.PropertyChanged.GetInvocationList();
				int count;
				for(count = 0; count < dele.Length; count++)
				{
					Delegate currentDelegate = dele[count];
					// has event handler been registered?
					if(currentDelegate.Method == handler.Method)
					{
						// unregister event
						this.PropertyChanged -= (PropertyChangedEventHandler)currentDelegate;
					}
				}
			}
		}

		/// <summary>
		/// Sets a property in this object as changed so the editor can raise
		/// an event associated with it.
		/// </summary>
		/// <param name="prop">The property to check</param>
		/// <seealso cref="IsPropertyChangedEventHandlerRegistered"/>
		protected void SetChanged(string prop)
		{
			if(this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
			}
		}

		/// <summary>
		/// Checks if a registered event handler (code section, used by
		/// CodeEditor) already exists.
		/// </summary>
		/// <param name="prospectiveHandler">The delegate to check</param>
		/// <returns><see langword="true"/> if the method has been registered to be executed; else it returns
		/// false.
		/// </returns>
		/// <seealso cref="SetChanged"/>
		/// <seealso cref="RegisterOnPropertyChanged"/>
		/// <seealso cref="UnregisterOnPropertyChanged"/>
		public bool IsPropertyChangedEventHandlerRegistered(PropertyChangedEventHandler prospectiveHandler)
		{
			int h;
			if(this.PropertyChanged != null)
			{
				Delegate[] dele = this.PropertyChanged.GetInvocationList();
				for(h = 0; h < dele.Length; h++)
				{
					// Handlers are matched by method name only, so different methods with the same
					// name also count as registered.
					if(((PropertyChangedEventHandler)dele[h]).Method.Name == prospectiveHandler.Method.Name)
						return true;
				}
			}
			return false;
		}
		#endregion
		#endregion
		#region Non-inherited
		/// <summary>
		/// Gets or sets the query type.
		/// </summary>
		/// <value>0 = simple query; 1 = free query</value>
		public int QueryType
		{
			get
			{
				if(this.IsTableQuery)
					return 0;
				else
					return 1;
			}
			set
			{
				// A negative value, or no view attached, is ignored. Any positive value selects
				// free query.
				if(value < 0 || this.view == null)
					return;
				this.IsUpdating = true;
				this.view.PushQueryTypeMemento(this);
				this.IsTableQuery = (value == 0) ? true : false;
				// Switching the query type clears all four column names. IsUpdating suppresses
				// their individual undo steps, since PushQueryTypeMemento already records this
				// change.
				this.ConfigColumn1 = "";
				this.ConfigColumn2 = "";
				this.ConfigColumn3 = "";
				this.ConfigColumn4 = "";
				this.SetChanged("TableQueryVisibility");
				this.SetChanged("FreeQueryVisibility");
				this.SetChanged("QueryType");
				this.IsUpdating = false;
			}
		}

		/// <summary>
		/// Gets the visibility of the <see cref="DBQuery"/> properties if the type is a table query.
		/// </summary>
		/// <value>This property is <see cref="Visibility.Visible"/> if the table query is selected; else, the value
		/// is <see cref="Visibility.Collapsed"/>.</value>
		public Visibility TableQueryVisibility
		{
			get
			{
				if(this.IsTableQuery)
					return Visibility.Visible;
				return Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Gets the visibility of the <see cref="DBQuery"/> properties if the type is a free query.
		/// </summary>
		/// <value>This property is <see cref="Visibility.Visible"/> if the free query is selected; else, the value
		/// is <see cref="Visibility.Collapsed"/>.</value>
		public Visibility FreeQueryVisibility
		{
			get
			{
				if(this.IsTableQuery)
					return Visibility.Collapsed;
				return Visibility.Visible;
			}
		}

		/// <summary>
		/// Gets the visibility of the Query Properties.
		/// </summary>
		/// <value>This property is <see cref="Visibility.Visible"/> if any of the query types is selected; else, the
		/// value is <see cref="Visibility.Collapsed"/>.</value>
		public Visibility QueryPropertiesVisibility
		{
			get
			{
				return Visibility.Visible;
			}
		}

		/// <summary>
		/// Gets all the loaded tables fron the <see cref="DBDocument">parent document</see>.
		/// </summary>
		public string[] Tables
		{
			get
			{
				return this.parent.Tables;
			}
		}

		#region CLONE
		/// <summary>
		/// Creates a copy of the <see cref="DBQuery"/> object.
		/// </summary>
		/// <returns>The cloned object</returns>
		public DBQuery Clone()
		{
			DBQuery result = new DBQuery(this.parent);
			result.Name = strName;
			result.IsTableQuery = this.isTableQuery;
			// The property setters are used, so the clone raises change events. With no view
			// attached, no undo steps are recorded.
			result.SQLQuery = this.strSQLQuery;
			result.SQLUpdate = this.strSQLUpdate;
			result.Table = this.strTable;
			result.EnableQuery = this.strEnableQuery;
			// The clone gets its own copies of these arrays, so edits to it do not change this
			// query's arrays.
			result.strConfigColumns = (this.strConfigColumns != null)
				? System.Linq.Enumerable.ToArray(this.strConfigColumns) : null;
			result.PoolingRate = this.nPoolingRate;
			result.nSimultaneousUpdates = this.nSimultaneousUpdates;
			result.QKey = (this.QKey != null) ? System.Linq.Enumerable.ToArray(this.QKey) : null;
			return result;
		}
		#endregion
		#endregion
		#region DISPOSING
		/// <summary>
		/// Releases all the native resources of the <see cref="DBQuery"/> class.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the managed and unmanaged resources used by the <see cref="DBQuery" /> class.
		/// </summary>
		/// <param name="disposing"><see langword="true"/> if the resources must be disposed; else it returns
		/// <see langword="false"/>
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			if(disposed) // Fast premature exit
				return;
			if(disposing)
			{
				int count;
				// engineInfo is released here and checked again further down; the second check
				// finds it already null, so it never disposes twice.
				if(this.engineInfo != null)
				{
					this.engineInfo.Dispose();
					this.engineInfo = null;
				}
				if(this.strConfigColumns != null)
				{
					for(count = 0; count < this.strConfigColumns.Length; count++)
					{
						this.strConfigColumns[count] = null;
					}
					this.strConfigColumns = null;
				}
				if(this.QKey != null)
				{
					for(count = 0; count < this.QKey.Length; count++)
						this.QKey[count] = null;
					this.QKey = null;
				}
				if(this.items != null)
				{
					for(count = 0; count < this.items.Count; count++)
					{
						this.items[count].Dispose();
						this.items[count] = null;
					}
					this.items.Clear();
					this.items = null;
				}
				if(this.qenableExpr != null)
				{
					this.qenableExpr.Dispose();
					this.qenableExpr = null;
				}
				if(this.engineInfo != null)
				{
					this.engineInfo.Dispose();
					this.engineInfo = null;
				}
				this.strEnableQuery = null;
				this.strName = null;
				this.strSQLQuery = null;
				this.strSQLUpdate = null;
				this.strTable = null;
				this.parent = null;
				this.view = null;
			}
			this.disposed = true;
		}
		#endregion
		#region STATIC CONSTRUCTOR
		static DBQuery()
		{
			DBQuery.logicalFactory = new LogicalFactory();
		}
		#endregion
	}
}
