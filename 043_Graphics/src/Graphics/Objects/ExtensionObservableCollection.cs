/*
 * Adds an extension that reports whether an alarm-event collection holds an element equal to a
 * given VMAlarm.
 */
using Graphics.Objects.ViewModel;
using System.Collections.ObjectModel;

namespace Graphics.Objects
{
    public static class ExtensionObservableCollection
    {
        public static bool ContainsItem(this ObservableCollection<Kernel.Alarm.IOrderedAlarmEvent> collection, VMAlarm item)
        {
            // A null item returns false without scanning the collection.
            if (item == null)
                return false;
            for (int i = 0; i < collection.Count; i++)
                if (collection[i] is VMAlarm vmAlarm)
                    if (vmAlarm.Equals(item))
                        return true;
            return false;
        }
    }
}
