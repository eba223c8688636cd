/*
 * Client-side wrappers that forward tag alarm, simulation, communication and data-watcher calls to
 * the gRPC client `tagsServer`, and turn failures into default return values. Most methods follow
 * one pattern: check `IsServerUnavailable`, build a request, call with a 60-second deadline, and
 * log any exception instead of throwing. Both `tagsServer` and `IsServerUnavailable` come from
 * other parts of this partial class. `Filter` is the exception to the pattern. It serializes
 * callers on a named mutex and runs an InitializeFilter / repeated ReadFilter / FinalizeFilter
 * exchange. It rebuilds a length-prefixed byte stream and decodes the stream with protobuf-net.
 */
using ConfigSuite.ProjectSettings;
using ConfigSuite.ProjectSettings.LogLevel;
using Google.Protobuf;
using Google.Protobuf.Collections;
using GrpcProto.Protos;
using Kernel.Engine;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using Kernel.Messages;
using Newtonsoft.Json.Linq;
using ProtoBuf;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Kernel.Clients
{
    public partial class TagsClientEngine : AbstractEngine
    {
        /// <summary>
        /// Returns silently when the server is unavailable. An RPC error, including the deadline
        /// expiring, is logged and not rethrown, so the caller gets no sign that the call failed.
        /// </summary>
        public void EnableBooleanTrue(string tag)
        {
            try
            {
                if (IsServerUnavailable()) return;

                // The deadline is computed from UtcNow at call time, so each call gets 60000 ms
                // (60 s) from the moment it is issued.
                tagsServer.EnableBooleanTrue(new EnableBooleanTrueRequest { Tag = tag }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.EnableBooleanTrue");
            }
        }

        /// <summary>
        /// Same pattern as EnableBooleanTrue: skipped when the server is unavailable, and errors
        /// are logged and swallowed.
        /// </summary>
        public void EnableBooleanFalse(string tag)
        {
            try
            {
                if (IsServerUnavailable()) return;

                tagsServer.EnableBooleanFalse(new EnableBooleanFalseRequest { Tag = tag }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.EnableBooleanFalse");
            }
        }

        /// <summary>
        /// Same pattern as EnableBooleanTrue: skipped when the server is unavailable, and errors
        /// are logged and swallowed.
        /// </summary>
        public void DisableBooleanTrue(string tag)
        {
            try
            {
                if (IsServerUnavailable()) return;

                tagsServer.DisableBooleanTrue(new DisableBooleanTrueRequest { Tag = tag }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.DisableBooleanTrue");
            }
        }

        /// <summary>
        /// Same pattern as EnableBooleanTrue: skipped when the server is unavailable, and errors
        /// are logged and swallowed.
        /// </summary>
        public void DisableBooleanFalse(string tag)
        {
            try
            {
                if (IsServerUnavailable()) return;

                tagsServer.DisableBooleanFalse(new DisableBooleanFalseRequest { Tag = tag }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.DisableBooleanFalse");
            }
        }

        /// <summary>
        /// Never returns null. An unavailable server or a failed call both yield an empty list,
        /// which callers cannot tell apart from a genuine empty result.
        /// </summary>
        public List<string> GetAllAlarmedTags(DateTime? startDate, List<string> alarmTypes, int state)
        {
            List<string> retList = new List<string>();
            try
            {
                if (IsServerUnavailable()) return retList;

                // A null startDate leaves the Timestamp unset. Otherwise the value is converted to
                // UTC first, because Timestamp.FromDateTime rejects non-UTC kinds. A null
                // alarmTypes becomes an empty list, since adding null to a repeated field throws.
                var ret = tagsServer.GetAllAlarmedTags(new GetAllAlarmedTagsRequest
                {
                    StartDate = startDate is not null ? Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(startDate.Value.ToUniversalTime()) : null,
                    AlarmTypes = { alarmTypes ?? new List<string>() },
                    State = state
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                // Copies the repeated field into a new List, so callers may change the result
                // freely.
                retList = ret.TagNames.ToList();
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.GetAllAlarmedTags");
            }
            return retList;
        }

        /// <summary>
        /// Same request shape and fallbacks as GetAllAlarmedTags, but calls the acknowledged-tags
        /// RPC.
        /// </summary>
        public List<string> GetAllAcknowledgedTags(DateTime? startDate, List<string> alarmTypes, int state)
        {
            List<string> retList = new List<string>();
            try
            {
                if (IsServerUnavailable()) return retList;

                var ret = tagsServer.GetAllAcknowledgedTags(new GetAllAcknowledgedTagsRequest
                {
                    StartDate = startDate is not null ? Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(startDate.Value.ToUniversalTime()) : null,
                    AlarmTypes = { alarmTypes ?? new List<string>() },
                    State = state
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                retList = ret.TagNames.ToList();
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.GetAllAcknoledgedTags");
            }
            return retList;
        }

        /// <summary>
        /// Same request shape and fallbacks as GetAllAlarmedTags, but calls the normalized-tags
        /// RPC.
        /// </summary>
        public List<string> GetAllNormalizedTags(DateTime? startDate, List<string> alarmTypes, int state)
        {
            List<string> retList = new List<string>();
            try
            {
                if (IsServerUnavailable()) return retList;

                var ret = tagsServer.GetAllNormalizedTags(new GetAllNormalizedTagsRequest
                {
                    StartDate = startDate is not null ? Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(startDate.Value.ToUniversalTime()) : null,
                    AlarmTypes = { alarmTypes ?? new List<string>() },
                    State = state
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                retList = ret.TagNames.ToList();
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.GetAllNormalizedTags");
            }
            return retList;
        }

        /// <summary>
        /// Returns 0 both when the server is unavailable and when the call fails, so 0 does not
        /// prove there are no matching tags.
        /// </summary>
        public int GetAlarmedTagsNumber(DateTime? startDate, List<string> alarmTypes, int state)
        {
            try
            {
                if (IsServerUnavailable()) return 0;

                var ret = tagsServer.GetAlarmedTagsNumber(new GetAlarmedTagsNumberRequest
                {
                    StartDate = startDate is not null ? Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(startDate.Value.ToUniversalTime()) : null,
                    AlarmTypes = { alarmTypes ?? new List<string>() },
                    State = state
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000));

                return ret.Number;
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.GetAlarmedTagsNumber");
            }

            return 0;
        }

        /// <summary>
        /// Same fallbacks as GetAlarmedTagsNumber: 0 on unavailability or error.
        /// </summary>
        public int GetAcknowledgedTagsNumber(DateTime? startDate, List<string> alarmTypes, int state)
        {
            try
            {
                if (IsServerUnavailable()) return 0;
                var ret = tagsServer.GetAcknowledgedTagsNumber(new GetAcknowledgedTagsNumberRequest
                {
                    StartDate = startDate is not null ? Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(startDate.Value.ToUniversalTime()) : null,
                    AlarmTypes = { alarmTypes ?? new List<string>() },
                    State = state
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000));

                return ret.Number;
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.GetAcknowlegedTagsNumber");
            }

            return 0;
        }

        /// <summary>
        /// Same fallbacks as GetAlarmedTagsNumber: 0 on unavailability or error.
        /// </summary>
        public int GetNormalizedTagsNumber(DateTime? startDate, List<string> alarmTypes, int state)
        {
            try
            {
                if (IsServerUnavailable()) return 0;

                var ret = tagsServer.GetNormalizedTagsNumber(new GetNormalizedTagsNumberRequest
                {
                    StartDate = startDate is not null ? Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(startDate.Value.ToUniversalTime()) : null,
                    AlarmTypes = { alarmTypes ?? new List<string>() },
                    State = state
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000));

                return ret.Number;
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.GetNormalizedTagsNumber");
            }

            return 0;
        }

        /// <summary>
        /// Yields an empty string when the server is unavailable or the call fails.
        /// </summary>
        public string GetTagAlarmStatus(string tagName, string type)
        {
            string status = "";
            try
            {
                if (IsServerUnavailable()) return "";

                status = tagsServer.GetTagAlarmStatus(new GetTagAlarmStatusRequest { TagName = tagName, AlarmType = type }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).Status;
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.GetTagAlarmStatus");
            }
            return status;
        }

        /// <summary>
        /// Returns the alarm types of the tag that match the given state. On unavailability or
        /// error it returns a new empty list.
        /// </summary>
        public List<string> GetTagAlarmsByState(string tagName, int state)
        {
            try
            {
                if (IsServerUnavailable()) return new List<string>();

                return tagsServer.GetTagAlarmsByState(new GetTagAlarmsByStateRequest { TagName = tagName, State = state }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).AlarmTypes.ToList();
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.GetTagAlarmsByState");
            }

            return new List<string>();
        }

        /// <summary>
        /// The availability check sits outside the try here, so an exception from
        /// IsServerUnavailable reaches the caller rather than being logged.
        /// </summary>
        public void Ack(string tagName, List<string> types)
        {
            if (IsServerUnavailable()) return;
            try
            {
                // Unlike the query methods, `types` is not replaced when null. Adding null to the
                // repeated field throws inside the try, and the exception is logged.
                tagsServer.Ack(new AckRequest { TagName = tagName, AlarmTypes = { types } }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.Ack");
            }
        }

        /// <summary>
        /// Collects the names that pass the filters for a document. It does not check
        /// IsServerUnavailable and sets no deadlines. RPC exceptions are not caught here, so they
        /// reach the caller after the finally blocks have run FinalizeFilter (when initialization
        /// succeeded) and released the mutex.
        /// </summary>
        public List<string> Filter(string docName, Dictionary<string, List<string>> filters, bool satisfies, bool excludeMembers)
        {
            TagsFilter filterObj = new TagsFilter { Filters = filters };
            Mutex mut = null;

            try
            {
                // The mutex is named, so it is shared by every caller using this name, in this
                // process and others on the machine. With initiallyOwned true, a new mutex is
                // already owned by this thread. An existing one is not, so the thread must wait
                // for it.
                mut = new Mutex(true, "TagsClientEngine_FilterMutex", out bool createdNew);
                if (!createdNew)
                {
                    mut.WaitOne();
                }

                // Protobuf string fields cannot hold null, so a null docName is sent as empty. If
                // the server reports no initialization, the method skips straight to the
                // empty-list return.
                if (tagsServer.InitializeFilter(new InitializeFilterRequest { DocName = docName ?? string.Empty, Filters = ProtobufConverter.ConvertToTagFilterProto(filterObj), Satisfies = satisfies, ExcludeMembers = excludeMembers }).HasInitialized)
                {
                    MemoryStream str = null;
                    try
                    {
                        str = new MemoryStream();
                        byte[] data = null;
                        // The first ReadFilter reply decides whether any data will be decoded.
                        var ret = tagsServer.ReadFilter(new ReadFilterRequest());
                        if (ret.FileBytes != null)
                        {
                            data = ret.FileBytes.ToByteArray();
                        }
                        else
                        {
                            // With no bytes in the first reply, `str` is cleared, so the decode
                            // step is skipped and an empty list is returned.
                            str = null;
                        }

                        // Reading stops at the first empty or missing chunk. Each non-empty chunk
                        // is appended to `str` in arrival order.
                        while (data != null && data.Length != 0)
                        {
                            // The first two bytes form a big-endian payload length. For example,
                            // 0x01 and 0x2C give 256 | 44 = 300 bytes, copied from offset 2.
                            int length = data[0] << 8;
                            length |= data[1];
                            str.Write(data, 2, length);
                            // Requests the next chunk. A null FileBytes ends the loop at once.
                            ret = tagsServer.ReadFilter(new ReadFilterRequest());
                            if (ret.FileBytes != null)
                                data = ret.FileBytes.ToByteArray();
                            else
                            {
                                data = null;
                                break;
                            }
                        }

                        if (str != null)
                        {
                            str.Seek(0, SeekOrigin.Begin);
                            // Decodes the gathered bytes from the start as a protobuf-net
                            // `List<string>`. The finally blocks still run FinalizeFilter and
                            // release the mutex before the value reaches the caller.
                            return Serializer.Deserialize<List<string>>(str);
                        }
                    }
                    finally
                    {
                        // Runs on every exit after a successful InitializeFilter, including return
                        // and exceptions, so the server-side filter session is always closed.
                        tagsServer.FinalizeFilter(new FinalizeFilterRequest());
                        if (str != null)
                        {
                            str.Close();
                            str.Dispose();
                            str = null;
                        }
                    }
                }
            }
            finally
            {
                // The null-conditional covers a Mutex constructor that threw before `mut` was
                // assigned.
                mut?.ReleaseMutex();
                mut = null;
            }
            // Reached when initialization failed or the first ReadFilter returned no bytes.
            return new List<string>();
        }

        /// <summary>
        /// Starts or stops simulation according to the flag. Errors are logged and swallowed, like
        /// the other void calls.
        /// </summary>
        public void StartStopTagSimulation(string tagName, bool startSimulation)
        {
            try
            {
                if (IsServerUnavailable()) return;

                tagsServer.StartStopTagSimulation(new StartStopTagSimulationRequest { TagName = tagName, StartSimulation = startSimulation }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.StartStopTagSimulation");
            }
        }

        /// <summary>
        /// An empty name is reported through RuntimeLogger and returns before the server is
        /// contacted. This call sets no deadline. Any exception, including the one a null tagName
        /// raises at Equals, is discarded without logging.
        /// </summary>
        public void RemoveTagCommunication(string tagName)
        {
            try
            {
                if (tagName.Equals(""))
                {
                    string error = string.Format(ConfigSuite.Internationalization.StringTable.SVTags_Exception_InvalidCharacteres, "tag name", "SVTags.RemoveTagCommunication");
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.FunctionLibrary, error);
                    return;
                }

                if (IsServerUnavailable()) return;

                tagsServer.RemoveTagCommunication(new RemoveTagCommunicationRequest { TagName = tagName });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when the server is unavailable or any exception occurs,
        /// so callers must null-check. `loadlAll` defaults to true.
        /// </summary>
        public List<DataWatcherItem> LoadAllTagsDataWatcher(bool loadSystemTags, bool loadlAll = true, List<string> tagsToImport = null)
        {
            List<DataWatcherItem> retList = null;
            try
            {
                if (!IsServerUnavailable())
                {
                    // A null import list becomes empty, because adding null to the repeated field
                    // would throw.
                    if (tagsToImport is null)
                        tagsToImport = new List<string>();

                    LoadAllTagsDataWatcherRequest request = new LoadAllTagsDataWatcherRequest { LoadSystemTags = loadSystemTags, LoadAll = loadlAll, TagsToImport = { tagsToImport } };
                    // Converts the protobuf items into `DataWatcherItem` objects through
                    // ProtobufConverter. Exceptions from this conversion are also swallowed and
                    // leave the result null.
                    retList = ProtobufConverter.ConvertToListDataWatcherItem(tagsServer.LoadAllTagsDataWatcher(request).Items.ToList());
                }
            }
            catch (Exception)
            {
            }

            return retList;
        }
    }
}
