/*
 * Backs the Selected event with the ObjectMouseDown delegate, updating it through lock-free
 * compare-and-swap loops so concurrent subscribers do not overwrite each other's changes.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Editors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Graphics
{
    /// <summary>
    /// Interaction logic for GView.xaml
    /// </summary>
    public partial class GView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the combined handler list; null while no handler is subscribed.
        /// </summary>
        private MouseButtonEventHandler ObjectMouseDown;

        public event MouseButtonEventHandler Selected
        {
            add
            {
                MouseButtonEventHandler current = ObjectMouseDown;
                MouseButtonEventHandler previous;
                do
                {
                    previous = current;
                    MouseButtonEventHandler combined = (MouseButtonEventHandler)Delegate.Combine(previous, value);
                    // Stores the combined delegate only if the field still holds previous; if
                    // another thread changed it meanwhile, the loop retries with the newer value.
                    current = Interlocked.CompareExchange(ref ObjectMouseDown, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                MouseButtonEventHandler current = ObjectMouseDown;
                MouseButtonEventHandler previous;
                do
                {
                    previous = current;
                    // Removing a handler that was never added leaves previous unchanged, so the
                    // swap succeeds without effect.
                    MouseButtonEventHandler reduced = (MouseButtonEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref ObjectMouseDown, reduced, previous);
                }
                while (current != previous);
            }
        }

    }
}
