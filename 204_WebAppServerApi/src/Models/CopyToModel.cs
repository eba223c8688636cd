/*
 * Holds a source string, destination string array, two indexes and a count as settable properties,
 * with no validation.
 */
using WebAppServerApi.Models;

namespace WebAppServerApi.Models;

public class CopyToModel
{
    public string Source { get; set; }
    public int SourceIndex { get; set; }
    public string[] Destination { get; set; }
    public int DestinationIndex { get; set; }
    public int Count { get; set; }
}
