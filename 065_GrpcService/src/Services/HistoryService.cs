/*
 * Serves history data over gRPC in two ways: it streams serialized HistoryItem arrays in chunks,
 * and it forwards history-configuration requests to HistoryUtil. Each chunked transfer uses the
 * same sequence of calls: Initialize asks a static event handler for the data, serializes it with
 * protobuf-net into a static MemoryStream and rewinds it; Read is then called repeatedly until it
 * returns an empty FileBytes; Finalize disposes the stream. Single-tag and multi-tag transfers
 * each have their own stream, buffer and lock, so one kind never blocks the other. All of this
 * state is static, so it outlives a single call and is shared by every caller of the service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using HistoryEditor.Utils;
using Microsoft.Extensions.Logging;
using ZentaDex.Libs;
using GrpcProto.Protos;
using Grpc.Core;
using Google.Protobuf;
using ProtoBuf;
using Kernel.History;
using SVFunctionLibrary;
using System.Threading;

namespace GrpcService.Services
{
    public class HistoryService : History.HistoryBase
    {
        /// <summary>
        /// Static events that the host subscribes to in order to supply data; while nothing is
        /// subscribed they are null, and the helpers below then return null or a default date.
        /// </summary>
        public static event GetHistoryHandler GetHistory;
        public static event GetTagsHistoryHandler GetTagsHistory;
        public static event GetFirstHistoricDateHandler GetFirstHistoricDateEvent;

        private readonly ILogger<HistoryService> _logger;

        /// <summary>
        /// Because these are static, a new Initialize from any caller discards the stream and
        /// buffer of a transfer still being read.
        /// </summary>
        private static byte[] readBufferGet;
        private static MemoryStream streamGet;
        private static System.Globalization.CultureInfo culture;

        private static byte[] readBufferTags;
        private static MemoryStream streamTags;

        /// <summary>
        /// One lock per transfer kind, so the single-tag and multi-tag streams can be built and
        /// read at the same time.
        /// </summary>
        private static readonly object _lockHist = new object();
        private static readonly object _lockTagsHist = new object();

        public HistoryService(ILogger<HistoryService> logger)
        {
            // Each new instance overwrites the shared culture with that of the thread constructing
            // it; LoadHistoryToTag restores it later.
            culture = Thread.CurrentThread.CurrentCulture;
            _logger = logger;
        }

        public override Task<InitializeGetTagHistoryReply> InitializeGetTagHistory(InitializeGetTagHistoryRequest request, ServerCallContext context)
        {

            bool hasInitialized = false;
            // The lock covers the whole try/catch. Any exception is swallowed and reported only as
            // HasInitialized = false; if the data call throws, the new stream stays empty and
            // later reads return empty replies.
            lock (_lockHist)
            try
            {
                // Any earlier transfer is dropped first, so at most one single-tag stream exists
                // at a time.
                if (streamGet != null)
                {
                    streamGet.Flush();
                    streamGet.Close();
                    streamGet.Dispose();
                    streamGet = null;
                    readBufferGet = null;
                }

                streamGet = new MemoryStream();

                // The protobuf Timestamps arrive in UTC and are converted to local time before the
                // event handler is called.
                HistoryItem[] data = getTagHistory(request.TagName, request.Start.ToDateTime().ToLocalTime(), request.End.ToDateTime().ToLocalTime(), request.Interval);
                if (data == null)
                {
                    data = new HistoryItem[0];
                }
                else
                {
                    // Keeps only items whose TagName equals the requested name exactly, using
                    // ordinal, case-sensitive comparison; the multi-tag path does no such
                    // filtering.
                    data = data.Where(i => i.TagName == request.TagName).ToArray();
                }

                // A null result is turned into an empty array, so the stream always holds a valid
                // serialized array. The Seek rewinds the stream so the first Read starts at byte
                // 0.
                Serializer.Serialize(streamGet, data);
                streamGet.Seek(0, SeekOrigin.Begin);
                hasInitialized = true;

            }
            catch
            {
            }

            return Task.FromResult(new InitializeGetTagHistoryReply()
            {
                HasInitialized = hasInitialized
            });
        }

        public override Task<ReadGetTagHistoryReply> ReadGetTagHistory(ReadGetTagHistoryRequest request, ServerCallContext context)
        {
            lock (_lockHist)
            {
                byte[] buffer = ReadGetTagHistory();
                // A null buffer means the stream is missing or exhausted, and the reply then
                // carries empty FileBytes. ByteString.CopyFrom copies the whole 16384-byte buffer,
                // including its stale tail, so the client must trim it to the 2-byte length
                // prefix. Copying also keeps the reply independent of the buffer that the next
                // Read reuses.
                return Task.FromResult(buffer == null ? new ReadGetTagHistoryReply() : new ReadGetTagHistoryReply()
                {
                    FileBytes = ByteString.CopyFrom(buffer)
                });
            }
        }

        public override Task<FinalizeGetTagHistoryReply> FinalizeGetTagHistory(FinalizeGetTagHistoryRequest request, ServerCallContext context)
        {
            // The lock guards only the if statement. Finalize can be called again, or with no open
            // transfer, and then does nothing.
            lock (_lockHist)
            if (streamGet != null)
            {
                streamGet.Flush();
                streamGet.Close();
                streamGet.Dispose();
                streamGet = null;

                readBufferGet = null;
            }
            return Task.FromResult(new FinalizeGetTagHistoryReply());
        }

        public override Task<InitializeGetTagsHistoryReply> InitializeGetTagsHistory(InitializeGetTagsHistoryRequest request, ServerCallContext context)
        {
            bool hasInitialized = false;
            lock (_lockTagsHist)
            try
            {
                if (streamTags != null)
                {
                    streamTags.Flush();
                    streamTags.Close();
                    streamTags.Dispose();
                    streamTags = null;
                    readBufferTags = null;
                }

                streamTags = new MemoryStream();

                // The repeated field is never null; an empty tag list is still passed to the
                // handler.
                HistoryItem[] data = getTagsHistory(request.TagsName.ToList(), request.Start.ToDateTime().ToLocalTime(), request.End.ToDateTime().ToLocalTime(), request.Interval);
                if (data == null)
                {
                    data = new HistoryItem[0];
                }

                Serializer.Serialize(streamTags, data);
                streamTags.Seek(0, SeekOrigin.Begin);
                hasInitialized = true;

            }
            catch
            {
            }

            return Task.FromResult(new InitializeGetTagsHistoryReply()
            {
                HasInitialized = hasInitialized
            });
        }

        public override Task<ReadGetTagsHistoryReply> ReadGetTagsHistory(ReadGetTagsHistoryRequest request, ServerCallContext context)
        {
            lock (_lockTagsHist)
            {
                byte[] buffer = ReadGetTagsHistory();
                return Task.FromResult(buffer == null ? new ReadGetTagsHistoryReply() : new ReadGetTagsHistoryReply()
                {
                    FileBytes = ByteString.CopyFrom(buffer)
                });
            }
        }

        public override Task<FinalizeGetTagsHistoryReply> FinalizeGetTagsHistory(FinalizeGetTagsHistoryRequest request, ServerCallContext context)
        {
            lock (_lockTagsHist)
            if (streamTags != null)
            {
                streamTags.Flush();
                streamTags.Close();
                streamTags.Dispose();
                streamTags = null;

                readBufferTags = null;
            }
            return Task.FromResult(new FinalizeGetTagsHistoryReply());
        }

        /// <summary>
        /// The gRPC method of the same name calls this helper while already holding the same lock;
        /// C# locks are re-entrant, so the nested lock does not deadlock.
        /// </summary>
        public byte[] ReadGetTagsHistory()
        {
            int bytesRead;

            lock (_lockTagsHist)
            {
            if (streamTags == null)
            {
                return null;
            }

            // The buffer is allocated lazily and reused for every chunk until Finalize clears it.
            if (readBufferTags == null)
            {
                readBufferTags = new byte[16384];
            }

            // Reading starts at offset 2 to leave room for the length header, so each chunk
            // carries at most 16382 payload bytes, which fits in 16 bits.
            bytesRead = streamTags.Read(readBufferTags, 2, readBufferTags.Length - 2);
            if (bytesRead <= 0)
            {
                return null;
            }

            // Writes the payload length big-endian into the first two bytes; for example, 300
            // bytes read gives 0x01 then 0x2C.
            readBufferTags[0] = (byte)((bytesRead & 0xFF00) >> 8);
            readBufferTags[1] = (byte)(bytesRead & 0xFF);

            return readBufferTags;
            }
        }

        public override Task<LoadHistoryToTagReply> LoadHistoryToTag(LoadHistoryToTagRequest request, ServerCallContext context)
        {
            // Runs the load under the culture captured when the most recent service instance was
            // constructed, rather than under whatever culture the calling thread has.
            if (culture != null)
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            ValleTor.LoadHistoryToTag(request.StartDate, request.DaysCount, request.SourceTagName, request.TargetTagName, request.NumberOfValues);

            return Task.FromResult(new LoadHistoryToTagReply() { });
        }

        public override Task<GetFirstHistoricDateReply> GetFirstHistoricDate(GetFirstHistoricDateRequest request, ServerCallContext context)
        {
            // If no handler is subscribed, default(DateTime) is sent. ToUniversalTime gives the
            // value Kind Utc, which Timestamp.FromDateTime requires.
            DateTime firstDate = default(DateTime);
            if (GetFirstHistoricDateEvent != null)
            {
                firstDate = GetFirstHistoricDateEvent(request.TagName);
            }

            return Task.FromResult(new GetFirstHistoricDateReply() { FirstDate = Timestamp.FromDateTime(firstDate.ToUniversalTime()) });
        }

        /// <summary>
        /// This mirrors ReadGetTagsHistory for the single-tag stream: it returns the reused buffer
        /// with a 2-byte big-endian length header, or null when the stream is missing or has no
        /// bytes left.
        /// </summary>
        public byte[] ReadGetTagHistory()
        {
            int bytesRead;

            lock (_lockHist)
            {
            if (streamGet == null)
            {
                return null;
            }

            if (readBufferGet == null)
            {
                readBufferGet = new byte[16384];
            }

            bytesRead = streamGet.Read(readBufferGet, 2, readBufferGet.Length - 2);
            if (bytesRead <= 0)
            {
                return null;
            }

            readBufferGet[0] = (byte)((bytesRead & 0xFF00) >> 8);
            readBufferGet[1] = (byte)(bytesRead & 0xFF);

            return readBufferGet;
            }
        }

        /// <summary>
        /// Returns null when no handler is subscribed or the tag name is null or empty;
        /// InitializeGetTagHistory turns that null into an empty array.
        /// </summary>
        public HistoryItem[] getTagHistory(string tagName, DateTime start, DateTime end, long interval)
        {
            if (GetHistory != null && !string.IsNullOrEmpty(tagName))
            {
                return GetHistory(tagName, start, end, interval);
            }
            return null;
        }

        /// <summary>
        /// Only null is rejected here; an empty list still reaches the handler.
        /// </summary>
        public HistoryItem[] getTagsHistory(List<string> tagsName, DateTime start, DateTime end, long interval)
        {
            if (GetTagsHistory != null && tagsName != null)
            {
                return GetTagsHistory(tagsName, start, end, interval);
            }
            return null;
        }

        public override Task<GetHistoryHeaderReply> GetHistoryHeader(GetHistoryHeaderRequest request, ServerCallContext context)
        {
            var res = HistoryUtil.GetHistoryHeader(request.HistoryName);
            // The repeated reply field has no setter, so the collection-initializer syntax is used
            // to add HistoryUtil's result to it.
            return Task.FromResult(new GetHistoryHeaderReply() { HeadersHistory = { res } });
        }

        public override Task<GetHistoryTagsListReply> GetHistoryTagsList(GetHistoryTagsListRequest request, ServerCallContext context)
        {
            var res = HistoryUtil.GetHistoryTagsList(request.HistoryName);
            return Task.FromResult(new GetHistoryTagsListReply() { TagsHistory = { res } });
        }

        /// <summary>
        /// This handler and the ones after it pass the request fields straight to HistoryUtil and
        /// put its boolean result into the reply. Nothing is caught here, so an exception from
        /// HistoryUtil propagates to the gRPC call.
        /// </summary>
        public override Task<CreateReply> Create(CreateRequest request, ServerCallContext context)
        {
            bool has = HistoryUtil.Create(request.HistoryName, request.ConnectionItem, request.Tags.ToList());
            return Task.FromResult(new CreateReply() { HasCreated = has });
        }

        public override Task<DeleteReply> Delete(DeleteRequest request, ServerCallContext context)
        {
            bool has = HistoryUtil.Delete(request.HistoryName);
            return Task.FromResult(new DeleteReply() { HasDeleted = has });
        }

        public override Task<AppendTagsReply> AppendTags(AppendTagsRequest request, ServerCallContext context)
        {
            bool has = HistoryUtil.AppendTags(request.HistoryName, request.TagNames.ToList());
            return Task.FromResult(new AppendTagsReply() { HasAppended = has });
        }

        public override Task<RemoveTagsReply> RemoveTags(RemoveTagsRequest request, ServerCallContext context)
        {
            bool has = HistoryUtil.RemoveTags(request.HistoryName, request.TagNames.ToList());
            return Task.FromResult(new RemoveTagsReply() { HasRemoved = has });
        }

        public override Task<UpdateTagsDeadbandReply> UpdateTagsDeadband(UpdateTagsDeadbandRequest request, ServerCallContext context)
        {
            // The repeated tag entries are converted into a dictionary before they are passed to
            // HistoryUtil.
            var tagsDeadband = request.Tags.ToList().ConvertTagDeadbandToDictionary();

            bool hasUpdated = HistoryUtil.UpdateTagsDeadband(request.HistoryName, tagsDeadband);
            return Task.FromResult(new UpdateTagsDeadbandReply() { HasUpdated = hasUpdated });
        }

        public override Task<ChangeTypeReply> ChangeType(ChangeTypeRequest request, ServerCallContext context)
        {
            bool has = HistoryUtil.ChangeType(request.HistoryName, request.IsProperty, request.ConnectionItem);
            return Task.FromResult(new ChangeTypeReply() { HasChanged = has });
        }

        public override Task<ChangeSettingsReply> ChangeSettings(ChangeSettingsRequest request, ServerCallContext context)
        {
            bool has = HistoryUtil.ChangeSettings(request.HistoryName, request.NeverDelete, request.DaysToKeep);
            return Task.FromResult(new ChangeSettingsReply() { HasChanged = has });
        }

        public override Task<ChangeTableTypeReply> ChangeTableType(ChangeTableTypeRequest request, ServerCallContext context)
        {
            bool has = HistoryUtil.ChangeTableType(request.DocName, request.TableType, request.TableName, request.StoreQuality);
            return Task.FromResult(new ChangeTableTypeReply() { HasChanged = has });
        }

        public override Task<AddSaveModeReply> AddSaveMode(AddSaveModeRequest request, ServerCallContext context)
        {
            bool has = HistoryUtil.AddSaveMode(request.HistoryName, request.Type, request.Param);
            return Task.FromResult(new AddSaveModeReply() { HasAdded = has });
        }

        public override Task<RemoveSaveModeReply> RemoveSaveMode(RemoveSaveModeRequest request, ServerCallContext context)
        {
            bool has = HistoryUtil.RemoveSaveMode(request.HistoryName, request.Type);
            return Task.FromResult(new RemoveSaveModeReply() { HasRemoved = has });
        }
    }
}
