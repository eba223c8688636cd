/*
 * Runs the slave side of a gRPC redundancy link. A master registers its project and address, which
 * are stored in the shared RedundancyHelper.MasterInfo and flagged through system tags. A stop
 * call later ends the slave services and returns the time read from the "ActivatedTime" tag. Three
 * pairs of static register and unregister methods manage the history, alarm and event discrepancy
 * callbacks. Their InvokeOn wrappers call those callbacks and return empty collections when none
 * is attached.
 */
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using GrpcProto.Protos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.History;
using Kernel.ProjectInfo;
using Kernel.Tag;

namespace GrpcService.Services
{
    public partial class MasterListenerService : MasterListener.MasterListenerBase
    {
        public override Task<SetMasterServerReply> SetMasterServer(SetMasterServerRequest request, ServerCallContext context)
        {
            var projInfo = new ProjectInfo(request.Project.ProjectId, request.Project.ProjectName, request.Project.ProjectVersion);

            // MasterInfo is built only on first use and afterwards updated field by field, so any
            // code already holding that object sees the new master.
            if(RedundancyHelper.MasterInfo == null)
                RedundancyHelper.MasterInfo = new MasterInfo(projInfo, request.MasterIP, request.MasterPort);
            else
            {
                RedundancyHelper.MasterInfo.ProjInfo = projInfo;
                RedundancyHelper.MasterInfo.MasterIP = request.MasterIP;
                RedundancyHelper.MasterInfo.MasterPort = request.MasterPort;
            }

            // Redundancy is activated before the status tags are written, so the tags change only
            // after that call returns.
            HandleActivateRedundancy();

            var tag = TagManager.GetSystemTag("RedundancyActivated");
            if (tag != null)
            {
                // The activation time is written only inside this branch, so it is never set
                // unless the "RedundancyActivated" tag exists.
                tag.Value.Value = true;

                var tagTime = TagManager.GetSystemTag("RedundancyActivatedTime");
                if (tagTime != null)
                    tagTime.Value.Value = DateTime.Now;
            }

            return Task.FromResult(new SetMasterServerReply());
        }

        #region GetDiscrepantHistory

        //Define o evento a ser chamado pelo cliente
        private static Dictionary<string, List<HistoryItem>> InvokeOnGetDiscrepantHistory(List<string> tags, DateTime start, DateTime end)
            => GetDiscrepantHistory != null ? GetDiscrepantHistory(tags, start, end) : new Dictionary<string, List<HistoryItem>>();

        public static void RegisterOnGetDiscrepantHistory(GetDiscrepantHistoryHandler handler)
        {
            // A registered delegate with the same method triggers a removal first, so registering
            // the same delegate twice still leaves one copy and the callback runs once per invoke.
            if (GetDiscrepantHistory != null)
                UnregisterOnGetDiscrepantHistory(handler);

            GetDiscrepantHistory += handler;
        }

        public static void UnregisterOnGetDiscrepantHistory(GetDiscrepantHistoryHandler handler)
        {
            if (GetDiscrepantHistory == null)
                return;

            // Delegates are matched on their Method only, and each match runs "-=" with the given
            // handler, which removes one matching entry from the chain.
            var delegates = GetDiscrepantHistory.GetInvocationList();
            for (var i = 0; i < delegates.Length; i++)
            {
                var subs = delegates[i];
                if (subs.Method == handler.Method)
                    GetDiscrepantHistory -= handler;
            }
        }
        #endregion


        #region GetDiscrepantAlarm

        //Define o evento a ser chamado pelo cliente
        private static Dictionary<string, List<AlarmEngItem>> InvokeOnGetDiscrepantAlarm(List<string> tags, DateTime start, DateTime end)
            => GetDiscrepantAlarm != null ? GetDiscrepantAlarm(tags, start, end) : new Dictionary<string, List<AlarmEngItem>>();

        public static void RegisterOnGetDiscrepantAlarm(GetDiscrepantAlarmHandler handler)
        {
            // This does the same duplicate guard as the history registration, for alarm handlers.
            if (GetDiscrepantAlarm != null)
                UnregisterOnGetDiscrepantAlarm(handler);

            GetDiscrepantAlarm += handler;
        }

        public static void UnregisterOnGetDiscrepantAlarm(GetDiscrepantAlarmHandler handler)
        {
            if (GetDiscrepantAlarm == null)
                return;

            var delegates = GetDiscrepantAlarm.GetInvocationList();
            for (var i = 0; i < delegates.Length; i++)
            {
                var subs = delegates[i];
                if (subs.Method == handler.Method)
                    GetDiscrepantAlarm -= handler;
            }
        }
        #endregion

        #region GetDiscrepantEvent

        //Define o evento a ser chamado pelo cliente
        private static List<EventEngItem> InvokeOnGetDiscrepantEvents(List<string> tags, DateTime start, DateTime end)
            => GetDiscrepantEvent != null ? GetDiscrepantEvent(start, end) : new List<EventEngItem>();

        public static void RegisterOnGetDiscrepantEvent(GetDiscrepantEventHandler handler)
        {
            // This does the same duplicate guard for event handlers, whose callback takes only the
            // time range.
            if (GetDiscrepantEvent != null)
                UnregisterOnGetDiscrepantEvent(handler);

            GetDiscrepantEvent += handler;
        }

        public static void UnregisterOnGetDiscrepantEvent(GetDiscrepantEventHandler handler)
        {
            if (GetDiscrepantEvent == null)
                return;

            var delegates = GetDiscrepantEvent.GetInvocationList();
            for (var i = 0; i < delegates.Length; i++)
            {
                var subs = delegates[i];
                if (subs.Method == handler.Method)
                    GetDiscrepantEvent -= handler;
            }
        }
        #endregion

        public override Task<StopRedundancyServerReply> StopRedundancyServer(StopRedundancyServerRequest request, ServerCallContext context)
        {
            // DateTime(0) is the value returned when the tag is missing or its text does not
            // parse, because TryParse also yields that value on failure.
            DateTime dtStop = new DateTime(0);
            try
            {
                ITag tag = TagManager.GetSystemTag("ActivatedTime");
                if (tag != null)
                    DateTime.TryParse(tag.Value.Value.ToString(), out dtStop);

                // Master details are cleared only when the request asks for it, so a plain stop
                // keeps the configured master for a later restart.
                if (request.ClearRedundancy)
                    ClearMasterInfoRedundance();

                EndSlaveServices();

                // Writing DateTime(0) back returns the activation time to the same value used for
                // "not activated".
                tag.Value.Value = new DateTime(0);

            }   
            catch { }

            // The value is converted to UTC because protobuf Timestamps are defined in UTC. For
            // example, the default DateTime(0) becomes the earliest representable timestamp.
            return Task.FromResult(new StopRedundancyServerReply { DateTimeStopped = Timestamp.FromDateTime(dtStop.ToUniversalTime()) });
        }

        public override Task<HasMasterConfiguredReply> HasMasterConfigured(HasMasterConfiguredRequest request, ServerCallContext context)
        {
            var master = new Dictionary<string, int>();
            // The map holds at most one entry, keyed by the project ID as a string with the
            // project version as its value. It stays empty when no master or project info is
            // stored.
            if (RedundancyHelper.MasterInfo != null && RedundancyHelper.MasterInfo.ProjInfo != null)
                master.Add(RedundancyHelper.MasterInfo.ProjInfo.ProjectID.ToString(), RedundancyHelper.MasterInfo.ProjInfo.ProjectVersion);

            return Task.FromResult(new HasMasterConfiguredReply { MasterConfig = { master } });
        }

        #region Shutdown server

        /// <summary>
        /// Deactivation failures are logged here and not rethrown, so StopRedundancyServer still
        /// builds its reply.
        /// </summary>
        private void EndSlaveServices()
        {
            try
            {
                InvokeOnDeactivateRuntime();
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System,
                                     "MasterListenerService.Stop", ex);
            }
        }
        #endregion
    }
}
