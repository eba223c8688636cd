using System;
using System.Collections.Generic;
using System.Linq;

namespace WPFHelpers.DataVirtualization
{
    /// <summary>
    /// A page of a VirtualizingCollection: the wrappers of PageSize consecutive positions and the
    /// time the page was last requested.
    /// </summary>
    public class DataPage<T> where T : class
    {
        public DataPage(int firstIndex, int pageLength)
        {
            Items = new List<DataWrapper<T>>(pageLength);
            for (int i = 0; i < pageLength; i++)
                Items.Add(new DataWrapper<T>(firstIndex + i));
            TouchTime = DateTime.Now;
        }

        /// <summary>
        /// Rebuilds a page from the wrappers it already holds, adding empty ones up to pageLength.
        /// </summary>
        public DataPage(int firstIndex, int pageLength, IList<DataWrapper<T>> items)
        {
            Items = new List<DataWrapper<T>>(Math.Max(pageLength, items.Count));
            foreach (var item in items)
                Items.Add(item);
            for (int i = Items.Count; i < pageLength; i++)
                Items.Add(new DataWrapper<T>(firstIndex + i));
            TouchTime = DateTime.Now;
        }

        public IList<DataWrapper<T>> Items { get; set; }

        public DateTime TouchTime { get; set; }

        public bool IsInUse => Items.Any(wrapper => wrapper.IsInUse);

        /// <summary>
        /// Puts the fetched items into the wrappers, adding wrappers for extra items and removing
        /// those left without one.
        /// </summary>
        public void Populate(IList<T> newItems)
        {
            if (newItems == null)
                return;

            int i;
            int index = Items.Count > 0 ? Items[0].Index - 1 : -1;
            for (i = 0; i < newItems.Count && i < Items.Count; i++)
            {
                Items[i].Data = newItems[i];
                index = Items[i].Index;
            }

            while (i < newItems.Count)
            {
                index++;
                Items.Add(new DataWrapper<T>(index, newItems[i]));
                i++;
            }

            while (i < Items.Count)
                Items.RemoveAt(Items.Count - 1);
        }
    }
}
