/*
 * Undo/redo record for the edit-permission map held by an object's CanEditDoAction. The map has
 * Int64 keys and bool values and is stored here as two parallel lists. Restore snapshots the
 * current map into a new memento of the same kind and rebuilds the map from the stored lists. It
 * then calls UpdateMementoItemsSource once the map has its final content. An empty map is encoded
 * as the single pair key -1, value true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Memento;
using Graphics.Mementos;
using Graphics.Objects;

namespace PermissionMementos
{
    class PermissionMemento : GraphicsMemento
    {
        /// <summary>
        /// Keys and values are parallel lists, where index i of one pairs with index i of the
        /// other; a first key below zero means the saved map was empty.
        /// </summary>
        List<Int64> CanEditPermissionsOldKeys;
        List<bool> CanEditPermissionsOldValues;
        /// <summary>
        /// Name of a child inside the grouping at index param; null when the object at param is
        /// edited directly.
        /// </summary>
        object groupName;
        int param;

        public PermissionMemento(int param, List<Int64> CanEditPermissionsOldKeys, List<bool> CanEditPermissionsOldValues)
        {
            this.param = param;
            this.CanEditPermissionsOldKeys = CanEditPermissionsOldKeys;
            this.CanEditPermissionsOldValues = CanEditPermissionsOldValues;
        }

        public PermissionMemento(int param, string objName, List<Int64> CanEditPermissionsOldKeys, List<bool> CanEditPermissionsOldValues)
        {
            this.param = param;
            this.CanEditPermissionsOldKeys = CanEditPermissionsOldKeys;
            this.CanEditPermissionsOldValues = CanEditPermissionsOldValues;
            this.groupName = objName;
        }

        public override IMemento<List<object>> Restore(List<object> components)
        {
            // The lookup matches the other mementos: a grouping with a non-empty name is resolved
            // to the named child.
            AbstractGObject graphicComp = (AbstractGObject)components[param];
            if (graphicComp is GGrouping && !string.IsNullOrEmpty((string)groupName))
                graphicComp = ((GGrouping)graphicComp).FindChildByName((string)groupName) as AbstractGObject;

            List<bool> CanEditPermissionsOldValues = new List<bool>();
            List<long> CanEditPermissionsOldKeys = new List<long>();
            // An empty map is snapshotted as keys [-1] and values [true], so the new memento's
            // lists are never empty and the [0] check below can index them. For example, {5:true,
            // 7:false} becomes keys [5,7] and values [true,false].
            if (graphicComp.CanEditDoAction.Permissions.Keys.Count > 0)
            {
                for (int i = 0; i < graphicComp.CanEditDoAction.Permissions.Keys.Count; i++)
                {
                    // ElementAt(i) on Keys and on Values must refer to the same entry; the pairing
                    // depends on both enumerating in matching order.
                    CanEditPermissionsOldValues.Add(graphicComp.CanEditDoAction.Permissions.Values.ElementAt(i));
                    CanEditPermissionsOldKeys.Add(graphicComp.CanEditDoAction.Permissions.Keys.ElementAt(i));
                }
            }
            else {
                CanEditPermissionsOldKeys.Add(-1);
                CanEditPermissionsOldValues.Add(true);
            }
            IMemento<List<object>> memento;
            if (String.IsNullOrEmpty((string)groupName))
                memento = new PermissionMemento(param, CanEditPermissionsOldKeys, CanEditPermissionsOldValues);
            else
                memento = new PermissionMemento(param, (string)groupName, CanEditPermissionsOldKeys, CanEditPermissionsOldValues);

            // The -1 marker restores an empty map by clearing it.
            if (this.CanEditPermissionsOldKeys[0] < 0)
                graphicComp.CanEditDoAction.Permissions.Clear();
            else
            {
                // Each saved pair is removed if present and then added, so Add never meets an
                // existing key and the stored value replaces the current one.
                for (int j = 0; j < this.CanEditPermissionsOldKeys.Count; j++)
                {
                    long key = this.CanEditPermissionsOldKeys[j];
                    bool value = this.CanEditPermissionsOldValues[j];
                    if (graphicComp.CanEditDoAction.Permissions.ContainsKey(this.CanEditPermissionsOldKeys[j]))
                        graphicComp.CanEditDoAction.Permissions.Remove(key);
                    graphicComp.CanEditDoAction.Permissions.Add(key, value);
                }
                // Keys absent from the saved list are removed afterwards. ToList copies them first
                // so the map is not changed while it is being enumerated. For example, saved keys
                // [5,7] against current {5,9} give: 5 replaced, 7 added, 9 removed.
                foreach (long staleKey in graphicComp.CanEditDoAction.Permissions.Keys.Where(k => !this.CanEditPermissionsOldKeys.Contains(k)).ToList())
                    graphicComp.CanEditDoAction.Permissions.Remove(staleKey);
            }

            // Called only after the map has been fully rebuilt, on both the cleared and the
            // rebuilt paths.
            graphicComp.CanEditDoAction.UpdateMementoItemsSource();

            return memento;
        }
    }
}
