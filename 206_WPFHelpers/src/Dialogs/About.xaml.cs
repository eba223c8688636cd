/*
 * Shows an about window with a fixed title and text, takes its window image from the shared
 * configuration helper, and closes on Escape.
 */
using ConfigSuite;
using System.Windows;
using System.Windows.Input;

namespace WPFHelpers.Dialogs;

/// <summary>
/// Interaction logic for About.xaml
/// </summary>
public partial class About : Window
{
    public About()
    {
        InitializeComponent();
        ConfigurationHelper.SetWindowImage(this, "Suite");
        Title = "QUAMELIN ValroVo";
        txtAbout.Text = "QUAMELIN ValroVo";
    }

    private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            Close();
        }
    }
}
