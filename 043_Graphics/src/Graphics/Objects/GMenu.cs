/*
 * Connects GMenu's brush expressions and tree-item logic to the menu as their container, loads the
 * menu's visual state, and turns a GTreeItem hierarchy into a TreeView for SyncMenu. LoadContainer
 * and CleanContainer attach and detach the containers. LoadComponentData applies font and brushes,
 * rebuilds items from menuConfig.TreeViewItems when subscribed, then paints the header and
 * refreshes image sources. FromGTree builds the root and first level itself and hands deeper
 * levels to the recursive BuildChildItems.
 */
using System;
using System.Windows.Controls;
using ConfigSuite.Internationalization;
using Kernel.Helpers;

namespace Graphics.Objects
{
    public partial class GMenu : AbstractObjectWithItems, ICloneable
    {
        public override void LoadContainer()
        {
            // Nothing is attached, base wiring included, when running on the thread named
            // "SaveHTMLThread".
            if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread")
                return;

            base.LoadContainer();

            backgroundBrush.Expression.Container = this;

            foregroundBrush.Expression.Container = this;

            pressedBrush.Expression.Container = this;

            // Each item in AllGTreeItems has its logic bound to this menu.
            foreach (var m_oGTreeItem in MenuConfig.AllGTreeItems)
            {
                m_oGTreeItem.Logic.Container = this;
            }
        }

        public override void CleanContainer()
        {
            // While the logical compiler is validating the application, the containers stay
            // attached.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return;

            base.CleanContainer();

            backgroundBrush.Expression.Container = null;
            foregroundBrush.Expression.Container = null;

            pressedBrush.Expression.Container = null;
        }

        protected override void LoadComponentData()
        {
            // If CheckViability fails, nothing is loaded, not even the base data.
            if (!CheckViability())
                return;

            base.LoadComponentData();

            // Logic with errors is revalidated before the menu is built from the tree.
            VerifyTreeViewItems();

            m_oMenu.FontFamily = fontFormat.GetFontFamily();

            fontFormat.Load(m_oMenu);

            // A brush with DynamicChanged set is not applied here, so the menu keeps its current
            // value.
            if (!backgroundBrush.DynamicChanged)
            {
                m_oMenu.Background = backgroundBrush.SelectedBrush;
                backgroundBrush.CreateGifBackground(m_oMenu);
            }

            if (!foregroundBrush.DynamicChanged)
                m_oMenu.Foreground = foregroundBrush.SelectedBrush;

            // Menu items are rebuilt from the configured tree only when subscribed.
            if (base.IsSubscribed)
                FromGTree(menuConfig.TreeViewItems);

            PaintHeader();

            Background.UpdateImageSource();

            Foreground.UpdateImageSource();

            PressedBrush.UpdateImageSource();
        }


        /// <summary>
        /// Only items whose logic is non-null and reports HasError are rebound and revalidated.
        /// </summary>
        public void VerifyTreeViewItems()
        {
            foreach (var m_oGTreeItem in menuConfig.AllGTreeItems)
            {
                if (m_oGTreeItem.Logic != null)
                {
                    if (m_oGTreeItem.Logic.HasError)
                    {
                        m_oGTreeItem.Logic.Container = this;
                        m_oGTreeItem.Logic.ValidateCodeByEvent();
                    }
                }
            }
        }

        private void BuildChildItems(GTreeItem gti, TreeViewItem parentItem)
        {
            foreach (var oNode in gti.Items)
            {
                TreeViewItem oItem = new TreeViewItem();

                // The header is translated when languages are enabled and the value is non-null;
                // otherwise the raw value, possibly null, is used.
                if (LanguageHelper.IsLanguageEnabled && oNode.Value != null)
                    oItem.Header = LanguageHelper.GetLanguageValue(oNode.Value.ToString());
                else
                    oItem.Header = oNode.Value;

                // The Tag keeps the source node, so each TreeViewItem maps back to its GTreeItem.
                oItem.Tag = oNode;

                parentItem.Items.Add(oItem);

                if (oNode.Items.Count > 0)
                    BuildChildItems(oNode, oItem);
            }
        }

        public void FromGTree(GTreeItem gti)
        {
            TreeView m_oTreeView = new TreeView();

            TreeViewItem m_oRootItem = new TreeViewItem();

            if (LanguageHelper.IsLanguageEnabled && gti.Value != null)
                m_oRootItem.Header = LanguageHelper.GetLanguageValue(gti.Value.ToString());
            else
                m_oRootItem.Header = gti.Value;

            m_oRootItem.Tag = gti;

            m_oTreeView.Items.Add(m_oRootItem);

            gti.Logic.Container = this;

            // With no children, SyncMenu is not called: existing menu items are cleared, and an
            // unsubscribed menu gets a single sample item.
            if (gti.Items.Count == 0)
            {
                if (m_oMenu != null && m_oMenu.Items.Count > 0)
                    m_oMenu.Items.Clear();

                if (!base.IsSubscribed)
                    AddMenu(StringTable.GMenu_SampleMenuItemTile, CreateItemStyle());

                return;
            }

            foreach (var oNode in gti.Items)
            {
                oNode.Logic.Container = this;

                TreeViewItem oItem = new TreeViewItem();

                if (LanguageHelper.IsLanguageEnabled && oNode.Value != null)
                    oItem.Header = LanguageHelper.GetLanguageValue(oNode.Value.ToString());
                else
                    oItem.Header = oNode.Value;

                oItem.Tag = oNode;

                m_oRootItem.Items.Add(oItem);

                if (oNode.Items.Count > 0)
                    BuildChildItems(oNode, oItem);
            }

            // SyncMenu receives a tree whose only top-level entry is the root item.
            SyncMenu(m_oTreeView);
        }
    }
}
