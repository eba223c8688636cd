/*
 * Exposes tag alarms, alarm queries, tag classification, multi-tag viewer setup, manager checks
 * and dynamic vector clearing as gRPC calls, each handler passing request fields to SVAlarms,
 * TagManager, MultiTagViewerHelper, SVTags or RedundancyHelper and wrapping the result in its
 * reply. The alarm enable and disable handlers run synchronously and return empty replies. The
 * query handlers turn the optional alarm type list and start timestamp into local values, and on
 * any exception they reply with an empty list, zero or an empty string. Ack instead turns failures
 * into a gRPC Internal error. ClearDynamicVector sets the class fields clearInProgress and
 * workerThread, then does the clearing on a new thread, so its reply can arrive before the vector
 * is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using ZentaDex.Libs;
using ServiceCommonTypes.Tags;

namespace GrpcService.Services;

public partial class TagsService : GrpcProto.Protos.Tags.TagsBase {

    #region Alarm Methods

    /// <summary>
    /// Passes the tag, limit, message and priority to SVAlarms. Nothing is caught here, so an
    /// exception from SVAlarms reaches the caller as a failed call rather than an empty reply.
    /// </summary>
    public override Task<EnableLoLoExReply> EnableLoLoEx(EnableLoLoExRequest request, ServerCallContext context) {

        SVAlarms.EnableLoLo(request.Tag, request.Limit, request.Message, request.Priority);
        return Task.FromResult(new EnableLoLoExReply());
    }


    public override Task<DisableLoLoReply> DisableLoLo(DisableLoLoRequest request, ServerCallContext context) {

        SVAlarms.DisableLoLo(request.Tag);
        return Task.FromResult(new DisableLoLoReply());
    }

    /// <summary>
    /// The plain variants call the SVAlarms overload without message and priority, while each "Ex"
    /// variant passes both through unchanged.
    /// </summary>
    public override Task<EnableLoReply> EnableLo(EnableLoRequest request, ServerCallContext context) {

        SVAlarms.EnableLo(request.Tag, request.Limit);
        return Task.FromResult(new EnableLoReply());
    }

    public override Task<EnableLoExReply> EnableLoEx(EnableLoExRequest request, ServerCallContext context) {

        SVAlarms.EnableLo(request.Tag, request.Limit, request.Message, request.Priority);
        return Task.FromResult(new EnableLoExReply());
    }

    public override Task<DisableLoReply> DisableLo(DisableLoRequest request, ServerCallContext context) {

        SVAlarms.DisableLo(request.Tag);
        return Task.FromResult(new DisableLoReply());
    }

    public override Task<EnableHiHiReply> EnableHiHi(EnableHiHiRequest request, ServerCallContext context) {

        SVAlarms.EnableHiHi(request.Tag, request.Limit);
        return Task.FromResult(new EnableHiHiReply());
    }


    public override Task<EnableHiHiExReply> EnableHiHiEx(EnableHiHiExRequest request, ServerCallContext context) {

        SVAlarms.EnableHiHi(request.Tag, request.Limit, request.Message, request.Priority);
        return Task.FromResult(new EnableHiHiExReply());
    }

    public override Task<DisableHiHiReply> DisableHiHi(DisableHiHiRequest request, ServerCallContext context) {

        SVAlarms.DisableHiHi(request.Tag);
        return Task.FromResult(new DisableHiHiReply());
    }

    public override Task<EnableHiReply> EnableHi(EnableHiRequest request, ServerCallContext context) {

        SVAlarms.EnableHi(request.Tag, request.Limit);
        return Task.FromResult(new EnableHiReply());
    }

    public override Task<EnableHiExReply> EnableHiEx(EnableHiExRequest request, ServerCallContext context) {

        SVAlarms.EnableHi(request.Tag, request.Limit, request.Message, request.Priority);
        return Task.FromResult(new EnableHiExReply());
    }

    public override Task<DisableHiReply> DisableHi(DisableHiRequest request, ServerCallContext context) {

        SVAlarms.DisableHi(request.Tag);
        return Task.FromResult(new DisableHiReply());
    }

    /// <summary>
    /// Deviation alarms take a variance and a TimeToLevelUp value in place of a single limit. Both
    /// are passed straight through.
    /// </summary>
    public override Task<EnableDeviationReply> EnableDeviation(EnableDeviationRequest request, ServerCallContext context) {

        SVAlarms.EnableDeviation(request.Tag, request.Variance, request.TimeToLevelUp);
        return Task.FromResult(new EnableDeviationReply());
    }

    public override Task<EnableDeviationExReply> EnableDeviationEx(EnableDeviationExRequest request, ServerCallContext context) {

        SVAlarms.EnableDeviation(request.Tag, request.Variance, request.TimeToLevelUp, request.Message, request.Priority);
        return Task.FromResult(new EnableDeviationExReply());
    }

    public override Task<DisableDeviationReply> DisableDeviation(DisableDeviationRequest request, ServerCallContext context) {

        SVAlarms.DisableDeviation(request.Tag);
        return Task.FromResult(new DisableDeviationReply());
    }

    /// <summary>
    /// Watchdog alarms take only a time value besides the tag.
    /// </summary>
    public override Task<EnableWatchDogReply> EnableWatchDog(EnableWatchDogRequest request, ServerCallContext context) {

        SVAlarms.EnableWatchDog(request.Tag, request.Time);
        return Task.FromResult(new EnableWatchDogReply());
    }

    public override Task<EnableWatchDogExReply> EnableWatchDogEx(EnableWatchDogExRequest request, ServerCallContext context) {

        SVAlarms.EnableWatchDog(request.Tag, request.Time, request.Message, request.Priority);
        return Task.FromResult(new EnableWatchDogExReply());
    }

    public override Task<DisableWatchDogReply> DisableWatchDog(DisableWatchDogRequest request, ServerCallContext context) {

        SVAlarms.DisableWatchDog(request.Tag);
        return Task.FromResult(new DisableWatchDogReply());
    }

    /// <summary>
    /// Freeze alarms take a deadband and a time. The order of arguments matches the SVAlarms
    /// overloads.
    /// </summary>
    public override Task<EnableFreezeReply> EnableFreeze(EnableFreezeRequest request, ServerCallContext context) {

        SVAlarms.EnableFreeze(request.Tag, request.Deadband, request.Time);
        return Task.FromResult(new EnableFreezeReply());
    }

    public override Task<EnableFreezeExReply> EnableFreezeEx(EnableFreezeExRequest request, ServerCallContext context) {

        SVAlarms.EnableFreeze(request.Tag, request.Deadband, request.Time, request.Message, request.Priority);
        return Task.FromResult(new EnableFreezeExReply());
    }

    public override Task<DisableFreezeReply> DisableFreeze(DisableFreezeRequest request, ServerCallContext context) {

        SVAlarms.DisableFreeze(request.Tag);
        return Task.FromResult(new DisableFreezeReply());
    }

    /// <summary>
    /// Boolean alarms need no limit, so only the tag is sent, plus message and priority in the Ex
    /// form.
    /// </summary>
    public override Task<EnableBooleanTrueReply> EnableBooleanTrue(EnableBooleanTrueRequest request, ServerCallContext context) {

        SVAlarms.EnableBooleanTrue(request.Tag);
        return Task.FromResult(new EnableBooleanTrueReply());
    }

    public override Task<EnableBooleanTrueExReply> EnableBooleanTrueEx(EnableBooleanTrueExRequest request, ServerCallContext context) {

        SVAlarms.EnableBooleanTrue(request.Tag, request.Message, request.Priority);
        return Task.FromResult(new EnableBooleanTrueExReply());
    }

    public override Task<DisableBooleanTrueReply> DisableBooleanTrue(DisableBooleanTrueRequest request, ServerCallContext context) {

        SVAlarms.DisableBooleanTrue(request.Tag);
        return Task.FromResult(new DisableBooleanTrueReply());
    }

    public override Task<EnableBooleanFalseReply> EnableBooleanFalse(EnableBooleanFalseRequest request, ServerCallContext context) {

        SVAlarms.EnableBooleanFalse(request.Tag);
        return Task.FromResult(new EnableBooleanFalseReply());
    }

    public override Task<EnableBooleanFalseExReply> EnableBooleanFalseEx(EnableBooleanFalseExRequest request, ServerCallContext context) {

        SVAlarms.EnableBooleanFalse(request.Tag, request.Message, request.Priority);
        return Task.FromResult(new EnableBooleanFalseExReply());
    }

    public override Task<DisableBooleanFalseReply> DisableBooleanFalse(DisableBooleanFalseRequest request, ServerCallContext context) {

        SVAlarms.DisableBooleanFalse(request.Tag);
        return Task.FromResult(new DisableBooleanFalseReply());
    }

    /// <summary>
    /// Starts from an empty list, so any failure inside the try block, in conversion or in
    /// TagManager, yields a reply with no tag names instead of an error.
    /// </summary>
    public override Task<GetAllAlarmedTagsReply> GetAllAlarmedTags(GetAllAlarmedTagsRequest request, ServerCallContext context) {

        var alarmedTags = new List<string>();

        try {
            // A null alarm type list is passed on as null rather than as an empty list.
            var alarmTypes = (request.AlarmTypes == null) ? null : request.AlarmTypes.ToList();
            // Timestamp.ToDateTime gives a UTC DateTime and ToLocalTime shifts it to server local
            // time. For example, 12:00Z on a server at UTC+2 reaches TagManager as 14:00. A
            // missing timestamp becomes a null start date.
            var startDate = (request.StartDate == null) ? (DateTime?)null : request.StartDate.ToDateTime().ToLocalTime();

            alarmedTags = TagManager.GetAllAlarmedTags(startDate, alarmTypes, request.State);
        } catch {
            // ignored
        }

        // The collection initializer adds every returned name to the repeated TagNames field.
        return Task.FromResult(new GetAllAlarmedTagsReply {
            TagNames = {alarmedTags}
        });
    }

    /// <summary>
    /// Same flow as GetAllAlarmedTags but asks TagManager for acknowledged tags. Errors also give
    /// an empty list.
    /// </summary>
    public override Task<GetAllAcknowledgedTagsReply> GetAllAcknowledgedTags(GetAllAcknowledgedTagsRequest request, ServerCallContext context) {

        var acknowledgedTags = new List<string>();

        try {
            var alarmTypes = (request.AlarmTypes == null) ? null : request.AlarmTypes.ToList();
            var startDate = (request.StartDate == null) ? (DateTime?)null : request.StartDate.ToDateTime().ToLocalTime();

            acknowledgedTags = TagManager.GetAllAcknowledgedTags(startDate, alarmTypes, request.State);
        } catch {
            // ignored
        }

        return Task.FromResult(new GetAllAcknowledgedTagsReply {
            TagNames = {acknowledgedTags}
        });
    }

    /// <summary>
    /// Same flow again for normalized tags, with the same empty result on failure.
    /// </summary>
    public override Task<GetAllNormalizedTagsReply> GetAllNormalizedTags(GetAllNormalizedTagsRequest request, ServerCallContext context) {

        var normalizedTags = new List<string>();

        try {
            var alarmTypes = (request.AlarmTypes == null) ? null : request.AlarmTypes.ToList();
            var startDate = (request.StartDate == null) ? (DateTime?)null : request.StartDate.ToDateTime().ToLocalTime();

            normalizedTags = TagManager.GetAllNormalizedTags(startDate, alarmTypes, request.State);
        } catch {
            // ignored
        }

        return Task.FromResult(new GetAllNormalizedTagsReply {
            TagNames = {normalizedTags}
        });
    }

    /// <summary>
    /// Counts the list from GetAllAlarmedTags. A failure returns 0, which the client cannot tell
    /// apart from "no alarmed tags".
    /// </summary>
    public override Task<GetAlarmedTagsNumberReply> GetAlarmedTagsNumber(GetAlarmedTagsNumberRequest request, ServerCallContext context) {

        int number = 0;

        try {
            var alarmTypes = (request.AlarmTypes == null) ? null : request.AlarmTypes.ToList();
            var startDate = (request.StartDate == null) ? (DateTime?)null : request.StartDate.ToDateTime().ToLocalTime();

            number = TagManager.GetAllAlarmedTags(startDate, alarmTypes, request.State).Count;
        } catch {
            // ignored
        }

        return Task.FromResult(new GetAlarmedTagsNumberReply {
            Number = number
        });
    }

    /// <summary>
    /// Counts acknowledged tags the same way, with 0 on failure.
    /// </summary>
    public override Task<GetAcknowledgedTagsNumberReply> GetAcknowledgedTagsNumber(GetAcknowledgedTagsNumberRequest request, ServerCallContext context) {

        int number = 0;

        try {
            var alarmTypes = (request.AlarmTypes == null) ? null : request.AlarmTypes.ToList();
            var startDate = (request.StartDate == null) ? (DateTime?)null : request.StartDate.ToDateTime().ToLocalTime();

            number = TagManager.GetAllAcknowledgedTags(startDate, alarmTypes, request.State).Count;
        } catch {
            // ignored
        }

        return Task.FromResult(new GetAcknowledgedTagsNumberReply {
            Number = number
        });
    }

    /// <summary>
    /// Counts normalized tags the same way, with 0 on failure.
    /// </summary>
    public override Task<GetNormalizedTagsNumberReply> GetNormalizedTagsNumber(GetNormalizedTagsNumberRequest request, ServerCallContext context) {

        int number = 0;

        try {
            var alarmTypes = (request.AlarmTypes == null) ? null : request.AlarmTypes.ToList();
            var startDate = (request.StartDate == null) ? (DateTime?)null : request.StartDate.ToDateTime().ToLocalTime();

            number = TagManager.GetAllNormalizedTags(startDate, alarmTypes, request.State).Count;
        } catch {
            // ignored
        }

        return Task.FromResult(new GetNormalizedTagsNumberReply {
            Number = number
        });
    }

    /// <summary>
    /// An empty status string is what the client gets when the lookup throws.
    /// </summary>
    public override Task<GetTagAlarmStatusReply> GetTagAlarmStatus(GetTagAlarmStatusRequest request, ServerCallContext context) {

        string status = "";

        try {
            status = TagManager.GetTagAlarmStatus(request.TagName, request.AlarmType);
        } catch {
            // ignored
        }

        return Task.FromResult(new GetTagAlarmStatusReply {
            Status = status
        });
    }

    /// <summary>
    /// Returns the alarm types of one tag that are in the requested state. Errors give an empty
    /// list.
    /// </summary>
    public override Task<GetTagAlarmsByStateReply> GetTagAlarmsByState(GetTagAlarmsByStateRequest request, ServerCallContext context) {

        var alarms = new List<string>();

        try {
            alarms = TagManager.GetTagAlarmsByState(request.TagName, request.State);
        } catch {
            // ignored
        }

        return Task.FromResult(new GetTagAlarmsByStateReply {
            AlarmTypes = {alarms}
        });
    }

    /// <summary>
    /// Unlike the query handlers, this one reports failures to the caller.
    /// </summary>
    public override Task<AckReply> Ack(AckRequest request, ServerCallContext context) {

        try {
            // Errors are reported to the client as a gRPC error. An empty reply means the
            // acknowledgement took effect.
            TagManager.Ack(request.TagName, request.AlarmTypes.ToList());
        } catch (Exception ex) {
            // Only the exception message is sent to the client, under StatusCode.Internal. The
            // conversion of AlarmTypes is inside the try block, so a failure there is reported the
            // same way.
            throw new RpcException(new Status(StatusCode.Internal, ex.Message));
        }

        return Task.FromResult(new AckReply());
    }

    #endregion


    #region MTV Methods

    /// <summary>
    /// Classifies a tag name into a TagType code. -1 stays in place when nothing matches.
    /// </summary>
    public override Task<GetRowStructTypeFromTagNameReply> GetRowStructTypeFromTagName(GetRowStructTypeFromTagNameRequest request, ServerCallContext context) {

        var rowStructType = -1;

        var tmpTagName = request.TagName;

        // Names are looked up with a leading '@'. For example, "Tank1" becomes "@Tank1", and
        // "@Tank1" is left as it is.
        if (!tmpTagName.StartsWith('@'.ToString()))
            tmpTagName = "@" + tmpTagName;

        List<string> operators = new() {
            "+", "-", "*", "/"
        };

        // Any arithmetic operator marks the name as a formula. A runtime tag found below overrides
        // this, so "@Tank-1" is Formula only if no such tag resolves.
        if (operators.Any(s => tmpTagName.Contains(s)))
            rowStructType = (int)TagType.Formula;


        var myTag = TagManager.GetRuntimeTagFromTagName(tmpTagName);
        // Dummy tags keep whatever value was set above, either -1 or Formula.
        if (myTag != null && !TagManager.IsDummyTag((ITypeString)myTag)) {
            // ITag is tested before the vector and manager types, so an object that is also an
            // ITag is always classed as SVTag or Property.
            if (myTag is ITag) {
                // A dotted name is a Property only when the property lookup also resolves.
                // Otherwise, for example when the dot is part of the tag name, it is treated as a
                // plain SVTag.
                if (tmpTagName.Contains('.') && TagManager.GetRuntimeTagPropertyFromTagName(tmpTagName, false) != null)
                    rowStructType = (int)TagType.Property;
                else
                    rowStructType = (int)TagType.SVTag;
            } else if (myTag is DynamicVector) {
                rowStructType = (int)TagType.DynamicVector;
            } else if (myTag is Vector1Dim) {
                rowStructType = (int)TagType.Vector1Dim;
            } else if (myTag is Vector2Dim) {
                rowStructType = (int)TagType.Vector2Dim;
            } else if (myTag is Vector3Dim) {
                rowStructType = (int)TagType.Vector3Dim;
            } else if (myTag is TagManager) {
                // A resolved TagManager instance stands for a user-defined type, reported as Udt.
                rowStructType = (int)TagType.Udt;
            }
        }
        return Task.FromResult(new GetRowStructTypeFromTagNameReply {
            RowStructType = rowStructType
        });
    }


    /// <summary>
    ///     Check if the tag is a valid tag
    /// </summary>
    public override Task<IsValidTagReply> IsValidTag(IsValidTagRequest request, ServerCallContext context) {

        // The flags from the request are forwarded unchanged, and TagManager's error string is
        // returned as it is.
        var error = TagManager.IsValidTag(request.TagName, request.Type, request.AdressesITag, request.AcceptTagIndex, request.AcceptsScreenTag, request.AcceptsDynamicVector);
        return Task.FromResult(new IsValidTagReply() {
            Error = error
        });
    }

    public override Task<GetMTVColumnsFieldsReply> GetMTVColumnsFields(GetMTVColumnsFieldsRequest request, ServerCallContext context) {
        // The repeated ColumnsPaths field is copied to an array for the helper, and the column
        // fields it returns are added to the reply.
        var mtvColumns = MultiTagViewerHelper.GetMTVColumnsFields(request.DataSource, request.ColumnsPaths.ToArray());

        return Task.FromResult(new GetMTVColumnsFieldsReply() {
            MtvColumns = {mtvColumns}
        });
    }

    public override Task<GetMTVRowConfigurationReply> GetMTVRowConfiguration(GetMTVRowConfigurationRequest request, ServerCallContext context) {

        // Builds the row configuration from the data source, column paths and LastIndex. The next
        // line converts it to its protobuf form for the reply.
        var config = MultiTagViewerHelper.GenerateMTVRows(request.DataSource, request.ColumnsPaths.ToArray(), request.LastIndex);
        var cfg = ConvertProtobuf.ConvertMultiTagViewerConfigToProto(config);
        return Task.FromResult(new GetMTVRowConfigurationReply {
            Config = cfg
        });
    }

    #endregion

    /// <summary>
    ///     Check that the manager exists
    /// </summary>
    public override Task<IsManagerValidReply> IsManagerValid(IsManagerValidRequest request, ServerCallContext context) {
        // Managers are looked up by upper-cased name, so the check ignores the case of the name
        // that is sent. ToUpper uses the current culture.
        return Task.FromResult(new IsManagerValidReply {
            IsValid = TagManager.Managers.ContainsKey(request.ManagerName.ToUpper())
        });
    }

    /// <summary>
    ///     Remove the manager
    /// </summary>
    public override Task<RemoveManagerReply> RemoveManager(RemoveManagerRequest request, ServerCallContext context) {
        // Passes the name, the Udt field and true to TagManager.RemoveManager, and always returns
        // an empty reply.
        TagManager.RemoveManager(request.Name, request.Udt, true);

        return Task.FromResult(new RemoveManagerReply());
    }

    public override Task<CanConnectReply> CanConnect(CanConnectRequest request, ServerCallContext context) {

        var canConnect = true;

        // Only the Standby status refuses connections. Every other redundancy status leaves
        // canConnect true.
        if (RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.Standby) {
            canConnect = false;
        }

        return Task.FromResult(new CanConnectReply {
            CanConnectToServer = canConnect
        });
    }

    /// <summary>
    ///     Get the length of the dynamic vector
    /// </summary>
    public override Task<DynamicLengthReply> DynamicLength(DynamicLengthRequest request, ServerCallContext context) {
        // Returns the length reported by SVTags for the named dynamic vector.
        return Task.FromResult(new DynamicLengthReply {
            Length = SVTags.DynamicLength(request.TagName)
        });
    }

    /// <summary>
    ///     Clear both index and value from the dynamic vector
    /// </summary>
    public override Task<ClearDynamicVectorReply> ClearDynamicVector(ClearDynamicVectorRequest request, ServerCallContext context) {

        // The lookup uses the upper-cased vector name, as IsManagerValid does for managers.
        if (TagManager.m_dDynVectors.ContainsKey(request.VectorName.ToUpper())) {
            // The flag is set before clients are notified and before the thread starts, so it is
            // already true while the clear runs in the background.
            clearInProgress = true;
            // Clients receive an Info action for this vector before the clearing begins.
            SendActionInfoToClients(new[] { request.VectorName }, ActionType.Info);

            // Each call creates a new thread and overwrites workerThread, so the field refers only
            // to the most recent clear.
            workerThread = new Thread(ClearDynamicVectorInBackground);
            // The background routine gets one object array, and it must read the vector name,
            // IsRemovingTun and CanPauseUnpause in this order.
            workerThread.Start(new object[] { request.VectorName, request.IsRemovingTun, request.CanPauseUnpause });
        } else {
            // An unknown vector is only logged as an error. The reply below is still empty, so the
            // caller gets the same answer as on success.
            var message = string.Format(StringTable.TagsService_TagIsNotDynamicVector, request.VectorName);
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
        }

        // The reply is sent right away, without waiting for the background clear to finish.
        return Task.FromResult(new ClearDynamicVectorReply());
    }
}
