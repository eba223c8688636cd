/*
 * Manages run-time subscriptions for tab controls on screens, so that only the selected page of
 * each tab is subscribed to the engine. UpdateGTabItems loads the pages and attaches the selection
 * handler, then hands the selected page to SubscribeTab. SubscribeTab subscribes or releases that
 * page's document, and SubscribeDocument then calls SubscribeTab for every tab inside that
 * document, so the walk goes recursively down through nested tabs. Enabling subscribes the
 * document, hooks MultiTagViewers and then subscribes the objects. Releasing closes the first view
 * element and then undoes those steps in reverse order.
 */
namespace GraphicsEngine
{
    using Editors;
    using Graphics;
    using Graphics.Objects;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using WPFHelpers.Utils;

    public partial class GraphicsManager
    {
        /// <summary>
        /// Releases the page item, after first storing its index as the tab's last selected index.
        /// It returns early on null arguments, on content that is not a ScrollViewer, or when the
        /// item is missing from a nonempty item list.
        /// </summary>
        private static void OnTabChanged(object sender, object itemThatChanged)
        {
            if ((sender == null) || (itemThatChanged == null))
            {
                return;
            }
            ScrollViewer content = ((ContentControl) itemThatChanged).Content as ScrollViewer;
            if (content == null)
            {
                return;
            }
            CollectionView items = ((ItemsControl) sender).Items;
            // An empty item collection does not block the teardown; only a nonempty one that lacks
            // the item does.
            if (!items.IsEmpty && !items.Contains(itemThatChanged))
            {
                return;
            }
            GTab tag = ((FrameworkElement) sender).Tag as GTab;
            if (tag != null)
            {
                // The index is taken from the GTab's own control. CollectionView.IndexOf gives -1
                // if the item is not there.
                tag.m_iLastSelectedIndex = ((CollectionView) ((ItemsControl) tag.m_oTab).Items).IndexOf(itemThatChanged);
            }
            // The index is saved even when the page has no content yet.
            if (content.Content == null)
            {
                return;
            }
            GTabRuntimeView iRuntimeView = content.Content as GTabRuntimeView;
            GDocument iDocument = (iRuntimeView != null) ? (iRuntimeView.Document as GDocument) : null;
            if (iDocument == null)
            {
                return;
            }
            // Only the first GViewElement found gets the close call; the break skips any others.
            foreach (IGraphicObject iObject in iDocument.Items)
            {
                GViewElement oElement = iObject as GViewElement;
                if (oElement != null)
                {
                    oElement.GRuntimeView_OnClose();
                    break;
                }
            }
            // Releases in the same order as SubscribeTab's disable branch: objects, then
            // MultiTagViewer hooks, then the document.
            iDocument.SubscribeObjects(engine, false);

            // ToList takes a snapshot of the matching items before they are unhooked one by one.
            var list = iDocument.Items.Where(_iObject => _iObject is MultiTagViewer).ToList();
            foreach (var _iItem in list)
            {
                ((GEngine) engine).UnhookUpdateMTVDynamic(_iItem as MultiTagViewer);
            }
            iDocument.Subscribe(engine, false);
            // Recurse into nested tabs so their pages stop updating too; passing false closes
            // their view elements and drops their subscriptions.
            SubscribeDocument(iDocument, false);
        }

        /// <summary>
        /// Prepares the tabs of a screen at run time (activate) or releases them: the tab control
        /// carries its GTab, every page gets its screen, the selection handler is attached and
        /// the selected page subscribed; releasing detaches the handler and closes the selected
        /// page. DocName is the screen holding the tab.
        /// </summary>
        public static void UpdateGTabItems(GTab gTab, Kernel.Engine.IEngine engine, bool activate, string DocName, bool isCaching)
        {
            if (gTab.m_oTab == null)
                return;
            TabControl tabControl = gTab.m_oTab;
            // Detaching first keeps the handler from being attached twice. Without it, two
            // activations would add it twice, because it is added again further down.
            tabControl.SelectionChanged -= OnTabSelectionChanged;
            if (!activate)
            {
                // Deactivation touches only the selected page and its nested tabs; the pages are
                // not reloaded.
                SubscribeTab(gTab, false);
                return;
            }
            // The Tag lets OnTabChanged get the GTab back from the sender control.
            tabControl.Tag = gTab;
            gTab.IsCaching = isCaching;
            // Both counts bound the loop. For example, 4 configured fields and 3 tab items load
            // pages 0 to 2 only.
            for (int index = 0; index < gTab.TabConfig.ColumnsFields.Count && index < tabControl.Items.Count; index++)
            {
                LoadGTabItems(gTab, engine, true, gTab.TabConfig.ColumnsFields[index].Path, index);
            }
            tabControl.SelectionChanged += OnTabSelectionChanged;
            if ((tabControl.SelectedItem as TabItem)?.Content is ScrollViewer selectedPage)
            {
                selectedPage.Loaded += OnScrollViewerLoaded;
            }
            SubscribeTab(gTab, true);
        }

        /// <summary>Runs the open action of a tab page's screen and hides its adorner.</summary>
        private static void PerformTabRuntimeViewRefresh(GDocument document)
        {
            TabState state = new TabState { Document = document, TabView = document.Window as GTabRuntimeView };
            state.OpenDocument();
            state.UpdateTemplates();
        }

        private static void SubscribeDocument(object iDocument, bool enable)
        {
            // Collects tabs placed directly on the document, and tabs that are direct children of
            // its user objects.
            foreach (GTab tab in from _oGraphicObject in ((GDocument) iDocument).Items
                                 where _oGraphicObject is GTab
                                 select _oGraphicObject)
            {
                SubscribeTab(tab, enable);
            }
            foreach (GUserObject userObject in from _oGraphicObject in ((GDocument) iDocument).Items
                                               where _oGraphicObject is GUserObject
                                               select _oGraphicObject)
            {
                // Only direct children are searched, so a user object nested inside another user
                // object is not visited here.
                foreach (GTab tab2 in from _oGraphicObject in userObject.Children
                                      where _oGraphicObject is GTab
                                      select _oGraphicObject)
                {
                    SubscribeTab(tab2, enable);
                }
            }
        }

        private static void SubscribeTab(object iTab, bool bEnable)
        {
            GTab tab = (GTab) iTab;
            // Each check returns quietly, so tabs without a loaded runtime page are skipped.
            if (tab.m_oTab.SelectedItem == null)
            {
                return;
            }
            TabItem tabItem = tab.m_oTab.SelectedItem as TabItem;
            if (tabItem == null)
            {
                return;
            }
            ScrollViewer scrollViewer = tabItem.Content as ScrollViewer;
            if (scrollViewer == null)
            {
                return;
            }
            GTabRuntimeView tabRuntimeView = scrollViewer.Content as GTabRuntimeView;
            if (tabRuntimeView is null)
            {
                return;
            }
            GDocument document = tabRuntimeView.Document as GDocument;
            if (document == null)
            {
                return;
            }
            if (bEnable)
            {
                // A page with no parent yet is marked open-pending. A page that has a parent has
                // its open action queued instead, under the document's FullName.
                if (tabRuntimeView.GetParent() is null)
                {
                    tabRuntimeView.SetOpenPending();
                }
                document.Subscribe(engine, true);
                if (tabRuntimeView.GetParent() is not null)
                {
                    GEngineHelper.AddOnOpenActionToExecute((document as AbstractDocument).FullName, () => { PerformTabRuntimeViewRefresh(document); });
                }

                // MultiTagViewers are hooked after the document subscribes and before its objects
                // subscribe.
                var list = document.Items.Where(_iObject => _iObject is MultiTagViewer).ToList();
                foreach (var _iItem in list)
                {
                    ((GEngine) engine).HookUpdateMTVDynamic(_iItem as MultiTagViewer);
                }
                document.SubscribeObjects(engine, true);
            }
            else
            {
                // As in OnTabChanged, only the first GViewElement is closed before the
                // subscriptions are dropped.
                foreach (IGraphicObject iObject in document.Items)
                {
                    if (iObject is GViewElement)
                    {
                        ((GViewElement) iObject).GRuntimeView_OnClose();
                        break;
                    }
                }
                document.SubscribeObjects(engine, false);
                var list = document.Items.Where(_iObject => _iObject is MultiTagViewer).ToList();
                foreach (var _iItem in list)
                {
                    ((GEngine) engine).UnhookUpdateMTVDynamic(_iItem as MultiTagViewer);
                }
                document.Subscribe(engine, false);
            }
            // Recursion comes last, so each page is subscribed or released before the tabs nested
            // inside it.
            SubscribeDocument(document, bEnable);
        }
    }
}
