using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace OutputTabs
{
    /// <summary>
    /// A queue that several threads may fill and that a view can show: every change is told through
    /// INotifyCollectionChanged (as a reset, since a queue changes at both ends).
    /// </summary>
    public class ObservableConcurrentQueue<T> : IEnumerable<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private readonly ConcurrentQueue<T> queue = new ConcurrentQueue<T>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public int Count => queue.Count;

        public void Enqueue(T item)
        {
            queue.Enqueue(item);
            OnChanged();
        }

        public T Dequeue()
        {
            T item;
            if (!queue.TryDequeue(out item))
                return default(T);
            OnChanged();
            return item;
        }

        public void Clear()
        {
            queue.Clear();
            OnChanged();
        }

        public IEnumerator<T> GetEnumerator() => queue.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void OnChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Count"));
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
