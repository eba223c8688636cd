using System.Collections.Generic;

namespace ReportEditor
{
    /// <summary>
    /// The tag and member names the report view offers in its auto-complete box, sorted by the
    /// view once collected.
    /// </summary>
    internal class ObjectsList : List<string>
    {
    }
}
