/*
 * Represents one row of a multi-tag viewer: a map from each configured item's Guid to a wrapper
 * around the tag property that the item's path resolves to. Construction either resolves each item
 * path against a tag (retrying on its parents) through the recursive findItem, or pairs items with
 * an already-resolved property array by position. subscribe then creates one engine event per
 * resolved property, caches it in m_events and reuses it on later activations, while deactivation
 * unsubscribes the cached events. The row also acts as its own enumerator over the map, so every
 * enumeration shares a single cursor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;

namespace Graphics.Objects
{
    /// <summary>
    /// Each enumeration of the row resets and reuses this same object, so two enumerations in
    /// progress at once move the same cursor.
    /// </summary>
    internal class MultiTagViewerRow : INotifyPropertyChanged, IEnumerable<KeyValuePair<Guid, MultiTagViewerRowItemWrapper>>,
        IEnumerator<KeyValuePair<Guid, MultiTagViewerRowItemWrapper>>
    {
        private int m_nIndex;
        private object m_oTag;
        private bool m_bIsHandlerRegistered;
        private bool m_bHasItemChangedByScript;
        private bool m_bEventsSubscribed;

        /// <summary>
        /// Keyed by the configured item's ItemID; values are never null, because the indexer setter
        /// removes an entry instead of storing null.
        /// </summary>
        private Dictionary<Guid, MultiTagViewerRowItemWrapper> m_mProps = new Dictionary<Guid, MultiTagViewerRowItemWrapper>();
        /// <summary>
        /// Caches the event created for each item together with the property it was subscribed on,
        /// so a later activation can resubscribe the same event without creating a new one.
        /// </summary>
        private Dictionary<Guid, KeyValuePair<ITagProperty, IEvent>> m_events = new Dictionary<Guid, KeyValuePair<ITagProperty, IEvent>>();

        public MultiTagViewerRow(IList<MultiTagViewerItem> items, ITypeString oTag, int index, int[] indexes)
        {
            this.Index = index;
            this.Tag = oTag;
            this.addItemsToRow(items, oTag, indexes);
        }

        public MultiTagViewerRow(IList<MultiTagViewerItem> items, ITagProperty[] properties, int index)
        {
            this.Index = index;
            this.addItemsToRow(items, properties);
        }
        /// <summary>
        /// A missing key reads as null rather than throwing, and assigning null deletes the entry.
        /// </summary>
        public MultiTagViewerRowItemWrapper this[Guid key]
        {
            get
            {
                MultiTagViewerRowItemWrapper item;
                this.m_mProps.TryGetValue(key, out item);
                return item;
            }
            set
            {
                if (value != null)
                    this.m_mProps[key] = value;
                else
                    this.m_mProps.Remove(key);
            }
        }

        public int Index
        {
            get
            {
                return this.m_nIndex;
            }
            private set
            {
                this.m_nIndex = value;
            }
        }

        public ITypeString Tag
        {
            get
            {
                // The tag is stored untyped and cast on read; the properties-array constructor
                // never sets it, so it stays null for such rows.
                return (ITypeString)this.m_oTag;
            }
            private set
            {
                this.m_oTag = value;
            }
        }

        public bool IsHandlerRegistered
        {
            get
            {
                return this.m_bIsHandlerRegistered;
            }
            set
            {
                this.m_bIsHandlerRegistered = value;
            }
        }

        public bool HasItemChangedByScript
        {
            get
            {
                return this.m_bHasItemChangedByScript;
            }
            set
            {
                this.m_bHasItemChangedByScript = value;
            }
        }

        private void addItemsToRow(IList<MultiTagViewerItem> items, ITypeString oTag, int[] indexes)
        {
            foreach (var it in items)
            {
                try
                {
                    ITagProperty found = this.findItem(it.Path, oTag, indexes);

                    // If the path cannot be resolved on the row's tag, each ancestor is tried in
                    // turn, nearest first, until one resolves it or the chain ends.
                    if (found == null)
                        for (ITypeString oParentTag = oTag.GetParent(); oParentTag != null && found == null; oParentTag = oParentTag.GetParent())
                            found = this.findItem(it.Path, oParentTag, indexes);

                    if (found != null)
                    {
                        var item = new MultiTagViewerRowItemWrapper(it, found, this.Index);

                        this[it.ItemID] = item;
                    }
                    else if (it.IsSubscribed)
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.System, StringTable.MultiTagViewer_ConfiguredItemNotFound);
                }
                catch (Exception ex)
                {
                    // findItem throws ArgumentException with just the parameter name as its
                    // message, which is what these comparisons match.
                    if (ex.Message == "sPath")
                        Logger.Log(LogLevel.MessageSeverity.Error, StringTable.MTV_AddRowErrorPath);
                    else if (ex.Message == "oTag")
                        Logger.Log(LogLevel.MessageSeverity.Error, StringTable.MTV_AddRowErrorTag);
                }
            }
        }

        private void addItemsToRow(IList<MultiTagViewerItem> items, ITagProperty[] properties)
        {
            int i = 0;
            foreach (var it in items)
            {
                try
                {
                    // Items and properties are paired by position: the item at position i takes
                    // properties[i].
                    var item = new MultiTagViewerRowItemWrapper(it, properties[i], this.Index);
                    this[it.ItemID] = item;
                }
                catch (Exception ex)
                {
                    if (ex.Message == "sPath")
                        Logger.Log(LogLevel.MessageSeverity.Error, StringTable.MTV_AddRowErrorPath);
                    else if (ex.Message == "oTag")
                        Logger.Log(LogLevel.MessageSeverity.Error, StringTable.MTV_AddRowErrorTag);
                }
                finally
                {
                    // Incrementing in finally keeps the pairing aligned even when building one
                    // item's wrapper throws.
                    i++;
                }
            }
        }

        private ITagProperty findItem(string sPath, object oTag, int[] indexes)
        {
            if (oTag == null)
                throw new ArgumentException("oTag");

            if (string.IsNullOrEmpty(sPath))
                throw new ArgumentException("sPath");

            // The path is split at its first dot: "Motor.Speed" gives memberName "Motor" and
            // member "Speed"; a path with no dot gives an empty member.
            int tokenLength = sPath.IndexOf('.');
            string memberName;
            string member;
            if (tokenLength < 0)
            {
                memberName = sPath;
                member = string.Empty;
            }
            else
            {
                memberName = sPath.Substring(0, tokenLength);
                member = sPath.Substring(tokenLength + 1);
            }

            if (oTag is TagManager)
            {
                // Tag manager lookups consume the first path segment and continue with the
                // remainder on the returned object.
                object oTmp = ((TagManager)oTag).Get(memberName);

                return this.findItem(member, oTmp, indexes);
            }
            if (oTag is AbstractVector)
            {
                object element = null;
                // Without indexes a sample element stands in for the vector; otherwise the element
                // at indexes[0], [0..1] or [0..2] is taken, according to the vector's rank.
                if (indexes == null)
                    element = ((AbstractVector)oTag).getSample();
                else if (oTag is Vector1Dim)
                    element = ((Vector1Dim)oTag)[indexes[0]];
                else if (oTag is Vector2Dim)
                    element = ((Vector2Dim)oTag)[indexes[0], indexes[1]];
                else if (oTag is Vector3Dim)
                    element = ((Vector3Dim)oTag)[indexes[0], indexes[1], indexes[2]];

                // The full path, first segment included, is applied again to the chosen element;
                // for "Temp" with an empty member this passes "Temp.", which splits back into
                // "Temp" and an empty member.
                return this.findItem(memberName + "." + member, element, indexes);
            }

            ITag tag = oTag as ITag;

            // While more path remains, the first segment is dropped and the rest is resolved on
            // this same tag, with indexes no longer passed down.
            if (!string.IsNullOrEmpty(member))
                return this.findItem(member, oTag, null);

            // Property names are looked up in upper case, so the path's casing does not matter
            // here.
            object oProp = tag.GetProperty(tag.GetPropertyIndex(memberName.ToUpper()));

            if (oProp is ITagProperty)
                return (ITagProperty)oProp;

            return null;
        }

        /// <summary>
        /// Passing false for activate with this overload also deactivates every wrapper.
        /// </summary>
        public void subscribe(IEngine eng, bool activate)
        {
            this.subscribe(eng, activate, true);
        }

        public void subscribe(IEngine eng, bool activate, bool bPropsAlso)
        {
            if (activate)
            {
                foreach (var i in this.m_mProps)
                {
                    if (i.Value == null || i.Value.Prop == null)
                        continue;

                    // Items without an internal path get no engine event and no wrapper
                    // subscription.
                    if (string.IsNullOrEmpty(i.Value.MultiTagItem.InternalPath))
                        continue;

                    // The event is created and subscribed only the first time an item is
                    // activated; afterwards the cached event is resubscribed only if the row is
                    // currently unsubscribed, which keeps repeated activations from subscribing it
                    // twice.
                    if (!this.m_events.ContainsKey(i.Key))
                    {
                        IEvent ev = eng.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                        ev.Info = i.Value.MultiTagItem.InternalPath;
                        ev.Id = i.Value.Prop.Index;
                        ev.Handler = i.Value;
                        i.Value.Prop.Subscribe(ev, true, false);

                        this.m_events.Add(i.Key, new KeyValuePair<ITagProperty, IEvent>(i.Value.Prop, ev));
                    }
                    else if (!this.m_bEventsSubscribed)
                        this.m_events[i.Key].Key.Subscribe(this.m_events[i.Key].Value, true, false);

                    i.Value.Subscribe(eng, activate);
                }

                this.m_bEventsSubscribed = true;
                return;
            }

            // Cached events are unsubscribed but kept in m_events, so the next activation reuses
            // them.
            foreach (var pair in this.m_events)
                pair.Value.Key.Subscribe(pair.Value.Value, false, false);
            this.m_bEventsSubscribed = false;

            // With bPropsAlso false only the row-level events are dropped and each wrapper keeps
            // its own subscription state.
            if (!bPropsAlso)
                return;

            foreach (var i in this.m_mProps)
                i.Value.Subscribe(eng, false);
        }

        /// <summary>
        /// Each wrapper receives the new row index along with the row itself.
        /// </summary>
        public void RefreshIndex(int newIndex)
        {
            foreach (MultiTagViewerRowItemWrapper wp in this.m_mProps.Values)
            {
                this.Index = newIndex;
                wp.RefreshIndex(newIndex);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void setChanged(string prop)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        private int m_iSelectedIndex;
        public KeyValuePair<Guid, MultiTagViewerRowItemWrapper> Current
        {
            get
            {
                // At -1, before the first MoveNext, Current reports the first entry rather than
                // throwing; on an empty row ElementAt throws here.
                if (this.m_iSelectedIndex == -1)
                    return this.m_mProps.ElementAt(0);
                // ElementAt walks the dictionary from its start, so each read costs time in
                // proportion to the cursor position.
                return this.m_mProps.ElementAt(this.m_iSelectedIndex);
            }
        }

        /// <summary>
        /// Nothing is released here, so the row stays usable after a foreach ends.
        /// </summary>
        public void Dispose()
        {
        }

        #region IEnumerator Members

        object System.Collections.IEnumerator.Current
        {
            get
            {
                if (this.m_iSelectedIndex == -1)
                    return this.m_mProps.ElementAt(0);
                else
                    return this.m_mProps.ElementAt(this.m_iSelectedIndex);
            }
        }

        public bool MoveNext()
        {
            // The cursor stops at Count - 1: with three entries it moves -1→0→1→2, and the fourth
            // call returns false.
            if (this.m_iSelectedIndex >= this.m_mProps.Count - 1)
                return false;
            this.m_iSelectedIndex++;
            return true;
        }

        public void Reset()
        {
            this.m_iSelectedIndex = -1;
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator<KeyValuePair<Guid, MultiTagViewerRowItemWrapper>> GetEnumerator()
        {
            // Resetting here lets each foreach start from the first entry, even though the same
            // object is handed out every time.
            this.Reset();
            return this;
        }

        /// <summary>
        /// Like the generic overload this resets the cursor, so a non-generic enumeration
        /// starts from the first entry.
        /// </summary>
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            this.Reset();
            return this;
        }

        #endregion
    }
}
