/*
 * An integer property editor that runs an optional acceptance callback before it stores a new
 * value, and reports rejections through IDataErrorInfo so a WPF binding can show them. The Value
 * setter records the callback's verdict and message in two shared fields, and the "Value" indexer
 * reads them back, so the error shown is for the last attempted set. Callbacks are attached
 * through a thread-safe event or through register and unregister helpers that match handlers by
 * method. PropValidated stores values without going through that validation step.
 */
using System;
using System.Runtime.Serialization;
using ConfigSuite.Internationalization;
using System.Windows.Media;
using System.ComponentModel;
using System.Threading;

namespace Editors.PropertyObjects
{
    [DataContract(Name = "ValidatedPropEditInt", Namespace = "Editors.PropertyObjects")]
    public class ValidatedPropEditInt : PropEditInt, IDataErrorInfo
	{	
		#region IDataErrorInfo
        [Browsable(false)]
        public string Error
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Null until the first set of Value, true after an accepted or unchanged value, and false
        /// after the callback rejects a value; the indexer reports an error only for false.
        /// </summary>
        bool? m_bValid = null;
        /// <summary>
        /// The callback writes its rejection message here through a ref parameter; an empty message
        /// makes the indexer fall back to a generic table string.
        /// </summary>
        string m_strValidationError = "";
        public string this[string columnName]
        {
            get
            {
                string result = null;

                 // Only the "Value" column is checked; any other column name gets null, which
                 // binding treats as no error.
                 if (columnName == "Value")
                 {
                     if (m_AcceptValueIntEvent != null)
                     {
                       
                         try
                         {
                             // A null state, meaning no set has been attempted yet, is treated as
                             // valid.
                             if (m_bValid == false)
                             {

                                 if (string.IsNullOrEmpty(m_strValidationError))
                                 {
                                     result = StringTable.InvalidTagRagerException_Number;
                                 }
                                 else
                                 {
                                     result = m_strValidationError;
                                 }

                             }
                         }
                         catch (Exception ex)
                         {
                             // An exception thrown while the message is read is shown as the error
                             // text instead of escaping the binding.
                             result = ex.Message;
                         }
                     }
                     else
                     {
                         // Error always returns null, so without a callback this branch reports
                         // no error, matching the setter that accepts every value.
                         if (Error != null)
                         {
                             result = Error;
                         }
                     }
                 }
                return result;
            }
        }
		#endregion IDataErrorInfo
        #region object
        public override object Clone()
        {
            return base.Clone();
        }
        public override int CompareTo(object obj)
        {
            return base.CompareTo(obj);
        }
        public override void SetValue(object newValue, string propertyName)
        {
            base.SetValue(newValue,propertyName);
        }
        #endregion object

        #region PropEditBase
        [Browsable(false)]
        public override bool IsCommonPropertyEqual
        {
            set
            {
                base.IsCommonPropertyEqual = value;
            }
            get
            {
                return base.IsCommonPropertyEqual;
            }
        }
		
        [Browsable(false)]
        public override bool IsSampleProperty
        {
            set
            {
                base.IsSampleProperty = value;
            }
            get
            {
                return base.IsSampleProperty;
            }
        }
        #endregion

        /// <summary>
        /// The _disposed flag makes repeated calls do nothing, and managed references are cleared
        /// only on an explicit dispose before the base class runs its own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            if (disposing)
            { 
                //free managed objects  
                m_strName = null;
                foreground = null;
            }
            base.Dispose(disposing);
            _disposed = true;
        }

        #region Value && Name

        [HideProperty]
        public override int Value
        {
            get
            {
                return m_nValue;
            }
            set
            {
                // Setting the current value again, for example 5 when Value is already 5, skips
                // the callback and notifications; it only turns a null state into valid.
                if (m_nValue.Equals(value))
                {
                    if (m_bValid == null)
                    {
                        m_bValid = true;
                        m_strValidationError = "";
                    }
                    return;
                }

                // The callback gets the proposed value and a reference to the message field; with
                // no callback every value is accepted.
                if (m_AcceptValueIntEvent != null)
                    m_bValid = m_AcceptValueIntEvent(this, value, ref m_strValidationError);
                else
                    m_bValid = true;

                // A rejected value leaves m_nValue and the stored value unchanged and sends no
                // change notification, so the error comes only from the indexer.
                if (!m_bValid.Value)
                    return;
                // During undo or redo the pre-change notification is skipped, and only the changed
                // notification is raised.
                if (!InUndoRedo)
                    SetChanging("Value");
                m_nValue = value;

                SetChanged("Value");
            }
        }

        private string m_strName = "";
        public string Name
        {
            get
            {
                return m_strName;
            }
            set
            {
                // Assigning the same name raises no notification.
                if (m_strName == value)
                    return;
                m_strName = value;
                SetChanged("Name");
            }
        }
        private System.Windows.Media.Brush foreground = Brushes.Black;
        public System.Windows.Media.Brush Foreground
        {
            get
            {
                return foreground;
            }
            set
            {
                if (foreground == value)
                    return;
                foreground = value;
                SetChanged("Foreground");
            }
        }
        #endregion Value && Name

        #region AcceptValueIntEvent

        private AcceptValueIntHandler m_AcceptValueIntEvent;

        /// <summary>
        /// Add and remove replace the delegate field without a lock.
        /// </summary>
        public event AcceptValueIntHandler AcceptValueIntEvent
        {
            add
            {
                AcceptValueIntHandler prevAcceptValueIntEvent;
                AcceptValueIntHandler curAcceptValueIntEvent = m_AcceptValueIntEvent;
                AcceptValueIntHandler newAcceptValueIntEvent;
		        do 
                {
                    prevAcceptValueIntEvent = curAcceptValueIntEvent;
                    newAcceptValueIntEvent = (AcceptValueIntHandler)Delegate.Combine(prevAcceptValueIntEvent, value);
                    // If another thread swapped the field after it was read, the exchange returns
                    // that newer delegate, and the loop combines again from it until no change has
                    // happened in between.
                    curAcceptValueIntEvent = Interlocked.CompareExchange<AcceptValueIntHandler>(ref m_AcceptValueIntEvent, newAcceptValueIntEvent, prevAcceptValueIntEvent);
                }
                while (curAcceptValueIntEvent != prevAcceptValueIntEvent);
            }
            remove
            {
                AcceptValueIntHandler prevAcceptValueIntEvent;
                AcceptValueIntHandler curAcceptValueIntEvent = m_AcceptValueIntEvent;
                AcceptValueIntHandler newAcceptValueIntEvent;
                do
                {
                    prevAcceptValueIntEvent = curAcceptValueIntEvent;
                    newAcceptValueIntEvent = (AcceptValueIntHandler)Delegate.Remove(prevAcceptValueIntEvent, value);
                    curAcceptValueIntEvent = Interlocked.CompareExchange<AcceptValueIntHandler>(ref m_AcceptValueIntEvent, newAcceptValueIntEvent, prevAcceptValueIntEvent);
                }
                while (curAcceptValueIntEvent != prevAcceptValueIntEvent);
            }
        }

        /// <summary>
        /// Any handler that shares the new handler's method is removed before it is added, so
        /// registering the same method twice leaves one entry.
        /// </summary>
        public virtual void RegisteAcceptValueIntEvent(AcceptValueIntHandler handler)
		{
            if (m_AcceptValueIntEvent != null)
                UnregisterAcceptValueIntEvent(handler);
            AcceptValueIntEvent += handler;
        }
        public virtual void UnregisterAcceptValueIntEvent(AcceptValueIntHandler handler)
        {
            if (m_AcceptValueIntEvent != null)
            {
                // The loop runs over a snapshot of the invocation list, so removing entries
                // through the event does not disturb it.
                Delegate[] delegates = m_AcceptValueIntEvent.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate item = delegates[i];
                    // Matching uses only the target method and not the target object, so handlers
                    // bound to the same method on other instances are removed as well.
                    if (item.Method == handler.Method)
                    {
                        this.AcceptValueIntEvent -= (AcceptValueIntHandler)item;
                    }
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// Its Value setter stores the value directly and raises its own notifications.
    /// </summary>
    public class PropValidated : ValidatedPropEditInt,  IDataErrorInfo
    {
        public override int Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                if (m_nValue.Equals(value))
                    return;
                if (!InUndoRedo)
                    SetChanging("Value");
                // m_nValue is written before base.Value is called, so the base setter sees an
                // unchanged value. It then only marks the state valid and returns without calling
                // the callback. For example, setting 7 over 3 stores 7, marks it valid if no set
                // had happened yet, and raises one "Value" change.
                m_nValue = value;
                base.Value = m_nValue;
                SetChanged("Value");
            }
        }     
    }
}
