using Kernel.Tag;

namespace Kernel.Engine
{
    /// <summary>
    /// Filter deciding which tags an engine listens to.
    /// </summary>
    public interface IListenerRule
    {
        string Name { get; }
        object Value { get; }
        bool IsValid(ITag tag);
        bool IsValid(DynamicVector tag);
    }
}
