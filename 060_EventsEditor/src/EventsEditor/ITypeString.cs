/*
 * Gives implementers such as IEvent a read-only StringType string property.
 */
namespace EventsEditor
{
    public interface ITypeString
    {
        string StringType
        {
            get;
        }
    }
}
