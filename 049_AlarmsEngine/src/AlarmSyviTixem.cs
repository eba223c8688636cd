/*
 * Builds one alarm entry per tag from an AlarmItem, then folds later items for the same tag into
 * it. The constructor copies the first item; each addItemConfig call adds connections and groups
 * as comma-separated lists, keeps the largest day count and keeps NeverDeleteHistory once set.
 */
using AlarmsEditor;
using Editors;
using Kernel.Alarm;
using System;
using System.Linq;
using TagsGroupEditor;

namespace AlarmsEngine
{
    public class AlarmSyviTixem : AlarmItem
    {
        public void addItemConfig(AlarmItem item)
        {
            if (item == null)
                return;

            // Items with a different tag are skipped without error.
            if (item.Tag != Tag)
                return;

            AlarmType = item.AlarmType;

            if (!string.IsNullOrEmpty(DatabaseConnection))
            {
                // Duplicates are found by substring, so with existing "DB10", an item connection
                // "DB1" is not appended.
                if (!string.IsNullOrEmpty(item.DatabaseConnection) && !DatabaseConnection.Contains(item.DatabaseConnection))
                    DatabaseConnection = $"{DatabaseConnection}, {item.DatabaseConnection}";
            }
            else
                DatabaseConnection = item.DatabaseConnection;
            
            if (string.IsNullOrEmpty(Group))
                Group = item.Group;
            else if (!string.IsNullOrEmpty(item.Group) && !Group.Split(new[] { ", " }, StringSplitOptions.None).Contains(item.Group))
                Group = $"{Group}, {item.Group}";
            
            // Keeps the larger day count: 30 merged with 7 stays 30.
            if (item.Days > Days)
                Days = item.Days;

            TagDescription = item.TagDescription;
            NeverDeleteHistory = NeverDeleteHistory || item.NeverDeleteHistory;
       }

        public AlarmSyviTixem(AlarmItem item, Kernel.Alarm.AlarmFields field)
        {
            if (item == null)
                throw new ArgumentException("item");
            if (string.IsNullOrEmpty(item.Tag))
                throw new ArgumentException("tag");
            Tag = item.Tag;
            Days = item.Days;
            Fields = field;
            AlarmType = item.AlarmType;
            DatabaseConnection = item.DatabaseConnection;
            TagDescription = item.TagDescription;
            Group = item.Group;
            NeverDeleteHistory = item.NeverDeleteHistory; 
            Id = item.Id;
        }
    }
}
