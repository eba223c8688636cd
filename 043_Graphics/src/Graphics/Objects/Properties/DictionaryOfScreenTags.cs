/*
 * Keeps an editable, serialized list of screen tags, each a name and type with an on-change
 * script, and tries to keep one blank row at the end for new entries. After construction or
 * deserialization, StartDic or SetEvents must run to subscribe this object to each row's change
 * events; later rows are wired as the collection reports them. Row edits and collection changes
 * are re-raised as PropertyChanging and PropertyChanged for "Items". Whenever a row signals an
 * update, a name-to-type map is rebuilt and published to the tag picker and the autocomplete
 * configuration.
 */
namespace Graphics.Objects.Properties
{
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System;
    using System.Runtime.Serialization;
    using System.Collections.Specialized;
    using Editors.Controls;
    using ConfigSuite.Configuration;
    using System.Windows;
    using Kernel.Logic;

    [DataContract(Name = "DictionaryOfScreenTags")]
    public class DictionaryOfScreenTags : INotifyPropertyChanged, INotifyPropertyChanging
    {

        /// <summary>
        /// Only this list is marked as a data member, so the other fields are not serialized.
        /// </summary>
        [DataMember(Name = "Items")]
        private WPFHelpers.Collections.PHIObservableCollectionWpf<ScreenTagItem> _items;
        private Visibility _scriptVisibility;

        /// <summary>
        /// DataContractSerializer does not run constructors, so this restores the defaults the
        /// constructor would give: one blank row when no list was stored, and a non-null
        /// OnChangeScript on every row, which StartDic relies on.
        /// </summary>
        [OnDeserialized]
        void SetValuesOnDeserialized(StreamingContext context)
        {
            if (this.Items == null)
            {
                var tempItems = new WPFHelpers.Collections.PHIObservableCollectionWpf<ScreenTagItem>();

                tempItems.Add(new ScreenTagItem("", "", null));

                this.Items = tempItems;
            }

            foreach (var item in this.Items)
            {
                if (item.OnChangeScript == null)
                    item.OnChangeScript = new GLogic();
            }
        }

      
        /// <summary>
        /// Set only inside AddBlank around its own Add, so Items_PropertyChanging ignores the
        /// change that append causes.
        /// </summary>
        private bool isDeserializing = false;
        private bool _undoInProgress;
        private bool disposed;
          
        private WindowType _windowType;

        public DictionaryOfScreenTags()
        {
            _items = new WPFHelpers.Collections.PHIObservableCollectionWpf<ScreenTagItem>() { new ScreenTagItem("", "", null) };
        }


        /// <summary>
        /// Call once after construction or deserialization; it also subscribes
        /// Hook_CollectionChanged, so a second call would subscribe that handler twice.
        /// </summary>
        public void StartDic()
        {
            if (_items == null)
                _items = new WPFHelpers.Collections.PHIObservableCollectionWpf<ScreenTagItem>() { new ScreenTagItem("", "", null) };

            // AddBlank runs before the loop, so a blank row it appends is wired by the loop,
            // because Hook_CollectionChanged is not subscribed yet.
            AddBlank();
            foreach (var item in this.Items)
            {
                // Type paths are normalized to backslashes, for example "Folder/Sub" becomes
                // "Folder\Sub".
                if (item.Type != null && item.Type.Contains("/"))
                    item.Type = item.Type.Replace("/", @"\");

                item.RegisterUpdateItemsEvent(new ScreenTagItem.UpdateItems(OnCollectionChanged));

                item.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.Item_PropertyChanging));
                item.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.Item_PropertyChanged));
                // No null check here, unlike SetEvents, so OnChangeScript must already be set on
                // every row.
                item.OnChangeScript.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.Item_PropertyChanging));
                item.OnChangeScript.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.Item_PropertyChanged));
            }

            this.Items.RegisterOnPropertyChanging(this.Items_PropertyChanging);

            _items.CollectionChanged += this.Hook_CollectionChanged;
        }

        /// <summary>
        /// Every collection change marks "Items" as changed; for an Add, the first new row is wired
        /// to the same handlers StartDic attaches to existing rows.
        /// </summary>
        private void Hook_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.SetChanged("Items");

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var newItem = e.NewItems[0] as ScreenTagItem;
                    newItem.RegisterUpdateItemsEvent(new ScreenTagItem.UpdateItems(OnCollectionChanged));
                    newItem.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.Item_PropertyChanging));
                    newItem.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.Item_PropertyChanged));
                    newItem.OnChangeScript.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.Item_PropertyChanging));
                    newItem.OnChangeScript.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.Item_PropertyChanged));
                    break;
            }
        }

        /// <summary>
        /// Rewires the current rows without touching the collection's own events or adding a blank
        /// row, and creates a missing OnChangeScript before subscribing to it.
        /// </summary>
        public void SetEvents()
        {
            foreach (var item in this.Items)
            {
                item.RegisterUpdateItemsEvent(new ScreenTagItem.UpdateItems(OnCollectionChanged));

                item.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.Item_PropertyChanging));
                item.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.Item_PropertyChanged));

                if (item.OnChangeScript == null)
                    item.OnChangeScript = new GLogic();

                item.OnChangeScript.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.Item_PropertyChanging));
                item.OnChangeScript.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.Item_PropertyChanged));

            }

        }

        /// <summary>
        /// Skipped while AddBlank appends its blank row, so that internal append does not forward a
        /// PropertyChanging for "Items".
        /// </summary>
        private void Items_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (isDeserializing)
                return;

            this.SetChanging("Items");
        }

        private void Item_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            this.SetChanging("Items");
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.SetChanged("Items");
        }

        /// <summary>
        /// A null item is ignored; if removing the row empties the list, AddBlank adds nothing
        /// because it needs at least one row.
        /// </summary>
        public void Delete(ScreenTagItem item)
        {
            if (item == null)
                return;

            this.Items.Remove(item);

            AddBlank();

            this.SetChanged("Items");
        }

        /// <summary>
        /// Invoked through the rows' UpdateItems callback. It restores the trailing blank row, then
        /// rebuilds the name-to-type map. Empty names are skipped, and for duplicate names the
        /// first row wins, matched case-sensitively. For example, rows ("A","Integer"),
        /// ("A","String"), ("","Generic") give {A: Integer}. The tag picker and
        /// ConfigHelper.AutoCompleteScreenTags receive the same dictionary instance.
        /// </summary>
        private void OnCollectionChanged()
        {
            AddBlank();

            this.SetChanged("Items");

            System.Collections.Generic.Dictionary<string, string> dic = new Dictionary<string, string>();

            foreach (var item in this.Items)
            {
                if (string.IsNullOrEmpty(item.Name))
                    continue;

                if (dic.ContainsKey(item.Name))
                    continue;

                dic.Add(item.Name, item.Type);
            }

            Editors.Controls.TagPicker.RaiseEvent(dic);

            ConfigSuite.Configuration.ConfigHelper.AutoCompleteScreenTags = dic;
        }

        public WPFHelpers.Collections.PHIObservableCollectionWpf<ScreenTagItem> Items
        {
            get
            {
                return this._items;

            }
            set
            {
                this._items = value;                
            }
        }

        /// <summary>
        /// Builds a new map on every read, using the same rules as OnCollectionChanged: empty names
        /// skipped, first duplicate wins. Changes to the returned dictionary do not affect the
        /// rows.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> Dic
        {
            get
            {
                System.Collections.Generic.Dictionary<string, string> dic = new Dictionary<string, string>();

                foreach (var item in this.Items)
                {
                    if (string.IsNullOrEmpty(item.Name))
                        continue;

                    if (dic.ContainsKey(item.Name))
                        continue;

                    dic.Add(item.Name, item.Type);
                }

                return dic;

            }

        }

        public Visibility ScriptVisibility
        {
            get
            {
                return this._scriptVisibility;
            }
            // Raises the change notification on every set, even when the value is unchanged.
            set
            {
                this._scriptVisibility = value;

                this.SetChanged("ScriptVisibility");
            }
        }

        /// <summary>
        /// Appends a blank row typed "Generic" only when the list is non-empty and its last row has
        /// a name. For example, rows [X] become [X, ""], while [X, ""] and an empty list stay as
        /// they are.
        /// </summary>
        private void AddBlank()
        {
            if (_items.Count <= 0)
                return;

            if (string.IsNullOrEmpty(_items[_items.Count - 1].Name))
                return;
            
            var blankItem = new ScreenTagItem("", "Generic", null);

            this.isDeserializing = true;
            _items.Add(blankItem);                            
            this.isDeserializing = false;                
            this.SetChanged("BlankScreenTagItem");
        }

        /// <summary>
        /// Each row adds its own logical units to the caller's list; a null Items adds nothing.
        /// </summary>
        public void GetLogics(IList<ILogicalUnit> units)
        {
            if (this.Items != null)
            {
                foreach (var item in this.Items)
                {
                    item.GetLogics(units);
                }
            }
        }
        public WindowType WindowType
        {
            get
            {
                return _windowType;
            }
            set
            {
                _windowType = value;
            }
        }

        /// <summary>
        /// Setting this pushes the same flag down to every current row; rows added later are not
        /// updated.
        /// </summary>
        public bool InUndoRedo
        {
            get { return this._undoInProgress; }
            set
            {
                this._undoInProgress = value;

                foreach (var item in this.Items)
                {
                    item.InUndoRedo = this._undoInProgress;

                }
            }
        }

        /// <summary>      
        /// occurs when a property value changes      
        /// </summary>      
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>      
        /// SetChanged method calls registered consumers when a property has changed      
        /// </summary>      
        /// <param name="prop"></param>      
        protected void SetChanged(string prop)
        {
            // if any listeners, invoke all registered consumers      
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>      
        /// registers a callback method to receive notification of property      
        /// value changes      
        /// </summary>      
        /// <param name="handler">PropertyChangedEventHandler</param>      
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Any existing handler with the same method is removed first, so registering twice
            // leaves one subscription.
            if (PropertyChanged == null)
                PropertyChanged += handler;
            else
            {
                UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
        }

        /// <summary>      
        /// unregister a callback method from property value changed 
        /// notification list      
        /// </summary>      
        /// <param name="handler">PropertyChangedEventHandler</param>      
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged != null)
            {
                // Handlers are matched by method alone, not by target instance.
                Delegate[] list = PropertyChanged.GetInvocationList();
                for (int i = 0; i < list.Length; i++)
                {
                    Delegate del = list[i];
                    if (del.Method == handler.Method)
                        PropertyChanged -= (PropertyChangedEventHandler)del;
                }
            }
        }

        /// <summary>
        /// Looks up the first row whose name matches, ignoring case, and maps its type to a C# type
        /// keyword. For example, type "Float" gives "double". An unknown type, or no matching row,
        /// gives "var". A null name argument, or a row with a null name, makes ToUpper throw.
        /// </summary>
        public string GetItemType(string name)
        {
            string s = "var";

            foreach (var item in this.Items)
            {
                if (item.Name.ToUpper().Equals(name.ToUpper()))
                {
                    var t = item.Type;

                    if (t == "Generic")
                        return "var";
                    else if (t == "Integer")
                        return "int";
                    else if (t == "Boolean")
                        return "bool";
                    else if (t == "Float")
                        return "double";
                    else if (t == "String")
                        return "string";
                    else if (t == "DateTime")
                        return "DateTime";

                    return s;
                }
            }

            return s;
        }

        /// <summary>      
        /// Invoked when a property value is being changed      
        /// </summary>      
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>      
        /// SetChanging method notifies registered consumers if a property      
        /// is changing      
        /// </summary>      
        /// <param name="prop"></param>      
        protected void SetChanging(string prop)
        {
            // if any listeners, invoke all registered consumers      
            if (PropertyChanging != null)
            {
                // Args carry the property name, which for row-driven changes is always "Items",
                // not the row's own property.
                PropertyChanging(this, new PropertyChangingEventArgs(prop));
            }
        }

        /// <summary>      
        /// registers a callback to receive notification of a property's changes      
        /// </summary>      
        /// <param name="handler">PropertyChangingEventHandler</param>      
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Same replace-then-add rule as RegisterOnPropertyChanged, so one method is subscribed
            // at most once.
            if (PropertyChanging == null)
                PropertyChanging += handler;
            else
            {
                UnregisterOnPropertyChanging(handler);
                PropertyChanging += handler;
            }
        }

        /// <summary>      
        /// unregister a callback from the property notification list      
        /// </summary>      
        /// <param name="handler">PropertyChangingEventHandler</param>      
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging != null)
            {
                // As with PropertyChanged, handlers are matched by method only.
                Delegate[] list = PropertyChanging.GetInvocationList();
                for (int i = 0; i < list.Length; i++)
                {
                    Delegate del = list[i];
                    if (del.Method == handler.Method)
                        PropertyChanging -= (PropertyChangingEventHandler)del;
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Releases subscriptions and rows through Dispose(true).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A second call returns early because disposed is set at the end.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                if (this._items != null)
                {
                    this._items.UnregisterOnPropertyChanging(this.Items_PropertyChanging);
                    this._items.UnregisterOnCollectionChanged(this.Hook_CollectionChanged);

                    // Rows are unsubscribed from every handler this class attaches; only rows with
                    // a non-null OnChangeScript are disposed and cleared to null.
                    for (int i = 0; i < this._items.Count; i++)
                    {
                        this._items[i].UnregisterUpdateItemsEvent(new ScreenTagItem.UpdateItems(OnCollectionChanged));
                        this._items[i].UnregisterOnPropertyChanging(this.Item_PropertyChanging);
                        this._items[i].UnregisterOnPropertyChanged(this.Item_PropertyChanged);
                        if (this._items[i].OnChangeScript != null)
                        {
                            this._items[i].OnChangeScript.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.Item_PropertyChanging));
                            this._items[i].OnChangeScript.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.Item_PropertyChanged));

                            this._items[i].Dispose();
                            this._items[i] = null;                        
                        }
                    }

                    this._items.Clear();

                    // Afterwards Items is null, so members that enumerate it throw, except
                    // GetLogics, which checks for null.
                    this._items = null;
                }
            }

            disposed = true;
        }

        #endregion

    }

}
