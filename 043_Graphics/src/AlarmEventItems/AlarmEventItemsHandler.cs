/*
 * Declares a callback type that receives an array of alarm event items.
 */
namespace AlarmEventItems
{
    internal delegate void AlarmEventItemsHandler(Kernel.Alarm.EventItem[] items);
}
