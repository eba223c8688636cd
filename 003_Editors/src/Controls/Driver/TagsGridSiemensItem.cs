/*
 * Models one editable grid row for a Siemens driver tag: a tag name plus address, data type index,
 * simulation type index and item, which are parsed from a communication URI string by
 * DriverSiemensURI. Each setter raises PropertyChanging before a change and PropertyChanged after
 * it, but skips PropertyChanging while InUndoRedo is set. While InUndoRedo is clear, Tag also
 * records the first prior name in OldTag. Handlers are meant to be attached through the Register
 * methods, which first drop handlers that share the same target method. hasChangeConfig compares
 * the row with a tag's current Comm string, and Equals compares two rows by their connection
 * settings.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Threading;
    
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using Kernel.Logic;

#endregion

namespace Editors.Controls.Driver;

public class TagsGridSiemensItem : IDriverItem, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IDisposable
{
    public TagsGridSiemensItem()
    {
    }
    
    /// <summary>
    /// Copies the parsed URI parts straight into the fields, so construction raises no events and a
    /// leading '@' in tagName is kept, unlike in the Tag setter.
    /// </summary>
    public TagsGridSiemensItem(string commURI, string tagName)
	{
        _tag = tagName;

        IDriverSiemensURI commManager = new DriverSiemensURI(commURI);
        this._address = commManager.Address;
        this._dataTypeIndex = commManager.DataTypeIndex;
        this._simulationTypeIndex = commManager.SimulationTypeIndex;
        this._item = commManager.Item;
    }

	protected string _tag;
    public string Tag
    {
        // A null name reads as an empty string.
        get { return _tag ?? ""; }
        set
        {
            // One leading '@' is stripped before the comparison, so setting "@Motor1" when Tag is
            // already "Motor1" raises nothing.
            if (value.StartsWith('@'))
                value = value.Substring(1);
            if (_tag == value) return;
            if (_inUndoRedo == false)
            {
                SetChanging("Tag");
                // OldTag is filled only while it is empty, so renaming A to B and then to C leaves
                // OldTag as A.
                if (String.IsNullOrEmpty(_oldTag)) _oldTag = _tag;
            }
            _tag = value;
            // PropertyChanged still fires during undo/redo; only PropertyChanging and the OldTag
            // capture are skipped.
            SetChanged("Tag");
        }
    }

    protected string _address;
    public string Address
	{
		get { return _address ?? ""; }
		set
		{
			// Address raises PropertyChanging and PropertyChanged under "Address".
			if (value != _address) {
                if (_inUndoRedo == false)
                    SetChanging("Address");
                _address = value;
                SetChanged("Address");
			}
		}
	}

	protected int _dataTypeIndex;
	public int DataTypeIndex
	{
		get { return _dataTypeIndex; }
		set
		{
			if (_dataTypeIndex!=value) {
				if (_inUndoRedo == false)
					SetChanging("DataTypeIndex");
                _dataTypeIndex = value;
                SetChanged("DataTypeIndex");
			}
		}
	}

    protected int _simulationTypeIndex;
    public int SimulationTypeIndex
    {
        get { return _simulationTypeIndex; }
        set
        {
            if (_simulationTypeIndex!=value) {
                if (_inUndoRedo == false)
                    SetChanging("SimulationTypeIndex");
                _simulationTypeIndex = value;
                SetChanged("SimulationTypeIndex");
            }
        }
    }

	protected string _item;
	public string Item
	{
		// Unlike Tag and Address, Item can return null.
		get { return _item; }
		set
		{
			// Item raises PropertyChanging and PropertyChanged as "Item".
			if (_item!=value) {
				if (_inUndoRedo == false)
					SetChanging("Item");
                _item = value;
                SetChanged("Item");
			}
		}
	}

	private string _oldTag;
	/// <summary>
	/// Setting this to null or empty lets the next rename of Tag record a new prior name.
	/// </summary>
	public string OldTag
	{
		get { return _oldTag; }
		set { _oldTag = value; }
	}

	/// <summary>
	/// When true, setters still assign and raise PropertyChanged, but skip PropertyChanging.
	/// </summary>
	protected bool _inUndoRedo = false;
	public bool InUndoRedo {
		get { return _inUndoRedo; }
		set { _inUndoRedo = value; }
	}

    #region Miembros de INotifyPropertyChanging
    private PropertyChangingEventHandler? _propertyChanging;
    public event PropertyChangingEventHandler? PropertyChanging
    {
        add
        {
            // The loop retries Combine until CompareExchange finds the field unchanged since it
            // was read, so concurrent subscriptions don't overwrite each other's lists.
            PropertyChangingEventHandler? current = _propertyChanging;
            PropertyChangingEventHandler? comparand;
            PropertyChangingEventHandler? updated;
            do
            {
                comparand = current;
                updated = (PropertyChangingEventHandler?)Delegate.Combine(comparand, value);
                current = Interlocked.CompareExchange(ref _propertyChanging, updated, comparand);
            }
            while (comparand != current);
        }
        remove
        {
            PropertyChangingEventHandler? current = _propertyChanging;
            PropertyChangingEventHandler? comparand;
            PropertyChangingEventHandler? updated;
            do
            {
                comparand = current;
                // Removal uses the same retry loop as add, so a concurrent add isn't lost.
                updated = (PropertyChangingEventHandler?)Delegate.Remove(comparand, value);
                current = Interlocked.CompareExchange(ref _propertyChanging, updated, comparand);
            }
            while (comparand != current);
        }
	}

	protected void SetChanging(string prop)
	{
		// Called before the field is written, so handlers can still read the old value through the
		// getter.
		if (_propertyChanging != null)
			_propertyChanging(this, new PropertyChangingEventArgs(prop));
	}

	public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
	{
		// While LogicalCompiler.ValidatingApplication is set, nothing is subscribed.
		if (LogicalCompiler.ValidatingApplication) return;
		// Handlers whose target method matches are removed before the add, so registering twice
		// leaves one subscription. Because only Method is compared, the same method bound to
		// another instance is removed too.
		if (_propertyChanging != null)
			UnregisterOnPropertyChanging(handler);
		PropertyChanging += handler;
	}

    public void UnregisterOnPropertyChanging(PropertyChangingEventHandler? handler)
    {
        if (_propertyChanging != null)
        {
            // Walks a snapshot of the invocation list, so unsubscribing inside the loop doesn't
            // disturb the iteration.
            Delegate[] invocationList = _propertyChanging.GetInvocationList();
            for (int i = 0; i < invocationList.Length; i++)
            {
                Delegate @delegate = invocationList[i];
                if (@delegate.Method == handler.Method)
                {
                    PropertyChanging -= (PropertyChangingEventHandler)(object)@delegate;
                }
            }
        }
    }
    #endregion

    #region Miembros de INotifyPropertyChanged

    private PropertyChangedEventHandler? _propertyChanged;

    public event PropertyChangedEventHandler? PropertyChanged
    {
        add
        {
            PropertyChangedEventHandler? current = _propertyChanged;
            PropertyChangedEventHandler? comparand;
            PropertyChangedEventHandler? updated;
            do
            {
                comparand = current;
                updated = (PropertyChangedEventHandler?)Delegate.Combine(comparand, value);
                current = Interlocked.CompareExchange(ref _propertyChanged, updated, comparand);
            }
            while (comparand != current);
        }
        remove
        {
            PropertyChangedEventHandler? current = _propertyChanged;
            PropertyChangedEventHandler? comparand;
            PropertyChangedEventHandler? updated;
            do
            {
                comparand = current;
                updated = (PropertyChangedEventHandler?)Delegate.Remove(comparand, value);
                current = Interlocked.CompareExchange(ref _propertyChanged, updated, comparand);
            }
            while (comparand != current);
        }
    }

    protected void SetChanged(string prop)
	{
		// Called after the field is assigned, so handlers see the new value.
		if (_propertyChanged != null)
			_propertyChanged(this, new PropertyChangedEventArgs(prop));
	}

	public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
	{
		// Same rules as RegisterOnPropertyChanging: skipped during validation, and a prior handler
		// with the same method is replaced.
		if (LogicalCompiler.ValidatingApplication) return;
		if (_propertyChanged != null)
			UnregisterOnPropertyChanged(handler);
		PropertyChanged += handler;
	}

    public void UnregisterOnPropertyChanged(PropertyChangedEventHandler? handler)
    {
        if (_propertyChanged != null)
        {
            Delegate[] invocationList = _propertyChanged.GetInvocationList();
            for (int i = 0; i < invocationList.Length; i++)
            {
                Delegate @delegate = invocationList[i];
                if (@delegate.Method == handler.Method)
                {
                    PropertyChanged -= (PropertyChangedEventHandler)(object)@delegate;
                }
            }
        }
    }
    #endregion


    #region Miembros de ICloneable

		public object Clone()
		{
			// The copy carries Tag, Address, DataTypeIndex, SimulationTypeIndex, Item and OldTag;
			// InUndoRedo keeps its default, and no event handlers are copied.
			return new TagsGridSiemensItem() { Tag = Tag, Address = Address, DataTypeIndex = DataTypeIndex, SimulationTypeIndex = SimulationTypeIndex, Item = Item, OldTag = OldTag };
		}

		#endregion

		/// <summary>
		/// Reparses tag.Comm.ValueString and returns true on the first mismatch in address, data
		/// type index or simulation type index. Item and the tag name aren't compared.
		/// </summary>
		public bool hasChangeConfig(ITag tag)
		{
            string var_address = null;
            int var_dataTypeIndex = -1;
            int var_SimulationTypeIndex = -1;
            DriverSiemensURI commManager = new DriverSiemensURI(tag.Comm.ValueString);
            var_address = commManager.Address;
            var_dataTypeIndex = commManager.DataTypeIndex;
            var_SimulationTypeIndex = commManager.SimulationTypeIndex;
            // Address comparison is an ordinal, case-sensitive string equality.
            if (!var_address.Equals(Address)) return true;
            else if (!var_dataTypeIndex.Equals(DataTypeIndex)) return true;
            else if (!var_SimulationTypeIndex.Equals(SimulationTypeIndex)) return true;
			return false;
		}

		#region Miembros de Object
	/// <summary>
	/// Two rows are equal when Address, DataTypeIndex and SimulationTypeIndex match; Tag, Item and
	/// OldTag are ignored, so rows with different names but the same settings count as equal.
	/// </summary>
	public override bool Equals(object obj)
	{
		TagsGridSiemensItem gi = obj as TagsGridSiemensItem;
		if (gi == null) return false;
        else if (!Address.Equals(gi.Address)) return false;
        else if (!DataTypeIndex.Equals(gi.DataTypeIndex)) return false;
        else if (!SimulationTypeIndex.Equals(gi.SimulationTypeIndex)) return false;
        return true;
	}
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
	#endregion

	#region Miembros de IDisposable
	public void Dispose()
	{
		// The finalizer is suppressed because cleanup only clears managed fields.
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	private bool _disposed = false;
	protected virtual void Dispose(bool disposing)
	{
		// After a disposing call, further calls do nothing.
		if (_disposed) return;
		if (disposing)
		{
			// Clearing these fields makes the Tag and Address getters return empty strings
			// afterwards.
			_tag = null;
			_address = null;
			_disposed = true;
		}
	}
	#endregion
}
