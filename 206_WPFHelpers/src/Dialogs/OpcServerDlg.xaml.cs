/*
 * Loads the OPC UA server settings from ProjectSettingsHandler into a port box and checkboxes, and
 * writes them back only when OK is pressed and validation passes. Security modes and policies are
 * stored as comma-joined strings, which InitValues splits and ValidateAndSave rebuilds in the same
 * format. The opc.tcp URL label and the clipboard copy both combine the first IPv4 address of this
 * host with the current port text. Checking the enable box turns the endpoint and user group boxes
 * on or off.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows;

namespace WPFHelpers.Dialogs
{
	/// <summary>
	/// Logica di interazione per OpcServerDlg.xaml
	/// </summary>
	public partial class OpcServerDlg : Window, IDisposable
	{
		/// <summary>
		/// Costruttore
		/// </summary>
		public OpcServerDlg()
		{

			// InitializeComponent must run first because InitValues reads and sets the controls it
			// creates.
			InitializeComponent();
			InitValues();

		}
		/// <summary>
		/// Inizializzazioni
		/// </summary>
		private void InitValues()
		{
            ckEnableUA.IsChecked = ProjectSettingsHandler.UseOPCUA;

            txtPort.Text = ProjectSettingsHandler.OpcUaServerPort.ToString();

            // Security Modes
            string[] modes = ProjectSettingsHandler.OpcUaSecurityModes.Split(',');
            // Each token must match exactly, so "None, Sign" checks only ckNone because " Sign"
            // keeps its space. Unknown tokens are ignored. An empty setting splits into a single
            // empty token that matches nothing.
            for (int i = 0; i < modes.Length; i++)
            {
                if (modes[i] == "None")
                    ckNone.IsChecked = true;
                else if (modes[i] == "Sign")
                    ckSign.IsChecked = true;
                else if (modes[i] == "Sign&Encrypt")
                    ckSignEncrypt.IsChecked = true;
            }

            // Security Policies
            string[] policies = ProjectSettingsHandler.OpcUaSecurityPolicies.Split(',');
            // Policies follow the same exact-match rule as the modes; boxes whose names are not in
            // the string are left as they are.
            for (int i = 0; i < policies.Length; i++)
            {
                if (policies[i] == "Basic128Rsa15")
                    ckBasic128Rsa15.IsChecked = true;
                else if (policies[i] == "Basic256")
                    ckBasic256.IsChecked = true;
                else if (policies[i] == "Basic256Sha256")
                    ckBasic256Sha256.IsChecked = true;
                else if (policies[i] == "Aes128Sha256RsaOaep")
                    ckAes128Sha256RsaOaep.IsChecked = true;
                else if (policies[i] == "Aes256Sha256RsaPss")
                    ckAes256Sha256RsaPss.IsChecked = true;
            }

            // Auth
            ckAnonymous.IsChecked = ProjectSettingsHandler.OpcUaAnonymous;
            ckUserNamePassword.IsChecked = ProjectSettingsHandler.OpcUaUsernamePassword;

            // Both calls come after the values are loaded, so the URL shows the stored port and
            // the group boxes match the loaded enable state.
            UpdateUrl();
            UpdateUaEnabled();
        }

		/// <summary>
		/// Abilitazione / Disabilitazione UA
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CkEnableUA_CheckedChanged(object sender, RoutedEventArgs e)
		{
			// The cast assumes IsChecked is never null, which holds only while the checkbox is not
			// three-state.
			gbUaEndpoints.IsEnabled = (bool)ckEnableUA.IsChecked ? true : false;
			gbUaUsers.IsEnabled = (bool)ckEnableUA.IsChecked ? true : false;
		}
		/// <summary>
		/// Aggiornamento endpoint
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TxtPort_LostFocus(object sender, RoutedEventArgs e)
		{
			// The label is refreshed only when the port box loses focus, and the text is not
			// validated here, so it can show a non-numeric port.
			var ipAddress = GetLocalIPAddress();
			lUrl.Content = " (opc.tcp://" + ipAddress + ":" + txtPort.Text + ")";
		}
		/// <summary>
		/// OK
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnOk_Click(object sender, RoutedEventArgs e)
		{			
			// Validazione
			if (ValidateAndSave())
			{
				// DialogResult true tells the ShowDialog caller that the settings were saved; if
				// validation fails the window stays open.
				this.DialogResult = true;
				this.Close();
			}
		}
		/// <summary>
		/// Valida e salva i dati
		/// </summary>
		/// <returns></returns>
		private bool ValidateAndSave()
		{
            #region Validazione campi

            // Porta
            if (!int.TryParse(txtPort.Text, out int port))
            {
                // Any text int.TryParse accepts passes, so no port range is enforced here; for
                // example "70000" is saved.
                CustomMessageBox.Show(StringTable.OPCServer_UA_ConfigurationError, StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            // Security Modes
            string modes = "";
            // Modes are rebuilt in a fixed order. For example, with Sign and Sign&Encrypt checked,
            // modes becomes "Sign,Sign&Encrypt". The leading comma is added only when modes is
            // already non-empty.
            if ((bool)ckNone.IsChecked)
            {
                modes = "None";
            }
            if ((bool)ckSign.IsChecked)
            {
                modes += string.IsNullOrEmpty(modes) ? "Sign": ",Sign";
            }
            if ((bool)ckSignEncrypt.IsChecked)
            {
                modes += string.IsNullOrEmpty(modes) ? "Sign&Encrypt" : ",Sign&Encrypt";
            }

            // Security Policies
            string policies = "";
            // An empty policies string is allowed, because only modes is checked below. With only
            // Basic256Sha256 checked, the result is "Basic256Sha256".
            if ((bool)ckBasic128Rsa15.IsChecked)
            {
                policies = "Basic128Rsa15";
            }
            if ((bool)ckBasic256.IsChecked)
            {
                policies += string.IsNullOrEmpty(policies) ? "Basic256" : ",Basic256";
            }
            if ((bool)ckBasic256Sha256.IsChecked)
            {
                policies += string.IsNullOrEmpty(policies) ? "Basic256Sha256" : ",Basic256Sha256";
            }
            if ((bool)ckAes128Sha256RsaOaep.IsChecked)
            {
                policies += string.IsNullOrEmpty(policies) ? "Aes128Sha256RsaOaep" : ",Aes128Sha256RsaOaep";
            }
            if ((bool)ckAes256Sha256RsaPss.IsChecked)
            {
                policies += string.IsNullOrEmpty(policies) ? "Aes256Sha256RsaPss" : ",Aes256Sha256RsaPss";
            }

            // Almeno un security mode
            if (string.IsNullOrEmpty(modes))
            {
                // This shows the same message as a bad port, so the user is not told which field
                // failed.
                CustomMessageBox.Show(StringTable.OPCServer_UA_ConfigurationError, StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            #endregion

            #region Salvataggio

            // Nothing is written until every check has passed. The port, modes and policies are
            // saved even when UA is disabled.
            ProjectSettingsHandler.UseOPCUA = (bool)ckEnableUA.IsChecked;
            ProjectSettingsHandler.OpcUaServerPort = port;
            ProjectSettingsHandler.OpcUaSecurityModes = modes;
            ProjectSettingsHandler.OpcUaSecurityPolicies = policies;

            // Auth
            ProjectSettingsHandler.OpcUaAnonymous = (bool)ckAnonymous.IsChecked;
            ProjectSettingsHandler.OpcUaUsernamePassword = (bool)ckUserNamePassword.IsChecked;

            #endregion

            return true;
		}

		/// <summary>
		/// Abilitazione / Disabilitazione UA
		/// </summary>
		private void UpdateUaEnabled()
		{
			// This repeats the logic of the checkbox handler and is used once at load time.
			gbUaEndpoints.IsEnabled = (bool)ckEnableUA.IsChecked ? true : false;
			gbUaUsers.IsEnabled = (bool)ckEnableUA.IsChecked ? true : false;
		}
		/// <summary>
		/// Inizializza Msg
		/// </summary>
		private void UpdateUrl()
		{
			var ipAddress = GetLocalIPAddress();
			lUrl.Content = " (opc.tcp://" + ipAddress + ":" + txtPort.Text +")";
		}
		/// <summary>
		/// Ritorna l'indirizzo ip del computer
		/// </summary>
		/// <returns></returns>
		public static string GetLocalIPAddress()
		{
			// Returns the first IPv4 address in the order DNS lists them. Without one it returns
			// "localhost". The lookup is repeated on every call.
			var host = Dns.GetHostEntry(Dns.GetHostName());
			foreach (var ip in host.AddressList)
			{
				if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
				{
					return ip.ToString();
				}
			}
			return "localhost";
		}

		/// <summary>
		/// This is only a guard flag; the dialog holds no fields that need releasing.
		/// </summary>
		private bool disposed;

		/// <summary>
		/// Pulisce le risorse
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Dispose active
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			// Repeated calls return here, and the first call does nothing but set the flag.
			if (disposed)
				return;

			disposed = true;
		}

		/// <summary>
		/// Copia negli Appunti
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnCopy_Click(object sender, RoutedEventArgs e)
		{
			var ipAddress = GetLocalIPAddress();
			// The copied URL omits the leading space and parentheses that the label adds.
			string url = "opc.tcp://" + ipAddress + ":" + txtPort.Text;
			Clipboard.SetText(url);
			MsgCopy.Content = StringTable.OpcCopied;
		}
	}
}
