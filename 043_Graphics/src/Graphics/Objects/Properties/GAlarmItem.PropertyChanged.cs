/*
 * Gives GAlarmItem a summary of whether any alarm condition is active, access to its alarm fields
 * and per-key tag property lists, and its PropertyChanged and PropertyChanging events. Both events
 * keep their handlers in private delegate fields, which the accessors update with a
 * compare-exchange retry loop so that concurrent subscribe or unsubscribe calls do not overwrite
 * each other. RegisterOnPropertyChanged and UnregisterOnPropertyChanged go through the same
 * accessors, matching existing handlers by their method. OnPropertyChanged and OnPropertyChanging
 * raise the events only when a handler is attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Kernel;
using Kernel.Helpers;
using Kernel.Alarm;
using Kernel.Logic;

namespace Graphics.Objects.Properties
{
    public partial class GAlarmItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDisposable, ScreenTagDic
    {
        /// <summary>
        /// Get operation holds informations which alarms are set.
        /// </summary>
        /// <returns>True if one or more alarms are set.</returns>
        public Boolean HasAlarmSet
        {
            get
            {
                // Flags are checked in a fixed order, returning on the first one that is true, and
                // a null flag counts as not set. For example, with Lo null, LoLo false and Hi
                // true, the getter returns true at the Hi check.
                bool? alarmSet = null;

                if (IsNumeric)
                {
                    alarmSet = Lo;

                    if (alarmSet != null && alarmSet.Value == true)
                        return true;

                    alarmSet = LoLo;
                    
                    if (alarmSet != null && alarmSet.Value == true)
                        return true;

                    alarmSet = Hi;

                    if (alarmSet != null && alarmSet.Value == true)
                        return true;

                    alarmSet = HiHi;

                    if (alarmSet != null && alarmSet.Value == true)
                        return true;

                    alarmSet = Deviation;

                    if (alarmSet != null && alarmSet.Value == true)
                        return true;

                    alarmSet = Freeze;

                    if (alarmSet != null && alarmSet.Value == true)
                        return true;

                    alarmSet = WatchDog;

                    if (alarmSet != null && alarmSet.Value == true)
                        return true; 

                    alarmSet = Enumeration;

                    if (alarmSet != null && alarmSet.Value == true)
                        return true;
                }
                else
                {
                    // IsBool is only consulted when IsNumeric is false, so an item that is both is
                    // judged by its numeric flags alone; an item that is neither returns false.
                    if (IsBool)
                    {
                        alarmSet = True;

                        if (alarmSet != null && alarmSet.Value == true)
                            return true;
                        
                        alarmSet = False;

                        if (alarmSet != null && alarmSet.Value == true)
                            return true;
                    }
                }
               
                return false;
            }
        }

        /// <summary>
        /// Plain storage: setting this raises neither PropertyChanging nor PropertyChanged.
        /// </summary>
        public AlarmFields Fields
        {
            get { return this.alarmFields; }
            set 
            {
                this.alarmFields = value;
            }
        }


        /// <summary>
        /// Returns the field itself, so callers that add or remove entries change this item's
        /// dictionary.
        /// </summary>
        public Dictionary<int, List<GAlarmTagProperty>> AlarmProperties
        {
            get { return alarmProperties; }
        }


        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler tempHandler;
                // Lock-free subscribe: build the combined delegate from a snapshot, then store it
                // only if the field still holds that snapshot. If another thread changed the field
                // in between, CompareExchange returns that newer value, the comparison fails, and
                // the loop retries with it.
                PropertyChangedEventHandler affectedHandler = this.propertyChanged;
                do
                {
                    tempHandler = affectedHandler;
                    PropertyChangedEventHandler newEvent = (PropertyChangedEventHandler)Delegate.Combine(tempHandler, value);
                    affectedHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, newEvent, tempHandler);
                }
                while (affectedHandler != tempHandler);
            }
            remove
            {
                PropertyChangedEventHandler tempHandler;
                PropertyChangedEventHandler affectedHandler = this.propertyChanged;
                do
                {
                    tempHandler = affectedHandler;
                    // Delegate.Remove takes out the last matching occurrence and leaves the list
                    // unchanged if the handler is absent; an empty result is null.
                    PropertyChangedEventHandler removedEvent = (PropertyChangedEventHandler)Delegate.Remove(tempHandler, value);
                    affectedHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, removedEvent, tempHandler);
                }
                while (affectedHandler != tempHandler);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (propertyChanged == null)
                return;

            // Handlers run synchronously on the calling thread, in subscription order.
            propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            Delegate[] handlerList = null;

            // While the application is being validated, registration does nothing, so the handler
            // is not attached at all.
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (this.propertyChanged != null)
            {
                // GetInvocationList returns a separate array, so removing handlers inside the loop
                // does not disturb the iteration.
                handlerList = this.propertyChanged.GetInvocationList();

                int i = 0;

                while (i < handlerList.Length)
                {
                    Delegate delegateFunc = handlerList[i];

                    // Matching is on Method only, so a handler built from the same method on a
                    // different object instance is removed as well.
                    if (delegateFunc.Method == handler.Method)
                    {
                        this.PropertyChanged -= (PropertyChangedEventHandler)delegateFunc;
                    }

                    i++;
                }
            }

            // After the removals this leaves exactly one handler for this method, unless another
            // thread subscribes one concurrently.
            this.PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Nothing is subscribed, so there is nothing to remove.
            if (this.propertyChanged == null)
                return;

            Delegate[] handlerList = propertyChanged.GetInvocationList();
            
            for (int i = 0; i < handlerList.Length; i++)
            {
                Delegate delegateFunc = handlerList[i];

                // Every handler whose method matches is removed, not just the first, including
                // ones bound to other instances.
                if (delegateFunc.Method == handler.Method)
                {
                    this.PropertyChanged -= (PropertyChangedEventHandler)delegateFunc; 
                }
            }
        }

        /// <summary>
        /// Only stores the flag; nothing in this part of the class reads it.
        /// </summary>
        public bool InUndoRedo
        {
            get
            {
                return inUndoRedo;
            }

            set
            {
                inUndoRedo = value;
            }
        }

        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler tempHandler;
                PropertyChangingEventHandler affectedHandler;
                do
                {
                    // Unlike PropertyChanged, each retry re-reads the field instead of reusing the
                    // CompareExchange result; the outcome is the same.
                    tempHandler = this.propertyChanging;
                    PropertyChangingEventHandler newEvent = (PropertyChangingEventHandler)Delegate.Combine(tempHandler, value);
                    affectedHandler = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.propertyChanging, newEvent, tempHandler);
                }
                while (affectedHandler != tempHandler);
            }
            remove
            {
                PropertyChangingEventHandler tempHandler;
                PropertyChangingEventHandler affectedHandler;
                do
                {
                    tempHandler = this.propertyChanging;
                    PropertyChangingEventHandler removedEvent = (PropertyChangingEventHandler)Delegate.Remove(tempHandler, value);
                    affectedHandler = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.propertyChanging, removedEvent, tempHandler);
                }
                while (affectedHandler != tempHandler);
            }
        }

        // Raises the PropertyChanging event
        private void OnPropertyChanging(string propertyName)
        {
            // With no subscribers, no event args object is created.
            if (propertyChanging == null)
                return;

            propertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }
    }
}
