/*
 * Static helpers that walk the generated item containers of a tree view or tree view item and push
 * check-box layout and check state into them. Each method receives the items control as object and
 * casts it. Check changes are gathered into two lists, one for items becoming checked and one for
 * items becoming unchecked, and those lists are handed down the tree. CheckSetInternal starts a
 * depth counter on the ExtendedTreeView. UpdateCheckState gives the gathered lists to
 * OnCheckStateChangeInternal once that counter reaches zero at a level with no items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Utils;

namespace WPFHelpers.Controls
{
    /// <summary>
    /// Abstract with only static members, so it acts as a container for the helper methods below
    /// rather than as a base for instances.
    /// </summary>
    internal abstract class ExtendedTreeViewHelper
    {
        /// <summary>
        /// Updates the check box space of the visible items and returns whether a check box space is needed.
        /// </summary>
        internal static bool CheckVisibleItemsInternal(object itemsControl, bool showCheckBoxSpace)
        {
            List<ExtendedTreeViewItem> children = null;
            // When space is already required no list is kept, and every generated container is
            // simply set to show the space.
            if (!showCheckBoxSpace)
            {
                children = new List<ExtendedTreeViewItem>();
            }

            foreach (var item in ((ItemsControl)itemsControl).Items)
            {
                var container = ((ItemsControl)itemsControl).ItemContainerGenerator.ContainerFromItem(item) as ExtendedTreeViewItem;
                if (container != null)
                {
                    if (showCheckBoxSpace)
                    {
                        container.ShowCheckBoxSpace = true;
                    }
                    else
                    {
                        children.Add(container);
                        // The result turns true as soon as any generated container shows a check
                        // box. Containers seen before that moment are in the list and are
                        // corrected by the ForEach below.
                        showCheckBoxSpace = showCheckBoxSpace || container.ShowCheckBox;
                    }
                }

                if (children != null)
                {
                    // Re-applies the current result to every collected container on each pass.
                    // With containers A (no box) then B (box), A is set false after the first item
                    // and set true after the second.
                    children.ForEach(x => { x.ShowCheckBoxSpace = showCheckBoxSpace; });
                }
            }
            // True when the caller asked for space or when any generated container has a check
            // box.
            return showCheckBoxSpace;
        }

        /// <summary>
        /// Passes the given check state down to the child items.
        /// </summary>
        internal static void SyncCheckState(object itemsControl, bool? isChecked, ItemCheckBehavior checkBehavior, List<object> objectToCheck, List<object> objectToUncheck)
        {
            // If tree has loaded and has atleast one item.
            if (((ItemsControl)itemsControl).Items.Count > 0 && checkBehavior == ItemCheckBehavior.UserWithChildToggle)
            {
                // Check/uncheck every child and descendant item.
                foreach (var item in ((ItemsControl)itemsControl).Items)
                {
                    ExtendedTreeViewItem container = ((ItemsControl)itemsControl).ItemContainerGenerator.ContainerFromItem(item) as ExtendedTreeViewItem;
                    // With both lists supplied, changes are only recorded for later events.
                    // Without both lists, the state is pushed straight into each container.
                    if (objectToUncheck != null && objectToCheck != null)
                    {
                        bool hasContainer = container != null;

                        // Item is candidate for check/uncheck changes.
                        if (container == null || (!container.IsChecked.Equals(isChecked) && container.CanCheckOrUncheck()))
                        {
                            // When item has attain CheckState.Yes, add to List for raising event later.
                            if (isChecked.GetValueOrDefault())
                                objectToCheck.Add(item);
                            else
                                objectToUncheck.Add(item);
                        }

                        // Update check state of child and descendant items.
                        if (hasContainer)
                            container.UpdateItemCheckBasedOnParent(isChecked, objectToCheck, objectToUncheck);
                    }
                    else
                    {
                        // This path casts itemsControl to ExtendedTreeViewItem and reads its
                        // CheckBehavior, so it applies when called on a tree item.
                        if (container != null)
                            CheckOrUncheckTreeViewItems(isChecked, container, ((ExtendedTreeViewItem)itemsControl).CheckBehavior);
                    }
                }
            }
        }

        /// <summary>
        /// Checks or unchecks the given item.
        /// </summary>
        internal static void CheckOrUncheckTreeViewItems(bool? isChecked, object input, ItemCheckBehavior checkBehavior)
        {
            // Any other behavior leaves the item unchanged.
            if (checkBehavior == ItemCheckBehavior.UserWithChildToggle)
            {
                ((ExtendedTreeViewItem)input).InternalCheckState(isChecked);
            }
        }

        /// <summary>
        /// Entry point for setting checks from a dictionary. It creates fresh change lists and sets
        /// the tree's depth counter to 1 for the root level before walking the items.
        /// </summary>
        internal static void CheckSetInternal(object itemsControl, Dictionary<object, bool> dictionary, bool canRaiseEvent, bool isSelectedValue)
        {
            List<object> objectToCheck = new List<object>();
            List<object> objectToUncheck = new List<object>();

            ((ExtendedTreeView)itemsControl).SetCheckBoxDepth(1);
            UpdateCheckState(itemsControl, itemsControl, dictionary, objectToCheck, objectToUncheck, canRaiseEvent, isSelectedValue);
        }

        /// <summary>
        /// Each call adds its own item count and subtracts one for itself, so the counter tracks
        /// work still pending. For example, starting at 1, a root with 2 items leaves 2. If each
        /// item is then passed back here with no children, the counter goes to 1, then 0, and that
        /// last call raises the events.
        /// </summary>
        internal static void UpdateCheckState(object root, object itemsControl, Dictionary<object, bool> dictionary, List<object> objectToCheck, List<object> objectToUncheck, bool canRaiseEvent, bool isSelectedValue)
        {
            ((ExtendedTreeView)root).SetCheckBoxDepth(((ExtendedTreeView)root).GetCheckBoxDepth() + ((ItemsControl)itemsControl).Items.Count);
            ((ExtendedTreeView)root).SetCheckBoxDepth(((ExtendedTreeView)root).GetCheckBoxDepth() - 1);

            foreach (var item in ((ItemsControl)itemsControl).Items)
            {
                var treeItem = ((ItemsControl)itemsControl).ItemContainerGenerator.ContainerFromItem(item) as ExtendedTreeViewItem;
                var entity = item;
                if (isSelectedValue)
                {
                    // With isSelectedValue, dictionary keys are the values at the tree's
                    // SelectedValuePath rather than the items themselves.
                    entity = BindingHelper.Eval<object>(item, ((System.Windows.Controls.TreeView)root).SelectedValuePath);
                }
                // An item becomes checked if its key is in the dictionary or, under
                // UserWithChildToggle, if its parent is checked. A null parent state counts as
                // unchecked.
                var newCheckValue = dictionary.ContainsKey(entity) || (treeItem.CheckBehavior == ItemCheckBehavior.UserWithChildToggle && treeItem.GetParentCheckState().GetValueOrDefault());

                // Add to its respective List if check state has changed.
                if (treeItem.CanCheckOrUncheck() && treeItem.IsChecked.Equals(newCheckValue) == false)
                {
                    // Only items that may change and whose state actually differs are recorded, so
                    // unchanged items produce no event.
                    if (newCheckValue)
                        objectToCheck.Add(item);
                    else
                        objectToUncheck.Add(item);
                }

                // The same lists and dictionary travel down with the item, so changes to
                // descendants join the lists collected here.
                treeItem.UpdateCheckStateFromDictionary(newCheckValue, dictionary, objectToCheck, objectToUncheck, canRaiseEvent, isSelectedValue);
            }

            // All checkboxes have been updated, raise events.
            if (((ExtendedTreeView)root).GetCheckBoxDepth() == 0 && ((ItemsControl)itemsControl).Items.Count == 0)
            {
                // The lists are passed on only when the counter is zero at a level with no items,
                // so a level that has children never raises them itself.
                RaiseCheckEventsInternal(root, objectToCheck, objectToUncheck);
            }
        }

        /// <summary>
        /// Raises the check events for the items whose check state has changed.
        /// </summary>
        private static void RaiseCheckEventsInternal(object treeView, List<object> objectToCheck, List<object> objectToUncheck)
        {
            ((ExtendedTreeView)treeView).OnCheckStateChangeInternal(objectToCheck, objectToUncheck);
        }
    }
}
