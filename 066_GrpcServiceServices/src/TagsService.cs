/*
 * Serves a gRPC tag service: it reports connection, redundancy and viewer-license state, answers
 * tag-metadata lookups by passing them to TagManager, and streams the serialized tag-picker feeder
 * to clients in chunks. Its state is mostly static and shared by every instance: one TagsEngine,
 * event handlers registered once, per-client buffers of state changes filled by OnStateChanged,
 * and a queue of device names filled by OnCommunicationChanged and drained by
 * CheckCommunicationChangedStream. Feeder retrieval needs three calls in order:
 * InitializeRetrieveFeederItems serializes the feeder into a static stream, ReadFeededItems is
 * repeated until it returns an empty reply, and FinalizeRetrieveFeederItems disposes the stream.
 * All callers share that one stream and its read position.
 */
using ConfigSuite.ProjectSettings;
using Editors.Controls;
using Google.Protobuf;
using Grpc.Core;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Kernel;
using Kernel.Collections;
using Kernel.Helpers;
using Kernel.ProjectInfo;
using Kernel.Tag;
using Microsoft.Extensions.Logging;
using ZentaDex.Libs;
using ProtoBuf;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace GrpcService.Services
{
    public partial class TagsService : Tags.TagsBase
    {
        #region Attributes
        /// <summary>
        /// Set by the constructor from the injected logger.
        /// </summary>
        private readonly ILogger<TagsService> _logger;

        /// <summary>
        /// Static guard so the engine and TagManager handlers are added once per process, not once
        /// for each constructed service instance.
        /// </summary>
        private static bool isRegisteredTagsEngineEvents = false;
        /// <summary>
        /// Keyed by client id. Each list collects a clone of every state change until
        /// ClearSubscriptions removes the key. The dictionary is its own lock object.
        /// </summary>
        private static readonly Dictionary<string, List<StateInfoWithTypeServer>> dicCurrentValuesOfSubscriptions = new Dictionary<string, List<StateInfoWithTypeServer>>();
        /// <summary>
        /// Device names queued by OnCommunicationChanged. A duplicate name is queued twice, and
        /// each match in CheckCommunicationChangedStream removes only one of them.
        /// </summary>
        private static readonly List<string> lstOfNewViewers = new List<string>();

        /// <summary>
        /// Feeder stream from InitializeRetrieveFeederItems. It stays open across ReadFeededItems
        /// calls until FinalizeRetrieveFeederItems.
        /// </summary>
        private static MemoryStream inputStream;
        /// <summary>
        /// 16384-byte chunk buffer, allocated on the first read and reused for every later chunk.
        /// </summary>
        private static byte[] outputBytesArray;
        private bool isExportingOrImporting;
        private Thread serveThread;

        private static MemoryStream inputStreamRetrieveFeederHistory;
        private static byte[] outputBytesArrayRetrieveFeederHistory;

        private static Dictionary<long, MemoryStream> streams = new Dictionary<long, MemoryStream>();
        private static long lastUsedStreamKey = long.MinValue;

        private static Dictionary<long, MemoryStream> streamsRecipe = new Dictionary<long, MemoryStream>();
        private static long lastUsedStreamKeyRecipe = long.MinValue;


        private static int subscribtionId = int.MinValue;
        private static Dictionary<TagKey, IEvent> dicTagSubscriptions = new Dictionary<TagKey, IEvent>();
        private static Dictionary<int, int> dicSubscriptions = new Dictionary<int, int>();
        private static int firstAvailablePosition = 0;
        /// <summary>
        /// Engine shared by all instances. It is created by the first constructor call.
        /// </summary>
        private static TagsEngine _tagsEngine;
        private static MemoryStream inputStreamRetrieveTagPicker;
        private static byte[] outputBytesArrayRetrieveTagPicker;

        private static MemoryStream alarmsInputStream;
        private static byte[] alarmsOutputBytesArray;

        private static MemoryStream inputAlarmsTagPicker;
        private static byte[] outputAlarmsBytesArrayTagPicker;

        private static MemoryStream licensesInputStream;
        private static byte[] licensesOutputBytesArray;

        private static MemoryStream inputLicensesTagPicker;
        private static byte[] outputLicensesBytesArrayTagPicker;

        private static MemoryStream seqsInputStream;
        private static byte[] seqsOutputBytesArray;

        private static MemoryStream inputSeqsTagPicker;

        private List<ITagChangedCallback> lstCallback = new List<ITagChangedCallback>();
        private static PHIObservableCollection<ITagChangedCallback> lstCallbacksResult = new PHIObservableCollection<ITagChangedCallback>();

        // Streams, read buffers and state of the Init/Read/Finalize rpcs.
        private static MemoryStream dynamicTagsNamesInputStream, managersInputStream, allTagsNameInputStream, tagsNameByManagerInputStream, udtsInputStream, tagsNameTypeByManagerInputStream, protocolPackageInputStream;
        private static byte[] allTagsNameOutputBytesArray, tagsNameTypeByManagerOutputBytesArray, protocolPackageBytesArray, tagsNameByManagerOutputBytesArray, dynamicTagsNamesOutputBytesArray, managersAndUdtsOutputBytesArray;
        private static Dictionary<long, MemoryStream> propertiesStreams = new Dictionary<long, MemoryStream>();
        private static long lastPropertiesStreamId;
        private static Thread clearDynamicVectorThread;
        // The tag version the last SetTags saw; a newer one makes the clients reload.
        private static int _savedVersion;
        // Stream and read buffer of the Init/Read/FinalizeGetChartValuesNameVector rpcs, as the
        // chart helpers (065's TagsService.ChartHelpers.cs) name them.
        private static MemoryStream fileStream;
        private static byte[] pendingBuffer;
        #endregion Attributes

        #region Constructor
        public TagsService(ILogger<TagsService> logger)
        {
            // Only the first construction creates the engine. Later instances reuse it.
            if (_tagsEngine == null)
            {
                _tagsEngine = new TagsEngine();
            }

            if (_logger == null)
            {
                _logger = logger;

                // The delegates bind to this instance, but the handlers touch only static
                // collections, so any instance can serve them.
                if (!isRegisteredTagsEngineEvents)
                {
                    _tagsEngine.RegisterOnReceiveSetEventEvent(OnStateChanged);
                    TagManager.RegisterCommunicationChangedEvent(OnCommunicationChanged);
                    TagManager.RegisterRemoveEventSubscribeEvent(RemoveEventReply);

                    isRegisteredTagsEngineEvents = true;
                }
            }
        }
        #endregion Constructor

        #region Override Methods

        /// <summary>
        /// Takes the client's buffer out of the dictionary, disposes every collected state and
        /// empties the list. A null, empty or unknown id does nothing. The removal happens under
        /// the lock before disposal, so OnStateChanged cannot append to a list that is being
        /// disposed.
        /// </summary>
        void ClearSubscriptions(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return;
            }

            lock (dicCurrentValuesOfSubscriptions)
            {
                List<StateInfoWithTypeServer> lstBase = null;

                if (dicCurrentValuesOfSubscriptions.TryGetValue(id, out lstBase))
                {
                    dicCurrentValuesOfSubscriptions.Remove(id);

                    foreach (StateInfoWithTypeServer item in lstBase)
                    {
                        item.Dispose();
                    }

                    lstBase.Clear();
                }
            }
        }

        /// <summary>
        /// Adds a separate clone to each client's list, so each buffer can dispose its own copies.
        /// When no client is registered, the change is dropped.
        /// </summary>
        void OnStateChanged(StateInfoWithTypeServer stateInfoWithTypeServer)
        {
            lock (dicCurrentValuesOfSubscriptions)
            {
                foreach (KeyValuePair<string, List<StateInfoWithTypeServer>> item in dicCurrentValuesOfSubscriptions)
                {
                    item.Value.Add(stateInfoWithTypeServer.Clone() as StateInfoWithTypeServer);
                }
            }
        }

        /// <summary>
        /// Queues the device name for the streaming loop to pick up. Adding under the lock keeps it
        /// from clashing with removals there.
        /// </summary>
        void OnCommunicationChanged(string deviceName)
        {
            lock (lstOfNewViewers)
            {
                lstOfNewViewers.Add(deviceName);
            }
        }

        /// <summary>
        /// Polls about every millisecond until the client cancels. It writes a reply only when the
        /// request id is in the queue, and it consumes one entry for each write. For example, two
        /// notifications for the same id produce two replies on successive passes.
        /// </summary>
        public async override Task CheckCommunicationChangedStream(CheckCommunicationChangedStreamRequest request, IServerStreamWriter<CheckCommunicationChangedStreamReply> responseStream, ServerCallContext context)
        {
            while (!context.CancellationToken.IsCancellationRequested)
            {
                await Task.Delay(1);


                // Lock-free check that skips the lock while the queue is empty. The lookup and
                // removal are then repeated under the lock.
                if (lstOfNewViewers != null && lstOfNewViewers.Count > 0)
                {
                    CheckCommunicationChangedStreamReply checkCommunicationChangedStreamReply = new CheckCommunicationChangedStreamReply()
                    {
                        DataChanged = false
                    };

                    lock (lstOfNewViewers)
                    {
                        if (lstOfNewViewers.Contains(request.Id))
                        {
                            checkCommunicationChangedStreamReply.DataChanged = true;
                            lstOfNewViewers.Remove(request.Id);
                        }
                    }

                    if (checkCommunicationChangedStreamReply.DataChanged)
                    {
                        await responseStream.WriteAsync(checkCommunicationChangedStreamReply);
                    }
                }
            }
        }

        /// <summary>
        /// Answers true whenever the call reaches the service.
        /// </summary>
        public override Task<IsConnectedReply> IsConnected(IsConnectedRequest request, ServerCallContext context)
        {
            return Task.FromResult(new IsConnectedReply()
            {
                IsConnected = true
            });
        }
        /// <summary>
        /// Reports 0 unless a project is loaded and marked redundant. In that case it sends the
        /// redundancy helper's server status cast to int.
        /// </summary>
        public override Task<GetRedundantStatusReply> GetRedundantStatus(GetRedundantStatusRequest request, ServerCallContext context)
        {
            int status = 0;
            if (ProjectSettingsHandler.CurrentProjectSetting != null && ProjectSettingsHandler.CurrentProjectSetting.IsAppRedundant)
            {
                status = (int)RedundancyHelper.ServerStatus;
            }
            return Task.FromResult(new GetRedundantStatusReply()
            {
                Status = status
            });
        }

        /// <summary>
        /// Records the viewer's ping with its id and IP, passing false for the flag.
        /// </summary>
        public override Task<ViewPingReply> ViewPing(ViewPingRequest request, ServerCallContext context)
        {
            LicenseInfo.UpdateConnectedViewerPing(request.Id, false, request.Ip);

            return Task.FromResult(new ViewPingReply() { PingOk = true });
        }

        public override Task<RemoveViewerReply> RemoveViewer(RemoveViewerRequest request, ServerCallContext context)
        {
            LicenseInfo.RemoveViewer(request.Id);

            return Task.FromResult(new RemoveViewerReply() { RemoveViewerOk = true });
        }

        public override Task<CheckNumberOfViewersReply> CheckNumberOfViewers(CheckNumberOfViewersRequest request, ServerCallContext context)
        {
            return Task.FromResult(new CheckNumberOfViewersReply() { NumberOfViewersOk = LicenseInfo.CheckNumberOfViewers() }); ;
        }

        #region TagManager
        /// <summary>
        /// Resolves the runtime tag. A dummy tag leaves the requested name unchanged. A vector is
        /// replaced by its sample element, then the name comes from the manager or the tag. A tag
        /// that is neither keeps the requested name.
        /// </summary>
        public override Task<GetFullTagNameReply> GetFullTagName(GetFullTagNameRequest request, ServerCallContext context)
        {
            string fullName = request.TagName;

            ITypeString tag = TagManager.GetRuntimeTagFromTagName(request.TagName);
            if (!TagManager.IsDummyTag(tag))
            {
                if (tag is AbstractVector)
                {
                    tag = ((AbstractVector)tag).getSample();
                }
                if (tag is TagManager)
                {
                    fullName = ((TagManager)tag).Name;
                }
                else if (tag is ITag)
                {
                    fullName = ((ITag)tag).Name.ValueString;
                }

                // When the resolved name ends in an index but the request did not, the text from
                // the last '[' is cut off. For example, a request "Motor" that resolves to
                // "Motor[0]" returns "Motor".
                if (fullName.LastIndexOf(']') == fullName.Length - 1 && request.TagName.LastIndexOf(']') != request.TagName.Length - 1)
                {
                    fullName = fullName.Substring(0, fullName.LastIndexOf('['));
                }
            }

            return Task.FromResult(new GetFullTagNameReply() { FullName = fullName });
        }

        public override Task<GetPropertyFromNameReply> GetPropertyFromName(GetPropertyFromNameRequest request, ServerCallContext context)
        {
            return Task.FromResult(new GetPropertyFromNameReply() { PropertyName = TagManager.GetPropertyFromName(request.TagName) });
        }

        public override Task<GetTagTypeReply> GetTagType(GetTagTypeRequest request, ServerCallContext context)
        {
            return Task.FromResult(new GetTagTypeReply() { TagType = TagManager.GetTagType(request.TagName, false) });
        }

        public override Task<GetTagSizeReply> GetTagSize(GetTagSizeRequest request, ServerCallContext context)
        {
            return Task.FromResult(new GetTagSizeReply() { TagSize = TagManager.GetTagSize(request.TagName, request.Dim) });
        }

        /// <summary>
        /// For a dynamic vector, returns "vectorFullName;index" using the index of its Size1
        /// property. Any other tag, or no tag, gives an empty string.
        /// </summary>
        public override Task<GetSizePropertyNameReply> GetSizePropertyName(GetSizePropertyNameRequest request, ServerCallContext context)
        {
            string s = string.Empty;
            ITypeString tag = TagManager.GetRuntimeTagFromTagName(request.TagName);
            if (tag != null && tag is DynamicVector)
            {
                s = string.Format("{0};{1}", TagManager.GetVectorFullName((DynamicVector)tag), ((Vector1Dim)tag).Size1.Index);
            }

            return Task.FromResult(new GetSizePropertyNameReply() { SizePropName = s });
        }

        /// <summary>
        /// Only a dynamic vector fills the reply: the key is the upper-cased requested name, the
        /// type is Size1's type as an int and the value is its string form. Other tags return an
        /// empty proto item.
        /// </summary>
        public override Task<GetDynamicSizePropertyReply> GetDynamicSizeProperty(GetDynamicSizePropertyRequest request, ServerCallContext context)
        {
            ChangedItemWithTypeServerProto prop = new ChangedItemWithTypeServerProto();
            ITypeString tag = TagManager.GetRuntimeTagFromTagName(request.TagName);

            if (tag is DynamicVector)
            {
                ITagProperty property = ((Vector1Dim)tag).Size1;
                prop.Key = request.TagName.ToUpper();
                prop.Type = (int)((Vector1Dim)tag).Size1.Type;
                prop.Value = ((Vector1Dim)tag).Size1.ValueString;

            }

            tag = null;
            return Task.FromResult(new GetDynamicSizePropertyReply() { TagSizeProp = prop });
        }

        public override Task<GetTagMembersReply> GetTagMembers(GetTagMembersRequest request, ServerCallContext context)
        {
            List<string> members = TagManager.GetTagMembers(request.TagName);

            return Task.FromResult(new GetTagMembersReply() { Members = { members } });
        }

        /// <summary>
        /// An unknown manager gives an empty string instead of null, because Google.Protobuf string
        /// fields reject null.
        /// </summary>
        public override Task<GetManagerNameFromTagNameReply> GetManagerNameFromTagName(GetManagerNameFromTagNameRequest request, ServerCallContext context)
        {
            string managerName = null;
            TagManager manager = TagManager.GetManagerFromTagName(request.TagName);
            if (manager != null)
            {
                managerName = manager.Name;
            }
            else
            {
                managerName = "";
            }

            return Task.FromResult(new GetManagerNameFromTagNameReply() { ManagerName = managerName });
        }

        /// <summary>
        /// Loads the data-watcher items from TagManager, turns them into proto items and returns
        /// them as a repeated field.
        /// </summary>
        public override Task<LoadAllTagsDataWatcherReply> LoadAllTagsDataWatcher(LoadAllTagsDataWatcherRequest request, ServerCallContext context)
        {
            List<DataWatcherItem> items = TagManager.LoadAllTagsDataWatcher(request.LoadSystemTags, request.LoadAll, request.TagsToImport != null ? request.TagsToImport.ToList() : null);

            List<DataWatcherItemProto> lstDataWatcherItemProto = HelpersGrpc.ConvertProtobuf.ConvertToListDataWatcherItemProto(items);

            return Task.FromResult(new LoadAllTagsDataWatcherReply() { Items = { lstDataWatcherItemProto } });
        }
        #endregion

        #region TagPicker
        /// <summary>
        /// Serializes the feeder with protobuf-net into a new static stream and rewinds it, so the
        /// first read starts at byte 0. Any exception sets HasOpened to false.
        /// </summary>
        public override Task<InitializeRetrieveFeederItemsReply> InitializeRetrieveFeederItems(InitializeRetrieveFeederItemsRequest request, ServerCallContext context)
        {
            bool hasOpened = true;
            try
            {
                inputStream = new MemoryStream();
                ProtoBuf.Serializer.Serialize(inputStream, TagPickerFeeder.Instance.Feeder);
                inputStream.Seek(0, SeekOrigin.Begin);
            }
            catch
            {
                hasOpened = false;
            }

            return Task.FromResult(new InitializeRetrieveFeederItemsReply() { HasOpened = hasOpened });
        }

        /// <summary>
        /// A null chunk gives a reply with empty FileBytes, which marks the end of data or a
        /// missing Initialize. Otherwise all 16384 buffer bytes are copied, and the client reads
        /// only the length given in the header.
        /// </summary>
        public override Task<ReadFeededItemsReply> ReadFeededItems(ReadFeededItemsRequest request, ServerCallContext context)
        {
            byte[] outputBytesArray = ReadFeededItems();

            ReadFeededItemsReply proto = outputBytesArray == null ? new ReadFeededItemsReply() : new ReadFeededItemsReply() { FileBytes = ByteString.CopyFrom(outputBytesArray) };

            return Task.FromResult(proto);
        }

        /// <summary>
        /// Disposes and clears the stream and buffer. After this, reads return null until the next
        /// Initialize, and the buffer is allocated again.
        /// </summary>
        public override Task<FinalizeRetrieveFeederItemsReply> FinalizeRetrieveFeederItems(FinalizeRetrieveFeederItemsRequest request, ServerCallContext context)
        {
            if (inputStream != null)
            {
                inputStream.Flush();
                inputStream.Close();
                inputStream.Dispose();
                inputStream = null;
                outputBytesArray = null;
            }

            return Task.FromResult(new FinalizeRetrieveFeederItemsReply());
        }

        /// <summary>
        /// Returns the shared buffer framed as a 2-byte big-endian length followed by up to 16382
        /// payload bytes. For example, a full chunk of 16382 (0x3FFE) bytes has header bytes 0x3F,
        /// 0xFE, and a final 100-byte chunk has 0x00, 0x64. It returns null when there is no stream
        /// or no bytes are left.
        /// </summary>
        byte[] ReadFeededItems()
        {
            if (inputStream == null)
            {
                return null;
            }

            if (outputBytesArray == null)
            {
                outputBytesArray = new byte[16384];
            }

            // Reading at offset 2 leaves room for the header. The largest count, 16382, fits in
            // the 16-bit length.
            int bytesRead = inputStream.Read(outputBytesArray, 2, outputBytesArray.Length - 2);

            if (bytesRead <= 0)
            {
                return null;
            }

            outputBytesArray[0] = (byte)((bytesRead & 0xFF00) >> 8);
            outputBytesArray[1] = (byte)(bytesRead & 0xFF);

            return outputBytesArray;
        }
        #endregion


        /// <summary>
        /// Passes the tag and limit to the alarm module and returns an empty reply.
        /// </summary>
        public override Task<EnableLoLoReply> EnableLoLo(EnableLoLoRequest request, ServerCallContext context)
        {
            SVAlarms.EnableLoLo(request.Tag, request.Limit);

            return Task.FromResult(new EnableLoLoReply());
        }


        #endregion Override Methods
    }
}
