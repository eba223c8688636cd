/*
 * Groups document, object and profile names with a permission flag and a page GUID string.
 */
namespace WebAppServerApi.Models;

public class CanDoActionESignModel
{
    public string DocName { get; set; }
    public string ObjectName { get; set; }
    public string ProfileName { get; set; }
    public bool Permission { get; set; }
    public string PageGuid { get; set; }
}
