/*
 * Holds one row of a driver tag grid: a tag name plus communication settings read from a URI
 * string through DriverABURI, with property-change notices for the editor. Most setters raise
 * PropertyChanging before storing a new value and PropertyChanged after it; while InUndoRedo is
 * true the changing notice is skipped but the changed notice still fires. The first rename made
 * outside undo/redo keeps the earlier name in OldTag. hasChangeConfig compares the item with the
 * settings parsed from a tag's stored comm string, and Equals compares two items on address, type
 * indices and quantity.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.Helpers.Drivers;

namespace Editors.Controls.Driver
{
    /// <summary>
    /// Classe responsável por armazenar os dados de uma tag em memória, por meio da interface INPC, usada no Editors.
    /// </summary>
    public class TagsGridABItem : IDriverItem, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IDisposable
    {
        protected string _tag;
        protected string _address;
        protected int _tagTypeIndex;
        protected int _simulationTypeIndex;
        protected string _item;
        /// <summary>
        /// Name the tag had before the first rename made outside undo/redo; later renames keep it
        /// until OldTag is set again.
        /// </summary>
        string oldTag;
        /// <summary>
        /// When true, the notifying setters skip PropertyChanging but still raise PropertyChanged.
        /// </summary>
        protected bool _inUndoRedo;
        protected bool _isABLegacy;
        /// <summary>
        /// Stored as text; the Quantity setter only stores text that int.TryParse accepts.
        /// </summary>
        protected string _quantity;
        #region INotifyPropertyChanging

        /// <summary>
        /// INotifyPropertyChanging event
        /// </summary>
        private PropertyChangingEventHandler propertyChanging;
        /// <summary>
        /// The accessors update the handler field without a lock: each pass builds a new delegate
        /// list from the value read and publishes it only if the field still holds that value.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler oldHandler;
                PropertyChangingEventHandler curHandler = propertyChanging;

                do
                {
                    oldHandler = curHandler;
                    PropertyChangingEventHandler newHandler = (PropertyChangingEventHandler)Delegate.Combine(oldHandler, value);
                    // CompareExchange returns the value it found; if another thread replaced the
                    // list in the meantime this differs from oldHandler and the loop retries with
                    // the newer list.
                    curHandler = Interlocked.CompareExchange(ref propertyChanging, newHandler, oldHandler);
                }
                while (curHandler != oldHandler);
            }

            remove
            {

                PropertyChangingEventHandler oldHandler;
                PropertyChangingEventHandler curHandler = propertyChanging;

                do
                {
                    oldHandler = curHandler;
                    // If value is not in the list, Delegate.Remove returns the list unchanged and
                    // the exchange simply stores the same list.
                    PropertyChangingEventHandler newHandler = (PropertyChangingEventHandler)Delegate.Remove(oldHandler, value);
                    curHandler = Interlocked.CompareExchange(ref propertyChanging, newHandler, oldHandler);
                }
                while (curHandler != oldHandler);
            }
        }

        /// <summary>
        /// Sets the PropertyChanging event.
        /// </summary>
        /// <param name="prop">Property in String format to be applied on PropertyChanging.</param>
        protected void SetChanging(String prop)
        {
            // Handlers run synchronously on the calling thread, so they see the old value before
            // the setter stores the new one.
            if (propertyChanging != null)
                propertyChanging(this, new PropertyChangingEventArgs(prop));
        }

        /// <summary>
        /// Register TargetClass on OnPropertyChanging event handler.
        /// </summary>
        /// <param name="handler">The event handler.</param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // While the application is being validated the handler is not attached at all and
            // receives no notices.
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (propertyChanging != null)
            {
                // Removing a matching handler first means registering the same handler twice
                // leaves one subscription, not two.
                UnregisterOnPropertyChanging(handler);
            }

            PropertyChanging += handler;

        }

        /// <summary>
        /// Unregister TargetClass on OnPropertyChanging event handler.
        /// </summary>
        /// <param name="handler">The event handler.</param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (propertyChanging != null)
            {
                var invokeList = propertyChanging.GetInvocationList();

                for (int i = 0; i < invokeList.Length; ++i)
                {
                    Delegate d = invokeList[i];
                    // Handlers are matched by method only, not by target instance, and the loop
                    // stops after the first match.
                    if (d.Method == handler.Method)
                    {
                        PropertyChanging -= (PropertyChangingEventHandler)d;
                        break;
                    }
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// INotifyPropertyChanged event
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;
        /// <summary>
        /// Same lock-free add and remove scheme as the PropertyChanging event above.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler curHandler = propertyChanged;

                do
                {
                    oldHandler = curHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
                    curHandler = Interlocked.CompareExchange(ref propertyChanged, newHandler, oldHandler);
                }
                while (curHandler != oldHandler);
            }

            remove
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler curHandler = propertyChanged;

                do
                {
                    oldHandler = curHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);
                    curHandler = Interlocked.CompareExchange(ref propertyChanged, newHandler, oldHandler);
                }
                while (curHandler != oldHandler);
            }
        }

        /// <summary>
        /// Sets the PropertyChanged event.
        /// </summary>
        /// <param name="prop">Property in String format to be applied on PropertyChanged.</param>
        protected void SetChanged(String prop)
        {
            // Raised after the field is stored, so handlers read the new value.
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Register TargetClass on OnPropertyChanged event handler.
        /// </summary>
        /// <param name="handler">The event handler.</param>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Skipped during application validation, as for RegisterOnPropertyChanging.
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (propertyChanged != null)
            {
                // Keeps at most one subscription per handler method, as on the changing side.
                UnregisterOnPropertyChanged(handler);
            }

            PropertyChanged += handler;

        }

        /// <summary>
        /// Unregister TargetClass on OnPropertyChanged event handler.
        /// </summary>
        /// <param name="handler">The event handler.</param>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (propertyChanged != null)
            {
                var invokeList = propertyChanged.GetInvocationList();
                for (int i = 0; i < invokeList.Length; ++i)
                {
                    Delegate d = invokeList[i];
                    if (d.Method == handler.Method)
                    {
                        PropertyChanged -= (PropertyChangedEventHandler)d;
                        break;
                    }
                }
            }
        }
        #endregion

        public TagsGridABItem()
        {

        }

        /// <summary>
        /// Fields are set directly rather than through the setters, so no notices are raised and
        /// OldTag stays null; a tagName starting with @ is kept as given.
        /// </summary>
        public TagsGridABItem(string commURI, string tagName)
        {
            IDriverABURI commANDB = new Kernel.Helpers.Drivers.DriverABURI(commURI);
            this._tag = tagName;
            this._item = commANDB.Item;
            this._address = commANDB.Address;
            this._tagTypeIndex = commANDB.TagTypeIndex;
            this._simulationTypeIndex = commANDB.SimulationTypeIndex;
            this._isABLegacy = commANDB.IsABLegacy;
            this._quantity = commANDB.Quantity;
        }

        public string Tag
        {
            get
            {
                // A null name reads as an empty string.
                return _tag != null ? this._tag : "";
            }

            set
            {
                /* O nome não pode começar com @ */
                if (value.StartsWith("@"))
                {
                    // Only one leading @ is removed: "@@A" is stored as "@A". value must not be
                    // null, since StartsWith is called on it.
                    String newValue = value.Substring(1);
                    value = newValue;
                }

                // The comparison uses the stripped text, so setting "@X" when the name is already
                // "X" does nothing.
                if (_tag != value)
                {
                    if (!_inUndoRedo)
                    {
                        SetChanging("Tag");

                        // Captured only when empty: after renames A to B to C, oldTag is still A.
                        // If the previous name was null, oldTag stays null and the next rename
                        // captures again.
                        if (string.IsNullOrEmpty(oldTag))
                            oldTag = _tag;
                    }

                    this._tag = value;
                    SetChanged("Tag");
                }
            }
        }
        public string Address
        {
            // A null address reads as an empty string.
            get { return _address != null ? this._address : ""; }
            set
            {
                if (_address != value)
                {
                    //Caso o Tag esteja criando e enquanto estiver no Undo Redo não pode ter esse tratamento
                    if (!_inUndoRedo)
                        SetChanging("Address");
                    _address = value;
                    SetChanged("Address");
                }
            }
        }

        public int TagTypeIndex
        {
            get { return this._tagTypeIndex; }
            set
            {
                if (_tagTypeIndex != value)
                {
                    if (!_inUndoRedo)
                        SetChanging("TagTypeIndex");
                    _tagTypeIndex = value;
                    SetChanged("TagTypeIndex");
                }

            }
        }

        public bool IsArray
        {
            get
            {
                // Derived from the address text: "N7:0[10] " trims to "N7:0[10]", which ends with
                // ] and yields true.
                return Address.TrimEnd().EndsWith("]");
            }
        }

        public int SimulationTypeIndex
        {
            get { return this._simulationTypeIndex; }
            set
            {
                if (_simulationTypeIndex != value)
                {
                    if (!_inUndoRedo)
                        SetChanging("SimulationTypeIndex");
                    _simulationTypeIndex = value;
                    SetChanged("SimulationTypeIndex");
                }

            }
        }

        /// <summary>
        /// Unlike the other settings, this setter raises neither PropertyChanging nor
        /// PropertyChanged.
        /// </summary>
        public bool IsABLegacy
        {
            get
            {
                return this._isABLegacy;
            }

            set
            {
                if (_isABLegacy != value)
                {
                    _isABLegacy = value;
                }
            }
        }

        public String Quantity
        {
            get
            {
                // Null or empty quantity reads as "1".
                if (!String.IsNullOrEmpty(_quantity))
                    return _quantity;
                return "1";
            }
            set
            {
                // Compared with the stored text, not the getter, so setting "1" while the field is
                // empty counts as a change.
                if (_quantity != value)
                {
                    // Ignora valores que não sejam numéricos.
                    int n = 0;
                    // Non-numeric text such as "abc" and null are dropped without notice; signed
                    // values such as "-3" and surrounding spaces pass int.TryParse and are stored
                    // as given.
                    if (int.TryParse(value, out n))
                    {
                        if (!_inUndoRedo)
                            SetChanging("Quantity");

                        _quantity = value;

                        SetChanged("Quantity");
                    }
                }
            }
        }

        /// <summary>
        /// Unlike Tag and Address, a null item is returned as null.
        /// </summary>
        public string Item
        {
            get
            {
                return _item;
            }

            set
            {
                if (_item != value)
                {
                    // Both the changing and the changed notices use the name "Item".
                    if (!_inUndoRedo) SetChanging("Item");
                    _item = value;
                    SetChanged("Item");
                }
            }
        }

        /// <summary>
        /// Setting this, for instance to null, lets the next rename capture the current name again.
        /// </summary>
        public string OldTag
        {
            get
            {
                return oldTag;
            }
            set
            {
                oldTag = value;
            }
        }

        /// <summary>
        /// Set by the caller around undo/redo so that reapplied values do not raise
        /// PropertyChanging.
        /// </summary>
        public bool InUndoRedo
        {
            get
            {
                return _inUndoRedo;
            }
            set
            {
                _inUndoRedo = value;
            }
        }

        /// <summary>
        /// Values are copied through the getters and setters, so the copy holds normalized values:
        /// a null address becomes "", an empty quantity becomes "1", and a name with a leading @
        /// loses it. OldTag is assigned last, so it replaces whatever the Tag setter captured.
        /// </summary>
        public object Clone()
        {
            // Assigning through the setters raises notifications on the new object. Since it has
            // no listeners yet, none are delivered.
            return new TagsGridABItem() { Tag = Tag, Address = Address, TagTypeIndex = TagTypeIndex, SimulationTypeIndex = SimulationTypeIndex, IsABLegacy = IsABLegacy, Quantity = Quantity, Item = Item, OldTag = OldTag };
        }

        /// <summary>
        /// Parses the tag's stored comm string and returns true at the first setting that differs;
        /// the tag name and Item are not compared.
        /// </summary>
        public bool hasChangeConfig(ITag tag)
        {
            Kernel.Helpers.IDriverABURI commANDB = new Kernel.Helpers.Drivers.DriverABURI(tag.Comm.ValueString);

            if (!commANDB.Address.Equals(Address))
                return true;

            if (!commANDB.TagTypeIndex.Equals(TagTypeIndex))
                return true;

            if (!commANDB.SimulationTypeIndex.Equals(SimulationTypeIndex))
                return true;

            if (!commANDB.IsABLegacy.Equals(IsABLegacy))
                return true;

            if (!commANDB.Quantity.Equals(Quantity))
                return true;

            return false;
        }

        /// <summary>
        /// Tag, Item and IsABLegacy are ignored, so two rows with different names but the same
        /// settings are equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            TagsGridABItem column = obj as TagsGridABItem;
            // If parameter is null return false.
            if (column == null)
            {
                return false;
            }

            // Compares through the getters, so a null address equals an empty one and an empty
            // quantity equals "1".
            if (!this.Address.Equals(column.Address))
            {
                return false;
            }

            if (!this.TagTypeIndex.Equals(column.TagTypeIndex))
            {
                return false;
            }

            if (!this.SimulationTypeIndex.Equals(column.SimulationTypeIndex))
            {
                return false;
            }

            return this.Quantity.Equals(column.Quantity);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region IDisposable

        /// <summary>
        /// SuppressFinalize tells the runtime not to call a finalizer for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        bool disposed = false;

        /// <summary>
        /// Only the disposing path clears data; afterwards Tag and Address read as "". The flag
        /// makes repeated calls do nothing, while event subscriptions and the other fields are left
        /// as they were.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    _tag = null;
                    _address = null;
                    disposed = true;
                }
            }
        }
        #endregion
    }
}
