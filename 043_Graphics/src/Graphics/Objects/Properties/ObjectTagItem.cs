/*
 * A serializable name/value tag for the graphics editor's property grids. The Value setter
 * validates new text, keeps the previous text in OldValue, and raises PropertyChanging before the
 * write and PropertyChanged after it. PropertyChanging is skipped while InUndoRedo is set. Both
 * notification events store handlers through lock-free compare-and-swap accessors. The Register
 * helpers keep at most one subscription per handler method by removing earlier ones before adding.
 * Error text set from outside is reported through the IDataErrorInfo indexer for the "Value"
 * column alone.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Editors.Controls.Validation;
using ImagesEditor;
using System.Collections.Generic;
using ConfigSuite;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Only DataMember fields are serialized, so the undo/redo flag, the error text and all event
    /// subscriptions are not written out.
    /// </summary>
    [DataContract (Name = "ObjectTagItem")]
    public class ObjectTagItem : ICloneable, IDataErrorInfo, INotifyPropertyChanged, INotifyPropertyChanging
    {
        #region Attributes
        
        public delegate void UpdateItems();
        public event UpdateItems UpdateItemsEvent;

        [DataMember (Name = "Name")]
        string m_sName;

        [DataMember (Name = "Value")]
        string m_sValue;

        [DataMember (Name = "Type")]
        string m_sType;

        [DataMember(Name = "OldValue")]
        string m_sOldValue;

        /// <summary>
        /// While true, the Name and Value setters skip PropertyChanging, but PropertyChanged is
        /// still raised.
        /// </summary>
        bool m_bInUndoRedo;

        [DataMember(Name= "OnChangeScript")]
        GLogic m_glgOnChangeScript;
        
        #region IDataErrorInfo Members

        string m_sError;

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// All strings start empty rather than null, so a new item's getters never return null.
        /// </summary>
        public ObjectTagItem ()
        {
            m_sName = "";
            m_sValue = "";
            m_sType = "";
            m_sOldValue = "";
            m_glgOnChangeScript = new GLogic();
        }

        public ObjectTagItem(string name, string value)
            : this(name, value, "")
        {
        }

        /// <summary>
        /// OldValue starts equal to value, so an unedited item reports the same old and current
        /// text. Unlike the Value setter, null arguments are stored as given.
        /// </summary>
        public ObjectTagItem(string name, string value, string type)
        {
            m_sName = "";
            m_sValue = "";
            m_sType = "";
            m_sOldValue = "";
            m_glgOnChangeScript = new GLogic();
            m_sName = name;
            m_sValue = value;
            m_sOldValue = value;
            m_sType = type;
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return m_sName; }
            // The Name setter has no equality check or validation, so assigning the same name
            // still raises PropertyChanged.
            set
            {
                if (!InUndoRedo)
                    SetChanging("Name");
                m_sName = value;
                SetChanged("Name");
            }
        }

        public string Value
        {
            get { return m_sValue; }
            set 
            {
                // Assigning text equal to the current value does nothing: no validation, no
                // events, and OldValue is left alone.
                if (m_sValue != value)
                {
                    // Validation runs before any state changes, so if it throws, the item keeps
                    // its old value and raises no events.
                    TagsValidationRules.ValScript(value, true, true, true);
                    if (!InUndoRedo)
                        SetChanging("Value");
                    // Example: Value "5" set to "7" gives OldValue "5" and Value "7". Then setting
                    // null gives OldValue "7" and Value "", because null is stored as empty.
                    m_sOldValue = m_sValue ?? "";
                    m_sValue = value ?? "";
                    SetChanged("Value");
                }
            }
        }

        /// <summary>
        /// Type has no setter and is fixed by the three-argument constructor.
        /// </summary>
        public string Type
        {
            get { return m_sType; }
        }

        /// <summary>
        /// Assigning OldValue directly raises no notifications and does not touch Value.
        /// </summary>
        public string OldValue
        {
            get { return m_sOldValue; }
            set { m_sOldValue = value; }
        }

        public bool InUndoRedo
        {
            get
            {
                return m_bInUndoRedo;
            }
            set
            {
                m_bInUndoRedo = value;
            }
        }

        #endregion

        #region INotifyPropertyChanging

        PropertyChangedEventHandler PropertyChanged_Delegate;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Takes a snapshot and builds the combined delegate from it. The new delegate is
                // stored only if the field still holds that snapshot; otherwise the loop retries
                // with the newer value, so concurrent adds and removes are not lost.
                var currentHandler = PropertyChanged_Delegate;
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler newHandler;
                do
                {
                    oldHandler = currentHandler;
                    newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange(ref PropertyChanged_Delegate, newHandler, oldHandler);
                }
                while (currentHandler != oldHandler);

            }
            remove
            {
                // Same compare-and-swap loop as add, using Delegate.Remove. Removing a handler
                // that is not subscribed leaves the field unchanged.
                var currentHandler = PropertyChanged_Delegate;
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler newHandler;
                do
                {
                    oldHandler = currentHandler;
                    newHandler = (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange(ref PropertyChanged_Delegate, newHandler, oldHandler);
                }
                while (currentHandler != oldHandler);
            }
        }

        /// <summary>
        /// Raised after the field is written, so handlers read the new value.
        /// </summary>
        protected void SetChanged(string prop)
        {
            if (PropertyChanged_Delegate != null)
                this.PropertyChanged_Delegate(this, new PropertyChangedEventArgs(prop));
        }

        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                var currentHandler = PropertyChanging_Delegate;
                PropertyChangingEventHandler oldHandler;
                PropertyChangingEventHandler newHandler;
                do
                {
                    oldHandler = currentHandler;
                    newHandler = (PropertyChangingEventHandler)Delegate.Combine(oldHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange(ref PropertyChanging_Delegate, newHandler, oldHandler);
                }
                while (currentHandler != oldHandler);
            }
            remove
            {
                var currentHandler = PropertyChanging_Delegate;
                PropertyChangingEventHandler oldHandler;
                PropertyChangingEventHandler newHandler;
                do
                {
                    oldHandler = currentHandler;
                    newHandler = (PropertyChangingEventHandler)Delegate.Remove(oldHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange(ref PropertyChanging_Delegate, newHandler, oldHandler);
                }
                while (currentHandler != oldHandler);
            }
        }

        /// <summary>
        /// Raised before the field is written, so handlers still see the old value.
        /// </summary>
        protected void SetChanging(string prop)
        {
            if (PropertyChanging_Delegate != null)
            {
                this.PropertyChanging_Delegate(this, new PropertyChangingEventArgs(prop));
            }

        }

        private PropertyChangingEventHandler PropertyChanging_Delegate;
        #endregion 

        #region ICloneable Members

        /// <summary>
        /// Copies name, value, old value and the script field into a new item. The clone's Type
        /// stays at the empty string from the parameterless constructor, and no event subscriptions
        /// are carried over.
        /// </summary>
        public object Clone()
        {
            return new ObjectTagItem() { m_sName = m_sName, m_sValue = m_sValue, m_sOldValue = m_sOldValue, m_glgOnChangeScript = m_glgOnChangeScript };
        }

        #endregion

        #region IDataErrorInfo Interface

        public string Error
        {
            get { return m_sError; }
            set { m_sError = value; }
        }

        /// <summary>
        /// Returns "" for every column except "Value". For "Value", it returns Error when Error is
        /// non-empty.
        /// </summary>
        public string this[string columnName]
        {
            get 
            {
                string result = "";
                if (columnName == "Value")
                    if (!String.IsNullOrEmpty(m_sError))
                        result = m_sError;
                return result;
            }
        }

        #endregion
        
        #region UpdateItemsDataField

        /// <summary>
        /// Removes every existing subscription whose target method matches the handler's method,
        /// then adds the handler. Registering obj.Refresh twice leaves one entry. Only Method is
        /// compared, not the target object, so the same method bound to another instance is
        /// replaced too.
        /// </summary>
        public void RegisterUpdateItemsEvent(UpdateItems handler)
        {
            if (UpdateItemsEvent == null)
                UpdateItemsEvent += handler;
            else
            {
                Delegate[] delagates = UpdateItemsEvent.GetInvocationList();
                for (int i = 0; i < delagates.Length; i++)
                    if (delagates[i].Method == handler.Method)
                        UpdateItemsEvent -= (UpdateItems)delagates[i];
                UpdateItemsEvent += handler;
            }
        }

        /// <summary>
        /// Removes all subscriptions sharing the handler's method, whichever object they are bound
        /// to.
        /// </summary>
        public void UnregisterUpdateItemsEvent(UpdateItems handler)
        {
            if (UpdateItemsEvent != null)
            {
                Delegate[] delagates = UpdateItemsEvent.GetInvocationList();
                for (int i = 0; i < delagates.Length; i++)
                    if (delagates[i].Method == handler.Method)
                        UpdateItemsEvent -= (UpdateItems)delagates[i];
            }
        }
        #endregion

        #region ItemUpdates members
                
        /// <summary>
        /// Does nothing while LogicalCompiler.ValidatingApplication is true. Otherwise it applies
        /// the same replace-by-method rule as RegisterUpdateItemsEvent, going through the
        /// compare-and-swap event accessor.
        /// </summary>
        public void RegisterOnPropertyChanging(System.ComponentModel.PropertyChangingEventHandler handler)
        {
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return;
            if (PropertyChanging_Delegate == null) PropertyChanging += handler;
            else
            {
                var v = PropertyChanging_Delegate.GetInvocationList();
                for (int i = 0; i < v.Length; i++)
                    if (v[i].Method == handler.Method) PropertyChanging -= (PropertyChangingEventHandler)v[i];
                PropertyChanging += handler;
            }
        }

        /// <summary>
        /// Not gated by ValidatingApplication, so handlers added earlier can still be removed
        /// during validation.
        /// </summary>
        public void UnregisterOnPropertyChanging(System.ComponentModel.PropertyChangingEventHandler handler)
        {
            if (PropertyChanging_Delegate != null)
            {
                var v = PropertyChanging_Delegate.GetInvocationList();
                for (int i = 0; i < v.Length; i++)
                    if (v[i].Method == handler.Method) PropertyChanging -= (PropertyChangingEventHandler)v[i];
            }
        }
                        
        /// <summary>
        /// Mirrors RegisterOnPropertyChanging for the PropertyChanged event, including the early
        /// return during validation.
        /// </summary>
        public void RegisterOnPropertyChanged(System.ComponentModel.PropertyChangedEventHandler handler)
        {
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return;
            if (PropertyChanged_Delegate == null) PropertyChanged += handler;
            else
            {
                var v = PropertyChanged_Delegate.GetInvocationList();
                for (int i = 0; i < v.Length; i++)
                    if (v[i].Method == handler.Method) PropertyChanged -= (PropertyChangedEventHandler)v[i];
                PropertyChanged += handler;
            }
        }

        /// <summary>
        /// Removes every PropertyChanged subscription whose method matches, regardless of target
        /// instance.
        /// </summary>
        public void UnregisterOnPropertyChanged(System.ComponentModel.PropertyChangedEventHandler handler)
        {
            if (PropertyChanged_Delegate != null)
            {
                var v = PropertyChanged_Delegate.GetInvocationList();
                for (int i = 0; i < v.Length; i++)
                    if (v[i].Method == handler.Method) PropertyChanged -= (PropertyChangedEventHandler)v[i];
            }
        }

        #endregion

    }
}
