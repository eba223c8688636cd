using System.Collections.Generic;

namespace Kernel.Alarm
{
    /// <summary>
    /// Rows for CSV export; the returned fields follow the order of lHeaders.
    /// </summary>
    public interface IExportToCsv
    {
        object[] ConvertToCsvLineFields(List<string> lHeaders);
    }
}
