/*
 * A WPF window that shows a progress message and bar, exposing CurrentMessage, Minimum, Maximum
 * and Value as properties that raise PropertyChanged so the XAML can bind to them. Every
 * constructor chains to the parameterless one, which sets the default 0 to 100 range and a loading
 * text before InitializeComponent. Callers then push progress through Value. Once Value reaches
 * pb's maximum, the window shows a finishing text, waits half a second, sets DialogResult to true
 * and closes itself.
 */
using System.Windows;
using System.Windows.Controls;

using System.ComponentModel;
using System.Threading;

namespace WPFHelpers
{
    /// <summary>
    /// Interaktionslogik für ProgressbarPopupDialog.xaml
    /// </summary>   
    internal partial class ProgressbarPopupDialog : Window, INotifyPropertyChanged
    {
        object _currentMessage;
        public string CurrentMessage
        {
            get { return ((string)((this._currentMessage))); }
            set
            {
                {
                    // Strings compare by content here, so assigning the same text again raises no
                    // event.
                    if ((((string)(this._currentMessage)) == value))
                    {
                        return;
                    }
                    this._currentMessage = value;
                    this.OnPropertyChanged("CurrentMessage");
                }
            }
        }

        double _minimum;
        public double Minimum
        {
            get { return this._minimum; }
            set 
            {
                if (this._minimum != value)
                {
                    this._minimum = value;
                    this.OnPropertyChanged("Minimum");
                }
            }
        }

        double _maximum;
        public double Maximum
        {
            get { return this._maximum; }
            set
            {
                if (this._maximum != value)
                {
                    this._maximum = value;
                    this.OnPropertyChanged("Maximum");
                }
            }
        }

        double _value;
        public double Value
        {
            get { return this._value; }
            set
            {
                // Values equal to the current one or outside pb's Minimum to Maximum range are
                // dropped silently; with a range of 0 to 100, 150 is ignored.
                if (this._value != value && value >= this.pb.Minimum && value <= this.pb.Maximum)
                {
                    this._value = value;
                    
                    OnPropertyChanged("Value");

                    if (this._value >= this.pb.Maximum)
                    {
                        // Reaching the upper bound ends the dialog, so any later updates go to a
                        // closed window.
                        this.CurrentMessage = ConfigSuite.Internationalization.StringTable.RuntimeSplash_Finishing;
                        Thread.Sleep(500);
                        // Setting DialogResult is only allowed when the window was opened with
                        // ShowDialog.
                        this.DialogResult = true;
                        this.Close();
                    }
                }
            }
        }
        public ProgressbarPopupDialog()
        {
            // Starting from an empty string lets the setter below see a change and raise its
            // event.
            this._currentMessage = "";

            // The field is set directly, so this default raises no PropertyChanged.
            this._maximum = 100.0;

            this.CurrentMessage = ConfigSuite.Internationalization.StringTable.SplashDescr_Loading;

            InitializeComponent();
        }

        public ProgressbarPopupDialog(double setMaximum)
            : this()
        {
            this.Maximum = setMaximum;
        }

        public ProgressbarPopupDialog(double setMin, double setMax)
            : this()
        {
            this.Minimum = setMin;
            this.Maximum = setMax;
        }

        public ProgressbarPopupDialog(string setTitle, double setMin, double setMax)
            : this()
        {
            this.Title = setTitle;
            this.CurrentMessage = setTitle;
            this.Minimum = setMin;
            this.Maximum = setMax;
        }

        public ProgressbarPopupDialog(string setTitle, double setMin, double setMax, bool setIndeterminateLoadingBar)
            : this()
        {
            this.Title = setTitle;
            this.CurrentMessage = setTitle;
            this.Minimum = setMin;
            this.Maximum = setMax;

            // The chained constructor has already run InitializeComponent, so pb exists here.
            this.pb.IsIndeterminate = setIndeterminateLoadingBar;
        }
       
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
