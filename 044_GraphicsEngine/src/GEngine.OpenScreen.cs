/*
 * Logs engine shutdown, filters incoming events away from objects in cached documents, and opens
 * screens inside group-screen containers. OpenScreen either reuses a cached window by
 * re-initialising its document, tabs, on-open actions and view-element timer, or displays a fresh
 * view, subscribes it, opens the initial screens of nested group screens and later marks its Pena
 * objects cached on the dispatcher. actualView.lOpenedScreens is shared state: OpenScreen moves a
 * screen to its end, and CleanOpenedScreens removes a document's group screens and descends into
 * the runtime views they host. OnEvent relies on CanCacheObject, which reads the same window
 * IsCached flag that the reuse path clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using App.Configuration;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.ProjectSettings.LogLevel;
using ConfigSuite.RuntimeConfiguration;
using Editors;
using Graphics;
using Graphics.Helpers;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.Trend;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using WPFHelpers.Utils;
using TextBlock = System.Windows.Controls.TextBlock;

namespace GraphicsEngine
{
    public partial class GEngine : AbstractEngine, IGraphicsEngine
    {
        /// <summary>
        /// Shutdown is bracketed by two log entries that both carry the local machine name, IP
        /// address and remote port, so the base shutdown runs between them.
        /// </summary>
        protected override void Stopping()
        {
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System,
                string.Format(StringTable.StoppingGraphicsEngine, NetworkHelper.LocalMachineName,
                    NetworkHelper.LocalIPAddress, Program.RemotePort));
            base.Stopping();
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System,
                string.Format(StringTable.StoppedGraphicsEngine, NetworkHelper.LocalMachineName,
                    NetworkHelper.LocalIPAddress, Program.RemotePort));
        }

        protected override string WatchedDirectory
        {
            get { return "Graphics"; }
        }

        /// <summary>
        /// An event is handled only when neither its Info nor its Handler belongs to a cached
        /// document, and a Pena handler already flagged IsCached is dropped as well. After base
        /// handling, an Info that is a property container also receives the event id.
        /// </summary>
        public override void OnEvent(IEvent ev)
        {
            if ((!CanCacheObject(ev.Info as AbstractGObject)) && (!CanCacheObject(ev.Handler as AbstractGObject)))
            {
                var pena = ev.Handler as Pena;
                if (pena != null)
                {
                    if (pena.IsCached) 
                        return;
                }
                base.OnEvent(ev);
                if (ev.Info is IPropertyContainer)
                {
                    var propertyContainer = ev.Info as IPropertyContainer;
                    if (propertyContainer != null) propertyContainer.Handler(ev.Id);
                }
            }
        }

        /// <summary>
        /// Returns false for a null object or one without a parent document. With caching disabled,
        /// only a GTabRuntimeView window can still count as cached. A document with no window is
        /// looked up by name in CacheWindowsHelper; otherwise the window's own IsCached flag
        /// decides.
        /// </summary>
        private bool CanCacheObject(AbstractGObject gObject)
        {
            if (gObject == null)
                return false;
            var gDocument = gObject.ParentDocument;
            if (gDocument == null)
                return false;
            if (!gDocument.Cache.IsEnable.Value && !(gDocument.Window is GTabRuntimeView))
                return false;
            if (gDocument.Window == null)
                return CacheWindowsHelper.IsWindowCached(gDocument.Name);
            return gDocument.Window.IsCached;
        }

        /// <summary>
        /// Does nothing when Entries is null; otherwise appends one ClearCache entry labelled with
        /// the screen name and carrying the tag map and enabled flag.
        /// </summary>
        private void QueueScreenRequest(string screenName, Dictionary<string, string> tags, bool enabled)
        {
            if (Entries != null)
            {
                var entry = default(ConfigEntry);
                entry.Target(LoadModes.CacheTaskKind.ClearCache);
                entry.Label(screenName);
                entry.Options(tags);
                entry.Enabled(enabled);
                Entries.Add(entry);
            }
        }

        /// <summary>
        /// The tag value is stored under the fixed key "_default_" rather than under a named tag.
        /// </summary>
        private void OpenScreenWithDefaultTag(GGroupScreen screen, string screenName, string tagValue)
        {
            OpenScreen(screen, screenName, new Dictionary<string, string>
            {
                { "_default_", tagValue }
            });
        }

        private void OpenScreenWithTag(GGroupScreen screen, string screenName, string tagName, string tagValue)
        {
            OpenScreen(screen, screenName, new Dictionary<string, string>
            {
                { tagName, tagValue }
            });
        }

        /// <summary>
        /// Screens may open recursively here through nested group screens, and each call updates
        /// the shared opened-screen list first.
        /// </summary>
        private void OpenScreen(GGroupScreen screen, string screenName, Dictionary<string, string> initialTags)
        {
            // Removing and re-adding keeps each screen in the list once, at the end. This
            // bookkeeping runs before the null and disposed check below.
            if (this.actualView != null)
            {
                if (this.actualView.lOpenedScreens == null)
                    this.actualView.lOpenedScreens = new List<GGroupScreen>();
                else if (this.actualView.lOpenedScreens.Contains(screen))
                    this.actualView.lOpenedScreens.Remove(screen);
                this.actualView.lOpenedScreens.Add(screen);
            }
            Paths.ResetCache();
            if (screen == null || screen.Disposed)
                return;

            // During a pre-caching pass the cached window is never reused; only the start is
            // logged and a fresh view is built.
            if (screen.IsCaching)
            {
                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Graphics,
                    string.Format(StringTable.PreCaching_Screen_Starting, screen.Name.Text, screenName));
            }
            else if (screen.Cache.IsEnable.Value)
            {
                // Reuse needs a cached ScrollViewer whose content is a GTabRuntimeView holding a
                // GDocument; any other shape falls through to a fresh display.
                var cachedWindow = screen.GetCachedWindow(screenName);
                if (cachedWindow is ScrollViewer)
                {
                    if (((ContentControl)cachedWindow).Content is GTabRuntimeView gtabRuntimeView)
                    {
                        var document = gtabRuntimeView.Document;
                        var oDoc = document as GDocument;
                        if (oDoc != null)
                        {
                            // Clearing IsCached first means CanCacheObject no longer reports this
                            // view as cached, so its objects receive events again.
                            gtabRuntimeView.IsCached = false;
                            screen.DisplayView(oDoc.FullNameDocument, cachedWindow);
                            oDoc.SetInitialScreenTags(initialTags);
                            oDoc.InitializeCacheFunctions();
                            // Items are matched by a substring of their full type name, so any
                            // type whose name contains "GTab" or "VCT" is selected and then cast
                            // to GTab.
                            var items = oDoc.Items.Where(f=>f.GetType().FullName.Contains("GTab") || f.GetType().FullName.Contains("VCT"));
                            if (items != null)
                            {
                                foreach (var aux in items)
                                {
                                    var gtab = aux as GTab;
                                    GraphicsManager.InitTabItem(gtab.m_oTab,
                                        gtab.m_oTab.SelectedItem as TabItem, true, false);
                                }
                            }

                            // The on-open action is queued under the document's full name and the
                            // pending queue is run straight away.
                            GEngineHelper.AddOnOpenActionToExecute(oDoc.FullName, () => oDoc.InvokeOnOpenAction());
                            GEngineHelper.ExecutePendingActions();
                            // Only the first element whose type name matches one of the four names
                            // is restarted, and only if it is a GViewElement.
                            var gviewElement = oDoc.Items.FirstOrDefault(f=>f.GetType().FullName.Contains("TSVGView")||f.GetType().FullName.Contains("GTape")||f.GetType().FullName.Contains("TPena")||f.GetType().FullName.Contains("TPressure")) as GViewElement;
                            if (gviewElement != null)
                            {
                                gviewElement.InitOnWhile();
                                gviewElement.StartTimer();
                            }
                            oDoc.ExecuteTemplatesAllOnTagChanged();
                            // Returning here skips DisplayView entirely for a reused window.
                            return;
                        }
                    }
                }
            }
            // DisplayView takes the name by ref and may change it, so the later cache key and name
            // checks use the returned name.
            var gdocument = screen.DisplayView(ref screenName, this);
            if (gdocument == null)
                return;
            // The fresh window is cached under the possibly updated name for a later reuse path.
            if (screen.Cache.IsEnable.Value && screen.ContentControl != null)
                screen.AddCachedWindow(screenName, screen.ContentControl.Content);
            // A load counts as found when the document name matches or its full name ends with the
            // requested path in forward slashes; for example "Area\Pump" becomes "Area/Pump" and
            // matches "Plant/Area/Pump". Otherwise a centred not-found message replaces the
            // content and the adorner is hidden.
            if (gdocument.Name != screenName && !gdocument.FullName.EndsWith(screenName.Replace("\\", "/")))
            {
                var contentControl = screen.ContentControl as ContentControl;
                var textBlock = new TextBlock();
                textBlock.Text = string.Format(StringTable.GTab_NotFoundTab, screenName);
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System,
                    string.Format(StringTable.GTab_NotFoundTab, screenName));
                contentControl.Content = textBlock;
                contentControl.SetValue(Control.VerticalContentAlignmentProperty, VerticalAlignment.Center);
                contentControl.SetValue(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Center);
                ((GTabRuntimeView) gdocument.Window).IsAdornerVisible = false;
            }
            else
            {
                // IsCaching is raised only around the subscription calls during a pre-caching pass
                // and lowered right after.
                if (screen.IsCaching)
                    gdocument.IsCaching = true;
                gdocument.Subscribe(this, true);
                // MultiTagViewer items are hooked after the document subscribes but before its
                // objects subscribe.
                foreach (var mView in gdocument.Items.Where(f=>f.GetType().FullName.Contains("MultiTagViewer")).ToList())
                    HookUpdateMTVDynamic(mView as MultiTagViewer);
                gdocument.SubscribeObjects(this, true);
                if (screen.IsCaching)
                    gdocument.IsCaching = false;
                // Nested group screens are gathered from the top level and from the direct
                // children of each user object, but no deeper.
                var allGGroupScreens = gdocument.Items.Where(f=>f.GetType().FullName.Contains("GGroupScreen")).ToList();
                foreach (var mScreen in gdocument.Items.Where(f=>f.GetType().FullName.Contains("GUserObject")))
                {
                    var groups = ((GUserObject) mScreen).Children.Where(f=>f.GetType().FullName.Contains("GGroupScreen")).ToList();
                    allGGroupScreens.AddRange(groups);
                }
                // A group screen whose selected initial screen is at index 0 is left empty; any
                // other selection is opened through the two-argument overload, with no initial
                // tags.
                foreach (var mScreen in allGGroupScreens)
                {
                    var groupScreen = (GGroupScreen) mScreen;
                    if (groupScreen.InitialScreenList.SelectedIndex != 0)
                        OpenScreen(groupScreen, groupScreen.InitialScreenList.Options[groupScreen.InitialScreenList.SelectedIndex]);
                }
                // Every item whose type name contains "GTab" has its tab items refreshed.
                foreach (var mTab in gdocument.Items.Where(f=>f.GetType().FullName.Contains("GTab")))
                    GraphicsManager.UpdateGTabItems((GTab) mTab, this, true, "", false);
                // A pre-caching pass logs its end and skips the initial tags and on-open actions,
                // which run when the screen is later shown from cache.
                if (screen.IsCaching)
                {
                    RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Graphics,
                        string.Format(StringTable.PreCaching_Screen_Ending, screen.Name.Text, screenName));
                }
                else
                {
                    gdocument.SetInitialScreenTags(initialTags);
                    GEngineHelper.AddOnOpenActionToExecute(gdocument.FullName, () => gdocument.InvokeOnOpenAction());
                    GEngineHelper.ExecutePendingActions();
                }
                // The Pena objects are marked cached after the current work on the window's
                // dispatcher, and only if the document is still cached when the callback runs.
                if (gdocument.Window is DispatcherObject)
                    ((DispatcherObject) gdocument.Window).Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // IsCached is read when the callback runs, not when it is queued, so a
                        // document that stops being cached in between leaves its Pena objects
                        // untouched.
                        if (!gdocument.IsCached)
                            return;
                        var list = gdocument.Items.Where(pena => pena is Pena).ToList();
                        if (list == null)
                            return;
                        foreach (var obj in list)
                            ((Pena) obj).IsCached = true;
                    }), DispatcherPriority.Send);
                else
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                    {
                        // Same deferred marking as above, queued on the current thread's
                        // dispatcher because the window is not a DispatcherObject.
                        if (!gdocument.IsCached)
                            return;
                        var list = gdocument.Items.Where(pena => pena is Pena).ToList();
                        if (list == null)
                            return;
                        foreach (var pena in list)
                            ((Pena) pena).IsCached = true;
                    }), DispatcherPriority.Send);
            }
        }

        /// <summary>
        /// Walks a snapshot of the document's items, removes each group screen from the
        /// opened-screen list, and recurses into the document of any GTabRuntimeView hosted in that
        /// screen's ScrollViewer, so nested screens are cleared at every depth.
        /// </summary>
        public void CleanOpenedScreens(GDocument doc)
        {
            if (doc == null)
                return;
            foreach (var oitem in doc.Items.ToList())
            {
                if (!(oitem is GGroupScreen))
                    continue;

                if (actualView.lOpenedScreens != null)
                {
                    if (actualView.lOpenedScreens.Contains((GGroupScreen) oitem))
                        actualView.lOpenedScreens.Remove((GGroupScreen) oitem);
                }

                if (((GGroupScreen) oitem).ContentControl != null)
                {
                    if ((((GGroupScreen) oitem).ContentControl).Content is ScrollViewer)
                    {
                        var content = (((ScrollViewer)
                            (((GGroupScreen) oitem).ContentControl).Content)
                            ).Content as GTabRuntimeView;
                        if (content != null)
                            CleanOpenedScreens(content.Document as GDocument);
                    }
                }
            }
        }
    }
}
