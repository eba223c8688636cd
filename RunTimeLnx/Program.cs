using System;
using System.Runtime.InteropServices;
using System.Threading;
using Kernel.Helpers;
using SharedRunTimeLibrary;

namespace RunTimeLnx
{
    /// <summary>
    /// The runtime server. Started as: RunTimeLnx ProjectPath='&lt;dir&gt;/&lt;name&gt;.prj'
    /// [IsRedundancyServer=true] [IsDebugContext=True] (a bare argument is taken as the project
    /// path). It runs until SIGTERM or Ctrl+C, or until a StopApp request ends it.
    /// </summary>
    public static class Program
    {
        public static string ProjectPath = "";
        public static bool IsRedundancyServer;
        public static bool IsDebugContext;

        public static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                int equal = arg.IndexOf('=');
                string name = equal < 0 ? "ProjectPath" : arg.Substring(0, equal);
                string value = arg.Substring(equal + 1).Trim('\'', '"');

                if (name.Equals("ProjectPath", StringComparison.OrdinalIgnoreCase))
                    ProjectPath = value;
                else if (name.Equals("IsRedundancyServer", StringComparison.OrdinalIgnoreCase))
                    bool.TryParse(value, out IsRedundancyServer);
                else if (name.Equals("IsDebugContext", StringComparison.OrdinalIgnoreCase))
                    bool.TryParse(value, out IsDebugContext);
            }

            ConfigSuite.RuntimeConfiguration.Program.IsRuntime = true;

            RunTimeManager runTimeManager = new RunTimeManager();
            runTimeManager.RunApplication(ProjectPath, false, ConfigSuite.Configuration.ValroVoPorts.GrpcServerPort, IsRedundancyServer, IsDebugContext, false, args);

            // A start refused on the way (project, port, permission, licence) returns without
            // leaving the initial status.
            if (RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.Starting)
                Environment.Exit(1);

            using (ManualResetEventSlim stop = new ManualResetEventSlim())
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, context => { context.Cancel = true; stop.Set(); }))
            using (PosixSignalRegistration.Create(PosixSignal.SIGINT, context => { context.Cancel = true; stop.Set(); }))
            {
                stop.Wait();
            }

            runTimeManager.Application_Exit();
            Environment.Exit(0);
        }
    }
}
