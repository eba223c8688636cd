using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using OutputTabs.Dialogs;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using WPFHelpers.Controls;

namespace OutputTabs
{
  /// <summary>
  /// UserControl for generating log entries from program.
  /// </summary>
  /// <seealso cref="DataGridFix" />
  public partial class LogWindow : DataGridFix, INotifyPropertyChanged
  {
    #region Events declaration

    /// <summary>
    /// Handles the Click event of the tags filter control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void OnTagsFilterClick(object sender, RoutedEventArgs e)
    {

      // Get values form Dialog
      var dlg = new TagsLoggerFilterDlg();
      // A null result counts as a cancel, just like false.
      var result = dlg.ShowDialog();

      // Check dialog ok
      if (!result.HasValue || !result.Value)
        return;

      // Update configure and dispaly
      ProjectSettingsHandler.RuntimeLoggerSourceTagsConfigured = dlg.TagsFilter;
      // The handler is copied to a local first, so a handler cleared between the null check and
      // the call cannot be invoked as null.
      var tmp = pendingRuntimeUpdate;
      tmp?.Invoke();
    }

    /// <summary>
    /// Shows the driver filter dialog and applies changed driver filters.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void EditDriverFilters(object sender, RoutedEventArgs e)
    {

      // Get values form Dialog
      var sourceAll = ProjectSettingsHandler.RuntimeLoggerSourceAll;
      // When every source is enabled, the dialog opens with all three driver switches on and a
      // null driver map, so it can show every driver as selected.
      var dlg = new DriverLoggerFilterDlg(
        sourceAll || ProjectSettingsHandler.RuntimeLoggerSourceDriver,
        sourceAll || ProjectSettingsHandler.RuntimeLoggerSourceDriverRead,
        sourceAll || ProjectSettingsHandler.RuntimeLoggerSourceDriverWrite,
        sourceAll ? null : ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured);
      var result = dlg.ShowDialog();

      // Check dialog ok
      if (!result.HasValue || !result.Value)
        return;

      // Check for changed sources
      var changed = false;
      if (ProjectSettingsHandler.RuntimeLoggerSourceDriver != dlg.SourceDriver)
        changed = true;
      if (ProjectSettingsHandler.RuntimeLoggerSourceDriverRead != dlg.SourceDriverRead)
        changed = true;
      if (ProjectSettingsHandler.RuntimeLoggerSourceDriverWrite != dlg.SourceDriverWrite)
        changed = true;

      // Check for changed drivers
      var driversChanged = false;
      // A null stored map stands for all drivers, so the dialog's selection is compared by
      // counting its entries against the .drv files found anywhere under the driver path.
      if (ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured == null)
      {
        // No configured drivers means all drivers are selected
        var count = 0;
        foreach (var driver in dlg.RuntimeLoggerSourceDriversConfigured)
        {
          // A null entry adds nothing to the count.
          if (driver.Value != null)
            count += driver.Value.Count;
        }

        var files = Directory.GetFiles(Paths.DriverPath, "*.drv", SearchOption.AllDirectories);
        if (count != files.Length)
          driversChanged = true;
      }
      else
      {
        foreach (var driver in dlg.RuntimeLoggerSourceDriversConfigured)
        {
          // A driver key the stored map lacks counts as a change; the loop stops at the first
          // difference found.
          if (!ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured.TryGetValue(driver.Key, out var configured))
          {
            driversChanged = true;
            break;
          }

          // A null list in the dialog result is not compared against the stored list.
          if (driver.Value == null)
            continue;

          driversChanged = configured == null || !driver.Value.SequenceEqual(configured);
          if (driversChanged)
            break;
        }
      }

      if (driversChanged)
        changed = true;

      // If nothing differs from the saved settings, they are left untouched and the view is not
      // refreshed.
      if (!changed)
        return;

      // Update configure and dispaly
      ProjectSettingsHandler.RuntimeLoggerSourceAll = false;
      ProjectSettingsHandler.RuntimeLoggerSourceDriver = dlg.SourceDriver;
      ProjectSettingsHandler.RuntimeLoggerSourceDriverRead = dlg.SourceDriverRead;
      ProjectSettingsHandler.RuntimeLoggerSourceDriverWrite = dlg.SourceDriverWrite;
      ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured = dlg.RuntimeLoggerSourceDriversConfigured;
      SetChanged("SourceAll");
      pendingRuntimeUpdate?.Invoke();
    }


    /// <summary>
    /// Handles the change of the source driver all state.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
    private void OnSourceDriverAllChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      SetChanged(nameof(SourceDriverAll));
    }

    /// <summary>
    /// Handles the Click event of the GlobalFilter control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void GlobalFilter_Click(object sender, RoutedEventArgs e)
    {
      ProjectChanged();
    }

    #endregion Events declaration
  }
}
