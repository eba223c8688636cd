using ConfigSuite.ProjectSettings;
using GrpcProto.Protos;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.History;
using Kernel.ProjectInfo;
using Kernel.Tag;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GrpcService.Services
{
    // SERVIÇO QUE RECEBE AS CONFIGURAÇÕES DO SERVIDOR MASTER
    public partial class MasterListenerService : MasterListener.MasterListenerBase
    {

        private static void DetachHistoryHandler(GetDiscrepantHistoryHandler value)
        {
            GetDiscrepantHistoryHandler current = getDiscrepantHistoryHandler;
            GetDiscrepantHistoryHandler previous;
            do
            {
                previous = current;
                GetDiscrepantHistoryHandler updated = (GetDiscrepantHistoryHandler)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref getDiscrepantHistoryHandler, updated, previous);
            }
            while (current != previous);
        }

        private static void AttachAlarmHandler(GetDiscrepantAlarmHandler value)
        {
            GetDiscrepantAlarmHandler current = alarmHandler;
            GetDiscrepantAlarmHandler previous;
            do
            {
                previous = current;
                GetDiscrepantAlarmHandler updated = (GetDiscrepantAlarmHandler)Delegate.Combine(previous, value);
                current = Interlocked.CompareExchange(ref alarmHandler, updated, previous);
            }
            while (current != previous);
        }

        private static void DetachAlarmHandler(GetDiscrepantAlarmHandler value)
        {
            GetDiscrepantAlarmHandler current = alarmHandler;
            GetDiscrepantAlarmHandler previous;
            do
            {
                previous = current;
                GetDiscrepantAlarmHandler updated = (GetDiscrepantAlarmHandler)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref alarmHandler, updated, previous);
            }
            while (current != previous);
        }

        private static void AttachEventHandler(GetDiscrepantEventHandler value)
        {
            GetDiscrepantEventHandler current = eventHandler;
            GetDiscrepantEventHandler previous;
            do
            {
                previous = current;
                GetDiscrepantEventHandler updated = (GetDiscrepantEventHandler)Delegate.Combine(previous, value);
                current = Interlocked.CompareExchange(ref eventHandler, updated, previous);
            }
            while (current != previous);
        }

        private static void DetachEventHandler(GetDiscrepantEventHandler value)
        {
            GetDiscrepantEventHandler current = eventHandler;
            GetDiscrepantEventHandler previous;
            do
            {
                previous = current;
                GetDiscrepantEventHandler updated = (GetDiscrepantEventHandler)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref eventHandler, updated, previous);
            }
            while (current != previous);
        }


        /// <summary>
        /// Registra método que retorna uma lista de históricos discrepantes.
        /// </summary>
        /// <param name="handler">Delegate que representa o método que será chamado para retornar a lista de históricos discrepantes.</param>
        public static void RegisterOnGetDiscrepantHistory(GetDiscrepantHistoryHandler handler)
        {
            if (getDiscrepantHistoryHandler != null)
            {
                UnregisterOnGetDiscrepantHistory(handler);
            }
            AddGetDiscrepantHistoryListener(handler);
        }

        /// <summary>
        /// Remove o evento de retorno de históricos discrepantes. Remove o registro de um método 
        /// que retorna uma lista de históricos.
        /// </summary>
        /// <param name="handler">Handler a ser removido.</param>
        public static void UnregisterOnGetDiscrepantHistory(GetDiscrepantHistoryHandler handler)
        {
            if (getDiscrepantHistoryHandler != null)
            {
                Delegate[] subscribers = getDiscrepantHistoryHandler.GetInvocationList();

                for (int i = 0; i < subscribers.Length; i++)
                {
                    Delegate th = subscribers[i];
                    if (th.Method == handler.Method)
                    {
                        DetachHistoryHandler(handler);
                        return;
                    }
                }
            }
        }

        static Dictionary<string, List<HistoryItem>> QueryHistory(List<string> historyGroups, DateTime fromDate, DateTime toDate)
        {
            if (getDiscrepantHistoryHandler != null)
            {
                return getDiscrepantHistoryHandler(historyGroups, fromDate, toDate);
            }
            else
            {
                return new Dictionary<string, List<HistoryItem>>();
            }
        }


        /// <summary>
        /// Registra método que retorna uma lista de alarmes discrepantes.
        /// </summary>
        /// <param name="handler">Delegate que representa o método que será chamado para retornar a lista de alarmes discrepantes.</param>
        public static void RegisterOnGetDiscrepantAlarm(GetDiscrepantAlarmHandler handler)
        {
            if (alarmHandler != null)
            {
                UnregisterOnGetDiscrepantAlarm(handler);
            }
            AttachAlarmHandler(handler);
        }

        /// <summary>
        /// Remove o evento de retorno de alarmes discrepantes. Remove o registro de um método 
        /// que retorna uma lista de alarmes.
        /// </summary>
        /// <param name="handler">Handler a ser removido.</param>
        public static void UnregisterOnGetDiscrepantAlarm(GetDiscrepantAlarmHandler handler)
        {
            if (alarmHandler != null)
            {
                Delegate[] subscribers = alarmHandler.GetInvocationList();

                for (int i = 0; i < subscribers.Length; i++)
                {
                    Delegate th = subscribers[i];
                    if (th.Method == handler.Method)
                    {
                        DetachAlarmHandler(handler);
                        return;
                    }
                }
            }
        }

        static Dictionary<string, List<AlarmEngItem>> QueryAlarms(List<string> alarmGroups, DateTime fromDate, DateTime toDate)
        {
            if (alarmHandler != null)
            {
                return alarmHandler(alarmGroups, fromDate, toDate);
            }
            else
            {
                return new Dictionary<string, List<AlarmEngItem>>();
            }
        }



        /// <summary>
        /// Registra método que retorna uma lista de eventos discrepantes.
        /// </summary>
        /// <param name="handler">Delegate que representa o método que será chamado para retornar a lista de eventos discrepantes.</param>
        public static void RegisterOnGetDiscrepantEvent(GetDiscrepantEventHandler handler)
        {

            if (eventHandler != null)
            {
                UnregisterOnGetDiscrepantEvent(handler);
            }
            AttachEventHandler(handler);

        }

        /// <summary>
        /// Remove o evento de retorno de eventos discrepantes. Remove o registro de um método 
        /// que retorna uma lista de eventos.
        /// </summary>
        /// <param name="handler">Handler a ser removido.</param>
        public static void UnregisterOnGetDiscrepantEvent(GetDiscrepantEventHandler handler)
        {
            if(eventHandler != null)
            {
                Delegate[] subscribers = eventHandler.GetInvocationList();

                for (int i = 0; i < subscribers.Length; i++)
                {
                    Delegate th = subscribers[i];
                    if (th.Method == handler.Method)
                    {
                        DetachEventHandler(handler);
                        return;
                    }
                }
            }
        }

        static List<EventEngItem> QueryEvents(List<string> alarmGroups, DateTime fromDate, DateTime toDate)
        {
            if (eventHandler != null)
            {
                return eventHandler(fromDate, toDate);
            }
            else
            {
                return new List<EventEngItem>();
            }
        }




        // RECEBE AS CONFIGURAÇÕES DO MASTER PARA O SERVIDOR ESCRAVO CONFIGURAR A REDUNDANCIA
        public override Task<SetMasterServerReply> SetMasterServer(SetMasterServerRequest request, ServerCallContext context)
        {
            // CRIA OU ATUALIZA O OBJETO DE CONFIGURAÇÃO DA REDUNDANCIA
            // CRIA UM OBJETO COM OS DADOS DO PROJETO
            ProjectInfo projInfo = new ProjectInfo(
                request.Project.ProjectId,
                request.Project.ProjectName,
                request.Project.ProjectVersion);

            // SE A REDUNDANCIA AINDA NÃO ESTÁ ATIVADA, CRIA O OBJETO 
            if (RedundancyHelper.MasterInfo == null)
            {
                RedundancyHelper.MasterInfo = new MasterInfo(projInfo, request.MasterIP, request.MasterPort);
            }
            // SE JÁ ESTÁ ATIVADA, ATUALIZA O OBJETO
            else
            {
                RedundancyHelper.MasterInfo.ProjInfo = projInfo;
                RedundancyHelper.MasterInfo.MasterIP = request.MasterIP;
                RedundancyHelper.MasterInfo.MasterPort = request.MasterPort;
            }

            // DISPARA A ATIVAÇÃO DA REDUNDÂNCIA
            InvokeActivateRedundancy();

            // OBTÉM E ATUALIZA O TAG DO SISTEMA QUE INDICA QUE O PROJETO FOI ATIVADO PARA REDUNDÂNCIA
            ITag systemTagRedundancyActivated = TagManager.GetSystemTag("RedundancyActivated");
            if (systemTagRedundancyActivated != null)
            {
                systemTagRedundancyActivated.Value.Value = true;

                // OBTÉM E ATUALIZA O TAG DO SISTEMA QUE INDICA O ANO, MÊS, DIA E HORA EM QUE O PROJETO FOI ATIVADO PARA REDUNDÂNCIA
                ITag systemTagActivatedTime = TagManager.GetSystemTag("RedundancyActivatedTime");
                if (systemTagActivatedTime != null)
                {
                    systemTagActivatedTime.Value.Value = DateTime.Now;
                }
            }

            // RETORNA A RESPOSTA
            return Task.FromResult(new SetMasterServerReply());
        }

        // MÉTODO QUE SERÁ CHAMADO QUANDO O SERVIDOR MASTER MANDAR O SERVIDOR SLAVE PARAR A REDUNDANCIA
        public override Task<StopRedundancyServerReply> StopRedundancyServer(StopRedundancyServerRequest request, ServerCallContext context)
        {
            // INICIA A DATA E HORA COM O VALOR MÍNIMO
            var DateTimeStopped = new DateTime();
            try
            {
                // OBTEM O TAG DO SISTEMA COM A DATA E HORA QUE FOI ATIVADO
                ITag systemTagActivatedTime = TagManager.GetSystemTag("ActivatedTime");
                if (systemTagActivatedTime != null)
                {
                    DateTime.TryParse(systemTagActivatedTime.Value.Value.ToString(), out DateTimeStopped);
                }

                // SE SOLICITADO, LIMPA A CONFIGURAÇÃO DA REDUNDÂNCIA
                if (request.ClearRedundancy)
                {
                    ClearRedundancyConfiguration();
                }

                // CHAMA O PROCESSO DE PARAR O PROJETO
                Stop();


                // ZERA O TAG DO SISTEMA COM A DATA E HORA QUE FOI ATIVADO
                systemTagActivatedTime.Value.Value = new DateTime();
            }
            catch
            {

            }

            // RETORNA A RESPOSTA
            return Task.FromResult(new StopRedundancyServerReply()
            {
                DateTimeStopped = Timestamp.FromDateTime(DateTimeStopped.ToUniversalTime())
            });
        }

        public override Task<HasMasterConfiguredReply> HasMasterConfigured(HasMasterConfiguredRequest request, ServerCallContext context)
        {
            Dictionary<string, int> masterConfigurationVersion = new Dictionary<string, int>();

            if (RedundancyHelper.MasterInfo != null)
            {
                if (RedundancyHelper.MasterInfo.ProjInfo != null)
                {
                    masterConfigurationVersion.Add(RedundancyHelper.MasterInfo.ProjInfo.ProjectID.ToString(), RedundancyHelper.MasterInfo.ProjInfo.ProjectVersion);
                }
            }

            return Task.FromResult(new HasMasterConfiguredReply()
            {
                MasterConfig = { masterConfigurationVersion }
            });
        }

        // PROCESSO PARA PARAR A APLICAÇÃO COM SEGURANÇA
        private void Stop()
        {
            // TENTA PARAR A APLICAÇÃO COM SEGURANÇA
            try
            {
                // NOTIFICA QUE O RUNTIME FOI DESATIVADO
                NotifyRuntimeDeactivated();
            }
            // CASO OCORRA ERROS REGISTRA-LOS NO SISTEMA PARA ANALISE POSTERIOR
            catch (Exception ex)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Runtime, "MasterListenerService.Stop", ex);
            }
        }

    }
}
