/*
 * Folds later state changes of an alarm into its first history entry. MergeHistItems walks the
 * list, and for each entry without an EventTime asks GetNextAlarmHistItem for a later entry of the
 * same TagName and Type whose LastAlarmState equals the current AlarmState. It then copies that
 * entry's return, acknowledge, state and commentary values onto the current one. Entries that were
 * merged are remembered and skipped, and the result is sorted newest first by OrderTime; the input
 * entries are changed in place.
 */
using WebAppServerApi.Classes;

namespace WebAppServerApi.Helpers
{
    public class AlarmHelper
    {
        public static List<AlarmEventHistItem> MergeHistItems(List<AlarmEventHistItem> alarmHistItems)
        {
            List<AlarmEventHistItem> result = new List<AlarmEventHistItem>();
            // Follow-up entries already folded into an earlier entry, so the loop does not add
            // them again when it reaches them.
            List<AlarmEventHistItem> resultReverse = new List<AlarmEventHistItem>();

            if (alarmHistItems != null)
            {
                foreach (AlarmEventHistItem item in alarmHistItems)
                {
                    if (resultReverse.Contains(item))
                    {
                        continue;
                    }

                    result.Insert(0, item);

                    // An entry that already carries an EventTime is kept as it is and starts no
                    // merge.
                    if (!string.IsNullOrEmpty(item.EventTime))
                    {
                        continue;
                    }

                    // Example: an entry in state 1, followed by a state-2 entry whose
                    // LastAlarmState is 1, takes that entry's ReturnTime and becomes state 2.
                    AlarmEventHistItem nextItem = GetNextAlarmHistItem(alarmHistItems, item);
                    if (nextItem != null)
                    {
                        if (nextItem.AlarmState == 4 || nextItem.AlarmState == 2) //RETURN
                        {
                            item.ReturnTime = nextItem.ReturnTime;
                        }

                        if (nextItem.AlarmState == 3 || nextItem.AlarmState == 4) // ACK
                        {
                            item.AckTime = nextItem.AckTime;
                        }

                        item.LastAlarmState = nextItem.LastAlarmState;
                        item.AlarmState = nextItem.AlarmState;

                        if (!string.IsNullOrEmpty(nextItem.Commentary))
                        {
                            item.Commentary = nextItem.Commentary;
                        }

                        resultReverse.Add(nextItem);

                        // A second step follows the chain once more from the follow-up's state, so
                        // at most two later entries merge into one entry.
                        nextItem = GetNextAlarmHistItem(alarmHistItems, nextItem);

                        if (nextItem != null && nextItem.AlarmState != 1)
                        {
                            if (nextItem.AlarmState == 4 || nextItem.AlarmState == 2) //RETURN
                            {
                                item.ReturnTime = nextItem.ReturnTime;
                            }

                            if (nextItem.AlarmState == 3 || nextItem.AlarmState == 4) // ACK
                            {
                                item.AckTime = nextItem.AckTime;
                            }

                            item.LastAlarmState = nextItem.LastAlarmState;
                            item.AlarmState = nextItem.AlarmState;

                            if (!string.IsNullOrEmpty(nextItem.Commentary))
                            {
                                item.Commentary = nextItem.Commentary;
                            }

                            resultReverse.Add(nextItem);
                        }
                    }
                }
            }

            // The sort replaces the order built by inserting at index 0, so only OrderTime decides
            // the final order.
            result = result.Cast<AlarmEventHistItem>().OrderByDescending(alarm => alarm.OrderTime).ToList();

            return result;
        }

        public static AlarmEventHistItem GetNextAlarmHistItem(List<AlarmEventHistItem> items, AlarmEventHistItem item)
        {
            // Takes the first match in list order that has a later OrderTime, not the closest in
            // time, and returns null when its LastAlarmState differs from the given AlarmState,
            // even if a later candidate would fit.
            AlarmEventHistItem result = items.FirstOrDefault(i => i.TagName == item.TagName && i.Type == item.Type && i.OrderTime > item.OrderTime);
            if (result != null && item.AlarmState == result.LastAlarmState)
            {
                return result;
            }

            return null;
        }
    }
}
