/*
 * Holds a changed item in download form: a key, a property index, the value as a string and an
 * integer type code. The members are serialized in a fixed order from 1 to 4. Disposal here only
 * marks the instance as disposed and releases nothing.
 */
using System;
using System.Runtime.Serialization;

namespace ServiceCommonTypes.Tags
{
    /// <summary>
    /// Инкапсулирует объект - отображающий измененный тэг
    /// </summary>
    [DataContract(Name = "ChangedItemDownload", Namespace = "ServiceCommonTypes.Tags")]
    [Serializable]
    public class ChangedItemDownload : IDisposable
    {
        #region Конструктор

        public ChangedItemDownload()
        {
        }

        #endregion Конструктор

        #region Поля

        private bool _disposed;

        #endregion Поля

        #region Собственные свойства

        [DataMember(Name = "Key", Order = 1)]
        public string Key;

        [DataMember(Name = "PropertyIndex", Order = 2)]
        public byte PropertyIndex = 0;

        [DataMember(Name = "Value", Order = 3)]
        public string Value;

        /// <summary>
        /// Starts at -1 until a type code is assigned.
        /// </summary>
        [DataMember(Name = "Type", Order = 4)]
        public int Type = -1;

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
            if (_disposed) return;

            // Only the flag changes; every field keeps its value after disposal.
            _disposed = true;
        }

        #endregion Явные =================================================
        #endregion Собственные методы
    }
}
