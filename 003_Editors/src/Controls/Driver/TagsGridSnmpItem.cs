/*
 * Holds one SNMP tag row for a grid editor. Its fields are parsed from a communication URI string
 * by DriverSnmpURI, edited through properties that raise changing and changed notifications, and
 * compared back against a tag's stored URI by hasChangeConfig. Each setter acts only when the
 * value differs. Outside undo/redo it raises PropertyChanging before writing the field, then it
 * always raises PropertyChanged. The Register methods first drop any handler with the same method,
 * then subscribe, so one method is attached at most once.
 */
using System;
using System.Collections.Generic;

using Kernel.Tag;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using System.ComponentModel;
using Kernel.Logic;

namespace Editors.Controls.Driver
{
    public class TagsGridSnmpItem : IDriverItem, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IDisposable
    {
        /// <summary>
        /// String getters below turn a null field into "", so callers and Equals see null and empty
        /// as the same value.
        /// </summary>
        protected String _tag;
        protected String _version;
        protected Boolean _trap;
        protected String _type;
        protected String _typeTrap;

        protected String _oid;
        protected String _item;
        /// <summary>
        /// Tag name before the first rename, read by callers through OldTag; only the Tag setter
        /// and the OldTag setter write it.
        /// </summary>
        private String _oldTag;
        /// <summary>
        /// When true, setters skip PropertyChanging and the OldTag capture but still raise
        /// PropertyChanged.
        /// </summary>
        protected Boolean _inUndoRedo;
        private Boolean _disposed;

        /// <summary>
        /// Leaves every field null, so the string getters return "" except Item; Clone builds on
        /// this constructor.
        /// </summary>
        public TagsGridSnmpItem() { }
        
        /// <summary>
        /// The URI is parsed once and its parts are copied straight into the fields, so no events
        /// fire and tagName keeps any leading "@".
        /// </summary>
        public TagsGridSnmpItem(String commURI, String tagName)
        {
            IDriverSnmpURI driverURI = new DriverSnmpURI(commURI);
            this._tag = tagName;
            this._version = driverURI.Version;
            this._trap = driverURI.Trap;
            this._type = driverURI.Type;
            this._typeTrap = driverURI.TypeTrap;
            this._oid = driverURI.Oid;
            this._item = driverURI.Item;
        }
        
        public String Tag
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                if (_tag != null)
                {
                    return _tag;
                }
                return "";
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Only one leading "@" is stripped, for example "@Pump1" becomes "Pump1" and "@@x"
                // becomes "@x"; value must be non-null for StartsWith.
                if (value.StartsWith("@"))
                {
                    value = value.Substring(1);
                }
                // The comparison runs after stripping, so setting "@A" when the tag is already "A"
                // raises nothing.
                if ((_tag != value))
                {
                    if ((_inUndoRedo == false))
                    {
                        SetChanging("Tag");
                        // OldTag is captured only while it is empty, so renames A to B to C keep A
                        // until OldTag is reset through its setter.
                        if (String.IsNullOrEmpty(_oldTag))
                        {
                            _oldTag = _tag;
                        }
                    }
                    _tag = value;
                    SetChanged("Tag");
                }
            }
        }

        public String Version
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                if ((_version != null))
                {
                    return _version;
                }
                return "";
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if ((_version != value))
                {
                    if ((_inUndoRedo == false))
                    {
                        SetChanging("Version");
                    }
                    _version = value;
                    SetChanged("Version");
                }
            }
        }

        public Boolean Trap
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this._trap;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if ((this._trap != value))
                {
                    if ((_inUndoRedo == false))
                    {
                        SetChanging("Trap");
                    }
                    this._trap = value;
                    SetChanged("Trap");
                }
            }
        }

        public String Type
        {
            get
            {
                if (_type != null)
                {
                    return this._type;
                }
                return "";
            }
            set
            {
                if ((this._type != value))
                {
                    if ((this._inUndoRedo == false))
                    {
                        this.SetChanging("Type");
                    }
                    _type = value;
                    SetChanged("Type");
                }
            }
        }

        public string TypeTrap
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                if ((_typeTrap != null))
                {
                    return _typeTrap;
                }
                return "";
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if ((_typeTrap != value))
                {
                    if ((_inUndoRedo == false))
                    {
                        SetChanging("TypeTrap");
                    }
                    _typeTrap = value;
                    SetChanged("TypeTrap");
                }
            }
        }

        public String Oid
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                if ((_oid != null))
                {
                    return _oid;
                }
                return "";
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if ((_oid != value))
                {
                    if (_inUndoRedo == false)
                    {
                        SetChanging("Oid");
                    }
                    _oid = value;
                    SetChanged("Oid");
                }
            }
        }

        /// <summary>
        /// Unlike the other string properties, Item returns the raw field and can be null.
        /// </summary>
        public String Item
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return _item;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if ((_item != value))
                {
                    if ((_inUndoRedo == false))
                    {
                        SetChanging("Item");
                    }
                    _item = value;
                    SetChanged("Item");
                }
            }
        }

        /// <summary>
        /// Written directly with no notifications, so callers can reset or restore the rename
        /// origin.
        /// </summary>
        public String OldTag
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return _oldTag;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                _oldTag = value;
            }
        }

        public Boolean InUndoRedo
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return _inUndoRedo;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                _inUndoRedo = value;
            }
        }

        
        #region Implementação das interfaces

        private PropertyChangingEventHandler _propertyChanging;

        /// <summary>
        /// Custom accessors keep the delegate in _propertyChanging so SetChanging and the
        /// Register/Unregister methods can reach it.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            add
            {
                PropertyChangingEventHandler handler;
                // Lock-free update: snapshot the delegate, build the combined one, and swap it in
                // only if the field still holds the snapshot; otherwise retry with the newer
                // value.
                PropertyChangingEventHandler other = _propertyChanging;
                do
                {
                    handler = other;
                    PropertyChangingEventHandler newHandler = (PropertyChangingEventHandler)System.Delegate.Combine(handler, value);
                    other = System.Threading.Interlocked.CompareExchange(ref _propertyChanging, newHandler, handler);
                }
                while ((object)other != (object)handler);
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            remove
            {
                PropertyChangingEventHandler handler;
                PropertyChangingEventHandler other = _propertyChanging;
                do
                {
                    handler = other;
                    // Delegate.Remove drops the last matching occurrence; the same
                    // compare-exchange retry keeps concurrent removals from being lost.
                    PropertyChangingEventHandler newHandler = (PropertyChangingEventHandler)System.Delegate.Remove(handler, value);
                    other = System.Threading.Interlocked.CompareExchange(ref _propertyChanging, newHandler, handler);
                }
                while ((object)other != (object)handler);
            }
        }

        /// <summary>
        /// Called by setters before the field changes, so handlers still read the old value.
        /// </summary>
        protected void SetChanging(String prop)
        {
            if ((this._propertyChanging != null))
            {
                this._propertyChanging(this, new PropertyChangingEventArgs(prop));
            }
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // While the application is being validated no handler is attached at all.
            if ((LogicalCompiler.ValidatingApplication == true))
            {
                return;
            }
            // Removing any handler with the same method first keeps repeated registrations from
            // stacking duplicate calls.
            if ((this._propertyChanging != null))
            {
                UnregisterOnPropertyChanging(handler);
            }
            this.PropertyChanging += handler;
        }

        /// <summary>
        /// Matches on Method only, not the target object, so handlers that share a method but
        /// belong to other instances are removed too.
        /// </summary>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if ((_propertyChanging != null))
            {
                // The invocation list is a snapshot array, so removing entries from the event does
                // not disturb this loop.
                System.Delegate[] invokeList = _propertyChanging.GetInvocationList();
                for (Int32 i = 0; (i < invokeList.Length); i++)
                {
                    if (invokeList[i].Method != handler.Method)
                    {
                        continue;
                    }
                    System.Delegate temp = invokeList[i];
                    PropertyChanging -= ((PropertyChangingEventHandler)(temp));
                }
            }
        }

        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            add
            {
                PropertyChangedEventHandler handler;
                PropertyChangedEventHandler other = _propertyChanged;
                do
                {
                    handler = other;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)System.Delegate.Combine(handler, value);
                    other = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newHandler, handler);
                }
                while ((object)other != (object)handler);
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            remove
            {
                PropertyChangedEventHandler handler;
                PropertyChangedEventHandler other = _propertyChanged;
                do
                {
                    handler = other;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)System.Delegate.Remove(handler, value);
                    other = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, newHandler, handler);
                }
                while ((object)other != (object)handler);
            }
        }

        /// <summary>
        /// Raised after the field is written, including during undo/redo.
        /// </summary>
        protected void SetChanged(String prop)
        {
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if ((LogicalCompiler.ValidatingApplication == true))
            {
                return;
            }
            // Same rule as RegisterOnPropertyChanging: drop any entry with the same method before
            // adding.
            if ((this._propertyChanged != null))
            {
                UnregisterOnPropertyChanged(handler);
            }
            this.PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if ((this._propertyChanged != null))
            {
                // Each matching entry is removed through the event accessor, which handles the
                // compare-exchange update.
                System.Delegate[] invokeList = _propertyChanged.GetInvocationList();
                for (Int32 i = 0; (i < invokeList.Length); i++)
                {
                    if ((invokeList[i].Method != handler.Method))
                    {
                        continue;
                    }
                    System.Delegate temp = invokeList[i];
                    PropertyChanged -= ((PropertyChangedEventHandler)(temp));
                }
            }
        }
        #endregion

        /// <summary>
        /// The copy goes through the setters; the new object has no subscribers, so nothing is
        /// raised. A tag name kept with a leading "@" from the constructor loses it here. The Tag
        /// setter also leaves _oldTag null, so OldTag is assigned after it. InUndoRedo is not
        /// copied.
        /// </summary>
        public object Clone()
        {
            return new TagsGridSnmpItem
            {
                Tag = this.Tag,
                Version = this.Version,
                Trap = this.Trap,
                Type= this.Type,
                TypeTrap = this.TypeTrap,
                Oid = this.Oid,
                Item = this.Item,
                OldTag = this.OldTag
            };
        }

        /// <summary>
        /// Parses the tag's stored URI and returns true at the first difference in Version, Type,
        /// Trap, Oid or TypeTrap; Tag and Item are not compared.
        /// </summary>
        public Boolean hasChangeConfig(ITag tag)
        {
            IDriverSnmpURI driverURI = new DriverSnmpURI(tag.Comm.ValueString);

            if (driverURI.Version.Equals(this.Version) == false)
            {
                return true;
            }

            if (driverURI.Type.Equals(this.Type) == false)
            {
                return true;
            }
            // This local shadows the Trap property; the comparison uses the parsed value against
            // this.Trap.
            Boolean Trap = driverURI.Trap;
            if (Trap.Equals(this.Trap) == false)
            {
                return true;
            }
            else if (driverURI.Oid.Equals(this.Oid) == false)
            {
                return true;
            }
            // All earlier checks matched, so the result depends only on TypeTrap, e.g. "a" vs "b"
            // returns true.
            return driverURI.TypeTrap.Equals(this.TypeTrap) == false;
        }

        /// <summary>
        /// Equal means same Tag, Version, Type, TypeTrap, Trap and Oid, read through the getters so
        /// null and "" match; Item and OldTag are ignored.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            TagsGridSnmpItem editGridItem = obj as TagsGridSnmpItem;
            if (editGridItem == null)
            {
                return false;
            }

            if (this.Tag.Equals(editGridItem.Tag) == false)
            {
                return false;
            }
            if (this.Version.Equals(editGridItem.Version) == false)
            {
                return false;
            }

            if (this.Type.Equals(editGridItem.Type) == false)
            {
                return false;
            }
            if (this.TypeTrap.Equals(editGridItem.TypeTrap) == false)
            {
                return false;
            }

            if (this.Trap.Equals(editGridItem.Trap) == false)
            {
                return false;
            }
            else if (this.Oid.Equals(editGridItem.Oid) == false)
            {
                return false;
            }
            return true;
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Runs the cleanup once and tells the runtime no finalizer call is needed for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls do nothing. Only the cleared string fields then
        /// read as ""; _item, _oldTag and _trap keep their values.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (_disposed != true)
            {
                if (disposing)
                {
                    _tag = null;
                    _version = null;
                    _type = null;
                    _typeTrap = null;
                    _oid = null;
                }
                _disposed = true;
            }
        }
        
    }
}
