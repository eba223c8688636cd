/*
 * Keeps the OPC UA engine alive only while a RunTime process exists, shutting down the server and
 * stopping the engine once it disappears.
 */
using System.Diagnostics;
using Kernel.Engine;

namespace OpcUa.Host
{
    internal class OpcUaEngine
      : AbstractEngine
    {
        public OpcUaEngine()
          : base(false, false)
        {
        }

        protected override void Starting()
        {
            base.Starting();
        }

        protected override void Stopping()
        {
            base.Stopping();
        }

        public override void ProcessTasks()
        {
            // Base task processing runs first, so the pass that detects the exit still does its
            // normal work.
            base.ProcessTasks();

            if (IsRunTimeRunning())
                return;

            NSPlugin.GenericServer.ShutDownRequest("");
            Stop();
        }

        public override string EngineName => "OPCUAEngine";

        public bool IsRunTimeRunning()
        {
            // Matches by process name only, so any process named RunTime counts.
            if (Process.GetProcessesByName("RunTime").Length == 0)
            {
                if (Process.GetProcessesByName("RunTime.vshost").Length != 0)
                    return true;
                else
                    return false;
            }
            else
                return true;
        }
    }
}
