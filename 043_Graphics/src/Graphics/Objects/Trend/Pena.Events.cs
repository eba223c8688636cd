/*
 * Holds the pen's event wiring: a scale-update callback list, PropertyChanged and PropertyChanging
 * events updated without locks, and helpers that register handlers. Each Register helper first
 * calls the matching Unregister, which removes every handler sharing the new handler's Method, and
 * then adds the new one. While Kernel.Logic.LogicalCompiler.ValidatingApplication is true, no
 * property handlers are registered. The statistical value setters store the number and, for four
 * of them, raise PropertyChanged naming a companion string property, so bound displays refresh.
 * SigmaSource builds its option list on first use.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;

using ConfigSuite.AttributeHelper;
using Microsoft.Research.DynamicDataDisplay;

namespace Graphics.Objects.Trend
{
    public partial class Pena : IPena
    {
        #region Events

        /// <summary>
        /// Adds the handler to the scale-update callbacks, first removing any earlier handler bound
        /// to the same method when a list already exists.
        /// </summary>
        public void RegisterUpdateAllScalesEvent(updateAllScalesHandler handler)
        {
            // With no callbacks registered there is nothing to remove, so the handler is added
            // directly.
            if (scalesUpdated == null)
            {
                updateAllScalesEvent += handler;
                return;
            }

            UnregisterUpdateAllScalesEvent(handler);

            updateAllScalesEvent += handler;
        }

        public void UnregisterUpdateAllScalesEvent(updateAllScalesHandler handler)
        {
            if (scalesUpdated == null)
                return;

            // GetInvocationList returns a new array, so removing handlers inside the loop does not
            // disturb the iteration.
            foreach (Delegate registerdHandler in scalesUpdated.GetInvocationList())
            {
                // Only Method is compared, not the target, so the same method registered from two
                // different objects is removed for both.
                if (registerdHandler.Method != handler.Method)
                    continue;

                updateAllScalesEvent -= (updateAllScalesHandler)registerdHandler;
            }
        }

        /// <summary>
        /// Passes the changed pen and its new range to every scale-update callback, and does
        /// nothing when none are registered.
        /// </summary>
        public void updateAllScales(IPena penChanged, double minScale, double maxScale)
        {
            if (scalesUpdated != null)
                scalesUpdated(penChanged, minScale, maxScale);
        }

        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// Lock-free add and remove: each pass reads the current delegate, builds the combined or
        /// reduced delegate, and swaps it in only if the field is unchanged, retrying when another
        /// thread swapped it first.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler d1, d2;
                do
                {
                    d1 = propertyChangedHandler;
                    d2 = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref propertyChangedHandler, (PropertyChangedEventHandler)Delegate.Combine(d1, value), d1);
                }
                while (d1 != d2);
            }
            remove
            {
                PropertyChangedEventHandler d1, d2;
                do
                {
                    d1 = propertyChangedHandler;
                    // Delegate.Remove returns the original delegate when the value is not in the
                    // list, so removing an unknown handler leaves the field as it was.
                    d2 = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref propertyChangedHandler, (PropertyChangedEventHandler)Delegate.Remove(d1, value), d1);
                }
                while (d1 != d2);
            }
        }

        /// <summary>
        /// Raises PropertyChanged with the given name, and does nothing when no handler is
        /// attached.
        /// </summary>
        public void SetChanged(String prop)
        {
            if (propertyChangedHandler != null)
                propertyChangedHandler(this, new PropertyChangedEventArgs(prop));
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // During validation no handler is attached at all, so later SetChanged calls reach
            // nobody.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return;

            if (propertyChangedHandler == null)
            {
                PropertyChanged += handler;
                return;
            }

            UnregisterOnPropertyChanged(handler);

            PropertyChanged += handler;
        }
        /// <summary>
        /// Removes all handlers whose Method matches, using the same method-only comparison as the
        /// scale-update list.
        /// </summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (propertyChangedHandler == null)
                return;

            foreach (Delegate registeredHandler in propertyChangedHandler.GetInvocationList())
            {
                if (registeredHandler.Method != handler.Method)
                    continue;

                PropertyChanged -= (PropertyChangedEventHandler)registeredHandler;
            }
        }

        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler d1, d2;
                do
                {
                    d1 = propertyChangingHandler;
                    d2 = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref propertyChangingHandler, (PropertyChangingEventHandler)Delegate.Combine(d1, value), d1);
                }
                while (d1 != d2);
            }
            remove
            {
                PropertyChangingEventHandler d1, d2;
                do
                {
                    d1 = propertyChangingHandler;
                    d2 = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref propertyChangingHandler, (PropertyChangingEventHandler)Delegate.Remove(d1, value), d1);
                }
                while (d1 != d2);
            }
        }

        /// <summary>
        /// Counterpart of SetChanged, called before a value changes, and likewise silent with no
        /// handlers.
        /// </summary>
        public void SetChanging(String prop)
        {
            if (propertyChangingHandler != null)
                propertyChangingHandler(this, new PropertyChangingEventArgs(prop));
        }

        /// <summary>
        /// Follows the same skip-on-validation and remove-then-add order as
        /// RegisterOnPropertyChanged.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return;

            if (propertyChangingHandler == null)
            {
                PropertyChanging += handler;
                return;
            }

            UnregisterOnPropertyChanging(handler);

            PropertyChanging += handler;
        }
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (propertyChangingHandler == null)
                return;

            foreach (Delegate registeredHandler in propertyChangingHandler.GetInvocationList())
            {
                if (registeredHandler.Method != handler.Method)
                    continue;

                PropertyChanging -= (PropertyChangingEventHandler)registeredHandler;
            }
        }
        #endregion

        /// <summary>
        /// The list is created once with "1s", "2s" and "3s", and that same instance is returned
        /// afterwards, so edits by callers persist.
        /// </summary>
        public List<string> SigmaSource
        {
            get
            {
                return sigmaSourceList ?? (sigmaSourceList = new List<string>()
                {
                    "1s", "2s", "3s"
                });
            }
        }

        public double SpcMinValue
        {
            get { return lowerSpecLimit; }
            // Notifies "SpcMinValueString", not this property, and only when the value differs;
            // because NaN != NaN is true, assigning NaN notifies every time.
            set
            {
                if (lowerSpecLimit != value)
                {
                    lowerSpecLimit = value;
                    SetChanged("SpcMinValueString");
                }
            }
        }

        public double SpcMaxValue
        {
            get { return maxValue; }
            set
            {
                if (maxValue != value)
                {
                    maxValue = value;
                    SetChanged("SpcMaxValueString");
                }
            }
        }

        public double SpcAvgValue
        {
            get { return averageValue; }
            set
            {
                if (averageValue != value)
                {
                    averageValue = value;
                    SetChanged("SpcAvgValueString");
                }
            }
        }
        public double SpcDevValue
        {
            get { return controlLower; }
            set
            {
                if (controlLower != value)
                {
                    controlLower = value;
                    SetChanged("SpcDevValueString");
                }
            }
        }
        /// <summary>
        /// Unlike the four properties above, this setter and SpcDevNegValue's store the value
        /// without raising any notification.
        /// </summary>
        public double SpcDevPosValue
        {
            get { return controlUpper; }
            set { controlUpper = value; }
        }
        public double SpcDevNegValue
        {
            get { return sampleMean; }
            set { sampleMean = value; }
        }
    }
}
