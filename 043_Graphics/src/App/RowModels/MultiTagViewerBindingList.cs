/*
 * Holds MultiTagViewerRow objects as an observable collection that also reports bindable columns
 * through ITypedList, with one column per MultiTagViewerItem given at construction. The Add
 * overloads build each row from that item list and a row number offset by the current count.
 * UnhookAndClear walks each non-null row's entries to detach their property-changed hooks, then
 * empties the collection. Dispose disposes and releases the items, disposes the rows, then runs
 * UnhookAndClear. A static accessor pair reads a cached-instance field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Kernel;
using Kernel.Tag;
using Graphics.Objects;
using MultiTagViewerBinding;

namespace App.RowModels
{
    internal class MultiTagViewerBindingList : ObservableCollectionEx<MultiTagViewerRow>, ITypedList
    {
        // Methods
        public MultiTagViewerBindingList(IList<MultiTagViewerItem> items)
        {
            // The same list instance is handed to each row the Add overloads create, and Dispose
            // disposes its entries and clears it.
            this.items = items;
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            int i;
            PropertyDescriptor[] descriptorArray;
            // Relation (nested list) requests are rejected only when there is no item list.
            if ((listAccessors != null) && (listAccessors.Length != 0) && (this.items == null))
            {
                throw new NotImplementedException("Relations not implemented");
            }
            descriptorArray = new PropertyDescriptor[this.items.Count];
            for (i = 0; i < descriptorArray.Length; i++)
            {
                // Column names are the item's InternalPath wrapped in brackets, so InternalPath
                // Level.Value gives the column [Level.Value], in item-list order.
                descriptorArray[i] = new MultiTagRowDescriptor(string.Format("[{0}]", this.items[i].InternalPath));
            }
            // true makes the returned collection read-only.
            return new PropertyDescriptorCollection(descriptorArray, true);
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return "Tale";
        }

        public void Add(ITypeString oTag, int startRow)
        {
            // Row number is the current count plus startRow: with 3 rows present and startRow 10,
            // the new row gets 13.
            base.Add(new MultiTagViewerRow(this.items, oTag, this.Count + startRow, null));
        }

        public void Add(ITypeString oTag, int[] index, int startRow)
        {
            // Same numbering as the overload above, but forwards the index array that the plain
            // overload passes as null.
            base.Add(new MultiTagViewerRow(this.items, oTag, this.Count + startRow, index));
        }

        public void Add(Kernel.Tag.ITagProperty[] properties, int startRow)
        {
            base.Add(new MultiTagViewerRow(this.items, properties, this.Count + startRow));
        }

        public void UnhookAndClear()
        {
            using (IEnumerator<MultiTagViewerRow> enumerator = this.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    MultiTagViewerRow current = enumerator.Current;
                    // Dispose sets each row slot to null before calling this method, so null slots
                    // are skipped.
                    if (current == null)
                    {
                        continue;
                    }
                    // Reset rewinds the row's own enumeration of its Guid-keyed wrappers, so every
                    // entry is visited even if the row was partly enumerated before.
                    current.Reset();
                    while (current.MoveNext())
                    {
                        KeyValuePair<Guid, MultiTagViewerRowItemWrapper> entry = current.Current;
                        entry.Value.unhookOnPropertyChanged();
                    }
                }
            }
            this.Clear();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            int i;
            int j;
            // The disposed flag turns repeat calls into no-ops.
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this.items != null)
                    {
                        i = 0;
                        while (i < this.items.Count)
                        {
                            this.items[i].Dispose();
                            this.items[i] = null;
                            i++;
                        }
                        this.items.Clear();
                        this.items = null;
                    }
                    // Items are handled first; each row is then disposed and its slot nulled
                    // before UnhookAndClear empties the collection.
                    for (j = 0; j < this.Count; j++)
                    {
                        base[j].Dispose();
                        base[j] = null;
                    }
                    this.UnhookAndClear();
                }
                this.disposed = true;
            }
        }

        /// <summary>
        /// Both accessors read the static cachedInstance field; GetCachedInstance casts it and
        /// yields null while the field is null.
        /// </summary>
        internal static bool IsCachedInstanceEmpty()
        {
            return cachedInstance == null;
        }

        internal static MultiTagViewerBindingList GetCachedInstance()
        {
            return (MultiTagViewerBindingList)cachedInstance;
        }

        // Fields
        private IList<MultiTagViewerItem> items;
        private bool disposed;
        private static object cachedInstance;
    }
}
