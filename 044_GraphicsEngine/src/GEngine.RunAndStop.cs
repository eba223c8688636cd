/*
 * Starts and stops the graphics engine in one of three modes and drives its periodic work. Run
 * picks the mode. Timed starts a data thread that marshals PumpMessages onto the auxiliary
 * dispatcher every 100 ms, Passive only signals starting, and Threaded starts an STA thread
 * running ThreadFunc and waits until it reports started. Stop reads the mode that Run stored,
 * undoes that mode's setup and clears the running flag, which also ends the Timed loop.
 */
using System.Linq;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using Graphics;
using Graphics.Objects;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Security;
using System;
using System.Runtime.Versioning;
using System.Security;
using System.Threading;
using System.Windows.Interop;
using System.Windows.Threading;
using WPFHelpers;
using Path = System.IO.Path;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace GraphicsEngine
{
    public partial class GEngine : AbstractEngine, IGraphicsEngine
    {
		#region Public Methods
		[SupportedOSPlatform("Windows7.0")]
        public override bool Run(EngType type)
		{
            // A second Run while already running does nothing and still reports success.
            if (IsRunning)
                return true;

            Graphics.SaveCommandGraphic.OpenGraphic = (graphic, isOpenedSystemTray) => openGraphic(graphic, isOpenedSystemTray);
            try
            {
                switch (type)
                {
                    case EngType.Timed:
                        m_bIsRunning = true;
                        dataThread = new Thread(RefreshLoop);
                        dataThread.Name = "GEngine DataThread";
                        dataThread.Start();
                        m_bIsStarting = true;
                        Starting();
                        break;
                    case EngType.Passive:
                        m_bIsStarting = true;
                        Starting();
                        break;
                    case EngType.Threaded:
                        m_bIsRunning = true;
                        _thread = new Thread(ThreadFunc);
                        _thread.Name = EngineName;
                        _thread.IsBackground = true;
                        // WPF dispatchers and objects need an STA thread, and as a background
                        // thread it will not keep the process alive.
                        _thread.SetApartmentState(ApartmentState.STA);
                        _thread.Start();
                        // Run does not return until ThreadFunc sets _started, which is checked
                        // every 100 ms.
                        while (!_started)
                            Thread.Sleep(100);
                        break;
                }

                // This is stored only after the mode's setup completes, and Stop switches on it.
                _type = type;
            }
			catch(Exception ex)
			{
				// Failures are logged, not rethrown, so Run returns true either way.
				RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Graphics, ex);
			}

            return true;
		}

        public override void Stop()
        {
            if (!IsRunning)
                return;

            EngType mode = _type;
            switch (mode)
            {
                case EngType.Timed:
                    dataThreadRunning = true;
                    dataThread = null;
                    Stopping();
                    break;
                case EngType.Passive:
                    Stopping();
                    break;
                case EngType.Threaded:
                    if (_thread != null)
                    {
                        // Shuts down the dispatcher belonging to the engine thread, if one exists;
                        // d is null otherwise.
                        Dispatcher? d = Dispatcher.FromThread(_thread);
                        d?.InvokeShutdown();
                        _thread = null;
                        _started = false;
                    }
                    break;
            }

            // Clearing this flag is what makes RefreshLoop leave its loop after its current cycle.
            m_bIsRunning = false;
        }
		
		#endregion	
		
		#region Documents Creations
		private void CheckTaskbarAccess()
		{
		    // In unit tests neither the graphics config nor the taskbar access is touched.
		    if (ProjectSettingsHandler.IsUnitTest) return;
		    {
		        if (graphicsManager.LoadedViews.Count > 0)
		        {
		            // Only the first loaded view's graphics config is stored.
		            StoreGraphicsConfig(graphicsManager.LoadedViews.First());
		        }
		        
		        // Update the taskbar access
		        UpdateTaskbarAccess(SecurityHandler.CanAccessTaskbar);
		    }
		}
		
		
		/// <summary>
		/// The data thread of EngType.Timed: every 100 ms, the tick of the threaded engines, while
		/// the engine runs, pumps events and tasks on the application's dispatcher, the thread
		/// the screens' windows and objects belong to.
		/// </summary>
		private void RefreshLoop()
		{
			while (m_bIsRunning)
			{
				// Invoke is synchronous, so each tick takes the time of PumpMessages plus the 100
				// ms sleep.
				WPFHelpers.Utils.UIHelper.AuxDispatcher.Invoke(new Action(PumpMessages));
				Thread.Sleep(100);
			}
		}

		private void PumpMessages()
		{
			// Events are handled before queued tasks in each cycle.
			ProcessEvents();
			ProcessTasks();
		}
		
		#endregion
	}
}
