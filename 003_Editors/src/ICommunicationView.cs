/*
 * Declares one operation, DeleteTGCommunication, whose bool result reports the outcome.
 */
namespace Editors
{
    public interface ICommunicationView
    {
        bool DeleteTGCommunication();
    }
}
