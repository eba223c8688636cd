/*
 * Builds the control's content in code by creating an AutoCompleteBox, wiring its populating,
 * selection, load, text-selection and key events to handlers, and making it the content; the key
 * handler treats deletion keys apart from Ctrl+Space.
 */
using System;
using System.CodeDom.Compiler;
using Kernel.Tag;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;

namespace WPFHelpers.Controls
{
    public partial class TagAutoCompleteBox : UserControl, INotifyPropertyChanged
    {
        protected AutoCompleteBox acTextBox;
        private bool _isPopulating;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;

            acTextBox = new AutoCompleteBox();
            acTextBox.Populating += acTextBox_Populating;
            acTextBox.SelectionChanged += acTextBox_SelectionChanged;
            acTextBox.Loaded += UpdateToolTip;
            acTextBox.TextSelectionChanged += acTextBox_TextChanged;
            acTextBox.PreviewKeyDown += acTextBox_PreviewKeyDown;
            Content = acTextBox;
        }

        private void acTextBox_PreviewKeyDown(object a, KeyEventArgs c)
        {
            // Delete always qualifies; Backspace only when the inner text box holds text.
            if (c.Key == Key.Delete
                || (c.Key == Key.Back && acTextBox.TextBox != null && acTextBox.TextBox.Text.Length > 0))
            { 
                // With one character left, only the foreground resets, leaving _lastKeyDeleted
                // untouched.
                if (TextBox != null && TextBox.Text.Length == 1)
                {
                    TextBox.Foreground = new SolidColorBrush(Colors.Black);
                    return;
                }
                _lastKeyDeleted = true;
                return;
            }
            // Control must be the only modifier; marking Handled keeps the space out of the text.
            if(c.KeyboardDevice.Modifiers == ModifierKeys.Control && c.Key == Key.Space)
            {
                Populate();
                c.Handled = true;
            }
        }
    }
}
