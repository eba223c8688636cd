/*
 * Builds and maintains the object tree behind oComboView: one root item for the document, whose
 * children mirror the document's logical objects and are kept sorted by name. GraphicObjectsFill
 * creates and fills the root, binds the collection to the combo the first time, and reloads
 * ScriptView. GraphicObjectsAdd and GraphicObjectsRemove edit the tree under that root, and each
 * add is followed by a full re-sort. Grouping items get expand/collapse handlers that are deferred
 * through the dispatcher. The file also switches between design, script and split modes from the
 * toolbar buttons and updates their colours.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Graphics.Objects;

using System.Linq;
using System.Collections.Generic;
using WPFHelpers.Controls;
using System.Collections.ObjectModel;

namespace Graphics
{
    /// <summary>
    /// Interaction logic for GView.xaml
    /// </summary>
    public partial class GView : Grid, Editors.IView, Editors.ISelectable, IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        #region Methods
        #region Event Handlers
        private void OnButtonClicked(object sender, RoutedEventArgs e)
        {
            // Clicking the button that is already selected does nothing, so the current mode is
            // not rebuilt.
            if (sender == m_SelectedButton)
                return;

            if (sender == designButton)
            {
                ShowDesign();
            }
            else if (sender == scriptButton)
            {
                ShowScript();
            }
            else if (sender == splitButton)
            {
                ShowSplit();
            }
        }
        private void OnButtonMouseEntered(object sender, RoutedEventArgs e)
        {
            Button_SetHoverColor((Button)sender);
        }
        /// <summary>
        /// On mouse exit the button goes back to the colour that matches its selection state,
        /// undoing the hover colour set on mouse enter.
        /// </summary>
        private void OnButtonMouseExited(object sender, RoutedEventArgs e)
        {
            if (sender == m_SelectedButton)
                Button_SetSelectedColor((Button)sender);
            else
                Button_SetUnselectedColor((Button)sender);
        }
        #endregion
        #endregion
        #region Graphic Objects
        private void GraphicsObjectsClear()
        {
            m_oGraphicObjects.Clear();
        }
        public ObservableCollection<GraphicItem> GraphicObjects
        {
            get { return m_oGraphicObjects; }
        }
        /// <summary>
        /// Index 0 is treated as the root item added here, so the collection must be empty before
        /// this call, for example after GraphicsObjectsClear.
        /// </summary>
        private void GraphicObjectsFill(bool isSaving)
        {
            GraphicItem oGraphicItem = new GraphicItem(null, Document.Name, Document.Editor.DocumentIconUri);
            oGraphicItem.RegisterOnItemExpanded(OnItemExpandedCollapsed);
            oGraphicItem.RegisterOnItemCollapsed(OnItemExpandedCollapsed);
            m_oGraphicObjects.Add(oGraphicItem);

            if (oComboView.DataContext == m_oGraphicObjects)
            {
                // While saving with a selection, only the branch leading to the single selected
                // object is rebuilt, and the method returns before sorting and script reload. With
                // several objects selected, nothing is added under the root.
                if (isSaving && SelectedObjects.Count >= 1)
                {
                    if (SelectedObjects.Count == 1)
                        FillChildrenItems(((GDocument)(object)Document).getLogicalObjects(), oGraphicItem, isSaving, SelectedObjects[0]);
                    return;
                }

                AddChildrenItems(((GDocument)(object)Document).getLogicalObjects(), m_oGraphicObjects[0]);
                sortObj();
                oComboView.SelectionDisplay = m_oGraphicObjects[0].DisplayName;
                ScriptView.ReloadScripts(null, this);
            }
            else
            {
                // On first use the children are added before the collection is bound as
                // DataContext, so the combo sees a filled tree when it binds.
                AddChildrenItems(((GDocument)(object)Document).getLogicalObjects(), m_oGraphicObjects[0]);
                oComboView.DataContext = m_oGraphicObjects;
                oComboView.SelectionDisplay = m_oGraphicObjects[0].DisplayName;
                ScriptView.ReloadScripts(null, this);
            }
        }

        public void GraphicObjectsAdd(IGraphicObject obj)
        {
            // With no root item yet, the object is not added, but the re-sort still runs and does
            // nothing.
            if (m_oGraphicObjects.Count > 0)
                m_oGraphicObjects[0].Children.Add(new GraphicItem(obj));

            sortObj();
        }

        /// <summary>
        /// Returns a new list ordered by Name, and recursively rebuilds each item's Children in
        /// sorted order in place. For example, children named "b", "a", "c" come back as "a", "b",
        /// "c", and each of their subtrees is sorted the same way.
        /// </summary>
        public List<GraphicItem> sortObjects(List<GraphicItem> Children)
        {
            Func<GraphicItem, string> order_function = x => x.Name;
            Children = Children.OrderBy(order_function).ToList();
            List<GraphicItem> sortedList = Children.OrderBy(order_function).ToList();
            order_function = null;

            // Children was reassigned to a new list by the first OrderBy, so the caller's
            // collection is left as passed in.
            Children.Clear();

            foreach (GraphicItem childGI in sortedList)
            {
                if (childGI.Children.Count > 0)
                {
                    List<GraphicItem> childShildren = sortObjects(childGI.Children);
                    childGI.Children.Clear();
                    foreach (GraphicItem childChildGI in childShildren)
                    {
                        childGI.Children.Add(childChildGI);
                    }
                    Children.Add(childGI);
                } else
                {
                    Children.Add(childGI);
                }
            }

            return Children;
        }

        /// <summary>
        /// Exceptions are caught and discarded, so a failed sort never reaches GraphicObjectsAdd or
        /// GraphicObjectsFill.
        /// </summary>
        public void sortObj()
        {
            try
            {
                if (m_oGraphicObjects.Count > 0)
                {
                    List<GraphicItem> childShildren = sortObjects(m_oGraphicObjects[0].Children);
                    // The root's collection is cleared and refilled rather than replaced, so
                    // anything bound to that same collection instance sees the new order.
                    m_oGraphicObjects[0].Children.Clear();
                    foreach (GraphicItem childChildGI in childShildren)
                    {
                        m_oGraphicObjects[0].Children.Add(childChildGI);
                    }
                }
            }
            catch
            {
            }
        }

        /// <param name="obj">Object to remove</param>
        public void GraphicObjectsRemove(IGraphicObject obj)
        {
            if (m_oGraphicObjects.Count > 0)
                m_oGraphicObjects[0].RemoveItem(obj);
        }
        #endregion
        #region Graphic Treeview Methods
        /// <summary>
        /// Rebuilds one level of the tree from list and then walks toward selectedItemOnView. If
        /// list holds the object, it is selected. Otherwise the method recurses into each grouping
        /// in list whose Children directly contain it.
        /// </summary>
        private void FillChildrenItems(IList<object> list, GraphicItem parent, bool isSaving, IGraphicObject selectedItemOnView)
        {
            var scriptObject = selectedItemOnView;
            parent.Children.Clear();

            foreach (var oGraphicObject in list)
            {
                GraphicItem oChildItem = new GraphicItem(oGraphicObject as IGraphicObject);
                parent.Children.Add(oChildItem);

                if (oGraphicObject is GGrouping)
                {
                    // A blank child item is added under each grouping, so the item has a child
                    // even though its real contents are not loaded here.
                    oChildItem.Children.Add(new GraphicItem());
                    oChildItem.RegisterOnItemExpanded(OnItemExpandedCollapsed);
                    oChildItem.RegisterOnItemCollapsed(OnItemExpandedCollapsed);
                }
            }

            if (list.Contains(scriptObject))
            {
                // The selection and script reload happen only when the object is also a direct
                // child of the root item, not merely of parent.
                if (m_oGraphicObjects[0].Children.FirstOrDefault(i => i.Component == scriptObject) != null)
                {
                    oComboView.SelectedViewItem = scriptObject;
                    ScriptView.ReloadScripts(scriptObject, null);
                }
            }
            else
            {
                var selParents = list.Cast<object>().Where(oGraphicObject => oGraphicObject is GGrouping).ToList();

                foreach (GGrouping oGrouping in selParents)
                {
                    if (oGrouping.Children.Contains(scriptObject))
                    {
                        // FindItem locates the grouping's item created in the loop above, and that
                        // item becomes the parent for the next level.
                        FillChildrenItems(oGrouping.getLogicalObjects(), parent.FindItem(oGrouping), isSaving, scriptObject);
                    }
                }
            }
        }

        private void AddChildrenItems(IList<object> list, GraphicItem parent)
        {
            parent.Children.Clear();

            foreach (var oGraphicObject in list)
            {
                GraphicItem oChildItem;
                // Items placed under a locked grouping are built with the second constructor
                // argument set to true. All other items get false.
                if (parent.Component is GGrouping && (((GGrouping)parent.Component).IsLocked.Value))
                {
                    oChildItem = new GraphicItem(oGraphicObject as IGraphicObject, true);
                }
                else
                {
                    oChildItem = new GraphicItem(oGraphicObject as IGraphicObject, false);
                }
                // If Add throws, the item is skipped silently, but a grouping item still gets its
                // handlers registered below.
                try
                {
                    parent.Children.Add(oChildItem);
                } catch
                {

                }

                if (oGraphicObject is GGrouping)
                {
                    oChildItem.RegisterOnItemExpanded(OnItemExpandedCollapsed);
                    oChildItem.RegisterOnItemCollapsed(OnItemExpandedCollapsed);
                }
            }
        }
        #endregion
        #region Event Handlers
        #region OnItemExpanded/OnItemCollapsed
        /// <summary>
        /// The same handler serves both expand and collapse. The work is queued at Background
        /// priority, so it runs after the dispatcher has handled pending higher-priority work such
        /// as input and layout.
        /// </summary>
        private void OnItemExpandedCollapsed(object sender, RoutedEventArgs e)
        {
            Action oFund = () =>
            {
                ItemExpandedCollapsed(sender, e);
            };

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, oFund);
        }
        
        
        /// <summary>
        /// Recurses only into grouping children. The handlers on oParent itself are left
        /// registered.
        /// </summary>
        private void UnhookChildrenEvents(GraphicItem oParent)
        {
            foreach (GraphicItem oChild in oParent.Children)
            {
                UnhookChildEvents(oChild);

                if (oChild.Component is GGrouping)
                {
                    UnhookChildrenEvents(oChild);
                }
            }
        }
        
        
        private void UnhookChildEvents(GraphicItem oChild)
        {
            oChild.UnregisterOnItemExpanded(OnItemExpandedCollapsed);
            oChild.UnregisterOnItemCollapsed(OnItemExpandedCollapsed);
        }
        
        
        /// <summary>
        /// The event is ignored unless it came from an ExtendedTreeViewItem whose DataContext is a
        /// GraphicItem.
        /// </summary>
        private void ItemExpandedCollapsed(object sender, RoutedEventArgs e)
        {
            WPFHelpers.Controls.ExtendedTreeViewItem oSender = e.OriginalSource as WPFHelpers.Controls.ExtendedTreeViewItem;
            if (oSender == null)
                return;

            GraphicItem oGraphicItem = oSender.DataContext as GraphicItem;
            if (oGraphicItem == null)
                return;

            // The item's AlreadyUpdated flag decides which path runs, not the event type. An
            // already updated item gets collapse handling for itself and each direct child, and
            // any other item gets expand handling.
            if (oGraphicItem.AlreadyUpdated)
            {
                oGraphicItem.OnItemCollapsed(e);
                foreach (GraphicItem oChild in oGraphicItem.Children)
                {
                    oChild.OnItemCollapsed(e);
                }
            }
            else
            {
                oGraphicItem.OnItemExpanded(e);
            }
        }
        #endregion
        #endregion
        #region Methods
        /// <summary>
        /// Reloading is set and selection-changed events are suppressed while focus moves to the
        /// object, so the focus change does not start another selection round. Both flags are
        /// restored afterwards.
        /// </summary>
        public void UpdateScriptTabs(object oGraphicObject)
        {
            ScriptView.Reloading = true;
            ScriptView.CanFireSelectionChanged = false;

            ScriptView.UpdateFocusForSelection(oGraphicObject, false);

            ScriptView.CanFireSelectionChanged = true;
            ScriptView.Reloading = false;
        }
        #endregion
    }
}
