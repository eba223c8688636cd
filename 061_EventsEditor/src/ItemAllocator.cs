
/*
 * Holds one event object of type T and replaces it with a new object from a shared factory
 * whenever EventType is set to a different type string.
 */
namespace EventsEditor
{
    public class ItemAllocator<T> : EventsEditor.IItemAllocator where T : class
    {
        /// <summary>
        /// Created once per closed generic type by the static constructor and shared by all of that
        /// type's instances.
        /// </summary>
        private static EventFactory factory;

        private T item;

        private string Enable
        {
            get;
            set;
        }

        public ItemAllocator()
        {
        }

        /// <summary>
        /// Data that is not a T leaves the item null, so EventType then reads null.
        /// </summary>
        public ItemAllocator(object data)
        {
            if (data is T)
            {
                item = data as T;
            }
        }

        public string EventType
        {
            get
            {
                return (item as ITypeString)?.StringType;
            }
            set
            {
                // Setting the same type string keeps the current object and its state.
                if (string.Compare(EventType, value) != 0)
                {
                    item = (T)factory.Create(value);
                }
            }
        }

        public object Selected
        {
            get
            {
                return item;
            }
        }

        static ItemAllocator()
        {
            factory = new EventFactory();
        }
    }
}
