/*
 * Shows a list of tag conflicts in a grid, where clicking a cell flips that row's replace flag. On
 * OK, each tag is marked Replaced or Deleted, and the replaced tags are collected into a list on
 * Mock.notification that the constructor resets. The window's system menu is removed once its
 * handle exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Collections.Generic;
using WPFHelpers;
using WPFHelpers.Controls;
using WPFHelpers.MockHelper;


namespace Editors.Controls
{
    public partial class TagsGridErrors : Window
    {
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        [System.Runtime.InteropServices.DllImport("User32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int value);
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        /// <summary>
        /// The window handle first exists here; clearing WS_SYSMENU removes the title-bar menu and
        /// close button.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            var helper = new WindowInteropHelper(this);
            int style = GetWindowLong(helper.Handle, GWL_STYLE);
            SetWindowLong(helper.Handle, GWL_STYLE, style & ~WS_SYSMENU);
        }

        public TagsGridErrors(List<TagsListErrorItem> conflictList)
        {
            InitializeComponent();
            CGrid.DataContext = conflictList;
            ConfigurationHelper.SetWindowImage(this, "Suite");

            // Starting a fresh list means okBtn_Click appends only this dialog's choices.
            Mock.notification.updateCommItems = new List<object>();
        }

        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            // Each row gets an action: flagged rows become Replaced and are added to the list, and
            // all others become Deleted.
            foreach (TagsListErrorItem i in CGrid.Items)
            {
                if (i.ReplaceComm)
                {
                Mock.notification.updateCommItems.Add(i.Tag);
                i.Tag.Action = TGAction.Replaced;
                        continue;
                }
                i.Tag.Action = TGAction.Deleted;
            }
            DialogResult = true;
            Close();
        }

        private void CGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var cell = sender as DataGridCell;
            // A click on an already selected cell leaves the flag unchanged.
            if (cell == null || cell.IsSelected)
                return;

            (cell.DataContext as TagsListErrorItem).ReplaceComm = !(cell.DataContext as TagsListErrorItem).ReplaceComm;
        }
    }
}
