/*
 * Settable search inputs: source, value, start index, count and character set, all unchecked, so
 * unset ints stay zero.
 */
using WebAppServerApi.Models;

namespace WebAppServerApi.Models;

public class IndexModel
{
    public string Source { get; set; }
    public string Value { get; set; }
    public int StartIndex { get; set; }
    public int Count { get; set; }
    public char[] AnyOf { get; set; }
}
