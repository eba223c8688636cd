/*
 * Wraps a gRPC Events service client for saving and removing events and for querying and creating
 * triggers. Every method reaches the service through the Client property, which builds the channel
 * and client on first use and reuses them afterwards. SaveEvent and RemoveEvent set a 60-second
 * deadline and turn any exception into a logged false result. The trigger methods set no deadline
 * and let exceptions reach the caller. CreateTrigger also writes a debug runtime log entry when
 * the service reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.ProjectSettings.LogLevel;
using GrpcProto.Protos;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using Kernel.Messages;

namespace Kernel.Clients
{
    public class EventsServiceClient
    {
        private Events.EventsClient _client;

        public Events.EventsClient Client
        {
            get
            {
                // The client is built only when the field is still null, so later calls share the
                // same channel.
                if (_client is null)
                {
                    var channel = GrpcCertificateHelper.CreateGrpcChannel(false);
                    _client = new Events.EventsClient(channel);
                }
                return _client;
            }
        }

        public bool SaveEvent(string name, string alias, int type, int actionType, string actionValue, string parameter)
        {
            bool result = false;
            try
            {
                // The deadline is 60000 ms after the current UTC time; a timeout raises an
                // exception, which the catch below turns into false.
                result = Client.SaveEvent(new SaveEventRequest { Name = name, Alias = alias, Type = type, ActionType = actionType, ActionValue = actionValue, Parameter = parameter }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).Success;
            }
            catch(Exception e)
            {
                Logger.Log(MessageSeverity.Error, e, "EventsServiceClient.SaveEvent");
                result = false;
            }
            return result;
        }


        public bool RemoveEvent(string name, string alias)
        {
            bool result = false;
            try
            {
                result = Client.RemoveEvent(new RemoveEventRequest { Name = name, Alias = alias }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).Success;
            }
            catch (Exception e)
            {
                Logger.Log(MessageSeverity.Error, e, "EventsServiceClient.RemoveEvent");
                result = false;
            }
            return result;
        }

        public List<string> GetTriggerHeader(string name)
        {
            // The repeated reply field is copied into a new list; with no catch here, an RPC
            // failure throws to the caller.
            return Client.GetTriggerHeader(new GetTriggerHeaderRequest { Name = name }).TriggerHeader.ToList();
        }

        public List<string> GetTriggerInfo(string name, string alias)
        {
            return Client.GetTriggerInfo(new GetTriggerInfoRequest { Name = name, Alias = alias }).TriggerInfo.ToList();
        }

        public bool GetTriggerStatus(string name, string alias)
        {
            return Client.GetTriggerStatus(new GetTriggerStatusRequest { Name = name, Alias = alias }).Success;
        }

        public bool CreateTrigger(string name)
        {
            var reply = Client.CreateTrigger(new CreateTriggerRequest { Name = name });
            if(reply.Success)
            {
                // The trigger name fills the localized message template.
                string message = string.Format(StringTable.SVEvent_CreateTrigger_FileCreated, name);
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.Trigger, message);
            }
            return reply.Success;
        }
        }
}
