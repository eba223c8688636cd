/*
 * After a 300 ms pause, the status bar is updated to describe the row's item via CommandHelpers on
 * the dispatcher, then the reloaded row at index is restyled while initializing, or rows are
 * closed otherwise.
 */
using Editors;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using Kernel.Helpers.Drivers;
using System.Windows;
// ------------------------------------------------------------------------------
#pragma warning disable CA1416, CA1822
#pragma warning disable CS8602
// ------------------------------------------------------------------------------
namespace DriverEditor
{
    /// <summary>
    /// Interaction logic for DriverView.xaml
    /// </summary>
    public partial class DriverView : ScrollViewer, IView, ICommunicationView
    {
        #region Private methods

        private async Task OnTagsGridSelectedCellsChanged(String value,
            DataGridRow row, TagsGridDriverItem item, int index, Boolean isInitializing)
        {
            await Task.Delay(300);

            // Dispatcher.Invoke returns once the async lambda reaches its first await, so the
            // status update and row handling can finish after this method's task has completed.
            Dispatcher.Invoke(new Action(async () =>
            {
                await CommandHelpers.ExecuteAsync(updateDescriptionInStatus(row), $"Updating Tags Grid, Describing: \"{item.Name}\"");

                if (isInitializing)
                    PretifyReloadedRow(item, index);
                else
                    CloseRows();
            }));
        }

        #endregion
    }
}
