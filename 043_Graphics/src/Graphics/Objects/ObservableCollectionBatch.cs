using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Graphics.Objects
{
    /// <summary>
    /// An observable collection that takes many items at once: AddBatch adds them in batches and
    /// raises one reset notification per batch instead of one per item (the data grid's rows).
    /// </summary>
    public class ObservableCollectionBatch<T> : ObservableCollection<T>
    {
        public void AddBatch(IList<T> items, int batchSize)
        {
            if (items == null || items.Count == 0)
                return;
            if (batchSize <= 0)
                batchSize = items.Count;

            for (int start = 0; start < items.Count; start += batchSize)
            {
                int end = Math.Min(start + batchSize, items.Count);
                for (int i = start; i < end; i++)
                    Items.Add(items[i]);
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
    }
}
