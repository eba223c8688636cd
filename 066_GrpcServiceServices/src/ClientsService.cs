/*
 * Serves gRPC calls that list connected viewers, disconnect a viewer by IP or by id, and stream
 * runtime commands to clients. Commands reach clients through a static dictionary keyed by client
 * id. The streaming call registers its id with None. An event handler subscribed through
 * ClientsHelper writes a command into that slot. The stream polls the slot about every 500 ms,
 * sends any non-None value and resets the slot, and removes the id when the call ends.
 */
using ProjectInfo = Kernel.ProjectInfo;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel;
using Kernel.Helpers;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GrpcService.Services
{
    public class ClientsService : Clients.ClientsBase
    {
        private readonly ILogger<HelpersService> _logger;
        /// <summary>
        /// Static, so the handler is subscribed only once across all instances of this class, not
        /// once per constructed service.
        /// </summary>
        private static Boolean _isCommandsListenerCreated = false;
        /// <summary>
        /// Shared by every instance and call; each id maps to its pending command, with None
        /// meaning nothing pending. Every access locks on the dictionary itself.
        /// </summary>
        private static Dictionary<String, RuntimeCommandsEnum> _commands = new Dictionary<string, RuntimeCommandsEnum>();

        internal static ClientsService? _instance;

        public ClientsService(ILogger<HelpersService> logger)
        {
            if (_instance == null)
            {
                _logger = logger;

                //This is required so that we put the commands inside the _commands dictionary
                if (!_isCommandsListenerCreated)
                {
                    // The handler is an instance method, so the delegate holds the instance that
                    // subscribed it; later instances skip this step.
                    ClientsHelper.RegisterExecuteCommandEvent(Helper_ExecuteCommandEventHandler);
                    _isCommandsListenerCreated = true;
                }
            }
        }

        public override Task<GetConnectedViewersReply> GetConnectedViewers(GetConnectedViewersRequest request, ServerCallContext context)
        {
            var viewers = ProjectInfo.LicenseInfo.GetConnectedViewers(request.Formatted);
            // The collection initializer adds every returned viewer to the reply's repeated
            // Viewers field.
            return Task.FromResult(new GetConnectedViewersReply
            {
                Viewers =
                {
                    viewers
                }
            });
        }

        public override Task<DisconnectViewerByIpReply> DisconnectViewerByIp(DisconnectViewerByIpRequest request, ServerCallContext context)
        {
            ClientsHelper.DisconnectViewerByIp(request.Ip);
            // The reply carries no fields, so the caller learns nothing about whether a viewer
            // matched the IP.
            return Task.FromResult(new DisconnectViewerByIpReply
            {

            });
        }

        public override Task<DisconnectViewerByIdReply> DisconnectViewerById(DisconnectViewerByIdRequest request, ServerCallContext context)
        {
            ClientsHelper.DisconnectViewerById(request.Id);
            // Empty reply, as with the IP variant.
            return Task.FromResult(new DisconnectViewerByIdReply
            {

            });
        }

        public override async Task CheckCommandsFromRuntimeStream(CheckCommandsFromRuntimeStreamRequest request, IServerStreamWriter<CheckCommandsFromRuntimeStreamReply> responseStream, ServerCallContext context)
        {
            String clientId = request.Id;

            try
            {
                try
                {
                    if (_commands == null)
                    {
                        _commands = new Dictionary<string, RuntimeCommandsEnum>();
                    }

                    lock (_commands)
                    {
                        if (_commands.ContainsKey(clientId))
                        {
                            // A reconnect with the same id reuses the slot and discards any
                            // command still pending for it.
                            _commands[clientId] = RuntimeCommandsEnum.None;
                        }
                        else
                        {
                            _commands.Add(clientId, RuntimeCommandsEnum.None);
                        }
                    }

                    // Runs until the client cancels or the call ends; an exception from WriteAsync
                    // also leaves the loop through the outer catch.
                    while (!context.CancellationToken.IsCancellationRequested)
                    {
                        RuntimeCommandsEnum cmd = RuntimeCommandsEnum.None;

                        // TryEnter skips the read when the handler holds the lock; cmd stays
                        // None and the same slot is checked again after the next sleep.
                        if (Monitor.TryEnter(_commands))
                        {
                            try
                            {
                                try
                                {
                                    _commands.TryGetValue(clientId, out cmd);
                                }
                                catch
                                {
                                }
                            }
                            finally
                            {
                                Monitor.Exit(_commands);
                            }
                        }

                        // None means no pending command, so it is never written to the
                        // stream; a None raised by the event handler is therefore dropped.
                        if (cmd != RuntimeCommandsEnum.None)
                        {
                            // Resetting to None marks the command as consumed, so it is sent once
                            // and not again on the next poll.
                            lock (_commands)
                            {
                                _commands[clientId] = RuntimeCommandsEnum.None;
                            }

                            var message = new CheckCommandsFromRuntimeStreamReply();
                            // The command travels as its integer enum value, so the client must
                            // map the number back to RuntimeCommandsEnum.
                            message.Command = (Int32)cmd;
                            await responseStream.WriteAsync(message);
                        }

                        // Sets the polling interval: a command can wait up to about half a second
                        // before it is written.
                        Thread.Sleep(500);
                    }
                }
                catch
                {
                }
            }
            finally
            {
                // Removing the id makes later handler events for this client return early.
                lock (_commands)
                {
                    if (_commands.ContainsKey(clientId))
                    {
                        _commands.Remove(clientId);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only the latest command per id. If two commands arrive between polls, the second
        /// replaces the first.
        /// </summary>
        private void Helper_ExecuteCommandEventHandler(RuntimeCommandsEnum rce, String id)
        {
            try
            {
                lock (_commands)
                {
                    // Ids with no open stream are ignored, so no command is buffered for a client
                    // that connects later.
                    if (!_commands.ContainsKey(id))
                    {
                        return;
                    }

                    _commands[id] = rce;
                }
            }
            catch
            {

            }
        }
    }
}
