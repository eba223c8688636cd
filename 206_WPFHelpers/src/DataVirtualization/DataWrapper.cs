using System.ComponentModel;

namespace WPFHelpers.DataVirtualization
{
    /// <summary>
    /// One position of a VirtualizingCollection: its index and the item, which stays null until
    /// the page holding it has been fetched.
    /// </summary>
    public class DataWrapper<T> : INotifyPropertyChanged where T : class
    {
        private int _Index;
        private T _Data;

        public DataWrapper(int index)
        {
            _Index = index;
        }

        public DataWrapper(int index, T data) : this(index)
        {
            _Data = data;
        }

        public int Index
        {
            get => _Index;
            set
            {
                _Index = value;
                OnPropertyChanged(nameof(Index));
            }
        }

        public T Data
        {
            get => _Data;
            set
            {
                _Data = value;
                OnPropertyChanged(nameof(Data));
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        public bool IsLoading => _Data == null;

        /// <summary>
        /// A wrapper is in use while something (a bound item container) listens to it.
        /// </summary>
        public bool IsInUse => PropertyChanged != null;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
