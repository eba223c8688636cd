/*
 * Reacts to a tab being activated: it checks that the tab's cache is enabled and that the
 * activated content is a scroll viewer over a runtime view of a GDocument, and returns false if
 * any check fails. It then reinitializes cache functions for that document and for the documents
 * of nested tabs and group screens among its items. Other items go to VisitGraphicObjects. Finally
 * it queues a refresh for the document, runs pending actions, starts the first matching view
 * element and runs the tag-changed templates.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Editors;
using Graphics;
using Graphics.Objects;
using WPFHelpers.Utils;

namespace GraphicsEngine
{
    public partial class GraphicsManager
    {
        /// <summary>
        /// c and e are cast directly to GTab and ContentControl, so a non-null argument of another
        /// type throws instead of returning false.
        /// </summary>
        private static bool ProcessTabActivation(object c, object e)
        {
            // The holder keeps the document so its RefreshDocument can be queued later.
            DocumentHolder oHolder = new DocumentHolder();

            if (c == null)
                return false;

            if (e == null)
                return false;

            if (((GTab)c).Cache == null || !((GTab)c).Cache.IsEnable.Value)
                return false;

            ScrollViewer oObj = ((ContentControl)e).Content as ScrollViewer;
            if (oObj == null)
                return false;

            GTabRuntimeView oTabView = oObj.Content as GTabRuntimeView;
            if (oTabView == null)
                return false;

            IDocument oDoc = oTabView.Document;
            oHolder.Document = oDoc as GDocument;
            if (oHolder.Document == null)
                return false;

            // The view is flagged as not cached before its cache functions are rebuilt.
            oTabView.IsCached = false;
            oHolder.Document.InitializeCacheFunctions();

            foreach (IGraphicObject oItem in oHolder.Document.Items)
            {
                GTab oTab = oItem as GTab;
                if (oTab != null && ((GTab)c).Cache.IsEnable.Value && oTab.m_oTab != null)
                {
                    ScrollViewer oView = oTab.m_oTab.SelectedContent as ScrollViewer;
                    if (oView != null && oView.Content is GTabRuntimeView oTabViewLocal)
                    {
                        GDocument oTabDocument = oTabViewLocal.Document as GDocument;
                        if (oTabDocument != null)
                        {
                            oTabDocument.InitializeCacheFunctions();
                            // A tab whose selected content has its own GDocument is fully handled
                            // here, so it skips VisitGraphicObjects and the group-screen steps.
                            continue;
                        }
                    }
                }

                // Group screens reach this visit too, before their inner document is
                // reinitialized.
                VisitGraphicObjects(oItem, oHolder.Document);

                GGroupScreen oGroup = oItem as GGroupScreen;
                if (oGroup == null)
                    continue;

                ContentControl oContent = oGroup.ContentControl;
                if (oContent == null)
                    continue;

                ScrollViewer oGroupView = oContent.Content as ScrollViewer;
                if (oGroupView == null)
                    continue;

                GTabRuntimeView oGroupTabView = oGroupView.Content as GTabRuntimeView;
                if (oGroupTabView == null)
                    continue;

                GDocument oGroupDocument = oGroupTabView.Document as GDocument;
                if (oGroupDocument != null)
                    oGroupDocument.InitializeCacheFunctions();
            }

            // The refresh is queued under the document's full name just before
            // ExecutePendingActions is called.
            GEngineHelper.AddOnOpenActionToExecute(
                oHolder.Document.FullName,
                oHolder.RefreshDocument);
            GEngineHelper.ExecutePendingActions();

            // If the first matching item is not a GViewElement, the result is null and no timer is
            // started.
            GViewElement oCurrentGraphicObject =
                oHolder.Document.Items.FirstOrDefault(
                    DelegateCache.Default.MatchesExactTypeTwo) as GViewElement;

            if (oCurrentGraphicObject != null)
            {
                oCurrentGraphicObject.InitOnWhile();
                oCurrentGraphicObject.StartTimer();
            }

            oHolder.Document.ExecuteTemplatesAllOnTagChanged();

            return true;
        }
    }
}
