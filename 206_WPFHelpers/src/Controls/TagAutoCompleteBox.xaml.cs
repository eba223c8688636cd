/*
 * A WPF user control for entering tags that wraps an inner AutoCompleteBox held in acTextBox and a
 * TextBox held in tbTag. Several properties forward to acTextBox and fall back to fixed defaults
 * when it is null, while the others only store flags in private fields. Text and IsReadOnly are
 * inherited dependency properties whose change callbacks raise PropertyChanged. Text also copies
 * its value into acTextBox and then raises tbTextChanged. The constructor gives each instance its
 * own Filter set before the component is initialized.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using Kernel.Tag;
using Kernel;
using System.ComponentModel;

namespace WPFHelpers.Controls
{
    /// <summary>
    /// Interaction logic for TagAutoCompleteBox.xaml
    /// </summary>
    public partial class TagAutoCompleteBox : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the System.Windows.Controls.TextBox used as the editing portion of the
        /// System.Windows.Controls.AutoCompleteBox combination control.
        /// </summary>
        public System.Windows.Controls.TextBox TextBox { get { return tbTag; } set { tbTag = value; } }

        public bool AcceptsLib
        {
            // The getter reports true while acTextBox is null, and the setter discards the value
            // in that case, so a value set before the inner box exists is not kept.
            get { return acTextBox != null ? acTextBox.AcceptsLib : true; }
            set
            {
                if (acTextBox != null)
                {
                    acTextBox.AcceptsLib = value;
                }
            }
        }
        public bool AcceptsReturn
        {
            // Same forwarding pattern as AcceptsLib, except that the fallback when acTextBox is
            // null is false.
            get { return acTextBox != null ? acTextBox.AcceptsReturn : false; }
            set
            {
                if (acTextBox != null)
                {
                    acTextBox.AcceptsReturn = value;
                }
            }
        }

        public bool UseTagInitiator
        {
            get => useTagInitiator;
            set => useTagInitiator = value;
        }

        public bool ShouldHighlightError
        {
            get => shouldHighlightError;
            set => shouldHighlightError = value;
        }

        /// <summary>
        /// Unlike the forwarding properties above, neither accessor checks acTextBox for null, so
        /// both need the inner box to exist.
        /// </summary>
        public DependencyPropertyChangedEventHandler tbFocusableChanged
        {
            get => acTextBox.tbFocusableChanged;
            set
            {
                acTextBox.tbFocusableChanged = value;
            }
        }

        public bool AcceptsOnlyITag
        {
            get => acceptsOnlyITag;
            set => acceptsOnlyITag = value;
        }

        public bool IsViewer
        {
            // Read-only and not tied to this control: it reflects the static running state of
            // ViewerTagManager.
            get { return ViewerTagManager.IsRunning; }
        }

        public bool IsTagGroup
        {
            get => isTagGroup;
            set => isTagGroup = value;
        }

        public bool ShowPopup
        {
            get => acTextBox != null ? acTextBox.ShowPopup : false;
            set
            {
                // Turning the popup off also clears ShouldHighlightError, even when acTextBox is
                // null. Turning it back on does not restore that flag.
                if (!value)
                {
                    ShouldHighlightError = false;
                }

                if (acTextBox != null)
                {
                    acTextBox.ShowPopup = value;

                    // The drop-down is opened or closed right away to match the new value, not
                    // only flagged.
                    if (value)
                    {
                        acTextBox.OpenDropDown(true);
                    }
                    else
                    {
                        acTextBox.CloseDropDown(true);
                    }
                }
            }
        }

        public bool IsAlarmNotification
        {
            get => isAlarmNotification;
            set => isAlarmNotification = value;
        }

        public bool HasRbsFacts
        {
            get => hasRbsFacts;
            set => hasRbsFacts = value;
        }

        public bool ShowViewerTags
        {
            // The getter falls back to true, but the setter has no null check and needs acTextBox
            // to be set.
            get => acTextBox != null ? acTextBox.ShowViewerTags : true;
            set
            {
                acTextBox.ShowViewerTags = value;
            }
        }

        public bool InsertBracketInVectors
        {
            get => insertBracketInVectors;
            set => insertBracketInVectors = value;
        }

        /// <summary>
        /// Every forwarding property reads through this field, so assigning a different box
        /// redirects all of them.
        /// </summary>
        public AutoCompleteBox ACBox
        {
            get => acTextBox;
            set => acTextBox = value;
        }

        public event RoutedEventHandler SelectionChanged;
        public event TextChangedEventHandler tbTextChanged;

        private string viewerTagInitator = "";
        private string bracketLessVectorTagRegex = "";
        private string zeroTagRegex = "";
        private bool useTagInitiator = true;
        private bool shouldHighlightError = true;
        private bool acceptsOnlyITag = true;
        /// <summary>
        /// Negated character class: it matches any character other than @, ASCII letters, digits,
        /// underscore, dot, square brackets and comma.
        /// </summary>
        private string initiator_valid_chars_regex = @"[^@A-Za-z0-9_\.\[,\]]";
        /// <summary>
        /// Same class as the initiator one, with # allowed in place of @.
        /// </summary>
        private string zerotag_valid_chars_regex = @"[^#A-Za-z0-9_\.\[,\]]";
        /// <summary>
        /// Characters that end one token of input text: spaces and other whitespace, arithmetic
        /// operators, parentheses, semicolon, exclamation mark, opening bracket and comma.
        /// </summary>
        private char[] validationBreakers = new char[] { ' ', '+', '-', '*', '/', '(', ')', ';', '\r', '\n', '\t', '!', '[', ',' };
        private bool isTagGroup = false;
        private bool isAlarmNotification = false;
        private bool hasRbsFacts = false;
        private bool insertBracketInVectors = true;
        private System.Windows.Controls.TextBox tbTag;
        private bool disableTextChange = false;
        private bool isSelectingInAutocomplete = false;

        /// <summary>
        /// The default HashSet is a single instance shared by the metadata. Each control is given
        /// its own set in the constructor, so mutating Filter in place affects only that control.
        /// </summary>
        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register("Filter", typeof(HashSet<string>), typeof(TagAutoCompleteBox), new FrameworkPropertyMetadata(new HashSet<string>(), FrameworkPropertyMetadataOptions.Inherits, new PropertyChangedCallback(PropChanged)));
        public HashSet<string> Filter
        {
            get { return GetValue(FilterProperty) as HashSet<string>; }
            set { SetValue(FilterProperty, value); }
        }

        /// <summary>
        /// Left empty, so replacing Filter raises no PropertyChanged notification.
        /// </summary>
        private static void PropChanged(object d, DependencyPropertyChangedEventArgs e) { }

        #region Text Property
        /// <summary>
        /// Defaults to an empty string. The Inherits option lets child elements pick up the value
        /// through the element tree.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TagAutoCompleteBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.Inherits, new PropertyChangedCallback(OnTextChanged)));
        public string Text
        {
            get { return GetValue(TextProperty) as string; }
            set { SetValue(TextProperty, value); }
        }
        /// <summary>
        /// Order matters: PropertyChanged("Text") is raised first, then acTextBox.Text is
        /// overwritten without a null check, then tbTextChanged is invoked with this control as
        /// sender and null arguments. For example, setting Text to "A.B" notifies "Text", sets
        /// acTextBox.Text to "A.B" and calls tbTextChanged(this, null), so its handlers must not
        /// read their arguments.
        /// </summary>
        private static void OnTextChanged(object a, DependencyPropertyChangedEventArgs b)
        {
            TagAutoCompleteBox TAG = (TagAutoCompleteBox)a;
            TAG.RaisePropertyChanged("Text");

            TAG.acTextBox.Text = TAG.Text;

            if (TAG.tbTextChanged != null)
            {
                TAG.tbTextChanged(a, null);
            }
        }
        #endregion

        #region IsReadOnly Property
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        /// <summary>
        /// Defaults to false and is inherited. Its callback only raises the notification, and
        /// nothing shown here passes the value to the inner boxes.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(TagAutoCompleteBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits, new PropertyChangedCallback(OnReadOnlyChanged)));

        private static void OnReadOnlyChanged(object a, DependencyPropertyChangedEventArgs b)
        {
            TagAutoCompleteBox TAG = (TagAutoCompleteBox)a;
            TAG.RaisePropertyChanged("IsReadOnly");
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string p)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(p));
            }
        }

        public TagAutoCompleteBox()
        {
            // SetCurrentValue replaces the shared default set without overriding a binding or
            // style set on Filter.
            SetCurrentValue(FilterProperty, new HashSet<string>());
            InitializeComponent();
        }
    }
}
