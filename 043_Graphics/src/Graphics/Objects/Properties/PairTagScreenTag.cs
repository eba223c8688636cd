/*
 * Holds a pair of strings, a tag and a screen tag, and reports changes to either one. Each setter
 * ignores an equal value; otherwise it raises PropertyChanging (unless InUndoRedo is set), writes
 * the field, raises PropertyChanged and then UpdateItemsEvent. The two property events keep their
 * handler lists in private fields that are updated with a lock-free compare-exchange loop. The
 * Register and Unregister helpers match handlers by their target method alone, so registering a
 * method again replaces the earlier subscription instead of adding a second one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Graphics.Objects.Properties;

    public class PairTagScreenTag : ICloneable
    {
        public delegate void UpdateItems();

        public event UpdateItems UpdateItemsEvent;

        [DataMember(Name = "Tag")] private string _tag;

        [DataMember(Name = "ScreenTag")] private string _screenTag;

        public PairTagScreenTag()
        {
            _tag = "";
            _screenTag = "";
        }

        /// <summary>
        /// The screen tag comes first in this constructor, the reverse of the field order; swapping
        /// the arguments silently swaps the two values.
        /// </summary>
        public PairTagScreenTag(string screenTag, string tag)
        {
            _screenTag = screenTag;
            _tag = tag;
        }

        public string Tag
        {
            get => _tag;
            set
            {
                if (_tag == value)
                    return;
                // While InUndoRedo is set, the new value is still written; only the changing
                // notification is skipped.
                // Changing fires before the write so a listener can record the old value for undo;
                // changed fires after it.
                if (!InUndoRedo)
                    SetChanging("Tag");
                _tag = value;
                SetChanged("Tag");
                // UpdateItemsEvent carries no arguments and fires after PropertyChanged, so its
                // handlers already see the new value.
                if (UpdateItemsEvent != null)
                    UpdateItemsEvent();
            }
        }

        public string ScreenTag
        {
            get => _screenTag;
            set
            {
                if (_screenTag == value)
                    return;
                // As with Tag, the value is still written during undo/redo; only the changing
                // notification is skipped, while changed and UpdateItemsEvent still fire.
                if (!InUndoRedo)
                    SetChanging("ScreenTag");
                _screenTag = value;
                SetChanged("ScreenTag");
                if (UpdateItemsEvent != null)
                    UpdateItemsEvent();
            }
        }

        /// <summary>
        /// Set by the caller around undo/redo. It only suppresses PropertyChanging, so a replayed
        /// value is not recorded again as a new undo step.
        /// </summary>
        private bool _inUndoRedo;

        public bool InUndoRedo
        {
            get => _inUndoRedo;
            set => _inUndoRedo = value;
        }

        
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler oldHandler, currentHandler, newHandler;
                // Reads the current list, builds a combined copy and stores it only if the field
                // still holds the list that was read. For example, if another thread adds handler
                // B between the read and the exchange, CompareExchange returns the list with B,
                // the references differ, and the loop retries so B is kept.
                do
                {
                    oldHandler = _propertyChanged;
                    newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
                    currentHandler =
                        System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newHandler, oldHandler);
                } while (!ReferenceEquals(currentHandler, oldHandler));
            }
            remove
            {
                PropertyChangedEventHandler oldHandler, currentHandler, newHandler;
                do
                {
                    oldHandler = _propertyChanged;
                    // Delegate.Remove removes the last matching entry and returns null when the
                    // list becomes empty. A handler that is not subscribed leaves the list
                    // unchanged, so the exchange succeeds on the first pass.
                    newHandler = (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);
                    currentHandler =
                        System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newHandler, oldHandler);
                } while (!ReferenceEquals(currentHandler, oldHandler));
            }
        }

        protected void SetChanged(string prop)
        {
            // The sender is always this instance, and the name is passed exactly as the setter
            // gives it.
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        private PropertyChangingEventHandler _propertyChanging;

        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler oldHandler, currentHandler, newHandler;
                do
                {
                    oldHandler = _propertyChanging;
                    newHandler = (PropertyChangingEventHandler)Delegate.Combine(oldHandler, value);
                    currentHandler =
                        System.Threading.Interlocked.CompareExchange(ref _propertyChanging, newHandler, oldHandler);
                } while (!ReferenceEquals(currentHandler, oldHandler));
            }
            remove
            {
                PropertyChangingEventHandler oldHandler, currentHandler, newHandler;
                do
                {
                    oldHandler = _propertyChanging;
                    newHandler = (PropertyChangingEventHandler)Delegate.Remove(oldHandler, value);
                    currentHandler =
                        System.Threading.Interlocked.CompareExchange(ref _propertyChanging, newHandler, oldHandler);
                } while (!ReferenceEquals(currentHandler, oldHandler));
            }
        }

        protected void SetChanging(string prop)
        {
            if (_propertyChanging != null)
                _propertyChanging(this, new PropertyChangingEventArgs(prop));
        }


        /// <summary>
        /// Only the two strings are copied. The clone starts with no subscribers on any event and
        /// with InUndoRedo false.
        /// </summary>
        public object Clone()
        {
            return new PairTagScreenTag
            {
                _tag = _tag,
                _screenTag = _screenTag
            };
        }

        /// <summary>
        /// Any existing subscriber whose Method equals the handler's is removed first, whatever its
        /// target object. If A.Refresh is subscribed and B.Refresh is registered, A's delegate is
        /// dropped and only B's remains. GetInvocationList returns a snapshot array, so
        /// unsubscribing inside the loop does not disturb the iteration.
        /// </summary>
        public void RegisterUpdateItemsEvent(UpdateItems handler)
        {
            if (UpdateItemsEvent != null)
                foreach (var d in UpdateItemsEvent.GetInvocationList())
                    if (d.Method == handler.Method)
                        UpdateItemsEvent -= (UpdateItems)d;
            UpdateItemsEvent += handler;
        }

        public void UnregisterUpdateItemsEvent(UpdateItems handler)
        {
            if (UpdateItemsEvent != null)
                foreach (var d in UpdateItemsEvent.GetInvocationList())
                    if (d.Method == handler.Method)
                        UpdateItemsEvent -= (UpdateItems)d;
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // While the application is being validated, no changing handler is attached at all.
            // Unregistering has no such check.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return;
            if (_propertyChanging != null)
                foreach (var d in _propertyChanging.GetInvocationList())
                    if (d.Method == handler.Method)
                        PropertyChanging -= (PropertyChangingEventHandler)d;
            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Removes every subscriber with the same method, not just one, regardless of which
            // object it belongs to.
            if (_propertyChanging != null)
                foreach (var d in _propertyChanging.GetInvocationList())
                    if (d.Method == handler.Method)
                        PropertyChanging -= (PropertyChangingEventHandler)d;
        }
    }
