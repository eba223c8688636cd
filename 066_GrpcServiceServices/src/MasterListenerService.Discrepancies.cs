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

            if(RedundancyHelper.MasterInfo == null)
                RedundancyHelper.MasterInfo = new MasterInfo(projInfo, request.MasterIP, request.MasterPort);
            else
            {
                RedundancyHelper.MasterInfo.ProjInfo = projInfo;
                RedundancyHelper.MasterInfo.MasterIP = request.MasterIP;
                RedundancyHelper.MasterInfo.MasterPort = request.MasterPort;
            }

            AGhyJc1Ify0();

            var tag = TagManager.GetSystemTag("RedundancyActivated");
            if (tag != null)
            {
                tag.Value.Value = true;

                var tagTime = TagManager.GetSystemTag("RedundancyActivatedTime");
                if (tagTime != null)
                    tagTime.Value.Value = DateTime.Now;
            }

            return Task.FromResult(new SetMasterServerReply());
        }

        #region GetDiscrepantHistory
        private static GetDiscrepantHistoryHandler zY7yQO3dg13 { get => GetDiscrepantHistory; set => GetDiscrepantHistory = value; }

        //Define o evento a ser chamado pelo cliente
        private static Dictionary<string, List<HistoryItem>> InvokeOnGetDiscrepantHistory(List<string> tags, DateTime start, DateTime end)
            => zY7yQO3dg13 != null ? zY7yQO3dg13(tags, start, end) : new Dictionary<string, List<HistoryItem>>();

        public static void RegisterOnGetDiscrepantHistory(GetDiscrepantHistoryHandler handler)
        {
            if (zY7yQO3dg13 != null)
                UnregisterOnGetDiscrepantHistory(handler);

            zY7yQO3dg13 += handler;
        }

        public static void UnregisterOnGetDiscrepantHistory(GetDiscrepantHistoryHandler handler)
        {
            if (zY7yQO3dg13 == null)
                return;

            var delegates = zY7yQO3dg13.GetInvocationList();
            for (var i = 0; i < delegates.Length; i++)
            {
                var subs = delegates[i];
                if (subs.Method == handler.Method)
                    zY7yQO3dg13 -= handler;
            }
        }
        #endregion


        #region GetDiscrepantAlarm
        private static GetDiscrepantAlarmHandler quTyQvtViJd { get => GetDiscrepantAlarm; set => GetDiscrepantAlarm = value; }

        //Define o evento a ser chamado pelo cliente
        private static Dictionary<string, List<AlarmEngItem>> InvokeOnGetDiscrepantAlarm(List<string> tags, DateTime start, DateTime end)
            => quTyQvtViJd != null ? quTyQvtViJd(tags, start, end) : new Dictionary<string, List<AlarmEngItem>>();

        public static void RegisterOnGetDiscrepantAlarm(GetDiscrepantAlarmHandler handler)
        {
            if (quTyQvtViJd != null)
                UnregisterOnGetDiscrepantAlarm(handler);

            quTyQvtViJd += handler;
        }

        public static void UnregisterOnGetDiscrepantAlarm(GetDiscrepantAlarmHandler handler)
        {
            if (quTyQvtViJd == null)
                return;

            var delegates = quTyQvtViJd.GetInvocationList();
            for (var i = 0; i < delegates.Length; i++)
            {
                var subs = delegates[i];
                if (subs.Method == handler.Method)
                    quTyQvtViJd -= handler;
            }
        }
        #endregion

        #region GetDiscrepantEvent
        private static GetDiscrepantEventHandler T8NyQfri4Rr { get => GetDiscrepantEvent; set => GetDiscrepantEvent = value; }

        //Define o evento a ser chamado pelo cliente
        private static List<EventEngItem> InvokeOnGetDiscrepantEvents(List<string> tags, DateTime start, DateTime end)
            => T8NyQfri4Rr != null ? T8NyQfri4Rr(start, end) : new List<EventEngItem>();

        public static void RegisterOnGetDiscrepantEvent(GetDiscrepantEventHandler handler)
        {
            if (T8NyQfri4Rr != null)
                UnregisterOnGetDiscrepantEvent(handler);

            T8NyQfri4Rr += handler;
        }

        public static void UnregisterOnGetDiscrepantEvent(GetDiscrepantEventHandler handler)
        {
            if (T8NyQfri4Rr == null)
                return;

            var delegates = T8NyQfri4Rr.GetInvocationList();
            for (var i = 0; i < delegates.Length; i++)
            {
                var subs = delegates[i];
                if (subs.Method == handler.Method)
                    T8NyQfri4Rr -= handler;
            }
        }
        #endregion

        public override Task<StopRedundancyServerReply> StopRedundancyServer(StopRedundancyServerRequest request, ServerCallContext context)
        {
            DateTime dtStop = new DateTime(0);
            try
            {
                ITag tag = TagManager.GetSystemTag("ActivatedTime");
                if (tag != null)
                    DateTime.TryParse(tag.Value.Value.ToString(), out dtStop);

                if (request.ClearRedundancy)
                    LsYyJ2SBiGc();

                EndSlaveServices();

                tag.Value.Value = new DateTime(0);

            }   
            catch { }

            return Task.FromResult(new StopRedundancyServerReply { DateTimeStopped = Timestamp.FromDateTime(dtStop.ToUniversalTime()) });
        }

        public override Task<HasMasterConfiguredReply> HasMasterConfigured(HasMasterConfiguredRequest request, ServerCallContext context)
        {
            var master = new Dictionary<string, int>();
            if (RedundancyHelper.MasterInfo != null && RedundancyHelper.MasterInfo.ProjInfo != null)
                master.Add(RedundancyHelper.MasterInfo.ProjInfo.ProjectID.ToString(), RedundancyHelper.MasterInfo.ProjInfo.ProjectVersion);

            return Task.FromResult(new HasMasterConfiguredReply { MasterConfig = { master } });
        }

        #region Shutdown server

        private void EndSlaveServices()
        {
            try
            {
                DBpyJEwJcYp();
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
