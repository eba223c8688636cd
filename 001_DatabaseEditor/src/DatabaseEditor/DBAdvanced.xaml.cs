/*
 * A window that keeps the DBDocument it was opened with and exposes it through Settings. The
 * cancel button closes it, and so does pressing Return anywhere in the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFHelpers;
using ConfigSuite;
using WPFHelpers.Controls;

namespace DatabaseEditor
{
	/// <summary>
	/// Interaction logic for DBAdvanced.xaml
	/// </summary>
	public partial class DBAdvanced : Window, IDisposable
	{
		private DBDocument m_Settings;

		public DBAdvanced(DBDocument doc)
		{
            m_Settings = doc;

			InitializeComponent();

			// Hooked on PreviewKeyDown so the window sees the key before the focused child control
			// does.
			PreviewKeyDown += new KeyEventHandler(HandleEsc);

			ConfigurationHelper.SetWindowImage(this, "Suite");
		}

		public DBDocument Settings => m_Settings;

		private void cmdCancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		void HandleEsc(object sender, KeyEventArgs e) {
			if (e.Key == Key.Return) {
				cmdCancel_Click(sender, e);
				// Marking the key handled keeps the focused control from also acting on this
				// Return.
				e.Handled = true;
			}
		}

		#region Disposable implementation

		public void Dispose() {
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		bool m_Disposed = false;
		protected virtual void Dispose( bool disposing ) {
			// The flag makes repeated Dispose calls do nothing; setting it is the only work done.
			if( m_Disposed ) return;
			m_Disposed = true;
		}
		#endregion

	}
}
