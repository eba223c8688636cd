/*
 * Tears down a runtime view that has closed. Nothing happens unless the sender is a GRuntimeView
 * still in the manager's LoadedViews. The document's opened screens, tabs and graphics
 * configuration are released through the engine, the view leaves LoadedViews, and its document
 * objects are unsubscribed. The manager's current view moves to another loaded view when needed,
 * then the handlers are detached and the view is disposed. An InvalidOperationException at any
 * step is swallowed, leaving the remaining steps undone.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;
using Graphics;
using Graphics.Objects;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Linq;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace GraphicsEngine
{
    public partial class GraphicsManager
    {
        private sealed partial class DispatchState
        {
            internal void CloseLoadedViews()
            {
                try
                {
                    var runtimeView = Sender as GRuntimeView;
                    // A sender that is not a GRuntimeView, or one already removed from
                    // LoadedViews, ends the call here, so a repeated close does no second
                    // teardown.
                    if (runtimeView == null || !Manager.LoadedViews.Contains(runtimeView))
                    {
                        return;
                    }

                    // Every other loaded view gets Tag set to true for the length of the teardown;
                    // the loop near the end resets Tag to null on all views still loaded.
                    foreach (var view in Manager.LoadedViews)
                    {
                        if (view != runtimeView)
                        {
                            view.Tag = true;
                        }
                    }

                    var doc = runtimeView.Document as GDocument;

                    var senderView = Sender as GRuntimeView;
                    if (senderView != null)
                    {
                        // Screen, tab and configuration cleanup runs only when the engine is a
                        // GEngine; otherwise the code goes straight to removing the view.
                        var gEngine = engine as GEngine;
                        if (gEngine != null)
                        {
                            gEngine.CleanOpenedScreens(doc);

                            // Aggiorno e rilascio le tab del documento
                            foreach (GTab tab in doc.Items.Where(x => x is GTab))
                            {
                                UpdateGTabItems(tab, engine, false, "", false);
                                Manager.DisposeGTab(tab);
                            }

                            // Aggiorno e rilascio le tab contenute negli user object
                            foreach (GUserObject userObject in doc.Items.Where(x => x is GUserObject))
                            {
                                // Only tabs that are direct children of a user object are reached;
                                // tabs nested deeper are not searched.
                                foreach (GTab tab in userObject.Children.Where(x => x is GTab))
                                {
                                    UpdateGTabItems(tab, engine, false, "", false);
                                    Manager.DisposeGTab(tab);
                                }
                            }

                            gEngine.RemoveGraphicsConfig(senderView);
                        }
                    }

                    // Removing the view before the current-view check below keeps it from being
                    // picked as the replacement.
                    Manager.LoadedViews.Remove(runtimeView);

                    if (runtimeView.Owner != null)
                    {
                        runtimeView.Owner.Activate();
                    }

                    doc.SubscribeObjects(engine, false);

                    // ToList takes a snapshot, so unhooking works from a fixed set of viewers
                    // rather than a live query over doc.Items.
                    foreach (var item in doc.Items.Where(x => x is MultiTagViewer).ToList())
                    {
                        ((GEngine)engine).UnhookUpdateMTVDynamic(item as MultiTagViewer);
                    }

                    doc.Subscribe(engine, false);

                    // Only an item whose exact type is GViewElement matches, so subclasses are
                    // skipped, and only the first match is notified.
                    if (doc.Items.FirstOrDefault(x => x.GetType() == typeof(GViewElement)) is GViewElement viewElement)
                    {
                        viewElement.GRuntimeView_OnClose();
                    }

                    RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.GraphicsManager_ScreenClosed, doc.Name, NetworkHelper.LocalMachineName, NetworkHelper.LocalIPAddress, Program.RemotePort));

                    // Example: closing the current view while views A and B remain makes A
                    // current; closing the last view leaves no current view.
                    if (Manager.currentView == Sender)
                    {
                        if (Manager.LoadedViews.Count == 0)
                        {
                            Manager.currentView = null;
                        }
                        else
                        {
                            Manager.currentView = Manager.LoadedViews.ElementAt(0);
                        }
                    }

                    foreach (var view in Manager.LoadedViews)
                    {
                        view.Tag = null;
                    }

                    // Handlers are detached before Dispose so the manager stops receiving Closed,
                    // Closing and Loaded events from the disposed view.
                    runtimeView.Closed -= Manager.OnViewClosed;
                    runtimeView.Closing -= Manager.OnRuntimeViewClosing;
                    runtimeView.Loaded -= Manager.OnViewLoaded;
                    runtimeView.Dispose();
                }
                catch (System.InvalidOperationException)
                {
                }
            }
        }
    }
}
