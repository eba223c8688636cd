/*
 * Keeps a serial number and two flags, edit and license creation, and turns them into an
 * ampersand-separated license string. The three DataMember fields carry the serialized state,
 * while the event and the disposal flag are left out. Each setter raises PropertyChanged only when
 * its value really changes. The event's add and remove accessors swap the delegate with a
 * compare-exchange loop so concurrent subscribers are not lost. RegisterOnPropertyChanged first
 * removes matching handlers through UnregisterOnPropertyChanged, and it does nothing while the
 * application-validation flag is set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Graphics.Objects.Properties
{
    [DataContract(Name = "GTemplateSecurityItem", Namespace = "Graphics.Objects.Properties")]
    public class GTemplateSecurityItem : INotifyPropertyChanged, IDisposable
    {
        #region Events

        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Combines the new handler onto a snapshot and installs the result only if the field
            // still holds that snapshot; if another thread changed it meanwhile, CompareExchange
            // returns that other value and the loop retries with it.
            add
            {
                PropertyChangedEventHandler originalValue;
                PropertyChangedEventHandler newValue;
                do
                {
                    originalValue = _propertyChanged;

                    newValue = (PropertyChangedEventHandler) Delegate.Combine(originalValue, value);
                } while (originalValue !=
                         System.Threading
                             .Interlocked.CompareExchange<PropertyChangedEventHandler>(
                                 ref _propertyChanged,
                                 newValue,
                                 originalValue)
                );
            }
            // Uses the same retry scheme as add; Delegate.Remove drops the last matching
            // occurrence, and a handler that is not subscribed leaves the list unchanged.
            remove
            {
                PropertyChangedEventHandler originalValue;
                PropertyChangedEventHandler newValue;
                do
                {
                    originalValue = _propertyChanged;

                    newValue = (PropertyChangedEventHandler) Delegate.Remove(originalValue, value);
                } while (originalValue !=
                         System.Threading
                             .Interlocked.CompareExchange<PropertyChangedEventHandler>(
                                 ref _propertyChanged,
                                 newValue,
                                 originalValue)
                );
            }
        }

        #endregion


        /// <summary>
        /// Calls every subscribed handler in order, with this item as sender and the given property
        /// name.
        /// </summary>
        private void RaisePropertyChanged(string name)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(name));
        }


        //Register a handler成员变化后触发的事件
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While this flag is set, the handler is not subscribed and will never be called.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return;

            // Drops any earlier handler with the same method and target first, so registering twice
            // leaves one subscription.
            if (_propertyChanged != null)
            {
                UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
            else
            {
                PropertyChanged += handler;
            }
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (this._propertyChanged != null)
            {
                // GetInvocationList returns a separate array, so removing entries with -= inside
                // the loop does not disturb the iteration; a handler added twice gets both copies
                // removed.
                Delegate[] proList = this._propertyChanged.GetInvocationList();
                for (int i = 0; i < proList.Length; i++)
                {
                    Delegate del = proList[i];

                    // Matches on method and target, so handlers of other instances sharing that
                    // method stay subscribed.
                    if (del.Method == handler.Method && del.Target == handler.Target)
                    {
                        this.PropertyChanged -= (PropertyChangedEventHandler) del;
                    }
                }
            }
        }


        [DataMember(Name = "SerialNumber")] 
        String _serialNumber;
        
        [DataMember(Name = "CanEdit")] 
        private bool _canEdit;
        
        [DataMember(Name = "CanCreateLicense")]
        private bool _canCreateLicense;

        
        /// <summary>
        /// Writes the fields directly, so construction raises no PropertyChanged.
        /// </summary>
        public GTemplateSecurityItem(String serialNumber, bool canEdit, bool canCreateLicense)
        {
            _serialNumber = serialNumber;
            _canEdit = canEdit;
            _canCreateLicense = canCreateLicense;
        }

        public String SerialNumber
        {
            get
            {
                return _serialNumber;
            }
            set
            {
                // Assigning the current value does nothing and raises no event.
                if (_serialNumber != value)
                {
                    _serialNumber = value;
                    RaisePropertyChanged("SerialNumber");
                }
            }
        }


        public bool CanEdit
        {
            get
            {
                return _canEdit;
            }
            set
            {
                if (_canEdit != value)
                {
                    _canEdit = value;
                    RaisePropertyChanged("CanEdit");
                }
            }
        }

        public bool CanCreateLicense
        {
            get
            {
                return _canCreateLicense;
            }
            set
            {
                if (_canCreateLicense != value)
                {
                    _canCreateLicense = value;
                    RaisePropertyChanged("CanCreateLicense");
                }
            }
        }

        /// <summary>
        /// For serial A1, edit true and create false, this gives &amp;A1&amp;True&amp;False, since
        /// bool.ToString yields True or False; a null serial appends nothing, giving
        /// &amp;&amp;True&amp;False.
        /// </summary>
        public string GetLicenseFormat()
        {
            StringBuilder licFormat =new StringBuilder();            
            licFormat.Append("&");
            licFormat.Append(this.SerialNumber);
            licFormat.Append("&" );
            licFormat.Append(this.CanEdit.ToString());
            licFormat.Append("&");
            licFormat.Append(this.CanCreateLicense.ToString());
            return licFormat.ToString();
        }
        
        bool bDisposed = false;

        /// <summary>
        /// The flag makes repeated calls return at once; with disposing true the serial number is
        /// cleared, so a later GetLicenseFormat has an empty serial segment.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (bDisposed)
            {
                return;
            }

            if (disposing)
            {
                _serialNumber = null;
            }

            bDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
