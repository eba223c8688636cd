/*
 * Wraps a gRPC Alarms service client for one host. It covers alarm creation, deletion and tag
 * membership, alarm-history headers and properties, commentaries, event settings, and a server
 * stream of live events raised through an event. Nearly every call goes through the lazily built
 * Client property, and most failure paths set _client to null so the next call rebuilds the
 * channel. Bulk reads of alarm configurations, alarm history and events follow a three-step
 * session: Initialize returns an id, repeated Read calls return length-prefixed chunks that are
 * joined and deserialized with protobuf-net, and Finalize for the same id runs in a finally block.
 * History and event reads are also serialized through named mutexes whose names embed the process
 * GUID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ConfigSuite.Configuration;
using ConfigSuite.ProjectSettings;
using Google.Protobuf.WellKnownTypes;
using GrpcProto.Protos;
using Grpc.Core;
using Grpc.Net.Client;
using Kernel.Alarm;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using Kernel.Tag;
using ProtoBuf;

namespace Kernel.Clients
{
    /// <summary>
    /// Holds one client reference and two mutex names. Two instances built under the same
    /// ProcessGuid get identical mutex names, so their history and event reads wait on each other
    /// even though they share no fields.
    /// </summary>
    public class AlarmServiceClients
    {
        /// <summary>
        /// Signature for OnReceiveEventItemEvent subscribers; the item passed in is never null,
        /// because CheckEventsStream drops messages that convert to null.
        /// </summary>
        public delegate void OnReceiveEventItemHandler(EventItem eventItem);

        /// <summary>
        /// Close also sets this to null, so the client is rebuilt on next use rather than kept.
        /// </summary>
        private Alarms.AlarmsClient _client;
        /// <summary>
        /// Host used to build channel URLs; it stays null for the parameterless constructor, which
        /// makes CreateClientSingleThread fall back to GrpcCertificateHelper's default channel.
        /// </summary>
        private readonly string _ip;
        /// <summary>
        /// The client is created lazily from the default channel, or from the host given to the
        /// constructor when there is one. Error handlers set _client to
        /// null so the next call builds a fresh channel and client.
        /// </summary>
        public Alarms.AlarmsClient Client => _client ??= CreateClientSingleThread();
        /// <summary>
        /// Base name of the mutex that serializes alarm-history reads; GetAlarmHistoryInternal
        /// appends the request id, so reads with different ids take different mutexes and can run
        /// together.
        /// </summary>
        private readonly string mutexGetAlarmsItemsGuid;
        /// <summary>
        /// Name of the mutex for event reads; it is used without any suffix, so every event read
        /// under the same process GUID waits for the previous one to finish.
        /// </summary>
        private readonly string mutexGetEventItemsGuid;

        /// <summary>
        /// Raised from CheckEventsStream's read loop once per converted event, on whatever thread
        /// resumes after the await.
        /// </summary>
        public event OnReceiveEventItemHandler OnReceiveEventItemEvent;

        /// <summary>
        /// Opens a server stream keyed by a client id made from ViewerTagManager.Id and the alarm
        /// name; for example, id "7" and alarm "Boiler" give "7-Boiler". Being async void, it gives
        /// the caller no task and returns at the first await, after which events arrive only
        /// through OnReceiveEventItemEvent.
        /// </summary>
        public async void CheckEventsStream(string alarmName)
        {
            using (AsyncServerStreamingCall<CheckEventsStreamReply> serverStream = Client
                       .CheckEventsStream(new CheckEventsStreamRequest
                       {
                           ClientId = $"{ViewerTagManager.Id}-{alarmName}"
                       }, null, cancellationToken: default(CancellationToken)))
            {
                // Any failure while reading, including a dropped connection, is swallowed and ends
                // the loop. Nothing is logged, _client is not reset and the stream is not
                // reopened, so a caller that wants to keep listening must call this again.
                try
                {
                    // Runs until the server completes the stream; with the default token, only the
                    // server or an error can end it.
                    await foreach (CheckEventsStreamReply message in serverStream.ResponseStream.ReadAllAsync(default(CancellationToken)))
                    {
                        // Messages that ProtobufConverter cannot turn into an EventItem come back
                        // as null and are skipped without notice.
                        EventItem eventItem = ProtobufConverter.ConvetToEventItem(message.Event);
                        if (eventItem != null)
                        {
                            // Copying the delegate to a local means a handler removed between the
                            // null check and the call cannot cause a null invocation.
                            OnReceiveEventItemHandler onReceiveEventItemHandler = OnReceiveEventItemEvent;
                            if (onReceiveEventItemHandler != null)
                            {
                                onReceiveEventItemHandler(eventItem);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the tag names recorded for an alarm's history, or null on any failure. No
        /// deadline is set, so the call waits as long as the channel allows.
        /// </summary>
        public List<string> GetAlarmHistoryTagsList(string alarmName)
        {
            try
            {
                return Client.GetAlarmHistoryTagsListAlarm(new GetAlarmHistoryTagsListAlarmRequest
                {
                    AlarmName = alarmName
                }, cancellationToken: default(CancellationToken)).TagsAlarm.ToList();
            }
            catch (Exception ex)
            {
                // Dropping the client makes the Client getter build a fresh channel on the next
                // call instead of reusing one that just failed.
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmsServiceClient.GetAlarmHistoryTagsList");
            }

            return null;
        }

        /// <summary>
        /// Returns the alarm's history header list, or null on failure; callers must tell null
        /// (failed) apart from an empty list (no headers).
        /// </summary>
        public List<string> GetAlarmHistoryHeader(string alarmName)
        {
            try
            {
                return Client.GetAlarmHistoryHeaderAlarm(new GetAlarmHistoryHeaderAlarmRequest
                {
                    AlarmName = alarmName
                }, cancellationToken: default(CancellationToken)).HeadersAlarm.ToList();
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmsServiceClient.GetAlarmHistoryHeader");
            }

            return null;
        }

        /// <summary>
        /// Returns the properties stored for one tag within one alarm's history, or null on
        /// failure.
        /// </summary>
        public List<string> GetAlarmHistoryTagProperties(string alarmName, string tagName)
        {
            try
            {
                return Client.GetAlarmHistoryTagProperties(new GetAlarmHistoryTagPropertiesRequest
                {
                    AlarmName = alarmName,
                    TagName = tagName
                }, cancellationToken: default(CancellationToken)).TagsAlarmProperties.ToList();
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmsServiceClient.GetAlarmHistoryTagProperties");
            }

            return null;
        }

        /// <summary>
        /// Sends the connection item for an alarm's history header. Failures are only logged, so
        /// the caller cannot tell whether the server accepted it.
        /// </summary>
        public void SetAlarmHistoryHeader(string alarmName, string connectionItem)
        {
            try
            {
                Client.SetAlarmHistoryHeader(new SetAlarmHistoryHeaderRequest
                {
                    AlarmName = alarmName,
                    ConnectionItem = connectionItem,
                }, cancellationToken: default(CancellationToken));
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmsServiceClient.SetAlarmHistoryHeader");
            }
        }

        /// <summary>
        /// Returns the Fields value the server holds for a tag. Because 0 is also returned on
        /// failure, a failed call and a stored value of 0 look the same.
        /// </summary>
        public int GetAlarmConfiguration(string tagName)
        {
            int result = 0;
            try
            {
                result = Client.GetAlarmConfiguration(new GetAlarmConfigurationRequest
                {
                    TagName = tagName
                }, cancellationToken: default(CancellationToken)).Fields;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmsServiceClient.GetAlarmConfiguration");
            }

            return result;
        }

        /// <summary>
        /// Fetches alarm configurations for many tags through an Initialize/Read/Finalize session.
        /// Returns null when the session id is negative, the first chunk is null, deserialization
        /// fails or any call throws.
        /// </summary>
        public List<AlarmSyviTixem> GetAlarmsConfiguration(List<string> tagsName)
        {
            List<AlarmSyviTixem> result = null;
            try
            {
                // Each step gets a 60-second deadline, 60000 ms added to the current UTC time. A
                // negative id means no session was opened, and nothing else is called, not even
                // Finalize.
                long id = Client.InitializeGetAlarmConfigurationItems(new InitializeGetAlarmConfigurationItemsRequest
                {
                    TagsName = { tagsName }
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken)).Id;
                if (id >= 0)
                {
                    MemoryStream memoryStream = null;
                    try
                    {
                        memoryStream = new MemoryStream();
                        byte[] array = null;
                        ReadGetAlarmConfigurationItemsReply readAlarmSetPointItemsReply = Client
                            .ReadGetAlarmConfigurationItems(new ReadGetAlarmConfigurationItemsRequest
                            {
                                Id = id
                            }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken));
                        // A null first chunk sets the stream to null, which skips both the loop
                        // and deserialization, leaving result null.
                        if (readAlarmSetPointItemsReply.FileBytes != null)
                        {
                            array = readAlarmSetPointItemsReply.FileBytes.ToByteArray();
                        }
                        else
                        {
                            memoryStream = null;
                        }

                        // Each chunk starts with a two-byte big-endian payload length followed by
                        // the payload. For leading bytes 0x01 0x2C the length is 256 + 44 = 300,
                        // so bytes 2 through 301 are appended. A null or empty chunk ends the
                        // loop.
                        while (array != null && array.Length != 0)
                        {
                            int num = array[0] << 8;
                            num |= array[1];
                            // Bytes past 2 + num in a chunk are not copied; a chunk shorter than 2
                            // + num makes Write throw, which lands in the inner catch.
                            memoryStream.Write(array, 2, num);
                            readAlarmSetPointItemsReply = Client.ReadGetAlarmConfigurationItems(
                                new ReadGetAlarmConfigurationItemsRequest
                                {
                                    Id = id
                                }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken));
                            if (readAlarmSetPointItemsReply.FileBytes != null)
                            {
                                array = readAlarmSetPointItemsReply.FileBytes.ToByteArray();
                            }
                            else
                            {
                                array = null;
                            }
                        }

                        // Rewinds the assembled buffer so protobuf-net reads from the first byte;
                        // an empty first chunk leaves the stream empty, yet it is still passed to
                        // the deserializer.
                        if (memoryStream != null)
                        {
                            memoryStream.Seek(0L, SeekOrigin.Begin);
                            result = Serializer.Deserialize<List<AlarmSyviTixem>>(memoryStream);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Read and deserialization failures are logged here without resetting
                        // _client, and result stays null.
                        Logger.Log(LogLevel.MessageSeverity.Error, ex,
                            "AlarmsServiceClient.GetAlarmsConfiguration - Internal");
                    }
                    finally
                    {
                        // Finalize runs whether or not reading succeeded, so the session for this
                        // id is always closed on the server side. If Finalize itself throws, the
                        // outer catch logs it and resets _client.
                        Client.FinalizeGetAlarmConfigurationItems(
                            new FinalizeGetAlarmConfigurationItemsRequest
                            {
                                Id = id
                            }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken));
                        if (memoryStream != null)
                        {
                            memoryStream.Close();
                            memoryStream.Dispose();
                            memoryStream = null;
                        }
                    }
                }
            }
            catch (Exception ex2)
            {
                // Reached when Initialize or Finalize throws; dropping the client forces a new
                // channel on the next call.
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex2, "AlarmsServiceClient.GetAlarmsConfiguration");
            }

            return result;
        }

        /// <summary>
        /// Returns the commentary for a tag and type, or an empty string on failure. An empty
        /// result therefore means either no commentary or a failed call.
        /// </summary>
        public string GetCommentary(string tagName, string type)
        {
            var result = "";
            try
            {
                result = Client.GetCommentary(new GetCommentaryRequest
                {
                    TagName = tagName,
                    Type = type
                }, cancellationToken: default(CancellationToken)).Commentary;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmsServiceClient.SetCommentary");
                result = "";
            }

            return result;
        }

        /// <summary>
        /// Stores a commentary for a tag and type; failures are only logged and the method gives no
        /// result.
        /// </summary>
        public void SetCommentary(string tagName, string type, string commentary)
        {
            try
            {
                Client.SetCommentary(new SetCommentaryRequest
                {
                    TagName = tagName,
                    Type = type,
                    Commentary = commentary
                }, cancellationToken: default(CancellationToken));
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmsServiceClient.SetCommentary");
            }
        }

        /// <summary>
        /// Uses GrpcCertificateHelper's default channel, built on first access to Client rather
        /// than here.
        /// </summary>
        public AlarmServiceClients()
        {
            // Both names embed ProcessGuid, so only code that builds names from the same GUID
            // shares these mutexes.
            mutexGetAlarmsItemsGuid = $"AlarmsClientEngine_GetAlarms{ConfigSuite.RuntimeConfiguration.Program.ProcessGuid}";
            mutexGetEventItemsGuid = $"AlarmsClientEngine_GetEvents{ConfigSuite.RuntimeConfiguration.Program.ProcessGuid}";
        }

        /// <summary>
        /// Targets the given host. Unlike the parameterless constructor, it builds the client
        /// immediately rather than on first use.
        /// </summary>
        public AlarmServiceClients(string ip)
        {
            mutexGetAlarmsItemsGuid = $"AlarmsClientEngine_GetAlarms{ConfigSuite.RuntimeConfiguration.Program.ProcessGuid}";
            mutexGetEventItemsGuid = $"AlarmsClientEngine_GetEvents{ConfigSuite.RuntimeConfiguration.Program.ProcessGuid}";
            // This constructor targets a specific host on the gRPC server port. Once an error
            // handler resets _client, the lazy getter rebuilds the client for this same host.
            _ip = ip;
            var channel = GrpcCertificateHelper.CreateGrpcChannel(
                $"https://{ip}:{ValroVoPorts.GrpcServerPort}", false);
            _client = new Alarms.AlarmsClient(channel);
        }


        /// <summary>
        /// Creates an alarm and returns the server's HasCreated flag, or false on failure. A null
        /// connection item is sent as an empty string, because Google.Protobuf string fields reject
        /// null.
        /// </summary>
        public bool Create(string alarmName, string connectionItem)
        {
            bool result = false;
            try
            {
                result = Client.CreateAlarm(new CreateAlarmRequest
                {
                    AlarmName = alarmName,
                    ConnectionItem = connectionItem ?? "",
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken)).HasCreated;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmsServiceClient.Create");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Deletes the named alarm and returns HasDeleted, or false on failure.
        /// </summary>
        public bool Delete(string alarmName)
        {
            bool result = false;
            try
            {
                result = Client.DeleteAlarm(new DeleteAlarmRequest
                {
                    AlarmName = alarmName
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken)).HasDeleted;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmsServiceClient.Delete");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Sends the alarm's tag map, with each tag name mapped to a list of ints converted by
        /// ProtobufConverter.ConvertDicToUpdateTagProto, together with the retention settings
        /// NeverDelete and DaysToKeep. Returns HasUpdated, or false on failure.
        /// </summary>
        public bool UpdateTags(string alarmName, Dictionary<string, List<int>> tags, bool neverDelete, int daysToKeep)
        {
            try
            {
                return Client.UpdateTagsAlarms(new UpdateTagsAlarmsRequest
                {
                    AlarmName = alarmName,
                    Tags = { ProtobufConverter.ConvertDicToUpdateTagProto(tags) },
                    NeverDelete = neverDelete,
                    DaysToKeep = daysToKeep
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken)).HasUpdated;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmsServiceClient.AppendTags");
            }

            return false;
        }

        /// <summary>
        /// Removes the listed tag names from an alarm and returns HasRemoved, or false on failure.
        /// </summary>
        public bool RemoveTags(string alarmName, List<string> tagNames)
        {
            try
            {
                return Client.RemoveTagsAlarms(new RemoveTagsAlarmsRequest
                {
                    AlarmName = alarmName,
                    TagNames = { tagNames }
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken)).HasRemoved;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmsServiceClient.RemoveTags");
            }

            return false;
        }

        /// <summary>
        /// Only clears the reference; the next call through Client builds a new channel and client.
        /// </summary>
        public void Close()
        {
            _client = null;
        }

        /// <summary>
        /// Called from the Client getter. It uses the host-specific URL on the gRPC server port
        /// when _ip is set, and the default channel otherwise.
        /// </summary>
        private Alarms.AlarmsClient CreateClientSingleThread()
        {
            var channel = _ip != null
                ? GrpcCertificateHelper.CreateGrpcChannel($"https://{_ip}:{ValroVoPorts.GrpcServerPort}", false)
                : GrpcCertificateHelper.CreateGrpcChannel(false);
            return new Alarms.AlarmsClient(channel);
        }

        /// <summary>
        /// Any exception escaping GetAlarmHistoryInternal yields an empty array, while failures
        /// handled inside it yield null. Callers must therefore check for both.
        /// </summary>
        public AlarmHistItem[] getAlarmHistory(List<Tuple<string, AlarmFields>> itemsName, DateTime start, DateTime end, int id,
            AlarmHistFilter alarmHistFilter)
        {
            try
            {
                return GetAlarmHistoryInternal(itemsName, start, end, id, alarmHistFilter);
            }
            catch (Exception ex)
            {
                // Thread abort and interrupt are not logged; the empty array is still returned.
                if (!(ex is ThreadAbortException) && !(ex is ThreadInterruptedException))
                {
                    Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmEventClientHelper.getAlarmHistory");
                }
            }

            return new AlarmHistItem[0];
        }

        /// <summary>
        /// Uses the same chunked session as GetAlarmsConfiguration, but holds a named mutex per id
        /// for the whole exchange and returns null on any failure it catches.
        /// </summary>
        private AlarmHistItem[] GetAlarmHistoryInternal(List<Tuple<string, AlarmFields>> itemsName, DateTime start, DateTime end,
            int id, AlarmHistFilter filter)
        {
            Mutex mutex = null;
            try
            {
                bool created;
                // Requests initial ownership. If a mutex with this name already existed, created
                // is false, ownership was not granted, and WaitOne blocks until the current holder
                // releases it.
                mutex = new Mutex(initiallyOwned: true, mutexGetAlarmsItemsGuid + id.ToString(), out created);
                if (!created)
                {
                    mutex.WaitOne();
                }

                // Both conversions run while the mutex is held; a failure here skips Initialize
                // and goes to the outer catch.
                AlarmHistFilterProto filterProto = ProtobufConverter.ConvertListToAlarmItemProto(filter);
                List<AlarmItemProto> alarmItems = ProtobufConverter.ConvertListToAlarmItemProto(itemsName);
                // Start and end are converted to UTC first, because Timestamp.FromDateTime only
                // accepts DateTime values of kind Utc.
                long itemsId = Client.InitializeGetAlarmsItems(new InitializeGetAlarmsItemsRequest
                {
                    AlarmItem = { alarmItems },
                    Start = Timestamp.FromDateTime(start.ToUniversalTime()),
                    End = Timestamp.FromDateTime(end.ToUniversalTime()),
                    Filter = filterProto
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken)).Id;

                // A negative id skips reading and Finalize; the method then releases the mutex and
                // returns null.
                if (itemsId >= 0)
                {
                    MemoryStream ms = null;
                    try
                    {
                        ms = new MemoryStream();
                        byte[] array = null;
                        ReadGetAlarmsItemsReply readItemsReply = Client.ReadGetAlarmsItems(new ReadGetAlarmsItemsRequest
                        {
                            Id = itemsId
                        }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken));
                        if (readItemsReply.FileBytes != null)
                        {
                            array = readItemsReply.FileBytes.ToByteArray();
                        }
                        else
                        {
                            ms = null;
                        }

                        // Same framing as the configuration read: a two-byte big-endian length,
                        // then that many payload bytes, until a null or empty chunk arrives.
                        while (array != null && array.Length != 0)
                        {
                            int num = array[0] << 8;
                            num |= array[1];
                            ms.Write(array, 2, num);
                            readItemsReply = Client.ReadGetAlarmsItems(new ReadGetAlarmsItemsRequest
                            {
                                Id = itemsId
                            }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken));
                            if (readItemsReply.FileBytes != null)
                            {
                                array = readItemsReply.FileBytes.ToByteArray();
                            }
                            else
                            {
                                array = null;
                            }
                        }

                        if (ms != null)
                        {
                            ms.Seek(0L, SeekOrigin.Begin);
                            // Returning from inside the try still runs both finally blocks in
                            // order: Finalize and stream disposal, then the mutex release.
                            return Serializer.Deserialize<AlarmHistItem[]>(ms);
                        }
                    }
                    catch (Exception ex)
                    {
                        // After logging, control falls through to the final return null.
                        Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmServiceClient.GetAlarmHistory - Internal");
                    }
                    finally
                    {
                        // Finalize runs for itemsId whether or not reading succeeded; if it
                        // throws, the outer catch logs it.
                        Client.FinalizeGetAlarmsItems(new FinalizeGetAlarmsItemsRequest
                        {
                            Id = itemsId
                        }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken));
                        if (ms != null)
                        {
                            ms.Flush();
                            ms.Close();
                            ms.Dispose();
                            ms = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike most methods here, this catch leaves _client in place, so the same client
                // is used for the next call.
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmServiceClient.GetAlarmHistory");
            }
            finally
            {
                // Releasing in finally lets the next waiter on this name proceed even when a step
                // above threw.
                if (mutex != null)
                {
                    mutex.ReleaseMutex();
                    mutex = null;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Returns the oldest event date in local time. On failure it returns DateTime.Now, so a
        /// failed call looks like a history that starts now.
        /// </summary>
        public System.DateTime getOldestEvent()
        {
            DateTime result = DateTime.Now;
            try
            {
                // Timestamp.ToDateTime yields a UTC DateTime, which the next line converts to
                // local time.
                result = Client.getOldestEvent(new getOldestEventRequest(), deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken)).OldestEventDate.ToDateTime();
                result = result.ToLocalTime();
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmEventClientHelper.getOldestEvent");
                result = DateTime.Now;
            }

            return result;
        }

        /// <summary>
        /// Only ThreadAbortException is left unlogged here. As with getAlarmHistory, handled
        /// failures inside give null and escaping ones give an empty array.
        /// </summary>
        public EventItem[] getEvents(DateTime start, DateTime end, AlarmHistFilter eventHistFilter)
        {
            try
            {
                return GetEventsInternal(start, end, eventHistFilter);
            }
            catch (Exception ex)
            {
                if (!(ex is ThreadAbortException))
                {
                    Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmEventClientHelper.getEvents");
                }
            }

            return new EventItem[0];
        }

        /// <summary>
        /// Event read using the chunked session, guarded by one mutex for all event reads under
        /// this process GUID; it returns null on any failure it catches.
        /// </summary>
        private EventItem[] GetEventsInternal(DateTime start, DateTime end, AlarmHistFilter filter)
        {
            AlarmHistFilterProto filterProto = null;
            MemoryStream ms = null;
            byte[] array = null;
            ReadGetEventsReply readEventsReply = null;
            long id = -1L;
            Mutex mutex = null;
            try
            {
                bool created;
                // Same ownership rule as the history read: when the mutex already exists,
                // ownership is not granted and WaitOne waits for it.
                mutex = new Mutex(initiallyOwned: true, mutexGetEventItemsGuid, out created);
                if (!created)
                {
                    mutex.WaitOne();
                }

                filterProto = ProtobufConverter.ConvertListToAlarmItemProto(filter);
                id = Client.InitializeGetEvents(new InitializeGetEventsRequest
                {
                    Start = Timestamp.FromDateTime(start.ToUniversalTime()),
                    End = Timestamp.FromDateTime(end.ToUniversalTime()),
                    Filter = filterProto
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken)).Id;

                // A negative id skips reading and Finalize; the mutex is still released in the
                // outer finally.
                if (id >= 0)
                {
                    try
                    {
                        ms = new MemoryStream();
                        readEventsReply = Client.ReadGetEvents(new ReadGetEventsRequest
                        {
                            Id = id
                        }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken));
                        if (readEventsReply.FileBytes != null)
                        {
                            array = readEventsReply.FileBytes.ToByteArray();
                        }
                        else
                        {
                            ms = null;
                        }

                        // Each chunk is a two-byte big-endian length followed by the payload; a
                        // null or empty chunk ends the read.
                        while (array != null && array.Length != 0)
                        {
                            int num = array[0] << 8;
                            num |= array[1];
                            ms.Write(array, 2, num);
                            readEventsReply = Client.ReadGetEvents(new ReadGetEventsRequest
                            {
                                Id = id
                            }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken));
                            if (readEventsReply.FileBytes != null)
                            {
                                array = readEventsReply.FileBytes.ToByteArray();
                            }
                            else
                            {
                                array = null;
                            }
                        }

                        if (ms != null)
                        {
                            ms.Seek(0L, SeekOrigin.Begin);
                            // Returning here still runs Finalize, stream disposal and the mutex
                            // release before the caller sees the array.
                            return Serializer.Deserialize<EventItem[]>(ms);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmServiceClient.GetEvents - Internal");
                    }
                    finally
                    {
                        // Finalize runs for this id whether or not reading succeeded; if it
                        // throws, the outer catch logs it and null is returned.
                        Client.FinalizeGetEvents(new FinalizeGetEventsRequest
                        {
                            Id = id
                        }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken));
                        if (ms != null)
                        {
                            ms.Flush();
                            ms.Close();
                            ms.Dispose();
                            ms = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmServiceClient.GetEvents");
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
        /// Converts one event item to its proto form and sends it with a 60-second deadline.
        /// Failures are logged, _client is kept, and the caller gets no result.
        /// </summary>
        public void setEvent(EventItem eventItem)
        {
            try
            {
                Client.setEvent(new setEventRequest
                {
                    EventItem = ProtobufConverter.ConvetToEventItemProto(eventItem)
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000d), cancellationToken: default(CancellationToken));
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmEventClientHelper.setEvent");
            }
        }

        /// <summary>
        /// Returns the event property headers, or null on failure. This call has no deadline.
        /// </summary>
        public List<string> GetEventProperties()
        {
            try
            {
                return Client.GetEventProperties(new GetEventPropertiesRequest()).HeadersEvent.ToList();
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmsServiceClient.GetEventProperties");
            }

            return null;
        }

        /// <summary>
        /// Returns true once the call completes without throwing, without inspecting the reply. Any
        /// exception resets _client and returns false.
        /// </summary>
        public bool SetEventProperties(bool saveEventsToDisk, bool neverDeleteEventsHistory, int daysToKeepEvents,
            string databaseConnection)
        {
            bool result = false;
            try
            {
                Client.SetEventProperties(new SetEventPropertiesRequest
                    {
                        SaveEventsToDisk = saveEventsToDisk,
                        NeverDeleteEventsHistory = neverDeleteEventsHistory,
                        DaysToKeepEvents = daysToKeepEvents,
                        DatabaseConnection = databaseConnection
                    },
                    cancellationToken: default(CancellationToken));
                result = true;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "AlarmsServiceClient.SetEventProperties");
                result = false;
            }

            return result;
        }
    }
}
