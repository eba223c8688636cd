/*
 * Undoes or redoes a change to a menu's tree view items and selection. Restore resolves the target
 * menu by list index, and also by child name inside a grouping. It snapshots the current tree as a
 * clone, together with the current selection path, into a new memento of this type. It then
 * replaces the live items with the stored ones, re-associates parents, and reselects the stored
 * path. The returned memento reverses this step when restored.
 */
namespace App.Mementos.TreeView
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Graphics.Mementos;
    using Graphics.Objects;
    using Graphics.Objects.Properties;
    using global::Memento;

    /// <summary>
    /// Restores a menu's tree view items.
    /// </summary>
    internal class TreeViewMemento : GraphicsMemento
    {
        #region Private Fields

        /// <summary>
        /// A GTreeItem whose Items hold the tree to restore.
        /// </summary>
        private object lastTreeItems;
        private int index;
        private object gChildName;
        /// <summary>
        /// The path of the selected item. An empty list means no selection is applied on restore.
        /// </summary>
        private List<int> selectedItemIndex;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewMemento"/> class.
        /// </summary>
        /// <param name="index">The index of the graphic object.</param>
        /// <param name="lastTreeItems">The tree items to restore.</param>
        /// <param name="selectedItemIndex">The selected item path.</param>
        public TreeViewMemento(int index, GTreeItem lastTreeItems, List<int> selectedItemIndex)
        {
            this.index = index;
            this.lastTreeItems = lastTreeItems;
            this.selectedItemIndex = selectedItemIndex;
        }

        public TreeViewMemento(int index, String gchild, GTreeItem lastTreeItems, List<int> selectedItemIndex)
        {
            this.index = index;
            this.lastTreeItems = lastTreeItems;
            gChildName = gchild;
            this.selectedItemIndex = selectedItemIndex;
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Restores the specified graphic object.
        /// </summary>
        /// <param name="graphics">The graphic objects.</param>
        /// <returns></returns>
        public override IMemento<List<object>> Restore(List<object> graphics)
        {
            IGraphicObject gObj = (IGraphicObject)graphics[index];
            if ((gObj is GGrouping) && (!string.IsNullOrEmpty((String)gChildName)))
            {
                gObj = ((GGrouping)gObj).FindChildByName((String)gChildName);
            }
            GMenuConfig currentvalue = ((GMenu)gObj).MenuConfig;
            // The tree is cloned because its live Items collection is replaced below. The
            // selection path, by contrast, is passed on as the same list reference.
            GTreeItem lastTreeItemsT = currentvalue.TreeViewItems.Clone() as GTreeItem;

            IMemento<List<object>> currentmemento;
            if (string.IsNullOrEmpty((String)gChildName))
                currentmemento = new TreeViewMemento(index, lastTreeItemsT, currentvalue.SelectedItemIndex);
            else
                currentmemento = new TreeViewMemento(index, (String)gChildName, lastTreeItemsT, currentvalue.SelectedItemIndex);

            // The whole replacement runs with InUndoRedo set. The flag is cleared only after
            // notifications are configured.
            currentvalue.InUndoRedo = true;

            // Only the stored root's Items are copied into the live collection; the live root
            // object itself stays in place.
            currentvalue.TreeViewItems.Items.SetCollection(((GTreeItem)lastTreeItems).Items);
            // This runs after the items are replaced, so it works on the restored set.
            currentvalue.AssociateParents();
            // With an empty path, SetSelectedItem is skipped and the selection is left as it is.
            if (selectedItemIndex.Count > 0)
            {
                currentvalue.SetSelectedItem(selectedItemIndex);
            }
            currentvalue.SetNotificationChanges(false);

            currentvalue.InUndoRedo = false;
            return currentmemento;
        }

        #endregion Public Methods
    }
}
