#region Using directives

using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Threading;
using WPFHelpers.Converters;

#endregion

namespace Graphics.Objects.Properties
{
	/// \ingroup Graphics
	/// <stereotype>DTO</stereotype>
	[DataContract(Name = "GValidatedPropEditDouble", Namespace = "Graphics.Objects.Properties")]
	public class GValidatedPropEditDouble : AbstractPropertyContainer, IDataErrorInfo, ICloneable, IComparable, IGraphicProperty, ICommonProperty
	{
		#region fields

		#region constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public GValidatedPropEditDouble()
		{
			// acceptValue is left false here, so the first assignment to Value always runs
			// validation, whatever the old and new values are.
			isEnabled = true;
			canChange = true;
			canValidate = true;

			isCommonPropertyEqual = true;
		}

		#endregion constructor

		/// <summary>
		/// Value of the property of type Double? (nullable double)
		/// </summary>
		[DataMember(Name = "Value")]
		private double? currentValue;

		/// <summary>
		/// Determines whether the value has a validation error
		/// </summary>
		[DataMember(Name = "HasError")]
		private bool hasError;

		/// <summary>
		/// Determines whether a change of <see cref="currentValue">the value</see> is allowed and whether it is to be validated
		/// </summary>
		private bool canChange, canValidate;

		/// <summary>
		/// Determines whether this property is enabled
		/// </summary>
		private bool isEnabled;

		/// <summary>
		/// Determines wether the the value of this property is acceptable
		/// </summary>
		private bool acceptValue;

		/// <summary>
		/// Minimal value that is allowed to set to <see cref="currentValue">a value</see>.
		/// </summary>
		private double minValue;

		/// <summary>
		/// Initial value of <see cref="Value">the value</see> property
		/// </summary>
		private double? initialValue;

		/// <summary>
		/// Pointer to the <see cref="canChangingHandler">the event</see> method
		/// </summary>
		private canChanging canChangingHandler;

		/// <summary>
		/// Contains an Error message for a non-valid value for this property
		/// </summary>
		private string error;

		/// <summary>
		/// Pointer to the <see cref="acceptValueDoubleHandler">the event</see> method
		/// </summary>
		private AcceptValueDoubleHandler acceptValueDoubleHandler;

		/// <summary>
		/// Determines wether this property is synchronous
		/// </summary>
		private bool isCommonPropertyEqual;

		/// <summary>
		/// Determines whether this object has been disposed
		/// </summary>
		private bool disposed;

        #endregion fields

        #region properties

        /// <summary>
        /// Value of the property of type Double? (nullable double)
        /// </summary>
        [HidePropertyAttribute]
        public virtual double? Value
        {
            get
            {
                return currentValue;
            }
            // Order matters: validation sets acceptValue and the listener sets canChange before
            // the assignment below reads them. A value that fails validation is never stored, and
            // the old value stays.
            set
            {
                // Comparison of a string of the value with its real value
                // by compare the exponential string representation with the given precision
                // which is calculated from the string representation of the value

                var exponentialPrecision = ExponentialToDoubleConverter.getDecimalCount(value, CultureInfo.CurrentCulture);
                // Each side is formatted with its own precision, so two values can be checked
                // again when their exponential strings differ.
                var oldExponentialPrecision = ExponentialToDoubleConverter.getDecimalCount(this.currentValue, CultureInfo.CurrentCulture);

                //Realy only check when the value has changed
                if (((this.currentValue == null) != (value == null)) || (this.currentValue != null && value != null &&
                     (!this.currentValue.Equals(value) || (this.currentValue != null && value != null &&
                          !this.currentValue.Value.ToString("e" + oldExponentialPrecision,
                              CultureInfo.InvariantCulture).Equals(
                              value.Value.ToString("e" + exponentialPrecision, CultureInfo.InvariantCulture)))))
                    || !this.acceptValue)
                {
                    var errors = new List<MessageData>();
                    // value.ToString() uses the current culture, and Validate parses the text back
                    // in the current culture. A null value gives an empty string, which fails to
                    // parse.
                    acceptValue = Validate(value.ToString(), ref errors);

                    // this function is to set different properties for different values...
                    canChange = OnCanChanging();
                }

                // Nullable Equals: null equals null, and null never equals a number. Assigning the
                // same value again does nothing, so no change or log is raised.
                if (!this.currentValue.Equals(value))
                {
                    if (this.acceptValue)
                    {
                        // canChange decides only whether the change is announced through
                        // SetChanging; the value below is stored even when a listener returned
                        // false. During undo or redo the announcement is skipped too.
                        if (this.canChange && !InUndoRedo)
                        {
                            base.SetChanging("Value");
                        }
                        this.currentValue = value;
                        base.SetChanged("Value");
                    }
                    else
                    {
                        // A rejected value is logged only at runtime. Elsewhere it is dropped
                        // silently, and the message stays in Error.
                        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime) RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, this.error);
                    }
                }
            }
        }

        /// <summary>
        /// Determins whether <see cref="Value">the value</see> is to be validated or not
        /// </summary>
        public bool CanValidate
        {
            get
            {
                return this.canValidate;
            }
            set
            {
                this.canValidate = value;
            }
        }

        /// <summary>
        /// Determines wether this property is enabled or disabled
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
            }
        }

        /// <summary>
        /// Determines wether <see cref="currentValue">the new value</see> is acceptable or not
        /// </summary>
        public bool AcceptValue
        {
            get
            {
                return acceptValue;
            }
        }

        /// <summary>
        /// Initial value of <see cref="Value">the value</see> property
        /// </summary>
        [Browsable(false)]
        public double? InitialValue
        {
            get
            {
                return initialValue;
            }
            set
            {
                initialValue = value;
            }
        }

        /// <summary>
        /// Refreshes a value property
        /// </summary>
        public void Refresh()
        {
            // Marks the current value as accepted. After this, a later assignment validates only
            // if the value really differs.
            acceptValue = true;
            return;
        }

        /// <summary>
        /// <see cref="canChangingHandler">the event</see> method
        /// </summary>
        private event canChanging canChanging
        {
            add
            {
                canChangingHandler += value;
            }
            remove
            {
                canChangingHandler -= value;
            }
        }

        /// <summary>
        /// Calls the <see cref="canChangingHandler">the event method</see> of the listener (if anyone)
        /// </summary>
        public bool OnCanChanging()
        {
            // With no listener, a change is always allowed.
            if (canChangingHandler == null)
            {
                return true;
            }
            return canChangingHandler();
        }

        /// <summary>
        /// Registeres a listener for <see cref="canChangingHandler">the event</see>
        /// </summary>
        /// <param name="handler">The handler for the <see cref="canChangingHandler">specified event</see></param>
        public void RegisterCanChanging(canChanging handler)
        {
            // Any registered delegate with the same method is removed first, so each method is
            // subscribed at most once. Only the method is compared, not the target, so a handler
            // with the same method from another instance is replaced.
            if (this.canChangingHandler != null)
            {
                Delegate[] invocationList = this.canChangingHandler.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    Delegate @delegate = invocationList[i];
                    if (@delegate.Method == handler.Method)
                    {
                        // The removal uses the delegate found in the list, so its target is the
                        // one removed.
                        this.canChanging -= (canChanging)@delegate;
                    }
                }
            }
            this.canChanging += handler;
        }

        /// <summary>
        /// Unregisteres a listener for <see cref="canChangingHandler">the event</see>
        /// </summary>
        /// <param name="handler">The handler for the <see cref="canChangingHandler">specified event</see></param>
        public void UnregisterCanChanging(canChanging handler)
        {
            if (this.canChangingHandler != null)
            {
                Delegate[] invocationList = this.canChangingHandler.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    Delegate @delegate = invocationList[i];
                    // Every entry with the same method is removed, whatever its target.
                    if (@delegate.Method == handler.Method)
                    {
                        this.canChanging -= (canChanging)@delegate;
                    }
                }
            }
        }

        /// <summary>
        /// <see cref="acceptValueDoubleHandler">the event</see> method
        /// </summary>
        private event AcceptValueDoubleHandler AcceptValueDouble
        {
            add
            {
                acceptValueDoubleHandler += value;
            }
            remove
            {
                acceptValueDoubleHandler -= value;
            }
        }

        /// <summary>
        /// Calls the <see cref="acceptValueDoubleHandler">the event method</see> of the listener (if anyone)
        /// </summary>
        public bool OnAcceptValueDouble(GValidatedPropEditDouble property, ref double minValue, double? newValue, ref string m_sError)
        {
            // With no listener, any value counts as accepted, and error stays null.
            if (acceptValueDoubleHandler == null)
            {
                return true;
            }
            return acceptValueDoubleHandler(property, ref minValue, newValue, ref m_sError);
        }

        /// <summary>
        /// Registeres a listener for <see cref="acceptValueDoubleHandler">the event</see>
        /// </summary>
        /// <param name="handler">The handler for the <see cref="acceptValueDoubleHandler">specified event</see></param>
        public void RegisterOnAcceptValueDouble(AcceptValueDoubleHandler handler)
        {
            if (this.acceptValueDoubleHandler != null)
            {
                // Removes any earlier subscription with the same method, so re-registering never
                // calls the handler twice.
                this.UnregisterOnAcceptValueDouble(handler);
            }
            this.AcceptValueDouble += handler;
        }

        /// <summary>
        /// Unregisteres a listener for <see cref="acceptValueDoubleHandler">the event</see>
        /// </summary>
        /// <param name="handler">The handler for the <see cref="acceptValueDoubleHandler">specified event</see></param>
        public void UnregisterOnAcceptValueDouble(AcceptValueDoubleHandler handler)
        {
            if (this.acceptValueDoubleHandler != null)
            {
                Delegate[] invocationList = this.acceptValueDoubleHandler.GetInvocationList();
                foreach (Delegate @delegate in invocationList)
                {
                    if (@delegate.Method == handler.Method)
                    {
                        // Removes the matched entry, including one bound to another target.
                        this.AcceptValueDouble -= (AcceptValueDoubleHandler)@delegate;
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether a method is already registered to the <see cref="acceptValueDoubleHandler">OnAcceptValueDoubleHandler</see> event
        /// </summary>
        /// <param name="handler">The <see cref="AcceptValueDoubleHandler">handler</see> to check for</param>
        /// <returns><c>true</c> if the <see cref="AcceptValueDoubleHandler">handler</see> is registered, otherwise <c>false</c></returns>
        public bool IsOnAcceptValueDoubleHandlerRegistered(AcceptValueDoubleHandler handler)
        {
            bool result = false;
            if (this.acceptValueDoubleHandler != null)
            {
                Delegate[] invocationList = this.acceptValueDoubleHandler.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    // Only method names are compared, so an overload or a same-named method in
                    // another type also counts as registered.
                    if (((AcceptValueDoubleHandler)invocationList[i]).Method.Name == handler.Method.Name)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Error property (message if the value cant be set)
        /// </summary>
        public string Error
        {
            get { return error; }
        }

        /// <summary>
        /// Gets <see cref="Error">the error message</see>
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                String result = null;
                try
                {
                    // The message is given only for the "Value" column, only while the last value
                    // was rejected, and only when a validation listener exists. In every other
                    // case an empty string is returned, never null.
                    if (!this.acceptValue)
                    {
                        if (columnName == "Value")
                        {
                            if (this.acceptValueDoubleHandler != null)
                            {
                                result = this.error;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    result = e.Message;
                }
                return result ?? "";
            }
        }

        /// <summary>
        /// Implementaton of CompareTo (IComparable Interface)
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            var container = obj as GValidatedPropEditDouble;
            if (container != null)
            {
                // Nullable comparison: two nulls are equal.
                if (container.Value == Value)
                {
                    return 0;
                }
            }
            // Returns only 0 or 1, never a negative number, so this works as an equality test, not
            // as an ordering.
            return 1;
        }

        /// <summary>
        ///  Implementaton of Clone (ICloneable Interface)
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Creates the runtime type so that subclasses clone as themselves. A subclass needs a
            // public parameterless constructor.
            var clone = (GValidatedPropEditDouble)Activator.CreateInstance(this.GetType());
            // The value goes through the setter, so it is checked on the clone. The clone has no
            // listeners yet, so it is accepted. Validation handlers are not copied; see
            // CloneValidationEvents.
            clone.Value = this.Value;
            clone.IsEnabled = this.IsEnabled;
            return clone;
        }

        /// <summary>
        /// Implementaton of SetValue (IGraphicProperty Interface)
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="propertyName"></param>
        public void SetValue(object newValue, string propertyName)
        {
            // Any argument that is not a GValidatedPropEditDouble is ignored.
            var container = newValue as GValidatedPropEditDouble;
            if (container != null)
            {
                // canValidate is cleared only for the duration of this assignment and is restored
                // right after it.
                this.canValidate = false;
                this.Value = container.Value;
                this.canValidate = true;

                // this is done because setvalue is only called in runtime
                // and has not passed the setvalue command of the base property
                // so we need this to have the synchronisation back to the engineering.
                base.SetChanged("Value");
                return;
            }
        }

        /// <summary>
        /// Determins wether this property is synchous or not
        /// </summary>
        [Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get
            {
                return isCommonPropertyEqual;
            }

            set
            {
                // The change notification is raised only on a real change.
                if (isCommonPropertyEqual != value)
                {
                    isCommonPropertyEqual = value;
                    base.SetChanged("IsCommonPropertyEqual");
                }
            }
        }

        /// <summary>
        /// Clones all validation events
        /// </summary>
        /// <param name="oTargetObject">Target <see cref="object">object</see> to clone the events to</param>
        public virtual void CloneValidationEvents(object oTargetObject)
        {
            GValidatedPropEditDouble targetObject = oTargetObject as GValidatedPropEditDouble;
            if (targetObject != null && this.acceptValueDoubleHandler != null)
            {
                Delegate[] invocationList = this.acceptValueDoubleHandler.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    Delegate value = invocationList[i];
                    // Each delegate is registered separately, so the duplicate-method rule of
                    // RegisterOnAcceptValueDouble applies on the target.
                    if (value is AcceptValueDoubleHandler)
                    {
                        targetObject.RegisterOnAcceptValueDouble((AcceptValueDoubleHandler)value);
                    }
                }
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Validates the value again before serialization if it has an error
        /// </summary>
        [OnSerializing]
        private void RevalidateOnSerializing(StreamingContext context)
        {
            // Only a value that is already in error is checked again. This refreshes error and
            // hasError before they are written, so the serialized HasError reflects the current
            // listeners.
            if (!HasError)
            {
                return;
            }

            if (currentValue != null)
            {
                var errors = new List<MessageData>();
                // The message list is only needed by the Validate signature and is dropped.
                Validate(currentValue.ToString(), ref errors);
                errors.Clear();
            }
        }

        /// <summary>
        /// Determines whether the value has a validation error
        /// </summary>
        [Browsable(false)]
        public bool HasError
        {
            get
            {
                return hasError;
            }
        }

        /// <summary>
        /// Validation of the passed text value
        /// </summary>
        /// <param name="text">value to validate</param>
        /// <param name="errors">errors which were created in validation</param>
        /// <param name="propertyName">name of the property in which the value is going which should be validated</param>
        /// <param name="objectName">name of the object which has the property in which the value is going which should be validated</param>
        /// <param name="fileName">name of the file in which the value is going which should be validated</param>
        /// <param name="filePath">path to the file in which the value is going which should be validated</param>
        /// <returns></returns>
        public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = "",
            string objectName = "",
            string fileName = "", string filePath = "")
        {
            try
            {
                // Cleared first, so a message left over from an earlier check can never survive a
                // value that now passes.
                error = null;
                double value;

                // If parsing fails, value stays 0, and the listener checks 0 instead of the text.
                double.TryParse(text, out value);
                // The listener reports rejection only through error; its bool result is ignored.
                // It may also change minValue through the ref argument.
                OnAcceptValueDouble(this, ref minValue, value, ref error);
            }
            catch (ThreadAbortException)
            {
                // This exception was caused by a Thread.Abort. This happens when returning to the
                // start page while a file is beeing opened in a thread. Because program ends soon
                // Thread.ResetAbort() is not called here so that runtime wont crash because of
                // the raised exception.
                throw;
            }
            catch (Exception)
            {
            }

            base.SetChanged("Error");

            if (string.IsNullOrEmpty(error))
            {
                hasError = false;
            }
            else
            {
                // The message uses the Error property, so it matches the message shown through
                // IDataErrorInfo.
                errors.Add(new MessageData(
                    string.Format(StringTable.GeneralValidation_Error, this.Error, objectName, propertyName),
                    fileName));
                hasError = true;
            }

            base.SetChanged("HasError");

            // The result depends only on whether a message was set.
            return !HasError;
        }

        /// <summary>
        /// Metohd that is called when object is disposed
        /// </summary>
        /// <param name="disposing">if true, method was initiated by user, else by garbage collector</param>
        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls are ignored.
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                error = null;
                currentValue = null;
            }

            base.Dispose(disposing);
            this.disposed = true;
        }

        #endregion methods
    }
}
