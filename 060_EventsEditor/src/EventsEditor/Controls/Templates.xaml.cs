/*
 * Event handlers for controls defined in a WPF resource dictionary. The advanced button opens a
 * modal logic dialog seeded with the text of a nearby PhiTextBox and remembers that box in
 * currentTextBox, which the dialog's Closed handler reads afterward. On close, an accepted dialog
 * writes its source into Valor; otherwise the Valor binding is marked invalid or cleared,
 * depending on the dialog's verify result. Enabled expanders are forced open, and date pickers get
 * the en-US culture and the project's date format on load.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using WPFHelpers;
using WPFHelpers.Controls;
using ConfigSuite.ProjectSettings;

namespace EventsEditor.Controls
{
    /// <summary>
    /// Lógica de interacción para Templates.xaml
    /// </summary>
    public partial class Templates : ResourceDictionary
    {
        /// <summary>
        /// Last text box targeted by the advanced button, shared with logicDlg_Closed; it is
        /// overwritten on every click.
        /// </summary>
        private PhiTextBox currentTextBox;

        public Templates()
        {
            InitializeComponent();
        }

        private void AdvancedButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is UIElement)
                ((UIElement) sender).Focus();
            // Takes the first PhiTextBox in the visual tree under the button's parent, so the box
            // must sit in that subtree.
            this.currentTextBox = WPFHelper.FindVisualChild<PhiTextBox>((sender as Control).Parent as Visual);
            Editors.Dialogs.LogicDlg logicDlg = new Editors.Dialogs.LogicDlg("Trigger")
            {
                SourceCode = this.currentTextBox.Text
            };
            logicDlg.Owner = Application.Current.MainWindow;
            logicDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // A new dialog is created on every click, so each handler attaches to only one dialog.
            logicDlg.Closed += new System.EventHandler(this.logicDlg_Closed);
            logicDlg.ShowDialog();
            // Marking the event handled stops the mouse-down from routing any further.
            e.Handled = true;
        }

        private void Expander_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is Expander))
                return;
            Expander expander = sender as Expander;
            // Only a collapsed expander that has just become enabled is opened; disabling it
            // changes nothing.
            if (!expander.IsEnabled || expander.IsExpanded)
                return;
            expander.IsExpanded = true;
        }

        private void logicDlg_Closed(object? sender, System.EventArgs e)
        {
            if (this.currentTextBox == null)
                return;
            // When the dialog is not accepted, the text is left unchanged and only the binding's
            // validation state is updated.
            if (!((Editors.Dialogs.LogicDlg) sender).m_bDialogResult)
            {
                BindingExpression bindingExpression =
                    System.Windows.Data.BindingOperations.GetBindingExpression(this.currentTextBox,
                        PhiTextBox.ValorProperty);
                BindingExpressionBase beb =
                    System.Windows.Data.BindingOperations.GetBindingExpressionBase(this.currentTextBox,
                        PhiTextBox.ValorProperty);
                var validationError = new ValidationError(new ExceptionValidationRule(), bindingExpression);
                if (((Editors.Dialogs.LogicDlg) sender).resultVerify)
                    Validation.ClearInvalid(beb);
                else
                    Validation.MarkInvalid(beb, validationError);
            }
            else
            {
                this.currentTextBox.Valor = ((Editors.Dialogs.LogicDlg) sender).SourceCode;
            }
        }

        private void TextBox_PreviewMouseDown(object sender, RoutedEventArgs e)
        {
        }

        private void AppendPickerBox_Loaded(object sender, RoutedEventArgs e)
        {
            Microsoft.Windows.Controls.DateTimePicker dateTimePicker = (Microsoft.Windows.Controls.DateTimePicker) sender;
            // The false argument disables user overrides, so formatting does not depend on the
            // machine's settings.
            dateTimePicker.CultureInfo = new System.Globalization.CultureInfo("en-US", false);
            dateTimePicker.FormatString = ProjectSettingsHandler.DateTimeFormatWithSeparator;
            dateTimePicker.UpdateLayout();
            // A null Value leaves the picker's text as it is.
            if (dateTimePicker.Value != null)
                dateTimePicker.Text = dateTimePicker.Value.Value.ToString(ProjectSettingsHandler
                    .DateTimeFormatWithSeparator);
        }
    }
}
