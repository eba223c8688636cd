/*
 * Hosts an OPC UA server on a background thread: Init clears the stop flag and starts RunServer,
 * which starts a Master around an SVServerUa, then calls PlayRow each second until Stop sets the
 * shared flag. Stop only requests shutdown, and the loop notices within about 100 ms before
 * halting timer and server.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using LibUA;
using LibUA.Server;
using LoggingAdapters;
using System;
using System.Threading;
using System.Timers;

namespace NSPlugin
{
    public class SVOpcUAServer
    {
        public static void Init()
        {
            // RunServer blocks in its loop until Stop, so it runs on its own thread and Init returns
            // at once.
            stopping = false;
            new System.Threading.Thread(new System.Threading.ThreadStart(RunServer)).Start();
        }

        /// <summary>
        /// Volatile so the flag written by Stop on a caller's thread is seen by the polling loop in
        /// RunServer.
        /// </summary>
        private static volatile bool stopping;

        public SVOpcUAServer()
        {
        }

        public static void Stop()
        {
            stopping = true;
        }

        //
        //  [server engine handling thread]
        //
        static void RunServer()
        {
            Master server = null;
            System.Timers.Timer playTimer = null;

            try
            {
                int port = ProjectSettingsHandler.OpcUaServerPort;
                SVServerUa sa = new SVServerUa();

                server = new Master(sa, port, 10, 30, 100, new LoggerAdapter(), 1048576);


                // If the server fails to start, the thread ends without logging and no timer is
                // created.
                if (!server.Start())
                {
                    return;
                }

                RuntimeLogger.Log(LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.OPCUA_Server, StringTable.OPCUAServer_Started);

                playTimer = new System.Timers.Timer(1000);
                // Elapsed fires on a pool thread, so PlayRow runs apart from the polling loop.
                playTimer.Elapsed += (Object sender, ElapsedEventArgs e) =>
                {
                    sa.PlayRow();
                };
                playTimer.Start();

                while (!stopping)
                {
                    System.Threading.Thread.Sleep(100);
                }

                playTimer.Stop();
                server.Stop();
            }
            catch (Exception e)
            {
                string errDesc = string.Format(StringTable.OpcUaServer_FailureStopped, e.Message);

                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.OPCUA_Server, e.Message);
            }
        }
    }
}
