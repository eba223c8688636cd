/*
 * Shows one WhatsAppSetting in a dialog for editing and checks the alias and phone number whenever
 * their boxes lose focus. The constructor copies the setting's values into the controls. Each
 * LostFocus handler re-runs both checks and enables OK only if both pass. OK writes the edited
 * values back into the setting, Cancel leaves it untouched, and Dispose drops the held references.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ConfigSuite.Internationalization;
using ConfigSuite.Notifications;
using Kernel.Helpers;

namespace WPFHelpers.Dialogs
{
    /// <summary>
    /// Lógica de interacción para ManagerWhastApp.xaml
    /// </summary>
    public partial class ManagerWhastAppDlg : Window, IDisposable
    {
        #region Miembros

        /// <summary>
        /// The setting being edited; it is read when the dialog opens and written only on OK.
        /// </summary>
        private WhatsAppSetting _whatsapp;
        /// <summary>
        /// Aliases already in use; an alias found in this list is rejected.
        /// </summary>
        private List<string> _listAlias;
        /// <summary>
        /// Neutral border colour restored once a field passes validation. It is created at the end
        /// of the constructor, so validation must not run before that point.
        /// </summary>
        private SolidColorBrush _greyBrush;

        #endregion

        #region Constructores

        public ManagerWhastAppDlg(string project, WhatsAppSetting whatsApp, List<string> listAlias)
        {
            InitializeComponent();

            ConfigurationHelper.SetWindowImage(this, project);
            _whatsapp = whatsApp;
            // A new list is built so the dialog owns its copy; a null argument stays null.
            _listAlias = listAlias != null ? new List<string>(listAlias) : null;
            MostrarDatosInterfaz();

            // A setting with no alias starts with OK disabled and the cursor in the alias box, so
            // it cannot be accepted until an alias passes validation.
            if (string.IsNullOrEmpty(whatsApp.Alias))
            {
                btnOk.IsEnabled = false;
                tbAlias.Focus();
            }

            _greyBrush = new BrushConverter().ConvertFrom("#FFABADB3") as SolidColorBrush;
        }

        #endregion

        #region Métodos privados

        private void MostrarDatosInterfaz()
        {
            tbAlias.Text = _whatsapp.Alias;
            tbPhoneNumber.Text = _whatsapp.Phone;
            tbTwilioAccountSid.Text = _whatsapp.TwilioAccountSID;
            pbTwilioAuthToken.Password = _whatsapp.TwilioAuthToken;
        }

        private void ProcesarDatosInterfaz()
        {
            _whatsapp.Alias = tbAlias.Text;
            _whatsapp.Phone = tbPhoneNumber.Text;
            _whatsapp.TwilioAccountSID = tbTwilioAccountSid.Text;
            _whatsapp.TwilioAuthToken= pbTwilioAuthToken.Password;
        }

        private void tbAlias_LostFocus(object sender, RoutedEventArgs e)
        {
            // Both checks run on each focus loss, so OK reflects the current alias and phone
            // together. Because of &&, the phone check and its repainting are skipped when the
            // alias fails.
            btnOk.IsEnabled = ValidarAlias(true) && ValidarTelefono();
        }

        private void tbDireccionServidor_LostFocus(object sender, RoutedEventArgs e)
        {
            btnOk.IsEnabled = ValidarAlias(true) && ValidarTelefono();
        }

        /// <summary>
        /// Returns true only for a non-empty alias that is not in the list. The mostrar flag
        /// decides whether the alias box is marked: a failure paints it red with the error tooltip,
        /// and a pass clears the red only if the box is currently red.
        /// </summary>
        private bool ValidarAlias(bool mostrar)
        {
            string alias;

            alias = tbAlias.Text;

            if (!string.IsNullOrEmpty(alias))
            {
                if (ValidarListadoAlias(alias))
                {
                    if (mostrar && tbAlias.BorderBrush == Brushes.Red)
                    {
                        tbAlias.BorderBrush = _greyBrush;
                        tbAlias.ToolTip = null;
                    }
                    return true;
                }
                else
                {
                    if (mostrar)
                    {
                        tbAlias.BorderBrush = Brushes.Red;
                        tbAlias.ToolTip = StringTable.Email_Error_Alias;
                    }
                    return false;
                }
            }
            else
            {
                if (mostrar)
                {
                    tbAlias.BorderBrush = Brushes.Red;
                    tbAlias.ToolTip = StringTable.Email_Error_Alias;
                }
                return false;
            }
        }

        private bool ValidarListadoAlias(string alias)
        {
            if (!string.IsNullOrEmpty(alias))
            {
                // The alias is upper-cased before the lookup. For example, with "HOME" in the
                // list, typing "home" gives Contains("HOME") true, so the alias is refused.
                return !_listAlias.Contains(alias.ToUpper());
            }
            else
                return false;
        }

        /// <summary>
        /// Always repaints the phone box. An empty number counts as valid, so the phone is
        /// optional, while a non-empty one must match RegularExpressions.TwilioPhoneNumber.
        /// </summary>
        private bool ValidarTelefono()
        {
            string phoneNumber;

            phoneNumber = tbPhoneNumber.Text;

            if (!string.IsNullOrEmpty(phoneNumber))
            {
                if (RegularExpressions.TwilioPhoneNumber.IsMatch(phoneNumber))
                {
                    tbPhoneNumber.BorderBrush = _greyBrush;
                    tbPhoneNumber.ToolTip = null;
                    return RegularExpressions.TwilioPhoneNumber.IsMatch(phoneNumber);
                }
                else
                {
                    tbPhoneNumber.BorderBrush = Brushes.Red;
                    tbPhoneNumber.ToolTip = StringTable.Email_Error_Alias;
                    return RegularExpressions.TwilioPhoneNumber.IsMatch(phoneNumber);
                }
            }
            else
            {
                tbPhoneNumber.BorderBrush = _greyBrush;
                tbPhoneNumber.ToolTip = null;
                return true;
            }
        }

        /// <summary>
        /// Values reach _whatsapp only here, before DialogResult is set to true and the window
        /// closes.
        /// </summary>
        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            ProcesarDatosInterfaz();
            DialogResult = true;
            Close();
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        #endregion

        #region Dispose

        private bool _disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes later calls return at once; references are dropped only when
        /// disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                if (_greyBrush != null)
                {
                    _greyBrush= null;
                }

                if (_whatsapp != null)
                {
                    _whatsapp= null;
                }

                if (_listAlias!= null)
                {
                    // The list is the dialog's own copy, so clearing it leaves the caller's list intact.
                    _listAlias.Clear();
                    _listAlias = null;
                }
      
            }

            _disposed = true;
        }


        #endregion
    }
}
