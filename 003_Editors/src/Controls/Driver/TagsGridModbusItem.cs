/*
 * Holds one Modbus tag row for an editable grid: tag name, address, IO index, type index, length
 * and item. It is built from, and compared against, a comm URI string parsed by DriverModbusURI.
 * The grid edits DisplayAddress and DisplayLength, which keep whatever was typed and validate it,
 * and only copy valid input into Address or Length. Validation failures are kept and reported per
 * column through IDataErrorInfo. Address and Length push their values back into the display
 * properties, and inequality checks stop the two sides calling each other endlessly. Setters raise
 * PropertyChanging before a change, unless InUndoRedo is set, and PropertyChanged after it.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using WPFHelpers.Validation;


namespace Editors.Controls.Driver
{
    public class TagsGridModbusItem : IDriverItem, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IDisposable, IDataErrorInfo
    {
        /// <summary>
        /// Tag name; starts as "" so the first rename records "" rather than null in OldTag.
        /// </summary>
        private string _tag;
        /// <summary>
        /// Name the tag had before its first rename; recorded once by the Tag setter while it is
        /// null or empty.
        /// </summary>
        private string _oldTag;
        private string _item;
        /// <summary>
        /// When true, setters skip SetChanging and Tag skips recording OldTag, but PropertyChanged
        /// is still raised. It is reachable both directly and through InUndoRedo.
        /// </summary>
        public bool _inUndoRedo;
        private string _address;
        private int _IOIndex;
        private int _TypeIndex;
        private int _length;
        /// <summary>
        /// Error text returned by the IDataErrorInfo indexer for DisplayAddress; "" means no error.
        /// </summary>
        private string _errDisplayAddress;
        private string _errDisplayLength;
        /// <summary>
        /// Last length typed in the grid, kept even when invalid; Length only follows it when
        /// validation passes.
        /// </summary>
        private int _displayLength;
        private string _displayAddress;
        private PropertyChangedEventHandler PropertyChangedEvent;
        private PropertyChangingEventHandler PropertyChangingEvent;
        private Boolean disposed = false;

        #region constructor

        public TagsGridModbusItem()
        {
            _tag = "";
            _errDisplayAddress = "";
            _errDisplayLength = "";
        }

        /// <summary>
        /// Fills every field from the parsed URI. The display fields start equal to Address and
        /// Length and are not validated here, so both error strings start empty.
        /// </summary>
        public TagsGridModbusItem(string commURI, string tagName)
        {
            _errDisplayAddress = "";
            _errDisplayLength = "";
            _tag = tagName;

            //parse commURI
            IDriverModbusURI commConfig = new DriverModbusURI(commURI);
            _address = commConfig.Address;
            _IOIndex = commConfig.IOIndex;
            _TypeIndex = commConfig.TypeIndex;
            _length = commConfig.Length;
            _item = commConfig.Item;
            // Read through the properties just assigned, so the display values start equal to the
            // parsed values.
            _displayLength = Length;
            _displayAddress = Address;
        }

        #endregion constructor

        #region tag
        public string Tag
        {
            get { return _tag; }
            set
            {
                if (_tag != value)
                {
                    // During undo/redo, no changing notification is sent and OldTag is not
                    // touched, so replaying a rename keeps the name recorded first.
                    if (_inUndoRedo == false)
                    {
                        SetChanging("Tag");
                        if (string.IsNullOrEmpty(_oldTag))
                            OldTag = _tag;
                    }
                    _tag = value;
                    SetChanged("Tag");
                }
            }
        }
        #endregion tag

        #region oldTag
        public string OldTag
        {
            get { return _oldTag; }
            set { _oldTag = value; }
        }
        #endregion oldTag

        #region item
        public string Item
        {
            get { return _item; }
            set
            {
                if (_item != value)
                {
                    _item = value;
                    SetChanged("Item");
                }
            }
        }
        #endregion item

        #region display Address
        public string DisplayAddress
        {
            get
            {
                return _displayAddress;
            }
            set
            {
                // _displayAddress is stored before Address is assigned. When the Address setter
                // then compares DisplayAddress with the same value, it finds them equal and does
                // not call back into this setter.
                if (_displayAddress != value)
                {
                    DriverModbusAddressValidationRules vr = new DriverModbusAddressValidationRules();
                    // Bit addresses are only allowed for IOIndex 3 with TypeIndex 0; any other
                    // combination validates without AcceptBit.
                    if (IOIndex == 3 && TypeIndex == 0)
                    {
                        vr.AcceptBit = true;
                    }
                    ValidationResult valres = vr.Validate(value, System.Threading.Thread.CurrentThread.CurrentCulture);
                    // The typed text is kept even when invalid, so the grid keeps showing it
                    // beside the error.
                    _displayAddress = value;
                    if (valres.IsValid)
                    {
                        // On valid input Address follows the display value; on invalid input
                        // Address keeps its last valid value.
                        if (Address != value)
                        {
                            Address = value;
                        }
                        _errDisplayAddress = "";
                    }
                    else
                    {
                        // This message is what the grid shows for DisplayAddress through
                        // IDataErrorInfo. It stays set until a valid address is entered.
                        _errDisplayAddress = valres.ErrorContent.ToString();
                    }
                    SetChanged("DisplayAddress");
                }
            }
        }

        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                // An assignment from code also updates DisplayAddress, which runs the address
                // validation rules on the new value.
                if (_address != value)
                {
                    if (_inUndoRedo == false)
                        SetChanging("Address");
                    _address = value;
                    if (DisplayAddress != value)
                        DisplayAddress = _address;
                    SetChanged("Address");
                }
                // Runs even when the value is unchanged, so assigning Address always clears the
                // display address error.
                _errDisplayAddress = "";
            }
        }
        #endregion display Address

        #region iOIndex
        public int IOIndex
        {
            get { return _IOIndex; }
            set
            {
                if (_IOIndex != value)
                {
                    if (_inUndoRedo == false)
                        SetChanging("IOIndex");
                    _IOIndex = value;
                    // Re-applies the address through DisplayAddress so it is checked again under
                    // the new IOIndex. The setter skips this when the display value already equals
                    // Address.
                    DisplayAddress = Address;
                    // IOIndex 0 and 1 take no bit part and only TypeIndex 0. For example,
                    // "40001.3" is cut to "40001"; if that passes validation, Address becomes
                    // "40001" too.
                    if (IOIndex == 0 || IOIndex == 1)
                    {
                        if (Address.Contains("."))
                        {
                            DisplayAddress = Address.Split('.')[0];
                        }
                        if (_TypeIndex != 0)
                        {
                            // The backing fields are written directly, so no PropertyChanging is
                            // raised for TypeIndex or Length and no PropertyChanged for Length.
                            // Only TypeIndex and DisplayLength are announced.
                            _TypeIndex = 0;
                            _length = 1;
                            _displayLength = 1;
                            SetChanged("TypeIndex");
                            SetChanged("DisplayLength");
                        }
                    }
                    // Always raised, because TypeIsEnabled depends on IOIndex.
                    SetChanged("TypeIsEnabled");
                    SetChanged("IOIndex");
                }
            }
        }
        #endregion iOIndex

        #region TypeIndex
        public int TypeIndex
        {
            get { return _TypeIndex; }
            set
            {
                if (_TypeIndex != value)
                {
                    if (_inUndoRedo == false)
                        SetChanging("TypeIndex");
                    _TypeIndex = value;
                    SetChanged("TypeIndex");
                }
            }
        }
        #endregion TypeIndex

        #region type enabled
        /// <summary>
        /// False exactly for the IOIndex values (0 and 1) where the IOIndex setter forces TypeIndex
        /// to 0.
        /// </summary>
        public bool TypeIsEnabled
        {
            get
            {
                if (IOIndex == 1)
                {
                    return false;
                }
                else if (IOIndex == 0)
                {
                    return false;
                }

                return true;
            }
        }
        #endregion type enabled

        #region Length
        public int Length
        {
            get { return _length; }
            set
            {
                if (_length != value)
                {
                    if (_inUndoRedo == false)
                        SetChanging("Length");
                    _length = value;
                    // Keeps DisplayLength in step; DisplayLength validates the value and does not
                    // write back, because Length already holds it.
                    if (DisplayLength != value)
                        DisplayLength = value;
                    SetChanged("Length");
                }
                // Like Address, this clears the length error on every assignment, changed or not.
                _errDisplayLength = "";
            }
        }
        #endregion Length

        #region display length
        public int DisplayLength
        {
            get
            {
                return _displayLength;
            }
            set
            {
                if (_displayLength != value)
                {
                    // Any integer of at least 1 is accepted. For example, typing 0 stores 0 for
                    // display, leaves Length unchanged and sets the error message.
                    IntegerValidationRules vr = new WPFHelpers.Validation.IntegerValidationRules() { min = 1 };
                    ValidationResult valres = vr.Validate(value, System.Threading.Thread.CurrentThread.CurrentCulture);
                    _displayLength = value;
                    if (valres.IsValid)
                    {
                        if (Length != value)
                        {
                            Length = value;
                        }
                        _errDisplayLength = "";
                    }
                    else
                    {
                        _errDisplayLength = valres.ErrorContent.ToString();
                    }
                    SetChanged("DisplayLength");
                }
            }
        }

        #endregion display length

        #region undo redo
        public bool InUndoRedo
        {
            get { return _inUndoRedo; }
            set { _inUndoRedo = value; }
        }
        #endregion undo redo


        /// <summary>
        /// Returns true when the address, IO index, type index or length parsed from the tag's comm
        /// string differs from this row; Item is not compared. Address is compared with
        /// string.Equals, which is case-sensitive, so "40001" and "040001" count as different.
        /// </summary>
        public bool hasChangeConfig(Kernel.Tag.ITag tag)
        {
            int TagIOIndex;
            int TagLength;
            int TagTypeIndex;
            String TagAddress;

            DriverModbusURI commConfig = new DriverModbusURI(tag.Comm.ValueString);
            TagAddress = commConfig.Address;
            TagIOIndex = commConfig.IOIndex;
            TagLength = commConfig.Length;
            TagTypeIndex = commConfig.TypeIndex;

            if (!TagAddress.Equals(this.Address))
                return true;
            if (!TagIOIndex.Equals(this.IOIndex))
                return true;
            if (!TagTypeIndex.Equals(this.TypeIndex))
                return true;
            if (!TagLength.Equals(this.Length))
                return true;

            return false;
        }

        /// <summary>
        /// Initializer order matters. Address is set before IOIndex because the IOIndex setter
        /// reads Address. TypeIndex comes after IOIndex so the copied value replaces any reset
        /// IOIndex makes. OldTag comes last because setting Tag on the new object records an OldTag
        /// of "".
        /// </summary>
        public object Clone()
        {
            var newObj = new TagsGridModbusItem
            {
                Tag = this.Tag,
                Address = this.Address,
                IOIndex = this.IOIndex,
                TypeIndex = this.TypeIndex,
                Length = this.Length,
                Item = this.Item,
                OldTag = this.OldTag,
            };

            return newObj;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free subscribe: combine with the current delegate and publish with
            // CompareExchange. If another thread swapped the delegate in between, retry with the
            // delegate it installed.
            add
            {
                var eventHandler = PropertyChangedEvent;
                PropertyChangedEventHandler prevEventHandler;
                do
                {
                    prevEventHandler = eventHandler;
                    eventHandler = (PropertyChangedEventHandler)Delegate.Combine(prevEventHandler, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref PropertyChangedEvent, eventHandler, prevEventHandler);
                } while (eventHandler != prevEventHandler);
            }
            // Same retry loop as add, using Delegate.Remove; removing a handler that is not
            // subscribed leaves the list unchanged.
            remove
            {
                var eventHandler = PropertyChangedEvent;
                PropertyChangedEventHandler prevEventHandler;
                do
                {
                    prevEventHandler = eventHandler;
                    eventHandler = (PropertyChangedEventHandler)Delegate.Remove(prevEventHandler, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref PropertyChangedEvent, eventHandler, prevEventHandler);
                } while (eventHandler != prevEventHandler);
            }
        }
        /// <summary>
        /// Raises PropertyChanged for the named property; with no subscribers it does nothing.
        /// </summary>
        protected void SetChanged(string prop)
        {
            if (PropertyChangedEvent != null)
            {
                PropertyChangedEvent(this, new PropertyChangedEventArgs(prop));
            }
        }


        /// <summary>
        /// Subscribes nothing while LogicalCompiler.ValidatingApplication is true. Otherwise it
        /// first removes any subscribed delegate with the same method, so registering the same
        /// handler twice leaves one subscription.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {

            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return;
            if (PropertyChangedEvent != null)
                UnregisterOnPropertyChanged(handler);
            PropertyChanged += handler;
        }
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // NOTE :: This only works if you do not lambda-ize the method.
            if (PropertyChangedEvent != null)
            {
                var invocations = PropertyChangedEvent.GetInvocationList();
                // avoid foreach to reduce allocations; avoid LINQ here! :)
                for (int i = 0; i < invocations.Length; i++)
                {
                    var list = invocations[i];
                    // Matches on Method alone, not Target, so the same method bound to a different
                    // object is removed as well.
                    if (list.Method == handler.Method)
                        PropertyChanged -= (PropertyChangedEventHandler)list;
                }
            }
        }
        #endregion

        #region INotifyPropertyChanging Members

        /// <summary>
        /// Accessors use the same compare-and-swap retry loop as PropertyChanged.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                var eventHandler = PropertyChangingEvent;
                PropertyChangingEventHandler prevEventHandler;
                do
                {
                    prevEventHandler = eventHandler;
                    eventHandler = (PropertyChangingEventHandler)Delegate.Combine(prevEventHandler, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref PropertyChangingEvent, eventHandler, prevEventHandler);
                } while (eventHandler != prevEventHandler);
            }
            remove
            {
                var eventHandler = PropertyChangingEvent;
                PropertyChangingEventHandler prevEventHandler;
                do
                {
                    prevEventHandler = eventHandler;
                    eventHandler = (PropertyChangingEventHandler)Delegate.Remove(prevEventHandler, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref PropertyChangingEvent, eventHandler, prevEventHandler);
                } while (eventHandler != prevEventHandler);
            }
        }
        /// <summary>
        /// Raised by setters before the backing field changes, so listeners can still read the old
        /// value.
        /// </summary>
        protected void SetChanging(string prop)
        {
            if (PropertyChangingEvent != null)
            {
                PropertyChangingEvent(this, new PropertyChangingEventArgs(prop));
            }
        }


        /// <summary>
        /// Same rules as RegisterOnPropertyChanged: skipped during application validation, and a
        /// prior subscription of the same method is removed first.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return;

            if (PropertyChangingEvent != null)
                UnregisterOnPropertyChanging(handler);
            PropertyChanging += handler;
        }
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // NOTE :: This only works if you do not lambda-ize the method.
            if (PropertyChangingEvent != null)
            {
                var invocations = PropertyChangingEvent.GetInvocationList();
                // avoid foreach to reduce allocations; avoid LINQ here! :)
                for (int i = 0; i < invocations.Length; i++)
                {
                    var list = invocations[i];
                    if (list.Method == handler.Method)
                        PropertyChanging -= (PropertyChangingEventHandler)list;
                }
            }
        }
        #endregion

        #region IDataErrorInfo Members

        /// <summary>
        /// No whole-row error is reported; errors come only from the per-column indexer.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Only DisplayAddress and DisplayLength can report errors, using the messages stored by
        /// their setters; every other column gets "".
        /// </summary>
        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                if (columnName == "DisplayAddress")
                {
                    return _errDisplayAddress;
                }
                else if (columnName == "DisplayLength")
                {
                    return _errDisplayLength;
                }
                else
                    return "";
            }
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// With disposing true, the string fields are set to null, so Tag, Address, Item and OldTag
        /// read null afterwards. The disposed flag turns any later call into a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Protect from being called multiple times.
                if (disposing)
                {
                    _address = null;
                    _errDisplayAddress = null;
                    _errDisplayLength = null;
                    _item = null;
                    _oldTag = null;
                    _tag = null;
                }

                disposed = true;
            }
        }
        #endregion
    }

}
