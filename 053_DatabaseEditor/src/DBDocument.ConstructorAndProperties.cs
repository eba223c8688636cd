/*
 * Holds the constructor defaults and bindable settings of a database-connection document. Most
 * setters wrap a private field in SetChanging/SetChanged and do nothing when the value is
 * unchanged. ConnectionString and DBFilePath are linked: setting the string trims it and either
 * closes the connection or flags it as changed. Setting the path first asks UpdateConnectionString
 * to accept it. Expression evaluates the enable rule held in enableLogic, and ClearExpression
 * unloads the compiler.
 */
using DatabaseEditor.Properties;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;

namespace DatabaseEditor
{
	public partial class DBDocument: AbstractDocument, IReferencedObject, IDriverAsDeviceDocument
	{
        public void ClearExpression()
		{
			if (compiler!=null)
				compiler.Unload();
		}

		public bool Expression
		{
			get{	
				// With no enable rule present, the expression reads as false.
				if (enableLogic!=null) 
					return enableLogic.Execute<bool>(null);
				return false;
			}
		}

		public DBDocument()
		{
			connectionItem= "";
			connectionString= "";
			retryInterval= 10;
			timeOut= 10;
			// The default enable value is the upper-cased Boolean true string, "TRUE".
			enableValue= System.Boolean.TrueString.ToUpper();
			columnPrefix= "";
			columnSuffix= "";
			varName= "?";
			dbFilePath= "";
			queries= new Dictionary<string,DBQuery>();
			selectedSource= DBSource.Unspecified;
			selectedProvider= DBProvider.OleDB;
			// Starts true and is exposed read-only through FirstUpdate.
			connectionOpened= true;
			catalogName= "";
			actionText= "";
		}

		public string ConnectionString
		{
			get
			{
				return connectionString;
			}
			set
			{
				if (connectionString!=value)
				{
					// Trimming happens after the comparison, so a value that differs only by
					// surrounding whitespace still goes through the notifications.
					value= value.Trim();
					SetChanging("ConnectionString");
					connectionString = value;
					timeoutCounter= null;
					// An empty string closes the connection; any other value sets
					// connectionChanged instead.
					if (string.IsNullOrEmpty(connectionString))
						CloseConnection(false);
					else
						connectionChanged= true;
					SetChanged("ConnectionString");
					SetChanged("Tables");
					SetChanged("DBFilePath");
					SetChanged("IsRelativePath");
					SetChanged("RelativePathVisibility");
				}
			}
		}

		public string Provider
		{
			get
			{
				// Any value not listed, including OleDB, falls back to "System.Data.OleDb".
				switch(SelectedProvider)
				{
				case DBProvider.MySQL: return "MySQL";
				case DBProvider.Odbc: return "System.Data.Odbc";
				case DBProvider.OracleClient: return "Oracle.ManagedDataAccess.Client";
				case DBProvider.SqlClient: return "System.Data.SqlClient";
				case DBProvider.PostgresSQL: return "PostgresSQL";
				default: return "System.Data.OleDb";
				}
			}
		}

		public DBProvider SelectedProvider
		{
			get
			{
				return selectedProvider;
			}
			set
			{
				// Unlike the other setters, this one and SelectedSource notify even when the value
				// is unchanged.
				SetChanging("SelectedProvider");
				selectedProvider= value;
				SetChanged("SelectedProvider");
			}
		}

		public DBSource SelectedSource
		{
			get
			{
				return selectedSource;
			}
			set
			{
				SetChanging("SelectedSource");
				selectedSource= value;
				SetChanged("SelectedSource");
			}
		}

		public string VarName
		{
			get
			{
				return varName;
			}
			set
			{
				if (varName!=value)
				{
					SetChanging("VarName");
					varName= value;
					SetChanged("VarName");
				}
			}
		}

		public bool VarIncrement
		{
			get
			{
				return varIncrement;
			}
			set
			{
				if (varIncrement!=value)
				{
					SetChanging("VarIncrement");
					varIncrement= value;
					SetChanged("VarIncrement");
				}
			}
		}

		public string ColumnPrefix
		{
			get
			{
				return columnPrefix;
			}
			set
			{
				if (columnPrefix!=value)
				{
					SetChanging("ColumnPrefix");
					columnPrefix= value;
					SetChanged("ColumnPrefix");
				}
			}
		}

		public string ColumnSuffix
		{
			get
			{
				return columnSuffix;
			}
			set
			{
				if (columnSuffix!=value)
				{
					SetChanging("ColumnSuffix");
					columnSuffix= value;
					SetChanged("ColumnSuffix");
				}
			}
		}

		public bool SupportMS
		{
			get
			{
				return supportMS;
			}
			set
			{
				if (supportMS!=value)
				{
					SetChanging("SupportMS");
					supportMS= value;
					SetChanged("SupportMS");
				}
			}
		}

		public string DBFilePath
		{
			get
			{
				// A null path reads as an empty string.
				return dbFilePath??"";
			}
			set
			{
				if (dbFilePath!=value)
				{
					string oldPath= dbFilePath;
					// The new path is stored first so UpdateConnectionString sees it; if that
					// returns false, the old path is restored without any notification.
					dbFilePath= value;
					if (UpdateConnectionString())
					{
						// The old path is briefly put back so SetChanging sees the previous value,
						// unless an undo or redo is running. The new path is then reapplied.
						dbFilePath= oldPath;
						if (!_isUndoRedo)
							SetChanging("DBFilePath");
						dbFilePath= value;
						SetChanged("DBFilePath");
					}
					else
						dbFilePath= oldPath;
				}
			}
		}

		public bool FirstUpdate
		{
			get{ return connectionOpened; }
		}
	}
}
