/*
 * Merges alarm configurations that share one tag into a single entry, and keeps the most recently
 * built entry in a static field. The constructor copies a source item's settings. addItemConfig
 * then folds in further items with the same tag: it keeps the largest Days, ORs
 * NeverDeleteHistory, and accumulates groups and database connections. IsInstanceNull and
 * GetInstance expose the static field.
 */
using AlarmsEditor;
using Kernel.Alarm;
using System;
using System.Linq;


namespace AlarmsEngine
{
    public class AlarmSyviTixem : AlarmItem
    {
        /// <summary>
        /// Every constructor call overwrites this, so it holds the last entry built.
        /// </summary>
        private static AlarmSyviTixem instance;

        public void addItemConfig(AlarmItem item)
        {
            // Null items and items carrying a different tag are ignored without error.
            if (item is null)
                return;
            if (item.Tag != this.Tag)
                return;
            this.TagDescription = item.TagDescription;

            // Days only grows: with 30 here and 90 incoming, the result is 90.
            if (item.Days > this.Days)
                this.Days = item.Days;
            this.NeverDeleteHistory = this.NeverDeleteHistory || item.NeverDeleteHistory;
            // Groups build into a ", "-separated list; a group is appended only when it is not
            // already one of the list's entries, and an empty incoming group leaves the list
            // unchanged.
            if (string.IsNullOrEmpty(this.Group))
                this.Group = item.Group;
            else if (!string.IsNullOrEmpty(item.Group) && !this.Group.Split(new[] { ", " }, StringSplitOptions.None).Contains(item.Group))
                this.Group = string.Concat(this.Group, ", ", item.Group);
            // AlarmType and TagDescription take the value of the last merged item.
            this.AlarmType = item.AlarmType;
            // Unlike Group, duplicates are detected by a substring test on the whole joined string
            // rather than by comparing split entries.
            if (string.IsNullOrEmpty(this.DatabaseConnection))
                this.DatabaseConnection = item.DatabaseConnection;
            else if (!string.IsNullOrEmpty(item.DatabaseConnection) && !this.DatabaseConnection.Contains(item.DatabaseConnection))
                this.DatabaseConnection = string.Concat(this.DatabaseConnection, ", ", item.DatabaseConnection);
        }
        public AlarmSyviTixem(AlarmItem item, AlarmFields field)
        {

            if (item is null)
                throw new System.ArgumentException("item");

            // A tag is required because addItemConfig matches incoming items by it.
            if (string.IsNullOrEmpty(item.Tag))
                throw new System.ArgumentException("tag");

            Days = item.Days;
            Fields = field;
            NeverDeleteHistory = item.NeverDeleteHistory;
            Id = item.Id;
            Tag = item.Tag;
            TagDescription = item.TagDescription;
            Group = item.Group;
            AlarmType = item.AlarmType;
            DatabaseConnection = item.DatabaseConnection;
            instance = this;
        }

        internal static bool IsInstanceNull()
        {
            return instance is null;
        }

        internal static AlarmSyviTixem GetInstance()
        {
            return instance;
        }
    }
}
