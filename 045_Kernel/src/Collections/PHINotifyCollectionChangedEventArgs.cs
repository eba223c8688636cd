/*
 * Event data for a collection change that adds, beside the base class's single-item action, a
 * property name and an item index. Both are fixed when the object is built and can only be read
 * afterwards.
 */
using System;
using System.Collections.Specialized;

namespace Kernel.Collections
{
    public class PHINotifyCollectionChangedEventArgs : NotifyCollectionChangedEventArgs
    {
        private string mPropertyName;
        private int mItemIndex;

        public string PropertyName
        {
            get
            {
                return mPropertyName;
            }
        }

        /// <summary>
        /// The index of the item that's being changed in the collection
        /// (added, removed, moved)
        /// </summary>
        public int ItemIndex
        {
            get
            {
                return mItemIndex;
            }
        }
        
        /// <summary>
        /// The base constructor is given only the action and newItem. It accepts Add, Remove or
        /// Reset, and Reset needs a null item. The index passed here is kept in ItemIndex, not in
        /// the base index properties.
        /// </summary>
        public PHINotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action,
            Object newItem, string propertyName, object item, int itemIndex)
            : base(action, newItem)
        {
            mPropertyName = "";
            mItemIndex = -1;

            mItemIndex = itemIndex;
            
            mPropertyName = propertyName;
            
        }
    }
}
