/*
 * Manages the trend control's PropertyChanged event. Handlers are added and removed through
 * lock-free compare-and-swap loops on one shared handler field, and RaisePropertyChanged invokes
 * whatever that field holds. RegisterOnPropertyChanged first drops any earlier subscription with
 * the same method and target, so registering again does not add a second copy.
 */
using Graphics.Objects.Trend;
using ScottPlot;
using ScottPlot.Plottables;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects.Trend {
    /// <summary>
    /// Interaction logic for TrendScottPlotObject.xaml
    /// </summary>
    public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged, IDisposable {
        public event PropertyChangedEventHandler PropertyChanged {
            add {
                PropertyChangedEventHandler current = propertyChangedHandler;
                PropertyChangedEventHandler previous;
                do {
                    previous = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    // The new list is stored only if the field still equals the value read. If
                    // another thread changed it in the meantime, the loop retries with the newer
                    // list, so no concurrent add is lost.
                    current = Interlocked.CompareExchange(ref propertyChangedHandler, combined, previous);
                } while (!ReferenceEquals(current, previous));
            }
            remove {
                PropertyChangedEventHandler current = propertyChangedHandler;
                PropertyChangedEventHandler previous;
                do {
                    previous = current;
                    // If value is not subscribed, Delegate.Remove returns the list unchanged and
                    // the loop exits after one pass.
                    PropertyChangedEventHandler reduced = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref propertyChangedHandler, reduced, previous);
                } while (!ReferenceEquals(current, previous));
            }
        }

        private void RaisePropertyChanged(string parameter) {
            // Handlers run synchronously on the calling thread, with this control as the sender.
            if (propertyChangedHandler != null) { propertyChangedHandler(this, new PropertyChangedEventArgs(parameter)); }
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler) {
            if (propertyChangedHandler == null) {
                PropertyChanged += handler;
            } else {
                // Earlier matching entries are removed first, so the handler ends up subscribed
                // once.
                UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
        }

        /// <summary>
        /// Remove the handler to the property changed event
        /// </summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler) {
            if (propertyChangedHandler != null) {
                Delegate[] delegates = propertyChangedHandler.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++) {
                    Delegate d = delegates[i];
                    // Matching is by method and target, so only this instance's handler is
                    // removed and handlers of other instances that use the same method remain.
                    if (d.Method == handler.Method && ReferenceEquals(d.Target, handler.Target)) {
                        // GetInvocationList returned a separate array, so removing from the event
                        // inside the loop does not disturb the iteration.
                        PropertyChanged -= (PropertyChangedEventHandler)d;
                    }
                }
            }
        }

        public void Dispose() {
            Dispose(true);
            // Cleanup already ran through Dispose(true), so the runtime is told not to finalize
            // this object.
            GC.SuppressFinalize(this);
        }
    }
}
