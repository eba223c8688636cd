/*
 * A WPF user control that edits a date and time together with a tag choice made through a combo
 * box and a tag picker. Three dependency properties (DTCDate, DTCTagName, DTCIndexCB) mirror three
 * plain properties (DateTime, TagName, Index), and each side writes through to the other. This
 * lets bindings drive the control while INotifyPropertyChanged reports the same values to the
 * view. Tag picking works in two steps: a tag-browser click arms a callback, and the later tag
 * selection moves the combo box to the item that holds that picker.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using ConfigSuite.Internationalization;

namespace Editors.Controls
{
    public partial class DateTimeConfig : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region Defines

        /// <summary>
        /// Each change callback copies the new dependency value into its matching plain property,
        /// whose setter writes it back. WPF raises no callback when the value it is given is equal
        /// to the current one, so the round trip stops after one pass.
        /// </summary>
        public static readonly DependencyProperty DTCDateProperty = DependencyProperty.Register("DTCDate", typeof(DateTime), typeof(DateTimeConfig), new PropertyMetadata(new PropertyChangedCallback(OnDTCDateChange)));
        public static readonly DependencyProperty DTCTagNameProperty = DependencyProperty.Register("DTCTagName", typeof(string), typeof(DateTimeConfig), new PropertyMetadata(new PropertyChangedCallback(OnDTCTagNameChange)));
        public static readonly DependencyProperty DTCIndexCBProperty = DependencyProperty.Register("DTCIndexCB", typeof(int), typeof(DateTimeConfig), new PropertyMetadata(new PropertyChangedCallback(OnDTCIndexCBChange)));
        /// <summary>
        /// The dictionary is not stored by this control beyond the dependency property; each new
        /// value is handed straight on to oTagPicker.
        /// </summary>
        public static readonly DependencyProperty ScreenTagsDictionaryProperty = DependencyProperty.Register("ScreenTagsDictionary", typeof(Dictionary<string, string>), typeof(DateTimeConfig), new PropertyMetadata(new PropertyChangedCallback(OnScreenTagsDictionaryChange)));

        private DateTime _DateTime;
        private bool _IsRealNow;
        private string _TagName;
        private int _Index;
        /// <summary>
        /// True while no tag-browser session is open; _Tagpicker_OnTagSelected ignores selections
        /// while it is true.
        /// </summary>
        private bool _NewItem;

        private static void OnScreenTagsDictionaryChange(object sender, DependencyPropertyChangedEventArgs e)
        {
            DateTimeConfig _DtCfg = sender as DateTimeConfig;
            if (_DtCfg == null)
                return;
            _DtCfg.oTagPicker.ScreenTagsDictionary = e.NewValue as Dictionary<string, string>;
        }

        public Dictionary<string, string> ScreenTagsDictionary
        {
            get { return (Dictionary<string, string>)GetValue(ScreenTagsDictionaryProperty); }
            set { SetValue(ScreenTagsDictionaryProperty, value); }
        }
        #endregion Defines

        #region Constructor

        public DateTimeConfig()
        {
            _NewItem = true;
            // Set before InitializeComponent so DateTime has a value during XAML setup; DTCDate is
            // not set here.
            _DateTime = DateTime.Now;
            InitializeComponent();
        }
        #endregion Constructor

        #region Setters
        public DateTime DTCDate
        {
            get { return (DateTime)GetValue(DTCDateProperty); }
            set { SetValue(DTCDateProperty, value); }
        }

        public string DTCTagName
        {
            get { return (string)GetValue(DTCTagNameProperty); }
            set { SetValue(DTCTagNameProperty, value); }
        }

        public int DTCIndexCB
        {
            get { return (int)GetValue(DTCIndexCBProperty); }
            set { SetValue(DTCIndexCBProperty, value); }
        }
        #endregion Setters

        #region Getters

        public DateTime DateTime
        {
            get { return _DateTime; }
            set
            {
                // The equality check ends the loop with OnDTCDateChange and keeps PropertyChanged
                // from firing when the value is reassigned unchanged.
                if (_DateTime != value)
                {
                    _DateTime = value;
                    DTCDate = value;
                    SetChanged("DateTime");
                }
            }
        }

        public bool IsRealNow
        {
            get { return _IsRealNow; }
            set { _IsRealNow = value; }
        }

        public string NowText
        {
            get
            {
                // NowText is worked out on every read, so it follows whatever IsRealNow holds at
                // that moment.
                if (IsRealNow)
                    return StringTable.AlamDatesNow;
                return StringTable.AlarmDateRTNow;
            }
        }

        public string TagName
        {
            get { return _TagName; }
            set
            {
                // There is no equality check here, so setting TagName directly also runs
                // OnDTCTagNameChange. That call re-enters this setter once with the same value,
                // and SetChanged fires on both passes.
                _TagName = value;
                DTCTagName = value;
                SetChanged("TagName");
            }
        }

        public int Index
        {
            get { return _Index; }
            set
            {
                _Index = value;
                DTCIndexCB = value;
                SetChanged("Index");
            }
        }
        #endregion Getters

        #region Dependency Property Fucntions
        static void OnDTCDateChange(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((DateTimeConfig)sender).DateTime = ((DateTimeConfig)sender).DTCDate;
        }

        static void OnDTCTagNameChange(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((DateTimeConfig)sender).TagName = ((DateTimeConfig)sender).DTCTagName;
        }

        static void OnDTCIndexCBChange(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((DateTimeConfig)sender).Index = ((DateTimeConfig)sender).DTCIndexCB;
        }
        #endregion Dependency Property Functions

        #region EVENTS
        void TagPicker_LostMouseCapture(object sender, MouseEventArgs e)
        {
            // Exact type comparison, so subclasses of these two pickers do not have their
            // lost-capture event marked handled.
            if (sender.GetType() == typeof(TagPicker) || sender.GetType() == typeof(Microsoft.Windows.Controls.DateTimePicker))
                e.Handled = true;
        }

        void TagPicker_TagBrowserButtonClick(TagPicker sender)
        {
            // Clearing the flag arms _Tagpicker_OnTagSelected for the next browser close on this
            // picker.
            _NewItem = false;
            sender.RegisterOnTagBrowserClosed(new TagPicker.TagBrowserClose(_Tagpicker_OnTagSelected));
        }

        void _Tagpicker_OnTagSelected(TagPicker sender)
        {
            if (_NewItem)
                return;
            for (Int32 i = 0; i < oComboBox.Items.Count; i++)
            {
                ComboBoxItem _MyLabel = oComboBox.Items[i] as ComboBoxItem;
                if (_MyLabel == null)
                    continue;
                // This is a reference comparison: it matches the item whose Content is the very
                // TagPicker that raised the event.
                if (_MyLabel.Content != sender)
                    continue;
                Index = i;
                break;
            }
            // Re-arming here means a repeated close on the same picker does nothing until another
            // browser click clears the flag again.
            _NewItem = true;
            oComboBox.IsDropDownOpen = true;
        }

        void TagPicker_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Int32 _MyMouseTag;
            // The image's Tag holds the combo item position as text, for example "2", which
            // selects the third item. A Tag that does not parse leaves both the selection and the
            // drop-down as they are.
            if (!Int32.TryParse(((Image)sender).Tag.ToString(), out _MyMouseTag))
                return;
            if (Index != _MyMouseTag)
                Index = _MyMouseTag;
            oComboBox.IsDropDownOpen = false;
        }

        void ComboBoxItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Int32 _MyMouseTag;
            // The Tag is parsed before the key is checked, so any key press on an item with a
            // non-numeric Tag returns early. Only Return changes the selection.
            if (!Int32.TryParse(((FrameworkElement)sender).Tag.ToString(), out _MyMouseTag))
                return;
            if (e.Key != Key.Return)
                return;
            if (Index != _MyMouseTag)
                Index = _MyMouseTag;
            oComboBox.IsDropDownOpen = false;
        }
        #endregion EVENTS

        #region INotifyPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void SetChanged(String prop)
        {
            // The handler is invoked only when at least one listener is attached.
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
        }
        #endregion INotifyPropertyChanged
    }
}
