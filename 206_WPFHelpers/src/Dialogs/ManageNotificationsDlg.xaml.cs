using ConfigSuite.Notifications;
using ConfigSuite.ProjectSettings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Internationalization = ConfigSuite.Internationalization;

using WPFHelpers.MockHelper;

namespace WPFHelpers.Dialogs
{
    public partial class ManageNotificationsDlg : Window, IDisposable
    {
        bool disposedValue;
        ObservableCollection<EmailSetting> emails;
        private ObservableCollection<WhatsAppSetting> whatsApps;
        private bool valuesChanged;
        private string project;
        readonly Kernel.Helpers.NotitificationsTypes notificationType;

        public ManageNotificationsDlg(
            string project,
            Kernel.Helpers.NotitificationsTypes type)
        {

            InitializeComponent();

            // Set the window image for the project.
            ConfigurationHelper.SetWindowImage(this, project);

            notificationType = type;
            this.project = project;

            // Check the type of notification list to be displayed.
            switch (notificationType)
            {
                case Kernel.Helpers.NotitificationsTypes.Email:
                    // Add a title to the email setting window.
                    Title = Internationalization.StringTable.AppCommands_ManageEmails_Title;
                    // E-mail notifications configuration list.
                    emails = new ObservableCollection<EmailSetting>(ProjectSettingsHandler.Emails);
                    if (emails.Count > 0)
                    {
                        // The list is a new collection built from the project settings, so adding
                        // or removing entries here leaves ProjectSettingsHandler.Emails unchanged
                        // until it is saved. The first entry is always the one marked as sender.
                        emails[0].IsSender = true;
                    }
                    lbItens.ItemsSource = emails;

                    // Add a title in the info group box.
                    gbInfo.Header = Internationalization.StringTable.Email_EmailInfo;

                    // Hide the WhatsApp info grid.
                    gWhatsApp.Visibility = Visibility.Hidden;

                    break;
                case Kernel.Helpers.NotitificationsTypes.WhatsApp:
                    // Add a title to the Whatsapp setting window.
                    Title = Internationalization.StringTable.AppCommands_ManageWhatsapp_Title;
                    // Whatsapp configuration notifications list.
                    whatsApps = new ObservableCollection<WhatsAppSetting>(
                        ProjectSettingsHandler.WhatsApps);
                    if (whatsApps.Count > 0)
                    {
                        whatsApps[0].IsSender = true;
                    }

                    lbItens.ItemsSource = whatsApps;

                    gbInfo.Header = Internationalization.StringTable.Email_WhatsappInfo;

                    // Hide the email info grid.
                    gEmail.Visibility = Visibility.Hidden;
                    break;
                // For any other type neither collection is created and the list stays empty.
                default:
                    break;
            }

            // Activate the window once it has been loaded.
            Loaded += RenameClmnQueryDlg_Loaded;
        }

        #region Methods

        /// <summary>
        /// Event to activate the window after it has been loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void RenameClmnQueryDlg_Loaded(object sender, RoutedEventArgs e)
        {
            // Bring the dialog to the front once it is shown.
            Activate();

            // Remove handler so it is not called again, even if the window is minimized.
            Loaded -= RenameClmnQueryDlg_Loaded;
        }

        /// <summary>
        /// Event to add individual settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btAdd_Click(object sender, RoutedEventArgs e)
        {
            // Both objects are created, but only the one that matches the notification type is
            // used.
            var wtsApp = new WhatsAppSetting();
            var email = new EmailSetting();

            // Check the type of notification list to be displayed.
            switch (notificationType)
            {
                case Kernel.Helpers.NotitificationsTypes.Email:
                    ManageEmail(email);
                    break;
                case Kernel.Helpers.NotitificationsTypes.WhatsApp:
                    ManageWhastApp(wtsApp);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Event to remove individual configuration.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btRemove_Click(object sender, RoutedEventArgs e)
        {
            string strMessage = "";
            switch (notificationType)
            {
                case Kernel.Helpers.NotitificationsTypes.Email:
                    strMessage = Internationalization.StringTable.Email_ConfirmDelete;
                    break;
                case Kernel.Helpers.NotitificationsTypes.WhatsApp:
                    strMessage = Internationalization.StringTable.WhatsApp_ConfirmDelete;
                    break;
                default:
                    break;
            }

            // Ask for confirmation before removing.
            if (CustomMessageBox.Show(this, strMessage, Internationalization.StringTable.RemoveTag_Confirm_Caption,
                MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            // An "as" cast gives null when nothing is selected, so both checks below also cover an
            // empty selection.
            var email = lbItens.SelectedItem as EmailSetting;
            var whatsApp = lbItens.SelectedItem as WhatsAppSetting;

            // Check the type of notification list to be displayed.
            switch (notificationType)
            {
                case Kernel.Helpers.NotitificationsTypes.Email:
                    if (email is not null)
                    {
                        emails.Remove(email);
                        valuesChanged = true;

                        if (emails.Count > 0)
                        {
                            // After a removal, whichever entry is now first becomes the sender, so
                            // a non-empty list always has its first entry marked.
                            emails[0].IsSender = true;
                        }
                    }
                    break;
                case Kernel.Helpers.NotitificationsTypes.WhatsApp:
                    if (whatsApp is not null)
                    {
                        whatsApps.Remove(whatsApp);
                        valuesChanged = true;
                        
                        if (whatsApps.Count > 0)
                        {
                            // After a removal, whichever entry is now first becomes the sender.
                            whatsApps[0].IsSender = true;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// List double click handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void lbDificulties_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click runs the same path as the Edit button. With no selection it does
            // nothing.
            btEdit_Click(sender, new RoutedEventArgs());
        }

        /// <summary>
        /// Edit list selected item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btEdit_Click(object sender, RoutedEventArgs e)
        {
            var email = lbItens.SelectedItem as EmailSetting;
            var whatsApp = lbItens.SelectedItem as WhatsAppSetting;

            // Check the type of notification list to be displayed.
            switch (notificationType)
            {
                case Kernel.Helpers.NotitificationsTypes.Email:
                    if (email is null) return;

                    ManageEmail(email);

                    break;
                case Kernel.Helpers.NotitificationsTypes.WhatsApp:
                    if (whatsApp is null) return;
                    ManageWhastApp(whatsApp);
                    break;
                default:
                    break;
            }
        }

        private void ManageEmail(EmailSetting email)
        {
            List<string> existingAlias = new List<string>();
            foreach (EmailSetting setting in emails)
            {
                // Skip the entry being edited so its own alias is not reported as a duplicate of
                // itself. Entries with an empty alias are skipped too, so they never block a name.
                if ((email == setting) || (string.IsNullOrEmpty(setting.Alias)))
                    continue;

                // Aliases are upper-cased so the duplicate check ignores case, e.g. "Alerts" and
                // "ALERTS" count as the same alias.
                existingAlias.Add(setting.Alias.ToUpper());
            }

            // The using block disposes the child dialog once ShowDialog returns.
            using (var dlg = new ManageEmailDlg(project, email, existingAlias))
            {
                dlg.Owner = this;
                dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                var result = dlg.ShowDialog();
                // ShowDialog returns a nullable bool, and only an explicit true counts as
                // accepted.
                if (result.HasValue && result.Value)
                {
                    // It wasnt in collection, so add it there after the dialog saying its ok to use it
                    if (!emails.Contains(email))
                        emails.Add(email);
                    else
                    {
                        // An existing item was edited, refresh the list so the changes show up
                        lbItens.Items.Refresh();
                    }

                    // Show selected in the list if was a new one OR we are editing some using list double click
                    lbItens.SelectedItem = email;

                    valuesChanged = true;
                    // Called directly because setting SelectedItem to the item already selected
                    // raises no SelectionChanged, and the details panel must still show the edited
                    // values. The handler ignores both arguments, so null is accepted.
                    WinHandler_SelectionChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Manage a Whatsapp account that sends notifications.
        /// </summary>
        /// <param name="whatsApp"></param>
        private void ManageWhastApp(WhatsAppSetting whatsApp)
        {
            List<string> existingAlias = new List<string>();
            foreach (WhatsAppSetting setting in whatsApps)
            {
                // Skip the entry being edited so its own alias is not reported as a duplicate of
                // itself. Entries with an empty alias are skipped too.
                if ((whatsApp == setting) || (string.IsNullOrEmpty(setting.Alias)))
                    continue;

                existingAlias.Add(setting.Alias.ToUpper());
            }

            // The using block disposes the child dialog once ShowDialog returns.
            using (var dlg = new ManagerWhastAppDlg(project, whatsApp, existingAlias))
            {
                dlg.Owner = this;
                dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                var result = dlg.ShowDialog();
                // ShowDialog returns a nullable bool, and only an explicit true counts as
                // accepted.
                if (result.HasValue && result.Value)
                {
                    // It wasnt in collection, so add it there after the dialog saying its ok to use it
                    if (!whatsApps.Contains(whatsApp))
                        whatsApps.Add(whatsApp);
                    else
                    {
                        // An existing item was edited, refresh the list so the changes show up
                        lbItens.Items.Refresh();
                    }

                    // Show selected in the list if was a new one OR we are editing some using list double click
                    lbItens.SelectedItem = whatsApp;

                    valuesChanged = true;
                    // Refresh the details even when the selection did not change. The handler
                    // ignores both arguments, so null is accepted.
                    WinHandler_SelectionChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Handles the list selection change to show selected item details.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WinHandler_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            EmailSetting email;
            WhatsAppSetting whatsApp;

            // Check the type of notification list to be displayed.
            switch (notificationType)
            {
                case Kernel.Helpers.NotitificationsTypes.Email:
                     // Nothing selected, or a removed entry, gives null here, and that leads to
                     // the clearing block.
                     email = lbItens.SelectedItem as EmailSetting;       

                    if (email is null)
                        break;

                    // Show the sender label only for the account that sends the notifications.
                    if (email.IsSender)
                    {
                        tbSender.Visibility = Visibility.Visible;
                        tbSender.Text = Internationalization.StringTable.AlarmNotification_EmailSender;
                    }
                    else
                        tbSender.Visibility = Visibility.Hidden;

                    tbAlias.Text = email.Alias;
                    tbEmail.Text = email.Email;
                    tbUserName.Text = email.UserName;
                    // The password is never shown, only a fixed mask.
                    tbPassword.Text = "***";
                    tbDisplayName.Text = email.DisplayName;
                    tbSmtpHost.Text = email.SmtpClientHost;
                    // The port is shown as its number turned to text.
                    tbSmtpPort.Text = email.SmtpClientPort.ToString();

                    gPropGrid.Visibility = Visibility.Visible;

                    // Return skips the clearing block below. A null selection breaks out of the
                    // switch and ends in that block.
                    return;
                case Kernel.Helpers.NotitificationsTypes.WhatsApp:
                    whatsApp = lbItens.SelectedItem as WhatsAppSetting;

                    if (whatsApp is null)
                        break;

                    // Show the sender label only for the account that sends the notifications.
                    if (whatsApp.IsSender)
                    {
                        tbSender.Visibility = Visibility.Visible;
                        tbSender.Text = Internationalization.StringTable.AlarmNotification_WhatsappSender;
                    }
                    else
                        tbSender.Visibility = Visibility.Hidden;

                    tbAlias.Text = whatsApp.Alias;
                    tbPhoneNumber.Text = whatsApp.Phone;
                    tbTwilioAccountSID.Text = whatsApp.TwilioAccountSID;
                    // The auth token is never shown, only a fixed mask.
                    tbTwilioAuthToken.Text = "***";

                    gPropGrid.Visibility = Visibility.Visible;

                    return;
                default:
                    break;
            }

            // Nothing selected, hide and clear the details.
            gPropGrid.Visibility = Visibility.Hidden;

            // Fields of both kinds are cleared, whichever grid is hidden, so no old values stay
            // behind.
            tbAlias.Text = "";
            tbEmail.Text = "";
            tbUserName.Text = "";
            tbPassword.Text = "";
            tbDisplayName.Text = "";
            tbSmtpHost.Text = "";
            tbSmtpPort.Text = "";
            tbPhoneNumber.Text = "";
            tbTwilioAccountSID.Text = "";
            tbTwilioAuthToken.Text = "";
        }

        /// <summary>
        /// Event to remove the selected item with the Delete key.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ListHandler_SelectionChanged(object sender, KeyEventArgs e)
        {
            // Wired to PreviewKeyDown, so only the Delete key triggers a removal and every other
            // key passes through.
            if (e.Key != Key.Delete)
                return;

            btRemove_Click(sender, new RoutedEventArgs());
        }

        /// <summary>
        /// Event that saves the notification settings and closes the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btOk_Click(object sender, RoutedEventArgs e)
        {
            // Reset first, so closing after a save does not ask again to save changes.
            valuesChanged = false;

            // Check the type of notification list to be displayed.
            switch (notificationType)
            {
                case Kernel.Helpers.NotitificationsTypes.Email:
                    // Saved as a new List, so clearing the collection in Dispose does not empty
                    // the saved settings.
                    ProjectSettingsHandler.Emails = new List<EmailSetting>(emails);
                    break;
                case Kernel.Helpers.NotitificationsTypes.WhatsApp:
                    ProjectSettingsHandler.WhatsApps = new List<WhatsAppSetting>(whatsApps);
                    break;
                default:
                    break;
            }

            // Setting DialogResult closes a window opened with ShowDialog and returns true to the
            // caller.
            DialogResult = true;
        }

        /// <summary>
        /// Event to close the window without saving.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Event that validates that changes were made when exiting the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Check if anything was changed before closing
            if (valuesChanged)
            {
                // Unsaved edits are found, so the user is asked whether to save them before the
                // window closes.
                if (Mock.notification.Show(this, Internationalization.StringTable.SaveChanges_Dlg,
                     Internationalization.StringTable.Notification,
                     MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    DialogResult = true;
                
                    switch (notificationType)
                    {
                        case Kernel.Helpers.NotitificationsTypes.Email:
                            // The list is saved as a copy, as in btOk_Click, so Dispose cannot
                            // clear it.
                            ProjectSettingsHandler.Emails = new List<EmailSetting>(emails);
                            break;
                        case Kernel.Helpers.NotitificationsTypes.WhatsApp:
                            ProjectSettingsHandler.WhatsApps = new List<WhatsAppSetting>(whatsApps);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    DialogResult = false;
                
                    return;
                }
            }
        }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Guard against running the cleanup twice.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The collections are cleared here, but the lists already saved to the project
                    // settings are separate copies and stay as they are.
                    if (whatsApps is not null)
                    {
                        whatsApps.Clear();
                        whatsApps = null;
                    }

                    if (emails is not null)
                    {
                        emails.Clear();
                        emails = null;
                    }
                }
                disposedValue = true;
            }
        }
        #endregion

    }
}
