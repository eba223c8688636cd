using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Text.RegularExpressions;
using System.Threading;
using Oracle.ManagedDataAccess.Client;
using Npgsql;
using MySqlConnector;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;


namespace Kernel.DataBaseHelper
{
  /// <summary>
  /// This class manages all databases.
  /// </summary>
  public partial class DatabaseManager
  {
	/// <summary>
	/// Insert a check on the current goal action status in the database. 
	/// </summary>
	/// <param name="table">Name of table to insert data into.</param>
	/// <param name="goalId">The goal ID to be checked.</param>
	/// <param name="timestamp">Timestamp for the entry.</param>
	/// <param name="ticks">Tick count for the entry.</param>
	/// <param name="isSuccessful">True if the goal was successful, false if not.</param>
	/// <returns>The inserted id or the number of rows affected, -1 on failure.</returns>
	public int InsertGoalHistories(string table, string goalId, string timestamp, long ticks, bool isSuccessful)
	{
	  int rowsAffected = -1;

	  // The table name is formatted into the statement text because a table name cannot be a
	  // parameter. A null, empty or rejected name returns -1 without touching the database.
	  if (!IsValidTableName(table))
	  {
		return rowsAffected;
	  }

	  try
	  {
		OpenConnection(this._connectionString, this.dataSource);
		// The one-second wait happens once. If the connection is still down after it, nothing is
		// inserted and -1 is returned without logging.
		if (!IsConnectionOpen())
		{
		  Thread.Sleep(1000);
		}
		if (IsConnectionOpen() && this._conn != null)
		{
		  lock (connectionLock)
		  {
			while (true)
			{
			  IDbCommand cmd = this._conn.CreateCommand();
			  IDbDataParameter parameter = cmd.CreateParameter();
			  parameter.ParameterName = GetParamPlaceHolderByProvider() + "goalId";
			  parameter.Value = goalId;
			  parameter.DbType = DbType.String;
			  cmd.Parameters.Add(parameter);
			  IDbDataParameter parameterTimestamp = cmd.CreateParameter();
			  parameterTimestamp.ParameterName = GetParamPlaceHolderByProvider() + "timestamp";
			  parameterTimestamp.Value = timestamp;
			  parameterTimestamp.DbType = DbType.String;
			  cmd.Parameters.Add(parameterTimestamp);
			  IDbDataParameter parameterTicks = cmd.CreateParameter();
			  parameterTicks.ParameterName = GetParamPlaceHolderByProvider() + "ticks";
			  parameterTicks.Value = ticks;
			  parameterTicks.DbType = DbType.Int64;
			  cmd.Parameters.Add(parameterTicks);
			  string idFieldToken = "";

			  string returningToken = "RETURNING id";
			  // Every engine gets a Boolean for isSuccessful except Oracle, which gets an Int32
			  // set to 1 or 0 (see the value below).
			  DbType dbType = DbType.Boolean;
			  if (this.dataSource == "Oracle.ManagedDataAccess.Client")
			  {
				dbType = DbType.Int32;
				returningToken += " INTO :insertedId";
			  }
			  else
			  {
				// SQL Server takes OUTPUT INSERTED.ID before VALUES instead of a trailing
				// RETURNING clause, so the new id comes back as a scalar.
				if (this.dataSource == "System.Data.SqlClient")
				{
				  returningToken = "";
				  idFieldToken = "OUTPUT INSERTED.ID";
				}
				else
				{
				  // MySQL and the ODBC MySQL and SQLite connections get no id clause, so the
				  // insert itself yields only a row count.
				  if (this.dataSource == "MySQL" || IsOdbcMySql() || IsOdbcSqlLite())
				  {
					returningToken = "";
				  }
				}
			  }
			  IDbDataParameter parameterIsSuccessful = cmd.CreateParameter();
			  parameterIsSuccessful.ParameterName = GetParamPlaceHolderByProvider() + "isSuccessful";
			  parameterIsSuccessful.Value = ((dbType == DbType.Boolean) ? ((object)isSuccessful) : ((object)(isSuccessful ? 1 : 0)));
			  parameterIsSuccessful.DbType = dbType;
			  cmd.Parameters.Add(parameterIsSuccessful);
			  // The {1} slot sits between the column list and VALUES to hold the SQL Server OUTPUT
			  // clause. The {6} slot ends the statement with the RETURNING form, or nothing.
			  string queryText = string.Format("INSERT INTO {0} (goalId, timestamp, ticks, isSuccessful) {1} VALUES ({2}, {3}, {4}, {5}) {6}", table, idFieldToken, GetParamNameByProvider("goalId"), GetParamNameByProvider("timestamp"), GetParamNameByProvider("ticks"),
								  GetParamNameByProvider("isSuccessful"), returningToken);
			  // The id output parameter is added for every engine, even those whose statement
			  // never fills it.
			  IDbDataParameter parameterId = cmd.CreateParameter();
			  parameterId.ParameterName = GetParamPlaceHolderByProvider() + "id";
			  parameterId.DbType = DbType.Int32;
			  parameterId.Direction = ParameterDirection.Output;
			  cmd.Parameters.Add(parameterId);
			  cmd.CommandText = queryText;

			  // A null or non-integer scalar from SQL Server becomes -1 rather than a row count.
			  if (this.dataSource == "System.Data.SqlClient")
			  {
				object result = cmd.ExecuteScalar();

				if (result != null)
				{
				  if (!int.TryParse(result.ToString(), out rowsAffected))
				  {
					rowsAffected = -1;
				  }
				}
				else
				{
				  rowsAffected = -1;
				}
			  }
			  else
			  {
				rowsAffected = cmd.ExecuteNonQuery();
			  }

			  // For PostgreSQL the row count is replaced by the id from the output parameter, but
			  // only after a non-negative count. If the parse fails, TryParse leaves 0.
			  if (this.dataSource == "PostgresSQL" && parameterId.Value != null)
			  {
				if (rowsAffected >= 0)
				{
				  int.TryParse(parameterId.Value.ToString(), out rowsAffected);
				}
			  }

			  // The SQLite id query runs on a fresh command so the insert's parameters are not
			  // carried along.
			  if (IsOdbcSqlLite())
			  {
				cmd.Dispose();
				cmd = this._conn.CreateCommand();
				cmd.CommandText = "SELECT LAST_INSERT_ROWID()";
				object lastId = cmd.ExecuteScalar();
				if (lastId == null || !int.TryParse(lastId.ToString(), out rowsAffected))
				{
				  rowsAffected = -1;
				}
			  }

			  cmd.Dispose();
			  break;
			}
		  }
		}
	  }
	  catch (Exception ex)
	  {
		// Failures are logged, not rethrown. The caller gets -1 unless rowsAffected was assigned
		// before the exception.
		RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Database, ex);
	  }
	  return rowsAffected;
	}

	/// <summary>
	/// Insert a step of a goal path in the database. 
	/// </summary>
	/// <param name="table">Name of table to insert data into.</param>
	/// <param name="historyId">The Id of the main goal history entry.</param>
	/// <param name="stepOrder">The order of the step in the procedure.</param>
	/// <param name="stepType">The action/trait etc to be used in the step.</param>
	/// <param name="stepDescription">The description of the step.</param>
	/// <param name="nextStep">Instruction on where to go to next.</param>
	/// <param name="fact">The fact that has been claimed if there is one.</param>
	/// <returns>Number of rows affected by the insert operation.</returns>
	public int InsertGoalPath(string table, int historyId, int stepOrder, string stepType, string stepDescription, string nextStep, string fact)
	{
	  int rowsAffected = -1;

	  if (!IsValidTableName(table))
	  {
		return rowsAffected;
	  }

	  try
	  {
		OpenConnection(this._connectionString, this.dataSource);
		if (!IsConnectionOpen())
		{
		  Thread.Sleep(1000);
		}
		if (IsConnectionOpen() && this._conn != null)
		{
		  lock (connectionLock)
		  {
			while (true)
			{
			  IDbCommand cmd = this._conn.CreateCommand();
			  IDbDataParameter parameter = cmd.CreateParameter();

			  // historyId is expected to be the id returned by InsertGoalHistories for the parent
			  // entry.
			  parameter.ParameterName = GetParamPlaceHolderByProvider() + "historyId";
			  parameter.Value = historyId;
			  parameter.DbType = DbType.Int32;
			  cmd.Parameters.Add(parameter);

			  IDbDataParameter parameterStepOrder = cmd.CreateParameter();
			  parameterStepOrder.ParameterName = GetParamPlaceHolderByProvider() + "stepOrder";
			  parameterStepOrder.Value = stepOrder;
			  parameterStepOrder.DbType = DbType.Int32;
			  cmd.Parameters.Add(parameterStepOrder);

			  IDbDataParameter parameterStepType = cmd.CreateParameter();
			  parameterStepType.ParameterName = GetParamPlaceHolderByProvider() + "stepType";
			  parameterStepType.Value = stepType;
			  parameterStepType.DbType = DbType.String;
			  cmd.Parameters.Add(parameterStepType);

			  IDbDataParameter parameterStepDescription = cmd.CreateParameter();
			  parameterStepDescription.ParameterName = GetParamPlaceHolderByProvider() + "stepDescription";
			  parameterStepDescription.Value = stepDescription;
			  parameterStepDescription.DbType = DbType.String;
			  cmd.Parameters.Add(parameterStepDescription);

			  IDbDataParameter parameterNextStep = cmd.CreateParameter();
			  parameterNextStep.ParameterName = GetParamPlaceHolderByProvider() + "nextStep";
			  parameterNextStep.Value = nextStep;
			  parameterNextStep.DbType = DbType.String;
			  cmd.Parameters.Add(parameterNextStep);

			  IDbDataParameter parameterFact = cmd.CreateParameter();
			  parameterFact.ParameterName = GetParamPlaceHolderByProvider() + "fact";
			  parameterFact.Value = fact;
			  parameterFact.DbType = DbType.String;
			  cmd.Parameters.Add(parameterFact);

			  string queryText =
				string.Format(
				  "INSERT INTO {0} (historyId, stepOrder, stepType, stepDescription, nextStep, fact) VALUES ({1}, {2}, {3}, {4}, {5}, {6})",
				  table, GetParamNameByProvider("historyId"), GetParamNameByProvider("stepOrder"), GetParamNameByProvider("stepType"), GetParamNameByProvider("stepDescription"), GetParamNameByProvider("nextStep"),
				  GetParamNameByProvider("fact"));
			  cmd.CommandText = queryText;
			  // This returns only the provider's row count; no id is requested for path steps.
			  rowsAffected = cmd.ExecuteNonQuery();

			  cmd.Dispose();
			  break;
			}
		  }
		}
	  }
	  catch (Exception ex)
	  {
		RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Database, ex);
	  }
	  return rowsAffected;
	}

	/// <summary>
	/// Checks that a table name holds only identifier characters so it can be placed into a statement.
	/// </summary>
	/// <param name="table">The table name to check.</param>
	/// <returns>True if the name is safe to use.</returns>
	private static bool IsValidTableName(string table)
	{
	  // Only letters, digits, underscore, dot, square brackets, double quotes and backticks pass,
	  // so a schema-qualified or quoted name such as [dbo].[Goals] is accepted. Null or empty
	  // gives false.
	  return !string.IsNullOrEmpty(table) && Regex.IsMatch(table, "^[A-Za-z0-9_.\\[\\]\"`]+$");
	}
  }
}
