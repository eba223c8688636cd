/*
 * Handles the grid side of the driver view: sizing the tag grid, a text dialog opened from a
 * button, and scroll handling. For Bacnet and Mitsubishi drivers, scrolling fills the empty second
 * combo box of rows coming into view through RefreshRowComboBoxes. When pending items remain and
 * the viewport nears the end, more items are loaded. The field lastVerticalOffset carries the
 * scroll position from one event to the next. Refresh handlers are registered on RefreshEvent, and
 * the static refreshHandler is invoked by RefreshGrid.
 */
namespace DriverEditor
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using WPFHelpers;
    using ConfigSuite;
    using ConfigSuite.Internationalization;
    using Editors;
    using Kernel;
    using Kernel.Helpers;
    using Kernel.Helpers.Drivers;
    using WPFHelpers.Collections;
    using WPFHelpers.Controls;

    #endregion

    /// <summary>Interaction logic for DriverView.xaml</summary>
    public partial class DriverView : ScrollViewer, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>Indicates whether the view has tag integration</summary>
        public bool HasTagIntegration
        {
            get
            {
                // Returns true once initialized; before that, it follows the read-only flag.
                if (isInitialized)
                    return true;
                return isReadOnly;
            }
        }

        #endregion

        #region Event handlers

        private void ShowDriverConfigDialog(object sender, RoutedEventArgs e)
        {
            Window oWindow = new Window();
            oWindow.Icon = MockHelper.Mock.MainWindow.Icon;
            oWindow.Title = StringTable.Driver_Configuration;
            Grid oGrid = new Grid();
            TextBlock oTextBlock = new TextBlock();
            String sText = "";
            // For OPCN4, the button Tag must hold five parts separated by "|&|": minimum width,
            // width, minimum height, height, then the text. For example,
            // "300|&|400|&|200|&|250|&|Info" gives MinWidth 300, Width 400, MinHeight 200 and
            // Height 250. Any other part count leaves the default size and empty text, and a
            // non-numeric size part makes int.Parse throw.
            if (m_oDocument.Type == DriverTypes.OPCN4)
            {
                if (sender is Button oButton && oButton.Tag != null && string.IsNullOrEmpty(oButton.Tag.ToString()) == false)
                {
                    String[] aParts = oButton.Tag.ToString().Split("|&|");
                    if (aParts.Length == 5)
                    {
                        oWindow.MinWidth = int.Parse(aParts[0]);
                        oWindow.Width = int.Parse(aParts[1]);
                        oWindow.MinHeight = int.Parse(aParts[2]);
                        oWindow.Height = int.Parse(aParts[3]);
                        sText = aParts[4];
                    }
                }
            }
            else
                oWindow.Width = 450;
            oTextBlock.Text = sText;
            oTextBlock.TextWrapping = TextWrapping.Wrap;
            oGrid.Margin = new Thickness(15);
            oGrid.Children.Add(oTextBlock);
            oWindow.Content = oGrid;
            oWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            oWindow.ShowDialog();
        }

        /// <summary>Size changed event handler</summary>
        private void OnGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps the tag grid at least 610 wide, minus one. An ActualWidth of 500 gives 609,
            // and 800 gives 799.
            gridTags.Width = (((Grid)sender).ActualWidth < 610 ? 610 : ((Grid)sender).ActualWidth) - 1;
        }

        /// <summary>Refreshes the combo boxes of newly visible rows and loads more items near the end of the list</summary>
        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (m_oDocument?.DriverType == "Bacnet" || m_oDocument?.DriverType == "Mitsubishi")
            {
                try
                {
                    if (e.VerticalChange > 0)
                    {
                        if (e.VerticalOffset > lastVerticalOffset)
                        {
                            // Treats offsets as row indices and refreshes the rows that enter at
                            // the bottom of the viewport. With a last offset of 3, a new offset of
                            // 5 and a viewport of 10, rows 14 and 15 are refreshed.
                            for (int nRow = lastVerticalOffset + 1; nRow <= e.VerticalOffset; nRow++)
                                RefreshRowComboBoxes((int)(nRow + e.ViewportHeight));
                            lastVerticalOffset = (int)e.VerticalOffset;
                        }
                    }
                    else if (e.VerticalChange < 0)
                    {
                        if (e.VerticalOffset < lastVerticalOffset)
                        {
                            // With a last offset of 8 and a new offset of 5, the delta is 3, so
                            // rows 8 through 11 are refreshed.
                            int nDelta = lastVerticalOffset - (int)e.VerticalOffset;
                            for (int nRow = 0; nRow <= nDelta; nRow++)
                                RefreshRowComboBoxes(nRow + lastVerticalOffset);
                            lastVerticalOffset = (int)e.VerticalOffset;
                        }
                    }
                }
                catch
                {
                }
            }

            if (e.VerticalChange == 0)
                return;
            if (pendingItems.Count <= 0)
                return;
            // Loads more when the viewport bottom is within 30 of the extent end. An extent of
            // 500, an offset of 450 and a viewport of 25 give 475 > 470, so more items are loaded.
            if (e.VerticalOffset + e.ViewportHeight > e.ExtentHeight - 30)
                RefreshDisplayedItems();
        }

        #endregion

        #region Methods (Public)

        /// <summary>Register event</summary>
        public void RegisterRefreshEvent(Refresh handler)
        {
            // Nothing is registered while the application is being validated.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return;
            // Removes earlier registrations of the same method first, so registering again does
            // not add a duplicate.
            if (refreshHandler != null)
                UnregisterRefreshEvent(handler);
            RefreshEvent += handler;
        }

        /// <summary>Unregister event</summary>
        public void UnregisterRefreshEvent(Refresh handler)
        {
            if (refreshHandler == null)
                return;
            Delegate[] aHandlers = refreshHandler.GetInvocationList();
            for (int i = 0; i < aHandlers.Length; i++)
            {
                Delegate oHandler = aHandlers[i];
                // Matching is by method only, not by target instance, so same-method handlers of
                // other views are also removed.
                if (oHandler.Method == handler.Method)
                    RefreshEvent -= (Refresh)oHandler;
            }
        }

        /// <summary>Refreshes the drivers grid</summary>
        public static void RefreshGrid()
        {
            if (refreshHandler != null)
                refreshHandler();
        }

        #endregion

        #region Methods (Private)

        /// <summary>Fills the dependent combo box of a row when it has no items yet</summary>
        private void RefreshRowComboBoxes(int nIndex)
        {
            DataGridFix oGrid = GetGrid();
            if (oGrid == null)
                return;
            // Returns null for rows whose containers have not been generated, for example rows
            // outside the realized range.
            DataGridRow oRow = (DataGridRow)oGrid.ItemContainerGenerator.ContainerFromIndex(nIndex);
            if (oRow == null)
                return;
            List<ComboBox> oComboBoxes = WPFHelper.FindAllVisualChild<ComboBox>(oRow);
            // Only rows with exactly two combo boxes are handled; the first selects a value and
            // the second holds its dependent items.
            if (oComboBoxes == null || oComboBoxes.Count != 2)
                return;
            ComboBox oFirst = oComboBoxes[0];
            ComboBox oSecond = oComboBoxes[1];
            if (oFirst == null || oFirst.SelectedItem == null || oSecond == null)
                return;
            // A second box that already has items is left untouched.
            if (oSecond.ItemsSource != null && oSecond.Items.Count != 0)
                return;
            if (oFirst.Tag == null)
                return;
            // The first box's Tag holds its level, and the dependent items use the next level. A
            // Tag of "2" requests level 3.
            if (int.TryParse(oFirst.Tag.ToString(), out int nLevel))
                ApplyDependentItems(oFirst.SelectedItem.ToString(), oRow, oRow.Item as TagsGridDriverItem, nLevel + 1, true);
        }

        #endregion
    }
}
