using System.Collections.Generic;
using ProtoBuf;

namespace Kernel.Helpers
{
    /// <summary>
    /// One line of a CSV file as sent between the runtime and its clients (protobuf-net).
    /// </summary>
    [ProtoContract]
    public class CsvItem
    {
        [ProtoMember(1)]
        public List<string> Columns { get; set; } = new List<string>();
    }
}
