/*
 * Shows a countdown of the login block time that the user cannot close. A one-second timer
 * decrements the count, and the window closes itself once the count reaches zero.
 */
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using ConfigSuite.ProjectSettings;

namespace WPFHelpers.Dialogs
{
  public partial class BlockDialog
  {
    private readonly DispatcherTimer _timer;
    private TimeSpan _counter;

    public BlockDialog()
    {
      _timer = new DispatcherTimer
      {
        Interval = TimeSpan.FromSeconds(1)
      };
      InitializeComponent();

      // The TimeSpan arguments are days, hours, minutes and seconds, so the setting is read as
      // minutes: a value of 5 gives 00:05:00.
      _counter = new TimeSpan(0, 0, ProjectSettingsHandler.SecuritySettings.LoginBlockedTime, 0);
      tbTime.Text = _counter.ToString();

      _timer.Tick += dispatcherTimer_Tick;
      _timer.Start();

      Closing += OnClosing;
    }

    private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Every close request is cancelled until the tick handler detaches this handler.
      e.Cancel = true;
    }

    private void dispatcherTimer_Tick(object sender, EventArgs e)
    {
      // The check comes before the decrement, so 00:00:00 stays on screen for one tick before the
      // window closes.
      if (_counter.TotalSeconds <= 0)
      {
        _timer.Tick -= dispatcherTimer_Tick;
        _timer.Stop();
        Closing -= OnClosing;
        Close();
        return;
      }

      _counter = _counter.Add(new TimeSpan(0, 0, -1));
      tbTime.Text = _counter.ToString();
    }
  }
}
