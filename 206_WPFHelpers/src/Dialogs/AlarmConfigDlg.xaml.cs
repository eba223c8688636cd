namespace WPFHelpers.Dialogs
{

    /// <summary>
    /// Interaction logic for AlarmConfigDlg.xaml
    /// </summary>
    partial class AlarmConfigDlg
    {
    }
}
