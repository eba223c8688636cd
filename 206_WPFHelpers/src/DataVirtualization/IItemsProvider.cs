using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace WPFHelpers.DataVirtualization
{
    /// <summary>
    /// The source of a VirtualizingCollection: it gives the count and pages of items, takes
    /// back unloaded pages and makes the edits, which it reports through CollectionChanged.
    /// </summary>
    public interface IItemsProvider<T> : INotifyPropertyChanged, INotifyCollectionChanged
    {
        int Count { get; }

        IList<T> FetchRange(int startIndex, int pageCount, out int overallCount);

        void UnloadPage(int startIndex, IList<T> page);

        void AddElement(T newElement);

        void InsertElement(int index, T addedElement);

        void InsertManyElements(List<int> indexes, List<T> items);

        void RemoveElement(int index, T removedElement);

        void RemoveManyElements(List<int> indexes, List<T> items);
    }
}
