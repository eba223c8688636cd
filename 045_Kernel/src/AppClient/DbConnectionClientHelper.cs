/*
 * Static wrappers around a gRPC database connection service. Each method builds a request from its
 * arguments, calls the shared client, turns the reply into a bool, int or row list, and on any
 * exception logs it and returns false, -1 or an empty list. One client lives in _client, is
 * created lazily by Client, and is set back to null after every failure and after the Create,
 * Append and Remove calls, so the next access builds a new channel. Select and ReadTable run a
 * session: an init call returns an id, repeated read calls return length-framed chunks until one
 * is empty, and a finalize call for that id runs in a finally block. The chunk payloads are joined
 * and protobuf-deserialized into rows.
 */
using ConfigSuite.ProjectSettings;
using GrpcProto.Protos;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Messages;
using Microsoft.Win32;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace Kernel.AppClient
{
    /// <summary>
    /// Being abstract, the class cannot be instantiated; every member is static and shares the
    /// single _client field.
    /// </summary>
    public abstract class DbConnectionClientHelper
    {
        /// <summary>
        /// Cached client shared by all methods; null means the next access to Client creates a new
        /// one along with a new channel.
        /// </summary>
        private static Dbconnection.DbconnectionClient _client;
        public static Dbconnection.DbconnectionClient Client
        {
            get
            {
                // Creates the client on first use or after any method or Close has reset _client
                // to null.
                if (_client == null)
                    _client = new Dbconnection.DbconnectionClient(GrpcCertificateHelper.CreateGrpcChannel(false));
                return _client;
            }
        }

        /// <summary>
        /// Arguments are copied into the request unchanged; the result is the reply's HasCreated
        /// flag, or false if the call throws.
        /// </summary>
        public static bool CreateDatabase(string channelName, string docName, string connectionItem, int action, int retryInterval, int timeout)
        {
            var created = false;
            try
            {
                var client = Client;
                var request = new CreateDatabaseRequest()
                {
                    ChannelName = channelName,
                    DocName = docName,
                    ConnectionItem = connectionItem,
                    Action = action,
                    RetryInterval = retryInterval,
                    Timeout = timeout
                };
                // The deadline is an absolute UTC time, here 10000 ms from now; if it passes, the
                // call throws and the catch below returns false.
                var deadline = DateTime.UtcNow;
                var reply = client.CreateDatabase(request, null, deadline.AddMilliseconds(10000));
                // Even on success the cached client is dropped, so the following call builds a
                // fresh channel.
                _client = null;
                created = reply.HasCreated;
            }
            catch (Exception ex)
            {
                // Dropping the client on failure keeps later calls from reusing the same client
                // instance.
                _client = null;
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Database, "DbConnectionClientHelper.CreateDatabase", ex);
            }
            return created;
        }

        /// <summary>
        /// Sends table and column names plus key, value, ts and quality as given; returns
        /// HasCreated, or false after logging an exception.
        /// </summary>
        public static bool CreateTableQuery(string docName, string queryName, string tableName, string key, string value, string ts, string quality)
        {
            var created = false;
            try
            {
                var client = Client;
                var request = new CreateTableQueryRequest()
                {
                    DocName = docName,
                    QueryName = queryName,
                    TableName = tableName,
                    Key = key,
                    Value = value,
                    Ts = ts,
                    Quality = quality
                };
                var deadline = DateTime.UtcNow;
                var reply = client.CreateTableQuery(request, null, deadline.AddMilliseconds(10000));
                // As in CreateDatabase, the client is discarded after a successful reply.
                _client = null;
                created = reply.HasCreated;
            }
            catch (Exception ex)
            {
                created = false;
                _client = null;
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Database, "DbConnectionClientHelper.CreateTableQuery", ex);
            }
            return created;
        }

        /// <summary>
        /// Returns the reply's HasAppended directly from inside the try, and false from the catch.
        /// </summary>
        public static bool AppendTagsToDatabase(string docName, Dictionary<string, string> tags)
        {
            try
            {
                var client = Client;
                var request = new AppendTagsToDatabaseRequest()
                {
                    DocName = docName
                };
                // The string dictionary is converted by the ConvertToDbConnectionDictionary
                // extension before it goes into the request's Tags collection.
                request.Tags.Add(tags.ConvertToDbConnectionDictionary());
                var deadline = DateTime.UtcNow;
                var reply = client.AppendTagsToDatabase(request, null, deadline.AddMilliseconds(10000));
                _client = null;
                return reply.HasAppended;
            }
            catch (Exception ex)
            {
                _client = null;
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Database, "DbConnectionClientHelper.AppendTagsToDatabase", ex);
                return false;
            }
        }

        /// <summary>
        /// Returns HasRemoved, or false when the call or request building throws.
        /// </summary>
        public static bool RemoveTagsFromDatabase(string docName, List<string> tags)
        {
            try
            {
                var client = Client;
                var request = new RemoveTagsFromDatabaseRequest()
                {
                    DocName = docName
                };
                // Adds every name in the list to the repeated Tags field in one call.
                request.Tags.Add(tags);
                var deadline = DateTime.UtcNow;
                var reply = client.RemoveTagsFromDatabase(request, null, deadline.AddMilliseconds(10000));
                _client = null;
                return reply.HasRemoved;
            }
            catch (Exception ex)
            {
                _client = null;
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Database, "DbConnectionClientHelper.RemoveTagsFromDatabase", ex);
                return false;
            }
        }

        /// <summary>
        /// Leaves Provider unset and marks the request with HasProviderParameter false, so only
        /// connParameter and the select text are sent.
        /// </summary>
        public static List<List<string>> Select(string connParameter, string selString)
        {
            var request = new InitializeDbSelectRequest()
            {
                ConnString = connParameter,
                SelString = selString,
                HasProviderParameter = false
            };
            return Select(request);
        }

        /// <summary>
        /// Same as the two-argument form but sets Provider and marks HasProviderParameter true.
        /// </summary>
        public static List<List<string>> Select(string provider, string connString, string selString)
        {
            var request = new InitializeDbSelectRequest()
            {
                Provider = provider,
                ConnString = connString,
                SelString = selString,
                HasProviderParameter = true
            };
            return Select(request);
        }

        /// <summary>
        /// Runs one select session: init, chunked reads, finalize. Returns rows converted from the
        /// deserialized DbItem list, or an empty list after any logged exception.
        /// </summary>
        public static List<List<string>> Select(InitializeDbSelectRequest request)
        {
            List<DbItem> items = null;
            try
            {
                // Every call in this method carries its own 10000 ms deadline computed at the
                // moment of the call.
                var preRequest = Client.InitializeDbSelect(request, null, DateTime.UtcNow.AddMilliseconds(10000));
                var id = preRequest.Id;
                // A negative id skips reading and finalizing; items then stays null and is what
                // gets passed to ConvertDatabaseValues.
                if (id >= 0)
                {
                    MemoryStream memoryStream = null;
                    try
                    {
                        memoryStream = new MemoryStream();
                        byte[] bytes = null;
                        var getBytesRequest = new ReadDbSelectRequest();
                        getBytesRequest.Id = id;
                        var getBytesResponse = Client.ReadDbSelect(getBytesRequest, null, DateTime.UtcNow.AddMilliseconds(10000));
                        // If the first chunk is empty, the stream reference is set to null so
                        // nothing is deserialized and items stays null.
                        if (getBytesResponse.FileBytes != null && getBytesResponse.FileBytes.Length > 0)
                            bytes = getBytesResponse.FileBytes.ToByteArray();
                        else
                            memoryStream = null;
                        // Each chunk starts with a two-byte big-endian length; for bytes 0x01,
                        // 0x2C the length is 256 | 44 = 300, and 300 payload bytes are copied from
                        // offset 2. One chunk can thus carry at most 65535 payload bytes.
                        while ((bytes != null) && (bytes.Length != 0))
                        {
                            var length = (bytes[0] << 8);
                            length |= bytes[1];
                            memoryStream.Write(bytes, 2, length);
                            // The same request with the same id is sent again; the loop ends only
                            // when a reply has null or zero-length bytes.
                            getBytesResponse = Client.ReadDbSelect(getBytesRequest, null, DateTime.UtcNow.AddMilliseconds(10000));
                            if (getBytesResponse.FileBytes != null)
                                bytes = getBytesResponse.FileBytes.ToByteArray();
                            else
                                bytes = null;
                        }
                        // Null here means the first read returned no data.
                        if (memoryStream != null)
                        {
                            memoryStream.Seek(0, SeekOrigin.Begin);
                            // The concatenated chunk payloads are read back as one protobuf-net
                            // serialized List of DbItem.
                            items = Serializer.Deserialize<List<DbItem>>(memoryStream);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Returns an empty list, but the finally block below still runs first and
                        // finalizes the session.
                        _client = null;
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Database, "DbConnectionClientHelper.Select - Internal", ex);
                        return new List<List<string>>();
                    }
                    finally
                    {
                        // Once a non-negative id was issued, FinalizeDbSelect is sent on every
                        // path, including after an inner exception; if this call throws, the outer
                        // catch logs it and returns an empty list.
                        var finalRequest = new FinalizeDbSelectRequest()
                        {
                            Id = id
                        };
                        Client.FinalizeDbSelect(finalRequest, null, DateTime.UtcNow.AddMilliseconds(10000));
                        if (memoryStream != null)
                        {
                            memoryStream.Close();
                            memoryStream.Dispose();
                            memoryStream = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers failures of the init call and of the finalize call.
                _client = null;
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Database, "DbConnectionClientHelper.Select", ex);
                return new List<List<string>>();
            }
            // Converts the deserialized DbItem list into rows of strings.
            return items.ConvertDatabaseValues();
        }

        /// <summary>
        /// Returns the Code from the reply, or -1 after a logged exception, so a caller cannot tell
        /// that case apart from a reply Code of -1. Unlike the Create calls, the client is kept
        /// after success.
        /// </summary>
        public static int Insert(string connParameter, string query)
        {
            var result = 0;
            try
            {
                var client = Client;
                var request = new DbInsertRequest()
                {
                    ConnParameter = connParameter,
                    InsString = query
                };
                var deadline = DateTime.UtcNow;
                result = client.DbInsert(request, null, deadline.AddMilliseconds(10000)).Code;
            }
            catch (Exception ex)
            {
                _client = null;
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Database, "DbConnectionClientHelper.Insert", ex);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Provider-and-connection-string variant sent through DbInsert1; same result and failure
        /// rules as the other Insert.
        /// </summary>
        public static int Insert(string provider, string connString, string query)
        {
            var result = 0;
            try
            {
                var client = Client;
                var request = new DbInsert1Request()
                {
                    Provider = provider,
                    ConnString = connString,
                    InsString = query
                };
                var deadline = DateTime.UtcNow;
                result = client.DbInsert1(request, null, deadline.AddMilliseconds(10000)).Code;
            }
            catch (Exception ex)
            {
                _client = null;
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Database, "DbConnectionClientHelper.Insert", ex);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Sends connParameter and the delete text; returns the reply Code, or -1 after a logged
        /// exception.
        /// </summary>
        public static int Delete(string connParameter, string query)
        {
            var result = 0;
            try
            {
                var client = Client;
                var request = new DbDeleteRequest()
                {
                    ConnParameter = connParameter,
                    DelString = query
                };
                var deadline = DateTime.UtcNow;
                result = client.DbDelete(request, null, deadline.AddMilliseconds(10000)).Code;
            }
            catch (Exception ex)
            {
                _client = null;
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Database, "DbConnectionClientHelper.Delete", ex);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Provider variant sent through DbDelete1 with the same -1 on failure.
        /// </summary>
        public static int Delete(string provider, string connString, string query)
        {
            var result = 0;
            try
            {
                var client = Client;
                var request = new DbDelete1Request()
                {
                    Provider = provider,
                    ConnString = connString,
                    DelString = query
                };
                var deadline = DateTime.UtcNow;
                result = client.DbDelete1(request, null, deadline.AddMilliseconds(10000)).Code;
            }
            catch (Exception ex)
            {
                _client = null;
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Database, "DbConnectionClientHelper.Delete", ex);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Sends connParameter and the update text; returns the reply Code, or -1 after a logged
        /// exception.
        /// </summary>
        public static int Update(string connParameter, string query)
        {
            var result = 0;
            try
            {
                var client = Client;
                var request = new DbUpdateRequest()
                {
                    ConnParameter = connParameter,
                    UpdString = query
                };
                var deadline = DateTime.UtcNow;
                result = client.DbUpdate(request, null, deadline.AddMilliseconds(10000)).Code;
            }
            catch (Exception ex)
            {
                _client = null;
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Database, "DbConnectionClientHelper.Update", ex);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Provider variant sent through DbUpdate1 with the same -1 on failure.
        /// </summary>
        public static int Update(string provider, string connString, string query)
        {
            var result = 0;
            try
            {
                var client = Client;
                var request = new DbUpdate1Request()
                {
                    Provider = provider,
                    ConnString = connString,
                    UpdString = query
                };
                var deadline = DateTime.UtcNow;
                result = client.DbUpdate1(request, null, deadline.AddMilliseconds(10000)).Code;
            }
            catch (Exception ex)
            {
                _client = null;
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Database, "DbConnectionClientHelper.Update", ex);
                result = -1;
            }
            return result;
        }
        /// <summary>
        /// Table form: passes an empty query and forwards table name, column list, filter, column
        /// limit and order.
        /// </summary>
        public static List<List<object>> ReadTable(string connectionItem, string tableName, string columns, string filter, int maxColumns, string orderBy = "")
        {
            return ReadTable(connectionItem, "", tableName, columns, filter, maxColumns, orderBy);
        }

        /// <summary>
        /// Query form: table name, columns and filter are passed empty and orderBy keeps its empty
        /// default.
        /// </summary>
        public static List<List<object>> ReadTable(string connectionItem, string query, int maxColumns)
        {
            return ReadTable(connectionItem, query, "", "", "", maxColumns);
        }

        /// <summary>
        /// Private core of ReadTable; formatDateTime and dateTimeFields stay at false and empty
        /// from both public callers. The object argument is cast to string, and a non-string value
        /// would throw and end in the catch below.
        /// </summary>
        private static List<List<object>> ReadTable(object connectionItem, string query = "", string tableName = "", string columns = "", string filter = "", int maxColumns = 0, string orderBy = "", bool formatDateTime = false, string dateTimeFields = "")
        {
            try
            {
                var cd = new List<List<object>>();
                var initRequest = new InitReadTableRequest()
                {
                    ConnectionItem = (string)connectionItem,
                    Query = query,
                    TableName = tableName,
                    Columns = columns,
                    Filter = filter,
                    MaxColumns = maxColumns,
                    OrderBy = orderBy,
                    FormatDateTime = formatDateTime,
                    DateTimeFields = dateTimeFields
                };
                // The ReadTable session calls pass no deadline, unlike every other call in this
                // class.
                var id = Client.InitReadTable(initRequest).Id;
                // A negative id skips reading and finalizing and returns the empty list created
                // above.
                if (id >= 0)
                {
                    MemoryStream memoryStream = null;
                    try
                    {
                        memoryStream = new MemoryStream();
                        byte[] bytes = null;
                        var getBytesRequest = new ReadTableRequest();
                        getBytesRequest.Id = id;
                        var getBytesResponse = Client.ReadTable(getBytesRequest);
                        if (getBytesResponse.Bytes != null && getBytesResponse.Bytes.Length > 0)
                            bytes = getBytesResponse.Bytes.ToByteArray();
                        else
                            memoryStream = null;
                        while ((bytes != null) && (bytes.Length != 0))
                        {
                            // Here the length prefix is four bytes, big-endian; bytes 00 00 01 2C
                            // give 300, and 300 bytes are copied from offset 4.
                            var length = bytes[0] << 24;
                            length |= bytes[1] << 16;
                            length |= bytes[2] << 8;
                            length |= bytes[3];
                            memoryStream.Write(bytes, 4, length);
                            bytes = null;
                            getBytesResponse = Client.ReadTable(getBytesRequest);
                            // A null reply or null Bytes gives null, which ends the loop like an
                            // empty chunk does.
                            bytes = getBytesResponse?.Bytes?.ToByteArray();
                        }
                        // Null here means the first read had no data, so cd stays empty.
                        if (memoryStream != null)
                        {
                            memoryStream.Seek(0, SeekOrigin.Begin);
                            var csvItems = Serializer.Deserialize<List<CsvItem>>(memoryStream);
                            // The CsvItem list becomes rows through
                            // FileHelper.ConvertToListOfList, with an empty string, an empty array
                            // and an empty list as the other arguments.
                            cd = FileHelper.ConvertToListOfList(csvItems, "", new string[0], new List<string[]>());
                        }
                    }
                    finally
                    {
                        // There is no inner catch here, so a read or deserialize error still
                        // finalizes the id before it reaches the outer catch.
                        var finalRequest = new FinalizeReadTableRequest()
                        {
                            Id = id
                        };
                        Client.FinalizeReadTable(finalRequest);
                        if (memoryStream != null)
                        {
                            memoryStream.Close();
                            memoryStream.Dispose();
                            memoryStream = null;
                        }
                    }
                }
                return cd;
            }
            catch (Exception ex)
            {
                _client = null;
                // An ObjectDisposedException is not logged, but it still drops the client and
                // returns an empty list.
                if (!(ex is System.ObjectDisposedException))
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Database, "DbConnectionClientHelper.ReadTable", ex);
                return new List<List<object>>();
            }
        }

        /// <summary>
        /// Only clears the cached client; the next access to Client creates a new one.
        /// </summary>
        public static void Close()
        {
            _client = null;
        }
    }
}
