/*
 * Holds a GExpr's error state and reports it to data binding through IDataErrorInfo. AcceptValue
 * is the inverse of m_bHasError, and setting Error keeps the two in step. The indexer reports
 * errorMessage for the "Expression" column only while an AcceptExpressionValueEvent handler is
 * subscribed. Subscriptions are changed without locks, and a serialization callback re-checks a
 * failing expression before it is written.
 */
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;

#nullable disable

namespace Graphics
{
    /// <summary>
    /// Class with information that can descrive an expression
    /// Name, Value,..., whether accepted as a valid expression or not, any other data
    /// </summary>
    public partial class GExpr : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDataErrorInfo, IDisposable, IEventHandler
    {
        #region Properties
        /// <summary>
        /// Each accessor reads the current delegate, builds the combined or reduced delegate, and
        /// swaps it in with CompareExchange only if the field still holds what was read. If another
        /// thread changed it meanwhile, the loop retries, so concurrent add and remove calls never
        /// overwrite each other's subscriptions.
        /// </summary>
        public event AcceptExpressionValueHandler? AcceptExpressionValueEvent
        {
            add
            {
                AcceptExpressionValueHandler? handler;
                AcceptExpressionValueHandler? newHandler;
                do
                {
                    handler = acceptExpressionValueHandler;
                    newHandler = (AcceptExpressionValueHandler?)Delegate.Combine(handler, value);
                }
                while (handler != Interlocked.CompareExchange(ref acceptExpressionValueHandler, newHandler, handler));
            }
            remove
            {
                AcceptExpressionValueHandler? handler;
                AcceptExpressionValueHandler? newHandler;
                do
                {
                    handler = acceptExpressionValueHandler;
                    newHandler = (AcceptExpressionValueHandler?)Delegate.Remove(handler, value);
                }
                while (handler != Interlocked.CompareExchange(ref acceptExpressionValueHandler, newHandler, handler));
            }
        }
        /// <summary>
        /// The nine listed property names get the short limit of 129. Every other name, including a
        /// null PropertyName (which falls to default), gets 16384.
        /// </summary>
        public int MaxLength
        {
            get
            {
                switch (PropertyName)
                {
                    case "Selected Array Index":
                    case "Selected Text":
                    case "Selected Grid Index":
                    case "Column Index":
                    case "Tooltip":
                    case "Row Index":
                    case "Depth Index":
                    case "Selected Index":
                    case "Selected Value":
                        return 129;
                    default:
                        return 16384;
                }
            }
        }
        /// <summary>
        /// Whether _expr is accepted as a valid expression; the inverse of m_bHasError.
        /// </summary>
        public bool AcceptValue
        {
            get
            {
                return !m_bHasError;
            }
            set
            {
                m_bHasError = !value;
            }
        }
        public bool CanValidate
        {
            get
            {
                return canValidate;
            }
            set
            {
                canValidate = value;
            }
        }
        public bool AddressesITag
        {
            get
            {
                return addressesITag;
            }
            set
            {
                // Skipping an unchanged value keeps SetChanged from raising a notification when
                // nothing changed.
                if (addressesITag == value) return;
                addressesITag = value;
                SetChanged("AdressesITag");
            }
        }
        /// <summary>
        /// Message that tells what is wrong with _expr.
        /// </summary>
        public string Error
        {
            get
            {
                return errorMessage;
            }
            set
            {
                // Null and empty count as the same "no error" value, so moving from null to "" (or
                // back) raises no notification and leaves AcceptValue as it is.
                if (string.IsNullOrEmpty(errorMessage) && string.IsNullOrEmpty(value)) return;
                if (errorMessage == value) return;

                errorMessage = value;
                // A non-empty message makes AcceptValue false (so m_bHasError becomes true);
                // setting "" or null makes AcceptValue true again.
                AcceptValue = string.IsNullOrEmpty(errorMessage);
                SetChanged("Error");
            }
        }
        #endregion Properties
        #region IDataErrorInfo Members
        /// <summary>
        /// Only the "Expression" column can report an error. With no AcceptExpressionValueEvent
        /// subscriber, even an expression that has an error gives "".
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string? ret = null;
                string col = columnName;

                if (col == "Expression")
                {
                    if (acceptExpressionValueHandler != null)
                    {
                        try
                        {
                            // The catch turns any exception thrown here into the returned message
                            // instead of letting it reach the binding.
                            if (!AcceptValue)
                            {
                                ret = errorMessage;
                            }
                        }
                        catch (Exception exc)
                        {
                            ret = exc.Message;
                        }
                    }
                }
                // Returns "" rather than null for "no error", as IDataErrorInfo consumers expect.
                return ret ?? "";
            }
        }
        #endregion IDataErrorInfo Members

        #region IReceiver Methods and Prospective Methods
        /// <summary>
        /// Handlers are compared only by Method.Name, not by target object or declaring type. So a
        /// handler on a different object, or a different method with the same name, also counts as
        /// registered.
        /// </summary>
        public bool IsPropertyChangingEventHandlerRegistered(PropertyChangingEventHandler prospectiveHandler)
        {
            if (propertyChanging != null)
            {
                Delegate[] delegates = propertyChanging.GetInvocationList();
                for (int i = 0; i < delegates.Length; ++i)
                {
                    if (((PropertyChangingEventHandler)delegates[i]).Method.Name == prospectiveHandler.Method.Name)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Same name-only match as the PropertyChanging check, applied to the PropertyChanged
        /// subscribers.
        /// </summary>
        public bool IsPropertyChangedEventHandlerRegistered(PropertyChangedEventHandler prospectiveHandler)
        {
            if (propertyChanged != null)
            {
                Delegate[] delegates = propertyChanged.GetInvocationList();
                for (int i = 0; i < delegates.Length; ++i)
                {
                    if (((PropertyChangedEventHandler)delegates[i]).Method.Name == prospectiveHandler.Method.Name)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Same name-only match, applied to the AcceptExpressionValueEvent subscribers.
        /// </summary>
        public bool IsAcceptExpressionValueEventHandlerRegistered(AcceptExpressionValueHandler prospectiveHandler)
        {
            if (acceptExpressionValueHandler != null)
            {
                Delegate[] delegates = acceptExpressionValueHandler.GetInvocationList();
                for (int i = 0; i < delegates.Length; ++i)
                {
                    if (((AcceptExpressionValueHandler)delegates[i]).Method.Name == prospectiveHandler.Method.Name)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion IReceiver Methods and Prospective Methods

        /// <summary>
        /// Runs just before serialization and does nothing when there is no error. When canValidate
        /// is set, it runs Validate on _expr with empty context strings and stores the result in
        /// AcceptValue. Otherwise it recomputes AcceptValue from whether errorMessage is empty.
        /// </summary>
        [OnSerializing]
        private void ValidateOnSerializing(StreamingContext context)
        {
            // This is a serializing callback, so is handy to
            // do the accept value tests now.
            if (!m_bHasError)
                return;
            if (canValidate)
            {
                List<Kernel.Messages.MessageData> mdls = new List<Kernel.Messages.MessageData>();
                // The messages Validate adds to mdls are thrown away; only its boolean result is
                // kept, and it may clear m_bHasError before the object is written.
                AcceptValue = Validate(_expr, ref mdls, "", "", "", "");
                mdls.Clear();
                mdls = null;
            }
            else
                AcceptValue = string.IsNullOrEmpty(errorMessage);
        }
        /// <summary>
        /// The default returns the raw _expr string; the method is virtual so derived expression
        /// types can supply a different text.
        /// </summary>
        protected virtual string GetExpressionForQuality()
        {
            return _expr;
        }
    }
}
