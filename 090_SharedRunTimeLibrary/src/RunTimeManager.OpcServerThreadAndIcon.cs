/*
 * Starts the SVOPCServer process and builds the tray icon with its context menu.
 * StartPhiOPCServerThread kills any running SVOPCServer processes, copies msvcr100.dll into the
 * system directory when it is absent, then launches the server hidden and waits on a named
 * semaphore for up to two minutes. Both killing and starting run under Program._processLock, so
 * they are serialized with any other code that takes that lock. CreateIcon stores a NotifyIcon in
 * m_oNotifyIcon and wires double-click and menu clicks to the viewer and shutdown handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using WPFHelpers;
using DatabaseEngine;
using ReportEngine;
using HistoryEngine;
using AlarmsEngine;
using VXLEngine;
using RuleBasedSystemEngine;
using DriverEngine;
using GrpcService;
using ConfigSuite.Internationalization;
using WebAppServerApi;
using ConfigSuite.RuntimeConfiguration;
using OPCUAClientEngine;
using EventsEngine;

using System.Diagnostics;
using Kernel.Helpers;
using System.Threading;
using Application = System.Windows.Application;
using Program = ConfigSuite.RuntimeConfiguration.Program;
using Kernel;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        private static void StartPhiOPCServerThread()
        {
            object lockObj = Program._processLock;
            lock (lockObj)
            {
                try
                {
                    // Killing every process with this name first means a later start does not sit
                    // beside an earlier server instance; any failure here is swallowed.
                    Process[] runningServers = Process.GetProcessesByName("SVOPCServer");
                    if (runningServers.Length > 0)
                    {
                        for (int i = 0; i < runningServers.Length; i++)
                            runningServers[i].Kill();
                    }
                }
                catch { }
            }

            // The DLL is copied only when missing from the system directory, and a failed copy
            // (for example, no write access) is ignored, so the launch below still runs.
            string phiTargetPath = System.Environment.SystemDirectory + @"\msvcr100.dll";
            if (!File.Exists(phiTargetPath))
            {
                try
                {
                    File.Copy(System.IO.Path.Combine(Paths.InstallPath, "msvcr100.dll"), phiTargetPath);
                }
                catch { }
            }

            string SVOPC_Server_Path = "";
            // If the executable is absent from the install path, nothing is started and the method
            // returns without waiting.
            if (File.Exists(Path.Combine(Paths.InstallPath, "SVOPCServer.exe")))
            {
                SVOPC_Server_Path = System.IO.Path.Combine(Paths.InstallPath, "SVOPCServer.exe");

                ProcessStartInfo psi = new ProcessStartInfo(SVOPC_Server_Path);
                psi.UseShellExecute = true;
                psi.CreateNoWindow = true;
                psi.WindowStyle = ProcessWindowStyle.Hidden;

                // Initial count 0 means WaitOne blocks until some holder of this system-wide name
                // releases it.
                Semaphore wait = new Semaphore(0, 1, "WaitPhiOpcServerStarted");

                lockObj = Program._processLock;
                lock (lockObj)
                {
                    Process pa = new Process();
                    pa.StartInfo = psi;
                    pa.Start();
                }

                // The return value is ignored, so a timeout after two minutes continues exactly
                // like a release.
                wait.WaitOne(new TimeSpan(0, 2, 0));
                if (wait != null)
                    wait.Close();
                wait = null;
                GC.Collect(2);
            }
        }

        private void CreateIcon()
        {
            m_oNotifyIcon = new System.Windows.Forms.NotifyIcon();
            m_oNotifyIcon.Text = StringTable.Runtime_Tray_Label;
            m_oNotifyIcon.Icon = WPFHelpers.Properties.Resources.Quamelin;
            m_oNotifyIcon.Visible = true;
            m_oNotifyIcon.DoubleClick += new EventHandler(HandleOpenViewerRequest);

            // CONTEXT MENU
            ContextMenuStrip cms = new ContextMenuStrip();
            m_oNotifyIcon.ContextMenuStrip = cms;

            List<ToolStripItem> li = new List<ToolStripItem>();

            ToolStripMenuItem oMenuItem = new ToolStripMenuItem(StringTable.Runtime_ContextMenu_OpenViewer);
            // The entry stays visible but disabled when Viewer.exe is not installed.
            oMenuItem.Enabled = File.Exists(Paths.AppendInstallPath("Viewer.exe"));
            oMenuItem.Click += new EventHandler(HandleOpenViewerClick);
            li.Add(oMenuItem);

            // Separator
            li.Add(new ToolStripSeparator());

            ToolStripMenuItem oMenuItem2 = new ToolStripMenuItem(StringTable.Runtime_Close);
            oMenuItem2.Click += new EventHandler(OnShutdownRequested);
            li.Add(oMenuItem2);

            cms.Items.AddRange(li.ToArray());
        }
    }
}
