using System.Windows.Controls;

namespace WPFHelpers.Utils
{
    /// <summary>
    /// Selection and collapse of TreeView items.
    /// </summary>
    public static class TreeViewHelper
    {
        /// <summary>
        /// Selects the item, opening its parents so it can be seen, and brings it into view.
        /// </summary>
        public static void SelectItem(TreeView treeView, TreeViewItem item)
        {
            if (treeView == null || item == null)
                return;

            for (ItemsControl parent = ItemsControl.ItemsControlFromItemContainer(item); parent is TreeViewItem parentItem; parent = ItemsControl.ItemsControlFromItemContainer(parentItem))
                parentItem.IsExpanded = true;

            item.IsSelected = true;
            item.BringIntoView();
        }

        /// <summary>
        /// Collapses the item and all its generated descendants.
        /// </summary>
        public static void CollapsAll(TreeViewItem item)
        {
            if (item == null)
                return;

            foreach (object child in item.Items)
            {
                TreeViewItem childItem = child as TreeViewItem ?? item.ItemContainerGenerator.ContainerFromItem(child) as TreeViewItem;
                CollapsAll(childItem);
            }

            item.IsExpanded = false;
        }
    }
}
