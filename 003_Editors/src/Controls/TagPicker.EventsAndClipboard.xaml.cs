/*
 * Partial TagPicker logic for property-change notification, error flagging, the tag browser dialog
 * and clipboard commands on the ptbTagName text box. The browse button raises optional callbacks
 * and shows a TagBrowser through MockHelper's notification object. It then normalizes the chosen
 * tag and writes it into ptbTagName. Cut, copy and paste work directly on the inner TextBox's
 * selection and caret, while the CanExecute handlers decide when each command is enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WPFHelpers;
using WPFHelpers.Controls;
using Kernel.Tag;

namespace Editors.Controls
{
    public partial class TagPicker : UserControl, IDataErrorInfo, INotifyPropertyChanged
    {
        #region Members

        #region INotify
        /// <summary>
        /// Handlers are kept in the _propertyChanged delegate field so OnPropertyChanged can invoke
        /// that field directly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(_propertyChanged, value); }
            remove { _propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(_propertyChanged, value); }
        } 

        /// <summary>
        /// A matching subscription is removed before adding, so registering the same handler twice
        /// leaves only one subscription.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (_propertyChanged != null)
            {
                UnregisterOnPropertyChanged(handler);
            }
            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (_propertyChanged != null)
            {
                Delegate[] invocationList = _propertyChanged.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    Delegate item = invocationList[i];
                    // Matching compares only the Method, not the target, so handlers bound to
                    // different instances of the same method are all removed together.
                    if (item.Method == handler.Method)
                    {
                        PropertyChanged -= (PropertyChangedEventHandler)item;
                    }
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Set an error message
        /// </summary>
        public void SetError(string msg)
        {
            // The flag, message and invalid marker are set together, and nothing here clears them.
            TPHasError = true;
            _nameTagError = msg;
            _nameTagInvalid = true;
        }

        private void BrowseButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (_tagBrowserButtonClick != null)
            {
                _tagBrowserButtonClick(this);
            }
            if (_tagBrowserShow != null)
            {
                _tagBrowserShow();
            }
            // The browser is limited by the type filter and the list of blocked tag documents.
            TagBrowser tb = new TagBrowser(_tagsTypeFilter, _blockedTagDocuments);
            // If no owner window can be found, the exception is swallowed and the dialog still
            // opens, just without centering on a parent.
            try
            {
                tb.Owner = WPFHelper.GetVisualParent<Window>(sender as Visual);
                tb.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            catch  {}
            // The notification object holds the window to show, the dialog result and the selected
            // tag.
            MockHelper.Mock.notification.genericWindow = tb;
            MockHelper.Mock.notification.GenericShowDialog();
            if (MockHelper.Mock.notification.genericDialogResult == true)
            {
                string initialTag = MockHelper.Mock.notification.tagSelected;
                // For example, a selection "Motor1" becomes "@Motor1".
                if (!initialTag.StartsWith("@"))
                {
                    //* handle the selection as an address
                    initialTag = "@" + initialTag;
                }
                ITypeString typeString = null;
                KeyValuePair<EnumTagStringErrors, string> resultTypeString = new KeyValuePair<EnumTagStringErrors, string>();
                // Only the first tag the enumerator yields is checked, and the lookup runs only
                // when that tag parses with no error.
                GeneralTagEnumerator enumerator = new GeneralTagEnumerator(initialTag, null);
                if (enumerator.MoveNext() == true)
                {
                    resultTypeString = enumerator.Current.ErrorCode;
                    if (resultTypeString.Key == EnumTagStringErrors.NoError)
                    {
                        typeString = enumerator.FindTag(enumerator.Current);
                    }
                }
                // For example, "@Vec" resolving to an AbstractVector becomes "@Vec[" ready for an
                // index, and a TagManager gets "." appended ready for a member name.
                if (typeString != null && AdressesITag)
                {
                    //* add the shortcuts for vectors
                    if (typeString is AbstractVector)
                    {
                        initialTag += "[";
                    }
                    else if (typeString is TagManager)
                    {
                        //* add a "."
                        initialTag += ".";
                    }
                }
                ptbTagName.Valor = initialTag;
            }
            // Focus returns to the text box and the close callback fires whether or not a tag was
            // chosen.
            ptbTagName.Focus();
            if (_tagBrowserClose != null)
            {
                _tagBrowserClose(this);
            }
        }

        private void ContextMenu_MouseDown(object sender, MouseButtonEventArgs e)
        {
            (sender as PhiTextBox).ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// No selection check is made here because CutCmdCanExecute enables cut only when text is
        /// selected.
        /// </summary>
        private void CutCmdExecuted(object a, ExecutedRoutedEventArgs b)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ptbTagName.TextBox.SelectedText);
            // The selection goes to the clipboard as text; cutting then removes only the selected
            // part from the text box.
            Clipboard.SetData(DataFormats.Text, sb);
            ptbTagName.TextBox.SelectedText = string.Empty;
        }

        private void CopyCmdExecuted(object a, ExecutedRoutedEventArgs b)
        {
            var selectedText = ptbTagName.TextBox.SelectedText;
            StringBuilder sb = new StringBuilder();
            sb.Append(selectedText);
            Clipboard.SetData(DataFormats.Text, sb);
        }

        public void CutCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            PhiTextBox aubTag = ptbTagName;
            // If TextBox is null, CanExecute keeps its default and cut stays disabled.
            if (aubTag.TextBox != null)
            {
                if (aubTag.TextBox.SelectedText != null && aubTag.TextBox.SelectedText.Length > 0)
                    e.CanExecute = true;
                else
                    e.CanExecute = false;
            }
        }

        public void CopyCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Copy and paste are always enabled, so copying with no selection puts empty text on
            // the clipboard.
            e.CanExecute = true;
        }

        public void PasteCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void PasteCmdExecuted(object a, ExecutedRoutedEventArgs b)
        {
            StringBuilder sb = new StringBuilder();
            string clipboardText = Clipboard.GetText();

            PhiTextBox aubTag = ptbTagName;
            // The caret is read before Text is replaced so it can be restored after the paste.
            int iIndex = aubTag.TextBox.CaretIndex;
            // append the text that's currently in the textbox
            sb.Append(aubTag.TextBox.Text, 0, aubTag.TextBox.Text.Length);
            // The clipboard text is inserted at the caret and any selected text is kept. For
            // example, "@AB" with the caret at 1 and clipboard "X" gives "@XAB" with the caret at
            // 2.
            sb.Insert(aubTag.TextBox.CaretIndex, clipboardText);
            aubTag.TextBox.Text = sb.ToString();
            aubTag.TextBox.CaretIndex = iIndex + clipboardText.Length;
        }

        private void ContextMenu_CopyCmdExecuted(object sender, RoutedEventArgs e)
        {
            PhiTextBox aubTag = ptbTagName;
            // The context menu's copy entry sends the selected text to searchTag instead of the
            // clipboard.
            searchTag(aubTag.TextBox.SelectedText, e);
        }
    }
}
