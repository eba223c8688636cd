/*
 * Holds a changed value on the server side for sending over the network. It carries a key, a
 * property index, an arbitrary value object, a type code, an event hash code, a viewer identifier
 * and a dynamic-tag flag. Clone copies every field and copies the value too when the value
 * supports cloning. Dispose disposes a disposable value and clears the key, value and viewer
 * identifier.
 */
using System;
using System.Runtime.Serialization;

using KeyType = System.String;

namespace ServiceCommonTypes.Tags
{
    /// <summary>
    /// Инкапсулирует объект - отображающий данные на стороне сервера для передачи по сети
    /// </summary>
    [DataContract(Name = "ChangedItemWithTypeServer", Namespace = "ServiceCommonTypes.Tags")]
    [Serializable]
    public class ChangedItemWithTypeServer : IDisposable, ICloneable
    {
        #region Конструктор

        public ChangedItemWithTypeServer()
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

        [DataMember(Name = "Type")]
        public int Type = -1;

        [DataMember(Name = "EventHashCode")]
        public int EventHashCode = 0;

        [DataMember(Name = "ViewerId")]
        public Guid ViewerId = Guid.Empty;

        /// <summary>
        /// Serialized under the name IsDynamicTag, which differs from the field name. The contract
        /// name, not the field name, is what appears on the wire.
        /// </summary>
        [DataMember(Name = "IsDynamicTag")]
        public bool IsDynamicTagSize = false;

        #endregion Собственные свойства

        #region Собственные методы

        #region Открытые ====================================================

        public object Clone()
        {
            var cit = new ChangedItemWithTypeServer();
            cit.Key = Key;
            cit.PropertyIndex = PropertyIndex;
            cit.Value = Value;
            // Only an ICloneable value is copied. Any other value stays shared with the original,
            // so disposing either item disposes a shared disposable value for both.
            if (Value is ICloneable)
            {
                cit.Value = ((ICloneable)Value).Clone();
            }
            cit.Type = Type;
            cit.EventHashCode = EventHashCode;
            cit.ViewerId = ViewerId;
            cit.IsDynamicTagSize = IsDynamicTagSize;
            return cit;
        }

        #endregion Открытые =================================================

        #region Явные ====================================================
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {
            // A second call returns early, so the value is disposed at most once through this
            // item.
            if (_disposed) return;

            if (disposing)
            {
                // Free other state (managed objects).

                if (Value != null)
                    if (Value is IDisposable)
                        ((IDisposable)Value).Dispose();

                Value = null;
                ViewerId = Guid.Empty;
                Key = null;
            }

            _disposed = true;
        }

        #endregion Явные =================================================
        #endregion Собственные методы
    }
}
