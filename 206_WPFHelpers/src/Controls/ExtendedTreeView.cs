using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace WPFHelpers.Controls
{
    /// <summary>
    /// How checking an item of an ExtendedTreeView acts on its children.
    /// </summary>
    public enum ItemCheckBehavior
    {
        /// <summary>Each item is checked on its own.</summary>
        User,
        /// <summary>Checking an item checks or unchecks all its children and descendants.</summary>
        UserWithChildToggle
    }

    /// <summary>
    /// A TreeView whose items (ExtendedTreeViewItem) carry a check state. The check state work is
    /// done by ExtendedTreeViewHelper.
    /// </summary>
    public class ExtendedTreeView : TreeView
    {
        private int checkBoxDepth;

        public ItemCheckBehavior CheckBehavior { get; set; }

        /// <summary>
        /// Raised once after a check pass, with the items that became checked and those that
        /// became unchecked.
        /// </summary>
        public event Action<List<object>, List<object>> CheckStateChanged;

        protected override DependencyObject GetContainerForItemOverride() => new ExtendedTreeViewItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is ExtendedTreeViewItem;

        internal int GetCheckBoxDepth() => checkBoxDepth;

        internal void SetCheckBoxDepth(int depth)
        {
            checkBoxDepth = depth;
        }

        internal void OnCheckStateChangeInternal(List<object> objectToCheck, List<object> objectToUncheck)
        {
            CheckStateChanged?.Invoke(objectToCheck, objectToUncheck);
        }
    }

    /// <summary>
    /// An item of an ExtendedTreeView, with a check state.
    /// </summary>
    public class ExtendedTreeViewItem : TreeViewItem
    {
        public bool? IsChecked { get; set; } = false;

        public bool ShowCheckBox { get; set; } = true;

        public bool ShowCheckBoxSpace { get; set; }

        /// <summary>The behaviour of the tree the item belongs to.</summary>
        public ItemCheckBehavior CheckBehavior => ParentTree?.CheckBehavior ?? ItemCheckBehavior.User;

        internal ExtendedTreeView ParentTree
        {
            get
            {
                ItemsControl parent = ItemsControl.ItemsControlFromItemContainer(this);
                while (parent is ExtendedTreeViewItem)
                    parent = ItemsControl.ItemsControlFromItemContainer(parent);
                return parent as ExtendedTreeView;
            }
        }

        protected override DependencyObject GetContainerForItemOverride() => new ExtendedTreeViewItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is ExtendedTreeViewItem;

        internal bool CanCheckOrUncheck() => ShowCheckBox && IsEnabled;

        /// <summary>The check state of the parent item; null when the parent is the tree.</summary>
        internal bool? GetParentCheckState()
        {
            return (ItemsControl.ItemsControlFromItemContainer(this) as ExtendedTreeViewItem)?.IsChecked;
        }

        /// <summary>Sets the check state and passes it down to the children.</summary>
        internal void InternalCheckState(bool? isChecked)
        {
            if (!CanCheckOrUncheck())
                return;
            IsChecked = isChecked;
            ExtendedTreeViewHelper.SyncCheckState(this, isChecked, CheckBehavior, null, null);
        }

        /// <summary>Collects the children whose check state follows the parent's new state.</summary>
        internal void UpdateItemCheckBasedOnParent(bool? isChecked, List<object> objectToCheck, List<object> objectToUncheck)
        {
            ExtendedTreeViewHelper.SyncCheckState(this, isChecked, CheckBehavior, objectToCheck, objectToUncheck);
        }

        /// <summary>Takes the check state found in the dictionary and goes on with the children.</summary>
        internal void UpdateCheckStateFromDictionary(bool newCheckValue, Dictionary<object, bool> dictionary, List<object> objectToCheck, List<object> objectToUncheck, bool canRaiseEvent, bool isSelectedValue)
        {
            if (CanCheckOrUncheck())
                IsChecked = newCheckValue;
            ExtendedTreeViewHelper.UpdateCheckState(ParentTree, this, dictionary, objectToCheck, objectToUncheck, canRaiseEvent, isSelectedValue);
        }
    }
}
