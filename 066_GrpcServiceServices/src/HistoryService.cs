/*
 * Serves tag history over gRPC and forwards history-editing requests to HistoryUtil. A history
 * read is split into three calls. Initialize asks a static event handler for the items, serializes
 * them with protobuf-net into a static MemoryStream and rewinds it. Read then returns successive
 * chunks, each with a two-byte length prefix, until it returns an empty reply. Finalize releases
 * the stream. The single-tag and multi-tag reads each have their own lock, stream and buffer, and
 * these are static, so all instances and clients share one pending transfer of each kind. The host
 * must subscribe the static events, or reads yield empty results and default dates.
 */
using Grpc.Core;
using ProtoBuf;
using ZentaDex.Libs;
using System.Globalization;
using Google.Protobuf.WellKnownTypes;

namespace GrpcService.Services
{
    public class HistoryService : GrpcProto.Protos.History.HistoryBase
    {
        private readonly ILogger<HistoryService> _logger;
        /// <summary>
        /// Static, so it is shared by every instance, and the most recently constructed instance
        /// sets it. It is read only by LoadHistoryToTag.
        /// </summary>
        private static CultureInfo? _culture;

        public HistoryService(ILogger<HistoryService> logger)
        {
            _logger = logger;
            // Captures the culture of whichever thread creates the service, replacing any value an
            // earlier instance stored.
            _culture = Thread.CurrentThread.CurrentCulture;
        }

        /// <summary>
        /// These events are the only source of history data. With no subscriber, getTagHistory and
        /// getTagsHistory return null and GetFirstHistoricDate falls back to a default DateTime.
        /// </summary>
        public static event GetHistoryHandler GetHistory;
        public static event GetTagsHistoryHandler GetTagsHistory;
        public static event GetFirstHistoricDateHandler GetFirstHistoricDateEvent;

        /// <summary>
        /// Each lock guards one stream/buffer pair, so a single-tag transfer and a multi-tag
        /// transfer can run at the same time without blocking each other.
        /// </summary>
        private static readonly object _lockHist = new object();
        private static readonly object _lockTagsHist = new object();

        /// <summary>
        /// Holds the serialized result of the last InitializeGetTagHistory until
        /// FinalizeGetTagHistory or the next Initialize releases it.
        /// </summary>
        private static MemoryStream? _ms;
        /// <summary>
        /// A 16384-byte buffer that is reused for every chunk and handed out directly. Callers must
        /// copy it before the next read, as the gRPC Read method does while still holding the lock.
        /// </summary>
        private static byte[]? _bufferHist;

        private static MemoryStream? _msTags;
        private static byte[]? _bufferTagsHist;

        public override Task<GrpcProto.Protos.InitializeGetTagHistoryReply> InitializeGetTagHistory(
            GrpcProto.Protos.InitializeGetTagHistoryRequest request, ServerCallContext context)
        {
            // Stays false if fetching or serializing throws. The catch swallows the exception, so
            // the client sees only HasInitialized = false.
            var hasInitialized = false;
            lock (_lockHist)
            try
            {
                // A new Initialize discards any transfer still in progress, so a client that is
                // midway through reading loses the rest of its data.
                if (_ms != null)
                {
                    _ms.Flush();
                    _ms.Close();
                    _ms.Dispose();
                    _ms = null;
                    _bufferHist = null;
                }
                _ms = new MemoryStream();
                // The proto Timestamps convert to UTC DateTimes and are then shifted to server
                // local time before reaching the handler.
                var listTagHistory = getTagHistory(request.TagName, request.Start.ToDateTime().ToLocalTime(),
                                                                    request.End.ToDateTime().ToLocalTime(),
                                                                    request.Interval);
                if (listTagHistory != null)
                {
                    // The handler may return items for other tags. Only exact, case-sensitive
                    // matches on TagName are kept.
                    listTagHistory = listTagHistory.Where(i => i.TagName == request.TagName).ToArray();
                }
                else
                    listTagHistory = new Kernel.History.HistoryItem[0];

                // A null result becomes an empty array, so a serialized payload exists even when
                // there is no data. Seek rewinds the stream so the first Read starts at byte zero.
                Serializer.Serialize(_ms, listTagHistory);
                _ms.Seek(0, SeekOrigin.Begin);
                hasInitialized = true;
            }
            catch (Exception)
            {
            }
            return Task.FromResult(new GrpcProto.Protos.InitializeGetTagHistoryReply()
            {
                HasInitialized = hasInitialized
            });
        }

        public override Task<GrpcProto.Protos.ReadGetTagHistoryReply> ReadGetTagHistory(
            GrpcProto.Protos.ReadGetTagHistoryRequest request, ServerCallContext context)
        {
            GrpcProto.Protos.ReadGetTagHistoryReply reply;
            lock (_lockHist)
            {
                // Calls the parameterless overload, which takes the same lock again. This is
                // allowed because Monitor locks are re-entrant on the same thread.
                var stream = ReadGetTagHistory();
                // A null chunk means there is no stream or it is exhausted. The reply then has
                // empty FileBytes, which marks the end. Otherwise the whole 16384-byte buffer is
                // copied, including stale bytes past the prefixed length.
                reply = stream == null
                    ? new GrpcProto.Protos.ReadGetTagHistoryReply()
                    : new GrpcProto.Protos.ReadGetTagHistoryReply()
                    {
                        FileBytes = Google.Protobuf.ByteString.CopyFrom(stream)
                    };
            }
            return Task.FromResult(reply);
        }

        public override Task<GrpcProto.Protos.FinalizeGetTagHistoryReply> FinalizeGetTagHistory(
            GrpcProto.Protos.FinalizeGetTagHistoryRequest request, ServerCallContext context)
        {
            // Calling this several times is harmless. Once the stream is null, nothing happens.
            lock (_lockHist)
            if (_ms != null)
            {
                _ms.Flush();
                _ms.Close();
                _ms.Dispose();
                _ms = null;
                _bufferHist = null;
            }
            return Task.FromResult(new GrpcProto.Protos.FinalizeGetTagHistoryReply());
        }

        public override Task<GrpcProto.Protos.InitializeGetTagsHistoryReply> InitializeGetTagsHistory(
            GrpcProto.Protos.InitializeGetTagsHistoryRequest request, ServerCallContext context)
        {
            var hasInitialized = false;
            lock (_lockTagsHist)
            try
            {
                if (_msTags != null)
                {
                    _msTags.Flush();
                    _msTags.Close();
                    _msTags.Dispose();
                    _msTags = null;
                    _bufferTagsHist = null;
                }
                _msTags = new MemoryStream();
                // Unlike the single-tag path, the result is not filtered by tag name. The items
                // for all requested tags go out in one array. An empty repeated field is still
                // passed to the handler as an empty list.
                var listTagsHistory = getTagsHistory(request.TagsName.ToList(), request.Start.ToDateTime().ToLocalTime(),
                                                                    request.End.ToDateTime().ToLocalTime(), 
                                                                    request.Interval);
                if (listTagsHistory == null)
                    listTagsHistory = new Kernel.History.HistoryItem[0];

                Serializer.Serialize(_msTags, listTagsHistory);
                _msTags.Seek(0, SeekOrigin.Begin);
                hasInitialized = true;
            }
            catch (Exception)
            {
            }

            return Task.FromResult(new GrpcProto.Protos.InitializeGetTagsHistoryReply()
            {
                HasInitialized = hasInitialized
            });
        }

        public override Task<GrpcProto.Protos.ReadGetTagsHistoryReply> ReadGetTagsHistory(
            GrpcProto.Protos.ReadGetTagsHistoryRequest request, ServerCallContext context)
        {
            GrpcProto.Protos.ReadGetTagsHistoryReply reply;
            lock (_lockTagsHist)
            {
                var stream = ReadGetTagsHistory();
                reply = stream == null
                    ? new GrpcProto.Protos.ReadGetTagsHistoryReply()
                    : new GrpcProto.Protos.ReadGetTagsHistoryReply()
                    {
                        FileBytes = Google.Protobuf.ByteString.CopyFrom(stream)
                    };
            }

            return Task.FromResult(reply);
        }

        public override Task<GrpcProto.Protos.FinalizeGetTagsHistoryReply> FinalizeGetTagsHistory(
            GrpcProto.Protos.FinalizeGetTagsHistoryRequest request, ServerCallContext context)
        {
            lock (_lockTagsHist)
            if (_msTags != null)
            {
                _msTags.Flush();
                _msTags.Close();
                _msTags.Dispose();
                _msTags = null;
                _bufferTagsHist = null;
            }
            return Task.FromResult(new GrpcProto.Protos.FinalizeGetTagsHistoryReply());
        }

        /// <summary>
        /// Chunk format is two header bytes holding the count of valid payload bytes (high byte
        /// first), followed by up to 16382 payload bytes.
        /// </summary>
        public byte[]? ReadGetTagsHistory()
        {
            lock (_lockTagsHist)
            {
            if (_msTags == null)
                return null;
            // The buffer is allocated lazily on the first read after Initialize, because
            // Initialize and Finalize set it to null.
            if (_bufferTagsHist == null)
                _bufferTagsHist = new byte[16384];
            // Reads at offset 2 to leave room for the header. The maximum 16382 is 0x3FFE, so the
            // count always fits in the two header bytes.
            var lidos = _msTags.Read(_bufferTagsHist, 2, _bufferTagsHist.Length - 2);
            // MemoryStream.Read returns 0 at the end of the data, which ends the transfer. This
            // also covers an Initialize that failed after creating an empty stream.
            if (lidos <= 0)
                return null;
            // Worked example: 1000 bytes read gives 0x03E8, so byte 0 is 0x03 and byte 1 is 0xE8.
            _bufferTagsHist[0] = (byte)((lidos & 0xFF00) >> 8);
            _bufferTagsHist[1] = (byte)(lidos & 0xFF);
            return _bufferTagsHist;
            }
        }

        public override Task<GrpcProto.Protos.LoadHistoryToTagReply> LoadHistoryToTag(
            GrpcProto.Protos.LoadHistoryToTagRequest request, ServerCallContext context)
        {
            // The history copy runs under the culture captured at construction rather than
            // whatever culture the gRPC worker thread has. Culture-sensitive formatting or parsing
            // in ValleTor therefore matches the service's own thread.
            if (_culture != null)
                Thread.CurrentThread.CurrentCulture = _culture;

            ValleTor.LoadHistoryToTag(request.StartDate,
                                       request.DaysCount,
                                       request.SourceTagName, 
                                       request.TargetTagName, 
                                       request.NumberOfValues);

            return Task.FromResult(new GrpcProto.Protos.LoadHistoryToTagReply());
        }

        public override Task<GrpcProto.Protos.GetFirstHistoricDateReply> GetFirstHistoricDate(
            GrpcProto.Protos.GetFirstHistoricDateRequest request, ServerCallContext context)
        {
            // The default DateTime is DateTime.MinValue with Unspecified kind. That is what the
            // reply carries when no handler is subscribed.
            var firstDate = new DateTime();
            if (GetFirstHistoricDateEvent != null)
            {
                // With several subscribers on a multicast delegate, only the last handler's return
                // value is kept.
                firstDate = GetFirstHistoricDateEvent.Invoke(request.TagName);
            }
            // Timestamp.FromDateTime accepts only UTC-kind values. ToUniversalTime treats an
            // Unspecified or Local value as local time and produces that kind.
            return Task.FromResult(new GrpcProto.Protos.GetFirstHistoricDateReply()
            {
                FirstDate = Timestamp.FromDateTime(firstDate.ToUniversalTime())
            });
        }

        /// <summary>
        /// Same chunking as ReadGetTagsHistory, applied to the single-tag stream and buffer:
        /// two-byte big-endian length, then up to 16382 bytes.
        /// </summary>
        public byte[]? ReadGetTagHistory()
        {
            lock (_lockHist)
            {
            if (_ms == null)
                return null;
            if (_bufferHist == null)
                _bufferHist = new byte[16384];
            var lidos = _ms!.Read(_bufferHist, 2, _bufferHist.Length - 2);
            if (lidos <= 0)
                return null;
            _bufferHist[0] = (byte)((lidos & 0xFF00) >> 8);
            _bufferHist[1] = (byte)(lidos & 0xFF);
            return _bufferHist;
            }
        }

        public Kernel.History.HistoryItem[]? getTagHistory(string tagName, DateTime start, DateTime end, long interval)
        {
            // An empty or null tag name returns null without calling the handler. Initialize then
            // serializes an empty array.
            if (GetHistory != null && !string.IsNullOrEmpty(tagName))
            {
                return GetHistory(tagName, start, end, interval);
            }
            return null;
        }

        public Kernel.History.HistoryItem[]? getTagsHistory(List<string> tagsName, DateTime start, DateTime end, long interval)
        {
            // Only a null list is rejected. An empty list is still passed on to the handler.
            if (GetTagsHistory != null && tagsName != null)
            {
                return GetTagsHistory(tagsName, start, end, interval);
            }
            return null;
        }

        #region Edit Historys

        /// <summary>
        /// Each method in this region is a thin wrapper. It passes the request fields to
        /// HistoryUtil and echoes its result, with no locking or exception handling here.
        /// </summary>
        public override Task<GrpcProto.Protos.GetHistoryHeaderReply> GetHistoryHeader(
            GrpcProto.Protos.GetHistoryHeaderRequest request, ServerCallContext context)
        {
            // The returned headers are added to the repeated reply field through its collection
            // initializer.
            var headers = HistoryEditor.Utils.HistoryUtil.GetHistoryHeader(request.HistoryName);

            return Task.FromResult(new GrpcProto.Protos.GetHistoryHeaderReply()
            {
                HeadersHistory = { headers },
            });
        }

        public override Task<GrpcProto.Protos.GetHistoryTagsListReply> GetHistoryTagsList(
            GrpcProto.Protos.GetHistoryTagsListRequest request, ServerCallContext context)
        {
            var list = HistoryEditor.Utils.HistoryUtil.GetHistoryTagsList(request.HistoryName);

            return Task.FromResult(new GrpcProto.Protos.GetHistoryTagsListReply()
            {
                TagsHistory = { list },
            });
        }

        public override Task<GrpcProto.Protos.CreateReply> Create(GrpcProto.Protos.CreateRequest request, ServerCallContext context)
        {
            // The repeated Tags field is copied into a List before the call.
            var hasCreated = HistoryEditor.Utils.HistoryUtil.Create(request.HistoryName,
                                                                    request.ConnectionItem,
                                                                    request.Tags.ToList());
            return Task.FromResult(new GrpcProto.Protos.CreateReply()
            {
                HasCreated = hasCreated
            });
        }

        public override Task<GrpcProto.Protos.DeleteReply> Delete(GrpcProto.Protos.DeleteRequest request, ServerCallContext context)
        {
            var hasDeleted = HistoryEditor.Utils.HistoryUtil.Delete(request.HistoryName);

            return Task.FromResult(new GrpcProto.Protos.DeleteReply()
            {
                HasDeleted = hasDeleted
            });
        }

        public override Task<GrpcProto.Protos.AppendTagsReply> AppendTags(GrpcProto.Protos.AppendTagsRequest request, ServerCallContext context)
        {
            // The requested tag names are passed as a List, and the boolean result is returned
            // unchanged as HasAppended.
            var hasAppended = HistoryEditor.Utils.HistoryUtil.AppendTags(request.HistoryName,
                                                                         request.TagNames.ToList());

            return Task.FromResult(new GrpcProto.Protos.AppendTagsReply()
            {
                HasAppended = hasAppended
            });
        }
        public override Task<GrpcProto.Protos.RemoveTagsReply> RemoveTags(GrpcProto.Protos.RemoveTagsRequest request, ServerCallContext context)
        {
            // Mirrors AppendTags: the names go to HistoryUtil as a List and its boolean becomes
            // HasRemoved.
            var hasRemoved = HistoryEditor.Utils.HistoryUtil.RemoveTags(request.HistoryName,
                                                                        request.TagNames.ToList());

            return Task.FromResult(new GrpcProto.Protos.RemoveTagsReply()
            {
                HasRemoved = hasRemoved
            });
        }

        public override Task<GrpcProto.Protos.UpdateTagsDeadbandReply> UpdateTagsDeadband(
            GrpcProto.Protos.UpdateTagsDeadbandRequest request, ServerCallContext context)
        {
            // The repeated tag/deadband entries are first turned into a dictionary by the helper,
            // and that dictionary is what HistoryUtil receives.
            var tagsDeadband = HelpersGrpc.ConvertProtobuf.ConvertTagDeadbandToDictionary(request.Tags.ToList());
            var hasUpdated = HistoryEditor.Utils.HistoryUtil.UpdateTagsDeadband(request.HistoryName,
                                                                                tagsDeadband);

            return Task.FromResult(new GrpcProto.Protos.UpdateTagsDeadbandReply()
            {
                HasUpdated = hasUpdated
            });
        }

        public override Task<GrpcProto.Protos.ChangeTypeReply> ChangeType(GrpcProto.Protos.ChangeTypeRequest request, ServerCallContext context)
        {
            // The IsProperty flag and the ConnectionItem are passed through unchanged alongside
            // the history name.
            var hasChanged = HistoryEditor.Utils.HistoryUtil.ChangeType(request.HistoryName,
                                                                        request.IsProperty,
                                                                        request.ConnectionItem);

            return Task.FromResult(new GrpcProto.Protos.ChangeTypeReply()
            {
                HasChanged = hasChanged
            });
        }

        public override Task<GrpcProto.Protos.ChangeSettingsReply> ChangeSettings(
            GrpcProto.Protos.ChangeSettingsRequest request, ServerCallContext context)
        {
            // NeverDelete and DaysToKeep are passed together. This method does not check whether
            // DaysToKeep matters when NeverDelete is set.
            var hasChanged = HistoryEditor.Utils.HistoryUtil.ChangeSettings(request.HistoryName,
                                                                            request.NeverDelete,
                                                                            request.DaysToKeep);

            return Task.FromResult(new GrpcProto.Protos.ChangeSettingsReply()
            {
                HasChanged = hasChanged
            });
        }

        public override Task<GrpcProto.Protos.ChangeTableTypeReply> ChangeTableType(
            GrpcProto.Protos.ChangeTableTypeRequest request, ServerCallContext context)
        {
            // This call identifies the target by DocName rather than HistoryName, unlike the other
            // editing methods.
            var hasChanged = HistoryEditor.Utils.HistoryUtil.ChangeTableType(request.DocName,
                                                                             request.TableType,
                                                                             request.TableName,
                                                                             request.StoreQuality);
            return Task.FromResult(new GrpcProto.Protos.ChangeTableTypeReply()
            {
                HasChanged = hasChanged
            });
        }

        public override Task<GrpcProto.Protos.AddSaveModeReply> AddSaveMode(GrpcProto.Protos.AddSaveModeRequest request, ServerCallContext context)
        {
            // Type and Param go to HistoryUtil as received. HasAdded reports its result.
            var hasAdded = HistoryEditor.Utils.HistoryUtil.AddSaveMode(request.HistoryName,
                                                                       request.Type,
                                                                       request.Param);
            return Task.FromResult(new GrpcProto.Protos.AddSaveModeReply()
            {
                HasAdded = hasAdded,
            });
        }

        public override Task<GrpcProto.Protos.RemoveSaveModeReply> RemoveSaveMode(
            GrpcProto.Protos.RemoveSaveModeRequest request, ServerCallContext context)
        {
            // Only the save-mode type is sent, with no parameter, to pick the mode to remove.
            var hasRemoved = HistoryEditor.Utils.HistoryUtil.RemoveSaveMode(request.HistoryName,
                                                                            request.Type);

            return Task.FromResult(new GrpcProto.Protos.RemoveSaveModeReply()
            {
                HasRemoved = hasRemoved
            });
        }

        #endregion
    }
}
