/*
 * Pairs a key with a string value and an integer type code as a data contract that can be copied
 * and compared. Clone builds a new item with the same three fields, and Equals compares all three.
 * Disposal clears the key and value references.
 */
using System;
using System.Runtime.Serialization;

using KeyType = System.String;

namespace ServiceCommonTypes.Tags
{
    [DataContract(Name = "ChangedItemWithType", Namespace = "ServiceCommonTypes.Tags")]    
    public class ChangedItemWithType : IDisposable, ICloneable
    {
        #region Конструктор

        public ChangedItemWithType()
        {
        }

        #endregion Конструктор

        #region Поля

        private bool _disposed;

        #endregion Поля

        #region Собственные свойства

        [DataMember(Name = "Key")]
        public string Key;

        [DataMember(Name = "Value")]
        public string Value;

        [DataMember(Name = "Type")]
        public int Type = -1;

        #endregion Собственные свойства

        #region Собственные методы

        #region Открытые ====================================================

        /// <summary>
        /// Strings are immutable, so copying the references gives an independent copy. The disposed
        /// flag is not carried over, so the clone starts undisposed.
        /// </summary>
        public object Clone()
        {
            ChangedItemWithType citWT = new ChangedItemWithType();
            citWT.Value = Value;
            citWT.Key = Key;
            citWT.Type = Type;

            return citWT;
        }

        /// <summary>
        /// Items are equal when key, value and type all match; for example, two items with key
        /// "T1", value "5" and type 3 compare equal. If this item's Key or Value is null, the call
        /// throws inside the try, and the catch turns that into false.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                ChangedItemWithType cit = obj as ChangedItemWithType;
                if (cit == null)
                    return false;

                return  Key.Equals(cit.Key) &&
                        Value.Equals(cit.Value) &&
                       Type.Equals(cit.Type);
            }
            catch { }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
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
            if (_disposed) return;

            if (disposing)
            {
                Value = null;
                Key = null;
            }

            _disposed = true;
        }

        #endregion Явные =================================================

        #endregion Собственные методы
    }
}
