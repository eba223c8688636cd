/*
 * Runs the graphics side of the kernel as an engine named "Graphics". The constructor publishes
 * the instance and registers a callback so WPF helper controls can fetch screen windows through
 * the shared GraphicsManager. Starting creates that manager on first start, binds the static
 * handler delegates to this engine's screen and entry methods, resets the per-view settings cache
 * and posts a taskbar check to the dispatcher. Views get their window style, state and sizing
 * cached per view until removed. Dispose tears everything down: manager, entries, cached views,
 * the current view, received events, static group-screen state, handlers, the screen callback and
 * the restart event.
 */
using Graphics;
using Graphics.Objects;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using WPFHelpers.Controls;
using Graphics.Objects.Properties;
using App.Configuration;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;


namespace GraphicsEngine
{
    public partial class GEngine : AbstractEngine, IGraphicsEngine
    {
        /// <summary>
        /// Static, so all engines share these delegates and the last instance to run Starting owns
        /// them; Dispose sets each one back to null.
        /// </summary>
        private static OpenGraphicHandler openGraphicHandler;
        private static CloseGraphicHandler closeGraphicHandler;
        private static CacheGraphicHandler cacheGraphicHandler;
        private static CacheFinishedHandler cacheFinishedHandler;
        private static global::DocumentHandler documentHandler;
        private static OpenGraphicInScreenTaggedHandler openGraphicInScreenTaggedHandler;
        private static OpenGraphicInScreenWithTagsHandler openGraphicInScreenWithTagsHandler;
        private static CloseGroupScreenHandler closeGroupScreenHandler;

        /// <summary>
        /// Static and null until Starting runs, and set back to null by Dispose; GetScreenWindow
        /// depends on Starting having run.
        /// </summary>
        private static GraphicsManager graphicsManager;
        /// <summary>
        /// Each value holds exactly the keys "WindowStyle", "WindowState" and "SizeToContent" as
        /// filled by StoreGraphicsConfig. Starting replaces the dictionary and Dispose sets it to
        /// null, which is why RemoveGraphicsConfig checks for null.
        /// </summary>
        private static Dictionary<GRuntimeView, Dictionary<string, object>> viewConfigs = new Dictionary<GRuntimeView, Dictionary<string, object>>();
        public static bool m_bUpdateMTVDynamic = false;
        public static string m_sTagToUpdate = string.Empty;
        private List<ConfigEntry> Entries;
        public GRuntimeView actualView;
        /// <summary>
        /// Makes Starting's setup run once per instance even if Starting is called again; Dispose
        /// does not reset it.
        /// </summary>
        private bool engineStarted;
        private static bool isLoadingState;

        // Kernel logic units test for an engine named exactly "Graphics".
        public override string EngineName => "Graphics";
        private static bool isShuttingDown;
        private Thread dataThread;
        private bool dataThreadRunning;
        /// <summary>
        /// Overwritten by every constructor call, so it refers to the most recently built engine.
        /// </summary>
        internal static GEngine Instance;

        public GEngine()
           
        {
            Instance = this;
            // Paired with UnregisterGetScreen in Dispose; both pass this instance's method, so the
            // same engine must do both.
            WPFHelpers.Controls.GraphicsHelper.RegisterGetScreen(GetScreenWindow);

        }

        private Window GetScreenWindow(string screenName, Dictionary<string, string> parameters)
        {
            return graphicsManager.GetGraphic(screenName, parameters, false);
        }

        protected override void Starting()
        {
            // Both log lines are written on every Starting call, including repeat calls that skip
            // the setup block.
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Graphics, string.Format(StringTable.StartingGraphicsEngine, NetworkHelper.LocalMachineName, NetworkHelper.LocalIPAddress, Program.RemotePort));

            if (!engineStarted)
            {
                graphicsManager = new GraphicsManager(this);

                Entries = new List<ConfigEntry>();

                openGraphicHandler = new OpenGraphicHandler(QueueScreenRequest);
                closeGraphicHandler = new CloseGraphicHandler(AddPrimaryEntry);
                cacheGraphicHandler = new CacheGraphicHandler(AddSecondaryEntry);
                cacheFinishedHandler = new CacheFinishedHandler(IsEntryMissing);
                documentHandler = new global::DocumentHandler(OpenScreenWithDefaultTag);
                openGraphicInScreenTaggedHandler = new OpenGraphicInScreenTaggedHandler(OpenScreenWithTag);
                openGraphicInScreenWithTagsHandler = new OpenGraphicInScreenWithTagsHandler(OpenScreen);
                closeGroupScreenHandler = new CloseGroupScreenHandler(RefreshGroupScreen);

                viewConfigs = new Dictionary<GRuntimeView, Dictionary<string, object>>();

                // BeginInvoke only queues CheckTaskbarAccess on the calling thread's dispatcher,
                // so it runs after Starting returns, once that dispatcher processes its queue.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(CheckTaskbarAccess));

                engineStarted = true;
            }

            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Graphics, string.Format(StringTable.StartedGraphicsEngine, NetworkHelper.LocalMachineName, NetworkHelper.LocalIPAddress, Program.RemotePort));
        }

        public void OpenInitialScreen()
        {
            // Opens the project's startup screen with no parameters through the same path as an
            // ordinary open request.
            QueueScreenRequest(ProjectSettingsHandler.StartupScreen, new Dictionary<string, string>(), true);
        }

        private void StoreGraphicsConfig(GRuntimeView view)
        {
            try
            {
                // Removing first lets a second call for the same view replace its entry, since
                // Dictionary.Add throws on a duplicate key. If a later step throws, the catch logs
                // a warning and the view is left with no entry at all.
                if (viewConfigs.ContainsKey(view))
                {
                    viewConfigs.Remove(view);
                }

                WindowStyle style = WindowStyle.None;
                GDocument doc = view.Document as GDocument;
                if (doc != null)
                {
                    // Maps the document's window style onto the WPF WindowStyle of the same name;
                    // any style not listed, or a view whose Document is not a GDocument, gets None.
                    switch (doc.WindowStyle)
                    {
                        case GraphicsDocProperty.GraphicWindowStyle.ToolWindow:
                            style = WindowStyle.ToolWindow;
                            break;
                        case GraphicsDocProperty.GraphicWindowStyle.SingleBorderWindow:
                            style = WindowStyle.SingleBorderWindow;
                            break;
                        case GraphicsDocProperty.GraphicWindowStyle.None:
                            style = WindowStyle.None;
                            break;
                        case GraphicsDocProperty.GraphicWindowStyle.ThreeDBorderWindow:
                            style = WindowStyle.ThreeDBorderWindow;
                            break;
                        default:
                            style = WindowStyle.None;
                            break;
                    }
                }


                Dictionary<string, object> props = new Dictionary<string, object>() { {"WindowStyle", style } };
                // A view taller than the work area is forced to Maximized. For example, a height
                // of 1200 with a 1040-pixel work area gives Maximized, while 800 keeps the view's
                // own WindowState.
                props.Add("WindowState", view.Height > SystemParameters.WorkArea.Height ? WindowState.Maximized : view.WindowState);
                props.Add("SizeToContent", view.SizeToContent);
                viewConfigs.Add(view, props);
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Graphics, ex);
            }
        }


        /// <summary>
        /// Drops a view's cached settings. Calling it for an unknown view, or after Dispose has
        /// nulled the cache, does nothing.
        /// </summary>
        public void RemoveGraphicsConfig(GRuntimeView view)
        {
            if (viewConfigs != null)
            {
                if (viewConfigs.ContainsKey(view))
                {
                    viewConfigs.Remove(view);
                }
            }
        }

        protected override void Reloading()
        {
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Graphics,
                string.Format(StringTable.ReloadingEngine, StringTable.Main_Graphics_Label)
            );
            // The base reload runs between the two log lines, so the second message is written
            // only if base.Reloading returns without throwing.
            base.Reloading();
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Graphics,
                string.Format(StringTable.ReloadedEngine, StringTable.Main_Graphics_Label)
            );
        }


        /// <summary>
        /// Each shared field is checked for null before use and set to null afterwards, so a second
        /// call skips the parts already released.
        /// </summary>
        public void Dispose()
        {
            if (graphicsManager != null)
            {
                graphicsManager.Dispose();
                graphicsManager = null;
            }
            if (Entries != null)
            {
                foreach (ConfigEntry entry in Entries)
                {
                    entry.ResetOptions();
                }
                Entries.Clear();
                Entries = null;
            }
            if (viewConfigs != null)
            {
                // The loop clears and disposes views without changing the dictionary itself, so
                // the key enumerator stays valid. The cache is cleared only after the loop, and
                // the finally block disposes the enumerator even if a view's Dispose throws.
                Dictionary<GRuntimeView, Dictionary<string, object>>.KeyCollection.Enumerator enumerator = viewConfigs.Keys.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        GRuntimeView current = enumerator.Current;
                        viewConfigs[current].Clear();
                        current.Dispose();
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
                viewConfigs.Clear();
                viewConfigs = null;
            }
            if (actualView != null)
            {
                actualView.Dispose();
                actualView = null;
            }
            if (_receivedEvents != null)
            {
                _receivedEvents.Clear();
                _receivedEvents = null;
            }

            // Static group-screen state is released after the instance fields, followed by the
            // static handlers that were bound in Starting.
            GGroupScreen.DisposeStaticProperties();
            openGraphicHandler = null;
            closeGraphicHandler = null;
            cacheGraphicHandler = null;
            cacheFinishedHandler = null;
            documentHandler = null;
            openGraphicInScreenTaggedHandler = null;
            openGraphicInScreenWithTagsHandler = null;
            closeGroupScreenHandler = null;

            GraphicsHelper.UnregisterGetScreen(GetScreenWindow);
            // Removes this engine's restart handler first. Assigning null afterwards drops every
            // remaining handler on that static delegate, not only this engine's.
            AbstractEngine.RestartEngine -= new RestartEngineDelegate(this.RestartEngineHandler);
            AbstractEngine.RestartEngine = null;
        }
    }
}
