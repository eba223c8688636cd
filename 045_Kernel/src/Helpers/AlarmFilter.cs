using System;

namespace Kernel.Helpers
{
    /// <summary>
    /// Field an alarm list is filtered by.
    /// </summary>
    public enum AlarmFilter
    {
        Tag,
        Type,
        Priority,
        Group,
        Status,
        Message,
    }
}
