/*
 * Event data raised before a collection changes. The base property name carries the operation that
 * is about to happen, using one of the string constants below. ItemIndex carries the position
 * involved.
 */
using System.ComponentModel;

namespace Kernel.Collections
{
    public class PHINotifyCollectionChangingEventArgs : PropertyChangingEventArgs
    {
        /// <summary>
        /// These names are passed as propertyName, so a handler can pick the operation by comparing
        /// PropertyName against them. COUNT marks a change of the item count.
        /// </summary>
        public const string PROP_CHANGING_ADD             = "Add";
        public const string PROP_CHANGING_ADD_RANGE       = "AddRange";
        public const string PROP_CHANGING_INSERT          = "Insert";
        public const string PROP_CHANGING_REMOVE          = "Remove";
        public const string PROP_CHANGING_REMOVE_AT       = "RemoveAt";
        public const string PROP_CHANGING_REMOVE_RANGE    = "RemoveRange";
        public const string PROP_CHANGING_ADD_REMOVE_RANGE = "AddRemoveRange";
        public const string PROP_CHANGING_COUNT = "Count";

        private int mItemindex;

        /// <summary>
        /// The index of the item that's being added to/inserted into the
        /// collection, or the index of the item being removed.
        /// </summary>
        public int ItemIndex
        {
            get
            {
                return mItemindex;
            }
        }

        /// <summary>
        /// itemIndex is stored exactly as given, with no range check.
        /// </summary>
        public PHINotifyCollectionChangingEventArgs(string propertyName, int itemIndex)
            : base(propertyName)
        {
            mItemindex = -1;

            mItemindex = itemIndex;
            
        }
    }
}
