/*
 * Wraps a shared gRPC client for a history service: tag history reads, creating and deleting
 * histories, tag membership, deadbands, type and retention settings, and save modes. The client is
 * built on first use and cached. Every outer catch block, and Close, sets the cache to null, so
 * the next access opens a fresh channel. Reading history takes three calls: initialize, then
 * repeated reads of length-prefixed chunks until an empty chunk arrives, then finalize. The chunks
 * are collected in memory and deserialized with protobuf-net into HistoryItem arrays. Failures are
 * logged and reported as null, false or a default value rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ConfigSuite.ProjectSettings;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using GrpcProto.Protos;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using Kernel.History;
using Kernel.Messages;
using ProtoBuf;

namespace Kernel.AppClient
{
    public abstract class HistoryClientHelper
    {
        private static GrpcProto.Protos.History.HistoryClient _client;
        /// <summary>
        /// Built on first access from GrpcCertificateHelper.CreateGrpcChannel(false). Each method's
        /// error path resets the backing field, so a broken connection is replaced on the next call
        /// rather than reused.
        /// </summary>
        public static GrpcProto.Protos.History.HistoryClient Client => _client ??= new GrpcProto.Protos.History.HistoryClient(GrpcCertificateHelper.CreateGrpcChannel(false));
        /// <summary>
        /// Computed once per type load and shared by both history readers. Their read and finalize
        /// requests carry no identifier, so only one initialize/read/finalize sequence may run at a
        /// time under this name.
        /// </summary>
        private static readonly string MutexName = "HistoryClientHelper_getTagHistory" + ConfigSuite.RuntimeConfiguration.Program.ProcessGuid;


        /// <summary>
        /// Returns the history of one tag between start and end, or null if initialization is
        /// refused, any step fails or the read is cut short. The interval is passed through
        /// unchanged, with 0 as the default.
        /// </summary>
        public static History.HistoryItem[] getTagHistory(string tagName, DateTime start, DateTime end,
            long interval = 0)
        {
            Mutex mutex = null;

            try
            {
                // Asks for initial ownership. When createdNew is true the calling thread already
                // owns the mutex. When it is false the mutex already existed and was not acquired,
                // so the wait below is needed.
                mutex = new Mutex(true, MutexName, out var createdNew);
                if (!createdNew)
                {
                    // The wait has no time limit, so the call goes ahead only once this thread
                    // owns the mutex, which the finally block then releases.
                    mutex.WaitOne();
                }

                // Both bounds are converted to UTC first, because Timestamp.FromDateTime rejects
                // DateTime values whose Kind is not Utc. An Unspecified value is treated as local
                // time by ToUniversalTime.
                var initializeGetTagHistoryRequest = new InitializeGetTagHistoryRequest
                {
                    TagName = tagName,
                    Start = Timestamp.FromDateTime(start.ToUniversalTime()),
                    End = Timestamp.FromDateTime(end.ToUniversalTime()),
                    Interval = interval
                };
                
                // This call and the reads below pass no deadline, unlike the finalize call, so
                // they wait as long as the channel allows.
                var initializeGetTagHistory = Client.InitializeGetTagHistory(initializeGetTagHistoryRequest);
                // If the server reports that it did not initialize, no read or finalize is sent,
                // and the method falls through to return null.
                if (initializeGetTagHistory.HasInitialized)
                {
                    MemoryStream historyData = null;

                    try
                    {
                        historyData = new MemoryStream();
                        byte[] fileBytes = null;

                        // The first chunk is fetched before the loop so that the loop condition
                        // can test it. A missing or empty chunk on the first read yields an empty
                        // stream.
                        var historyReply = Client.ReadGetTagHistory(new ReadGetTagHistoryRequest());

                        fileBytes = historyReply.FileBytes == null ? null : historyReply.FileBytes.ToByteArray();

                        // A zero-length chunk marks the end of the data. Each chunk starts with a
                        // two-byte big-endian payload length, followed by the payload.
                        while (fileBytes != null && fileBytes.Length > 0)
                        {
                            // Example: a chunk starting 0x01, 0x2C gives (1 << 8) | 44 = 300, so
                            // 300 bytes are copied from offset 2. The length ranges from 0 to
                            // 65535. A chunk shorter than length + 2 makes Write throw, which the
                            // inner catch logs before the method returns null.
                            int bytesSize = fileBytes[0] << 8;
                            bytesSize |= fileBytes[1];
                            historyData.Write(fileBytes, 2, bytesSize);

                            historyReply = Client.ReadGetTagHistory(new ReadGetTagHistoryRequest());

                            fileBytes = historyReply.FileBytes == null ? null : historyReply.FileBytes.ToByteArray();
                        }

                        // Rewinding is required because the writes left the position at the end,
                        // where deserialization would read nothing.
                        if (historyData != null)
                        {
                            historyData.Seek(0, SeekOrigin.Begin);
                            // Returning from here still runs the finally block, so the server-side
                            // read is finalized before the array reaches the caller.
                            return Serializer.Deserialize<HistoryItem[]>(historyData);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Read or decode errors are only logged. The cached client is kept, and
                        // after the finally block the method reaches the final return null.
                        Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.getTagHistory Internal");
                    }
                    finally
                    {
                        // Finalizes on every path after a successful initialize, with a 10-second
                        // deadline. If this call throws, the exception replaces any pending return
                        // and reaches the outer catch, which resets the client.
                        var finalizeGetTagHistoryRequest = new FinalizeGetTagHistoryRequest();
                        Client.FinalizeGetTagHistory(
                            finalizeGetTagHistoryRequest,
                            null,
                            DateTime.UtcNow.AddMilliseconds(10000));
                        if (historyData != null)
                        {
                            historyData.Flush();
                            historyData.Close();
                            historyData.Dispose();
                            historyData = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from acquiring the mutex, initializing or finalizing. The
                // cached client is dropped so that the next call reconnects.
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.getTagHistory");
                return null;
            }
            finally
            {
                // The mutex stays null only when its constructor threw. Otherwise this thread owns
                // it at this point and releases it for the next reader.
                if (mutex != null)
                {
                    mutex.ReleaseMutex();
                    mutex = null;
                }
            }

            return null;
        }

        /// <summary>
        /// Does the same as getTagHistory for several tags in one request. It differs in three
        /// ways: the tag list is added to a repeated field, the read and finalize calls are the
        /// multi-tag variants, and the finalize deadline is 20 seconds.
        /// </summary>
        public static History.HistoryItem[] getTagsHistory(List<string> tagsName, DateTime start, DateTime end,
            long interval = 0)
        {
            Mutex mutex = null;

            try
            {
                // This method shares MutexName with getTagHistory, so single-tag and multi-tag
                // reads also wait for each other.
                mutex = new Mutex(true, MutexName, out var createdNew);
                if (!createdNew)
                {
                    mutex.WaitOne();
                }

                var initializeGetTagsHistoryRequest = new InitializeGetTagsHistoryRequest();
                // Copies every name in the list into the request's repeated field. An exception
                // raised here goes to the outer catch and returns null.
                initializeGetTagsHistoryRequest.TagsName.Add(tagsName);
                initializeGetTagsHistoryRequest.Start = Timestamp.FromDateTime(start.ToUniversalTime());
                initializeGetTagsHistoryRequest.End = Timestamp.FromDateTime(end.ToUniversalTime());
                initializeGetTagsHistoryRequest.Interval = interval;

                var initializeGetTagsHistory = Client.InitializeGetTagsHistory(initializeGetTagsHistoryRequest);
                if (initializeGetTagsHistory.HasInitialized)
                {
                    MemoryStream historyData = null;

                    try
                    {
                        historyData = new MemoryStream();

                        byte[] fileBytes = null;

                        var historyReply = Client.ReadGetTagsHistory(new ReadGetTagsHistoryRequest());

                        // When the first reply has no bytes, the stream reference is dropped. The
                        // loop then does not run, the null check below skips deserialization, and
                        // the method returns null instead of an empty array.
                        if (historyReply.FileBytes != null)
                        {
                            fileBytes = historyReply.FileBytes.ToByteArray();
                        }
                        else
                        {
                            historyData = null;
                        }


                        while (fileBytes != null && fileBytes.Length > 0)
                        {
                            // Uses the same two-byte big-endian length prefix as getTagHistory.
                            // For example, 0x00, 0x10 means 16 payload bytes starting at offset 2.
                            int bytesSize = fileBytes[0] << 8;
                            bytesSize |= fileBytes[1];
                            historyData.Write(fileBytes, 2, bytesSize);

                            historyReply = Client.ReadGetTagsHistory(new ReadGetTagsHistoryRequest());

                            fileBytes = historyReply.FileBytes == null ? null : historyReply.FileBytes.ToByteArray();
                        }

                        if (historyData != null)
                        {
                            historyData.Seek(0, SeekOrigin.Begin);
                            return Serializer.Deserialize<HistoryItem[]>(historyData);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.getTagsHistory Internal");
                    }
                    finally
                    {
                        // Finalization runs whether reading succeeded or failed. Its 20-second
                        // deadline is twice that of the single-tag finalize.
                        var finalizeGetTagsHistoryRequest = new FinalizeGetTagsHistoryRequest();
                        Client.FinalizeGetTagsHistory(
                            finalizeGetTagsHistoryRequest,
                            null,
                            DateTime.UtcNow.AddMilliseconds(20000));
                        if (historyData != null)
                        {
                            historyData.Flush();
                            historyData.Close();
                            historyData.Dispose();
                            historyData = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.getTagsHistory");
                return null;
            }
            finally
            {
                if (mutex != null)
                {
                    mutex.ReleaseMutex();
                    mutex = null;
                }
            }

            return null;
        }

        /// <summary>
        /// Asks the server to load history from a source tag into a target tag. It sends nothing if
        /// either string is null or empty, or if daysCount or numberOfValues is zero. Negative
        /// counts still pass this check.
        /// </summary>
        public static void LoadHistoryToTag(string startDate, int daysCount, string sourceTagName,
            string targetTagName,
            long numberOfValues)
        {
            if (string.IsNullOrEmpty(startDate)
                || daysCount == 0
                || string.IsNullOrEmpty(sourceTagName)
                || string.IsNullOrEmpty(targetTagName)
                || numberOfValues == 0)
                return;
            try
            {
                var loadHistoryToTagRequest = new LoadHistoryToTagRequest
                {
                    StartDate = startDate,
                    DaysCount = daysCount,
                    SourceTagName = sourceTagName,
                    TargetTagName = targetTagName,
                    NumberOfValues = numberOfValues
                };

                // The reply is ignored. The caller gets no indication of success, and a failure is
                // only logged after the client is reset.
                Client.LoadHistoryToTag(
                    loadHistoryToTagRequest,
                    null,
                    DateTime.UtcNow.AddMilliseconds(10000));

                return;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.LoadHistoryToTag");
            }
        }

        /// <summary>
        /// Returns the first date recorded for the tag, converted from the server's UTC timestamp
        /// to local time.
        /// </summary>
        public static DateTime GetFirstHistoricDate(string tagName)
        {
            var result = DateTime.MinValue;

            try
            {
                // An unset FirstDate in the reply makes the ToDateTime chain throw, which lands in
                // the catch below.
                result = Client.GetFirstHistoricDate(
                        new GetFirstHistoricDateRequest { TagName = tagName },
                        null,
                        DateTime.UtcNow.AddMilliseconds(10000))
                    .FirstDate.ToDateTime().ToLocalTime();
                return result;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.GetFirstHistoricDate");
                // default(DateTime) equals DateTime.MinValue. The initial value of result is
                // therefore also what failures return.
                return default(DateTime);
            }
        }

        /// <summary>
        /// Creates a history definition with its tags and returns the server's HasCreated flag. It
        /// returns false when the server refuses or the call throws.
        /// </summary>
        public static bool Create(string historyName, string connectionItem, List<string> tags)
        {
            try
            {
                var createRequest = new CreateRequest
                {
                    HistoryName = historyName,
                    ConnectionItem = connectionItem
                };
                // The list is copied element by element into the request. Any exception here is
                // handled by the same catch as a failed call.
                createRequest.Tags.Add(tags);

                return Client.Create(
                    createRequest,
                    null,
                    DateTime.UtcNow.AddMilliseconds(10000)).HasCreated;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.Create");
                return false;
            }
        }

        /// <summary>
        /// Deletes a history by name, with a 10-second deadline. It returns false when the server
        /// does not confirm or the call fails.
        /// </summary>
        public static bool Delete(string historyName)
        {
            try
            {
                var deleteRequest = new DeleteRequest
                {
                    HistoryName = historyName
                };

                return Client.Delete(
                    deleteRequest,
                    null,
                    DateTime.UtcNow.AddMilliseconds(10000)).HasDeleted;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.Delete");
                return false;
            }
        }

        /// <summary>
        /// Adds tag names to an existing history and returns the server's HasAppended flag. It
        /// returns false when the call fails.
        /// </summary>
        public static bool AppendTags(string historyName, List<string> tagNames)
        {
            try
            {
                var appendTagsRequest = new AppendTagsRequest
                {
                    HistoryName = historyName
                };
                appendTagsRequest.TagNames.Add(tagNames);

                return Client.AppendTags(
                    appendTagsRequest,
                    null,
                    DateTime.UtcNow.AddMilliseconds(10000)).HasAppended;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.AppendTags");
                return false;
            }
        }

        /// <summary>
        /// Removes tag names from a history and returns the server's HasRemoved flag. It returns
        /// false when the call fails.
        /// </summary>
        public static bool RemoveTags(string historyName, List<string> tagNames)
        {
            try
            {
                var removeTagsRequest = new RemoveTagsRequest
                {
                    HistoryName = historyName
                };
                removeTagsRequest.TagNames.Add(tagNames);

                return Client.RemoveTags(
                    removeTagsRequest,
                    null,
                    DateTime.UtcNow.AddMilliseconds(10000)).HasRemoved;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.RemoveTags");
                return false;
            }
        }

        /// <summary>
        /// Converts the name-to-deadband map into protobuf entries through ProtobufConverter, then
        /// sends them in one request. A conversion failure is handled like a failed call.
        /// </summary>
        public static bool UpdateTagsDeadband(string historyName, Dictionary<string, double> tags)
        {
            try
            {
                var protobufTags = ProtobufConverter.ConvertToListTagDeadbandProto(tags);

                var updateTagsDeadbandRequest = new UpdateTagsDeadbandRequest
                {
                    HistoryName = historyName
                };
                updateTagsDeadbandRequest.Tags.Add(protobufTags);

                return Client.UpdateTagsDeadband(
                    updateTagsDeadbandRequest,
                    null,
                    DateTime.UtcNow.AddMilliseconds(10000)).HasUpdated;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.UpdateTagsDeadband");
                return false;
            }
        }

        /// <summary>
        /// Checks the history name locally before contacting the server. An empty name logs a
        /// localized error and returns false. A name containing any character from
        /// Constants.InvalidFolderChars returns false without logging.
        /// </summary>
        public static bool ChangeType(string historyName, bool isProperty, string connectionItem)
        {
            MessageData messageData;

            if (historyName == "")
            {
                messageData = new MessageData(
                    string.Format(ConfigSuite.Internationalization.StringTable.ValleTor_ExportTagHistoric_Invalid_Fields_Error,
                        "history name"),
                    "ValleTor.ExportTagHistoric");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, messageData);
                return false;
            }

            // This check is outside the try block, so an exception raised here is not caught by
            // this method.
            if (historyName.Any((c) => Constants.InvalidFolderChars.Contains(c)))
            {
                return false;
            }
            
            try
            {
                // connectionItem is replaced with an empty string when null, because generated
                // protobuf string setters reject null.
                var changeTypeRequest = new ChangeTypeRequest
                {
                    HistoryName = historyName,
                    IsProperty = isProperty,
                    ConnectionItem = connectionItem ?? ""
                };

                var reply = Client.ChangeType(
                    changeTypeRequest,
                    null,
                    DateTime.UtcNow.AddMilliseconds(10000));

                return reply.HasChanged;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.ChangeType");
                return false;
            }
        }

        /// <summary>
        /// Sends the table type, table name and quality flag for a document. A null table name is
        /// sent as an empty string. The method returns the server's HasChanged flag, or false on
        /// failure.
        /// </summary>
        public static bool ChangeTableType(string docName, int tableType, string tableName, bool storeQuality)
        {
            try
            {
                var reply = Client.ChangeTableType(
                    new ChangeTableTypeRequest()
                    {
                        DocName = docName, TableType = tableType, TableName = tableName ?? "",
                        StoreQuality = storeQuality,
                    },
                    null,
                    DateTime.UtcNow.AddMilliseconds(10000));

                return reply.HasChanged;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.ChangeType");
                return false;
            }
        }

        /// <summary>
        /// Uses the same local name checks as ChangeType, then sends the retention settings. The
        /// server receives daysToKeep alongside neverDelete unchanged.
        /// </summary>
        public static bool ChangeSettings(string historyName, bool neverDelete, int daysToKeep)
        {
            MessageData messageData;

            if (historyName == "")
            {
                messageData = new MessageData(
                    string.Format(
                        ConfigSuite.Internationalization.StringTable.ValleTor_ExportTagHistoric_Invalid_Fields_Error,
                        "history name"),
                    "ValleTor.ExportTagHistoric");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, messageData);
                return false;
            }

            if (historyName.Any((c) => Constants.InvalidFolderChars.Contains(c)))
            {
                return false;
            }
            
            try
            {
                var reply = Client.ChangeSettings(
                    new ChangeSettingsRequest
                    {
                        HistoryName = historyName,
                        NeverDelete = neverDelete,
                        DaysToKeep = daysToKeep,
                    },
                    null,
                    DateTime.UtcNow.AddMilliseconds(10000));

                return reply.HasChanged;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.ChangeSettings");
                return false;
            }
        }

        /// <summary>
        /// Adds a save mode to a history and returns the server's HasAdded flag. A null param is
        /// sent as an empty string, since protobuf string fields do not accept null.
        /// </summary>
        public static bool AddSaveMode(string historyName, int type, string param)
        {
            try
            {
                return Client.AddSaveMode(
                    new AddSaveModeRequest
                    {
                        HistoryName = historyName,
                        Type = type,
                        Param = param ?? "",
                    },
                    null,
                    DateTime.UtcNow.AddMilliseconds(10000)).HasAdded;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.AddSaveMode");
                return false;
            }
        }

        /// <summary>
        /// Removes the save mode of the given type from a history and returns the server's
        /// HasRemoved flag. It returns false on failure.
        /// </summary>
        public static bool RemoveSaveMode(string historyName, int type)
        {
            try
            {
                var reply = Client.RemoveSaveMode(
                    new RemoveSaveModeRequest { HistoryName = historyName, Type = type },
                    null,
                    DateTime.UtcNow.AddMilliseconds(10000));

                return reply.HasRemoved;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.RemoveSaveMode");
                return false;
            }
        }

        /// <summary>
        /// Only drops the cached client. Any later call through Client builds a new one.
        /// </summary>
        public static void Close()
        {
            _client = null;
        }

        /// <summary>
        /// Returns a new list holding the history's header strings, or null on failure. No deadline
        /// is passed to this call.
        /// </summary>
        public static List<string> GetHistoryHeader(string historyName)
        {
            try
            {
                return Client.GetHistoryHeader(new GetHistoryHeaderRequest { HistoryName = historyName })
                    .HeadersHistory.ToList();
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.GetHistoryHeader");
                return null;
            }
        }

        /// <summary>
        /// Returns a new list of the tag names held by the history, or null on failure. Like
        /// GetHistoryHeader, it passes no deadline.
        /// </summary>
        public static List<string> GetHistoryTagsList(string historyName)
        {
            try
            {
                return Client.GetHistoryTagsList(new GetHistoryTagsListRequest { HistoryName = historyName })
                    .TagsHistory.ToList();
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "HistoryClientHelper.GetHistoryTagsList");
                return null;
            }
        }
    }
}
