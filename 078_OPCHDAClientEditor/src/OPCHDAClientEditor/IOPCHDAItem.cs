/*
 * Describes a referenced item with tag, item, time range, type, value count, bounds and sync
 * settings, identified by a Guid.
 */
namespace OPCHDAClientEditor
{
    using System;

    public interface IOPCHDAItem : Kernel.Tag.IReferencedObject
    {
        string Tag { get; set; }

        string OldTag { get; set; }

        string Item { get; set; }

        string StartTime { get; set; }

        string EndTime { get; set; }

        string ItemType { get; set; }

        int NumValues { get; set; }

        string Bounds { get; set; }

        string Sync { get; set; }

        Guid Id { get; set; }

        /// <summary>
        /// Start and end times are exposed as strings, DateTime values and integer indexes.
        /// </summary>
        DateTime StartTimeDate { get; set; }

        DateTime EndTimeDate { get; set; }

        int StartTimeIndex { get; set; }

        int EndTimeIndex { get; set; }
    }
}
