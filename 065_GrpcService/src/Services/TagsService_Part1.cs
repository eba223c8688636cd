using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Kernel;
using Grpc.Core;
using GrpcProto.Protos;
using System.Linq;
using System.Threading;
using Kernel.Tag;
using System.Windows;
using GrpcService.HelpersGrpc;
using System.IO;
using Editors.Controls;
using ServiceCommonTypes.Tags;
using Kernel.Helpers;
using Kernel.ProjectInfo;
using Kernel.Collections;
using Microsoft.Extensions.Logging;

namespace GrpcService.Services
{
    #region TagsService Class
    /// <summary>
    /// TagsService contains the services of grpc.
    /// This services are shared between client and server(using proto)
    /// </summary>
    public partial class TagsService : Tags.TagsBase
    {
        #region Fields
        private readonly ILogger<TagsService> logger;
        static bool eventsRegistered;
        #endregion
        #region Properties
        static readonly Dictionary<string, List<StateInfoWithTypeServer>> stateInfoByTag; //used to store  values from SetEvent       
        static readonly List<string> changedTagNames;  // used to store tags data from CommunicationChanged event
        #endregion
        #region Shared state
        private static MemoryStream feederStream;
        private static byte[] feederChunk;
        private bool clearInProgress;
        private Thread workerThread;
        private static MemoryStream eventStream;
        private static byte[] eventBytes;
        private static Dictionary<long, MemoryStream> pendingStreams;
        private static long lastStreamId;
        private static Dictionary<long, MemoryStream> downloadStreams;
        private static long lastHandle;
        private static int pollCount;
        private static Dictionary<TagKey, IEvent> eventsByTagKey;
        private static Dictionary<int, int> countsById;
        private static int nextEventId;
        private static TagsEngine engine;
        private static MemoryStream fileStream;
        private static byte[] pendingBuffer;
        private static MemoryStream allTagsStream;
        private static byte[] allTagsBuffer;
        private static MemoryStream commStream;
        private static byte[] commBytes;
        private static MemoryStream dynamicTagsStream;
        private static MemoryStream outputStream;
        private static byte[] outputBuffer;
        private static byte[] dynamicTagsBuffer;
        private static MemoryStream inputStream;
        private static byte[] managersBuffer;
        private static MemoryStream scratchStream;
        private List<ITagChangedCallback> clientCallbacks;
        private static PHIObservableCollection<ITagChangedCallback> observedCallbacks;
        private static TagsService instance;
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logger">Logger</param>
        public TagsService(ILogger<TagsService> logger)
        {
            clientCallbacks = new List<ITagChangedCallback>();
            // The engine is static and is created by the first instance built; later instances
            // share it.
            if (engine == null)
                engine = new TagsEngine();

            // On a new instance this.logger is always null, so this check always passes;
            // eventsRegistered is what keeps the handlers from being registered twice.
            if (this.logger == null)
            {
                this.logger = logger;
                if (!eventsRegistered)
                {
                    // The handlers are bound to this first instance but fill only static
                    // collections, so every later instance streams the same shared data.
                    engine.RegisterOnReceiveSetEventEvent(OnReceiveSetEvent); 

                    TagManager.RegisterCommunicationChangedEvent(RecordChangedTag);
                    TagManager.RegisterRemoveEventSubscribeEvent(RemoveEventReply);
                    eventsRegistered = true;
                }
            }
        }
        #endregion
        #region Streaming Services
        /// <summary>
        /// Check if any SetEvents are raised (its items are stored from the SetEvent event)
        /// Method also known as "tags changes streaming" is a server streaming request in the service
        /// It's a server request staying connected and sending to a client the elements raised from the subscription of the tag to SetEvent 
        /// </summary>        
        /// <param name="request">Empty request</param>
        /// <param name="responseStream">Response stream receives a CheckTagsChangedStreamReply</param>
        /// <param name="context">ServerCallContext</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public override async Task CheckTagsChangedStream(CheckTagsChangedStreamRequest request, IServerStreamWriter<CheckTagsChangedStreamReply> responseStream, ServerCallContext context)
        {
            try
            {
                //context.CancellationToken is receiving the request from the client to keep the connection
                for (;;)
                {
                    if (stateInfoByTag.Count > 0)
                    {                        
                        CheckTagsChangedStreamReply enu = new CheckTagsChangedStreamReply();
                        // Reads only the list stored under the request descriptor name, and throws
                        // if that key is missing even while other keys exist; the catch below then
                        // ends the stream silently.
                        lock (stateInfoByTag)
                        {
                            enu.Items.AddRange(ConvertProtobuf.ConvertToListStateInfoWithTypeProto(stateInfoByTag[CheckTagsChangedStreamRequest.Descriptor.Name]));
                            // Removes the key by the C# type name, which must equal the descriptor
                            // name used above or the same items are sent again on every loop.
                            RemoveTagStates(typeof(CheckTagsChangedStreamRequest).Name);
                        }
                        await responseStream.WriteAsync(enu);
                    }

                    // Polls every 500 ms; cancellation is checked only after the delay, so a
                    // closed client can wait up to one more cycle.
                    await Task.Delay(500);
                    if (context.CancellationToken.IsCancellationRequested)
                        break;
                }
            }catch(Exception e)
            {
            }
        }

        /// <summary>
        /// Delete all items related to string property stored
        /// </summary>
        /// <param name="fieldProperty"></param>
        private void RemoveTagStates(string fieldProperty)
        {
            if (string.IsNullOrEmpty(fieldProperty))
                return;

            try
            {
                Monitor.Enter(stateInfoByTag);
                // Removing the key also stops OnReceiveSetEvent from adding to that list, since it
                // adds only to lists already in the dictionary.
                if (stateInfoByTag.TryGetValue(fieldProperty, out List<StateInfoWithTypeServer> items))
                {
                    stateInfoByTag.Remove(fieldProperty);
                    // Items are disposed after being sent; the client gets converted copies, not
                    // these objects.
                    foreach (StateInfoWithTypeServer item in items)
                        item.Dispose();
                    items.Clear();
                }
            }
            finally
            {
                Monitor.Exit(stateInfoByTag);
            }

        }
        /// <summary>
        /// Data of SetEvent, Tags watching
        /// reveice all values from SetEvent Event(all tags).
        /// Fill a Dictionay with all Tag's values raised
        /// </summary>
        /// <param name="f"></param>
        private void OnReceiveSetEvent(StateInfoWithTypeServer f)
        {
            try
            {
                Monitor.Enter(stateInfoByTag);
                // Adds a separate clone to each registered list so that one consumer disposing its
                // items leaves the others untouched.
                foreach (var item in stateInfoByTag)
                {
                    item.Value.Add(f.Clone() as StateInfoWithTypeServer);
                }
            }
            finally
            {
                Monitor.Exit(stateInfoByTag);
            }
        }

        /// <summary>
        /// Handler of the CommunicationChanged event from Kernel.Tag.TagManager
        /// Stores the name of the tag, that is sent to the client by the communication changed stream
        /// </summary>        
        /// <param name="f">name of tag</param>
        private void RecordChangedTag(string f)
        {
            try
            {
                Monitor.Enter(changedTagNames);
                changedTagNames.Add(f);
            }
            finally
            {
                Monitor.Exit(changedTagNames);
            }
        }

        /// <summary>
        /// Server streaming request in the service
        /// It's a server request staying connected and sending to a client the elements raised from the subscription of the tag to CommunicationChanged 
        /// </summary>
        /// <param name="request">Empty request</param>
        /// <param name="responseStream">Response stream receives a CheckCommunicationStreamReply</param>
        /// <param name="context">ServerCallContext </param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public override async Task CheckCommunicationChangedStream(CheckCommunicationChangedStreamRequest request, IServerStreamWriter<CheckCommunicationChangedStreamReply> responseStream, ServerCallContext context)
        {

            while (true)
            {
                // The list is copied and cleared here under the lock that RecordChangedTag takes.
                if (changedTagNames.Count > 0)
                {
                    CheckCommunicationChangedStreamReply enu = new CheckCommunicationChangedStreamReply();
                    lock (changedTagNames)
                    {
                        //for each changed tag string add to Items
                        enu.TagNames.AddRange(changedTagNames);
                        //initialize collection
                        changedTagNames.Clear();
                    }
                    //it is sent to the client
                    await responseStream.WriteAsync(enu);
                }
                //delay 500ms to check if there are events
                await Task.Delay(500);
                //it is received from the client and finalise the grpc service call              
                if (context.CancellationToken.IsCancellationRequested)
                    break;
            }
        }
        #endregion
        /// <summary>
        /// unning project that will determine if it is connected
        /// </summary>        
        /// <param name="request">Empty request</param>
        /// <param name="context">ServerCallContext</param>
        /// <returns>A Task representing the asynchronous operation</returns>
        public override Task<IsConnectedReply> IsConnected(IsConnectedRequest request, ServerCallContext context)
        {
            // Always answers true; reaching this method is the only sign that the server is up.
            IsConnectedReply reply = new IsConnectedReply() { IsConnected = true };
            return Task.FromResult(reply);
        }


        /// <summary>
        /// Running project, IsAppRedundant and return an Enumeration that indicate the case(Primary or Backup or Off, else 0:ActiveStatus)
        /// </summary>        
        /// <param name="request">Empty request</param>
        /// <param name="context">ServerCallContext</param>
        /// <returns> A Task representing the asynchronous operation</returns>
        public override Task<GetRedundantStatusReply> GetRedundantStatus(GetRedundantStatusRequest request, ServerCallContext context)
        {
            // Status stays 0 when there are no project settings or the application is not
            // redundant.
            int result = 0;
            
            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting != null && ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.IsAppRedundant)
            {
                result = (int)RedundancyHelper.ServerStatus;
            }
            GetRedundantStatusReply response = new GetRedundantStatusReply { Status = result };
            return Task.FromResult(response);
        }

        #region Method
        /// <summary>
        /// check viewer is connected(its ticket is not expired)
        /// </summary>
        /// <param name="request">Id: Guid</param>
        /// <param name="context">ServerCallContext</param>
        /// <returns>The response of the service ViewPingReply</returns>
        public override Task<ViewPingReply> ViewPing(ViewPingRequest request, ServerCallContext context)
        {
            // The false argument is passed to LicenseInfo unchanged; the reply is always PingOk
            // true whatever that call does.
            LicenseInfo.updateConnectedViewerPing(request.Id,false);
            ViewPingReply response = new ViewPingReply() { PingOk = true };
            return Task.FromResult(response);
        }



        /// <summary>
        /// remove viewer id
        /// </summary>
        /// <param name="request">Id: Guid</param>
        /// <param name="context">ServerCallContext</param>
        /// <returns>The response of the service RemoveViewerReply</returns>
        public override Task<RemoveViewerReply> RemoveViewer(RemoveViewerRequest request, ServerCallContext context)
        {
            LicenseInfo.RemoveViewer(request.Id);
           
            // Always reports success, whether or not the id was known.
            RemoveViewerReply response = new RemoveViewerReply() { RemoveViewerOk = true };
            return Task.FromResult(response);
        }


        /// <summary>
        /// check number of viewers for request and response      
        /// </summary>
        /// <param name="request">CheckNumberOfViewersRequest</param>
        /// <param name="context">ServerCallContext</param>
        /// <returns>CheckNumberOfViewersReply</returns>
        public override Task<CheckNumberOfViewersReply> CheckNumberOfViewers(CheckNumberOfViewersRequest request, ServerCallContext context)
        {
            CheckNumberOfViewersReply reply = new CheckNumberOfViewersReply() { NumberOfViewersOk = LicenseInfo.CheckNumberOfViewers() };
            return Task.FromResult(reply);
        }
        #endregion

        #region TagManager Methods
        /// <summary>
        /// Get full name of tag from request
        /// Full name tag is the name of tag after mapping on runtime
        /// Suppose the tag is dummy or is struct
        /// If is struct then the returned full name, the name of struct without the struct position
        /// </summary>
        /// <param name="request">GetFullTagNameRequest=> TagName in request</param>
        /// <param name="context"><ServerCallContext/param>
        /// <returns>Reply with tag's full name</returns>
        public override Task<GetFullTagNameReply> GetFullTagName(GetFullTagNameRequest request, ServerCallContext context)
        {
            // Falls back to the requested name when the tag is a dummy or neither a manager nor an
            // ITag.
            string name = request.TagName;
            //get tag name(in the request) from TagManager and add in the reply
            ITypeString tag = TagManager.GetRuntimeTagFromTagName(request.TagName);
            if (!TagManager.IsDummyTag(tag))
            {
                if (tag is AbstractVector)
                {
                    // For a vector, the name is taken from its sample element, which can carry an
                    // index suffix.
                    tag = ((AbstractVector)tag).getSample();
                }
                //can't cast vector
                if (tag is TagManager)
                {
                    name = ((TagManager)tag).Name;
                }
                else if (tag is ITag)
                {
                    name = ((ITag)(tag)).Name.ValueString;
                }
                //if the vector is a structure the name returned is like mymanager.mytag[1]
                //the last character is the closed rect bracket and has nothing inside i brackets
                //so the name is only its full name without the rect bracket ([])
                if (name.LastIndexOf(']') == name.Length - 1 && request.TagName.LastIndexOf(']') != request.TagName.Length - 1)
                {
                    // Cuts at the last '[', so a name with several brackets loses only its final
                    // index.
                    name = name.Substring(0, name.LastIndexOf('['));
                }
            }

            GetFullTagNameReply response = new GetFullTagNameReply() { FullName = name };

            return Task.FromResult(response);
        }

        /// <summary>
        /// Get tag's property name(of size tag order to say its order in the size tag)
        /// </summary>
        /// <param name="request">GetPropertyFromNameRequest=> TagName in request</param>
        /// <param name="context"><ServerCallContext/param>
        /// <returns>Reply with tag PropertyName</returns>
        public override Task<GetPropertyFromNameReply> GetPropertyFromName(GetPropertyFromNameRequest request, ServerCallContext context)
        {
            //add tag property to reply response
            GetPropertyFromNameReply response = new GetPropertyFromNameReply() { PropertyName = TagManager.GetPropertyFromName(request.TagName) };
            return Task.FromResult(response);
        }

        /// <summary>
        /// Get tag type(to understand what type is the tag)
        /// </summary>
        /// <param name="request">GetTagTypeRequest=>TagName in request</param>
        /// <param name="context"><ServerCallContext/param>
        /// <returns>Reply with tag type</returns>
        public override Task<GetTagTypeReply> GetTagType(GetTagTypeRequest request, ServerCallContext context)
        {
            //add tag type(CS type) to response
            GetTagTypeReply response = new GetTagTypeReply() { TagType = TagManager.GetTagType(request.TagName, false) };
            return Task.FromResult(response);
        }

        /// <summary>
        /// Get tag size(we ask to make some operating with tag, so the server must understand its size first)
        /// </summary>
        /// <param name="request">GetTagSizeRequest=> TagName in request</param>
        /// <param name="context"><ServerCallContext/param>
        /// <returns>Reply with TagSize</returns>
        public override Task<GetTagSizeReply> GetTagSize(GetTagSizeRequest request, ServerCallContext context)
        {
            GetTagSizeReply response = new GetTagSizeReply() { TagSize = TagManager.GetTagSize(request.TagName, request.Dim) };
            return Task.FromResult(response);
        }

        /// <summary>
        /// Get vector size tag name from Runtime.This name has format Vector.Size1.CSI, that identify a variable tag size of an Integer tag
        /// </summary>
        /// <param name="request">Tagname</param>
        /// <param name="context"><ServerCallContext/param>
        /// <returns>Reply with vector size name</returns>
        public override Task<GetSizePropertyNameReply> GetSizePropertyName(GetSizePropertyNameRequest request, ServerCallContext context)
        {
            string result = string.Empty;
            ITypeString itag = TagManager.GetRuntimeTagFromTagName(request.TagName);
            if (itag != null && itag is DynamicVector)
            {
                //with syntax data.size1.CSI, we identify a vector tag data with variable size
                result = string.Format("{0};{1}", TagManager.GetVectorFullName((DynamicVector)itag), ((Vector1Dim)(DynamicVector)itag).Size1.Index);
            }

            GetSizePropertyNameReply response = new GetSizePropertyNameReply() { SizePropName = result };
            return Task.FromResult(response);
        }

        /// <summary>
        /// Get the size property of a dynamic vector tag from Runtime (key, type and value)
        /// </summary>
        /// <param name="request">Tagname</param>
        /// <param name="context"><ServerCallContext/param>
        /// <returns>Reply with vector size property</returns>
        public override Task<GetDynamicSizePropertyReply> GetDynamicSizeProperty(GetDynamicSizePropertyRequest request, ServerCallContext context)
        {            
            // A tag that is not a dynamic vector gets an empty item with default key, type and
            // value.
            ChangedItemWithTypeServerProto result = new ChangedItemWithTypeServerProto();
            ITypeString itag = TagManager.GetRuntimeTagFromTagName(request.TagName);
            if (itag is DynamicVector)
            {
                ITagProperty prop = ((Vector1Dim)(DynamicVector)itag).Size1;
                //mytag.size1
                result.Key = request.TagName.ToUpper();
                result.Type = (int)((Vector1Dim)(DynamicVector)itag).Size1.Type;
                result.Value = ((Vector1Dim)(DynamicVector)itag).Size1.ValueString;
            }
            itag = null;
            GetDynamicSizePropertyReply response = new GetDynamicSizePropertyReply() { TagSizeProp = result};
            return Task.FromResult(response);
        }
        /// <summary>
        /// Get all tag's children members. A member is the tag in the tag group or in case of structure, the tag members in the structure 
        /// </summary>
        /// <param name="request">TagName</param>
        /// <param name="context"><ServerCallContext/param>
        /// <returns>Reply with namelist of tag's members</returns>
        public override Task<GetTagMembersReply> GetTagMembers(GetTagMembersRequest request, ServerCallContext context)
        {            
            List<string> members = TagManager.GetTagMembers(request.TagName);
            return Task.FromResult(new GetTagMembersReply() { Members = { members } });
        }

        /// <summary>
        ///  Get Manager name of a tag 
        /// </summary>
        /// <param name="request">TagName</param>
        /// <param name="context"><ServerCallContext/param>
        /// <returns>Reply with manager name</returns>
        public override Task<GetManagerNameFromTagNameReply> GetManagerNameFromTagName(GetManagerNameFromTagNameRequest request, ServerCallContext context)
        {
            string name = default;
            TagManager mng = TagManager.GetManagerFromTagName(request.TagName);
            if (mng != null)
            {
                name = mng.Name;
            }
            else
            {
                // An unknown tag yields an empty string, never null, since protobuf string fields
                // reject null.
                name = "";
            }

            GetManagerNameFromTagNameReply response = new GetManagerNameFromTagNameReply() { ManagerName = name };
            return Task.FromResult(response);
        }

        /// <summary>
        /// Load all tags from TagManager and set their data watcher.
        /// This means that load all tags (deserialization)
        /// If tag is not system(not mytag.isystem) if user want to keep it
        /// </summary>
        /// <param name="request">Bool values, tagstoimport names</param>
        /// <param name="context"><ServerCallContext/param>
        /// <returns>Response with datawatcher items</returns>
        public override Task<LoadAllTagsDataWatcherReply> LoadAllTagsDataWatcher(LoadAllTagsDataWatcherRequest request, ServerCallContext context)
        {
            // A null TagsToImport is passed on as null rather than an empty list.
            List<DataWatcherItem> list = Kernel.Tag.TagManager.LoadAllTagsDataWatcher(request.LoadSystemTags, request.LoadAll, request.TagsToImport != null? request.TagsToImport.ToList():null);
            List<DataWatcherItemProto> lisproto= ConvertProtobuf.ConvertToListDataWatcherItemProto(list);
            LoadAllTagsDataWatcherReply reply = new LoadAllTagsDataWatcherReply() { Items = { lisproto} };
            return Task.FromResult(reply);
        }
         #endregion
        #region Editors functions
        /// <summary>
        /// Open memory stream and serializea the context of the feeder
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<InitializeRetrieveFeederItemsReply> InitializeRetrieveFeederItems(InitializeRetrieveFeederItemsRequest request, ServerCallContext context)
        {   
            bool ret = true;
            try
            {
                //prepare serialization
                //serializza la lista feeder in memory stream
                feederStream = new MemoryStream();
                // Serializes the whole picker list at once with protobuf-net; the client then
                // pulls it piece by piece through ReadFeededItems.
                ProtoBuf.Serializer.Serialize<List<TagPickerFeederItem>>(feederStream, TagPickerFeeder.Instance.Feeder);
                // Rewinds to the start so the first ReadFeederChunk returns the first bytes of the
                // serialized list instead of nothing.
                feederStream.Seek(0, SeekOrigin.Begin);

            }
            catch
            {
                // Any serialization failure is reported to the client as HasOpened false instead
                // of a gRPC error.
                ret = false;
            }            
            InitializeRetrieveFeederItemsReply reply = new InitializeRetrieveFeederItemsReply() {  HasOpened = ret};
            return Task.FromResult(reply);
        }

        /// <summary>
        /// Read feeder items
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<ReadFeededItemsReply> ReadFeededItems(ReadFeededItemsRequest request, ServerCallContext context)
        {            
            byte[] oc = ReadFeederChunk();
            // ByteString.CopyFrom copies the shared chunk, so the next read can overwrite
            // feederChunk without changing a reply already built.
            ReadFeededItemsReply reply = oc == null ? new ReadFeededItemsReply() : new ReadFeededItemsReply { FileBytes = Google.Protobuf.ByteString.CopyFrom(oc) };
            //return the Task of the response grpc protocol
            return Task.FromResult(reply);
        }

        /// <summary>
        /// Disposed variables
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns>FinalizeRetrieveFeederItemsReply</returns>
        public override Task<FinalizeRetrieveFeederItemsReply> FinalizeRetrieveFeederItems(FinalizeRetrieveFeederItemsRequest request, ServerCallContext context)
        {
            //close channel
            if (feederStream != null)
            {
                feederStream.Flush();
                feederStream.Close();
                feederStream.Dispose();
                // Clearing both fields makes later ReadFeededItems calls return an empty reply
                // until the next Initialize.
                feederStream = null;
                feederChunk = null;

            }
            FinalizeRetrieveFeederItemsReply reply = new FinalizeRetrieveFeederItemsReply();
            return Task.FromResult(reply);
        }

        /// <summary>
        /// See protobuf for FileBytes
        /// </summary>
        /// <returns></returns>
        private byte[] ReadFeederChunk()
        {
            int i = 0;
            if (feederStream == null)
                return null;
            // The buffer is created once and reused for every chunk until
            // FinalizeRetrieveFeederItems sets it back to null.
            if (feederChunk == null)
                feederChunk = new byte[1024 * 16];
            // Reads at most 16382 bytes so the count always fits the two-byte header written next;
            // a 16384-byte buffer minus 2 gives 16382, below the 65535 ceiling of the header.
            i = feederStream.Read(feederChunk, 2, feederChunk.Length - 2);
            if (i > 0)
            {
                // Stores the byte count big-endian in the first two bytes, high byte first; for
                // 300 bytes read, the header is 0x01 then 0x2C and the payload starts at index 2.
                feederChunk[0] = (byte)((i & 0xFF00) >> 8);
                feederChunk[1] = (byte)(i & 0xFF);
                // Returns the whole shared buffer, so bytes past the header count can be left over
                // from an earlier read; the receiver has to trust the header, not the array
                // length.
                return feederChunk;
            }
            // A null return, at end of stream or before InitializeRetrieveFeederItems, makes
            // ReadFeededItems send a reply with no FileBytes, which marks the end of the transfer.
            return null;
        }
        /// <summary>
        /// Enable LoLo property of a tag
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<EnableLoLoReply> EnableLoLo(EnableLoLoRequest request, ServerCallContext context)
        {
            ZentaDex.Libs.SVAlarms.EnableLoLo(request.Tag, request.Limit);
            return Task.FromResult(new EnableLoLoReply() );
        }
        #endregion
    }
    #endregion
}
