/*
 * Part of the redundancy server window: one type-wide listener client for the local address is
 * built up front, property-change events are raised one name at a time, and releasing resources
 * refreshes the redundancy state.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Markup.Xaml;
using Kernel;
using Kernel.AppClient;
using Kernel.Helpers;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RedundancyLORVOTIX.Avalonia
{
    public partial class RedundancyServerWindow : Window, INotifyPropertyChanged
    {
        static RedundancyServerWindow()
        {
            // Runs once, before the type is first used, so every window instance shares this
            // client.
            clientLocal = new MasterListenerClientHelper(NetworkHelper.LocalIPAddress);
        }

        private void RaisePropertyChanged(params string[] propertyNames)
        {            
            // Copying the handler first keeps a subscriber that detaches after the null check from
            // causing a null call.
            var handler = propertyChanged;            

            if (handler != null)
            {                
                // Names are raised in the order given, and passing none raises nothing.
                foreach (var propertyName in propertyNames)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        private void ReleaseResources()
        {
            RefreshRedundancyState();
        }
    }
}
