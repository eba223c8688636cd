/*
 * Exposes the alarm and tag parts of the gRPC tags service as handlers on the partial TagsService.
 * Each alarm handler passes its request fields to one SVAlarms call and returns an empty reply,
 * and the "Ex" variants also pass a message and a priority. The tag handlers query
 * Kernel.Tag.TagManager. Most of them swallow exceptions and answer with an empty list, a zero
 * count or an empty string, while Ack turns a failure into a gRPC error. ClearDynamicVector sets
 * the shared m_bPendingClearDynVector flag, tells connected clients the member was removed, and
 * leaves the clearing itself to a background thread.
 */
using Google.Protobuf;
using Grpc.Core;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using ServiceCommonTypes.Tags;
using static GrpcService.Services.TagsService;
using System.Threading;
using Kernel.Alarm;
using System.Text.Json;
using System.Text.Json.Serialization;
using ConfigSuite.ProjectSettings.LogLevel;
using ZentaDex.Libs;
using ZentaDex;
using RowStructType = Kernel.Tag.RowStructType;

namespace GrpcService.Services
{
    public partial class TagsService : Tags.TagsBase
    {
        #region IVALALRM Lib

        /// <summary>
        /// Sets a LoLo limit together with the alarm's message and priority. The reply carries no
        /// data, so the client learns nothing beyond the call finishing. An exception thrown by
        /// SVAlarms is not caught here, so it leaves the handler and fails the call.
        /// </summary>
        public override Task<EnableLoLoExReply> EnableLoLoEx(EnableLoLoExRequest request, ServerCallContext context)
        {
            SVAlarms.EnableLoLo(request.Tag, request.Limit, request.Message, request.Priority);
            return Task.FromResult(new EnableLoLoExReply { });
        }

        /// <summary>
        /// Disabling needs only the tag name. The limit, message and priority set when the alarm
        /// was enabled are not sent.
        /// </summary>
        public override Task<DisableLoLoReply> DisableLoLo(DisableLoLoRequest request, ServerCallContext context)
        {
            SVAlarms.DisableLoLo(request.Tag);
            return Task.FromResult(new DisableLoLoReply { });
        }
        /// <summary>
        /// Sets a Lo limit with only the tag and the limit. The EnableLoEx handler below calls the
        /// longer SVAlarms.EnableLo overload that also takes a message and a priority.
        /// </summary>
        public override Task<EnableLoReply> EnableLo(EnableLoRequest request, ServerCallContext context)
        {
            SVAlarms.EnableLo(request.Tag, request.Limit);
            return Task.FromResult(new EnableLoReply { });
        }

        public override Task<EnableLoExReply> EnableLoEx(EnableLoExRequest request, ServerCallContext context)
        {
            SVAlarms.EnableLo(request.Tag, request.Limit, request.Message, request.Priority);
            return Task.FromResult(new EnableLoExReply { });
        }
        public override Task<DisableLoReply> DisableLo(DisableLoRequest request, ServerCallContext context)
        {
            SVAlarms.DisableLo(request.Tag);
            return Task.FromResult(new DisableLoReply { });
        }

        /// <summary>
        /// Sets a HiHi limit through the short SVAlarms overload, which takes only the tag and the
        /// limit.
        /// </summary>
        public override Task<EnableHiHiReply> EnableHiHi(EnableHiHiRequest request, ServerCallContext context)
        {
            SVAlarms.EnableHiHi(request.Tag, request.Limit);
            return Task.FromResult(new EnableHiHiReply { });
        }

        /// <summary>
        /// Same as EnableHiHi, but the request's message and priority are also passed to SVAlarms.
        /// </summary>
        public override Task<EnableHiHiExReply> EnableHiHiEx(EnableHiHiExRequest request, ServerCallContext context)
        {
            SVAlarms.EnableHiHi(request.Tag, request.Limit, request.Message, request.Priority);
            return Task.FromResult(new EnableHiHiExReply { });
        }
        public override Task<DisableHiHiReply> DisableHiHi(DisableHiHiRequest request, ServerCallContext context)
        {
            SVAlarms.DisableHiHi(request.Tag);
            return Task.FromResult(new DisableHiHiReply { });
        }

        /// <summary>
        /// Sets a Hi limit. Like every alarm handler here, the reply is empty and no result from
        /// SVAlarms is returned to the client.
        /// </summary>
        public override Task<EnableHiReply> EnableHi(EnableHiRequest request, ServerCallContext context)
        {
            SVAlarms.EnableHi(request.Tag, request.Limit);
            return Task.FromResult(new EnableHiReply { });
        }

        public override Task<EnableHiExReply> EnableHiEx(EnableHiExRequest request, ServerCallContext context)
        {
            SVAlarms.EnableHi(request.Tag, request.Limit, request.Message, request.Priority);
            return Task.FromResult(new EnableHiExReply { });
        }
        public override Task<DisableHiReply> DisableHi(DisableHiRequest request, ServerCallContext context)
        {
            SVAlarms.DisableHi(request.Tag);
            return Task.FromResult(new DisableHiReply { });
        }

        /// <summary>
        /// Deviation alarms take a variance and a TimeToLevelUp instead of a limit. Both are passed
        /// through to SVAlarms without any conversion or range check here.
        /// </summary>
        public override Task<EnableDeviationReply> EnableDeviation(EnableDeviationRequest request, ServerCallContext context)
        {
            SVAlarms.EnableDeviation(request.Tag, request.Variance, request.TimeToLevelUp);
            return Task.FromResult(new EnableDeviationReply { });
        }
        public override Task<EnableDeviationExReply> EnableDeviationEx(EnableDeviationExRequest request, ServerCallContext context)
        {
            SVAlarms.EnableDeviation(request.Tag, request.Variance, request.TimeToLevelUp, request.Message, request.Priority);
            return Task.FromResult(new EnableDeviationExReply { });
        }

        public override Task<DisableDeviationReply> DisableDeviation(DisableDeviationRequest request, ServerCallContext context)
        {
            SVAlarms.DisableDeviation(request.Tag);
            return Task.FromResult(new DisableDeviationReply { });
        }

        /// <summary>
        /// Watchdog alarms take only a time value. Its unit and meaning are decided by SVAlarms,
        /// not by this handler.
        /// </summary>
        public override Task<EnableWatchDogReply> EnableWatchDog(EnableWatchDogRequest request, ServerCallContext context)
        {
            SVAlarms.EnableWatchDog(request.Tag, request.Time);
            return Task.FromResult(new EnableWatchDogReply { });
        }
        public override Task<EnableWatchDogExReply> EnableWatchDogEx(EnableWatchDogExRequest request, ServerCallContext context)
        {
            SVAlarms.EnableWatchDog(request.Tag, request.Time, request.Message, request.Priority);
            return Task.FromResult(new EnableWatchDogExReply { });
        }
        public override Task<DisableWatchDogReply> DisableWatchDog(DisableWatchDogRequest request, ServerCallContext context)
        {
            SVAlarms.DisableWatchDog(request.Tag);
            return Task.FromResult(new DisableWatchDogReply { });
        }

        /// <summary>
        /// Freeze alarms take a deadband and a time. Both are forwarded exactly as they arrive in
        /// the request.
        /// </summary>
        public override Task<EnableFreezeReply> EnableFreeze(EnableFreezeRequest request, ServerCallContext context)
        {
            SVAlarms.EnableFreeze(request.Tag, request.Deadband, request.Time);
            return Task.FromResult(new EnableFreezeReply { });
        }
        public override Task<EnableFreezeExReply> EnableFreezeEx(EnableFreezeExRequest request, ServerCallContext context)
        {
            SVAlarms.EnableFreeze(request.Tag, request.Deadband, request.Time, request.Message, request.Priority);
            return Task.FromResult(new EnableFreezeExReply { });
        }
        public override Task<DisableFreezeReply> DisableFreeze(DisableFreezeRequest request, ServerCallContext context)
        {
            SVAlarms.DisableFreeze(request.Tag);
            return Task.FromResult(new DisableFreezeReply { });
        }
        /// <summary>
        /// Boolean alarms carry no limit, so the short form sends only the tag name.
        /// </summary>
        public override Task<EnableBooleanTrueReply> EnableBooleanTrue(EnableBooleanTrueRequest request, ServerCallContext context)
        {
            SVAlarms.EnableBooleanTrue(request.Tag);
            return Task.FromResult(new EnableBooleanTrueReply { });
        }
        public override Task<EnableBooleanTrueExReply> EnableBooleanTrueEx(EnableBooleanTrueExRequest request, ServerCallContext context)
        {
            SVAlarms.EnableBooleanTrue(request.Tag, request.Message, request.Priority);
            return Task.FromResult(new EnableBooleanTrueExReply { });
        }
        public override Task<DisableBooleanTrueReply> DisableBooleanTrue(DisableBooleanTrueRequest request, ServerCallContext context)
        {
            SVAlarms.DisableBooleanTrue(request.Tag);
            return Task.FromResult(new DisableBooleanTrueReply { });
        }

        /// <summary>
        /// Mirror of EnableBooleanTrue, routed to the false-state alarm in SVAlarms.
        /// </summary>
        public override Task<EnableBooleanFalseReply> EnableBooleanFalse(EnableBooleanFalseRequest request, ServerCallContext context)
        {
            SVAlarms.EnableBooleanFalse(request.Tag);
            return Task.FromResult(new EnableBooleanFalseReply { });
        }
        public override Task<EnableBooleanFalseExReply> EnableBooleanFalseEx(EnableBooleanFalseExRequest request, ServerCallContext context)
        {
            SVAlarms.EnableBooleanFalse(request.Tag, request.Message, request.Priority);
            return Task.FromResult(new EnableBooleanFalseExReply { });
        }
        public override Task<DisableBooleanFalseReply> DisableBooleanFalse(DisableBooleanFalseRequest request, ServerCallContext context)
        {
            SVAlarms.DisableBooleanFalse(request.Tag);
            return Task.FromResult(new DisableBooleanFalseReply { });
        }

        #endregion

        #region IVTAGS Lib

        /// <summary>
        /// Lists tag names that TagManager reports as alarmed, filtered by an optional start date,
        /// the alarm types and a state. The catch is empty, so any failure produces an empty list,
        /// and the client cannot tell an error apart from no matching tags.
        /// </summary>
        public override Task<GetAllAlarmedTagsReply> GetAllAlarmedTags(GetAllAlarmedTagsRequest request, ServerCallContext context)
        {
            List<string> lstTags = new List<string>();
            try
            {
                // An unset StartDate is passed as null. A set one is a protobuf Timestamp:
                // ToDateTime yields UTC, and ToLocalTime shifts it to the server's zone. For
                // example, 12:00 UTC becomes 14:00 on a server at UTC+2.
                lstTags = Kernel.Tag.TagManager.GetAllAlarmedTags(request.StartDate != null ? request.StartDate.ToDateTime().ToLocalTime() : null, request.AlarmTypes?.ToList(), request.State);
            }
            catch { }
            // TagNames is a repeated field, so the collection initializer adds every name in
            // lstTags to it.
            return Task.FromResult(new GetAllAlarmedTagsReply{
                TagNames = { lstTags}
            });
        }

        /// <summary>
        /// Same filter handling as GetAllAlarmedTags, applied to acknowledged tags, with an empty
        /// list on any failure.
        /// </summary>
        public override Task<GetAllAcknowledgedTagsReply> GetAllAcknowledgedTags(GetAllAcknowledgedTagsRequest request, ServerCallContext context)
        {
            List<string> lstTags = new List<string>();
            try
            {
                lstTags = Kernel.Tag.TagManager.GetAllAcknowledgedTags(request.StartDate != null ? request.StartDate.ToDateTime().ToLocalTime() : null, request.AlarmTypes?.ToList(), request.State);
            }
            catch { }
            return Task.FromResult(new GetAllAcknowledgedTagsReply
            {
                TagNames = { lstTags }
            });
        }

        /// <summary>
        /// Same pattern for tags that TagManager reports as normalized.
        /// </summary>
        public override Task<GetAllNormalizedTagsReply> GetAllNormalizedTags(GetAllNormalizedTagsRequest request, ServerCallContext context)
        {
            List<string> lstTags = new List<string>();
            try
            {
                lstTags = Kernel.Tag.TagManager.GetAllNormalizedTags(request.StartDate != null ? request.StartDate.ToDateTime().ToLocalTime() : null, request.AlarmTypes?.ToList(), request.State);
            }
            catch { }
            return Task.FromResult(new GetAllNormalizedTagsReply
            {
                TagNames = { lstTags }
            });
        }

        /// <summary>
        /// The count is taken from the full list that GetAllAlarmedTags builds with the same
        /// filters. For one request it therefore matches the length GetAllAlarmedTags would return,
        /// and it is 0 on any failure.
        /// </summary>
        public override Task<GetAlarmedTagsNumberReply> GetAlarmedTagsNumber(GetAlarmedTagsNumberRequest request, ServerCallContext context)
        {
            int iNbTags = 0;
            try
            {
                iNbTags = Kernel.Tag.TagManager.GetAllAlarmedTags(request.StartDate != null ? request.StartDate.ToDateTime().ToLocalTime() : null, request.AlarmTypes?.ToList(), request.State).Count;
            }
            catch { }
            return Task.FromResult(new GetAlarmedTagsNumberReply
            {
                Number = iNbTags
            });
        }

        /// <summary>
        /// Count of acknowledged tags, built from the full list and 0 on failure.
        /// </summary>
        public override Task<GetAcknowledgedTagsNumberReply> GetAcknowledgedTagsNumber(GetAcknowledgedTagsNumberRequest request, ServerCallContext context)
        {
            int iNbTags = 0;
            try
            {
                iNbTags = Kernel.Tag.TagManager.GetAllAcknowledgedTags(request.StartDate != null ? request.StartDate.ToDateTime().ToLocalTime() : null, request.AlarmTypes?.ToList(), request.State).Count;
            }
            catch { }
            return Task.FromResult(new GetAcknowledgedTagsNumberReply
            {
                Number = iNbTags
            });
        }

        /// <summary>
        /// Count of normalized tags, built from the full list and 0 on failure.
        /// </summary>
        public override Task<GetNormalizedTagsNumberReply> GetNormalizedTagsNumber(GetNormalizedTagsNumberRequest request, ServerCallContext context)
        {
            int iNbTags = 0;
            try
            {
                iNbTags = Kernel.Tag.TagManager.GetAllNormalizedTags(request.StartDate != null ? request.StartDate.ToDateTime().ToLocalTime() : null, request.AlarmTypes?.ToList(), request.State).Count;
            }
            catch { }
            return Task.FromResult(new GetNormalizedTagsNumberReply
            {
                Number = iNbTags
            });
        }

        /// <summary>
        /// Returns TagManager's status text for one tag and one alarm type. It is an empty string
        /// if the lookup throws.
        /// </summary>
        public override Task<GetTagAlarmStatusReply> GetTagAlarmStatus(GetTagAlarmStatusRequest request, ServerCallContext context)
        {
            string sStatus = "";
            try
            {
                sStatus = Kernel.Tag.TagManager.GetTagAlarmStatus(request.TagName, request.AlarmType);
            }
            catch { }
            return Task.FromResult(new GetTagAlarmStatusReply
            {
                Status = sStatus
            });
        }

        /// <summary>
        /// Returns the alarm types of one tag that are in the requested state. The list is empty on
        /// failure.
        /// </summary>
        public override Task<GetTagAlarmsByStateReply> GetTagAlarmsByState(GetTagAlarmsByStateRequest request, ServerCallContext context)
        {
            List<string> lstAlarms = new List<string>();
            try
            {
                lstAlarms = Kernel.Tag.TagManager.GetTagAlarmsByState(request.TagName, request.State);
            }
            catch { }
            return Task.FromResult(new GetTagAlarmsByStateReply
            {
                AlarmTypes = { lstAlarms }
            });
        }

        public override Task<AckReply> Ack(AckRequest request, ServerCallContext context)
        {
            try
            {
                // AlarmTypes is read without a null check. Errors are reported to the client as a
                // gRPC error; an empty reply means the acknowledgement took effect.
                Kernel.Tag.TagManager.Ack(request.TagName, request.AlarmTypes.ToList());
            }
            catch (Exception ex)
            {
                // Only the exception message is sent with the Internal status. The exception type
                // and stack trace stay on the server.
                throw new RpcException(new Status(StatusCode.Internal, ex.Message));
            }
            return Task.FromResult(new AckReply { });
        }

        public override Task<GetRowStructTypeFromTagNameReply> GetRowStructTypeFromTagName(GetRowStructTypeFromTagNameRequest request, ServerCallContext context)
        {
            int iType = -1;
            string sTagName = request.TagName;
            // StartsWith(char) checks only the first character, so a name already starting with
            // '@' is left unchanged.
            if (!sTagName.StartsWith('@'))
            {
                sTagName = $"@{sTagName}";
            }
            List<string> lstOperators = new List<string>()
            {
                "+",
                "-",
                "*",
                "/",
            };
            if (lstOperators.Any(s => sTagName.Contains(s)))
            {
                iType = 8;
            }
            // The lookup uses the prefixed name, so a result found here replaces the 8 set by the
            // operator check.
            Kernel.Tag.ITypeString tag = Kernel.Tag.TagManager.GetRuntimeTagFromTagName(sTagName);
            // A dummy tag is treated as not found, which leaves iType at -1 or 8.
            if (tag != null && !Kernel.Tag.TagManager.IsDummyTag(tag))
            {
                // The type checks run in order, and the first match wins. An object that is an
                // ITag is reported as ITag or Property even if it also matches a later type.
                if (tag is Kernel.Tag.ITag)
                {
                    // A dotted name counts as a Property only when TagManager can resolve that
                    // property. Otherwise the tag itself is reported as ITag.
                    if (sTagName.Contains(".") && Kernel.Tag.TagManager.GetRuntimeTagPropertyFromTagName(sTagName, false) != null)
                    {
                        iType = (int)RowStructType.Property;
                    }
                    else
                    {
                        iType = (int)RowStructType.ITag;
                    }
                }
                else if (tag is Kernel.Tag.DynamicVector)
                {
                    iType = (int)RowStructType.DynamicVector;
                }
                else if (tag is Kernel.Tag.Vector1Dim)
                {
                    iType = (int)RowStructType.Vector1Dim;
                }
                else if (tag is Kernel.Tag.Vector2Dim)
                {
                    iType = (int)RowStructType.Vector2Dim;
                }
                else if (tag is Kernel.Tag.Vector3Dim)
                {
                    iType = (int)RowStructType.Vector3Dim;
                }
                else if (tag is Kernel.Tag.TagManager)
                {
                    iType = (int)RowStructType.DataType;
                }
            }

            return Task.FromResult(new GetRowStructTypeFromTagNameReply()
            {
                RowStructType = iType
            });
        }

        /// <summary>
        /// TagManager's validation result is returned unchanged in Error. The request flags are
        /// passed in the order IsValidTag declares them.
        /// </summary>
        public override Task<IsValidTagReply> IsValidTag(IsValidTagRequest request, ServerCallContext context)
        {
            return Task.FromResult(new IsValidTagReply
            {
                Error = Kernel.Tag.TagManager.IsValidTag(request.TagName,request.Type,request.AdressesITag,request.AcceptTagIndex,request.AcceptsScreenTag,request.AcceptsDynamicVector)
            });
        }

        /// <summary>
        /// ColumnsPaths is copied to an array for the helper, and the field names it returns are
        /// added to the repeated MtvColumns field.
        /// </summary>
        public override Task<GetMTVColumnsFieldsReply> GetMTVColumnsFields(GetMTVColumnsFieldsRequest request, ServerCallContext context)
        {
            List<string> lstFields = MultiTagViewerHelper.GetMTVColumnsFields(request.DataSource, request.ColumnsPaths.ToArray());
            return Task.FromResult(new GetMTVColumnsFieldsReply()
            {
                MtvColumns = { lstFields }
            }); 
        }

        public override Task<GetMTVRowConfigurationReply> GetMTVRowConfiguration(GetMTVRowConfigurationRequest request, ServerCallContext context)
        {
            // Builds the viewer rows from the data source, the column paths and LastIndex. The
            // resulting config object is then converted to its protobuf form before it goes into
            // the reply.
            MultiTagViewerConfig MTVConfig = MultiTagViewerHelper.GenerateMTVRows(request.DataSource, request.ColumnsPaths.ToArray(), request.LastIndex);
            MultiTagViewerConfigProto mtvProto = ConvertProtobuf.ConvertMultiTagViewerConfigToProto(MTVConfig);
            return Task.FromResult(new GetMTVRowConfigurationReply()
            {
                Config = mtvProto
            });
        }

        /// <summary>
        /// The name is upper-cased before the lookup, so "pumps" and "PUMPS" give the same answer.
        /// A match happens only for keys stored in upper case in Managers.
        /// </summary>
        public override Task<IsManagerValidReply> IsManagerValid(IsManagerValidRequest request, ServerCallContext context)
        {            
            return Task.FromResult(new IsManagerValidReply
            {
                IsValid = Kernel.Tag.TagManager.Managers.ContainsKey(request.ManagerName.ToUpper())
            });
        }
      
        public override Task<RemoveManagerReply> RemoveManager(RemoveManagerRequest request, ServerCallContext context)
        {
            // Passes the name and the Udt value to TagManager and returns an empty reply. An
            // exception from RemoveManager is not caught here.
            Kernel.Tag.TagManager.RemoveManager(request.Name, request.Udt, true);
            return Task.FromResult(new RemoveManagerReply
            {

            });
        }
      
        /// <summary>
        /// Clients are refused only when the redundancy status is NotConfigured. Every other server
        /// status allows a connection.
        /// </summary>
        public override Task<CanConnectReply> CanConnect(CanConnectRequest request, ServerCallContext context)
        {
            bool bCanConnect = true;
            if (Kernel.Helpers.RedundancyHelper.ServerStatus == Kernel.Helpers.RedundancyHelper.StatusOfServer.NotConfigured)
            {
                bCanConnect = false;
            }
            return Task.FromResult(new CanConnectReply
            {
                CanConnectToServer = bCanConnect
            });
        }

        // The greeting Kernel's TagsClientEngine sends once it has made its client.
        public override Task<HelloReply> SayHello(HelloRequest request, ServerCallContext context) => Task.FromResult(new HelloReply());

        /// <summary>
        /// The length comes straight from SVTags for the named tag. No error handling is done here.
        /// </summary>
        public override Task<DynamicLengthReply> DynamicLength(DynamicLengthRequest request, ServerCallContext context)
        {
            return Task.FromResult(new DynamicLengthReply
            {
                Length = SVTags.DynamicLength(request.TagName)
            });            
        }

        /// <summary>
        /// Looks for the vector by its upper-cased name. If it exists, the flag is set, clients are
        /// told, and a background thread is started. The reply then returns at once, before the
        /// clearing has finished.
        /// </summary>
        public override Task<ClearDynamicVectorReply> ClearDynamicVector(ClearDynamicVectorRequest request, ServerCallContext context)
        {
            if (Kernel.Tag.TagManager.m_dDynVectors.ContainsKey(request.VectorName.ToUpper()))
            {
                // This is set before clients are notified and the thread starts, so it is already
                // true for the whole time the clear runs.
                m_bPendingClearDynVector = true;
                // Clients receive the name as the request spelled it, not the upper-cased key used
                // for the lookup.
                SendActionInfoToClients(new string[] { request.VectorName }, ActionType.TagMemberRemoved);
                // Each call replaces the thread stored in clearDynamicVectorThread, so that field
                // refers only to the most recently started clear.
                clearDynamicVectorThread = new Thread(AsyncClearDynamicVector);
                // The thread argument is an object array in the order name, IsRemovingTun,
                // CanPauseUnpause. AsyncClearDynamicVector must unpack it in the same order.
                clearDynamicVectorThread.Start(new object[] { request.VectorName, request.IsRemovingTun, request.CanPauseUnpause });
            }
            else
            {
                // An unknown vector name is logged as an error with a localized message. The
                // client still gets an empty reply, with nothing to show that no clear was
                // started.
                string sMessageErr = string.Format(ConfigSuite.Internationalization.StringTable.TagsService_TagIsNotDynamicVector, request.VectorName);
                Kernel.Helpers.RuntimeLogger.Log(MessageSeverity.Error, Kernel.Messages.RuntimeSource.Tags, sMessageErr);
            }
            return Task.FromResult(new ClearDynamicVectorReply { });
        }

        #endregion
    }
}
