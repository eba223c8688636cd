using System.Windows;
using System.Windows.Controls;

namespace WPFHelpers.Dialogs
{
    /// <summary>
    /// Asks the commentary of an alarm acknowledgement: OK gives the text typed, Cancel aborts.
    /// </summary>
    public class CommentaryAckDlg : Window
    {
        private readonly TextBox commentaryBox = new TextBox { AcceptsReturn = true, Height = 80, Margin = new Thickness(8) };

        public CommentaryAckDlg()
        {
            Title = ConfigSuite.Internationalization.StringTable.DisplayName_IAlarm_Commentary;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var ok = new Button { Content = "OK", IsDefault = true, Width = 75, Margin = new Thickness(4) };
            ok.Click += (sender, e) => DialogResult = true;
            var cancel = new Button { Content = "Cancel", IsCancel = true, Width = 75, Margin = new Thickness(4) };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(4) };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var panel = new StackPanel { Width = 320 };
            panel.Children.Add(commentaryBox);
            panel.Children.Add(buttons);
            Content = panel;
        }

        /// <summary>The text typed.</summary>
        public string Commentary => commentaryBox.Text;
    }
}
