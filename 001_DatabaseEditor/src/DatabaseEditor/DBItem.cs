/*
 * Holds one entry's key, tag and owning query, plus a changed flag. Disposing clears these
 * references on the first call only, and later calls do nothing.
 */
using System;
using Kernel.Tag;

namespace DatabaseEditor
{
    public class DBItem: IDisposable
    {
        public string Key;
        public ITag Tag;
        public bool HasChanged;
        public DBQuery Query;

        public DBItem(string key, ITag tag, DBQuery query)
        {
            Key = "";
            Query = query;
            Tag = tag;
            Key = key;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed = false;

        /// <summary>
        /// References are cleared only when disposing is true, which is how Dispose() calls it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Освободить управляемые объекты
                    Key = null;
                    Tag = null;
                    Query = null;
                }

                disposed = true;
            }
        }
    }
}
