/*
 * Base WPF window that adds a dialog call returning a plain bool and a helper that raises property
 * change notifications for bindings.
 */
using System.Windows;
using System.ComponentModel;
using System.Collections.Concurrent;

namespace WPFHelpers
{
    public class WindowBase : Window, INotifyPropertyChanged
    {
        public bool ShowDialogBool()
        {
            return base.ShowDialog().Value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns without doing anything when no listener is subscribed.
        /// </summary>
        protected void SetChanged(string prop)
        {
            if (PropertyChanged == null)
            {
                return;
            }
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
    }
}
