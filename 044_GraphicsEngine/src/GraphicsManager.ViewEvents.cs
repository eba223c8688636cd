/*
 * Handles window and view events for the graphics manager. A scroll viewer's first Loaded event
 * runs the engine helper's pending actions. A recursive walk refreshes groupbox borders in a
 * runtime view's document, descending into tab items and group screens. Closing a view whose
 * document cache is enabled resets its initial values and cancels the close; otherwise any windows
 * it owns are detached and closed. A routed event records the sending runtime view as the engine's
 * current view.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Editors;
using Graphics;
using Graphics.Objects;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using System.Windows.Controls;
using ConfigSuite;
using ConfigSuite.Internationalization;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace GraphicsEngine
{
    public partial class GraphicsManager
    {
        #region Private Methods

        /// <summary>
        /// The handler removes itself from Loaded, so each viewer triggers pending actions only
        /// once. A sender that is not a ScrollViewer still runs them.
        /// </summary>
        private static void OnScrollViewerLoaded(object sender, object e)
        {
            var viewer = sender as ScrollViewer;

            if (viewer is not null)
                viewer.Loaded -= OnScrollViewerLoaded;

            WPFHelpers.Utils.GEngineHelper.ExecutePendingActions();
        }

        /// <summary>
        /// Takes a GRuntimeView or a GTabRuntimeView and refreshes every groupbox in its document.
        /// For tabs and group screens it recurses on the content of a ScrollViewer.
        /// </summary>
        private void UpdateItemBorders(object o)
        {
            var container = o;

            IGraphicObject element;
            GDocument doc = null;

            if (container is GRuntimeView)
            {
                var view = container as GRuntimeView;

                doc = view.Document as GDocument;
            }
            else if (container is GTabRuntimeView)
            {
                var view = container as GTabRuntimeView;

                doc = view.Document as GDocument;
            }

            // Any other container, including nested ScrollViewer content that is not one of the
            // two view types, has no document, so the walk stops here.
            if (doc is null) 
                return;

            foreach(var c in doc.Items)
            {
                element = c;
                if(element is GGroupbox)
                {
                    var groupbox = element as GGroupbox;
                    groupbox.UpdateBorders();
                }else if(element is GTab)
                {
                    var tab = element as GTab;
                    var t = tab.Component as TabControl;
                    if(t is not null)
                    {
                        foreach(TabItem item in t.Items)
                        {
                            if(item.Content is ScrollViewer)
                            {
                                UpdateItemBorders((item.Content as ScrollViewer).Content);
                            }
                        }
                    }
                }else if (element is GGroupScreen)
                {
                    var screen = element as GGroupScreen;

                    var sv = screen.ContentControl;
                    if(sv.Content is ScrollViewer)
                    {
                        UpdateItemBorders((sv.Content as ScrollViewer).Content);
                    }
                }
            }
        }

        /// <summary>
        /// For a cached document, the close is cancelled and the view is reset for reuse. Otherwise
        /// the window closes normally after its owned windows are released.
        /// </summary>
        private void OnRuntimeViewClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                var runtimeView = sender as GRuntimeView;

                if (runtimeView is not null)
                {
                    var activeDocument = runtimeView.Document as GDocument;

                    if (activeDocument is not null)
                    {
                        if (activeDocument.Cache.IsEnable.Value)
                        {
                            // Focus moves off the current control, then to the window and its
                            // screen, before the initial values are restored.
                            Keyboard.ClearFocus();
                            runtimeView.Focus();

                            var screen = runtimeView.Content as FrameworkElement;

                            if (screen is not null) screen.Focus();

                            runtimeView.SetWindowInitValues();
                            activeDocument.SetObjectsInitValues();
                            runtimeView.IsCached = true;

                            // Takes the first item matching the cached delegate; the result is
                            // null if there is none or if it is not a GViewElement.
                            var viewElement = activeDocument.Items.FirstOrDefault(DelegateCache.Default.MatchesExactTypeTwo) as GViewElement;

                            if (viewElement is not null) viewElement.GRuntimeView_OnClose();

                            RuntimeLogger.Log(
                                MessageSeverity.Info,
                                RuntimeSource.System,
                                string.Format(StringTable.GraphicsManager_ScreenClosed,
                                activeDocument.Name, 
                                NetworkHelper.LocalMachineName, 
                                NetworkHelper.LocalIPAddress,
                                RuntimeConfiguration.Program.RemotePort));

                            // Control returns to the owner window while this view stays open but
                            // unused.
                            if (runtimeView.Owner is not null)
                            {
                                runtimeView.Owner.Activate();
                                runtimeView.Owner.Focus();
                            }

                            // Cancelling keeps the window instance alive; IsCached marks it as
                            // reusable.
                            e.Cancel = true;
                        }
                        else if (runtimeView.OwnedWindows != null)
                        {
                            // Each owned window's Owner is cleared before it is closed.
                            foreach (Window win in runtimeView.OwnedWindows)
                            {
                                win.Owner = null;
                                win.Close();
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Only GRuntimeView senders are stored; if the sender is already the engine's actualView,
        /// nothing is reassigned.
        /// </summary>
        private void SetActualView(object sender, RoutedEventArgs e)
        {
            if (!(sender is GRuntimeView))
                return;

            if (((GEngine)engine).actualView == (GRuntimeView)sender)
                return;

            ((GEngine)engine).actualView = (GRuntimeView)sender;
        }

        #endregion
    }
};
