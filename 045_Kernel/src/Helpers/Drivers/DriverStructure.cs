/*
 * Describes a named, typed layout as a list of items, whose total length is the sum of the item
 * lengths. It converts to and from JSON with Json.NET, makes deep copies by cloning each item, and
 * disposes the items when it is disposed.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Kernel.Helpers.Drivers
{
    public class DriverStructure
    {
        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                }
            }
        }
        private string _dataType;
        public string DataType
        {
            get
            {
                return _dataType;
            }
            set
            {
                if (_dataType != value)
                {
                    _dataType = value;
                }
            }
        }

        /// <summary>
        /// Starts as an empty list, but the setter accepts null, so the methods below check for
        /// null.
        /// </summary>
        private List<DriverStructureItem> _items = new List<DriverStructureItem>();
        public List<DriverStructureItem> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
            }
        }
        /// <summary>
        /// Adds up each item's GetItemLength. A null or empty list gives 0; items of lengths 2 and
        /// 4 give 6.
        /// </summary>
        public int GetStructureLength()
        {
            int ret = 0;
            if (_items == null)
                return ret;
            foreach (var item in _items)
            {
                ret += item.GetItemLength();
            }
            return ret;
        }
        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }
        /// <summary>
        /// Null or empty input returns a new instance with an empty item list instead of null.
        /// </summary>
        public static DriverStructure Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json))
                return new DriverStructure();
            return JsonConvert.DeserializeObject<DriverStructure>(json);
        }
        /// <summary>
        /// Each item is cloned, so the copy shares no item objects with this one. A null item list
        /// becomes an empty list.
        /// </summary>
        public DriverStructure Clone()
        {
            DriverStructure ret = new DriverStructure
            {
                Name = _name,
                DataType = _dataType,
                Items = this._items != null ? this._items.Select(item => item.Clone()).ToList() : new List<DriverStructureItem>()
            };
            return ret;
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private bool disposedValue;
        /// <summary>
        /// After the first call, disposedValue makes later calls do nothing. Items are disposed
        /// before the list is cleared and set to null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _name = null;
                    _dataType = null;
                    if (_items != null)
                    {
                        foreach (var item in _items)
                            item.Dispose();
                        _items.Clear();
                    }
                    _items = null;
                }
                disposedValue = true;
            }
        }
    }
}
