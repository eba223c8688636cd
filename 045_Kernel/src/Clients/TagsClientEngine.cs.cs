/*
 * Listens on a server push stream for tag changes and tells a callback which dynamic-size tags to
 * reload. A single call does the whole job: it builds the client, opens the stream and handles
 * responses until the stream ends. The cancellation source it stores is the handle for stopping
 * that stream.
 */
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using Grpc.Net.Client;
using Grpc.Core;
using ConfigSuite.ProjectSettings;
using ServiceCommonTypes.Tags;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using GrpcProto.Protos;
using static GrpcProto.Protos.Tags;

namespace Kernel.Clients
{
    /// <summary>
    /// Tag engine using for tags client communication.
    /// </summary>
    public partial class TagsClientEngine : Engine.AbstractEngine
    {
        public async void RegisterReloadTagsClient(ITagChangedCallback callback)
        {
            try
            {
                // Once tagsServer is non-null, later calls return without opening another stream;
                // a null callback also does nothing.
                if (tagsServer == null && callback != null)
                {
                    CreateClient();

                    updateCancellation = new CancellationTokenSource();

                    // The viewer id goes into the stream request; a new one is made only when none
                    // is set, so an existing id is reused.
                    if (ViewerTagManager.Id == Guid.Empty)
                    {
                        ViewerTagManager.Id = Guid.NewGuid();
                    }

                    using var call =
                    tagsServer.CheckTagsChangedStream(new CheckTagsChangedStreamRequest() { Id = ViewerTagManager.Id.ToString() }, null, null, updateCancellation.Token);
                    // This loop runs until the server completes the stream or updateCancellation
                    // is cancelled.
                    await foreach (var response in call.ResponseStream.ReadAllAsync())
                    {
                        List<StateInfoWithTypeServer> listStateInfoWithTypeServer =
                            ProtobufConverter.ConvertToListStateInfoWithTypeServer(response.Info.ToList());

                        foreach (var stateInfoWithTypeServerProto in listStateInfoWithTypeServer)
                        {
                            if (stateInfoWithTypeServerProto == null)
                            {
                                continue;
                            }

                            foreach (var changedItemWithTypeServer in stateInfoWithTypeServerProto.TagsData)
                            {
                                // Only items flagged as dynamic-size reach the callback; all other
                                // changed items are ignored.
                                if (changedItemWithTypeServer.IsDynamicTagSize)
                                {
                                    TagManager tagManager = TagManager.GetManagerFromTagName(changedItemWithTypeServer.Key);

                                    // Keys whose tag name resolves to no manager are skipped
                                    // without notice.
                                    if (tagManager != null)
                                    {
                                        string path = TagManager.GetManagerPath(tagManager);

                                        callback.ReloadChangedTags(path, changedItemWithTypeServer.Key);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // The method is async void, so failures, including a cancelled stream, end up here
                // in the log and are never seen by the caller.
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, err, "TagsClientEngine.RegisterReloadTagsClient");
            }
        }
    }
}
