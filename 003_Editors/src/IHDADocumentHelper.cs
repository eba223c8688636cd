/*
 * Exposes three string accessors: action, server and remote PC.
 */
namespace Editors
{
    public interface IHDADocumentHelper
    {
        string GetHDADocAction();
        string GetServer();
        string GetRemotePC();
    }
}
