/*
 * Exposes a settable event type string and a read-only Selected object.
 */
namespace EventsEditor
{
    public interface IItemAllocator
    {
        string EventType { get; set; }

        object Selected { get; }
    }
}
