/*
 * Sets up the button brushes once for the type and redraws the grid when the size text box changes
 * while the grid is shown; the reset and reapply layout methods both just call AdjustPanel.
 */
using ConfigSuite.ProjectSettings;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Graphics
{
    /// <summary>
    /// Interaction logic for GView.xaml
    /// </summary>
    public partial class GView
    {
        /// <summary>
        /// The selected and unselected button styles use the same two colours, with background and
        /// foreground swapped.
        /// </summary>
        static GView()
        {
            k_ButtonUnselectedBackground = new SolidColorBrush(Color.FromArgb(255, 10, 38, 71));
            k_ButtonUnselectedForeground = Brushes.White;
            k_ButtonSelectedBackground = Brushes.White;
            k_ButtonSelectedForeground = new SolidColorBrush(Color.FromArgb(255, 10, 38, 71));
        }

        private void TextBoxGridSize_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            // Nothing is redrawn while ShowGrid is off.
            if (ProjectSettingsHandler.ShowGrid)
            {
                removeGrid();
                addGrid();
            }
        }

        /// <summary>
        /// Reset and reapply do the same work here.
        /// </summary>
        private void ResetPanelLayout()
        {
            AdjustPanel();
        }

        private void ReapplyPanelLayout()
        {
            AdjustPanel();
        }
    }
}
