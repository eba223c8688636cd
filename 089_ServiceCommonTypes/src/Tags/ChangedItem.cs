/*
 * Carries one changed value as a data contract, keyed by a string and a byte property index, along
 * with an event hash code and a viewer identifier. The owner disposes it when done. Disposal
 * disposes the carried value if that value is itself disposable, then clears the key and value
 * references.
 */
using System;
using System.Runtime.Serialization;

namespace ServiceCommonTypes.Tags
{
    [DataContract(Name = "ChangedItem", Namespace = "ServiceCommonTypes.Tags")]
    [Serializable]
    public class ChangedItem : IDisposable
    {
        #region Конструктор

        public ChangedItem()
        {
        }

        #endregion Конструктор

        #region Поля

        private bool _disposed;

        #endregion Поля

        #region Собственные свойства

        [DataMember(Name = "Key")]
        public string Key;

        [DataMember(Name = "PropertyIndex")]
        public byte PropertyIndex = 0;

        [DataMember(Name = "Value")]
        public object Value = null;

        [DataMember(Name = "EventHashCode")]
        public int EventHashCode = 0;

        [DataMember(Name = "ViewerId")]
        public Guid ViewerId = Guid.Empty;

        #endregion Собственные свойства

        #region Собственные методы

        #region Явные ====================================================
        /// <summary>
        /// Runs the managed cleanup path and suppresses finalization. A repeated call releases
        /// nothing more because of the disposed flag.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {
            // This check turns a second call into a no-op, so a disposable Value is disposed at
            // most once through this item.
            if (_disposed) return;

            // With disposing false, nothing is released and only the flag is set.
            if (disposing)
            {
                // Free other state (managed objects).

                if (Value != null)
                    if (Value is IDisposable)
                        ((IDisposable)Value).Dispose();

                Value = null;
                Key = null;
            }

            _disposed = true;
        }

        #endregion Явные =================================================

        #endregion Собственные методы
    }
}
