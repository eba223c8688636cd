/*
 * Folds alarm history records into fewer entries. For each record without an EventTime, it follows
 * up to two later records with the same TagName and Type, where each one's LastAlarmState matches
 * the previous AlarmState. It copies their return time, ack time, states and commentary onto the
 * record and leaves them out of the result. MergeHistItems drives the walk, GetNextAlarmHistItem
 * finds each successor, and the input records are changed in place.
 */
using WebAppServerApi.Classes;

namespace WebAppServerApi.Helpers;

public class AlarmHelper
{

    public static List<AlarmEventHistItem> MergeHistItems(List<AlarmEventHistItem>? alarmHistItems)
    {
        var result = new List<AlarmEventHistItem>();
        var toRemove = new List<AlarmEventHistItem>();

        if (alarmHistItems == null)
        {
            return result;
        }

        foreach (var item in alarmHistItems)
        {
            // Skip records already folded into an earlier entry.
            if (toRemove.Contains(item))
            {
                continue;
            }

            result.Insert(0, item);

            // Records that carry an EventTime are kept as they are and never absorb successors.
            if (!string.IsNullOrEmpty(item.EventTime))
            {
                continue;
            }

            var currentItem = GetNextAlarmHistItem(alarmHistItems, item);

            if (currentItem != null)
            {
                if (currentItem.AlarmState == 4 || currentItem.AlarmState == 2)
                {
                    item.ReturnTime = currentItem.ReturnTime;
                }

                if (currentItem.AlarmState == 3 || currentItem.AlarmState == 4)
                {
                    item.AckTime = currentItem.AckTime;
                }

                item.LastAlarmState = currentItem.LastAlarmState;
                item.AlarmState = currentItem.AlarmState;

                if (!string.IsNullOrEmpty(currentItem.Commentary))
                {
                    item.Commentary = currentItem.Commentary;
                }

                toRemove.Add(currentItem);

                currentItem = GetNextAlarmHistItem(alarmHistItems, currentItem);

                // A second successor is folded too unless its AlarmState is 1; no third step
                // follows, so at most two records merge into one.
                if (currentItem != null && currentItem.AlarmState != 1)
                {
                    if (currentItem.AlarmState == 4 || currentItem.AlarmState == 2)
                    {
                        item.ReturnTime = currentItem.ReturnTime;
                    }

                    if (currentItem.AlarmState == 3 || currentItem.AlarmState == 4)
                    {
                        item.AckTime = currentItem.AckTime;
                    }

                    item.LastAlarmState = currentItem.LastAlarmState;
                    item.AlarmState = currentItem.AlarmState;

                    if (!string.IsNullOrEmpty(currentItem.Commentary))
                    {
                        item.Commentary = currentItem.Commentary;
                    }

                    toRemove.Add(currentItem);
                }
            }
        }

        // The final order is newest OrderTime first, which replaces the front-insertion order
        // built above.
        result = result.Cast<AlarmEventHistItem>().OrderByDescending(alarm => alarm.OrderTime).ToList();

        return result;
    }

    public static AlarmEventHistItem? GetNextAlarmHistItem(List<AlarmEventHistItem> items, AlarmEventHistItem item)
    {
        // This takes the first match in list order that has a later OrderTime, which is not
        // necessarily the nearest in time. It counts only if its LastAlarmState equals this item's
        // AlarmState.
        var itemFounded = items.FirstOrDefault(i => i.TagName == item.TagName
            && i.Type == item.Type
            && i.OrderTime.Ticks > item.OrderTime.Ticks);

        if (itemFounded != null && item.AlarmState == itemFounded.LastAlarmState)
        {
            return itemFounded;
        }

        return null;
    }
}
