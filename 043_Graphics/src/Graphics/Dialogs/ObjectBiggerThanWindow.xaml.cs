/*
 * Asks the user how to handle an object larger than the window and records the answer. Each button
 * handler stores its choice in SelectedButton, sets ExitDialog and closes the window; a caller
 * reads both afterwards. Closing the window any other way leaves SelectedButton at Cancel and
 * ExitDialog false.
 */
using System.Windows;

namespace Graphics.Dialogs;

public partial class ObjectBiggerThanWindow
{
    public enum Buttons
    {
        ObjectResize,
        WindowResize,
        Cancel
    }

    private Buttons _selectedButton = Buttons.Cancel;
    private bool _exitDialog;

    public bool ExitDialog
    {
        get => _exitDialog;
        set => _exitDialog = value;
    }

    public Buttons SelectedButton
    {
        get => _selectedButton;
        set => _selectedButton = value;
    }

    public ObjectBiggerThanWindow(bool unresizableObject = false)
    {
        InitializeComponent();
        WPFHelpers.ConfigurationHelper.SetWindowImage(this, "Suite");
        // For an object that can't be resized, the resize-object button is hidden, the
        // resize-window button is relabeled OK and the message changes; clicking OK still reports
        // WindowResize.
        if(unresizableObject)
        {
            btnResizeObject.Visibility = Visibility.Collapsed;
            btnResizeWindow.Content = ConfigSuite.Internationalization.StringTable.btnOK;
            label1.Text = ConfigSuite.Internationalization.StringTable.ObjectBiggerThanWindow_UnresizableObjectMessage;
        }
    }

    private void ResizeObject_Click(object sender, RoutedEventArgs e)
    {
        SelectedButton = Buttons.ObjectResize;
        ExitDialog = true;
        Close();
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
        SelectedButton = Buttons.Cancel;
        ExitDialog = true;
        Close();
    }

    private void ResizeWindow_Click(object sender, RoutedEventArgs e)
    {
        SelectedButton = Buttons.WindowResize;
        ExitDialog = true;
        Close();
    }
}
