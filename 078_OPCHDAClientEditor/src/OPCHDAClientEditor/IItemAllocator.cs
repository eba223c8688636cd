/*
 * Exposes a current selection, possibly null, with property-change notifications both before and
 * after.
 */
namespace OPCHDAClientEditor
{
    using System.ComponentModel;

    public interface IItemAllocator : INotifyPropertyChanged, INotifyPropertyChanging
    {
        object? Selected { get; }
    }
}
