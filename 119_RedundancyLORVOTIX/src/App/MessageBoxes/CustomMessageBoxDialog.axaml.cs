/*
 * Shows a modal-style message box whose window is its own data context, exposing Message and
 * Caption for bindings. Each constructor first loads the markup and resolves the named controls,
 * then sets the text and picks which buttons to show. A button click stores a
 * CustomMessageBoxResult for GetResult and closes the window. If a key other than Tab or System is
 * held when a button fires, the close waits until that key is released.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Styling;
using RedundancyLORVOTIX.Avalonia;
using RedundancyLORVOTIX.Avalonia.Dialogs;
using System.ComponentModel;
using System.Runtime.CompilerServices;

#pragma warning disable 1591
namespace App.MessageBoxes {
    internal class MessageBoxWindow : Window, INotifyPropertyChanged {

        #region private fields

        /// <summary>
        /// Set on KeyDown and cleared on KeyUp. While it is set, ClosingDialog only marks canClose
        /// instead of closing.
        /// </summary>
        private bool isAlt;
        /// <summary>
        /// Set only by ClosingDialog and read by Window_KeyUp to finish a close that was put off.
        /// </summary>
        private bool canClose;
        private object msg;
        /// <summary>
        /// Holds the enum's default value until a button handler sets it, so GetResult returns that
        /// default if the window closes some other way.
        /// </summary>
        private CustomMessageBoxResult boxResult;

        internal Border messageBorder;
        internal Image messageImage;
        internal TextBlock messageTextBlock;
        internal Button cancelButton;
        internal TextBlock cancelLabel;
        internal Button noButton;
        internal TextBlock noLabel;
        internal Button yesButton;
        internal TextBlock yesLabel;
        internal Button okButton;
        internal TextBlock okLabel;

        #endregion

        #region public properties

        /// <summary>
        /// Stored in Window.Title. Unlike Message, it raises PropertyChanged on every set, even
        /// when the value does not change.
        /// </summary>
        public string Caption {
            get {
                return Title;
            }
            set {
                Title = value;
                RaisePropertyChanged(nameof(Caption));
            }
        }

        /// <summary>
        /// The setter skips the notification when the new text equals the current one.
        /// </summary>
        public string Message {
            get {
                return (string)msg;
            }
            set {
                if ((string)msg == value) return;
                msg = value;
                RaisePropertyChanged(nameof(Message));
            }
        }

        #endregion

        #region constructors

        public MessageBoxWindow() : this(string.Empty) { }

        /// <summary>
        /// Keeps the message image visible, while the other overloads hide it.
        /// </summary>
        public MessageBoxWindow(string message) {
            SetDataContext(this);

            Message = message;
            Caption = "QUAMELIN ValroVo";
            UpdateButtons(CustomMessageBoxButton.OK);
        }

        public MessageBoxWindow(string message, string caption) {
            SetDataContext(this);
            DataContext = this;
            Message = message;
            Caption = caption;
            messageImage.IsVisible = false;
            UpdateButtons(CustomMessageBoxButton.OK);
        }

        public MessageBoxWindow(string message, string caption, CustomMessageBoxButton buttons) {
            SetDataContext(this);
            Message = message;
            Caption = caption;
            messageImage.IsVisible = false;

            UpdateButtons(buttons);
        }

        public MessageBoxWindow(string message, string caption, CustomMessageBoxButton buttons, CustomMessageBoxImage image) {
            SetDataContext(this);
            Message = message;
            Caption = caption;

            SetImage(image);
            UpdateButtons(buttons);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Read after the window has closed to learn which button ended the dialog.
        /// </summary>
        public CustomMessageBoxResult GetResult() {
            return boxResult;
        }

        public void SetResult(CustomMessageBoxResult result) {
            boxResult = result;
        }

        /// <summary>
        /// Must run before any control field is used, because InitializeComponent fills those
        /// fields. Every constructor therefore calls it first.
        /// </summary>
        public void SetDataContext(StyledElement element) {
            InitializeComponent(true);
            DataContext = element;
        }

        /// <summary>
        /// Each case sets all four buttons' visibility, so a later call fully replaces an earlier
        /// layout. Focus goes to OK or Yes as the default action. For example, YesNoCancel shows
        /// Yes, No and Cancel and hides OK. The default branch covers OK and any unlisted value.
        /// </summary>
        public void UpdateButtons(CustomMessageBoxButton buttons) {

            switch (buttons) {
                case CustomMessageBoxButton.OKCancel:
                    yesButton.IsVisible = noButton.IsVisible = false;
                    okButton.IsVisible = true;
                    okButton.Focus();
                    cancelButton.IsVisible = true;
                    break;
                case CustomMessageBoxButton.YesNo:
                    okButton.IsVisible = cancelButton.IsVisible = false;
                    yesButton.IsVisible = true;
                    yesButton.Focus();
                    noButton.IsVisible = true;
                    break;
                case CustomMessageBoxButton.YesNoCancel:
                    okButton.IsVisible = false;
                    yesButton.IsVisible = true;
                    yesButton.Focus();
                    noButton.IsVisible = true;
                    cancelButton.IsVisible = true;
                    break;
                default:
                    okButton.IsVisible = true;
                    okButton.Focus();
                    yesButton.IsVisible = noButton.IsVisible = cancelButton.IsVisible = false;
                    break;
            }
        }

        #endregion

        #region private methods

        private void SetImage(CustomMessageBoxImage image) {
        }

        /// <summary>
        /// Each button handler stores its result before closing, so GetResult is valid once the
        /// window is gone.
        /// </summary>
        private void btOk_Click(object sender, RoutedEventArgs e) {
            SetResult(CustomMessageBoxResult.OK);
            ClosingDialog();
        }

        private void btCancel_Click(object sender, RoutedEventArgs e) {
            SetResult(CustomMessageBoxResult.Cancel);
            ClosingDialog();
        }

        private void btYes_Click(object sender, RoutedEventArgs e) {
            SetResult(CustomMessageBoxResult.Yes);
            ClosingDialog();
        }

        private void btNo_Click(object sender, RoutedEventArgs e) {
            SetResult(CustomMessageBoxResult.No);
            ClosingDialog();
        }

        /// <summary>
        /// For example, if a key is held down when a button fires, isAlt is true, so only canClose
        /// is set. The window then closes on the following KeyUp.
        /// </summary>
        private void ClosingDialog() {
            if (isAlt) canClose = true;
            else Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e) {

            // Tab and System presses do not set the flag, so a click after one of them still
            // closes at once.
            if (e.Key != Key.Tab && e.Key != Key.System) {
                isAlt = true;
            }
        }

        private void Window_KeyUp(object sender, KeyEventArgs e) {

            // Closes only when a close was put off. isAlt is cleared afterwards in either case.
            if (canClose) Close();
            isAlt = false;
        }

        #endregion

        #region protected methods

        #endregion

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copies the delegate to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler == null)
                return;

            handler(this, new PropertyChangedEventArgs(propertyName));

        }

        #endregion

        #region private classes

        /// <summary>
        /// Looks up each named control in the window's name scope. If the scope is null, the
        /// null-conditional calls leave every field null.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true) { if (loadXaml) { AvaloniaXamlLoader.Load(this); } INameScope nameScope = this.FindNameScope(); messageBorder = nameScope?.Find<Border>("border"); messageImage = nameScope?.Find<Image>("imgMessageBox"); messageTextBlock = nameScope?.Find<TextBlock>("tbMessage"); cancelButton = nameScope?.Find<Button>("btCancel"); cancelLabel = nameScope?.Find<TextBlock>("tbCancel"); noButton = nameScope?.Find<Button>("btNo"); noLabel = nameScope?.Find<TextBlock>("tbNo"); yesButton = nameScope?.Find<Button>("btYes"); yesLabel = nameScope?.Find<TextBlock>("tbYes"); okButton = nameScope?.Find<Button>("btOK"); okLabel = nameScope?.Find<TextBlock>("tbOk"); }

        #endregion
    }
}
#pragma warning restore 1591
