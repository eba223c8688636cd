/*
 * Holds one object of type T whose kind can be switched by a type string. Setting EventType asks
 * the shared EventFactory for a new object, unless the held one already reports that same string.
 * Selected returns whatever is held.
 */
#region



#endregion

namespace EventsEditor
{
    public class ItemAllocator<T> : IItemAllocator where T : class
    {
        private static readonly EventFactory factory = new EventFactory();
        private T value;

        #region Enable

        private string mEnable;

        private string Enable
        {
            get { return mEnable; }
            set { mEnable = value; }
        }

        #endregion

        #region Constructors

        public ItemAllocator()
        {
        }

        /// <summary>
        /// Data that is not a T leaves the held object null.
        /// </summary>
        public ItemAllocator(object data)
        {
            if (data is T)
            {
                value = data as T;
                return;
            }
        }

        #endregion

        #region EventType

        public string EventType
        {
            // Requires a held object that implements ITypeString.
            get { return (value as ITypeString).StringType; }
            set
            {
                if (this.value is ITypeString && string.Compare(EventType, value) == 0)
                    return;

                this.value = (T)factory.Create(value);
            }
        }

        #endregion

        #region Selected

        public object Selected => value;

        #endregion
    }
}
