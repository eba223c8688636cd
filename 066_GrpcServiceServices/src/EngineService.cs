/*
 * Exposes engine control over gRPC: the start, stop, restart, pause and unpause handlers each call
 * a static AbstractEngine method synchronously, log any exception through RuntimeLogger, and
 * report the outcome as a boolean in the reply instead of as a gRPC error. Start, stop and restart
 * pass the request's engine name through, while pause and unpause take no argument and log an
 * informational message when they succeed. StopApp works differently: it hands the shutdown to a
 * separate high-priority thread and replies at once, so its reply does not show whether the
 * shutdown succeeded.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings.LogLevel;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GrpcService.Services
{
    public class EngineService : Engines.EnginesBase
    {
        private readonly ILogger<EngineService> _logger;

        public EngineService(ILogger<EngineService> logger)
        {
            _logger = logger;
        }

        public override Task<StartEngineReply> StartEngine(StartEngineRequest request, ServerCallContext context)
        {
            // Stays false unless OnStartEngine returns without throwing, because the flag is set
            // only after the call; so HasStarted is true only when the call completed.
            bool hasStarted = false;
            try
            {
                AbstractEngine.OnStartEngine(request.EngineName);
                hasStarted = true;
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so the client gets a normal reply with
                // false rather than an RpcException, and the exception details stay on the server.
                RuntimeLogger.Log(
                    MessageSeverity.Error,
                    RuntimeSource.System,
                    e
                );
            }

            // Task.FromResult wraps a value that is already computed, so all the work above runs
            // on the request thread before the reply is returned.
            return Task.FromResult(new StartEngineReply
            {
                HasStarted = hasStarted
            });
        }
        public override Task<StopEngineReply> StopEngine(StopEngineRequest request, ServerCallContext context)
        {
            // Same pattern as StartEngine: false unless OnStopEngine returns normally.
            bool hasStoped = false;
            try
            {
                AbstractEngine.OnStopEngine(request.EngineName);
                hasStoped = true;
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(
                    MessageSeverity.Error,
                    RuntimeSource.System,
                    e
                );
            }

            return Task.FromResult(new StopEngineReply
            {
                HasStopped = hasStoped
            });
        }
        public override Task<RestartEngineReply> RestartEngine(RestartEngineRequest request, ServerCallContext context)
        {
            // Same pattern again: HasRestarted is true only if OnRestartEngine returns without
            // throwing.
            bool hasRestarted = false;
            try
            {
                AbstractEngine.OnRestartEngine(request.EngineName);
                hasRestarted = true;
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(
                    MessageSeverity.Error,
                    RuntimeSource.System,
                    e
                );
            }

            return Task.FromResult(new RestartEngineReply
            {
                HasRestarted = hasRestarted
            });
        }

        #region StopAppOperations
        public override Task<StopAppReply> StopApp(StopAppRequest request, ServerCallContext context)
        {
            // The shutdown runs on its own thread, so the reply can be sent before the application
            // stops; a new Thread is a foreground thread by default, so it keeps the process alive
            // until StopApplication finishes.
            Thread TD_STOP = new(StopApplication)
            {
                Priority = ThreadPriority.Highest
            };
            TD_STOP.Start();

            // HasStoped is always true here: it confirms only that the thread was started, because
            // failures inside StopApplication are only logged.
            return Task.FromResult(new StopAppReply
            {
                HasStoped = true
            });
        }

        /// <summary>
        /// Thread entry point for StopApp; it catches every exception, because an exception that
        /// escapes a thread's start method would end the process.
        /// </summary>
        private void StopApplication()
        {
            try
            {
                AbstractEngine.OnStopApp(StringTable.SVApplication_StopApp_Message);
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(
                    MessageSeverity.Error,
                    RuntimeSource.System,
                    e
                );
            }
        }
        #endregion

        public override Task<PauseEnginesReply> PauseEngines(PauseEnginesRequest request, ServerCallContext context)
        {
            bool hasPaused = false;
            try
            {
                // The info message below is logged only after Pause returns, so if Pause throws
                // there is only the error log and HasPaused stays false.
                AbstractEngine.Pause();

                RuntimeLogger.Log(
                    MessageSeverity.Info,
                    RuntimeSource.System,
                    StringTable.EngineService_EnginesExecutionPaused
                );
                hasPaused = true;
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(
                    MessageSeverity.Error,
                    RuntimeSource.System,
                    e
                );
            }

            return Task.FromResult(new PauseEnginesReply
            {
                HasPaused = hasPaused
            });
        }
        public override Task<UnpauseEnginesReply> UnpauseEngines(UnpauseEnginesRequest request, ServerCallContext context)
        {
            bool hasUnpaused = false;
            try
            {
                // As in PauseEngines, the info log and HasUnpaused = true are reached only if
                // Unpause does not throw.
                AbstractEngine.Unpause();

                RuntimeLogger.Log(
                    MessageSeverity.Info,
                    RuntimeSource.System,
                    StringTable.EngineService_EnginesExecutionUnpaused
                );
                hasUnpaused = true;
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(
                    MessageSeverity.Error,
                    RuntimeSource.System,
                    e
                );
            }

            return Task.FromResult(new UnpauseEnginesReply
            {
                HasUnpaused = hasUnpaused
            });
        }
    }
}
