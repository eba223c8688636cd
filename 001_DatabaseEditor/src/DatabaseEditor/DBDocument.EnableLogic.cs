/*
 * Decides whether the database document is enabled, and opens its database connection. The enable
 * setting is either a literal true/false, kept as a fixed value in connectionChecked, or an
 * expression that LoadSaveExpression builds through BuildDll and subscribes to the engine.
 * EvaluateEnable returns the fixed value when there is one, and otherwise the expression's last
 * result. OpenConnection creates a provider-specific connection, reports progress through
 * UpdateStatusTag, and limits how often failed attempts are retried.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Runtime;
using System.Runtime.Serialization.Json;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Editors;
using Kernel;
using Kernel.DataBaseHelper;
using Kernel.Engine;
using Kernel.Exceptions;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using Npgsql;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace DatabaseEditor
{
	public partial class DBDocument : AbstractDocument, IReferencedObject, IDriverAsDeviceDocument
	{
		public string StatusWrite
		{
			get
			{
				if (statusWrite == null)
				{
					return "";
				}
				return statusWrite;
			}
			set
			{
				// Notifications fire only when the value actually changes: SetChanging runs before
				// the assignment and SetChanged after it.
				if (!(statusWrite != value))
				{
					return;
				}
				SetChanging("StatusWrite");
				statusWrite = value;
				SetChanged("StatusWrite");
			}
		}

		private void UpdateExpressionEnable()
		{
			if (disposed)
			{
				return;
			}
			if (enableLogic == null)
			{
				// The expression is created once per document and named after the compiled group
				// path with an "_Enable" suffix.
				enableLogic = logicalFactory.CreateExpr(Paths.ReturnCompiledGroupName(base.FullName, base.Editor?.DocDirectory) + "_Enable", false);
			}
			// A literal such as "True" is lowercased to "true" before use as expression source;
			// any other text is used unchanged.
			if (bool.TryParse(Enable, out var _))
			{
				enableLogic.SourceCode = Enable.ToLower();
				return;
			}
			enableLogic.SourceCode = Enable;
		}

		public ILogicalExpr EnableLogic => enableLogic;

		public void LoadSaveExpression(IEngine eng, bool activate)
		{
			// The match ignores case, so "True", "true" and "TRUE" all fix the result and discard
			// any expression.
			string text = enableText.ToUpper();
			if (text == "TRUE")
			{
				connectionChecked = true;
				enableLogic = null;
				return;
			}
			if (text == "FALSE")
			{
				connectionChecked = false;
				enableLogic = null;
				return;
			}
			// A null value means the result has to come from the expression.
			connectionChecked = null;
			BuildDll(true);
			if (enableLogic != null)
			{
				enableLogic.Subscribe(eng, this, 0, activate);
			}
		}

		public bool EvaluateEnable()
		{
			bool result = false;
			try
			{
				if (!connectionChecked.HasValue)
				{
					return enableLogic?.LastResultBool ?? false;
				}
				return connectionChecked.Value;
			}
			catch (ExprNotExecutedExpection)
			{
				// If the expression has not run yet, it is run once here. Any failure is logged
				// and treated as disabled.
				try
				{
					enableLogic.Execute();
					result = enableLogic.LastResultBool;
				}
				catch (Exception ex)
				{
					Logger.Log(MessageSeverity.Error, new MessageData(StringTable.History_EnableExpr_Error, FullNameDocument, ex, GetEditorReference()));
					return false;
				}
			}
			return result;
		}

		public void EnableChanged()
		{
			if (enableLogic != null && enableLogic.IsSubscribed)
			{
				// Only a subscribed expression is re-run.
				enableLogic.Execute<bool>();
			}
		}

		private bool IsConnectionOpen()
		{
			if (connection != null && connection.State == ConnectionState.Open)
			{
				return true;
			}
			return false;
		}

		public bool OpenConnection()
		{
			string message = null;
			if (string.IsNullOrEmpty(connectionString))
			{
				return false;
			}
			// A connection that is already open and not flagged by isInitialized is reused.
			if (IsConnectionOpen() && !isInitialized)
			{
				return true;
			}
			// At design time a failure is reported only once, and after that no further attempts
			// are made.
			if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime && connectionErrorNotified)
			{
				return false;
			}
			// The counter is created on the first try; further calls return false until it times
			// out, which restarts it, so another attempt is made once every retry interval.
			if (timeoutCounter == null)
			{
				timeoutCounter = new TimeoutCounter(retryInterval, false);
			}
			else
			{
				if (!timeoutCounter.IsTimedOut)
				{
					return false;
				}
			}
			bool flag = false;
			try
			{
				if (connection != null)
				{
					CloseConnection(false);
				}
				// The status is 1 while opening, 0 on success and -1 on failure.
				UpdateStatusTag(1, 0);
				connection = DataProvider.GetDbConnection(Provider, connectionString);
				if (connection != null)
				{
					connection.Open();
				}
				firstUpdate = true;
				isInitialized = false;
				UpdateStatusTag(0, 0);
				// Clearing the counter on success means a later failure starts a fresh retry
				// interval.
				timeoutCounter = null;
				flag = true;
			}
			catch (Exception ex)
			{
				message = string.Format(StringTable.DatabaseError_Open, connectionString, ex.Message);
				if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
				{
					RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.AppRuntime, message);
				}
				else
				{
					Logger.Log(MessageSeverity.Error, message);
					connectionErrorNotified = true;
				}
				flag = false;
				UpdateStatusTag(-1, 0);
			}
			return flag;
		}
	}
}
