/*
 * Backs the dynamic context menu of a multi-tag grid viewer and builds its visual component. Apply
 * takes a new entry from the dynamic vector, reduces it to a single tag when needed, appends it as
 * a row while holding a lock on the row collection, subscribes it to the engine, and then
 * reapplies any active filter. Remove logs an info message when no row is selected; otherwise it
 * asks the viewer tag manager to drop the selected row's index from the named vector.
 * CreateComponent builds the adorned grid once and reapplies the font on each call. At runtime,
 * property changes are queued on the dispatcher.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Graphics.Objects.Adorners;
using Graphics.Objects.Properties;
using Graphics.Resources;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using WPFHelpers.Controls;
using Kernel.Messages;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using Style = System.Windows.Style;
using TextBox = System.Windows.Controls.TextBox;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, INumberOfDecimals
    {
        #region Dynamic Context Menu

        private void OnApplyClicked(object sender, RoutedEventArgs e)
        {
            // Without a dynamic vector there is nothing to add, so the click is ignored.
            if (dynamicVector == null)
                return;

            ITypeString source = dynamicVector.Add(false, true);
            // The configured data source is split into path segments, so "A.B.C" gives
            // ["A","B","C"]; these segments resolve a tag manager to the nested entry.
            string[] tags = config.DataSource.Trim().Split('.');

            // A vector is first replaced by its sample, so both branches resolve a TagManager in
            // the same way; any other result is added as it is.
            if (source is AbstractVector)
            {
                source = ((AbstractVector)source).getSample();
                if (source is TagManager)
                    source = ResolveTypeString(source, tags);
            }
            else
                if (source is TagManager)
                    source = ResolveTypeString(source, tags);

            // The lock target is kept in a local so the same object is exited in finally, and
            // lockTaken stops Exit from running if Enter failed before acquiring the lock.
            var lockTaken = false;
            var items = rows;
            try
            {
                Monitor.Enter(items, ref lockTaken);
                rows.Add(source, Config.StartIndex);
                // Last() is taken while the lock is still held, so it refers to the row just
                // appended.
                rows.Last().subscribe(_engine, true);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(items);
            }

            // The new row has not passed the current filter yet, so the filter is run again over
            // all rows.
            if (FilterValues != null && FilterValues.Count > 0)
                Filter(FilterValues);
        }

        private void OnRemoveClicked(object sender, RoutedEventArgs e)
        {
            RemoveSelectedTag(sender, e, true);
        }

        private void RemoveSelectedTag(object sender, RoutedEventArgs e, bool removeAll)
        {
            MultiTagViewerRow row = dataGrid.SelectedItem as MultiTagViewerRow;

            // With no selection, the log tells an empty grid apart from rows that exist but are
            // unselected.
            if (row == null)
            {
                if (rows.Count == 0)
                    RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Viewer, StringTable.RemoveDynamicTagWithoutElements);
                else
                    RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Viewer, string.Format(StringTable.RemoveUnselectedTagError, Name.Text));
                return;
            }

            // The row's Index is its position in the dynamic vector, and removal goes through the
            // tag manager rather than editing rows directly.
            int index = row.Index;
            ViewerTagManager.RemoveTagFromDynamicVector(VectorName, index, removeAll, false);
        }
        #endregion Dynamic Context Menu

        /// <summary>
        /// Creates the component.
        /// </summary>
        /// <returns></returns>
        protected override FrameworkElement CreateComponent()
        {
            try
            {
                if (disposed)
                    return null;

                // The grid and its styles are built only on the first call; later calls just
                // reapply the font and return the same adorned control.
                if (dataGrid == null)
                {
                    adornedControl = new AdornedControl();
                    adornedControl.AdornerContent = new LoadingWait();
                    dataGrid = new DataGridFix();

                    // Create resource dictionary for styles
                    dataGrid.Resources = new ResourceDictionary();

                    // Create style for header cells
                    var textBlockStyle = new Style(typeof(TextBlock));
                    var textBlockMarginSetter = new Setter(FrameworkElement.MarginProperty, 0);
                    textBlockStyle.Setters.Add(textBlockMarginSetter);
                    dataGrid.Resources.Add("TextBlockMargin", textBlockStyle);

                    // Create style for Grid text cells
                    Style gridTextStyle = new Style(typeof(TextBox));
                    Setter txBoxMarginSetter = new(FrameworkElement.MarginProperty, 0);
                    gridTextStyle.Setters.Add(txBoxMarginSetter);
                    dataGrid.Resources.Add("TextBoxMargin", gridTextStyle);

                    // Create style for buttons
                    var buttonStyle = new Style(typeof(Button));
                    var buttonMarginSetter = new Setter(FrameworkElement.MarginProperty, 0);
                    buttonStyle.Setters.Add(buttonMarginSetter);
                    dataGrid.Resources.Add("ButtonMargin", buttonStyle);

                    // Create style for rows
                    var rowStyle = new Style(typeof(DataGridRow));
                    var backgroundSetter = new Setter(Control.BackgroundProperty, LineStyle.PGBackground);
                    rowStyle.Setters.Add(backgroundSetter);
                    // The row background style is stored under the inactive selection highlight
                    // key rather than a string name.
                    dataGrid.Resources.Add(SystemColors.InactiveSelectionHighlightBrushKey, rowStyle);

                    dataGrid.IsReadOnly = false;
                    adornedControl.Content = dataGrid;
                }

                // A negative family index leaves the grid's current font family unchanged.
                if (font.FamilyIndex >= 0)
                    dataGrid.FontFamily = font.FontFamilyCollection.ElementAt(font.FamilyIndex);
                font.Load(dataGrid);

                return adornedControl;
            }
            catch (Exception e)
            {
                // Failures are logged only at runtime, but null is returned in every mode.
                if (Program.IsRuntime)
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Viewer, e);
                return null;
            }
        }

        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (Program.IsRuntime)
            {
                // With no dispatcher, the change is dropped rather than handled on the calling
                // thread.
                var d = (System.Windows.Threading.Dispatcher)DispatcherObject;
                if (d == null)
                    return;
                d.BeginInvoke(new Action(() => HandleViewerPropertyChanged(obj, e)));
                return;
            }

            // Outside runtime, the change is handled synchronously on the caller's thread.
            HandleViewerPropertyChanged(obj, e);
        }
    }
}
