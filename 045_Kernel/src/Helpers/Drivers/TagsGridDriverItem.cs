/*
 * Holds one row of a tag grid: a tag name paired with an item string whose columns are separated
 * by '¨', and reports edits to them through the standard property-changing and property-changed
 * events. Grid edits to a single column arrive through TemplateItem, which rebuilds the whole item
 * string, applies any column-disabling rules and then commits through the Item setter so that both
 * notifications fire. The InUndoRedo flag, set by the caller while it replays history, mutes
 * change-start events, stops OldTag from being captured and makes TemplateItem writes no-ops.
 * Subscriptions are meant to go through the Register methods, which collapse duplicate
 * registrations of the same handler method.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using Kernel.Logic;
using Kernel.Tag;

#endregion

namespace Kernel.Helpers.Drivers
{
    public class TagsGridDriverItem : IDriverItem, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IDisposable
    {
        private string _tag;
        private string _item;
        /// <summary>
        /// Tag value before the first edit; once captured it is kept across later edits until
        /// cleared through OldTag.
        /// </summary>
        private string _oldTag;
        private bool _inredo;
        /// <summary>
        /// Value Item had just before its most recent change, written even during undo/redo.
        /// </summary>
        private string _oldItem = "";
        private List<string> _templateItems;
        /// <summary>
        /// Column rules applied by TemplateItem; null means no rules.
        /// </summary>
        private List<TagsGridColumnDisabledValues> _ColoumnDisabledValues;
        private PropertyChangingEventHandler _onchangingHandler;
        private PropertyChangedEventHandler _onchangedHandler;
        private bool disposed;

        public TagsGridDriverItem(string defalutValue = "")
        {
            this._item = defalutValue;
        }

        public TagsGridDriverItem(string commURI, string tagName)
        {
            this._tag = tagName;
            this._item = new CommURI(commURI).Item;
        }

        public string Tag
        {
            // A null tag reads as an empty string, which is also the state after Dispose.
            get => this._tag == null ? "" : this._tag;
            set
            {
                // Only one leading '@' is removed, so "@@A" becomes "@A".
                if (value.StartsWith("@"))
                    value = value.Substring(1);
                if (this._tag == value)
                    return;
                if (!this._inredo)
                {
                    this.SetChanging(nameof(Tag));
                    // Captured only when nothing is recorded yet, so after edits A to B to C
                    // OldTag still holds A.
                    if (string.IsNullOrEmpty(this._oldTag))
                        this._oldTag = this._tag;
                }
                this._tag = value;
                // Changed is raised even during undo/redo; only Changing is suppressed there.
                this.SetChanged(nameof(Tag));
            }
        }

        public string Item
        {
            get => this._item;
            set
            {
                if (this._item == value)
                    return;
                if (!this._inredo)
                    this.SetChanging(nameof(Item));
                this._oldItem = this._item;
                this._item = value;
                this.SetChanged(nameof(Item));
                // TemplateItem reads Item, so grid cells bound to it need refreshing too.
                this.SetChanged(nameof(TemplateItem));
            }
        }

        public string TemplateItem
        {
            get => this.Item;
            set
            {
                // Input is "value¨column", e.g. "5¨2" puts "5" into element 2 of Item; anything
                // without exactly one separator or with a non-integer column is ignored.
                if (this._inredo)
                    return;
                string[] parts = value.Split('¨');
                if (parts.Length != 2)
                    return;
                string newValue = parts[0];
                string columnText = parts[1];
                int column;
                if (!int.TryParse(columnText, out column))
                    return;
                string item = StringLine.SetElement(this.Item ?? "", column, newValue, '¨');
                // An edit that leaves the string unchanged raises no events and skips the
                // disabling rules.
                if (item == this.Item)
                    return;
                if (this._ColoumnDisabledValues != null)
                {
                    foreach (TagsGridColumnDisabledValues disabled in this._ColoumnDisabledValues)
                    {
                        // The rule matches on the raw column text, so "02" does not match a rule
                        // whose ColumnOrigin is "2".
                        if (columnText != disabled.ColumnOrigin)
                            continue;
                        bool notEnabled = true;
                        string[] enabledValues = disabled.ValuesEnabled.Split(';');
                        for (int x = 0; x < enabledValues.Length; x++)
                        {
                            if (enabledValues[x] == newValue)
                            {
                                notEnabled = false;
                                break;
                            }
                        }

                        if (!notEnabled)
                            continue;
                        // Example: a rule with ColumnOrigin "1", ValuesEnabled "A;B",
                        // ColumnDisabled 3 and DisabledValue "0" turns "C¨1" into a change that
                        // also writes "0" into element 3; the comparison uses the item as it was
                        // before this edit.
                        if (StringLine.GetElement(this.Item ?? "", disabled.ColumnDisabled, '¨') != disabled.DisabledValue)
                            item = StringLine.SetElement(item, disabled.ColumnDisabled, disabled.DisabledValue, '¨');
                    }
                }

                // Committing through the Item setter raises the Changing and Changed notifications
                // for the whole edit.
                this.Item = item;
            }
        }

        public List<string> TemplateItems
        {
            get
            {
                // Created on first read, so callers never get null unless null is assigned through
                // the setter.
                if (this._templateItems == null)
                    this._templateItems = new List<string>();
                return this._templateItems;
            }
            set
            {
                this._templateItems = value;
                this.SetChanged(nameof(TemplateItems));
            }
        }

        public List<TagsGridColumnDisabledValues> DisabledValues
        {
            get => this._ColoumnDisabledValues;
            set => this._ColoumnDisabledValues = value;
        }

        public string OldTag
        {
            get => this._oldTag;
            set => this._oldTag = value;
        }

        /// <summary>
        /// True while the caller replays undo/redo, which suppresses Changing events, OldTag
        /// capture and TemplateItem writes.
        /// </summary>
        public bool InUndoRedo
        {
            get => this._inredo;
            set => this._inredo = value;
        }

        /// <summary>
        /// Checks the raw field, so a tag of null or "" counts as empty.
        /// </summary>
        public bool IsEmpty() => string.IsNullOrEmpty(this._tag);

        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler changingEventHandler1;
                PropertyChangingEventHandler changingEventHandler2 = this._onchangingHandler;
                // Lock-free add: if another thread swapped the handler between the read and
                // CompareExchange, the loop retries with the newer value.
                do
                {
                    changingEventHandler1 = changingEventHandler2;
                    PropertyChangingEventHandler changingEventHandler3 = changingEventHandler1 + value;
                    changingEventHandler2 =
                        System.Threading.Interlocked.CompareExchange(ref this._onchangingHandler, changingEventHandler3, changingEventHandler1);
                } while (changingEventHandler2 != changingEventHandler1);
            }
            remove
            {
                PropertyChangingEventHandler changingEventHandler1;
                PropertyChangingEventHandler changingEventHandler2 = this._onchangingHandler;
                do
                {
                    changingEventHandler1 = changingEventHandler2;
                    PropertyChangingEventHandler changingEventHandler3 = changingEventHandler1 - value;
                    changingEventHandler2 =
                        System.Threading.Interlocked.CompareExchange(ref this._onchangingHandler, changingEventHandler3, changingEventHandler1);
                } while (changingEventHandler2 != changingEventHandler1);
            }
        }

        protected void SetChanging(string prop)
        {
            // With no subscribers nothing is raised.
            if (this._onchangingHandler == null)
                return;
            this._onchangingHandler(this, new PropertyChangingEventArgs(prop));
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // While this flag is set no handler is attached at all.
            if (LogicalCompiler.ValidatingApplication)
                return;
            // Removing first keeps one subscription per handler method, so repeated registration
            // does not raise the event twice.
            if (this._onchangingHandler != null)
                this.UnregisterOnPropertyChanging(handler);
            this.PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (this._onchangingHandler == null)
                return;
            // Works on a snapshot of the invocation list, so removing entries inside the loop does
            // not disturb the iteration.
            Delegate[] invocationList = (Delegate[])this._onchangingHandler.GetInvocationList();
            for (int index = 0; index < invocationList.Length; ++index)
            {
                Delegate @delegate = invocationList[index];
                // Matching is by method only, so a subscription of the same method on a different
                // target object is removed as well.
                if (@delegate.Method == handler.Method)
                {
                    this.PropertyChanging -= (PropertyChangingEventHandler)@delegate;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler changedEventHandler1;
                PropertyChangedEventHandler changedEventHandler2 = this._onchangedHandler;
                // Same compare-and-swap retry as the PropertyChanging accessors, applied to the
                // changed-event handler.
                do
                {
                    changedEventHandler1 = changedEventHandler2;
                    PropertyChangedEventHandler changedEventHandler3 = changedEventHandler1 + value;
                    changedEventHandler2 =
                        System.Threading.Interlocked.CompareExchange(ref this._onchangedHandler, changedEventHandler3, changedEventHandler1);
                } while (changedEventHandler2 != changedEventHandler1);
            }
            remove
            {
                PropertyChangedEventHandler changedEventHandler1;
                PropertyChangedEventHandler changedEventHandler2 = this._onchangedHandler;
                do
                {
                    changedEventHandler1 = changedEventHandler2;
                    PropertyChangedEventHandler changedEventHandler3 = changedEventHandler1 - value;
                    changedEventHandler2 =
                        System.Threading.Interlocked.CompareExchange(ref this._onchangedHandler, changedEventHandler3, changedEventHandler1);
                } while (changedEventHandler2 != changedEventHandler1);
            }
        }

        protected void SetChanged(string prop)
        {
            // Without subscribers the notification is skipped.
            if (this._onchangedHandler == null)
                return;
            this._onchangedHandler(this, new PropertyChangedEventArgs(prop));
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Skipped entirely while this flag is set, so no changed handler is attached.
            if (LogicalCompiler.ValidatingApplication)
                return;
            // Replaces any earlier subscription of the same method instead of stacking a second
            // one.
            if (this._onchangedHandler != null)
                this.UnregisterOnPropertyChanged(handler);
            this.PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (this._onchangedHandler == null)
                return;
            // Iterates a copied list and, as above, compares only the method, not the target.
            Delegate[] invocationList = (Delegate[])this._onchangedHandler.GetInvocationList();
            for (int index = 0; index < invocationList.Length; ++index)
            {
                Delegate @delegate = invocationList[index];
                if (@delegate.Method == handler.Method)
                {
                    this.PropertyChanged -= (PropertyChangedEventHandler)@delegate;
                }
            }
        }

        /// <summary>
        /// Only Tag and Item are copied; handlers, template items, disabled rules and OldTag start
        /// fresh, and Tag passes through its setter, so a leading '@' is stripped.
        /// </summary>
        public object Clone() => new TagsGridDriverItem("")
        {
            Tag = this.Tag,
            Item = this.Item
        };

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first.
            if (this.disposed)
                return;
            if (disposing)
            {
                // Clearing the fields makes Tag read as "" and IsEmpty return true afterwards.
                this._tag = null;
                this._item = null;
            }
            this.disposed = true;
        }

        /// <summary>
        /// True when the item taken from the tag's communication string differs from this row's
        /// Item, meaning the configuration was edited.
        /// </summary>
        public bool hasChangeConfig(ITag tag) => !new CommURI(tag.Comm.ValueString).Item.Equals(this.Item);
    }
}
