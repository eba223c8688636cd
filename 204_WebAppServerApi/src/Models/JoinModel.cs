/*
 * Separator, values typed as both object and string array, start index and count, none of them
 * validated.
 */
namespace WebAppServerApi.Models;

public class JoinModel
{
    public string Separator { get; set; }
    public object Values { get; set; }
    public string[] Value { get; set; }
    public int StartIndex { get; set; }
    public int Count { get; set; }
}
