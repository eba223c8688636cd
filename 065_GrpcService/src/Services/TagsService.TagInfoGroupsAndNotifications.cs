/*
 * Handles the tag service's gRPC calls for deleting tags, reading tag and alarm details, managing
 * tag groups and notifications, and pushing tag changes to registered callbacks. Most handlers
 * pass request fields to the static helpers TagManager, SVTags or TagsGroupUtil and wrap the
 * result in a reply with Task.FromResult, so the work runs synchronously on the calling thread. A
 * successful tag deletion is passed to OnReceiveSetEvent as a one-item Delete change. Registration
 * adds the caller's callback channel to clientCallbacks and observedCallbacks, and
 * SendActionInfoToClients walks observedCallbacks under the same lock, dropping any callback that
 * throws.
 */
using Grpc.Core;
using GrpcProto.Protos;
using System.ServiceModel;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using ConfigSuite;
using ZentaDex.Libs;
using TagsGroupEditor.Util;
using GrpcService.HelpersGrpc;
using Kernel.Collections;
using Kernel;

namespace GrpcService.Services
{
    public partial class TagsService : Tags.TagsBase
    {
        public override Task<DeleteTagReply> DeleteTag(DeleteTagRequest request, ServerCallContext context)
        {
            // The name is used twice, once for the deletion and once as the key of the change
            // event, so both refer to the same tag.
            string name = request.TagName;
            bool del = TagManager.DeleteTag(name);
            // The event goes out only when TagManager reports the tag was deleted; on false the
            // client gets HasDeleted = false and nothing is published.
            if (del)
            {
                // The change carries one item with only its Key set, so listeners get the deleted
                // tag's name and no value.
                StateInfoWithTypeServer st = new StateInfoWithTypeServer();
                st.TagsData = new ChangedItemWithTypeServer[1];
                st.Action = (int)ActionType.Delete;
                st.TagsData[0] = new ChangedItemWithTypeServer();
                st.TagsData[0].Key = name;
                OnReceiveSetEvent(st);
            }
            var reply = new DeleteTagReply { HasDeleted = del };
            return Task.FromResult(reply);
        }

        public override Task<GetCommunicationInfoReply> GetCommunicationInfo(GetCommunicationInfoRequest request, ServerCallContext context)
        {
            List<string> info = SVTags.GetCommunicationInfo(request.TagName);
            // The collection initializer adds every string in the helper's list to the reply's
            // repeated Info field, in the same order.
            var reply = new GetCommunicationInfoReply { Info = { info } };
            return Task.FromResult(reply);
        }

        public override Task<GetSimulationInfoReply> GetSimulationInfo(GetSimulationInfoRequest request, ServerCallContext context)
        {
            List<string> info = SVTags.GetSimulationInfo(request.TagName);
            var reply = new GetSimulationInfoReply { Info = { info } };
            return Task.FromResult(reply);
        }

        public override Task<GetHistoryInfoReply> GetHistoryInfo(GetHistoryInfoRequest request, ServerCallContext context)
        {
            List<string> info = SVTags.GetHistoryInfo(request.TagName);
            var reply = new GetHistoryInfoReply { Info = { info } };
            return Task.FromResult(reply);
        }

        public override Task<GetAlarmHistoryInfoReply> GetAlarmHistoryInfo(GetAlarmHistoryInfoRequest request, ServerCallContext context)
        {
            List<string> info = SVTags.GetAlarmHistoryInfo(request.TagName);
            var reply = new GetAlarmHistoryInfoReply { Info = { info } };
            return Task.FromResult(reply);
        }

        public override Task<GetAlarmInfoReply> GetAlarmInfo(GetAlarmInfoRequest request, ServerCallContext context)
        {
            List<string> info = SVTags.GetAlarmInfo(request.TagName);
            var reply = new GetAlarmInfoReply { Info = { info } };
            return Task.FromResult(reply);
        }

        public override Task<GetTriggersInfoReply> GetTriggersInfo(GetTriggersInfoRequest request, ServerCallContext context)
        {
            List<string> info = SVTags.GetTriggersInfo(request.TagName);
            var reply = new GetTriggersInfoReply { Info = { info } };
            return Task.FromResult(reply);
        }

        public override Task<GetListOfTagsReply> GetListOfTags(GetListOfTagsRequest request, ServerCallContext context)
        {
            // This lists tags by document name, not tag name; the result goes into the Tags field
            // instead of Info.
            List<string> info = SVTags.GetListOfTags(request.DocName);
            var reply = new GetListOfTagsReply { Tags = { info } };
            return Task.FromResult(reply);
        }

        public override Task<RegisterClientCallbackReply> RegisterClientCallback(RegisterClientCallbackRequest request, ServerCallContext context)
        {
            // clientCallbacks is the outer lock object; observedCallbacks is also locked around
            // its update so that registration and broadcast exclude each other.
            lock (clientCallbacks)
            {
                // Nothing is registered unless OperationContext.Current is non-null; the reply is
                // the same empty message either way, so the client cannot tell whether it was
                // registered.
                if (OperationContext.Current != null)
                {
                    clientCallbacks.Add(
                        OperationContext.Current.GetCallbackChannel<ITagChangedCallback>());
                    // The lock order is clientCallbacks, then observedCallbacks. Unregistration
                    // uses the same order, which keeps these two handlers from deadlocking each
                    // other.
                    lock (observedCallbacks)
                    {
                        observedCallbacks.Add(OperationContext.Current.GetCallbackChannel<ITagChangedCallback>());
                    }
                }
            }

            return Task.FromResult(new RegisterClientCallbackReply());
        }

        public override Task<UnregisterClientCallbackReply> UnregisterClientCallback(UnregisterClientCallbackRequest request, ServerCallContext context)
        {
            lock (clientCallbacks)
            {
                // This mirrors registration: the same null check, the same two locks in the same
                // order, and the channel is removed from both lists.
                if (OperationContext.Current != null)
                {
                    clientCallbacks.Remove(
                        OperationContext.Current.GetCallbackChannel<ITagChangedCallback>());
                    lock (observedCallbacks)
                    {
                        observedCallbacks.Remove(OperationContext.Current.GetCallbackChannel<ITagChangedCallback>());
                    }
                }
            }
            return Task.FromResult(new UnregisterClientCallbackReply());
        }

        public static void SendActionInfoToClients(string[] tagNames, ActionType action)
        {
            // Lock here to avoid race conditions from many workstations connected
            lock (observedCallbacks)
            {
                StateInfoWithTypeServer st = new StateInfoWithTypeServer();
                // The array has one slot per tag name. An empty tagNames array still sends each
                // callback a change with no items, and a null array throws at Length inside the
                // lock.
                st.TagsData = new ChangedItemWithTypeServer[tagNames.Length];
                String tagName;
                string[] tagNamesCopy = tagNames;
                st.Action = (int)action;

                // i indexes st.TagsData, j indexes observedCallbacks and k indexes tagNamesCopy.
                // None of them is reset per callback.
                int i = 0;
                int j = 0;
                int k = 0;
                while (j < observedCallbacks.Count)
                {
                    ITagChangedCallback callbackTagChanged = observedCallbacks[j];

                    try
                    {
                        // Because k is never reset, this loop fills st.TagsData only while serving
                        // the first callback. Every later callback gets the same, already-filled
                        // st object. For two names and three callbacks the loop runs twice in
                        // total, not six times.
                        while (k < tagNamesCopy.Length)
                        {
                            tagName = tagNamesCopy[k];

                            st.TagsData[i] = new ChangedItemWithTypeServer();
                            // A special value to the client that says DO NOT use the tag value.
                            st.TagsData[i].Value = -999;

                            st.TagsData[i].Key = tagName;

                            ++i;
                            ++k;
                        }

                        // UpdateChangedTags is called while observedCallbacks is locked, so a slow
                        // callback delays every other sender and any registration or
                        // unregistration waiting on that lock.
                        callbackTagChanged.UpdateChangedTags(st);

                        // j advances only after a successful call. The catch leaves j unchanged,
                        // so after Remove the next callback shifts into slot j and is tried next.
                        ++j;
                    }
                    catch
                    {
                        // Remove the source of the exception
                        observedCallbacks.Remove(callbackTagChanged);
                    }
                }
            }
        }

        public override Task<GetTagsFromGroupReply> GetTagsFromGroup(GetTagsFromGroupRequest request, ServerCallContext context)
        {
            // The group name and the flag true are passed through unchanged; the reply's Tags
            // field gets whatever list the helper returns.
            List<string> info = TagsGroupUtil.GetTagsFromGroup(request.GroupName, true);
            var reply = new GetTagsFromGroupReply { Tags = { info } };
            return Task.FromResult(reply);
        }

        public override Task<GetTagsFromGroupIdReply> GetTagsFromGroupId(GetTagsFromGroupIdRequest request, ServerCallContext context)
        {
            List<string> info = TagsGroupUtil.GetTagsFromGroupId(request.GroupId);
            var reply = new GetTagsFromGroupIdReply { Tags = { info } };
            return Task.FromResult(reply);
        }

        public override Task<CopyDataTypesReply> CopyDataTypes(CopyDataTypesRequest request, ServerCallContext context)
        {
            // The integer error code from TagManager goes back to the client unchanged; this
            // handler gives it no meaning.
            int err = TagManager.CopyDataTypes(request.TagToCopy, request.TagToPaste, request.CopyAllProperties);
            var reply = new CopyDataTypesReply { Error = err };
            return Task.FromResult(reply);
        }

        public override Task<CreateTagsGroupReply> CreateTagsGroup(CreateTagsGroupRequest request, ServerCallContext context)
        {
            bool created = TagsGroupUtil.CreateTagsGroup(request.GroupName);
            var reply = new CreateTagsGroupReply { Created = created };
            return Task.FromResult(reply);
        }

        public override Task<DeleteTagsGroupReply> DeleteTagsGroup(DeleteTagsGroupRequest request, ServerCallContext context)
        {
            bool deleted = TagsGroupUtil.DeleteTagsGroup(request.GroupName);
            var reply = new DeleteTagsGroupReply { Deleted = deleted };
            return Task.FromResult(reply);
        }

        public override Task<AddTagsToGroupReply> AddTagsToGroup(AddTagsToGroupRequest request, ServerCallContext context)
        {
            // ToList copies the protobuf repeated field into a List, the type the group helper
            // takes. RemoveTagsFromGroup does the same.
            bool added = TagsGroupUtil.AddTagsToGroup(request.GroupName, request.TagsName.ToList());
            var reply = new AddTagsToGroupReply { Added = added };
            return Task.FromResult(reply);
        }

        public override Task<RemoveTagsFromGroupReply> RemoveTagsFromGroup(RemoveTagsFromGroupRequest request, ServerCallContext context)
        {
            bool removed = TagsGroupUtil.RemoveTagsFromGroup(request.GroupName, request.TagsName.ToList());
            var reply = new RemoveTagsFromGroupReply { Removed = removed };
            return Task.FromResult(reply);
        }

        public override Task<GetNotificationsInfoReply> GetNotificationsInfo(GetNotificationsInfoRequest request, ServerCallContext context)
        {
            List<TagsGroupEditor.AlarmNotificationItem> info = TagsGroupUtil.GetNotificationInfo(request.GroupName);
            // If the helper returns null, an empty list is used instead, so the reply has no
            // notifications rather than failing.
            var notification = info != null ? ConvertProtobuf.ConvertAlarmNotificationItemListProto(info) : new List<AlarmNotificationItemProto>();
            var reply = new GetNotificationsInfoReply { Notifications = { notification } };
            return Task.FromResult(reply);
        }

        public override Task<GetNotificationInfoReply> GetNotificationInfo(GetNotificationInfoRequest request, ServerCallContext context)
        {
            TagsGroupEditor.AlarmNotificationItem info = TagsGroupUtil.GetNotificationInfo(request.GroupName, request.NotificationAlias);
            // A null item becomes a default AlarmNotificationItemProto, so a missing alias reaches
            // the client as a message with all fields at their defaults.
            var notification = info != null? ConvertProtobuf.ConvertAlarmNotificationItemProto(info) : new AlarmNotificationItemProto();
            var reply = new GetNotificationInfoReply { Notification = notification };
            return Task.FromResult(reply);
        }

        public override Task<CreateNotificationReply> CreateNotification(CreateNotificationRequest request, ServerCallContext context)
        {
            // The request's properties are turned into a string dictionary before the helper gets
            // them; the helper's integer result is returned as Error.
            Dictionary<string, string> properties = ConvertProtobuf.ConvertToDictionary(request.Properties);
            int err = TagsGroupUtil.CreateNotification(request.GroupName, request.Alias, properties);
            var reply = new CreateNotificationReply { Error = err };
            return Task.FromResult(reply);
        }

        public override Task<DeleteNotificationReply> DeleteNotification(DeleteNotificationRequest request, ServerCallContext context)
        {
            // The helper's integer result is sent back unchanged as Error.
            int err = TagsGroupUtil.DeleteNotification(request.GroupName, request.Alias);
            var reply = new DeleteNotificationReply { Error = err };
            return Task.FromResult(reply);
        }

        public override Task<GetViewerTagsReply> GetViewerTags(GetViewerTagsRequest request, ServerCallContext context)
        {
            List<ITag> tags = TagManager.GetViewerTags();
            List<string> info = new List<string>();
            List<string> retentives = new List<string>();

            // Each name is reduced to its last path segment and upper-cased. For example,
            // "Area/Line1/Pump" becomes "PUMP", and "Valve" becomes "VALVE". Two tags whose paths
            // end in the same segment both add the same string.
            foreach (ITag tag in tags)
            {
                string name = tag.Name.ValueString;
                if (name.Contains("/"))
                {
                    name = name.Split("/").Last();
                }
                info.Add(name.ToUpper());
                // Retentives lists the subset of names whose RetentiveValue is true, in the same
                // form as Tags, so the client can match the two lists string for string.
                if (tag.RetentiveValue.ValueBool) retentives.Add(name.ToUpper());
            }
            var reply = new GetViewerTagsReply { Tags = { info }, Retentives = { retentives } } ;
            return Task.FromResult(reply);
        }

        public override Task<GetAlarmConfigReply> GetAlarmConfig(GetAlarmConfigRequest request, ServerCallContext context)
        {
            List<string> info = SVTags.GetAlarmConfig(request.DocName);
            // A null list is reported as HasError = true with an empty Config. The check must come
            // first, because the repeated-field initializer in the other branch cannot take a null
            // list.
            if (info == null)
            {
                var reply1 = new GetAlarmConfigReply()
                {
                    HasError = true
                };
                return Task.FromResult(reply1);
            }
            else
            {
                var reply2 = new GetAlarmConfigReply()
                {
                    Config = { info },
                    HasError = false
                };
                return Task.FromResult(reply2);
            }
        }

        public override Task<SetAlarmConfigReply> SetAlarmConfig(SetAlarmConfigRequest request, ServerCallContext context)
        {
            // The document name, save type and connection item are passed through as they are;
            // only the helper's success flag comes back.
            bool ok = SVTags.SetAlarmConfig(request.DocName, request.SaveType, request.ConnItem);
            var reply = new SetAlarmConfigReply { Ok = ok };
            return Task.FromResult(reply);
        }

        public override Task<GetSaveHistReply> GetSaveHist(GetSaveHistRequest request, ServerCallContext context)
        {
            List<string> info = SVTags.GetSaveHist(request.TagName);
            // This follows the same null-to-HasError pattern as GetAlarmConfig, but the lookup is
            // by tag name, not document name.
            if (info == null)
            {
                var reply1 = new GetSaveHistReply()
                {
                    HasError = true
                };
                return Task.FromResult(reply1);
            }
            else
            {
                var reply2 = new GetSaveHistReply()
                {
                    Config = { info },
                    HasError = false
                };
                return Task.FromResult(reply2);
            }
        }

        public override Task<SetSaveHistReply> SetSaveHist(SetSaveHistRequest request, ServerCallContext context)
        {
            // The alarm-history flag and the days-to-keep value are passed through without a range
            // check here; any limits are the helper's, and the reply reports only its success
            // flag.
            bool ok = SVTags.SetSaveHist(request.TagName, request.SaveAlarmHist, request.DaysToKeep);
            var reply = new SetSaveHistReply { Ok = ok };
            return Task.FromResult(reply);
        }
    }
}
