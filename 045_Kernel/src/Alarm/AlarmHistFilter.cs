using System.Collections.Generic;

namespace Kernel.Alarm
{
    /// <summary>
    /// Paging, sorting and column filters of an alarm or event history query. A Limit of 0 reads
    /// every row; Filters maps a column to the values any of which a row may hold.
    /// </summary>
    public class AlarmHistFilter
    {
        public AlarmHistFilter()
        {
        }

        public AlarmHistFilter(int limit)
        {
            Limit = limit;
        }

        public int Limit { get; set; }

        public int Offset { get; set; }

        public string SortProperty { get; set; }

        /// <summary>
        /// A ListSortDirection name; anything but "Descending" sorts ascending.
        /// </summary>
        public string SortDirection { get; set; }

        public Dictionary<string, List<object>> Filters { get; set; } = new Dictionary<string, List<object>>();

        /// <summary>
        /// The tags of each group named by the "Group" filter, filled by the alarm engine.
        /// </summary>
        public Dictionary<string, List<string>> TagsGroup { get; set; }
    }
}
