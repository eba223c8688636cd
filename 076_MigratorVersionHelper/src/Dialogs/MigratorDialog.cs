/*
 * Presents a window whose accept and decline handlers store a yes/no choice and then close it;
 * callers read that choice afterward through getOption.
 */
using System.Windows;
using System.Windows.Controls;

namespace MigratorVersionHelper.Dialogs
{
    /// <summary>
    /// Interaction logic for MigratorDialog.xaml 
    /// </summary>
    public partial class MigratorDialog : Window
    {
        /// <summary>
        /// Stays null when the window is closed without either button, so callers must treat null
        /// as no answer.
        /// </summary>
        private bool? selectedOption;

        public MigratorDialog()
        {
            WPFHelpers.ConfigurationHelper.SetWindowImage(this, "Suite");
            InitializeComponent();
        }

        private void OnAcceptClick(object sender, RoutedEventArgs e)
        {
            selectedOption = true;
            Close();
        }

        private void OnDeclineClick(object sender, RoutedEventArgs e)
        {
            selectedOption = false;
            Close();
        }

        public bool? getOption()
        {
            return selectedOption;
        }
    }
}
