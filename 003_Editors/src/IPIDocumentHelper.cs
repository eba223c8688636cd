/*
 * Two small contracts, one giving an integer PI type and the other a server name, user and
 * password.
 */
namespace Editors
{
    public interface IPIDocumentHelper
    {
        int GetPIType();
    }

    public interface IPIDocumet
    {
        string GetServerName();
        string GetUser();
        string GetPassword();
    }
}
