/*
 * Shows a WPF dialog around the DBQuery passed to the constructor and exposes that same instance
 * through Settings. The OK button and the Enter key both just close the window; Dispose only
 * records that it ran.
 */
using System.Windows;
using System.Windows.Input;

namespace DatabaseEditor;

public partial class DBQueryAdvanced : Window, System.IDisposable
{
    private DBQuery settings;
    private bool disposedValue;

    public DBQueryAdvanced(DBQuery q)
    {
        InitializeComponent();

        settings = q;

        WPFHelpers.ConfigurationHelper.SetWindowImage(this, "Suite");

        PreviewKeyDown += WindowPreviewKeyDown;
    }

    public DBQuery Settings { get { return settings; } }

    private void OkClick(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void WindowPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Enter is caught in the preview phase, before focused controls see it, and only while OK
        // is enabled.
        if (e.Key == Key.Enter && btnOk.IsEnabled)
        {
            OkClick(sender, e);
            e.Handled = true;
        }
    }

    #region IDisposable Support
    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // The flag makes repeated calls harmless; nothing is released.
        if (!disposedValue)
        {
            disposedValue = true;
        }
    }
    #endregion
}
