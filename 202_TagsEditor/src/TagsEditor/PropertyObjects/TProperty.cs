/*
 * Builds and serves a lazily filled tree of TagViewModel items for the tag, vector or TagManager
 * exposed by TagObject, and offers an update event to listeners. UpdateComboViewItems creates the
 * root and hooks its expand and collapse events to TagViewOnItemExpanded, which resolves the
 * expanded item and fills it through AddChildItems and CreateChildItem. Items with children first
 * get one empty placeholder child, which is replaced by the real children on first expansion. The
 * root and the stored property-changed handler are shared by every tree method and are released by
 * ClearRootAndDispose, both on rebuild and on Dispose. GetSelectedItem searches tag objects
 * recursively by name, both for the tree and for callers.
 */
namespace TagsEditor.PropertyObjects
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows;
    using Editors;
    using Kernel;
    using Kernel.Helpers;
    using Kernel.Messages;
    using Kernel.Tag;

    /// <summary>
    /// Tags/Vectors properties.
    /// </summary>
    public abstract partial class TProperty : AbstractPropertyContainer, IReferencedObject, IPropertyGridHelper
    {
        /// <summary>
        /// The dispose unselected properties thread name.
        /// </summary>
        public const string DISPOSE_THREAD_NAME = "DisposeUnselectedProperties";

        #region Events

        /// <summary>
        /// Signature of update listeners; the argument is whatever property OnUpdateProperty is
        /// given, which need not be the raising instance.
        /// </summary>
        public delegate void UpdatePropertyDelegate(TProperty prop);

        /// <summary>
        /// Event to update this property.
        /// </summary>
        private UpdatePropertyDelegate eUpdateProperty;

        /// <summary>
        /// The event update property.
        /// </summary>
        public event UpdatePropertyDelegate UpdatePropertyEvent
        {
            // Lock-free add: snapshot the current list, build the combined delegate, and store it
            // only if the field still holds the snapshot; if another thread changed it meanwhile,
            // retry from the value it left.
            add
            {
                var oldHandler = this.eUpdateProperty;
                UpdatePropertyDelegate prevHandler;
                do
                {
                    prevHandler = oldHandler;
                    var combined = (UpdatePropertyDelegate)Delegate.Combine(oldHandler, value);
                    // CompareExchange returns the field's previous value, so getting prevHandler
                    // back means the swap happened and the loop ends.
                    oldHandler = Interlocked.CompareExchange(
                        ref this.eUpdateProperty,
                        combined,
                        prevHandler);
                }
                while (oldHandler != prevHandler);
            }

            // Same compare-and-swap loop as add, with Delegate.Remove; removing a handler that is
            // not subscribed leaves the list unchanged, and removing the last one leaves the field
            // null.
            remove
            {
                var oldHandler = this.eUpdateProperty;
                UpdatePropertyDelegate prevHandler;
                do
                {
                    prevHandler = oldHandler;
                    var remaining = (UpdatePropertyDelegate)Delegate.Remove(oldHandler, value);
                    oldHandler = Interlocked.CompareExchange(
                        ref this.eUpdateProperty,
                        remaining,
                        prevHandler);
                }
                while (oldHandler != prevHandler);
            }
        }

        #endregion

        #region Tags/vectors properties definitions

        /// <summary>
        /// The root.
        /// </summary>
        protected TagViewModel root;

        /// <summary>
        /// The ePropChanged.
        /// </summary>
        private PropertyChangedEventHandler ePropChanged;

        #endregion

        /// <summary>
        /// The on update property.
        /// </summary>
        /// <param name="tProp">The t prop.</param>
        protected void OnUpdateProperty(TProperty tProp)
        {
            // Calls each subscribed handler in subscription order with tProp; with no subscribers
            // nothing happens.
            if (this.eUpdateProperty != null)
            {
                this.eUpdateProperty(tProp);
            }
        }

        /// <summary>
        /// The register on update property.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public virtual void RegisterOnUpdateProperty(UpdatePropertyDelegate handler)
        {
            if (this.eUpdateProperty != null)
            {
                // Keeps at most one subscription per handler method: any existing handler with the
                // same method, whatever its target instance, is dropped before the new one is
                // added, so a second object's handler replaces the first's.
                this.UnregisterOnUpdateProperty(handler);
                this.UpdatePropertyEvent += handler;
            }
            else
            {
                this.UpdatePropertyEvent += handler;
            }
        }

        /// <summary>
        /// The unregister on update property.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public virtual void UnregisterOnUpdateProperty(UpdatePropertyDelegate handler)
        {
            if (this.eUpdateProperty != null)
            {
                // GetInvocationList returns a separate array, so unsubscribing inside the loop
                // does not change what is being iterated.
                var list = this.eUpdateProperty.GetInvocationList();
                foreach (var item in list)
                {
                    // Actual event difference only by the instance
                    if (item.Method == handler.Method)
                    {
                        // Removing the list entry itself, not the passed handler, matches the
                        // subscribed delegate with its own target, so entries bound to other
                        // instances are removed too.
                        this.UpdatePropertyEvent -= (UpdatePropertyDelegate)item;
                    }
                }
            }
        }

        /// <summary>
        /// The copia dados.
        /// </summary>
        /// <param name="tProp">The t prop.</param>
        public virtual void copiaDados(TProperty tProp)
        {
        }

        /// <summary>
        /// The update combo view items.
        /// </summary>
        /// <param name="oTagObject">The o tag object.</param>
        /// <param name="oPropChangedHandler">The o prop changed handler.</param>
        /// <returns>
        /// The <see cref="TagViewModel"/>.
        /// </returns>
        public TagViewModel UpdateComboViewItems(
            object oTagObject,
            PropertyChangedEventHandler oPropChangedHandler)
        {
            #region remove existing items

            // A rebuild first detaches every handler from the old tree and disposes it, so old
            // items stop calling back into this object.
            if (this.root != null)
            {
                this.ClearRootAndDispose();
            }

            #endregion

            #region create combo view items

            // Kept for every child item created later and for unregistering them in
            // UnregisterItemHandlers.
            this.ePropChanged = oPropChangedHandler;

            // The cast requires oTagObject to implement ITypeString; another type throws
            // InvalidCastException, and null throws NullReferenceException on AtomicName.
            this.root = new TagViewModel(((ITypeString)oTagObject).AtomicName);

            // Expansion and collapse both go to the same handler, which fills children on the
            // first event only.
            this.root.RegisterOnItemExpanded(this.TagViewOnItemExpanded);
            this.root.RegisterOnItemCollapsed(this.TagViewOnItemExpanded);
            
            // A single tag root returns here with no children and without the property-changed
            // handler attached.
            if (oTagObject is ITag)
            {
                this.root.ItemType = EnumTagViewModelType.Tag;
                return this.root;
            }
            else if (oTagObject is AbstractVector)
            {
                this.root.ItemType = EnumTagViewModelType.Vector;

                if (((AbstractVector)oTagObject).Count > 0)
                {
                    if (this.root.Children != null)
                    {
                        // One empty-named placeholder marks the item as having children;
                        // TagViewOnItemExpanded clears it and adds the real ones.
                        this.root.Children.Add(new TagViewModel(string.Empty));
                    }
                }
            }
            else if (oTagObject is TagManager)
            {
                this.root.ItemType = EnumTagViewModelType.DataType;

                if (((TagManager)oTagObject).Tags.Count > 0)
                {
                    if (this.root.Children != null)
                    {
                        this.root.Children.Add(new TagViewModel(string.Empty));
                    }
                }
            }

            // Objects that are neither tag, vector nor manager also end here, keeping the default
            // ItemType and no children.
            this.root.RegisterOnPropertyChanged(this.ePropChanged);
            return this.root;

            #endregion
        }

        /// <summary>
        /// Fills the expanded or collapsed item with its children.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The event args.</param>
        private void TagViewOnItemExpanded(object sender, RoutedEventArgs args)
        {
            // Events from senders other than TagViewModel are ignored.
            var item = sender as TagViewModel;
            if (item == null)
            {
                return;
            }

            // An item already filled is not refilled; the event instead removes the expand,
            // collapse and property-changed handlers from all of its descendants.
            if (item.AlreadyUpdated)
            {
                this.UnregisterChildrenHandlers(item);
                return;
            }

            var isUdt = false;
            // Walks up from the parent of TagObject to the top-level manager, used below to decide
            // whether the tree belongs to a UDT definition.
            var topManager = ((ITypeString)this.TagObject).GetParent();

            while (topManager.Parent != null)
            {
                topManager = topManager.Parent;
            }

            item.ClearAllChildren(false);

            // The root item, having no parent, is filled straight from TagObject; nested items are
            // found by name through GeneralTagEnumerator.
            if (item.Parent != null)
            {
                // True when the top-level manager is one of the values registered in
                // TagManager.UDTs.
                isUdt = TagManager.UDTs.ContainsValue(topManager);
            }
            else
            {
                this.AddChildItems(ref item, this.TagObject);
                return;
            }

            GeneralTagEnumerator enumerator = null;

            if (isUdt)
            {
                // The lookup name is "@" plus the display name with every '@' removed, so "Motor"
                // and "@Motor" both give "@Motor"; inside a UDT the parent of TagObject is also
                // passed.
                enumerator = new GeneralTagEnumerator(
                    "@" + item.DisplayName.Replace('@'.ToString(), string.Empty),
                    ((ITypeString)this.TagObject).GetParent(),
                    null);
            }
            else
            {
                enumerator = new GeneralTagEnumerator(
                    "@" + item.DisplayName.Replace('@'.ToString(), string.Empty),
                    null);
            }

            item.ClearAllChildren(false);
            if (enumerator.MoveNext())
            {
                // When the enumerator reports an error for the name, children are built from
                // TagObject instead.
                if (enumerator.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
                {
                    this.FillFromTagObject(this.TagObject, item);
                }
                else
                {
                    var found = enumerator.FindTag(enumerator.Current, isUdt);

                    // Falls back to TagObject when the found manager's type string differs from
                    // the item's DataTypeName, or when the found tag's value string is exactly
                    // "?????".
                    if (found is TagManager && item.DataTypeName != ((TagManager)found).StringType)
                    {
                        this.FillFromTagObject(this.TagObject, item);
                    }
                    else if (found is AbstractTag && ((AbstractTag)found).Value.ValueString == "?????")
                    {
                        this.FillFromTagObject(this.TagObject, item);
                    }
                    else
                    {
                        this.AddChildItems(ref item, found);
                    }
                }
            }
            else
            {
                // An enumerator that yields nothing also falls back to TagObject.
                this.FillFromTagObject(this.TagObject, item);
            }

            enumerator.Dispose();
            enumerator = null;
        }

        /// <summary>
        /// Fills the item with the children of the tag object.
        /// </summary>
        /// <param name="tagObject">The tag object.</param>
        /// <param name="item">The item.</param>
        private void FillFromTagObject(object tagObject, TagViewModel item)
        {
            object child = null;

            // Only vectors and managers can supply children here; any other object leaves the item
            // empty.
            if (tagObject is AbstractVector || tagObject is TagManager)
            {
                if (item.ItemType == EnumTagViewModelType.DataType)
                {
                    // A DataType item is filled from a fresh tag created by TagFactory from the
                    // item's type name.
                    child = TagFactory.CreateTag(item.DataTypeName);
                }
                else if (item.ItemType == EnumTagViewModelType.Vector)
                {
                    // A Vector item is filled from the element found by its display name inside
                    // tagObject.
                    child = this.GetSelectedItem(item.DisplayName, tagObject);
                }
                else
                {
                    // Items of other types get no children.
                    return;
                }

                // GetSelectedItem can return null; AddChildItems then adds nothing, since null
                // matches none of its type checks.
                this.AddChildItems(ref item, child);
            }
        }

        /// <summary>
        /// Adds the children of the tag object to the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="tagObject">The tag object.</param>
        private void AddChildItems(ref TagViewModel item, object tagObject)
        {
            // Single tags are leaves and contribute no children.
            if (tagObject is ITag)
            {
                return;
            }

            // A vector is walked through its own Reset, MoveNext and Current cursor, which
            // GetSelectedItem also moves, so it is reset first to start at the first element.
            if (tagObject is AbstractVector)
            {
                ((AbstractVector)tagObject).Reset();
                // Children are collected first and added with one AddRange.
                var children = new List<TagViewModel>();

                while (((AbstractVector)tagObject).MoveNext())
                {
                    var current = ((AbstractVector)tagObject).Current;

                    if (item.Children != null)
                    {
                        children.Add(this.CreateChildItem(current, item));
                    }
                }

                item.Children.AddRange(children);

                return;
            }

            if (tagObject is TagManager)
            {
                // Each tag in the manager becomes one child item, in the order its Tags enumerator
                // yields them.
                if (item.Children != null)
                {
                    var list = new List<TagViewModel>();

                    using (var enumerator = ((TagManager)tagObject).Tags.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            var t = enumerator.Current;
                            list.Add(this.CreateChildItem(t, item));
                        }
                    }

                    item.Children.AddRange(list);
                }
            }
        }

        /// <summary>
        /// Creates the child item for the tag object.
        /// </summary>
        /// <param name="tagObject">The tag object.</param>
        /// <param name="parent">The parent item.</param>
        /// <returns>
        /// The <see cref="TagViewModel"/>.
        /// </returns>
        private TagViewModel CreateChildItem(object tagObject, TagViewModel parent)
        {
            TagViewModel item = null;

            // Managers become DataType items typed by their StringType, vectors become Vector
            // items, and anything else becomes a leaf with an empty type name.
            if (tagObject is TagManager)
            {
                item = new TagViewModel(((ITypeString)tagObject).AtomicName, parent, (tagObject as TagManager).StringType);
                item.ItemType = EnumTagViewModelType.DataType;
                // Only a manager with at least one tag gets the placeholder, so an empty manager
                // shows no children.
                if (((TagManager)tagObject).Tags.Count > 0)
                {
                    if (item.Children != null)
                    {
                        item.Children.Add(new TagViewModel(string.Empty));
                    }
                }
            }
            else if (tagObject is AbstractVector)
            {
                // The vector's type string is taken from the matching entry found under the tag
                // object, looked up by the path "parent name.atomic name", or from the vector
                // itself when no entry matches.
                var selectedItem = this.GetSelectedItem(parent.Name + "." + ((ITypeString)tagObject).AtomicName, this.TagObject);
                // The type string comes from the match found under TagObject by the "parent.name"
                // path, or from the vector itself when none matches.
                item = new TagViewModel(((ITypeString)tagObject).AtomicName, parent, ((ITypeString)(selectedItem ?? tagObject)).StringType);
                item.ItemType = EnumTagViewModelType.Vector;
                if (((AbstractVector)tagObject).Count > 0)
                {
                    if (item.Children != null)
                    {
                        item.Children.Add(new TagViewModel(string.Empty));
                    }
                }
            }
            else
            {
                item = new TagViewModel(((ITypeString)tagObject).AtomicName, parent, string.Empty);
            }

            // Only items given a placeholder get expand and collapse handlers; leaves never raise
            // a fill.
            if (item.Children != null)
            {
                if (item.Children.Count > 0)
                {
                    item.RegisterOnItemExpanded(this.TagViewOnItemExpanded);
                    item.RegisterOnItemCollapsed(this.TagViewOnItemExpanded);
                }
            }

            // Every child, leaf or not, forwards its property changes to the handler stored by
            // UpdateComboViewItems.
            item.RegisterOnPropertyChanged(this.ePropChanged);
            return item;
        }

        /// <summary>
        /// The clear root and dispose.
        /// </summary>
        private void ClearRootAndDispose()
        {
            // Descendants are detached first, then the root itself, before disposing; callers
            // check that root is not null.
            this.UnregisterChildrenHandlers(this.root);
            this.UnregisterItemHandlers(this.root);
            this.root.Dispose();
            // Clearing the field lets the next rebuild or Dispose skip teardown.
            this.root = null;
        }

        /// <summary>
        /// Unregisters the handlers of the item.
        /// </summary>
        /// <param name="item">The item.</param>
        private void UnregisterItemHandlers(TagViewModel item)
        {
            item.UnregisterOnItemExpanded(this.TagViewOnItemExpanded);
            // The property-changed handler is unregistered only if one was stored.
            if (this.ePropChanged != null)
            {
                item.UnregisterOnPropertyChanged(this.ePropChanged);
            }

            item.UnregisterOnItemCollapsed(this.TagViewOnItemExpanded);
        }

        /// <summary>
        /// Unregisters the handlers of all the children of the item.
        /// </summary>
        /// <param name="item">The item.</param>
        private void UnregisterChildrenHandlers(TagViewModel item)
        {
            if (item.Children == null)
            {
                return;
            }

            // Depth-first over all descendants, placeholders included; null entries are skipped.
            for (var i = 0; i < item.Children.Count; i++)
            {
                var tViewModel = item.Children[i];
                if (tViewModel != null)
                {
                    this.UnregisterItemHandlers(tViewModel);
                    this.UnregisterChildrenHandlers(tViewModel);
                }
            }
        }

        /// <summary>
        /// The get selected item.
        /// </summary>
        /// <param name="tagName">The tag name.</param>
        /// <param name="oTagObject">The o tag object.</param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        public object GetSelectedItem(string tagName, object oTagObject)
        {
            object ret = null;
            // A tag matches when tagName starts with its atomic name, so a tag named "Speed"
            // matches both "Speed" and "SpeedMax"; a tag that does not match ends the search with
            // null.
            if (oTagObject is ITag)
            {
                if (tagName.StartsWith(((ITypeString)oTagObject).AtomicName))
                {
                    return oTagObject;
                }
            }

            if (oTagObject is AbstractVector)
            {
                // A vector matches only on an exact name; otherwise each element is searched with
                // the same tagName and the first hit is returned.
                if (((ITypeString)oTagObject).AtomicName == tagName)
                {
                    return oTagObject;
                }

                ((AbstractVector)oTagObject).Reset();
                while (((AbstractVector)oTagObject).MoveNext())
                {
                    object current = ((AbstractVector)oTagObject).Current;
                    ret = this.GetSelectedItem(tagName, current);
                    if (ret != null)
                    {
                        return ret;
                    }
                }
            }
            else if (oTagObject is TagManager)
            {
                // A manager matches only on an exact name before its tags are searched.
                if (((ITypeString)oTagObject).AtomicName == tagName)
                {
                    return oTagObject;
                }

                using (var enumerator = ((TagManager)oTagObject).Tags.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var t = enumerator.Current;
                        // Drops the first dotted segment before descending, so "Motor.Speed"
                        // becomes "Speed"; without a dot, IndexOf gives -1 and the name stays
                        // unchanged.
                        ret = this.GetSelectedItem(tagName.Remove(0, tagName.IndexOf(".") + 1), t);

                        if (ret is ITag)
                        {
                            // A tag hit is confirmed by the part of its full name after the first
                            // '/', which must equal or end with the full tagName, or the search
                            // continues; a name with no '/' makes index 1 throw
                            // IndexOutOfRangeException.
                            var name = ((ITag)ret).Name.ValueString.Split('/')[1];
                            if (!name.Equals(tagName) && !name.EndsWith(tagName))
                            {
                                ret = null;
                            }
                        }

                        if (ret != null)
                        {
                            return ret;
                        }
                    }
                }
            }

            // Null when nothing matches at any depth.
            return null;
        }

        /// <summary>
        /// Gets the name of the PG.
        /// </summary>
        [Browsable(false)]
        public virtual string PGName
        {
            // The atomic name of TagObject, or an empty string when it is null or not an
            // ITypeString.
            get
            {
                ITypeString oTagObj = null;
                oTagObj = this.TagObject as ITypeString;

                if (oTagObj != null)
                {
                    return oTagObj.AtomicName;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the o tag object.
        /// </summary>
        public abstract object TagObject
        {
            get;
        }

        /// <summary>
        /// The get editor reference.
        /// </summary>
        /// <returns>
        /// The <see cref="EditorReference"/>.
        /// </returns>
        public abstract EditorReference GetEditorReference();

        /// <summary>
        /// The Dispose() method
        /// </summary>
        /// <param name="disposing">
        /// if set to <c>true</c> elements are being disposed.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Repeated calls after disposal return at once.
            if (this._disposed)
            {
                return;
            }

            if (disposing)
            {
                // The tree and its handlers are released only on explicit disposal, not from a
                // finalizer.
                if (this.root != null)
                {
                    this.ClearRootAndDispose();
                }

                // Dropping the subscribers stops this object from keeping their targets
                // referenced.
                this.eUpdateProperty = null;
            }

            // The base class always runs its own cleanup, whichever path was taken.
            base.Dispose(disposing);
        }
    }
}
