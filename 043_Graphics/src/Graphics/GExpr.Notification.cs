/*
 * Holds the change-notification and cloning side of GExpr, plus two derived readings of its
 * expression text. PropertyChanged and PropertyChanging use lock-free add/remove accessors over
 * the propertyChanged and propertyChanging fields. The Register helpers first remove any handler
 * with the same method, so re-registering leaves one subscription, and they attach nothing while
 * the application is being validated. SetChanged and SetChanging raise the events, and SetChanged
 * also clears m_bValidated when the name is "Expression". Clone copies settings into a fresh
 * instance of the same runtime type, with validation turned off until every property has been
 * copied.
 */
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading;

using Expresso = DynamicExpresso;

namespace Graphics
{
    public partial class GExpr : INotifyPropertyChanged,
                         INotifyPropertyChanging,
                         ICloneable,
                         IComparable,
                         IGraphicProperty,
                         ICommonProperty,
                         IDataErrorInfo,
                         IDisposable,
                         IEventHandler
    {
        #region Propiedades        
        [Browsable(false)]
        public bool ExpressionBool
        {
            get
            {
                // The numeric reading is tried first, so "0" gives false and "2.5" gives true.
                // Otherwise the text is tried as a boolean, such as "True" or "false", and any
                // other text gives false, because b stays false when that parse fails.
                if (double.TryParse(this.Expression, out var d))
                {
                    return d != 0.0;
                }
                bool.TryParse(this.Expression, out var b);
                return b;
            }
        }

        [Browsable(false)]
        public bool IsLanguage
        {
            get
            {
                // This is true only when language support is enabled and Expr is non-empty and
                // contains neither '@' nor '#'. For example, "Hello" gives true while "#A1" or
                // "x@y" give false.
                if (LanguageHelper.IsLanguageEnabled)
                {
                    if (!string.IsNullOrEmpty(Expr) && !Expr.Contains('@'))
                    {
                        return !Expr.Contains('#');
                    }

                    return false;
                }
                return false;
            }
        }
        #endregion
        #region NotifierableObject implementation        
        protected virtual void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            // The incoming sender and property name are ignored, and every change is re-raised
            // from this object as a change of "Expression".
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs("Expression"));
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // This is a compare-and-swap retry loop. If another thread replaced
                // propertyChanged between the read and the exchange, CompareExchange returns the
                // newer list, and the loop combines again with it so no subscription is lost.
                PropertyChangedEventHandler current = propertyChanged;
                PropertyChangedEventHandler snapshot;
                do
                {
                    snapshot = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(snapshot, value);
                    current = Interlocked.CompareExchange(ref propertyChanged, combined, snapshot);
                }
                while (current != snapshot);
            }
            remove
            {
                PropertyChangedEventHandler current = propertyChanged;
                PropertyChangedEventHandler snapshot;
                do
                {
                    snapshot = current;
                    // If value is not subscribed, Delegate.Remove returns the same list, so the
                    // exchange stores an unchanged value.
                    PropertyChangedEventHandler remaining = (PropertyChangedEventHandler)Delegate.Remove(snapshot, value);
                    current = Interlocked.CompareExchange(ref propertyChanged, remaining, snapshot);
                }
                while (current != snapshot);
            }
        }

        /// <summary>
        /// Notifies the UI that we changed a property.
        /// </summary>
        /// <param name="name">The name of the Property changed</param>
        protected void SetChanged(string name)
        {
            // Handlers run before m_bValidated is cleared, so during an "Expression" notification
            // they still see the previous validation state.
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            if (name == "Expression")
            {
                m_bValidated = false;
            }
        }

        public void RegisterOnAcceptExpressionValueEvent(AcceptExpressionValueHandler handler)
        {
            // An existing handler with the same method is removed first, so registering the same
            // method twice leaves a single subscription.
            if (acceptExpressionValueHandler != null)
            {
                UnregisterOnAcceptExpressionValueEvent(handler);
            }

            AcceptExpressionValueEvent += handler;
        }

        public void UnregisterOnAcceptExpressionValueEvent(AcceptExpressionValueHandler handler)
        {
            bool noHandlers = acceptExpressionValueHandler == null;
            if (!noHandlers)
            {
                // The invocation list is an array copied before the loop, so removals inside the
                // loop do not disturb the iteration. Matching is by Method only, so a handler with
                // the same method on another target is removed too.
                Delegate[] invocationList = acceptExpressionValueHandler.GetInvocationList();

                int i;
                for (i = 0; i < invocationList.Length; i++)
                {
                    Delegate @delegate = invocationList[i];
                    bool sameMethod = @delegate.Method == handler.Method;
                    if (sameMethod)
                    {
                        AcceptExpressionValueEvent -= (AcceptExpressionValueHandler)@delegate;
                    }
                }
            }
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler, bool unregister = true)
        {
            // While LogicalCompiler.ValidatingApplication is set, the handler is silently not
            // attached.
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            // With unregister true, same-method handlers are dropped before adding. With false,
            // both branches simply add the handler, so duplicates can accumulate.
            if (unregister)
            {
                UnregisterOnPropertyChanged(handler);
            }
            else if (propertyChanged == null)
            {
                PropertyChanged += handler;
                return;
            }

            PropertyChanged += handler;
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // This behaves the same as calling the two-argument overload without its optional
            // parameter.
            RegisterOnPropertyChanged(handler, true);
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (propertyChanged != null)
            {
                Delegate[] invocationList = propertyChanged.GetInvocationList();
                int i = 0;
                while (i < invocationList.Length)
                {
                    Delegate @delegate = invocationList[i];
                    if (@delegate.Method == handler.Method)
                    {
                        // The delegate taken from the list is removed, not the handler argument,
                        // so the exact subscribed instance with its own target is the one taken
                        // off.
                        PropertyChanged -= (PropertyChangedEventHandler)@delegate;
                    }

                    i++;
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                // This uses the same lock-free retry loop as PropertyChanged, applied to the
                // propertyChanging field.
                PropertyChangingEventHandler current = propertyChanging;
                PropertyChangingEventHandler snapshot;
                do
                {
                    snapshot = current;
                    PropertyChangingEventHandler combined = (PropertyChangingEventHandler)Delegate.Combine(snapshot, value);
                    current = Interlocked.CompareExchange(ref propertyChanging, combined, snapshot);
                }
                while (current != snapshot);
            }
            remove
            {
                PropertyChangingEventHandler current = propertyChanging;
                PropertyChangingEventHandler snapshot;
                do
                {
                    snapshot = current;
                    PropertyChangingEventHandler remaining = (PropertyChangingEventHandler)Delegate.Remove(snapshot, value);
                    current = Interlocked.CompareExchange(ref propertyChanging, remaining, snapshot);
                }
                while (current != snapshot);
            }
        }

        protected void SetChanging(string name)
        {
            // Unlike SetChanged, this only raises the event and changes no validation state.
            propertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Same-method handlers are always removed before adding, with no option to keep
            // duplicates.
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (propertyChanging != null)
            { 
                UnregisterOnPropertyChanging(handler); 
            }

            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            bool noHandlers = propertyChanging == null;
            if (!noHandlers)
            {
                Delegate[] invocationList = propertyChanging.GetInvocationList();
                int i;
                for (i = 0; i < invocationList.Length; i++)
                {
                    Delegate @delegate = invocationList[i];
                    bool sameMethod = @delegate.Method == handler.Method;
                    if (sameMethod)
                    {
                        PropertyChanging -= (PropertyChangingEventHandler)@delegate;
                    }
                }
            }
        }
        #endregion
        #region ICloneable Implementation
        public virtual object Clone()
        {
            // The new instance is built through the runtime type, so derived classes are cloned as
            // themselves. That type needs a public parameterless constructor.
            GExpr clone = (GExpr)Activator.CreateInstance(GetType());
            // Validation is switched off and the cloning flag set before any other property, so
            // every setter below runs in that state.
            clone.CanValidate = false;
            clone.m_bIsClonning = true;
            clone.DisabledLanguageAlwaysExpression = disabledExpressionFlag;
            clone.AddressesITag = addressesITag;
            clone.CanAddressVectors = canAddressVectors;
            clone.AcceptStringConstants = acceptStringConstants;
            clone.AcceptNumericConstants = acceptNumericConstants;
            clone.AcceptReservedWords = acceptReservedWords;
            clone.AcceptDoubleTagIdentifier = acceptDoubleTagIdentifier;
            clone.HasLanguage = HasLanguage;
            // Expression is assigned after the acceptance and language flags, so its setter sees
            // the copied settings.
            clone.Expression = Expression;
            clone.AssignValueToFirstTag = AssignValueToFirstTag;
            // The error state and cachedText are copied after Expression, so the source's values
            // are the ones that remain on the clone.
            clone.m_bHasError = m_bHasError;
            clone.errorMessage = errorMessage;
            clone.IsEnabled = IsEnabled;
            clone.cachedText = cachedText;
            // Both flags are restored only after every property has been copied, leaving the clone
            // in normal validating mode.
            clone.CanValidate = true;
            clone.m_bIsClonning = false;
            return clone;
        }
        #endregion
    } //class GExpr
} //namespace Graphics
