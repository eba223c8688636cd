/*
 * Exposes tag-document, tag, tag-group, notification and alarm-configuration operations as gRPC
 * endpoints. Most handlers copy request fields into a call on TagManager, SVTags or TagsGroupUtil
 * and wrap the result in a reply with Task.FromResult, so all work runs synchronously on the
 * calling thread. ReadAllUDTs is the exception: it hands out the UDT input stream in
 * length-prefixed chunks held in one shared buffer. Clients are notified through two callback
 * lists, which register and unregister keep in step. Those same lists are what
 * SendActionInfoToClients walks, dropping any client whose callback throws.
 */
using Grpc.Core;
using GrpcProto.Protos;
using ZentaDex.Libs;
using ServiceCommonTypes.Tags;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Kernel.Tag;
using Kernel.Collections;
using System.Collections.Generic;
using System.Linq;
using TagsGroupEditor.Util;
using System.IO;
using GrpcService.HelpersGrpc;
using TagsGroupEditor;

namespace GrpcService.Services
{
    public partial class TagsService : Tags.TagsBase
    {
        /// <summary>
        /// Returns the next chunk of udtsInputStream, or null when there is no stream or the read
        /// yields zero bytes. Bytes 0 and 1 hold the chunk length, high byte first, and the data
        /// starts at offset 2. The same array comes back on every call and the next call overwrites
        /// it. Bytes past the stated length may still hold data from an earlier chunk, so a reader
        /// must go by the header.
        /// </summary>
        public byte[] ReadAllUDTs()
        {
            int length;
            if (udtsInputStream == null)
                return null;
            // The buffer is created lazily on the first call and reused afterwards, so both
            // branches write the same header layout.
            if (managersAndUdtsOutputBytesArray != null)
            {
                // The first two slots are left free for the header, so at most Length - 2 bytes
                // are read.
                length = udtsInputStream.Read(managersAndUdtsOutputBytesArray, 2, (managersAndUdtsOutputBytesArray.Length - 2));

                if (length > 0)
                {
                    // The chunk length is split into two bytes, for example 300 (0x012C) becomes
                    // 0x01 then 0x2C. With the 16 KiB buffer the largest read is 16382, which fits
                    // in the two bytes.
                    managersAndUdtsOutputBytesArray[0] = (byte)((length & 0xFF00) >> 8);
                    managersAndUdtsOutputBytesArray[1] = (byte)((length & 0x00FF));
                }
                else
                    return null;
            }
            else
            {
                // 16 KiB buffer; the 2-byte header caps the usable payload at 16382 bytes.
                managersAndUdtsOutputBytesArray = new byte[1024 * 16];
                length = udtsInputStream.Read(managersAndUdtsOutputBytesArray, 2, (managersAndUdtsOutputBytesArray.Length - 2));
                if (length > 0)
                {
                    managersAndUdtsOutputBytesArray[0] = (byte)((length & 0xFF00) >> 8);
                    managersAndUdtsOutputBytesArray[1] = (byte)((length & 0x00FF));
                }
                else
                    return null;
            }

            return managersAndUdtsOutputBytesArray;
        }

        public override Task<CreateTagDocumentReply> CreateTagDocument(CreateTagDocumentRequest request, ServerCallContext context)
        {
            // Whether a document was created is reported only as the bool TagManager returns. The
            // constant true is passed through unchanged.
            bool create = TagManager.Create(request.DocName, true);
            return Task.FromResult(new CreateTagDocumentReply
            {
                HasCreated = create,
            });
        }
        public override Task<CreateTagReply> CreateTag(CreateTagRequest request, ServerCallContext context)
        {
            bool create = TagManager.CreateTag(request.DocName, request.TagName, request.Type);
            return Task.FromResult(new CreateTagReply
            {
                HasCreated = create,
            });
        }
        public override Task<CreateArrayReply> CreateArray(CreateArrayRequest request, ServerCallContext context)
        {
            // The three dimension values go straight to TagManager. This handler does not check
            // how many of them are used.
            bool create = TagManager.CreateArray(request.DocName, request.TagName, request.Type, request.Dim1, request.Dim2, request.Dim3);
            return Task.FromResult(new CreateArrayReply
            {
                HasCreated = create,
            });
        }
        public override Task<CreateDynamicTagReply> CreateDynamicTag(CreateDynamicTagRequest request, ServerCallContext context)
        {
            bool create = TagManager.CreateDynamicTag(request.DocName, request.TagName, request.Type);
            return Task.FromResult(new CreateDynamicTagReply
            {
                HasCreated = create,
            });
        }
        public override Task<DeleteTagReply> DeleteTag(DeleteTagRequest request, ServerCallContext context)
        {
            string tagName = request.TagName;
            // The notification below is raised only when TagManager reports success, so a failed
            // delete is reported to the caller without informing anyone else.
            bool delete = TagManager.DeleteTag(tagName);
            if(delete)
            {
                // The state message carries one item keyed by the removed tag name. Its Value is
                // left at its default, and the action is TagRemoved.
                StateInfoWithTypeServer stateInfo = new StateInfoWithTypeServer();
                ChangedItemWithTypeServer[] items = new ChangedItemWithTypeServer[1];
                stateInfo.TagsData = items;
                stateInfo.Action = (int)ActionType.TagRemoved;
                stateInfo.TagsData[0] = new ChangedItemWithTypeServer();
                stateInfo.TagsData[0].Key = tagName;
                // The single-item message goes to OnStateChanged before the reply is returned.
                OnStateChanged(stateInfo);
            }
            return Task.FromResult(new DeleteTagReply
            {
                HasDeleted = delete,
            });
        }
        public override Task<GetCommunicationInfoReply> GetCommunicationInfo(GetCommunicationInfoRequest request, ServerCallContext context)
        {
            // Every info handler that follows has the same form: the list of strings SVTags
            // returns for the tag name is copied into the reply's repeated field.
            List<string> communication_info = SVTags.GetCommunicationInfo(request.TagName);
            GetCommunicationInfoReply reply = new GetCommunicationInfoReply();
            reply.Info.AddRange(communication_info);
            return Task.FromResult(reply);
        }
        public override Task<GetSimulationInfoReply> GetSimulationInfo(GetSimulationInfoRequest request, ServerCallContext context)
        {
            List<string> simulation_info = SVTags.GetSimulationInfo(request.TagName);
            GetSimulationInfoReply reply = new GetSimulationInfoReply();
            reply.Info.AddRange(simulation_info);
            return Task.FromResult(reply);
        }
        public override Task<GetHistoryInfoReply> GetHistoryInfo(GetHistoryInfoRequest request, ServerCallContext context)
        {
            List<string> history_info = SVTags.GetHistoryInfo(request.TagName);
            GetHistoryInfoReply reply = new GetHistoryInfoReply();
            reply.Info.AddRange(history_info);
            return Task.FromResult(reply);
        }
        public override Task<GetAlarmHistoryInfoReply> GetAlarmHistoryInfo(GetAlarmHistoryInfoRequest request, ServerCallContext context)
        {
            List<string> alarmHistory_info = SVTags.GetAlarmHistoryInfo(request.TagName);
            GetAlarmHistoryInfoReply reply = new GetAlarmHistoryInfoReply();
            reply.Info.AddRange(alarmHistory_info);
            return Task.FromResult(reply);
        }
        public override Task<GetAlarmInfoReply> GetAlarmInfo(GetAlarmInfoRequest request, ServerCallContext context)
        {
            List<string> alarm_info = SVTags.GetAlarmInfo(request.TagName);
            GetAlarmInfoReply reply = new GetAlarmInfoReply();
            reply.Info.AddRange(alarm_info);
            return Task.FromResult(reply);
        }
        public override Task<GetTriggersInfoReply> GetTriggersInfo(GetTriggersInfoRequest request, ServerCallContext context)
        {
            List<string> triggers_info = SVTags.GetTriggersInfo(request.TagName);
            GetTriggersInfoReply reply = new GetTriggersInfoReply();
            reply.Info.AddRange(triggers_info);
            return Task.FromResult(reply);
        }
        public override Task<GetListOfTagsReply> GetListOfTags(GetListOfTagsRequest request, ServerCallContext context)
        {
            // Tags are listed by document name, not by tag name like the info handlers above.
            List<string> listOfTags = SVTags.GetListOfTags(request.DocName);
            GetListOfTagsReply reply = new GetListOfTagsReply();
            reply.Tags.AddRange(listOfTags);
            return Task.FromResult(reply);
        }
        public override Task<RegisterClientCallbackReply> RegisterClientCallback(RegisterClientCallbackRequest request, ServerCallContext context)
        {
            // Both callback lists change under the lock on lstCallback, so a register and an
            // unregister cannot interleave halfway between the two lists. The lstCallbacksResult lock is
            // also held so a broadcast does not iterate the list while it changes.
            lock (lstCallback)
            {
                // The callback channel comes from the current WCF operation context. When
                // OperationContext.Current is null, nothing is added and an empty reply is still
                // returned.
                if (OperationContext.Current != null)
                {
                    lock (lstCallbacksResult)
                    {
                        // The same channel is added to both lists, so each registered client
                        // appears in each list.
                        lstCallback.Add(OperationContext.Current.GetCallbackChannel<ITagChangedCallback>());
                        lstCallbacksResult.Add(OperationContext.Current.GetCallbackChannel<ITagChangedCallback>());
                    }
                }
            }
            return Task.FromResult(new RegisterClientCallbackReply());
        }
        /// <summary>
        /// This mirrors RegisterClientCallback, taking the locks in the same order. With no current
        /// operation context, nothing is removed and the reply is still empty.
        /// </summary>
        public override Task<UnregisterClientCallbackReply> UnregisterClientCallback(UnregisterClientCallbackRequest request, ServerCallContext context)
        {
            lock (lstCallback)
            {
                if (OperationContext.Current != null)
                {
                    lock (lstCallbacksResult)
                    {
                        lstCallback.Remove(OperationContext.Current.GetCallbackChannel<ITagChangedCallback>());
                        lstCallbacksResult.Remove(OperationContext.Current.GetCallbackChannel<ITagChangedCallback>());
                    }
                }
            }
            return Task.FromResult(new UnregisterClientCallbackReply());
        }
        /// <summary>
        /// Sends action to every client in lstCallbacksResult. Each client gets its own message
        /// with one item per tag name, and every item's Value is the fixed -999. A client whose
        /// UpdateChangedTags throws is removed from the list. The call returns at once when the
        /// list is null, and an empty tagNames array sends each client a message with no items.
        /// </summary>
        public static void SendActionInfoToClients(string[] tagNames, ActionType action)
        {
            if (lstCallbacksResult == null)
                return;
            bool locked = false;
            // The lock is taken and released on this captured reference, so Monitor.Exit always
            // targets the object that Monitor.Enter locked.
            PHIObservableCollection<ITagChangedCallback> copy_ClientsCallback = lstCallbacksResult;
            try
            {
                // This lock is on the lstCallbacksResult collection, which register and unregister also
                // take, so the two paths exclude each other.
                Monitor.Enter(copy_ClientsCallback, ref locked);
                int index = 0;
                while (index < copy_ClientsCallback.Count)
                {
                    ITagChangedCallback st;
                    st = copy_ClientsCallback[index];
                    StateInfoWithTypeServer data;
                    data = new StateInfoWithTypeServer();
                    // A new message is built for every client rather than shared. For 3 tag names
                    // and 2 clients, that is 2 messages of 3 items each.
                    data.TagsData = new ChangedItemWithTypeServer[tagNames.Length];
                    data.Action = ((int)(action));
                    int index2 = 0;
                    while (index2 < tagNames.Length)
                    {
                        string tagName;
                        tagName = tagNames[index2];
                        data.TagsData[index2] = new ChangedItemWithTypeServer();
                        data.TagsData[index2].Key = tagName;
                        data.TagsData[index2].Value = (-999);
                        index2 = (index2 + 1);
                    }
                    try
                    {
                        // The index moves on only after a successful send.
                        st.UpdateChangedTags(data);
                        index = (index + 1);
                    }
                    catch
                    {
                        // After a failed send the index stays put, so the client that moves into
                        // this slot is tried next. For clients [A, B, C] where B throws, B is
                        // removed and C is sent to at index 1.
                        lstCallbacksResult.Remove(st);
                    }
                }
            }
            finally
            {
                if (locked)
                {
                    Monitor.Exit(copy_ClientsCallback);
                }
            }
        }
        public override Task<GetTagsFromGroupReply> GetTagsFromGroup(GetTagsFromGroupRequest request, ServerCallContext context)
        {
            // ShowError is passed through to TagsGroupUtil with the group name. This handler adds
            // no error reporting of its own.
            List<string> listOfTags = TagsGroupUtil.GetTagsFromGroup(request.GroupName, request.ShowError);
            GetTagsFromGroupReply reply = new GetTagsFromGroupReply();
            reply.Tags.AddRange(listOfTags);
            return Task.FromResult(reply);
        }
        public override Task<GetTagsFromGroupIdReply> GetTagsFromGroupId(GetTagsFromGroupIdRequest request, ServerCallContext context)
        {
            // Same as GetTagsFromGroup, but the group is looked up by its id instead of its name.
            List<string> listOfTags = TagsGroupUtil.GetTagsFromGroupId(request.GroupId);
            GetTagsFromGroupIdReply reply = new GetTagsFromGroupIdReply();
            reply.Tags.AddRange(listOfTags);
            return Task.FromResult(reply);
        }
        public override Task<CopyDataTypesReply> CopyDataTypes(CopyDataTypesRequest request, ServerCallContext context)
        {
            // The integer from TagManager is returned as the error code without being read here.
            int error = TagManager.CopyDataTypes(request.TagToCopy, request.TagToPaste, request.CopyAllProperties);
            return Task.FromResult(new CopyDataTypesReply
            {
                Error = error,
            });
        }
        public override Task<CreateTagsGroupReply> CreateTagsGroup(CreateTagsGroupRequest request, ServerCallContext context)
        {
            bool created = TagsGroupUtil.CreateTagsGroup(request.GroupName);
            return Task.FromResult(new CreateTagsGroupReply
            {
                Created = created,
            });

        }
        public override Task<DeleteTagsGroupReply> DeleteTagsGroup(DeleteTagsGroupRequest request, ServerCallContext context)
        {
            bool deleted = TagsGroupUtil.DeleteTagsGroup(request.GroupName);
            return Task.FromResult(new DeleteTagsGroupReply
            {
                Deleted = deleted,
            });

        }
        public override Task<AddTagsToGroupReply> AddTagsToGroup(AddTagsToGroupRequest request, ServerCallContext context)
        {
            // The repeated proto field is copied into a List because TagsGroupUtil takes a List.
            bool added = TagsGroupUtil.AddTagsToGroup(request.GroupName, request.TagsName.ToList());
            return Task.FromResult(new AddTagsToGroupReply
            {
                Added = added,
            });
        }
        public override Task<RemoveTagsFromGroupReply> RemoveTagsFromGroup(RemoveTagsFromGroupRequest request, ServerCallContext context)
        {
            bool removed = TagsGroupUtil.RemoveTagsFromGroup(request.GroupName, request.TagsName.ToList());
            return Task.FromResult(new RemoveTagsFromGroupReply
            {
                Removed = removed,
            });
        }
        public override Task<GetNotificationsInfoReply> GetNotificationsInfo(GetNotificationsInfoRequest request, ServerCallContext context)
        {
            // When TagsGroupUtil gives a null list, the reply carries an empty notification list
            // instead of failing.
            List<AlarmNotificationItem> list = TagsGroupUtil.GetNotificationInfo(request.GroupName);
            List<AlarmNotificationItemProto> notificationsProto = (list != null) ? ConvertProtobuf.ConvertAlarmNotificationItemListProto(list) : new List<AlarmNotificationItemProto>();
            GetNotificationsInfoReply reply = new GetNotificationsInfoReply();
            reply.Notifications.AddRange(notificationsProto);
            return Task.FromResult(reply);
        }
        public override Task<GetNotificationInfoReply> GetNotificationInfo(GetNotificationInfoRequest request, ServerCallContext context)
        {
            AlarmNotificationItem item = TagsGroupUtil.GetNotificationInfo(request.GroupName, request.NotificationAlias);
            // When no notification matches, an empty AlarmNotificationItemProto is returned, so
            // the caller gets a default message, not a missing field.
            AlarmNotificationItemProto itemProto = (item != null) ? ConvertProtobuf.ConvertAlarmNotificationItemProto(item) : new AlarmNotificationItemProto();
            return Task.FromResult(new GetNotificationInfoReply
            {
                Notification = itemProto,
            });
        }
        public override Task<CreateNotificationReply> CreateNotification(CreateNotificationRequest request, ServerCallContext context)
        {
            // The proto properties are turned into a plain dictionary before being handed to
            // TagsGroupUtil with the group and alias.
            Dictionary<string, string> dict = ConvertProtobuf.ConvertToDictionary(request.Properties);
            int error = TagsGroupUtil.CreateNotification(request.GroupName, request.Alias, dict);
            return Task.FromResult(new CreateNotificationReply
            {
                Error = error,
            });
        }
        public override Task<DeleteNotificationReply> DeleteNotification(DeleteNotificationRequest request, ServerCallContext context)
        {
            // Deleting is addressed by group name plus alias. The integer result is passed back as
            // Error.
            int error = TagsGroupUtil.DeleteNotification(request.GroupName, request.Alias);
            return Task.FromResult(new DeleteNotificationReply
            {
                Error = error,
            });
        }
        public override Task<GetViewerTagsReply> GetViewerTags(GetViewerTagsRequest request, ServerCallContext context)
        {
            // Builds two name lists from the viewer tags: all names, and the subset whose
            // retentive flag is set. The retentive list is not index-aligned with the full list.
            List<ITag> tagsData = TagManager.GetViewerTags();
            List<string> tagsName = new List<string>();
            List<string> retentivesTags = new List<string>();
            foreach (ITag tag in tagsData)
            {
                string tagName = tag.Name.ValueString;
                // Only the part after the last '/' is kept, and it is upper-cased, so
                // "Area/Line/Pump1" becomes "PUMP1". A name without '/' is only upper-cased.
                if (tagName.Contains("/"))
                {
                    tagName = tagName.Split("/").Last();
                }
                tagsName.Add(tagName.ToUpper());
                if (tag.RetentiveValue.ValueBool)
                {
                    // A retentive tag's trimmed upper-case name appears in both lists.
                    retentivesTags.Add(tagName.ToUpper());
                }
            }
            return Task.FromResult(new GetViewerTagsReply
            {
                Tags = {tagsName},
                Retentives = { retentivesTags}
            });
        }
        public override Task<GetAlarmConfigReply> GetAlarmConfig(GetAlarmConfigRequest request, ServerCallContext context)
        {
            // A null result from SVTags is reported as HasError with an empty Config list.
            List<string> config = SVTags.GetAlarmConfig(request.DocName);
            if (config == null)
            {
                GetAlarmConfigReply reply = new GetAlarmConfigReply();
                reply.HasError = true;
                return Task.FromResult(reply);
            }
            else
            {
                GetAlarmConfigReply reply = new GetAlarmConfigReply();
                // Every entry of the config list is added to the reply's repeated field in order.
                reply.Config.Add(config);
                reply.HasError = false;
                return Task.FromResult(reply);
            }
        }

        public override Task<SetAlarmConfigReply> SetAlarmConfig(SetAlarmConfigRequest request, ServerCallContext context)
        {
            // SaveType and ConnItem go to SVTags unchanged, and only its bool result comes back as
            // Ok.
            bool set = SVTags.SetAlarmConfig(request.DocName, request.SaveType, request.ConnItem);
            return Task.FromResult(new SetAlarmConfigReply
            {
                Ok = set,
            });
        }

    }
}
