/*
 * Holds a selection of objects for property editing and exposes the dictionaries that describe
 * their properties, plus grouping of undo steps. Three private delegate fields back the
 * begin-change, end-change and temp-memento-cleanup events. Each Register method first removes any
 * subscribed delegate with the same method, so each handler method ends up subscribed once.
 * Compound undo calls pass straight to undoRedoHistory, so BeginCompoundDo and EndCompoundDo must
 * be called in pairs around the grouped changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Reflection;
using ConfigSuite.AttributeHelper;
using Editors;
using Graphics;
using Graphics.Mementos;
using Kernel.Helpers;
using Memento;
using WPFHelpers;
using WPFHelpers.Collections;

namespace Graphics.Objects
{
    [AttributeDisplayName("DisplayName_GViewSelectedItems")]
    public partial class GViewSelectedItems : IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, ICommonObject
    {
        #region Definitions


        /// <summary>
        /// Backing delegate for BeginPropertiesChangedEvent; the explicit add and remove accessors
        /// let the Register and Unregister methods read its invocation list directly.
        /// </summary>
        private BeginPropertiesChangedHandler beginChangeHandler;

        public event BeginPropertiesChangedHandler BeginPropertiesChangedEvent
        {
            add { beginChangeHandler += value; }
            remove { beginChangeHandler -= value; }
        }

        public void RegisterBeginPropertiesChanged(BeginPropertiesChangedHandler handler)
        {
            // With no subscribers there is nothing to de-duplicate, so the handler is added
            // without scanning.
            if (beginChangeHandler == null)
                BeginPropertiesChangedEvent += handler;
            else
            {
                // Removing first means that calling Register twice with the same method leaves one
                // subscription, not two.
                UnegisterBeginPropertiesChanged(handler);
                BeginPropertiesChangedEvent += handler;
            }
        }

        public void UnegisterBeginPropertiesChanged(BeginPropertiesChangedHandler handler)
        {
            if (beginChangeHandler != null)
            {
                // GetInvocationList returns a separate array, so removing delegates from the event
                // inside this loop does not disturb the iteration.
                foreach (Delegate tValue in beginChangeHandler.GetInvocationList())
                {
                    // Matching compares only the target method, not the target object, so a
                    // delegate bound to another instance with the same method is also removed. A
                    // null handler throws here whenever any subscriber exists.
                    if (tValue.Method == handler.Method)
                    {
                        BeginPropertiesChangedEvent -= (BeginPropertiesChangedHandler)tValue;
                    }
                }
            }
        }


        /// <summary>
        /// Backing delegate for CanCleanTempMementoEvent; it follows the same register-once pattern
        /// as the begin and end events.
        /// </summary>
        private CanCleanTempMementoHandler canCleanTempMementoHandler;

        public event CanCleanTempMementoHandler CanCleanTempMementoEvent
        {
            add { canCleanTempMementoHandler += value; }
            remove { canCleanTempMementoHandler -= value; }
        }

        public void RegisterCanCleanTempMemento(CanCleanTempMementoHandler handler)
        {
            // With an empty list the handler is simply added; otherwise any existing delegate with
            // the same method is removed first.
            if (canCleanTempMementoHandler == null)
                CanCleanTempMementoEvent += handler;
            else
            {
                UnregisterCanCleanTempMemento(handler);
                CanCleanTempMementoEvent += handler;
            }
        }

        public void UnregisterCanCleanTempMemento(CanCleanTempMementoHandler handler)
        {
            if (canCleanTempMementoHandler != null)
            {
                // Every delegate whose method matches is removed, whatever object it is bound to.
                foreach (Delegate tValue in canCleanTempMementoHandler.GetInvocationList())
                {
                    if (tValue.Method == handler.Method)
                    {
                        CanCleanTempMementoEvent -= (CanCleanTempMementoHandler)tValue;
                    }
                }
            }
        }


        private EndPropertiesChangedHandler endChangeHandler;

        public event EndPropertiesChangedHandler EndPropertiesChangedEvent
        {
            add { endChangeHandler += value; }
            remove { endChangeHandler -= value; }
        }

        public void RegisterEndPropertiesChanged(EndPropertiesChangedHandler handler)
        {
            // Same pattern as the begin event: the list is scanned only when it already has
            // subscribers.
            if (endChangeHandler == null)
                EndPropertiesChangedEvent += handler;
            else
            {
                UnregisterEndPropertiesChanged(handler);
                EndPropertiesChangedEvent += handler;
            }
        }

        public void UnregisterEndPropertiesChanged(EndPropertiesChangedHandler handler)
        {
            if (endChangeHandler != null)
            {
                // Iterates a copy of the invocation list, so removing matches during the loop is
                // allowed.
                foreach (Delegate tValue in endChangeHandler.GetInvocationList())
                {
                    if (tValue.Method == handler.Method)
                    {
                        EndPropertiesChangedEvent -= (EndPropertiesChangedHandler)tValue;
                    }
                }
            }
        }

        /// <summary>
        /// Drops every begin and end subscriber at once, bypassing the remove accessors;
        /// canCleanTempMementoHandler keeps its subscribers.
        /// </summary>
        private void ClearPropertyHandlers()
        {
            beginChangeHandler = null;
            endChangeHandler = null;
        }
        #endregion

        #region Private variables
        
        /// <summary>
        /// The collection that SelectedItems exposes.
        /// </summary>
        private PHIObservableCollectionWpf<object> selectedItems;
        private Dictionary<string, Dictionary<object, System.ComponentModel.PropertyDescriptor>> SubPropertyDescriptors;
        /// <summary>
        /// Maps each string key to a three-state flag; the dictionary is exposed as EqualsProp.
        /// </summary>
        private Dictionary<string, bool?> commonValueFlags;
        private Dictionary<string, Dictionary<object, System.Reflection.PropertyInfo>> SubPropertyInfos;
        /// <summary>
        /// Exposed as EqualsSubProp, alongside the PropertyInfo lookup in SubPropertyInfos.
        /// </summary>
        private Dictionary<string, bool?> ComparisonResults;
        private Dictionary<string, INotifyPropertyChanged> changeNotifiers;
        private Dictionary<string, INotifyPropertyChanged> PropertyChangedSources;
        private Dictionary<string, INotifyPropertyChanged> InstanceChangeNotifiers;
        private Dictionary<string, Kernel.Helpers.ICommonProperty> commonProperties;
        private GraphicsUndoRedoHistory<Dictionary<string, ICommonProperty>> undoRedoHistory;
        private bool IsBusy = false;
        private string currentName = "";
        private bool allEqual = false;
        private Dictionary<string, object> changedValues;
        private Dictionary<string, object> originalValues;
        private object OwnerContainer = null;
        private bool forceUpdate = false;
        private List<object> items = null;
        private PropertyChangedEventHandler propertyChanged;
        private PropertyChangingEventHandler propertyChanging;

        /// <summary>
        /// A single static reference shared by every instance of the class.
        /// </summary>
        private static GViewSelectedItems defaultInstance;

        #endregion Private variables

        #region Commands        

        /// <summary>
        /// Opens a group in undoRedoHistory so that the changes made until EndCompoundDo are
        /// recorded together.
        /// </summary>
        public void BeginCompoundDo()
        {
            undoRedoHistory.BeginCompoundDo();
        }

        public bool IsCompoundindDo
        {
            get { return undoRedoHistory.IsCompoundindDo; }
        }

        public void EndCompoundDo()
        {
            undoRedoHistory.EndCompoundDo();
        }

        #endregion Commands

        #region Properties

        /// <summary>
        /// Returns the collection itself, not a copy, so callers change the shared selection
        /// directly.
        /// </summary>
        public PHIObservableCollectionWpf<object> SelectedItems
        {
            get { return selectedItems; }
        }

        /// <summary>
        /// Returns the live dictionary held in SubPropertyDescriptors; any edits a caller makes
        /// here are seen by every other user of this instance.
        /// </summary>
        public Dictionary<string, Dictionary<object, System.ComponentModel.PropertyDescriptor>> ObjectProperties
        {
            get { return SubPropertyDescriptors; }
        }

        public Dictionary<string, bool?> EqualsProp
        {
            get { return commonValueFlags; }
        }

        /// <summary>
        /// Returns the live SubPropertyInfos dictionary, keyed by string and then by object.
        /// </summary>
        public Dictionary<string, Dictionary<object, PropertyInfo>> SubProperties
        {
            get { return SubPropertyInfos; }
        }

        public Dictionary<string, bool?> EqualsSubProp
        {
            get { return ComparisonResults; }
        }
        #endregion Properties
    }
}
