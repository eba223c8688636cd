using Editors.Properties;
using System;
using System.ComponentModel;

namespace Editors.PropertyObjects.DecimalValidation
{
    /// <summary>
    /// A class derived from IDataErrorInfo to interact with
    /// Decimal validation
    /// </summary>
    public class DecimalValidation : IDataErrorInfo
    {
        /// <summary>
        /// Contains the last error message
        /// </summary>
        private string errorString;

        /// <summary>
        /// Last entered value
        /// </summary>
        private string m_Value;

        /// <summary>
        /// Undo/Redo flag
        /// </summary>
        private bool m_InUndoRedo = false;

        /// <summary>
        /// Event handler
        /// </summary>
        private PropertyChangedEventHandler _PropertyChanged;

        /// <summary>
        /// Event handler
        /// </summary>
        private PropertyChangingEventHandler _PropertyChanging;

        /// <summary>
        /// Class constructor
        /// </summary>
        public DecimalValidation() { }

        /// <summary>
        /// Value
        /// </summary>
        public string Value
        {
            get { return m_Value; }
            set
            {
                m_Value = value;

                int number;

                // TryParse accepts only whole numbers, with optional surrounding whitespace and
                // sign. Null, empty, "2.5" or text all fail here and get the parse message, not
                // the range message.
                if (int.TryParse(m_Value, out number))
                {
                    // The accepted range is 0 to 8 inclusive. Both ends of the range share the
                    // same message, so "-1" and "9" report identically.
                    if (number < 0)
                    {
                        errorString = ConfigSuite.Internationalization.StringTable.DecimalValidation_Error;
                        Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.INFORMATION, errorString);
                    }
                    else if (number > 8)
                    {
                        errorString = ConfigSuite.Internationalization.StringTable.DecimalValidation_Error;
                        Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.INFORMATION, errorString);
                    }
                    else
                    {
                        // An empty errorString means the value is valid. Both the save below and
                        // the indexer check for this.
                        errorString = String.Empty;
                    }
                }
                else
                {
                    errorString = ConfigSuite.Internationalization.StringTable.DecimalValidation_ErrorString;
                    Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.INFORMATION, errorString);
                }

                // Only valid input reaches the project settings. On invalid input the saved
                // Decimals keeps its previous value, while m_Value still holds the rejected text
                // so the editor shows what was typed.
                if (String.IsNullOrEmpty(errorString))
                {
                    ConfigSuite.ProjectSettings.ProjectSettingsHandler.Decimals = number;
                }

                // This is raised for invalid input too, so the bound editor queries the indexer
                // again and shows or clears the error.
                SetChanged("Value");
            }
        }

        /// <summary>
        /// Flag for undo/redo
        /// </summary>
        public bool InUndoRedo
        {
            get { return m_InUndoRedo; }
            set { m_InUndoRedo = value; }
        }

        /// <summary>
        /// Error is not used and always returns null
        /// </summary>
        public string Error
        {
            // Only per-property errors are reported, through the indexer.
            get { return null; }
        }

        /// <summary>
        /// Indexer
        /// </summary>
        /// <param name="columnName">Name of the column</param>
        /// <returns>
        /// The error message for the column or an empty string if
        /// there is no error or the column name is wrong
        /// </returns>
        public string this[string columnName]
        {
            get
            {
                string text;

                switch (columnName)
                {
                    case "Value":
                        {
                            // Before Value is first set, errorString is null. It is not equal to
                            // "", so text becomes null and the line below turns it into "".
                            if (errorString != "")
                            {
                                text = errorString;
                            }
                            else
                            {
                                text = null;
                            }
                        }
                        break;

                    default:
                        text = "";
                        break;
                }

                // IDataErrorInfo treats an empty string as no error. Any other column name, or a
                // valid value, therefore reports nothing.
                return text ?? "";
            }
        }

        /// <summary>
        /// Event for changing the property
        /// Registers or unregisters the property
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                PropertyChangedEventHandler h = _PropertyChanged;
                PropertyChangedEventHandler a;

                // This is a lock-free subscribe. If another thread changed _PropertyChanged
                // between the read and the exchange, CompareExchange returns the newer list and
                // the combine is retried on it.
                do
                {
                    a = h;
                    PropertyChangedEventHandler b =
                            (PropertyChangedEventHandler)Delegate.Combine(a, value);
                    h = System.Threading.Interlocked.CompareExchange(
                                ref _PropertyChanged, b, a);
                } while (h != a);
            }
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                PropertyChangedEventHandler h = _PropertyChanged;
                PropertyChangedEventHandler a;

                // This is a lock-free unsubscribe with the same retry rule as add. Removing a
                // handler that was never added leaves the list unchanged.
                do
                {
                    a = h;
                    PropertyChangedEventHandler b =
                            (PropertyChangedEventHandler)Delegate.Remove(a, value);
                    h = System.Threading.Interlocked.CompareExchange(
                                ref _PropertyChanged, b, a);
                } while (h != a);
            }
        }

        /// <summary>
        /// Register the handler (a)
        /// </summary>
        /// <param name="handler">the handler you want to register</param>
        public void RegisterOnPropertyChaged(PropertyChangedEventHandler handler)
        {
            // Any earlier subscription of this handler is dropped first, so calling this
            // repeatedly with the same handler leaves it subscribed once.
            if (_PropertyChanged != null)
            {
                this.UnregisterOnPropertyChaged(handler);
            }

            this.PropertyChanged += handler;
        }

        /// <summary>
        /// Unregister the handler (a)
        /// </summary>
        /// <param name="handler">the handler you want to unregister</param>
        public void UnregisterOnPropertyChaged(PropertyChangedEventHandler handler)
        {
            if (_PropertyChanged != null)
            {
                // The list is copied before the loop, so the removals inside do not disturb the
                // iteration.
                Delegate[] methodList = _PropertyChanged.GetInvocationList();

                for (int i = 0; i < methodList.Length; i++)
                {
                    // Matching is by method only. Each list entry whose method matches triggers
                    // one removal of handler.
                    if (methodList[i].Method == handler.Method)
                    {
                        this.PropertyChanged -= handler;
                    }
                }
            }
        }

        /// <summary>
        /// Whenever this method is called, event _PropertyChanged is invoked 
        /// which means changes have been made.
        /// </summary>
        /// <param name="name">name of the property</param>
        public void SetChanged(string name)
        {
            if (_PropertyChanged != null)
            {
                // Handlers run synchronously on the thread that set the value.
                _PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Event for changing the property
        /// Registers or unregisters the property
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            [System.Diagnostics.DebuggerNonUserCode]
            add
            {
                PropertyChangingEventHandler h = _PropertyChanging;
                PropertyChangingEventHandler a;

                // This is the same lock-free retry as PropertyChanged, applied to the
                // pending-change list.
                do
                {
                    a = h;
                    PropertyChangingEventHandler b =
                            (PropertyChangingEventHandler)Delegate.Combine(a, value);
                    h = System.Threading.Interlocked.CompareExchange(
                                ref _PropertyChanging, b, a);
                } while (h != a);
            }
            [System.Diagnostics.DebuggerNonUserCode]
            remove
            {
                PropertyChangingEventHandler h = _PropertyChanging;
                PropertyChangingEventHandler a;

                do
                {
                    a = h;
                    PropertyChangingEventHandler b =
                            (PropertyChangingEventHandler)Delegate.Remove(a, value);
                    h = System.Threading.Interlocked.CompareExchange(
                                ref _PropertyChanging, b, a);
                } while (h != a);
            }
        }

        /// <summary>
        /// Register the handler for a pending property change
        /// </summary>
        /// <param name="handler">the handler you want to register</param>
        public void RegisterOnPropertyChaged(PropertyChangingEventHandler handler)
        {
            // When the list is empty there is nothing to unregister, so the handler is added
            // directly.
            if (_PropertyChanging == null)
            {
                this.PropertyChanging += handler;
            }
            else
            {
                // An existing subscription of this handler is removed before re-adding, so it is
                // raised once per pending change.
                this.UnregisterOnPropertyChaged(handler);
                this.PropertyChanging += handler;
            }
        }

        /// <summary>
        /// Unregister the handler for a pending property change
        /// </summary>
        /// <param name="handler">the handler you want to unregister</param>
        public void UnregisterOnPropertyChaged(PropertyChangingEventHandler handler)
        {
            if (_PropertyChanging != null)
            {
                Delegate[] methodList = _PropertyChanging.GetInvocationList();

                // The length is read once from the copied invocation list. Removals inside the
                // loop do not change it.
                for (int i = 0, l = methodList.Length; i < l; i++)
                {
                    if (methodList[i].Method == handler.Method)
                    {
                        this.PropertyChanging -= handler;
                    }
                }
            }
        }

        /// <summary>
        /// Whenever this method is called, event _PropertyChanging is invoked 
        /// which means changes have been pending.
        /// </summary>
        /// <param name="name">The name of the property you want to register</param>
        protected void SetChanging(string name)
        {
            if (_PropertyChanging != null)
            {
                // Handlers receive the property name before the change, unlike SetChanged, which
                // reports after it.
                _PropertyChanging(this, new PropertyChangingEventArgs(name));
            }
        }
    }
}
