/*
 * Holds one editable item with a name, a type string and an on-change script, serialized through
 * data contracts. A new name first passes the subscribed validators and a '#' check; the outcome
 * is kept in m_sError and m_bAcceptedLastNameValue, which the IDataErrorInfo members report.
 * Outside undo/redo each setter calls SetChanging before storing and SetChanged after, then raises
 * UpdateItemsEvent. PropertyChanged uses lock-free add and remove, and the Register methods drop
 * handlers with the same method before subscribing. After deserialization the script gets this
 * item as its Container.
 */
using Editors;
using Kernel.Tag;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Only the three DataMember fields are serialized. DataContractSerializer runs no constructor
    /// or field initializer when it reads an item, so events, m_sError and OnChangeScriptEvent
    /// start out null.
    /// </summary>
    [DataContract(Name = "ScreenTagItem")]
    public class ScreenTagItem : AbstractPropertyContainer, ICloneable, IDataErrorInfo
    {
        public event AcceptNameValueHandler AcceptNameValueEvent;
        public event UpdateItems UpdateItemsEvent;
        /// <summary>
        /// A validator returns whether the value is accepted, and it may set the error text through
        /// the ref parameter, which is m_sError itself. With several subscribers only the last
        /// one's return value counts.
        /// </summary>
        public delegate bool AcceptNameValueHandler(ScreenTagItem item, string value, ref string m_sError);
        public delegate void UpdateItems();

        // -------------------------------------------------------------
        public ScreenTagItem(string name = "", 
                             string type = "", 
                             GLogic script = null)
        {            
            m_sName = name;
            // A null or empty type becomes "Generic", so Type is never empty right after
            // construction.
            m_sType = string.IsNullOrEmpty(type) ? "Generic" : type;
            // A null script is replaced by a new GLogic, so OnChangeScript is never null right
            // after construction.
            m_OnChangeScript = script == null ? new GLogic() : script;
        }

        // -------------------------------------------------------------
        [DataMember(Name = "Name")]
        private string m_sName = "";

        // -------------------------------------------------------------
        public string Name
        {
            get
            {
                return m_sName;
            }
            set
            {
                // Setting the current name again changes nothing and clears the error text.
                if (m_sName != value)
                {
                    // With no validator subscribed the value counts as accepted unless the '#'
                    // check below rejects it.
                    m_bAcceptedLastNameValue = true;
                    if (!InUndoRedo)
                        SetChanging("Name");

                    if (AcceptNameValueEvent != null)
                        m_bAcceptedLastNameValue = AcceptNameValueEvent(this, value, ref m_sError);

                    // A '#' rejects the name whatever the validators return. For example "Tank#1"
                    // with a validator that returns true still leaves the old name in place and
                    // raises no notifications.
                    if (!string.IsNullOrEmpty(value) && value.Contains("#"))
                        m_bAcceptedLastNameValue = false;

                    // A rejected name leaves m_sName unchanged and m_bAcceptedLastNameValue false,
                    // which the indexer then reads to report m_sError.
                    if (m_bAcceptedLastNameValue)
                    {
                        m_sName = value;
                        SetChanged("Name");

                        if (UpdateItemsEvent != null)
                            UpdateItemsEvent();
                    }
                }
                else
                    m_sError = "";
            }
        }

        [DataMember(Name = "Type")]
        private string m_sType = "Generic";

        // -------------------------------------------------------------
        public string Type
        {
            get
            {
                return m_sType;
            }
            set
            {
                // Type has no validation: any new value, including null or empty, is stored and
                // notified.
                if (m_sType != value)
                {
                    if (!InUndoRedo)
                        base.SetChanging("Type");
                    m_sType = value;
                    SetChanged("Type");

                    if (UpdateItemsEvent != null)
                        UpdateItemsEvent();
                }
            }
        }

        [DataMember(Name = "OnChangeScript")]
        private GLogic m_OnChangeScript = new GLogic();

        // -------------------------------------------------------------
        public GLogic OnChangeScript
        {
            get
            {
                return m_OnChangeScript;
            }
            set
            {
                // There is no equality check here, so every assignment notifies, even the same
                // script. Null is allowed, and the two color getters handle it.
                if (!InUndoRedo)
                    base.SetChanging("OnChangeScript");
                m_OnChangeScript = value;
                SetChanged("OnChangeScript");

                if (UpdateItemsEvent != null)
                    UpdateItemsEvent();

                // Both colors are computed from the script, so bindings to them are told to read
                // them again.
                SetChanged("ScriptBackgroundColor");
                SetChanged("ScriptBorderColor");
            }
        }

        // -------------------------------------------------------------
        private Tuple<IEvent, ITagProperty> m_OnChangeScriptEvent;

        // -------------------------------------------------------------
        public Tuple<IEvent, ITagProperty> OnChangeScriptEvent
        {
            // Not serialized, not copied by Clone and raises no change notification.
            get
            {
                return m_OnChangeScriptEvent;
            }
            set
            {
                m_OnChangeScriptEvent = value;
            }
        }

        // -------------------------------------------------------------
        public Brush ScriptBackgroundColor
        {
            get
            {
                // Code present with an error gives red, code present without one gives green, and
                // no script or empty code gives grey. Each read returns a new brush.
                if (OnChangeScript != null && !string.IsNullOrEmpty(OnChangeScript.Code))
                    return OnChangeScript.HasError ? new SolidColorBrush(Color.FromRgb(255, 100, 100)) : new SolidColorBrush(Color.FromRgb(100, 255, 100));
                else
                    return new SolidColorBrush(Color.FromRgb(221, 221, 221));
            }
        }

        // -------------------------------------------------------------
        public Brush ScriptBorderColor
        {
            get
            {
                // Same three cases as the background, with darker tones for the border.
                if (OnChangeScript == null || string.IsNullOrEmpty(OnChangeScript.Code))
                    return new SolidColorBrush(Color.FromRgb(112, 112, 112));
                return OnChangeScript.HasError ? new SolidColorBrush(Color.FromRgb(204, 8, 8)) : new SolidColorBrush(Color.FromRgb(8, 204, 8));
            }
        }

        // -------------------------------------------------------------
        public ScreenTagItem SelfValue
        {
            // Returns the item itself and raises no change notification.
            get { return this; }
        }

        // -------------------------------------------------------------
        private PropertyChangedEventHandler propertyChangedHandler;

        // -------------------------------------------------------------
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler obj;
                PropertyChangedEventHandler comparand;
                obj = propertyChangedHandler;
                // Compare-and-swap loop: if another thread replaced propertyChangedHandler between the read and the
                // swap, the combine is done again on the newer list. This way no subscription is
                // lost without taking a lock.
                do
                {
                    comparand = obj;
                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Combine(comparand, value);
                    obj = System.Threading.Interlocked.CompareExchange(ref propertyChangedHandler, updated, comparand);
                }
                while (obj != comparand);
            }
            remove
            {
                PropertyChangedEventHandler obj;
                PropertyChangedEventHandler comparand;
                // Same compare-and-swap loop as add. Removing a handler that is not subscribed
                // leaves the list as it is, and the swap still succeeds.
                obj = propertyChangedHandler;
                do
                {
                    comparand = obj;
                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Remove(comparand, value);
                    obj = System.Threading.Interlocked.CompareExchange(ref propertyChangedHandler, updated, comparand);
                }
                while (obj != comparand);
            }
        }

        // -------------------------------------------------------------
        protected void SetChanged(string prop)
        {
            // Handlers run synchronously on the thread that set the property. With no subscriber
            // nothing happens.
            if (propertyChangedHandler != null)
                propertyChangedHandler(this, new PropertyChangedEventArgs(prop));
        }

        // -------------------------------------------------------------
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Subscriptions are matched by method alone, not by target. Registering object A's
            // OnChanged and then object B's OnChanged therefore leaves only B's. Registering the
            // same handler twice leaves one subscription.
            if (propertyChangedHandler != null)
            {
                UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
            else
                PropertyChanged += handler;
        }

        // -------------------------------------------------------------
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (propertyChangedHandler != null)
            {
                // The loop walks a copied array, so removing from the event during the loop does
                // not change which entries it visits. Every entry with a matching method is
                // removed.
                Delegate[] l = propertyChangedHandler.GetInvocationList();
                for (int i = 0; i < l.Length; i++)
                {
                    var v = l[i];
                    if (v.Method == handler.Method)
                    {
                        PropertyChanged -= (PropertyChangedEventHandler)v;
                    }
                }
            }
        }

        // -------------------------------------------------------------
        public object Clone()
        {
            // The script is deep-copied through GLogic.Clone. Events, error state and
            // OnChangeScriptEvent are not copied, and InitLogic is not called on the copy's
            // script.
            return new ScreenTagItem
            {
                m_sName = this.m_sName,
                m_sType = this.m_sType,
                m_OnChangeScript = OnChangeScript != null ? OnChangeScript.Clone() as GLogic : new GLogic()
            };
        }

        // -------------------------------------------------------------
        public string Error
        {
            get
            {
                // Null until a validator writes an error or the name setter clears it.
                return m_sError;
            }
        }

        // -------------------------------------------------------------
        public string this[string columnName]
        {
            get
            {
                string result = null;

                // Only "Name" can have an error. It is reported only while a validator is
                // subscribed and the last name was rejected. For example, if a validator rejects
                // "A" with "duplicate", this["Name"] gives "duplicate" and this["Type"] gives "".
                if (columnName == "Name")
                {
                    if (AcceptNameValueEvent != null)
                    {
                        try
                        {
                            if (!m_bAcceptedLastNameValue)
                                result = m_sError;
                        }
                        catch (Exception ex)
                        {
                            result = ex.Message;
                        }
                    }
                }

                // Null becomes "", which IDataErrorInfo reads as no error.
                return result ?? "";
            }
        }

        // -------------------------------------------------------------
        public void RegisterAcceptNameValue(AcceptNameValueHandler handler)
        {
            // Works like RegisterOnPropertyChanged: any validator with the same method, whatever
            // its target, is removed before the new one is added.
            if (AcceptNameValueEvent != null)
            {
                Delegate[] l = AcceptNameValueEvent.GetInvocationList();
                for (int i = 0; i < l.Length; i++)
                {
                    var v = l[i];
                    if (v.Method == handler.Method)
                    {
                        AcceptNameValueEvent -= (AcceptNameValueHandler)v;
                    }
                }

                AcceptNameValueEvent += handler;
            }
            else
                AcceptNameValueEvent += handler;
        }

        // -------------------------------------------------------------
        public void UnregisterAcceptNameValue(AcceptNameValueHandler handler)
        {
            // Removes every validator whose method matches, regardless of target.
            if (AcceptNameValueEvent != null)
            {
                Delegate[] l = AcceptNameValueEvent.GetInvocationList();
                for (int i = 0; i < l.Length; i++)
                {
                    var v = l[i];
                    if (v.Method == handler.Method)
                    {
                        AcceptNameValueEvent -= (AcceptNameValueHandler)v;
                    }
                }
            }
        }

        // -------------------------------------------------------------
        public void RegisterUpdateItemsEvent(UpdateItems handler)
        {
            // Same method-based replacement for the list-refresh callbacks raised after Name, Type
            // or script changes.
            if (UpdateItemsEvent != null)
            {
                Delegate[] l = UpdateItemsEvent.GetInvocationList();
                for (int i = 0; i < l.Length; i++)
                {
                    var v = l[i];
                    if (v.Method == handler.Method)
                    {
                        UpdateItemsEvent -= (UpdateItems)v;
                    }
                }

                UpdateItemsEvent += handler;
            }
            else
                UpdateItemsEvent += handler;
        }

        // -------------------------------------------------------------
        public void UnregisterUpdateItemsEvent(UpdateItems handler)
        {
            // Removes every callback whose method matches, regardless of target.
            if (UpdateItemsEvent != null)
            {
                Delegate[] l = UpdateItemsEvent.GetInvocationList();
                for (int i = 0; i < l.Length; i++)
                {
                    var v = l[i];
                    if (v.Method == handler.Method)
                    {
                        UpdateItemsEvent -= (UpdateItems)v;
                    }
                }
            }
        }

        // -------------------------------------------------------------
        public void Dispose()
        {
            // Afterwards OnChangeScript is null, which the color getters and Clone handle.
            m_OnChangeScript.Dispose();
            m_OnChangeScript = null;
        }

        /// <summary>
        /// Shared by the name setter (through the validators' ref parameter), Error and the
        /// indexer.
        /// </summary>
        string m_sError;
        /// <summary>
        /// Starts false, but the indexer also requires a subscribed validator, so a fresh item
        /// reports no error.
        /// </summary>
        bool m_bAcceptedLastNameValue = false;

        // -------------------------------------------------------------
        [System.Runtime.Serialization.OnDeserialized]
        private void SetValuesOnDeserialized(StreamingContext context)
        {
            // The deserialized script is given this item as its Container, since deserialization
            // does not run the constructor.
            InitLogic(OnChangeScript);
        }

        // -------------------------------------------------------------
        public void InitLogic(GLogic l)
        {
            // A null script is ignored.
            if (l != null)
            {
                l.Container = this;
            }
        }
    }
}
