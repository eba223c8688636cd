/*
 * Holds the editable list of alarm items behind a graphic object's alarm-tag property and turns
 * every collection or item change into PropertyChanging/PropertyChanged notifications named
 * "Items". AllTags is a separate copy of Items that is grouped by tag type and ordered by name,
 * and it is rebuilt after each collection change. UpdateItems pushes the screen tag name-to-type
 * map and any pending "select all" value into each item, then writes the result back through
 * Items. The constructor's handler hookup sees an empty list, so items that arrive later or
 * through deserialization must be hooked with SetNotificationChanges or
 * SetItemsNotificationChanges. Each Register method first removes handlers with the same Method,
 * so repeated registration does not stack them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;

using System.Collections.ObjectModel;
using WPFHelpers.Collections;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;

namespace Graphics.Objects.Properties
{
    [DataContract(Name = "GAlarmTagEdit", Namespace = "Graphics.Objects.Properties")]
    public class GAlarmTagEdit : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDisposable, ITooltip
    {
        #region "Properties"

        /// <summary>
        /// The only serialized state. DataContractSerializer does not run the constructor, so after
        /// deserialization allTags is null and subscribed is false until something resets them.
        /// </summary>
        [DataMember(Name = "Items")]
        private PHIObservableCollectionWpf<GAlarmItem> items;
        /// <summary>
        /// Snapshot of the item references taken in OnDeserialized. It is a new list, so later adds
        /// and removes on items do not reach it, but the items it points to are the same objects.
        /// </summary>
        private List<GAlarmItem> initialTags;

        /// <summary>
        /// When false, PropertyChanging handlers are attached to the collection and its items
        /// alongside the PropertyChanged ones. When true, only PropertyChanged and
        /// CollectionChanged handlers are attached.
        /// </summary>
        private bool subscribed;

        private bool inUndoRedo;
        /// <summary>
        /// Setting this copies the flag onto every current item. The Items setter and SetItems read
        /// it to decide whether to raise PropertyChanging before replacing the list.
        /// </summary>
        public bool InUndoRedo
        {
            get { return inUndoRedo; }
            set
            {
                inUndoRedo = value;

                using (var itemsEnumerator = items.GetEnumerator())
                    while (itemsEnumerator.MoveNext())
                        itemsEnumerator.Current.InUndoRedo = inUndoRedo;
            }
        }

        /// <summary>
        /// Sorted view rebuilt by UpdateTags. It holds the same item objects as items, in a
        /// different order.
        /// </summary>
        private PHIObservableCollectionWpf<GAlarmItem> allTags;
        private GAlarmItem selectedItem;
        private int selectedIndex;

        /// <summary>
        /// indifferentToCommonProperty starts true, so IsCommonPropertyEqual reports true until
        /// something sets it otherwise.
        /// </summary>
        public GAlarmTagEdit()
        {
            items = new PHIObservableCollectionWpf<GAlarmItem>();
            initialTags = new List<GAlarmItem>();
            allTags = new PHIObservableCollectionWpf<GAlarmItem>();
            indifferentToCommonProperty = true;

            // At this point items is empty, so only collection-level handlers are registered here.
            SetNotificationChanges(false);
        }

        /// <summary>
        /// Also stores the flag in the subscribed field. Every later registration path
        /// (collection-changed handling, the Items setter and UpdateItems) checks that field before
        /// adding PropertyChanging handlers.
        /// </summary>
        public void SetNotificationChanges(bool subscribed)
        {
            this.subscribed = subscribed;

            if (!subscribed)
                items.RegisterOnPropertyChanging(Items_Changing);

            // inscreve a monitoração de alterações
            items.RegisterOnCollectionChanged(Items_CollDataSource_Changed);

            // Monitora item da lista
            using (var itemsEnumerator = items.GetEnumerator())
                while (itemsEnumerator.MoveNext())
                {
                    var item = itemsEnumerator.Current;

                    // evento quando altera propriedade normal do item da lista
                    item.RegisterOnPropertyChanged(ItemsChanged);
                    // evento quando a propriedade do item da lista vai ser alterada
                    if (!subscribed)
                        item.RegisterOnPropertyChanging(Items_Changing);
                }
        }

        // Como este evento não é disparado para cada alteração no item da lista,
        // apenas quando ocorre inserção/deleção de item, este método é chamado sempre que necessário
        // para monitorar as alterações nos itens.
        // item == null - monitora todos os itens
        // item != null - monitora apenas o item específico
        public void SetItemsNotificationChanges(GAlarmItem item = null)
        {
            // verifica se deve subescrever todos ou apenas um evento
            if (item == null)
                using (var itemsEnum = items.GetEnumerator())
                    while (itemsEnum.MoveNext())
                    {
                        var actual = itemsEnum.Current;

                        // evento quando altera propriedade normal do item da lista
                        actual.RegisterOnPropertyChanged(ItemsChanged);
                        // evento quando a propriedade do item da lista vai ser alterada
                        if (!subscribed)
                            actual.RegisterOnPropertyChanging(Items_Changing);
                    }
            else
            {
                // evento quando altera propriedade normal do item da lista
                item.RegisterOnPropertyChanged(ItemsChanged);
                // evento quando a propriedade do item da lista vai ser alterada
                if (!subscribed)
                    item.RegisterOnPropertyChanging(Items_Changing);
            }
        }

        #region "Collection Items"

        private void Items_CollDataSource_Changed(object sender, NotifyCollectionChangedEventArgs e)
        {
            SetChanged("Items");

            // Adicionando
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems.Count > 0)
            {
                // Only the first entry of NewItems gets handlers. If an Add carries several items,
                // the others stay unhooked until SetItemsNotificationChanges is called.
                var newItem = e.NewItems[0] as GAlarmItem;

                if (newItem != null)
                {
                    newItem.RegisterOnPropertyChanged(ItemsChanged);

                    if (!subscribed)
                        // propriedade normal do item da lista
                        newItem.RegisterOnPropertyChanging(Items_Changing);
                }
            }

            // Runs for every action, including Remove and Reset, so AllTags always follows the
            // current content and raises its own "AllTags" notification.
            UpdateTags(true);
        }

        void Items_Changing(object sender, PropertyChangingEventArgs e)
        {
            SetChanging("Items");
        }

        private void ItemsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Caso mude entre exibir menu de escolha de TAG ou não
            if (e.PropertyName == "ShowTagPicker")
                return;

            SetChanged("Items");
        }
        #endregion

        public PHIObservableCollectionWpf<GAlarmItem> Items
        {
            get { return items; }
            set
            {
                // The comparison is by position through GAlarmItem.CompareTo. A list with the same
                // items in the same order is ignored, with no notification and no handler changes.
                if (IsEqualbyWidgetList(value)) return;

                // During undo/redo PropertyChanging is skipped, but PropertyChanged is still
                // raised below.
                if (!InUndoRedo)
                    SetChanging("Items");

                items = value;

                // Handlers go on the new collection only. Items already inside it are not hooked
                // here; UpdateItems and SetItemsNotificationChanges do that.
                items.RegisterOnCollectionChanged(Items_CollDataSource_Changed);
                if (!subscribed)
                    items.RegisterOnPropertyChanging(Items_Changing);

                SetChanged("Items");
            }
        }

        public PHIObservableCollectionWpf<GAlarmItem> AllTags
        {
            get
            {
                // After deserialization allTags is null, so the first read builds it. The rebuild
                // passes false so that no "AllTags" notification is raised from inside a getter.
                if (allTags == null || allTags.Count == 0)
                {
                    UpdateTags(false);
                }
                return allTags;
            }
            set
            {
                allTags = value;
                SetChanged("AllTags");
            }
        }

        /// <summary>
        /// Copies Items into a new collection before sorting, because Sort empties the collection
        /// it is given. The items themselves are shared, not copied.
        /// </summary>
        public void UpdateTags(bool setchanged = true)
        {
            var newList = new PHIObservableCollectionWpf<GAlarmItem>();

            foreach (var item in Items)
            {
                newList.Add(item);
            }

            newList = Sort(newList);

            allTags = newList;

            if (setchanged)
                SetChanged("AllTags");
        }

        /// <summary>
        /// Defaults to AllTags as the source. CompoundDo is forced true while items are modified,
        /// so their individual changes can be treated as one step. It is restored only if it was
        /// false on entry, which lets calls nest inside an outer compound operation.
        /// </summary>
        public void UpdateItems(PHIObservableCollectionWpf<GAlarmItem> actualTags = null)
        {
            var tmpItems = new PHIObservableCollectionWpf<GAlarmItem>();

            var compoundDoBefore = CompoundDo;
            if (!compoundDoBefore)
                CompoundDo = true;

            // update the items tag collection
            var dict = ConvertScreenTagDic();

            foreach (var item in 
                actualTags == null ?
                allTags
                :
                actualTags)
            {
                item.ScreenTagDic = dict;

                // Caso "selecionar tudo foi pressionado"
                if (item.AllSelectedAux is not null)
                {
                    // A pending "select all" value overwrites every alarm flag that fits the tag's
                    // kind: eight flags for numeric tags and True/False for boolean tags. A tag
                    // that is neither numeric nor boolean only has the value cleared.
                    if (item.IsNumeric)
                    {
                        item.Hi = item.AllSelectedAux;
                        item.HiHi = item.AllSelectedAux;
                        item.Lo = item.AllSelectedAux;
                        item.LoLo = item.AllSelectedAux;
                        item.Deviation = item.AllSelectedAux;
                        item.Freeze = item.AllSelectedAux;
                        item.WatchDog = item.AllSelectedAux;
                        item.Enumeration = item.AllSelectedAux;
                    }
                    else if (item.IsBool)
                    {
                        item.True = item.AllSelectedAux;
                        item.False = item.AllSelectedAux;
                    }

                    // Clearing the value makes it apply once, so the next UpdateItems call leaves
                    // the flags as they are.
                    item.AllSelectedAux = null;
                }
                tmpItems.Add(item);
            }

            if (!compoundDoBefore)
                CompoundDo = false;

            // This goes through the setter. If tmpItems matches the current list position by
            // position, nothing is replaced and the loop below runs over the old collection.
            Items = tmpItems;

            foreach (var item in Items)
            {
                item.RegisterOnPropertyChanged(ItemsChanged);

                if (!subscribed)
                    item.RegisterOnPropertyChanging(Items_Changing);

                // Called on every item, whether or not its "select all" value was applied above.
                item.SetChangedAllSelected();
            }
        }

        /// <summary>
        /// Returns items grouped as Boolean, Float, Integer, then any other TagType, with each
        /// group ordered by TagName using List&lt;string&gt;.Sort's default string comparison.
        /// Example: Float "B", Boolean "Z", Float "A" becomes Z, A, B. The argument is drained:
        /// every match is removed from toSort, so callers must pass a copy.
        /// </summary>
        public PHIObservableCollectionWpf<GAlarmItem> Sort(PHIObservableCollectionWpf<GAlarmItem> toSort)
        {
            var sorted = new PHIObservableCollectionWpf<GAlarmItem>();

            var list = new Dictionary<string, List<string>>();

            var listBool = new List<string>();
            var listFloat = new List<string>();
            var listInteger = new List<string>();
            var listNothing = new List<string>();

            // TagType values are compared exactly, so a differently cased type name falls into the
            // last group.
            foreach (var item in toSort)
            {
                if(item.TagType == "Boolean")
                {
                    listBool.Add(item.TagName);
                } 
                else if (item.TagType == "Float")
                {
                    listFloat.Add(item.TagName);
                }
                else if (item.TagType == "Integer")
                {
                    listInteger.Add(item.TagName);
                } 
                else
                {
                    listNothing.Add(item.TagName);
                }
            }

            listBool.Sort();
            listFloat.Sort();
            listInteger.Sort();
            listNothing.Sort();

            list.Add("Boolean", listBool);
            list.Add("Float", listFloat);
            list.Add("Integer", listInteger);
            list.Add("None", listNothing);

            

            // Each collected name takes the first remaining item with that name. Duplicate names
            // each appear once in their group list, so every duplicate item is still placed
            // exactly once.
            foreach (string TagType in list.Keys)
            {
                var temp = new List<string>();
                list.TryGetValue(TagType, out temp);

                foreach (var item in temp)
                {
                    for (var i = 0; i < toSort.Count; ++i)
                    {
                        if (toSort[i].TagName == item)
                        {
                            sorted.Add(toSort[i]);
                            // The removal is what stops the next identical name from matching the
                            // same item again.
                            toSort.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
            return sorted;
        }

        public GAlarmItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                // When the current selection compares equal to the new value, nothing happens. A
                // null current selection always accepts the value, including null.
                if (selectedItem != null && selectedItem.CompareTo(value) == 0)
                    return;

                selectedItem = value;

                SetChanged("SelectedItem");
                // GroupBoxVisibility is derived from SelectedItem, so it is raised with it:
                // Collapsed when nothing is selected, Visible otherwise.
                SetChanged("GroupBoxVisibility");
            }
        }

        public Visibility GroupBoxVisibility
        {
            get
            {
                if (SelectedItem == null)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex == value) return;

                selectedIndex = value;

                SetChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// Replaces the contents of the existing collection instead of swapping the instance, so
        /// the handlers already on items remain. During undo/redo the content is written even when
        /// it compares equal.
        /// </summary>
        public void SetItems(PHIObservableCollectionWpf<GAlarmItem> items)
        {
            if (!IsEqualbyWidgetList(items) || InUndoRedo)
            {
                // SelectedIndex is captured before the refill and written back after it, so any
                // change made to it while the collection is refilled is undone. Its setter raises
                // a notification only if the value actually differs.
                var AuxiIndex = SelectedIndex;

                if (!InUndoRedo)
                    SetChanging("Items");

                Items.SetCollection(items);

                SelectedIndex = AuxiIndex;
            }
        }

        /// <summary>
        /// Verifica se a lista passada tem os mesmos itens da lista atual ou não
        /// </summary>
        /// <param name="items">Lista a comparar</param>
        /// <returns>Retorno verdadeiro se a lista for a mesma</returns>
        private bool IsEqualbyWidgetList(PHIObservableCollectionWpf<GAlarmItem> items)
        {
            // A count mismatch is an immediate "different". Otherwise items are compared pairwise
            // at the same index, so the same items in a different order count as different.
            if (this.items.Count != items.Count)
                return false;

            for (var i = 0; i < this.items.Count; i++)
                if (this.items[i].CompareTo(items[i]) != 0)
                    return false;

            return true;
        }

        #endregion

        #region "Dictionary of screen Tags"

        /// <summary>
        /// The owner supplies the screen's tag dictionary on demand through this event.
        /// ScreenTagDic calls it, and the last handler's return value is the one used.
        /// </summary>
        public delegate DictionaryOfScreenTags ScreenTags();
        public event ScreenTags getScreenTag;
        public void RegisterOnGetScreenTag(ScreenTags handler)
        {
            // Any handler with the same target method is removed first, whatever its target object
            // is, so a method is subscribed at most once.
            if (getScreenTag != null)
                UnregisterOnGetScreenTag(handler);

            getScreenTag += handler;
        }

        public void UnregisterOnGetScreenTag(ScreenTags handler)
        {
            if (getScreenTag == null)
                return; // need safety
            Delegate[] temp = getScreenTag.GetInvocationList();
            for (int i = 0; i < temp.Length; i++)
            {
                // The comparison is by MethodInfo only. Two handlers on different instances of the
                // same method are treated as the same.
                if (temp[i].Method == handler.Method )
                {
                    getScreenTag -= (ScreenTags)temp[i];
                }
            }
        }

        private DictionaryOfScreenTags screenTagDic;
        public DictionaryOfScreenTags ScreenTagDic
        {
            get
            {
                if( getScreenTag != null )
                {
                    // Each read with a provider attached fetches a new dictionary and re-applies
                    // the converted map to every item. Without a provider, the last cached value
                    // is returned, which may be null.
                    screenTagDic = getScreenTag();

                    using (var itemsEnumerator = Items.GetEnumerator())
                        while (itemsEnumerator.MoveNext())
                            itemsEnumerator.Current.ScreenTagDic = ConvertScreenTagDic();
                }

                return screenTagDic;
            }
        }

        /// <summary>
        /// Builds a name-to-type map from the cached screenTagDic without refreshing it from the
        /// provider. Example: entries ("T1","Float"), ("","Boolean"), ("T1","Integer") give {T1:
        /// Float}. Empty names are skipped, the first entry wins on duplicates, and it returns an
        /// empty map when nothing is cached.
        /// </summary>
        public Dictionary<string, string> ConvertScreenTagDic()
        {
            var dict = new Dictionary<string, string>();
            if (screenTagDic != null)
                foreach (var item in screenTagDic.Items)
                {
                    if (!string.IsNullOrEmpty(item.Name) && (!dict.ContainsKey(item.Name)))
                        dict.Add(item.Name, item.Type);
                }
            return dict;
        }

        #endregion

        #region "Propriedades diversas"

        private Visibility isVisible;
        public Visibility IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible == value) return;
                isVisible = value;
                SetChanged("IsVisible");
            }
        }

        private bool compoundDo;
        /// <summary>
        /// There is no equality check, so every assignment raises "CompoundDo", including
        /// UpdateItems resetting it to the same value.
        /// </summary>
        public bool CompoundDo
        {
            get { return compoundDo; }
            set
            {
                compoundDo = value;
                SetChanged("CompoundDo");
            }
        }

        public List<GAlarmItem> InitialTags
        {
            get { return initialTags; }
        }

        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            initialTags = items != null ? new List<GAlarmItem>(items) : new List<GAlarmItem>();
        }

        #endregion

        #region "INotifyPropertyChange Members"

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Nothing happens when there are no subscribers.
        /// </summary>
        protected void SetChanged(string prop)
        {
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While the application is being validated, no handler is attached at all.
            if (LogicalCompiler.ValidatingApplication)
                return;

            // Earlier registrations of the same method are dropped before adding, so calling this
            // repeatedly leaves one subscription per method.
            if (PropertyChanged != null)
                UnregisterOnPropertyChanged(handler);

            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null)
                return; // need safety

            var temp = PropertyChanged.GetInvocationList();
            for (var i = 0 ; i < temp.Length; i++)
                if (temp[i].Method == handler.Method)
                {
                    PropertyChanged -= (PropertyChangedEventHandler)temp[i];
                }
        }
        #endregion

        #region "INotifyPropertyChanging"
        [field: NonSerialized]
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Same contract as SetChanged, but for the PropertyChanging event.
        /// </summary>
        protected void SetChanging(string prop)
        {
            if (PropertyChanging == null)
                return;

            PropertyChanging(this, new PropertyChangingEventArgs(prop));
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (PropertyChanging != null)
                UnregisterOnPropertyChanging(handler);

            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging == null)
                return; // need safety

            var temp = PropertyChanging.GetInvocationList();
            for (var i = 0; i <temp.Length; i++)
                if (temp[i].Method == handler.Method)
                {
                    PropertyChanging -= (PropertyChangingEventHandler)temp[i];
                }
        }
        #endregion

        #region "ICloneable,IComparable Members"

        public object Clone()
        {
            var clone = new GAlarmTagEdit();

            // The new instance starts with an empty list. SetItems therefore fills it only when
            // Items is non-empty, and an empty source leaves the clone's list untouched.
            clone.SetItems(Items);

            return clone;
        }
        /// <summary>
        /// Returns 0 only when obj is a GAlarmTagEdit whose items match these position by position.
        /// Every other case, including null, returns 1, and -1 is never returned.
        /// </summary>
        public int CompareTo(object obj)
        {
            var alarmTagedit = obj as GAlarmTagEdit;
            if (alarmTagedit == null || !alarmTagedit.IsEqualbyWidgetList(Items))
                return 1;

            return 0;
        }

        #endregion

        #region "Common Property"

        public void SetValue(object newValue, string propertyName)
        {
            var alarmTagEdit = newValue as GAlarmTagEdit;
            if (alarmTagEdit != null)
            {
                // Selection state belongs to each editor and is not copied across. Any other
                // property name copies the whole item list.
                if (propertyName == "SelectedItem" || propertyName == "GroupBoxVisibility")
                    return;

                SetItems(alarmTagEdit.Items);
            }
        }

        #endregion

        #region "IGraphicProperty Members"

        /// <summary>
        /// Backs IsCommonPropertyEqual. It is set true in the constructor and raises a notification
        /// only when the value changes.
        /// </summary>
        private bool indifferentToCommonProperty;

        [Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get { return indifferentToCommonProperty; }
            set
            {
                if (indifferentToCommonProperty == value)
                    return;

                indifferentToCommonProperty = value;

                SetChanged("IsCommonPropertyEqual");
            }
        }

        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        #endregion

        #region "IValidableProperty Members"

        [Browsable(false)]
        public bool HasError
        {
            get
            {
                var hasError = false;
                // Stops at the first item that reports an error.
                using (var enumerador = items.GetEnumerator())
                    while (enumerador.MoveNext())
                        if (enumerador.Current.HasError)
                        {
                            hasError = true;
                            break;
                        }

                return hasError;
            }
        }

        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            var validate = true;

            using (var enumerador = items.GetEnumerator())
                while (enumerador.MoveNext())
                    validate &= enumerador.Current.Validate(ref errors, propertyName, objectName, fileName);

            return validate;
        }

        #endregion

        #region "ITooltip"

        [Browsable(false)]
        public string TooltipAlarmTagConfig
        {
            get
            {
                // Returns null when tooltips are turned off in the project settings, so no tooltip
                // text is bound.
                if (!ProjectSettingsHandler.ShowTooltip)
                    return null;

                return StringTable.PropertyGrid_Config_AlarmConfig_TagConfig;
            }
        }

        public void UpdateTooltip()
        {
            SetChanged("TooltipName");
        }

        #endregion

        #region " IDisposable Support"

        /// <summary>
        /// GC.SuppressFinalize follows the usual dispose pattern. After disposal, items is null, so
        /// members that read it must not be called.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        bool disposedValue = false;
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (items != null)
                    {
                        items.UnregisterOnCollectionChanged(Items_CollDataSource_Changed);
                        // The PropertyChanging handler is removed whether or not it was ever
                        // added, which covers both values of subscribed.
                        items.UnregisterOnPropertyChanging(Items_Changing);

                        for (var i = 0; i < items.Count; i++)
                        {
                            items[i].UnregisterOnPropertyChanging(Items_Changing);
                            items[i].UnregisterOnPropertyChanged(ItemsChanged);
                            // Each slot is detached and then nulled before Clear, so no item keeps
                            // a handler that points back to this object.
                            items[i] = null;
                        }

                        items.Clear();
                        items = null;
                    }

                    if (screenTagDic != null)
                    {
                        screenTagDic.Dispose();
                        screenTagDic = null;
                    }
                }
            }

            // The flag is set on every call, so a second Dispose does nothing.
            disposedValue = true;
        }
        #endregion
    }
}
