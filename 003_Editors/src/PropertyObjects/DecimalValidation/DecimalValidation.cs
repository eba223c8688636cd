/*
 * Validates text entered as a decimal-places count and, when it is a whole number from 0 to 8,
 * stores it in the project settings. The Value setter parses the text, then either records an
 * error message in a shared field or writes the setting, and then raises a change notification.
 * The IDataErrorInfo indexer reads that same field back so a bound editor can show the message.
 * Change and changing subscribers are managed through register methods that first drop an earlier
 * subscription of the same handler, so registering twice leaves one subscription.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using System;
using System.ComponentModel;

namespace Editors.PropertyObjects.DecimalValidation {
    public class DecimalValidation : IDataErrorInfo {
        public DecimalValidation() {
        }

        /// <summary>
        /// Current validation message for Value, read by the indexer; an empty string means the
        /// last value was accepted.
        /// </summary>
        private string name;

        private string currentValue;

        public string Value {
            get {
                return currentValue;
            }

            set {
                currentValue = value;
                // Cleared first so that a valid value removes any message left over from earlier
                // input.
                name = "";
                int pDecimalsParsed = 0;

                // For example, "abc" fails here, "9" and "-1" fail the range check below, and "3"
                // sets Decimals to 3.
                if (!int.TryParse(currentValue, out pDecimalsParsed)) {

                    name = StringTable.DecimalValidation_ErrorString;
                    Logger.Log(LogLevel.MessageSeverity.Error, name);
                }
                else if (pDecimalsParsed > 8 || pDecimalsParsed < 0) {
                    name = StringTable.DecimalValidation_Error;
                    Logger.Log(LogLevel.MessageSeverity.Error, name);
                }
                else {
                    // Only an in-range value reaches the settings; rejected input leaves the
                    // previous setting in place while currentValue still holds the rejected text.
                    ProjectSettingsHandler.Decimals = pDecimalsParsed;
                }
                // Raised in every branch, so bound views re-query the indexer and show or clear
                // the message.
                SetChanged("Value");
            }
        }

        public bool InUndoRedo { get; set; }

        public string Error {
            get { return null; }
        }

        /// <summary>
        /// Only the Value column can report an error; any other name, or a valid value, gives an
        /// empty string, which data binding treats as no error.
        /// </summary>
        public string this[string columnName] {
            get {
                string result = null;
                if (columnName == "Value") {
                    if (name != "") {
                        result = name;

                    }
                }
                return result ?? "";
            }
        }

        private event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Removes a matching subscription before adding, so calling this twice with the same
        /// handler leaves it subscribed once.
        /// </summary>
        public void RegisterOnPropertyChaged(PropertyChangedEventHandler handler) {
            if (PropertyChanged != null) {
                UnregisterOnPropertyChaged(handler);
            }
            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChaged(PropertyChangedEventHandler handler) {
            if (PropertyChanged == null) {
                return;
            }
            Delegate[] dels = PropertyChanged.GetInvocationList();
            for (int i = 0; i < dels.Length; i++) {
                // Matches on the target method only; the first match removes handler once and
                // stops the search.
                if (dels[i].Method == handler.Method) {
                    PropertyChanged -= handler;
                    return;
                }
            }
        }

        public void SetChanged(string name) {

            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        private PropertyChangingEventHandler propertyChangingSubscribers;

        private event PropertyChangingEventHandler propertyChanging {
            add {
                PropertyChangingEventHandler prev, current;

                // Lock-free add: combine the handler with a snapshot and swap the result in only
                // if no other thread changed the list meanwhile; otherwise retry with the newer
                // list.
                do {
                    prev = this.propertyChangingSubscribers;
                    current = (PropertyChangingEventHandler)Delegate.Combine(prev, value);
                }
                while (System.Threading.Interlocked.CompareExchange(
                        ref this.propertyChangingSubscribers, current, prev) != prev);
            }
            remove {
                PropertyChangingEventHandler prev, current;

                // Same retry loop as add, using Delegate.Remove.
                do {
                    prev = this.propertyChangingSubscribers;
                    current = (PropertyChangingEventHandler)Delegate.Remove(prev, value);
                }
                while (System.Threading.Interlocked.CompareExchange(
                        ref this.propertyChangingSubscribers, current, prev) != prev);
            }
        }

        /// <summary>
        /// Overload for changing notifications; it works like the PropertyChanged version above but
        /// on propertyChangingSubscribers.
        /// </summary>
        public void RegisterOnPropertyChaged(PropertyChangingEventHandler handler) {
            if (this.propertyChangingSubscribers != null) {
                UnregisterOnPropertyChaged(handler);
            }
            this.propertyChanging += handler;
        }

        public void UnregisterOnPropertyChaged(PropertyChangingEventHandler handler) {
            if (this.propertyChangingSubscribers == null) {
                return;
            }
            Delegate[] dels = propertyChangingSubscribers.GetInvocationList();
            for (int i = 0; i < dels.Length; i++) {
                if (dels[i].Method == handler.Method) {
                    this.propertyChanging -= handler;
                    return;
                }
            }
        }

        protected void SetChanging(string name) {
            // Invoked directly on the backing field that the accessors above keep current; nothing
            // is raised when there are no subscribers.
            if (this.propertyChangingSubscribers != null) {
                this.propertyChangingSubscribers(this, new PropertyChangingEventArgs(name));
            }
        }
    }
}
