/*
 * Bundles the result of a data check for a web client: the keys of removed tags, the changed items
 * with their types, and a flag asking the client to reload. Disposing it disposes each changed
 * item before dropping both arrays.
 */
using System;
using System.Runtime.Serialization;

namespace ServiceCommonTypes.Tags
{
    [DataContract(Name = "CheckDataWebItem", Namespace = "ServiceCommonTypes.Tags")]
    public class CheckDataWebItem : IDisposable
    {
        #region Конструктор

        public CheckDataWebItem()
        {
        }

        #endregion Конструктор

        #region Поля

        private bool _disposed;

        #endregion Поля

        #region Собственные свойства

        [DataMember(Name = "RemovedTags")]
        public string[] RemovedTags;

        [DataMember(Name = "ChangedItems")]
        public ChangedItemWithType[] ChangedItems;

        [DataMember(Name = "NeedsReload")]
        public bool NeedsReload;

        #endregion Собственные свойства

        #region Собственные методы

        #region Явные ====================================================
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {
            // The flag keeps the items from being walked again on a repeated call.
            if (_disposed) return;

            if (disposing)
            {
                // A null array is skipped. Otherwise every element is disposed, which clears each
                // item's key and value.
                if (ChangedItems != null)
                {
                    for (int i = 0; i < ChangedItems.Length; i++)
                    {
                        ChangedItems[i].Dispose();
                    }
                }
                ChangedItems = null;
                RemovedTags = null;
            }

            _disposed = true;
        }

        #endregion Явные =================================================
        #endregion Собственные методы
    }
}
