/*
 * Holds a named alarm enumeration, meaning a list of AlarmEnumerationConfig entries plus a flag
 * for showing integers as hex. It round-trips through Json.NET as its public properties. Clone
 * builds an independent copy by cloning each entry, and Dispose disposes the entries this instance
 * holds.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Kernel.Alarm
{
    /// <summary>
    /// Enumerador para configuración de la alarma
    /// </summary>
    public class AlarmEnumeration
    {
        private string _name;
        private bool _hex;

        /// <summary>
        /// Starts empty, but the Items setter and Dispose can leave it null, which Clone and
        /// Dispose both check for.
        /// </summary>
        private List<AlarmEnumerationConfig> _items = new List<AlarmEnumerationConfig>();

        public string Name
        {
            get { return _name; }
            set { if (_name != value) { _name = value; } }
        }

        public List<AlarmEnumerationConfig> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public bool IntAsHex
        {
            get { return _hex; }
            set { _hex = value; }
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static AlarmEnumeration Deserialize(string json)
        {
            // A null or empty string yields a fresh instance with no name and an empty item list.
            if (!string.IsNullOrEmpty(json))
                return JsonConvert.DeserializeObject<AlarmEnumeration>(json);
            else
                return new AlarmEnumeration();
        }

        public AlarmEnumeration Clone()
        {
            AlarmEnumeration res = new AlarmEnumeration()
            {
                Name = _name,
                IntAsHex = _hex,
                Items = _items != null ? _items.Select(item => item.Clone()).ToList() : new List<AlarmEnumerationConfig>()
             };

            return res;
        }
        #region IDisposable Support

        private bool disposedValue = false;        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag turns repeated calls into no-ops, so entries are disposed at most once.
            if (!disposedValue)
            {
                if (disposing)
                {
                    _name = null;
                    if (_items != null)
                    {
                        foreach (AlarmEnumerationConfig item in _items)
                            item.Dispose();
                        _items.Clear();
                    }
                    _items = null;
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
