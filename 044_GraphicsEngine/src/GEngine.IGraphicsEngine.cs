/*
 * Opens, refreshes and tears down graphics shown in group screens, and reapplies user permissions
 * to open screens after an idle logoff. The static open methods pass the graphic name and tags to
 * static handler delegates, and each overload picks its own handler. Permission and viewer updates
 * walk a list of the documents in the graphics manager's loaded views. A multi-tag viewer's
 * callback stores a tag name and a flag in static fields, which a later UpdateMTVDynamic call
 * consumes.
 */
using System.Collections.Generic;
using System.Linq;
using Editors;
using Graphics;
using Graphics.Objects;
using Kernel;
using Kernel.Engine;
using Kernel.Security;
using System;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite.Internationalization;

namespace GraphicsEngine
{
    public partial class GEngine : AbstractEngine, IGraphicsEngine
    {        
        #region Open Graphic Method
        /// <summary>
        /// Shows the group screen's view again through DisplayView. With the cache enabled, the
        /// existing document is reused and its objects are reset. Otherwise, the document
        /// DisplayView returns is torn down here.
        /// </summary>
        private void RefreshGroupScreen(GGroupScreen groupscreen)
        {
            if (groupscreen == null) return;

            // The cached path only applies when the content is a ScrollViewer holding a
            // GTabRuntimeView with a GDocument. Any other content skips the reset.
            if (groupscreen.Cache.IsEnable.Value && groupscreen.ContentControl != null)
            {
                var scrollViewer = groupscreen.ContentControl.Content as ScrollViewer;
                var tabRuntimeView = scrollViewer?.Content as GTabRuntimeView;
                var gDocument = tabRuntimeView?.Document as GDocument;

                // Objects are reset to their initial values only when the document has at least
                // one GViewElement. Focusing the ScrollViewer beforehand gives keyboard focus back
                // to the reused screen.
                if (gDocument != null && gDocument.Items.FirstOrDefault(item => item is GViewElement) is GViewElement)
                {
                    scrollViewer.Focus();

                    foreach (var item in gDocument.Items)
                        item.SetObjectInitValues();
                }
            }

            // DisplayView receives an empty tag by reference, so no tag is passed in.
            var tag = "";
            var document = groupscreen.DisplayView(ref tag, this);

            // A cached document is kept alive for reuse, so teardown happens only without the
            // cache.
            if (groupscreen.Cache.IsEnable.Value || document == null) return;

            // Tabs are disposed through the graphics manager, both at the top level and inside
            // user objects, before the document is disposed.
            foreach (GTab tab in document.Items.Where(item => item is GTab))
                graphicsManager.DisposeGTab(tab);

            foreach (GUserObject userObject in document.Items.Where(item => item is GUserObject))
                foreach (GTab tab in userObject.Children.Where(child => child is GTab))
                    graphicsManager.DisposeGTab(tab);

            // Subscriptions are dropped with false before Dispose, so this engine stops handling
            // events from objects that are being disposed.
            document.SubscribeObjects(this, false);
            document.Subscribe(this, false);
            document.Dispose();
        }
        #endregion

        #region Static Methods
        public static bool cacheFinished(string sGraphic)
        {
            return cacheFinishedHandler(sGraphic);
        }

        public static void cacheGraphic(string sGraphic)
        {
            cacheGraphicHandler(sGraphic);
        }

        public static void openGraphic(string sGraphic, bool isOpenedSystemTray = false)
        {
            // Opening without tags passes an empty dictionary rather than null.
            openGraphic(sGraphic, new Dictionary<string, string>(), isOpenedSystemTray);
        }

        public static void openGraphic(string sGraphic, string tag, bool isOpenedSystemTray = false)
        {
            // A single tag is stored under the key "_default_" and opened like any tag map.
            var tags = new Dictionary<string, string> { { "_default_", tag } };

            openGraphic(sGraphic, tags, isOpenedSystemTray);
        }

        public static void openGraphic(string sGraphic, Dictionary<string, string> tags, bool isOpenedSystemTray = false)
        {
            // An empty name or an unset handler makes the call do nothing silently.
            if (string.IsNullOrEmpty(sGraphic) || openGraphicHandler == null) return;

            openGraphicHandler(sGraphic, tags, isOpenedSystemTray);
        }

        public static void openGraphicInScreen(GGroupScreen groupscreen, string sGraphic)
        {
            // Uses an empty tag, so this goes through the same documentHandler path as the
            // three-argument overload.
            openGraphicInScreen(groupscreen, sGraphic, "");  
        }

        public static void openGraphicInScreen(GGroupScreen groupscreen, string sGraphic, string sTag)
        {
            if (string.IsNullOrEmpty(sGraphic) || groupscreen == null || documentHandler == null) return;

            documentHandler(groupscreen, sGraphic, sTag);
        }

        public static void openGraphicInScreen(GGroupScreen groupscreen, string sGraphic, string sScreenTag, string sTag)
        {
            // This overload uses a separate handler that receives both a screen tag and a tag.
            if (string.IsNullOrEmpty(sGraphic) || groupscreen == null || openGraphicInScreenTaggedHandler == null) return;

            openGraphicInScreenTaggedHandler(groupscreen, sGraphic, sScreenTag, sTag);
        }

        public static void openGraphicInScreen(GGroupScreen groupscreen, string sGraphic, Dictionary<string, string> tags)
        {
            if (string.IsNullOrEmpty(sGraphic) || groupscreen == null || openGraphicInScreenWithTagsHandler == null) return;

            openGraphicInScreenWithTagsHandler(groupscreen, sGraphic, tags);
        }
        #endregion

        #region IGraphicsEngine
        public void OpenGraphicInScreen(object oGroupScreen, string sGraphic)
        {
            // Arguments that are not a GGroupScreen, including null, are ignored.
            var groupscreen = oGroupScreen as GGroupScreen;

            if (groupscreen == null) return;

            openGraphicInScreen(groupscreen, sGraphic);
        }

        public void CloseGraphicInScreen(object oGroupScreen)
        {
            var groupscreen = oGroupScreen as GGroupScreen;

            if (groupscreen == null) return;

            closeGraphicInScreen(groupscreen);
        }
        #endregion

        #region IdleProcessInterceptor
        /// <summary>
        /// Necessário para o "LogoffIdleTime".
        /// </summary>
        public static void NeedLogoffIdleTime()
        {
            isShuttingDown = true;
        }

        /// <summary>
        /// The logoff comes first so that the permission, read-only and taskbar updates after it
        /// see the logged-off user's rights.
        /// </summary>
        private void CheckIdleAndUpdate()
        {
            SecurityHandler.logoff(StringTable.Audit_Logout_InativeTime, false);
            UpdateEditDoActionComponents();
            UpdateReadOnlyObjects();
            UpdateTaskbarAccess(SecurityHandler.CanAccessTaskbar);
        }

        /// <summary>
        /// Recomputes, after a login or logoff, which objects of the open screens the user may
        /// edit or act on.
        /// </summary>
        public static void UpdateEditDoActionComponents()
        {
            foreach (GDocument document in OpenDocuments())
                foreach (IGraphicObject item in document.Items)
                    item.UpdateEditDoActionComponents();
        }

        /// <summary>
        /// Recomputes, after a login or logoff, which objects of the open screens are read-only.
        /// </summary>
        public static void UpdateReadOnlyObjects()
        {
            foreach (GDocument document in OpenDocuments())
                foreach (IGraphicObject item in document.Items)
                    item.UpdateReadOnlyComponents();
        }

        /// <summary>
        /// A user who may not reach the taskbar gets the open screens kept above it.
        /// </summary>
        private static void UpdateTaskbarAccess(bool canAccessTaskbar)
        {
            if (graphicsManager == null)
                return;
            // Topmost keeps each loaded view above the taskbar when the user may not reach it.
            // Granting access clears Topmost again.
            foreach (GRuntimeView view in graphicsManager.LoadedViews)
                view.Topmost = !canAccessTaskbar;
        }

        /// <summary>The window of the screen the user works in (null before one is active).</summary>
        public static Window ActualView()
        {
            return Instance?.actualView;
        }

        /// <summary>The mouse position relative to the actual view (a Point), or null without one.</summary>
        public static object GetMousePosition()
        {
            Window view = ActualView();
            if (view == null)
                return null;
            // Mouse.GetPosition must run on the window's dispatcher thread, so Invoke marshals the
            // call there and blocks until it returns. The Point is boxed as object.
            return view.Dispatcher.Invoke(() => (object)System.Windows.Input.Mouse.GetPosition(view));
        }

        private static IEnumerable<GDocument> OpenDocuments()
        {
            if (graphicsManager == null)
                return Enumerable.Empty<GDocument>();
            // ToList takes a snapshot of the documents. Views whose Document is null or not a
            // GDocument are dropped by OfType.
            return graphicsManager.LoadedViews.Select(view => view.Document).OfType<GDocument>().ToList();
        }
        #endregion

        #region MultiTagViewer
        /// <summary>
        /// A viewer reports the base name of its vector tag when its rows must be rebuilt;
        /// ProcessTasks rebuilds them on the next cycle.
        /// </summary>
        public void HookUpdateMTVDynamic(MultiTagViewer viewer)
        {
            // The same static method group is registered and unregistered, so Unhook removes
            // exactly what Hook added. A null viewer is ignored.
            viewer?.RegisterOnUpdateMVTDynamic(QueueUpdateMTVDynamic);
        }

        public void UnhookUpdateMTVDynamic(MultiTagViewer viewer)
        {
            viewer?.UnregisterOnUpdateMVTDynamic(QueueUpdateMTVDynamic);
        }

        private static void QueueUpdateMTVDynamic(string tagName)
        {
            // Only the latest tag name is kept. If two viewers report before the next cycle, only
            // the last name is acted on. The fields are static, so every engine instance shares
            // them.
            m_sTagToUpdate = tagName;
            m_bUpdateMTVDynamic = true;
        }

        /// <summary>Rebuilds the rows of the open viewers whose data source names the tag.</summary>
        private void UpdateMTVDynamic(string tagName)
        {
            foreach (GDocument document in OpenDocuments())
                foreach (MultiTagViewer viewer in document.Items.OfType<MultiTagViewer>())
                    if (viewer.Config.DataSource != null && viewer.Config.DataSource.Contains(tagName))
                        viewer.RefreshPreview();
        }

        /// <summary>Rebuilds the rows of every open viewer (all) after the screen tags changed.</summary>
        private void UpdateMTVDynamic(bool all)
        {
            // Passing false makes the call do nothing.
            if (!all)
                return;
            foreach (GDocument document in OpenDocuments())
                foreach (MultiTagViewer viewer in document.Items.OfType<MultiTagViewer>())
                    viewer.RefreshPreview();
        }
        #endregion
    }
}
