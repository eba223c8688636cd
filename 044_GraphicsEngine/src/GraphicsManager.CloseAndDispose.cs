/*
 * Closes runtime views and releases the manager's resources. A view can be closed directly, by the
 * GViewElement that is the first view element in its GDocument, or by a graphic path compared
 * against every loaded view. Each view closed this way writes an informational runtime log entry
 * with the local machine name, IP address and remote port. OnViewClosed does not clean up inline;
 * it queues the cleanup of loaded views on the dispatcher at idle priority. Dispose detaches the
 * handlers from each tracked view, disposes the views and the current view, then clears and drops
 * the shared runtimeViews list and the engine reference.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Editors;
using Graphics;
using Graphics.Objects;
using System.ComponentModel;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using System.Windows.Forms;
using System.Windows.Automation;

namespace GraphicsEngine
{
    public partial class GraphicsManager
    {
        /// <summary>
        /// Close the specified view
        /// </summary>
        /// <param name="gRuntimeView">View to close</param>
        public void CloseRuntimeView(GRuntimeView gRuntimeView)
        {
            // The null guard lets the GViewElement overload pass its result straight in, so a
            // search with no match closes and logs nothing.
            if (gRuntimeView != null)
            {
                gRuntimeView.Close();

                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System,
                    string.Format(StringTable.GraphicsManager_ScreenClosed, gRuntimeView.Document.Name, NetworkHelper.LocalMachineName, NetworkHelper.LocalIPAddress,
                        RuntimeConfiguration.Program.RemotePort));
            }
        }

        /// <summary>
        /// Close the specified view
        /// </summary>
        /// <param name="gViewElement">ViewElement to close</param>
        public void CloseRuntimeView(GViewElement gViewElement)
        {
            GRuntimeView runtimeViewToClose = null;
            // Only the first GViewElement among a document's items is compared, and the search
            // stops at the first view that matches.
            foreach (var runtimeView in runtimeViews)
            {
                var graphicsDocument = runtimeView.Document as GDocument;
                if (graphicsDocument == null)
                {
                    continue;
                }
                var loadedGViewElement = (graphicsDocument.Items.FirstOrDefault(obj => obj is GViewElement) as GViewElement);
                if (loadedGViewElement == null)
                {
                    continue;
                }
                if (loadedGViewElement == gViewElement)
                {
                    //Found View to close
                    runtimeViewToClose = runtimeView;
                    break;
                }
            }
            CloseRuntimeView(runtimeViewToClose);
        }

        /// <summary>
        /// Close all document views that contains a specific graphic
        /// </summary>
        /// <param name="sGraphic">Graphic document</param>
        public void CloseGraphic(string sGraphic)
        {
            if (string.IsNullOrEmpty(sGraphic))
                return;

            var viewsToClose = new List<GRuntimeView>();
            // Matching views are collected first and closed in a second loop, so closing a view
            // cannot change LoadedViews while it is being enumerated.
            foreach (GRuntimeView runtimeView in LoadedViews)
            {
                string sViewDocument = Paths.GetParcialPath(runtimeView.Document.FullName);
                if (!string.IsNullOrEmpty(sViewDocument))
                {
                    // Both sides use forward slashes and the comparison ignores case, so
                    // "Screens\Main.gd" matches a view whose partial path is "screens/main.gd".
                    sViewDocument = sViewDocument.Replace("\\", "/");
                }
                // A null partial path matches nothing.
                if (string.Equals(sViewDocument, sGraphic.Replace("\\", "/"), StringComparison.CurrentCultureIgnoreCase))
                {
                    viewsToClose.Add(runtimeView);
                }
            }

            foreach (var runtimeView in viewsToClose)
            {
                runtimeView.Close();

                // The log entry names the graphic as the caller passed it, not the view's document
                // name.
                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System,
                    string.Format(StringTable.GraphicsManager_ScreenClosed, sGraphic, NetworkHelper.LocalMachineName, NetworkHelper.LocalIPAddress,
                        RuntimeConfiguration.Program.RemotePort));
            }
        }

        private void OnViewClosed(object sender, EventArgs e)
        {
            // Queues the release of the closed view at idle priority on the current thread's
            // dispatcher; it runs once pending work at higher priority has finished.
            DispatchState state = new DispatchState { Sender = sender, Manager = this };
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(state.CloseLoadedViews), DispatcherPriority.ApplicationIdle);
        }

        #region IDispose Members

        /// <summary>
        /// Releases resources of the graphics manager
        /// </summary>
        public void Dispose()
        {
            #region Disposing Components
            if (runtimeViews != null)
            {
                // Removing with newly created delegates works because delegates are equal when
                // their target and method match, which detaches the handlers added earlier.
                foreach (GRuntimeView runtimeView in runtimeViews)
                {
                    runtimeView.Closed -= new EventHandler(OnViewClosed);
                    runtimeView.Closing -= new System.ComponentModel.CancelEventHandler(OnRuntimeViewClosing);
                    runtimeView.Loaded -= new RoutedEventHandler(OnViewLoaded);

                    // The handlers are detached before each view is disposed, so the disposed
                    // views no longer hold references back to this manager.
                    runtimeView.Dispose();
                }
            }
            #endregion

            if (currentView != null)
                currentView.Dispose();
            currentView = null;

            #region Disponse Fields
            // After this, runtimeViews and currentView are null, so a second Dispose call skips
            // both disposal blocks.
            if (runtimeViews != null)
                runtimeViews.Clear();
            runtimeViews = null;
            if (engine != null)
                engine = null;
            #endregion
        }
        #endregion
    }
}
