using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Data.ConnectionUI;
using WPFHelpers.Dialogs;

namespace WPFHelpers.MockHelper
{
    /// <summary>
    /// One seam for the calls into WPF that editors make (dialogs, message boxes, the visual tree),
    /// so that tests can stand in for them. Mock.notification keeps each dialog and what it
    /// returned.
    /// </summary>
    public static class Mock
    {
        public static Notification notification = new Notification();

        public static Window MainWindow => Application.Current?.MainWindow;

        public static Dispatcher CurrentDispatcher => Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

        public static Window GetWindow(DependencyObject element) => Window.GetWindow(element);

        public static void SetDialogResult(Window window, bool? result) => window.DialogResult = result;

        public static bool GetElementIsVisible(UIElement element) => element != null && element.IsVisible;

        public static bool GetElementIsLoaded(FrameworkElement element) => element.IsLoaded;

        public static bool IsElementFocused(UIElement element) => element.IsFocused;

        public static object GetOriginalSource(RoutedEventArgs e) => e.OriginalSource;

        public static Size GetSizeChangedValues(SizeChangedEventArgs e, int index) => e.NewSize;

        public static DependencyObject ContainerFromIndex(ItemContainerGenerator generator, int index, bool bringIntoView) =>
            generator.ContainerFromIndex(index);

        public static DependencyObject ContainerFromItem(ItemsControl control, object item) =>
            control.ItemContainerGenerator.ContainerFromItem(item);

        public static int IndexFromContainer(ItemsControl control, DependencyObject container) =>
            control.ItemContainerGenerator.IndexFromContainer(container);

        public static ItemsControl ItemsControlFromItemContainer(DependencyObject container) =>
            ItemsControl.ItemsControlFromItemContainer(container);

        public static DataGridCellInfo CreateDataGridCellInfo(DataGridCell cell) => new DataGridCellInfo(cell);

        public static DataGridRow GetRow(DataGrid grid, int index)
        {
            var row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null && index >= 0 && index < grid.Items.Count)
            {
                grid.UpdateLayout();
                grid.ScrollIntoView(grid.Items[index]);
                row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        public static DataGridCell GetCell(DataGrid grid, int row, int column)
        {
            DataGridRow rowContainer = GetRow(grid, row);
            if (rowContainer == null)
                return null;
            var presenter = FindVisualChild<DataGridCellsPresenter>(rowContainer);
            if (presenter == null)
                return null;
            var cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
            if (cell == null && column >= 0 && column < grid.Columns.Count)
            {
                grid.ScrollIntoView(rowContainer, grid.Columns[column]);
                cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
            }
            return cell;
        }

        public static T GetVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
                parent = VisualTreeHelper.GetParent(parent);
            return parent as T;
        }

        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                return null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found)
                    return found;
                T inner = FindVisualChild<T>(child);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        public static IEnumerable<T> FindAllVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                yield break;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found)
                    yield return found;
                foreach (T inner in FindAllVisualChild<T>(child))
                    yield return inner;
            }
        }
    }

    /// <summary>
    /// The dialogs of the editors: each is set here, shown through a *ShowDialog call, and what it
    /// returned is read back from here.
    /// </summary>
    public class Notification
    {
        public Window genericWindow;
        public Window genericWOwner;
        public bool? genericDialogResult;
        public string nameDlgReturnedName;
        public string tagSelected;
        public object Item;
        public List<object> updateCommItems = new List<object>();

        public Microsoft.Win32.FileDialog fileDlg;
        public Microsoft.Win32.OpenFileDialog openFileDlg;
        public Microsoft.Win32.SaveFileDialog saveFileDlg;
        public System.Windows.Forms.FileDialog fileDlgWF;
        public System.Windows.Forms.SaveFileDialog saveFileDlgWF;
        public System.Windows.Forms.ColorDialog colorDlgWF;

        public string printerName;
        public System.Printing.PrintTicket ValidatedPrintTicket;

        /// <summary>
        /// Merges the ticket into the queue's user ticket and keeps the validated result.
        /// </summary>
        public void MergeAndValidatePrintTicket(System.Printing.PrintQueue queue, System.Printing.PrintTicket ticket) =>
            ValidatedPrintTicket = queue.MergeAndValidatePrintTicket(queue.UserPrintTicket, ticket).ValidatedPrintTicket;

        public DataSource dcdSelectedDataSource;
        public DataProvider dcdSelectedDataProvider;

        public string fileDlgFileName => fileDlg?.FileName;
        public string openFileDlgFileName => openFileDlg?.FileName;
        public string saveFileDlgFileName => saveFileDlg?.FileName;
        public string fileDlgWFFileName => fileDlgWF?.FileName;
        public string saveFileDlgWFFileName => saveFileDlgWF?.FileName;

        public MessageBoxResult Show(string message) => CustomMessageBox.Show(message);
        public MessageBoxResult Show(string message, string caption) => CustomMessageBox.Show(message, caption);
        public MessageBoxResult Show(string message, string caption, MessageBoxButton button) => CustomMessageBox.Show(message, caption, button);
        public MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage icon) => CustomMessageBox.Show(message, caption, button, icon);
        public MessageBoxResult Show(Window owner, string message) => CustomMessageBox.Show(owner, message);
        public MessageBoxResult Show(Window owner, string message, string caption) => CustomMessageBox.Show(owner, message, caption);
        public MessageBoxResult Show(Window owner, string message, string caption, MessageBoxButton button) => CustomMessageBox.Show(owner, message, caption, button);
        public MessageBoxResult Show(Window owner, string message, string caption, MessageBoxButton button, MessageBoxImage icon) => CustomMessageBox.Show(owner, message, caption, button, icon);

        /// <summary>
        /// Shows genericWindow modally over genericWOwner and keeps its result, the name a
        /// NameDialog returned and the tag a tag browser selected (its TagSelected property).
        /// </summary>
        public bool? GenericShowDialog()
        {
            if (genericWindow == null)
                return null;
            if (genericWOwner != null && genericWOwner != genericWindow)
                genericWindow.Owner = genericWOwner;
            genericDialogResult = genericWindow.ShowDialog();
            if (genericWindow is NameDialog nameDialog)
                nameDlgReturnedName = nameDialog.ReturnedName;
            var tagProperty = genericWindow.GetType().GetProperty("TagSelected");
            if (tagProperty != null)
                tagSelected = tagProperty.GetValue(genericWindow) as string;
            return genericDialogResult;
        }

        public bool? FileShowDialog() => fileDlg?.ShowDialog();
        public bool? OpenFileShowDialog() => openFileDlg?.ShowDialog();
        public bool? SaveFileShowDialog() => saveFileDlg?.ShowDialog();
        public System.Windows.Forms.DialogResult FileWFShowDialog() => fileDlgWF?.ShowDialog() ?? System.Windows.Forms.DialogResult.Cancel;
        public System.Windows.Forms.DialogResult ColorWFShowDialog() => colorDlgWF?.ShowDialog() ?? System.Windows.Forms.DialogResult.Cancel;

        public System.Windows.Forms.DialogResult DataConnectionDialogShow(DataConnectionDialog dcd)
        {
            System.Windows.Forms.DialogResult result = DataConnectionDialog.Show(dcd);
            dcdSelectedDataSource = dcd.SelectedDataSource;
            dcdSelectedDataProvider = dcd.SelectedDataProvider;
            return result;
        }
    }
}
