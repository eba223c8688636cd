/*
 * Undo/redo step for the CanEsign permission map of a graphic object in a shared object list.
 * Restore copies the object's current id-to-flag pairs into a new memento, then makes the map
 * match the stored pairs. The parallel lists userIds and canEsignFlags line up by position.
 */
using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;
using System.Linq;

namespace PermissionMementos2
{
    internal class PermissionsMemento : GraphicsMemento
    {
        private List<long> userIds;

        private List<bool> canEsignFlags;

        private object name;

        private int index;

        public PermissionsMemento(int index, List<long> userIds, List<bool> bcanEsign)
        {
            this.index = index;
            this.userIds = userIds;
            canEsignFlags = bcanEsign;
        }

        public PermissionsMemento(int index, string name, List<long> userIds, List<bool> bcanEsign)
        {
            this.index = index;
            this.userIds = userIds;
            canEsignFlags = bcanEsign;
            this.name = name;
        }

        public override IMemento<List<object>> Restore(List<object> state)
        {
            AbstractGObject value = (AbstractGObject)state[index];
            if (value is GGrouping && !string.IsNullOrEmpty((string)name))
            {
                value = ((GGrouping)(object)value).FindChildByName((string)name) as AbstractGObject;
            }
            List<bool> currentFlags = new List<bool>();
            List<long> currentUserIds = new List<long>();
            IMemento<List<object>> result;
            // An empty map is recorded as the single pair (-1, true), which the check on
            // userIds[0] later reads as clearing everything.
            if (value.CanEsign.Permissions.Keys.Count > 0)
            {
                for (int i = 0; i < value.CanEsign.Permissions.Keys.Count; i++)
                {
                    currentFlags.Add(value.CanEsign.Permissions.Values.ElementAt(i));
                    currentUserIds.Add(value.CanEsign.Permissions.Keys.ElementAt(i));
                }
            }
            else
            {
                currentUserIds.Add(-1L);
                currentFlags.Add(true);
            }
            result = ((!string.IsNullOrEmpty((string)name)) ? new PermissionsMemento(index, (string)name, currentUserIds, currentFlags) : new PermissionsMemento(index, currentUserIds, currentFlags));
            // A negative first id stands for an empty map; this read needs userIds to hold at
            // least one entry.
            if (userIds[0] < 0L)
            {
                value.CanEsign.Permissions.Clear();
            }
            else
            {
                int j;
                // Each stored pair replaces any existing entry for that id. Example: stored
                // [5,7]/[true,false] over current {5:false, 9:true} gives {5:true, 7:false,
                // 9:true} here, then 9 is dropped below, leaving {5:true, 7:false}; the returned
                // memento holds [5,9]/[false,true].
                for (j = 0; j < userIds.Count; j++)
                {
                    long userId = userIds[j];
                    bool canEsign = canEsignFlags[j];
                    if (value.CanEsign.Permissions.ContainsKey(userIds[j]))
                    {
                        value.CanEsign.Permissions.Remove(userId);
                    }
                    value.CanEsign.Permissions.Add(userId, canEsign);
                }
                // Keys present now but absent from the snapshot are removed.
                foreach (long staleKey in value.CanEsign.Permissions.Keys.Where(k => !userIds.Contains(k)).ToList())
                {
                    value.CanEsign.Permissions.Remove(staleKey);
                }
            }
            // Runs on both branches, after the map has been cleared or rebuilt.
            value.CanEsign.UpdateMementoItemsSource();
            return result;
        }
    }
}
