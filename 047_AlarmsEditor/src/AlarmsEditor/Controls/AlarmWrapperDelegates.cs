using System.Collections.Generic;

namespace AlarmsEditor.Controls
{
    // The callbacks AlarmWrapperItemProvider and AlarmItemWrapper take from the view (AlarmView).
    public delegate IList<AlarmItemWrapper> FetchRangeDelegate(int currentPage, int pageSize);
    public delegate void UnloadPageDelegate(int startIndex, IList<AlarmItemWrapper> page);
    public delegate void AddChangedAlarmDelegate(AlarmItemWrapper wrapper);
    public delegate void InsertChangedAlarmDelegate(int index, AlarmItemWrapper wrapper);
    public delegate void RemoveChangedAlarmDelegate(int index, AlarmItemWrapper wrapper);
    public delegate void CloneAlarmDelegate(AlarmItemWrapper oldItem, object newItem);
}
