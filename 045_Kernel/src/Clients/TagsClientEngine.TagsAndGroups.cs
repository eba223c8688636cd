/*
 * Wraps calls to the tags server so the rest of the kernel can create, delete and query tags, tag
 * documents and tag groups through plain arguments and plain return values. Each public method
 * follows the same path: check IsServerUnavailable(), build a protobuf request, make one blocking
 * call on the shared tagsServer client and unwrap a single field of the reply. No exception
 * escapes these methods; failures become false, an empty list or an error code, and only some of
 * the catch blocks log. Some calls set a 60-second deadline computed from UtcNow, while others
 * pass no deadline at all. Several methods that take a document or group name check it for a dot
 * and write a runtime log entry, and only some of them return early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Kernel.Clients
{
    public partial class TagsClientEngine : Kernel.Engine.AbstractEngine
    {
        /// <summary>
        /// Sends the create request only when IsServerUnavailable() returns false. Otherwise no call is made
        /// and false is returned, the same result as a failed call.
        /// </summary>
        public bool Create(string docName)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    GrpcProto.Protos.CreateTagDocumentRequest request = new GrpcProto.Protos.CreateTagDocumentRequest();

                    request.DocName = docName;
                    // The deadline is an absolute UTC time 60000 ms from now. If the server does
                    // not answer by then, the gRPC call throws, and the catch below turns that
                    // into false.
                    return tagsServer.CreateTagDocument(request, null, System.DateTime.UtcNow.AddMilliseconds(60000d), default(System.Threading.CancellationToken)).HasCreated;
                }
            }
            catch (System.Exception ex)
            {
                // Logs under the method name and then falls through to return false, so the caller
                // gets the same false for a transport error as for a server reply of HasCreated =
                // false.
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.Create");
            }

            return false;
        }
        /// <summary>
        /// Same shape as Create, adding the tag name and the type string to the request. The type
        /// is forwarded as text with no check here. The result is the reply's HasCreated flag, or
        /// false when the server is unavailable or the call throws.
        /// </summary>
        public bool CreateTag(string docName, string tagName, string type)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    GrpcProto.Protos.CreateTagRequest request = new GrpcProto.Protos.CreateTagRequest();

                    request.DocName = docName;
                    request.TagName = tagName;
                    request.Type = type;
                    return tagsServer.CreateTag(request, null, System.DateTime.UtcNow.AddMilliseconds(60000d), default(System.Threading.CancellationToken)).HasCreated;
                }
            }
            catch (System.Exception ex)
            {
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.CreateTag");
            }

            return false;
        }
        /// <summary>
        /// Sends the three dimension sizes along with the tag and forwards them unchecked, so the
        /// server alone decides how a value such as dim2 = 0 or a negative size is handled. It uses
        /// the object-initializer form but keeps the same 60-second deadline as CreateTag.
        /// </summary>
        public bool CreateArray(string docName, string tagName, string type, int dim1, int dim2, int dim3)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    return tagsServer.CreateArray(new GrpcProto.Protos.CreateArrayRequest()
                    {
                        DocName = docName,
                        TagName = tagName,
                        Type = type,
                        Dim1 = dim1,
                        Dim2 = dim2,
                        Dim3 = dim3
                    }, null, new DateTime?(DateTime.UtcNow.AddMilliseconds(60000d)), default(System.Threading.CancellationToken)).HasCreated;
                }
            }
            catch (Exception ex)
            {
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.CreateArray");
            }

            return false;
        }
        public bool CreateDynamicTag(string docName, string tagName, string type)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    // Passes default for both the deadline and the cancellation token, so no
                    // deadline is set on this call, unlike CreateTag.
                    return tagsServer.CreateDynamicTag(new GrpcProto.Protos.CreateDynamicTagRequest
                    {
                        DocName = docName,
                        TagName = tagName,
                        Type = type
                    }, null, default, default).HasCreated;
                }
            }
            catch (System.Exception)
            {
            }

            // Reached when the server is unavailable or when any exception was thrown; the
            // exception is discarded without logging.
            return false;
        }
        public bool DeleteTag(string tagName)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    GrpcProto.Protos.DeleteTagRequest request = new GrpcProto.Protos.DeleteTagRequest();
                    request.TagName = tagName;
                    // Identifies the tag by its name alone, with no document name, and returns the
                    // reply's HasDeleted flag.
                    return tagsServer.DeleteTag(request, null, System.DateTime.UtcNow.AddMilliseconds(60000d), default(System.Threading.CancellationToken)).HasDeleted;
                }
            }
            catch (System.Exception ex)
            {
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.DeleteTag");
            }

            return false;
        }
        /// <summary>
        /// The six info getters from here to GetTriggersInfo share one pattern: one tag name goes
        /// in, and the reply's repeated Info field comes out as a new List&lt;string&gt;. The
        /// from/select is an identity projection, and ToList copies the strings into a list that no
        /// longer depends on the reply message. None of them sets a deadline or logs a failure.
        /// </summary>
        public List<string> GetCommunicationInfo(string tagName)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    return (
                        from x in tagsServer.GetCommunicationInfo(new GrpcProto.Protos.GetCommunicationInfoRequest
                        {
                            TagName = tagName
                        }, null, default, default).Info
                        select x).ToList<string>();
                }
            }
            catch (System.Exception)
            {
            }
            // An empty list stands for an unavailable server and for a swallowed exception alike,
            // so callers cannot tell either case apart from a tag that simply has no entries.
            return new List<string>();
        }
        public List<string> GetSimulationInfo(string tagName)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    return (
                        from x in tagsServer.GetSimulationInfo(new GrpcProto.Protos.GetSimulationInfoRequest
                        {
                            TagName = tagName
                        }, null, default, default).Info
                        select x).ToList<string>();
                }
            }
            catch (System.Exception)
            {
            }
            return new List<string>();
        }
        public List<string> GetHistoryInfo(string tagName)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    return (
                        from x in tagsServer.GetHistoryInfo(new GrpcProto.Protos.GetHistoryInfoRequest
                        {
                            TagName = tagName
                        }, null, default, default).Info
                        select x).ToList<string>();
                }
            }
            catch (System.Exception)
            {
            }
            return new List<string>();
        }
        public List<string> GetAlarmHistoryInfo(string tagName)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    return (
                        from x in tagsServer.GetAlarmHistoryInfo(new GrpcProto.Protos.GetAlarmHistoryInfoRequest
                        {
                            TagName = tagName
                        }, null, default, default).Info
                        select x).ToList<string>();
                }
            }
            catch (System.Exception)
            {
            }
            return new List<string>();
        }
        public List<string> GetAlarmInfo(string tagName)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    return (
                        from x in tagsServer.GetAlarmInfo(new GrpcProto.Protos.GetAlarmInfoRequest
                        {
                            TagName = tagName
                        }, null, default, default).Info
                        select x).ToList<string>();
                }
            }
            catch (System.Exception)
            {
            }
            return new List<string>();
        }
        /// <summary>
        /// A null tagName makes the generated protobuf setter throw ArgumentNullException; the
        /// catch swallows it, and the method returns an empty list.
        /// </summary>
        public List<string> GetTriggersInfo(string tagName)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    return (
                        from x in tagsServer.GetTriggersInfo(new GrpcProto.Protos.GetTriggersInfoRequest
                        {
                            TagName = tagName
                        }, null, default, default).Info
                        select x).ToList<string>();
                }
            }
            catch (System.Exception)
            {
            }
            return new List<string>();
        }
        public List<string> GetListOfTags(string docName)
        {
            try
            {
                // Flags a name that contains '.' or equals the empty string. A null name makes Any
                // throw ArgumentNullException, which the catch turns into an empty list.
                if (docName.Any<char>(ch => ch == '.') || docName.Equals(""))
                {
                    string message = string.Format(ConfigSuite.Internationalization.StringTable.SVTags_Exception_InvalidCharacteres, "document name", "SVTags.GetListOfTags");

                    // This only writes a localized runtime log entry; control continues to the
                    // server request below with the same name.
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message);
                }

                if (!IsServerUnavailable())
                {
                    // Reads the reply's Tags field, not Info, and copies it into a new list.
                    return (
                        from x in tagsServer.GetListOfTags(new GrpcProto.Protos.GetListOfTagsRequest
                        {
                            DocName = docName
                        }, null, default(System.Nullable<System.DateTime>), default(System.Threading.CancellationToken)).Tags
                        select x).ToList<string>();
                }
            }
            catch (System.Exception)
            {
            }

            return new List<string>();
        }
        public List<string> GetTagsFromGroup(string groupName, bool showError)
        {
            try
            {
                // Same check as in GetListOfTags, applied to the group name. For example, "Line.A"
                // and "" are both logged, and the request is still built below.
                if (groupName.Any<char>(ch => ch == '.') || groupName.Equals(""))
                {
                    string message = string.Format(ConfigSuite.Internationalization.StringTable.SVTags_Exception_InvalidCharacteres, "group Name", "SVTags.GetTagsFromGroup");

                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message);
                }

                if (!IsServerUnavailable())
                {
                    // The showError flag is forwarded to the server unchanged.
                    return (
                        from x in tagsServer.GetTagsFromGroup(new GrpcProto.Protos.GetTagsFromGroupRequest
                        {
                            GroupName = groupName,
                            ShowError = showError
                        }, null, default, default).Tags
                        select x).ToList<string>();
                }
            }
            catch (System.Exception)
            {
            }

            return new List<string>();
        }
        /// <summary>
        /// Looks up the group by its id and applies no dot or empty check to it. A null groupId
        /// throws in the request initializer, and the method returns an empty list.
        /// </summary>
        public List<string> GetTagsFromGroupId(string groupId)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    return (
                        from x in tagsServer.GetTagsFromGroupId(new GrpcProto.Protos.GetTagsFromGroupIdRequest
                        {
                            GroupId = groupId
                        }, null, default, default).Tags
                        select x).ToList<string>();
                }
            }
            catch (System.Exception)
            {
            }
            
            return new List<string>();
        }
        /// <summary>
        /// Returns one of three kinds of value: the server's Error field when the call completes, 1
        /// when anything throws, and -1 when no call was made. The copy direction runs from
        /// tagToCopy to tagToPaste, and copyAllProperties is forwarded as given.
        /// </summary>
        public int CopyDataTypes(string tagToCopy, string tagToPaste, bool copyAllProperties)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    return tagsServer.CopyDataTypes(new GrpcProto.Protos.CopyDataTypesRequest
                        {
                            TagToCopy = tagToCopy,
                            TagToPaste = tagToPaste,
                            CopyAllProperties = copyAllProperties
                            }, null, default(System.Nullable<System.DateTime>),
                        default(CancellationToken)).Error;
                }
            }
            catch
            {
                // The bare catch maps any failure, including an RpcException from the server, to 1
                // without logging it.
                return 1;
            }

            // Reached only when IsServerUnavailable() returns true, so -1 means "not attempted".
            return -1;
        }
        /// <summary>
        /// Sends the group name as given and returns the reply's Created flag. This call sets no
        /// deadline.
        /// </summary>
        public bool CreateTagsGroup(string groupName)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    return tagsServer.CreateTagsGroup(new GrpcProto.Protos.CreateTagsGroupRequest
                    {
                        GroupName = groupName
                    }, null, default(DateTime?),default(CancellationToken)).Created;
                }
            }
            catch (System.Exception)
            {
            }

            return false;
        }
        public bool DeleteTagsGroup(string groupName)
        {
            try
            {
                // A dotted name stops here with false before the server is contacted; for example,
                // "Line.A" logs and returns false, while "LineA" goes on. An empty name passes
                // this check.
                if (groupName.Any<char>(ch => ch == '.'))
                {
                    string message = string.Format(ConfigSuite.Internationalization.StringTable.SVTags_Exception_InvalidCharacteres, "group name", "SVTags.DeleteTagsGroup"); 

                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message);
                    return false;
                }

                if (!IsServerUnavailable())
                {
                    // Returns the reply's Deleted flag. A null groupName fails inside Any above
                    // and is caught, which also gives false.
                    return tagsServer.DeleteTagsGroup(new GrpcProto.Protos.DeleteTagsGroupRequest
                    {
                        GroupName = groupName
                    }, null, default(DateTime?),default(CancellationToken)).Deleted; 
                }
            }
            catch (System.Exception)
            {
            }

            return false;
        }
        public bool AddTagsToGroup(string groupName, List<string> tagsName)
        {
            try
            {
                // Uses the same dot guard as DeleteTagsGroup, so a dotted group name logs and
                // returns false with no request sent.
                if (groupName.Any<char>(ch => ch == '.'))
                {
                    string message = string.Format(ConfigSuite.Internationalization.StringTable.SVTags_Exception_InvalidCharacteres, "group name", "SVTags.AddTagsToGroup");

                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message);
                    return false;
                }

                if (!IsServerUnavailable())
                {
                    // The collection initializer TagsName = { tagsName } calls the repeated
                    // field's Add(IEnumerable) overload, which appends every name in order. A null
                    // list or a null entry throws, and the catch turns that into false.
                    return tagsServer.AddTagsToGroup(new GrpcProto.Protos.AddTagsToGroupRequest
                    {
                        GroupName = groupName,
                        TagsName = { tagsName }
                    }, null, default(DateTime?),default(CancellationToken)).Added;
                }
            }
            catch (System.Exception)
            {
            }
            return false;
        }
        public bool RemoveTagsFromGroup(string groupName, List<string> tagsName)
        {
            try
            {
                if (groupName.Any<char>(ch => ch == '.'))
                {
                    string message = string.Format(ConfigSuite.Internationalization.StringTable.SVTags_Exception_InvalidCharacteres, "group name", "SVTags.RemoveTagsFromGroup");

                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.FunctionLibrary, message);
                    return false;
                }

                if (!IsServerUnavailable())
                {
                    // Builds the list the same way as AddTagsToGroup. An empty list sends a
                    // request with no tag names, and the result is whatever the reply's Removed
                    // flag says.
                    return tagsServer.RemoveTagsFromGroup(new GrpcProto.Protos.RemoveTagsFromGroupRequest
                    {
                        GroupName = groupName,
                        TagsName = { tagsName }
                    }, null, default(DateTime?),default(CancellationToken)).Removed;
                }
            }
            catch (System.Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// Flattens one alarm notification into string pairs whose keys compare case-insensitively,
        /// so a lookup of "lolo" finds the "LoLo" entry. The object must be an
        /// AlarmNotificationItemProto, or the first cast throws InvalidCastException. Boolean flags
        /// become "True" or "False" through ToString.
        /// </summary>
        private static Dictionary<string, string> AlarmNotificationToDictionary(object c)
        {
            // Email and Whatsapp each collect the Recipients of the items whose trimmed
            // NotificationType matches that word while ignoring case, joined with ';'. For
            // example, the items (" email ", "r1"), ("EMAIL", "r2") and ("Whatsapp", "r3") give
            // Email = "r1;r2" and Whatsapp = "r3". When no item matches, the value is the empty
            // string.
            return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase){{ "Alias", ((GrpcProto.Protos.AlarmNotificationItemProto)c).Alias }, { "LoLo", ((GrpcProto.Protos.AlarmNotificationItemProto)c).IsLoLo.ToString() }, { "Lo", ((GrpcProto.Protos.AlarmNotificationItemProto)c).IsLo.ToString() }, { "Hi", ((GrpcProto.Protos.AlarmNotificationItemProto)c).IsHi.ToString() }, { "HiHi", ((GrpcProto.Protos.AlarmNotificationItemProto)c).IsHiHi.ToString() }, { "Deviation", ((GrpcProto.Protos.AlarmNotificationItemProto)c).IsDeviation.ToString() }, { "Freeze", ((GrpcProto.Protos.AlarmNotificationItemProto)c).IsFreeze.ToString() }, { "True", ((GrpcProto.Protos.AlarmNotificationItemProto)c).IsTrue.ToString() }, { "False", ((GrpcProto.Protos.AlarmNotificationItemProto)c).IsFalse.ToString() }, { "Email", string.Join(";", ((GrpcProto.Protos.AlarmNotificationItemProto)c).NotificationItems.Where<GrpcProto.Protos.NotificationItemProto>(item => item.NotificationType.Trim().Equals("Email", StringComparison.InvariantCultureIgnoreCase)).Select(item => item.Recipients).ToList<string>()) }, { "Whatsapp", string.Join(";", ((GrpcProto.Protos.AlarmNotificationItemProto)c).NotificationItems.Where<GrpcProto.Protos.NotificationItemProto>(item => item.NotificationType.Trim().Equals("Whatsapp", StringComparison.InvariantCultureIgnoreCase)).Select(item => item.Recipients).ToList<string>()) }, { "Subject", ((GrpcProto.Protos.AlarmNotificationItemProto)c).Subject }, { "Body", ((GrpcProto.Protos.AlarmNotificationItemProto)c).Body }, { "IsEnabled", ((GrpcProto.Protos.AlarmNotificationItemProto)c).IsEnabled } };
        }
    }
}
