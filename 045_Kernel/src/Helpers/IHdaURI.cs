using System;


namespace Kernel.Helpers
{
    /// <summary>
    /// OPC HDA item; the time range is either fixed dates or tags selected by index and name.
    /// </summary>
    public interface IHdaURI : ICommURI
    {
        string ItemHda { get; set; }

        DateTime StartTime { get; set; }

        DateTime EndTime { get; set; }

        int IndexStartDate { get; set; }

        int IndexEndDate { get; set; }

        string StartDateTagName { get; set; }

        string EndDateTagName { get; set; }

        int NumberOfValues { get; set; }

        bool Bounds { get; set; }

        string Sync { get; set; }

        /// <summary>
        /// Read-only index derived from Sync.
        /// </summary>
        int SyncIndex { get; }

        string ItemType { get; set; }

        string InitialTag { get; set; }

        /// <summary>
        /// Proprietário do alarme se desliga do um provedor de eventos Hda
        /// </summary>
        bool IsEnabled { get; set; }
    }
}
