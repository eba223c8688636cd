/*
 * Holds a window that shows a message through its CurrentMessage property and raises
 * PropertyChanged whenever that message actually changes. The constructor first loads the
 * component and only then assigns the description through the setter, so observers are notified of
 * the initial text.
 */
using Kernel;
using System.ComponentModel;
using System.Windows;

namespace Viewer.Splash
{
    /// <summary>
    /// Interaction logic for SplashWindow.xaml
    /// </summary>
    public partial class SplashWindow : Window, INotifyPropertyChanged
    {
        private string currentMessage;

        public string CurrentMessage
        {
            get
            {
                return this.currentMessage;
            }
            set
            {
                // Assigning text equal to the current message leaves the field unchanged and
                // raises no notification.
                if (this.currentMessage != value)
                {
                    this.currentMessage = value;
                    SetChanged(nameof(CurrentMessage));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public SplashWindow(string description)
        {
            this.currentMessage = "";
            this.InitializeComponent();
            this.CurrentMessage = description;
        }

        /// <summary>
        /// Benachrichtigt die Beobachter, dass sich eine Eigenschaft geändert hat.
        /// </summary>
        /// <param name="PropertyName">Die Eigenschaft, die verändert wurde</param>
        protected void SetChanged(string PropertyName)
        {
            // With no subscribers the event is null, so nothing is raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }
}
