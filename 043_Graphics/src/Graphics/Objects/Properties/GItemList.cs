/*
 * Keeps a list property whose GItem entries feed a text expression, and turns changes to that list
 * into Items change notifications. SetNotificationChanges hooks the collection and each item. The
 * collection and item handlers then call SetChanging or SetChanged with "Items", and they also
 * rebuild Text.Expression by joining the item headers with ';'. Outside runtime, the constructor
 * fills the localized alignment option lists; after deserialization they are always filled.
 * Deserialization can also create items from the creator text. Clone, CompareTo and SetValue treat
 * the item collection as part of the value, and Dispose removes the handlers before it releases
 * the items.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Editors;
using Editors.PropertyObjects;
using Kernel.Tag;
using WPFHelpers.Collections;

namespace Graphics.Objects.Properties {
    /// <summary>
    /// Extends GText, so the joined headers of the items are kept in the inherited Text expression.
    /// </summary>
    public class GItemList : GText, IDragDropProperty, Kernel.Helpers.ITooltip {
        #region Declarations
        /// <summary>
        /// Holds the entries. UpdateTextExpression reads the collection and Dispose sets it to
        /// null, so it must not be used after disposal.
        /// </summary>
        private PHIObservableCollectionWpf<GItem> items;
        /// <summary>
        /// In this class these flags are only read in OnBeingDeserialized, where items are created
        /// only if this flag is true and itemCreator has text, and in Dispose.
        /// </summary>
        private GPropBool showItems;
        private PropEdit itemCreator;
        private string parentType;
        private bool disposed;

        #endregion

        #region Properties

        /// <summary>
        /// Gives the localized items text only while tooltips are enabled in the project settings;
        /// otherwise it gives null.
        /// </summary>
        [Browsable(false)]
        public string TooltipItemsList {
            get { return ProjectSettingsHandler.ShowTooltip ? StringTable.PropertyGrid_Config_Items : null; }
        }

        public PHIObservableCollectionWpf<GItem> Items {
            get { return items; }
            set { items = value; }
        }

        public string ParentType {
            get { return parentType; }
            set { parentType = value; }
        }

        protected List<string> m_lsOptionsVertical = null;
        public virtual List<string> OptionsVertical {
            get { return m_lsOptionsVertical; }
            set { m_lsOptionsVertical = value; SetChanged("OptionsVertical"); }
        }

        /// <summary>
        /// A value of -1 means nothing is selected.
        /// </summary>
        protected int m_nSelectedIndexVertical = -1;
        public virtual int SelectedIndexVertical {
            get { return m_nSelectedIndexVertical; }
            set {
                // Returns early when the value does not change, so an unchanged assignment raises
                // no notifications. The -1 clause is already covered by the equality test.
                if (m_nSelectedIndexVertical == -1 && value == -1 || m_nSelectedIndexVertical == value)
                    return;

                // SetChanging is skipped during undo or redo, but SetChanged is still raised
                // below.
                if (!InUndoRedo)
                    SetChanging("SelectedIndexVertical");

                m_nSelectedIndexVertical = value;

                SetChanged("SelectedIndexVertical");
            }
        }

        protected List<string> m_lsOptionsHorizontal = null;
        public virtual List<string> OptionsHorizontal {
            get { return m_lsOptionsHorizontal; }
            set { m_lsOptionsHorizontal = value; SetChanged("OptionsHorizontal"); }
        }

        protected int m_nSelectedIndexHorizontal = -1;
        public virtual int SelectedIndexHorizontal {
            get { return m_nSelectedIndexHorizontal; }
            set {
                if (m_nSelectedIndexHorizontal == -1 && value == -1 || m_nSelectedIndexHorizontal == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("SelectedIndexHorizontal");

                m_nSelectedIndexHorizontal = value;

                SetChanged("SelectedIndexHorizontal");
            }
        }

        #endregion

        #region Constructor

        public GItemList() {
            items = new PHIObservableCollectionWpf<GItem>();
            showItems = new GPropBool();
            itemCreator = new PropEdit();

            // Passes the current IsSubscribed value, so the flag keeps its value and the handlers
            // are registered only if it is already true.
            SetNotificationChanges(IsSubscribed);

            // At runtime the option lists stay null until deserialization fills them.
            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime) {
                FillVerticalAlign();
                FillHorizontalAlign();
            }
        }

        public override void LoadContainer(IPropertyContainer container) {
            // Loading the container is skipped entirely on the thread named "SaveHTMLThread".
            if (Thread.CurrentThread.Name == "SaveHTMLThread")
                return;

            base.LoadContainer(container);
        }
        public override void CleanContainer() {
            base.CleanContainer();
        }

        /// <summary>
        /// Registration depends on the IsSubscribed value from before this call. The parameter is
        /// stored only afterwards, so a call that turns the flag on does not register anything by
        /// itself.
        /// </summary>
        public void SetNotificationChanges(bool subscribed) {
            if (base.IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime) {
                items.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(ProcessPropertyChanged));
                items.RegisterOnPropertyChanging(new PropertyChangingEventHandler(items_PropertyChanging));
                foreach (GItem i in Items) {
                    if (base.IsSubscribed)
                        i.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChangedItem));

                    i.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChangingItem));
                }
            }
            base.IsSubscribed = subscribed;
        }

        private void items_PropertyChanging(object sender, PropertyChangingEventArgs e) {
            if (base.IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                SetChanging("Items");
        }

        /// <summary>
        /// Rebuilds the text for any collection change. Items that are added get the change and
        /// screen-tag handlers, and Add or Remove raises SetChanged("Items"); other actions, such
        /// as Replace or Move, only rebuild the text.
        /// </summary>
        private void ProcessPropertyChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if (base.IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime) {
                UpdateTextExpression();
                if (e.Action == NotifyCollectionChangedAction.Add) {
                    foreach (GItem item in e.NewItems) {
                        item.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChangedItem));
                        item.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChangingItem));
                        item.RegisterGetScreenTag(item_getScreenTag);
                    }
                    SetChanged("Items");
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                    SetChanged("Items");
            }
        }

        /// <summary>
        /// Changes to an item's Text are left out, so editing a header does not mark Items as
        /// changing.
        /// </summary>
        private void ProcessPropertyChangingItem(object sender, PropertyChangingEventArgs e) {
            if (base.IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime && e.PropertyName != "Text")
                SetChanging("Items");
        }

        /// <summary>
        /// A change that is not to Text marks Items as changed and returns. A Text change, or any
        /// change while unsubscribed or at runtime, only rebuilds the joined expression.
        /// </summary>
        private void ProcessPropertyChangedItem(object sender, PropertyChangedEventArgs e) {
            if (base.IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime && e.PropertyName != "Text") {
                SetChanged("Items");
                return;
            }
            UpdateTextExpression();
        }

        /// <summary>
        /// Joins the header expressions in order: headers "A", "B" and "C" give "A;B;C", and an
        /// empty list gives "". Validation and the inherited property-changing processing are
        /// turned off while the UpdateItemsEvent handlers run, and are turned back on afterwards.
        /// </summary>
        public void UpdateTextExpression() {
            if (Items.Count > 0) {
                Text.Expression = Items[0].Header.Expression;
                for (int i = 1; i < Items.Count; i++)
                    Text.Expression += ";" + Items[i].Header.Expression;
            }
            else
                Text.Expression = "";
            Text.CanValidate = false;
            m_bCanProcessPropertyChanging = false;
            if (UpdateItemsEvent != null)
                UpdateItemsEvent();
            m_bCanProcessPropertyChanging = true;
            Text.CanValidate = true;
        }

        /// <summary>
        /// Does nothing when the new list matches the current one item by item. Otherwise it raises
        /// SetChanging("Items") before it replaces the contents with SetCollection.
        /// </summary>
        public void SetItems(PHIObservableCollectionWpf<GItem> items) {
            if (!IsItemsEqual(items)) {
                SetChanging("Items");
                Items.SetCollection(items);
            }
        }

        /// <summary>
        /// Lists are equal only if they have the same count and CompareTo returns 0 at every
        /// position, so the same items in another order count as different.
        /// </summary>
        public bool IsItemsEqual(PHIObservableCollectionWpf<GItem> oItems) {
            if (oItems.Count != Items.Count)
                return false;

            for (int i = 0; i < oItems.Count; i++)
                if (oItems[i].CompareTo(Items[i]) != 0)
                    return false;

            return true;
        }

        [OnDeserialized]
        void OnBeingDeserialized(StreamingContext context) {
            if (showItems != null && itemCreator != null) {
                if (showItems.Value && !String.IsNullOrEmpty(itemCreator.Text) && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime) {
                    // The creator text lists its tags separated by ';', as the list and combo box
                    // texts do. '@' characters are removed and one is put back before each part, so
                    // every tag is enumerated. One item is added for each tag, with that tag as its
                    // header, and the loop stops at the first tag that reports an error.
                    GeneralTagEnumerator gtglList = new GeneralTagEnumerator("@" + String.Join(";@", itemCreator.Text.Replace('@'.ToString(), "").Split(';')), null);
                    KeyValuePair<EnumTagStringErrors, string> enumTagError;
                    while (gtglList.MoveNext()) {
                        enumTagError = gtglList.Current.ErrorCode;
                        if (enumTagError.Key != EnumTagStringErrors.NoError)
                            break;

                        Items.Add(new GItem());
                        Items[Items.Count - 1].Header.Expression = gtglList.Current.TagFull;
                    }
                    gtglList.Dispose();
                    gtglList = null;
                }
            }

            // After deserialization the lists may be null, so empty ones are set first. The fill
            // calls below then always replace them with the localized alignment texts, whether or
            // not the program is at runtime.
            if (OptionsVertical == null)
                OptionsVertical = new List<string>();
            if (OptionsHorizontal == null)
                OptionsHorizontal = new List<string>();

            FillVerticalAlign();
            FillHorizontalAlign();
        }

        /// <summary>
        /// The clone takes the collection returned by Items.Clone() in place of the one set up by
        /// base.Clone. The selection indexes are copied through their setters, so the clone raises
        /// change notifications for any index that differs.
        /// </summary>
        public override object Clone() {
            GItemList r = (GItemList)base.Clone();
            r.Items.SetCollection(Items.Clone() as PHIObservableCollectionWpf<GItem>);
            r.SelectedIndexVertical = this.SelectedIndexVertical;
            r.SelectedIndexHorizontal = this.SelectedIndexHorizontal;
            return r;
        }
        #endregion

        #region Methods
        public void UpdateTooltip() {
            SetChanged("TooltipName");
        }
        /// <summary>
        /// Gives only 0 for equal or 1 for anything else, never a negative value. Items are
        /// compared first, then the inherited state.
        /// </summary>
        public override int CompareTo(object obj) {
            GItemList l = obj as GItemList;
            if (l == null)
                return 1;

            if (!l.IsItemsEqual(Items))
                return 1;

            return base.CompareTo(l) == 0 ? 0 : 1;
        }

        /// <summary>
        /// An "Items" value that is a GItemList goes through SetItems, so an equal list raises
        /// nothing. An "ItemsList" value is ignored, and every other name goes to the base class.
        /// </summary>
        public override void SetValue(object newValue, string propertyName) {
            if (propertyName == "Items") {
                GItemList il = newValue as GItemList;
                if (il != null) {
                    SetItems(il.Items);
                    return;
                }
            }

            if (propertyName == "ItemsList")
                return;

            base.SetValue(newValue, propertyName);
        }
        #endregion

        #region IDragDropProperty Members
        [Browsable(false)]
        public override bool IsCommonPropertyEqual {
            get {
                return base.IsCommonPropertyEqual;
            }
            set {
                base.IsCommonPropertyEqual = value;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// This flag is only stored here; nothing in this class reads it.
        /// </summary>
        bool isMoving = false;
        public bool IsMoving {
            get { return isMoving; }
            set { isMoving = value; }
        }

        public event ItemMovingHandler ItemMoving;

        /// <summary>
        /// Unregisters items_PropertyChanging while a move is in progress, so the move does not
        /// raise SetChanging("Items"). This happens only when an ItemMoving handler exists, and
        /// OnItemMoved registers it again.
        /// </summary>
        public void OnItemMoving() {
            if (ItemMoving != null) {
                Items.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(items_PropertyChanging));
                ItemMoving(this);
            }
        }

        public event ItemMovingHandler ItemMoved;

        public void OnItemMoved() {
            if (ItemMoved != null) {
                Items.RegisterOnPropertyChanging(new PropertyChangingEventHandler(items_PropertyChanging));
                ItemMoved(this);
            }
        }

        public delegate Dictionary<string, string> ScreenTags();
        public event ScreenTags getScreenTag;
        /// <summary>
        /// Each added item is given this method as its screen-tag source. When no handler is
        /// attached it returns a new empty dictionary.
        /// </summary>
        public Dictionary<string, string> item_getScreenTag() {
            if (getScreenTag != null)
                return getScreenTag();
            else
                return new Dictionary<string, string>();
        }

        /// <summary>
        /// Any existing handler with the same method is removed before the new one is added, so
        /// each method is attached at most once.
        /// </summary>
        public void RegisterGetScreenTag(ScreenTags handler) {
            if (getScreenTag != null) {
                this.UnregisterGetScreenTag(handler);
                this.getScreenTag += handler;
            }
            else {
                this.getScreenTag += handler;
            }
        }
        /// <summary>
        /// Matches on the delegate's Method only, not its target. A handler for the same method on
        /// another instance is therefore removed too, and only the first match is removed.
        /// </summary>
        public void UnregisterGetScreenTag(ScreenTags handler) {
            if (getScreenTag == null)
                return;

            foreach (Delegate i in getScreenTag.GetInvocationList()) {
                if (i.Method == handler.Method) {
                    getScreenTag -= (ScreenTags)i;
                    return;
                }
            }
        }


        public delegate void UpdateItems();
        public event UpdateItems UpdateItemsEvent;
        /// <summary>
        /// Uses the same replace-then-add rule as RegisterGetScreenTag, so a handler method runs
        /// once per UpdateTextExpression call.
        /// </summary>
        public void RegisterUpdateItems(UpdateItems handler) {
            if (UpdateItemsEvent != null) {
                this.UnregisterUpdateItems(handler);
                this.UpdateItemsEvent += handler;
            }
            else {
                this.UpdateItemsEvent += handler;
            }
        }
        public void UnregisterUpdateItems(UpdateItems handler) {
            if (UpdateItemsEvent == null)
                return;

            foreach (Delegate i in UpdateItemsEvent.GetInvocationList()) {
                if (i.Method == handler.Method) {
                    UpdateItemsEvent -= (UpdateItems)i;
                    return;
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Puts the texts in the order left, center, right, and the setter raises
        /// SetChanged("OptionsHorizontal").
        /// </summary>
        void FillHorizontalAlign() {
            List<string> oHorizontal = new List<string>();
            oHorizontal.Add(StringTable.TextAlignLeft);
            oHorizontal.Add(StringTable.TextAlignCenter);
            oHorizontal.Add(StringTable.TextAlignRight);
            OptionsHorizontal = oHorizontal;
        }

        /// <summary>
        /// Puts the texts in the order top, center, bottom.
        /// </summary>
        void FillVerticalAlign() {
            List<string> oVertical = new List<string>();
            oVertical.Add(StringTable.TextAlignTop);
            oVertical.Add(StringTable.TextAlignCenter);
            oVertical.Add(StringTable.TextAlignBottom);
           OptionsVertical = oVertical;
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// The disposed flag is set only when disposing is true, so a call with false can still be
        /// followed by a full disposal.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposed)
                return;

            base.Dispose(disposing);
            if (disposing) {
                if (items != null) {
                    items.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(items_PropertyChanging));
                    items.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(ProcessPropertyChanged));
                    // Each item has its handlers removed and is disposed before its slot is set to
                    // null. The collection is then cleared and dropped.
                    for (int j = 0; j < Items.Count; j++) {
                        items[j].UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChangedItem));
                        items[j].UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChangingItem));
                        items[j].Dispose();
                        items[j] = null;
                    }
                    items.Clear();
                    items = null;
                }
                if (showItems != null) {
                    showItems.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
                    showItems.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
                    showItems.Dispose();
                    showItems = null;
                }

                if (itemCreator != null) {
                    itemCreator.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
                    itemCreator.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
                    itemCreator.Dispose();
                    itemCreator = null;
                }
                // This is set only after all three members have been released, which makes later
                // calls return immediately.
                disposed = true;
            }
        }

        #endregion
    }
}
