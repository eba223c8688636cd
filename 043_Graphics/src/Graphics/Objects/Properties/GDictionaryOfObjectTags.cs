/*
 * Keeps a serializable list of name/value tag items for a graphic object and turns edits to those
 * items into PropertyChanging and PropertyChanged notifications named "Items", "ObjectTagValue" or
 * "UserObjectTags". After construction or deserialization, StartDic must run to attach the item
 * and collection handlers. ResetDic either replaces the list or overwrites matching values, with
 * InUndoRedo set so that "Items" changing notifications are held back meanwhile. Each structural
 * change also sends a name-to-value map to the tag picker. CompareTo serves as an equality test on
 * tag contents.
 */
namespace Graphics.Objects.Properties;

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using String = System.String;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using WPFHelpers.Collections;

[DataContract(Name = "GDictionaryOfObjectTags")]
public class GDictionaryOfObjectTags : INotifyPropertyChanged, INotifyPropertyChanging, IComparable
{
    public event GetGviewHandler? GetGviewEvent;
    public delegate GView GetGviewHandler();
    public GView? GetGview() => GetGviewEvent?.Invoke();
    /// <summary>
    /// Removes every subscribed handler whose Method equals the new handler's Method, whatever its
    /// target instance, then adds the new one, so each method is subscribed at most once.
    /// </summary>
    public void RegisterGetGviewEvent(GetGviewHandler handler)
    {
        if (GetGviewEvent != null)
        {
            var invocations = GetGviewEvent.GetInvocationList();
            for (int i = 0; i < invocations.Length; i++)
            {
                var invocation = invocations[i];
                if (invocation.Method == handler.Method)
                {
                    GetGviewEvent -= (GetGviewHandler)invocation;
                }
            }
            GetGviewEvent += handler;
        }
        else
            GetGviewEvent += handler;
    }
    public void UnregisterGetGviewEvent(GetGviewHandler handler)
    {
        if (GetGviewEvent != null)
        {
            var invocations = GetGviewEvent.GetInvocationList();
            for (int i = 0; i < invocations.Length; i++)
            {
                var invocation = invocations[i];
                if (invocation.Method == handler.Method)
                {
                    GetGviewEvent -= (GetGviewHandler)invocation;
                }
            }
        }
    }
    [DataMember(Name = "Items")]
    private PHIObservableCollectionWpf<ObjectTagItem>? _items;
    public PHIObservableCollectionWpf<ObjectTagItem> Items
    {
        // When the field is null, this returns a new empty collection that is not stored in the
        // field, so anything added to it is lost.
        get => _items ?? new PHIObservableCollectionWpf<ObjectTagItem>();
        set => _items = value;
    }
    /// <summary>
    /// Rebuilt from Items on every read, so callers get a snapshot that does not follow later
    /// edits.
    /// </summary>
    public Dictionary<string, string> Dic
    {
        get
        {
            // Entries with a null or empty name are skipped. If two items share a name, the first
            // one is kept.
            var ret = new Dictionary<string, string>();
            foreach (var item in Items)
            {
                if (!String.IsNullOrEmpty(item.Name))
                    ret.TryAdd(item.Name, item.Value);
            }

            return ret;
        }
    }
    /// <summary>
    /// The list starts with one blank item; no handlers are attached until StartDic is called.
    /// </summary>
    public GDictionaryOfObjectTags()
    {
        _items = new PHIObservableCollectionWpf<ObjectTagItem>
        {
            new ObjectTagItem()
        };
    }
    /// <summary>
    /// Also covers a null field, which can happen after deserialization because the constructor
    /// does not run then.
    /// </summary>
    public void StartDic()
    {
        if (_items is null)
        {
            _items = new PHIObservableCollectionWpf<ObjectTagItem>
            {
                new ObjectTagItem()
            };
        }

        foreach (var item in Items)
        {
            item.RegisterUpdateItemsEvent(Items_CollectionChanged);
            item.RegisterOnPropertyChanging(TagPropertiesChanging);
            item.RegisterOnPropertyChanged(TagPropertiesChanged);
        }

        Items.RegisterOnPropertyChanging(IdentificationPropertiesChanging);
        // Later additions are wired through Items_CollectionChanged1, which covers items added
        // after this loop.
        Items.CollectionChanged += Items_CollectionChanged1;
    }
    /// <summary>
    /// With changeExistingItems, only values change: for newItems [a=2] and existing [a=1, b=3],
    /// the result is [a=2, b=3], and names not already present are ignored. Otherwise the list is
    /// rebuilt from copies, and it ends up empty when newItems or obj is null.
    /// </summary>
    public void ResetDic(List<ObjectTagItem>? newItems, IGraphicObject? obj, bool changeExistingItems = false)
    {
        InUndoRedo = true;
        var tmp = new PHIObservableCollectionWpf<ObjectTagItem>();
        if (newItems != null)
        {
            if (changeExistingItems)
            {
                tmp = _items!;
                foreach (var x in newItems)
                {
                    var match = tmp.Find(o => o.Name == x.Name);
                    if (match is not null)
                        match.Value = x.Value;
                }
            }
            else
            {
                foreach (var item in newItems)
                {
                    if (obj is not null)
                        tmp.Add(new ObjectTagItem(item.Name, item.Value));
                }
            }
        }

        _items = tmp;
        InUndoRedo = false;

        // The list may be a new collection, so the handlers have to be attached again.
        StartDic();

        SetChanged("Items");
    }
    private void Items_CollectionChanged1(object? sender, NotifyCollectionChangedEventArgs e)
    {
        SetChanged("Items");
        // Callers set Updating to hold back "ObjectTagValue" during bulk changes while still
        // reporting "Items".
        if (!Updating)
            SetChanged("ObjectTagValue");

        if (e.Action == NotifyCollectionChangedAction.Add)
        {
            // Only the first entry of NewItems gets handlers attached.
            var item = e.NewItems![0] as ObjectTagItem;

            item!.RegisterUpdateItemsEvent(Items_CollectionChanged);
            item.RegisterOnPropertyChanging(TagPropertiesChanging);
            item.RegisterOnPropertyChanged(TagPropertiesChanged);
        }
    }
    /// <summary>
    /// Reattaches only the per-item handlers, not the collection-level ones that StartDic adds.
    /// </summary>
    public void SetEvents()
    {
        foreach (var item in Items)
        {
            item.RegisterUpdateItemsEvent(Items_CollectionChanged);
            item.RegisterOnPropertyChanging(TagPropertiesChanging);
            item.RegisterOnPropertyChanged(TagPropertiesChanged);
        }
    }
    /// <summary>
    /// Suppressed during ResetDic so that programmatic value writes are not reported as user edits.
    /// </summary>
    private void TagPropertiesChanging(object? sender, PropertyChangingEventArgs e)
    {
        if (!InUndoRedo)
        {
            SetChanging("Items");
        }
    }
    private void IdentificationPropertiesChanging(object? sender, PropertyChangingEventArgs e)
    {
        if (!InUndoRedo)
        {
            SetChanging("Items");
        }
    }
    /// <summary>
    /// A change to "Value" is reported as "ObjectTagValue", and any other property, such as a name,
    /// is reported as "UserObjectTags". Unlike the changing handlers, this one is not gated by
    /// InUndoRedo.
    /// </summary>
    private void TagPropertiesChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "Value")
        {
            SetChanged("ObjectTagValue");
        }
        else
            SetChanged("UserObjectTags");
    }
    /// <summary>
    /// Runs when an item raises its update-items event.
    /// </summary>
    private void Items_CollectionChanged()
    {
        SetChanged("Items");

        // Sends the current tags to the tag picker. Items with a null or empty name are left out,
        // and for a duplicate name the first item is kept, as in Dic.
        var tagsDic = new Dictionary<string, string>();

        foreach (var item in Items)
        {
            if (!String.IsNullOrEmpty(item.Name))
                tagsDic.TryAdd(item.Name, item.Value);
        }

        Editors.Controls.TagPicker.RaiseEvent(tagsDic);
    }
    private bool _InUndoRedo;
    /// <summary>
    /// The setter pushes the flag to every current item, so it needs a non-null _items; after
    /// Dispose it would throw.
    /// </summary>
    public bool InUndoRedo
    {
        get => _InUndoRedo;
        set
        {
            _InUndoRedo = value;

            foreach (var item in _items!)
            {
                item.InUndoRedo = _InUndoRedo;
            }
        }
    }
    private bool _Updating;
    public bool Updating
    {
        get => _Updating;
        set
        {
            _Updating = value;
        }
    }
    private bool disposedValue;
    #region Implementation of INotifyPropertyChanged
    public event PropertyChangedEventHandler? PropertyChanged;
    protected void SetChanged(string prop)
    {
        if (PropertyChanged == null) return;
        this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
    }
    /// <summary>
    /// Works like RegisterGetGviewEvent: a handler with the same Method is removed first, so
    /// repeated registration does not stack.
    /// </summary>
    public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
    {
        if (PropertyChanged == null)
        {
            PropertyChanged += handler;
            return;
        }
        else
        {
            UnregisterOnPropertyChanged(handler);
            PropertyChanged += handler;
            return;
        }
    }
    public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
    {
        if (PropertyChanged != null)
        {
            var invocations = PropertyChanged.GetInvocationList();
            for (int i = 0; i < invocations.Length; i++)
            {
                var invocation = invocations[i];
                if (invocation.Method == handler.Method)
                {
                    PropertyChanged -= (PropertyChangedEventHandler)invocation;
                }
            }
        }
    }
    public event PropertyChangingEventHandler? PropertyChanging;
    protected void SetChanging(string prop)
    {
        if (PropertyChanging is not null)
            PropertyChanging(this, new PropertyChangingEventArgs(prop));
    }
    public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
    {
        if (PropertyChanging == null)
        {
            PropertyChanging += handler;
            return;
        }
        else
        {
            UnregisterOnPropertyChanging(handler);
            PropertyChanging += handler;
            return;
        }
    }
    public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
    {
        if (PropertyChanging != null)
        {
            var invocations = PropertyChanging.GetInvocationList();
            for (int i = 0; i < invocations.Length; i++)
            {
                var invocation = invocations[i];
                if (invocation.Method == handler.Method)
                {
                    PropertyChanging -= (PropertyChangingEventHandler)invocation;
                }
            }
        }
    }
    #endregion

    #region Implementation of IComparable
    /// <summary>
    /// Returns 0 when the contents match and 1 for any difference, never a negative value, so it
    /// only tells equal from unequal. Named items are compared through other.Dic, where a duplicate
    /// name keeps its first value. An unnamed item matches any unnamed item in other that has an
    /// equal value.
    /// </summary>
    public int CompareTo(object? obj)
    {
        if (obj is not GDictionaryOfObjectTags other)
            return 1;

        // A different count means unequal before any item is examined.
        if (Items.Count != other.Items.Count)
            return 1;

        foreach (var item in Items)
        {
            if (String.IsNullOrEmpty(item.Name))
            {
                if (!other.Items.Any(o => String.IsNullOrEmpty(o.Name) && Equals(o.Value, item.Value)))
                    return 1;
                continue;
            }

            if (!other.Dic.ContainsKey(item.Name))
                return 1;

            if (!other.Dic[item.Name].Equals(item.Value))
                return 1;
        }

        return 0;
    }
    #endregion

    /// <summary>
    /// If the stream had no Items member, the field is still null here, so one blank item is
    /// restored to match a newly constructed instance. Handlers still need StartDic.
    /// </summary>
    [OnDeserialized]
    void OnDeserialized(StreamingContext context)
    {
        if (_items is not null) return;

        Items = new PHIObservableCollectionWpf<ObjectTagItem>
        {
            new ObjectTagItem()
        };
    }


    #region Dispose

    public void Dispose()
    {
        // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
    /// <summary>
    /// A call with disposing false only marks the instance as disposed. A full dispose detaches the
    /// collection and item handlers, nulls and clears the slots, and drops the list, after which
    /// Items yields empty temporary collections.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposedValue) return;

        if (!disposing)
        {
            disposedValue = true;
            return;
        }

        if (_items is not null)
        {
            // The collection-level handlers are detached before the slots are nulled and the list
            // is cleared, so that those edits are not reported as "Items" changes.
            _items.UnregisterOnPropertyChanging(IdentificationPropertiesChanging);
            _items.UnregisterOnCollectionChanged(Items_CollectionChanged1);

            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].UnregisterUpdateItemsEvent(Items_CollectionChanged);
                _items[i].UnregisterOnPropertyChanging(TagPropertiesChanging);
                _items[i] = null!;
            }
            _items.Clear();
            _items = null;
        }
        disposedValue = true;
    }

    #endregion
}
