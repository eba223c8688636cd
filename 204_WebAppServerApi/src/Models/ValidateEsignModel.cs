/*
 * Holds document and object names, a user name and password, a message and comment, two action
 * strings, an e-sign flag and a page GUID string.
 */
namespace WebAppServerApi.Models;

public class ValidateEsignModel
{
    public string DocName { get; set; }
    public string ObjName { get; set; }
    public string User { get; set; }
    public string Password { get; set; }
    public string Message { get; set; }
    public string Comment { get; set; }
    public string ActionTrue { get; set; }
    public string ActionFalse { get; set; }
    public bool CanESign { get; set; }
    public string PageGuid { get; set; }
}
