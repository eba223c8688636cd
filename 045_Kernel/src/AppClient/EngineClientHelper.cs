/*
 * Sends engine control commands (start, stop and restart one engine, pause or unpause engines,
 * stop the app) over gRPC and reports each outcome as a bool. All of them share one cached client
 * that the Client property builds on first use from a channel made by GrpcCertificateHelper. Each
 * call gets a ten-second deadline. If a call throws, including when it runs past that deadline,
 * the cached client is cleared so the next call builds a fresh channel, the error is logged and
 * the method returns false. Close clears the cache the same way without logging.
 */
using ConfigSuite.ProjectSettings;
using GrpcProto;
using GrpcProto.Protos;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using System;

namespace Kernel.AppClient
{
    public abstract class EngineClientHelper
    {
        /// <summary>
        /// Shared by every method here; null means the next read of Client builds a new one.
        /// </summary>
        private static GrpcProto.Protos.Engines.EnginesClient _client;
        public static GrpcProto.Protos.Engines.EnginesClient Client
        {
            get
            {
                // The client is rebuilt here after a failed call or Close has set the field back
                // to null.
                if (_client == null)
                {
                    _client = new GrpcProto.Protos.Engines.EnginesClient(GrpcCertificateHelper.CreateGrpcChannel());
                }

                return _client;
            }
        }

        public static bool StartEngine(string engine)
        {
            bool result;
            try
            {
                // The deadline is 10000 ms added to the current UTC time, so a reply later than
                // ten seconds ends in an exception handled below.
                var grpcResult = Client.StartEngine(new StartEngineRequest { EngineName = engine }, deadline: DateTime.UtcNow.AddMilliseconds(10000));

                // True only when the server's reply says the engine started.
                result = grpcResult.HasStarted;
            }
            catch(Exception ex)
            {
                // Dropping the client makes the next read of Client create a new channel instead
                // of reusing this one.
                _client = null;

                Logger.Log(LogLevel.MessageSeverity.Error, ex, "EngineClientHelper.StartEngine");

                result = false;
            }

            return result;
        }

        public static bool StopEngine(string engine)
        {
            bool result;
            try
            {
                // Same flow as StartEngine; only the request type and the reply flag differ.
                var grpcResult = Client.StopEngine(new StopEngineRequest { EngineName = engine }, deadline: DateTime.UtcNow.AddMilliseconds(10000));

                result = grpcResult.HasStopped;
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(LogLevel.MessageSeverity.Error, ex, "EngineClientHelper.StopEngine");

                result = false;
            }

            return result;
        }

        public static bool RestartEngine(string engine)
        {
            bool result;
            try
            {
                // A restart is a single request to the server, not a StopEngine call followed by a
                // StartEngine call.
                var grpcResult = Client.RestartEngine(new RestartEngineRequest { EngineName = engine }, deadline: DateTime.UtcNow.AddMilliseconds(10000));

                result = grpcResult.HasRestarted;
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(LogLevel.MessageSeverity.Error, ex, "EngineClientHelper.RestartEngine");

                result = false;
            }

            return result;
        }

        public static bool StopApp()
        {
            bool result;
            try
            {
                // The request carries no engine name, so it names no single engine.
                var grpcResult = Client.StopApp(new StopAppRequest { }, deadline: DateTime.UtcNow.AddMilliseconds(10000));

                result = grpcResult.HasStoped;
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(LogLevel.MessageSeverity.Error, ex, "EngineClientHelper.StopApp");

                result = false;
            }

            return result;
        }

        public static bool PauseEngines()
        {
            // The initial false is overwritten on both the success and the failure path.
            bool result = false;
            try
            {
                // No engine name is sent; the request is empty.
                var grpcResult = Client.PauseEngines(new PauseEnginesRequest { }, deadline: DateTime.UtcNow.AddMilliseconds(10000));

                result = grpcResult.HasPaused;
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(LogLevel.MessageSeverity.Error, ex, "EngineClientHelper.PauseEngines");

                result = false;
            }

            return result;
        }

        public static bool UnpauseEngines()
        {
            bool result = false;
            try
            {
                var grpcResult = Client.UnpauseEngines(new UnpauseEnginesRequest { }, deadline: DateTime.UtcNow.AddMilliseconds(10000));

                result = grpcResult.HasUnpaused;
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(LogLevel.MessageSeverity.Error, ex, "EngineClientHelper.UnpauseEngines");

                result = false;
            }

            return result;
        }

        public static void Close()
        {
            // Only clears the cached reference; the next read of Client creates a new client.
            _client = null;
        }
    }
}
