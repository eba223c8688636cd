/*
 * Declares one operation, DeleteTGCommunication, whose implementers return a bool.
 */
#nullable disable

namespace Editors
{
    public interface ICommunicationView
    {
         bool DeleteTGCommunication();
    }
}
