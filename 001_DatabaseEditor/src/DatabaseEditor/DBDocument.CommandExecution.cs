/*
 * Reads database metadata and runs SQL text over the document's shared connection. Each entry
 * point first calls OpenConnection and returns an empty array or null if it fails. Execute gets
 * its command from GetCommand, and an exception in these paths is logged and usually ends in
 * CloseConnection. Catalog and Erro keep the catalog and message of the last failed Execute so
 * that a repeated identical failure is logged once.
 */
using Kernel.Helpers;
using System;
using Editors;
using System.Data;
using Kernel.Tag;
using Newtonsoft.Json;
using Kernel.Logic;
using ConfigSuite.ProjectSettings;
using System.Data.Common;

namespace DatabaseEditor
{
  public partial class DBDocument : AbstractDocument, IReferencedObject, IDriverAsDeviceDocument
  {
    public string[] Tables
    {
      get {
        string[] restrictions = null;
        if (!OpenConnection())
          return new string[] { };
        if (!(connection is DbConnection))
          return new string[] { };
        try
        {
          // Restrictions are positional schema filters, with null meaning no filter: SqlClient
          // keeps only base tables, and PostgreSQL keeps only tables in the public schema.
          switch (SelectedProvider)
          {
            case DBProvider.SqlClient:
              restrictions = new string[] { null, null, null, "BASE TABLE" };
              break;
            case DBProvider.OracleClient:
              restrictions = new string[2];
              break;
            case DBProvider.OleDB:
              restrictions = new string[]{null, null, null, "TABLE"};
              break;
            case DBProvider.Odbc:
              restrictions = new string[3];
              break;
            case DBProvider.PostgresSQL:
              restrictions = new string[] { null, "public", null, null };
              break;
            default:
              restrictions = new string[]{null, null, null, "TABLE"};
              break;
          }
          
          DataTable schema;
          // OLE DB connections use their own schema call, which takes the same restriction array.
          if ((connection is System.Data.OleDb.OleDbConnection))
            schema = ((System.Data.OleDb.OleDbConnection)connection).GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, restrictions);
          else
            schema = ((DbConnection)connection).GetSchema("Tables", restrictions);
          string[] retTables = new string[schema.Rows.Count];
          for (int i = 0; i < schema.Rows.Count; i++)
            retTables[i] = (string)schema.Rows[i]["TABLE_NAME"];
          return retTables;
        }
        catch (Exception e)
        {
          // A failure closes the connection and yields an empty array rather than null.
          CloseConnection(false);
          Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.err, new Kernel.Messages.MessageData(e, Name));
        }
        return new string[] { };
      }
    }

    public IDbCommand GetCommand()
    {
      IDbCommand command = null;
      if (!OpenConnection())
        return null;
      try
      {
        command = connection.CreateCommand();
      }
      catch (Exception e)
      {
        CloseConnection(false);
        Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.err, new Kernel.Messages.MessageData(e, Name));
        command = null;
      }
      return command;
    }

    public string Catalog
    {
      get
      {
        return catalogName;
      }
      set
      {
        catalogName = value;
      }
    }

    public string Erro
    {
      get
      {
        return cachedKey;
      }
      set
      {
        cachedKey = value;
      }
    }

    public IDataReader Execute(string str, string cat = null)
    {
      IDataReader reader = null;
      if (str == null)
        return null;
      IDbCommand command = null;
      try
      {
        command = GetCommand();
        if (command==null)
          return null;
        command.CommandText = str;
        reader = command.ExecuteReader();
      }
      catch (Exception e)
      {
        // Logs only when the catalog or message differs from the last failure; for example, the
        // same bad query run twice with cat null logs on the first run only.
        if (cat != Catalog || Erro != e.Message)
          Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.err, new Kernel.Messages.MessageData(e, Name));
        Catalog = cat;
        Erro = e.Message;
        reader = null;
        var postgresException = e as Npgsql.PostgresException;
        // A PostgreSQL exception with this one SQL state leaves the connection open; every other
        // failure closes it.
        if (postgresException == null || postgresException.SqlState != "42P01")
        {
          CloseConnection(false);
        }
      }
      finally
      {
        if (command != null)
          command.Dispose();
      }
      return reader;
    }
    public void CloseConnection(bool disposeTimer = false)
    {
      try
      {
        // The status tag is set before closing and set again only if closing succeeds.
        UpdateStatusTag(2);
        // Only a true disposeTimer drops the timeout counter; the default keeps it.
        if (disposeTimer)
          timeoutCounter = null;
        if(connection!=null)
          connection.Close();
        connection =null;
        UpdateStatusTag(-1);
      }
      catch (Exception e)
      {
        Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.err, new Kernel.Messages.MessageData(e, Name));
      }
    }
  }
}
