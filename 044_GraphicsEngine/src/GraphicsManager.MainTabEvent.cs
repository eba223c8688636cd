/*
 * Disposes the runtime views nested inside a tabbed graphic object, and handles switching between
 * its tabs. DisposeGTab goes from each tab page to its ScrollViewer and then to the
 * GTabRuntimeView, and disposes that view. OnTabSelectionChanged finds the owning GTab through the
 * tab control's Tag. It first handles the tab being left, then the tab being entered. When the
 * GTab's cache is enabled, the view being left is marked as cached and its objects are reset in
 * place, and OnTabChanged is not called.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using Editors;
using Graphics;
using Graphics.Objects;
using Graphics.Resources;

namespace GraphicsEngine
{
    public partial class GraphicsManager
    {    
        public void DisposeGTab(GTab gTab)
        {
            try
            {
                if (gTab == null) return;
            
                if (gTab.m_oTab != null)
                {
                    foreach (object oItem in gTab.m_oTab.Items)
                    {
                        // Pages whose content is not a ScrollViewer holding a GTabRuntimeView are
                        // skipped.
                        if (!(oItem is TabItem oTabItem)) continue;
                        if (!(oTabItem.Content is ScrollViewer oCViewer)) continue;
                        if (!(oCViewer.Content is GTabRuntimeView oRView)) continue;

                        if (oRView.Document is GDocument gDocument && gDocument.Items != null)
                        {
                            // Tabs nested in this page's document are disposed before the page's
                            // own view, so the deepest views are released first.
                            foreach (GTab gDocTab in gDocument.Items.Where(pObj => pObj is GTab))
                            {
                                // recrusively this method
                                DisposeGTab(gDocTab);
                            }
                        }

                        oRView.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                
            } 
        }      
        
        #region Main tab event

        private static void OnTabSelectionChanged(object pObj, object pe)
        {
            TabItem oCurTab = null, oLastTab = null;
            ScrollViewer oCViewer;
            GTabRuntimeView oRView;
            GDocument gDoc;

            // The handler acts only when the sender is a TabControl whose Tag holds its GTab.
            if ((pObj is not TabControl oTabControl) || ((oTabControl.Tag as GTab) is not GTab oTab)) return;
            // Selection changes raised while the cache is being reset are ignored.
            if (oTab.ResetingCache) return;

            SelectionChangedEventArgs oArgs = (SelectionChangedEventArgs)pe;

            if (oArgs.RemovedItems.Count > 0)
            {
                // Only the first removed item is handled.
                oLastTab = oArgs.RemovedItems[0] as TabItem;
                if (oLastTab is not null)
                {
                    // Every condition must hold for the cached path; if any fails, the tab goes
                    // through OnTabChanged.
                    if (oTab.Cache != null && oTab.Cache.IsEnable.Value &&
                        (oCViewer = oLastTab.Content as ScrollViewer) is not null &&
                        (oRView = oCViewer.Content as GTabRuntimeView) is not null &&
                        (gDoc = oRView.Document as GDocument) is not null)
                    {
                        oRView.IsCached = true;

                        Graphics.GViewElement oViewElement;
                        // Each object type is reset in its own way.
                        foreach (IGraphicObject oIO in gDoc.Items)
                        {
                            if ((oViewElement = oIO as GViewElement) is not null)
                                oViewElement.GRuntimeView_OnClose();
                            else if (oIO is GTrend gt)
                                gt.SetObjectInitValues();
                            else if (oIO is GVideoPlayer gmp)
                                gmp.SetObjectInitValues();
                        }

                        oRView.Focus();
                    }
                    else
                        OnTabChanged(oArgs.OriginalSource as TabControl, oLastTab);
                }
            }

            if (oArgs.AddedItems.Count <= 0)
                return;
            if ((oCurTab = oArgs.AddedItems[0] as TabItem) is null)
                return;
            // A true result ends handling before the view is initialised.
            if (ProcessTabActivation(oTab, oCurTab))
                return;

            //	Change the current tab View
            InitTabItem(oArgs.OriginalSource as TabControl, oCurTab, true, false);

            // With the cache enabled, activation runs again after InitTabItem, once the view holds
            // a GDocument.
            if (oTab.Cache == null || !oTab.Cache.IsEnable.Value)
                return;
            if ((oCViewer = oCurTab.Content as ScrollViewer) is null ||
                (oRView = oCViewer.Content as GTabRuntimeView) is null)
                return;
            if (oRView.Document is GDocument)
                ProcessTabActivation(oTab, oCurTab);
        }
        
        #endregion
    }
}
