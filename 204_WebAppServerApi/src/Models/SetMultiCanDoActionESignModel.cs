/*
 * Holds document and object names, one combined profiles-and-permissions string and a page GUID
 * string.
 */
namespace WebAppServerApi.Models;

public class SetMultiCanDoActionESignModel
{
    public string DocName { get; set; }
    public string ObjectName { get; set; }
    public string ProfilesAndPermissions { get; set; }
    public string PageGuid { get; set; }
}
