/*
 * Finds DataGrid rows and cells whose containers may not have been generated yet, and scrolls them
 * into view. GetCell calls GetRow, then searches the row's visual tree with GetVisualChild for the
 * cells presenter. Both methods retry after forcing a layout pass and scrolling when the first
 * lookup returns null. ScrollToItem does nothing unless the shared static CanScrollToItem flag is
 * set, so GetRow turns the flag on for its own scroll and restores it afterwards.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace WPFHelpers
{
    public abstract class DataGridHelper
    {
        /// <summary>
        /// Searches depth first: each child is tested before its own descendants, and the first
        /// match in child order wins. Returns null when no visual of type T exists below parent.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;

                if (child == null)
                    child = GetVisualChild<T>(v);

                if (child != null)
                    break;
            }

            return child;
        }

        /// <summary>
        /// get a datagrid cell
        /// </summary>
        public static DataGridCell GetCell(DataGrid dg, int row, int column)
        {
            DataGridRow rowContainer = GetRow(dg, row);

            if (rowContainer != null)
            {

                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                if (presenter == null)
                {
                    // The presenter can be missing until the row's template has been applied, so a
                    // layout pass is forced before the second search.
                    dg.UpdateLayout();
                    presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                }

                // try to get the cell but it may possibly be virtualized
                if (presenter != null)
                {
                    DataGridCell cell = (DataGridCell)MockHelper.Mock.ContainerFromIndex(presenter.ItemContainerGenerator, column, true);
                    if (cell != null)
                        return cell;

                    // now try to bring into view and retreive it
                    dg.UpdateLayout();
                    // Scrolling to this row and column lets the grid generate the cell's container
                    // so the second lookup can find it; the result may still be null.
                    dg.ScrollIntoView(rowContainer, dg.Columns[column]);
                    cell = (DataGridCell)MockHelper.Mock.ContainerFromIndex(presenter.ItemContainerGenerator, column, true);

                    return cell;
                }
            }
            return null;
        }

        /// <summary>
        /// Scrolls to item.
        /// </summary>
        /// <param name="index">The index.</param>
        public static void ScrollToItem(int index, DataGrid dg)
        {
            // The index is clamped: a negative index scrolls to the first item and an index past
            // the end scrolls to the last one, so index 12 in a 10-item grid scrolls to item 9.
            if (CanScrollToItem)
            {
                if (dg != null)
                {

                    if (dg.Items != null)
                    {
                        if (dg.Items.Count != 0)
                        {
                            try
                            {
                                if (index >= 0)
                                {
                                    if (index < dg.Items.Count)
                                        dg.ScrollIntoView(dg.Items[index]);
                                    else
                                        dg.ScrollIntoView(dg.Items[dg.Items.Count - 1]);
                                }
                                else
                                {
                                    dg.ScrollIntoView(dg.Items[0]);
                                }
                            }
                            catch
                            {
                                // If scrolling throws, the same clamped scroll is queued at
                                // Background priority and any failure there is ignored;
                                // WPFHelper.DoEvents is then called before returning.
                                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(
                                        delegate
                                        {
                                            try
                                            {
                                                if (index >= 0)
                                                {
                                                    if (index < dg.Items.Count)
                                                        dg.ScrollIntoView(dg.Items[index]);
                                                    else
                                                        dg.ScrollIntoView(dg.Items[dg.Items.Count - 1]);
                                                }
                                                else
                                                {
                                                    dg.ScrollIntoView(dg.Items[0]);
                                                }
                                            }
                                            catch { }
                                            return null;
                                        }), null);
                                WPFHelper.DoEvents();
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Shared by every grid and false by default, which makes ScrollToItem a no-op until a
        /// caller enables it.
        /// </summary>
        private static bool _CanScrollToItem;

        public static bool CanScrollToItem
        {
            get { return _CanScrollToItem; }
            set { _CanScrollToItem = value; }
        }



        /// <summary>
        /// Gets the row.
        /// </summary>
        /// <returns></returns>
        public static DataGridRow GetRow(DataGrid dg, int index)
        {
            DataGridRow r = null;
            // Out-of-range indexes return null at once, without touching layout or scrolling.
            if (index < 0) { return null; }
            if (dg.Items.Count <= index)
            {
                return null;
            }
            r = (DataGridRow)MockHelper.Mock.ContainerFromIndex(dg.ItemContainerGenerator, index, true);
            if (r != null) 
                return r;
            dg.UpdateLayout();
            // The caller's flag value is saved so the forced scroll leaves it unchanged; when
            // scrolling had been disabled, the grid is scrolled back to the first item after the
            // lookup.
            bool b = CanScrollToItem;
            CanScrollToItem = true;
            ScrollToItem(index, dg);
            r = (DataGridRow)MockHelper.Mock.ContainerFromIndex(dg.ItemContainerGenerator, index, true);
            if(!b) ScrollToItem(0, dg);
            CanScrollToItem = b;

            return r;
        }
    }
}
