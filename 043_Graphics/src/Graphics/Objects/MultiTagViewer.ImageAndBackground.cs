using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Controls.Primitives;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using DataGrid = System.Windows.Controls.DataGrid;
using DataGridRow = System.Windows.Controls.DataGridRow;
using Image = System.Windows.Controls.Image;
using TextBox = System.Windows.Controls.TextBox;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using WPFHelper = WPFHelpers.WPFHelper;
using Mock = WPFHelpers.MockHelper.Mock;

namespace Graphics.Objects
{
    /// <summary>
    /// Interaction ComONObject for multi element control
    /// </summary>
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// Change the source of image content column
        /// </summary>
        /// <param name="line">Change value line in the Collection</param>
        /// <param name="key">Key to change, It uses the provided to ColumnsFields</param>
        /// <param name="newSource">New source to the Image change</param>
        public void ChangeImageSource(int line, string key, string newSource)
        {
            string newPathSource;
            string rMessage, iMessage;

            if (line < 0 || line > dataGrid.Items.Count - 1)
            {
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary,
                    StringTable.MTVItemInvalidIndex);

                return;
            }

            string path = Paths.ImagesPath;
            // A relative source is appended to the image library path as is, so "pump.png" becomes
            // the library path followed by "pump.png". A rooted source is accepted only if it
            // contains the library path anywhere in it.
            if (!Path.IsPathRooted(newSource))
            {
                newPathSource = path + newSource;
            }
            else if (newSource.Contains(path))
            {
                newPathSource = newSource;
            }
            else
            {
                var content = string.Format(StringTable.GBitmap_Error_ImageLibraryNotFound, newSource);
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, content);
                return;
            }

            string[] imgExtensions =
                {
                    ".BMP",
                    ".GIF",
                    ".ICO",
                    ".JPG", ".JPEG", ".JPE", ".JFIF",
                    ".PNG", ".TIF", ".TIFF"
                }; //validator of extensions
            // Upper-casing the extension makes the check case-insensitive, so "photo.png" and
            // "PHOTO.PNG" both pass. A file with no extension yields an empty string, which is
            // never in the list.
            if (!imgExtensions.Contains(Path.GetExtension(newPathSource).ToUpper()))
            {
                rMessage =
                    string.Format(StringTable.GBitmap_Error_InvalidExtension,
                        newPathSource); //Exception for invalid format sources
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, rMessage);
                return;
            }

            // The existence check runs after the path is built and the extension is checked, so
            // each rejection is logged with the resolved full path.
            if (!File.Exists(newPathSource)) //new source is check if exists and if have the proper extension
            {
                iMessage = string.Format(StringTable.GBitmap_Error_ImageNotExist, newPathSource);
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, iMessage);
                return;
            }

            MultiTagViewerRow containerRow = dataGrid.Items[line] as MultiTagViewerRow;
            // ContainerFromItem returns null when the row has no generated container, for example
            // when it is scrolled out of a virtualized grid. In that case the change is dropped
            // without a log entry.
            DataGridRow DataGridRow = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromItem(containerRow);
            if (DataGridRow == null)
            {
                return;
            }

            DataGridCellsPresenter DataGridCellsPresenter = WPFHelper.FindVisualChild<DataGridCellsPresenter>(DataGridRow);
            // Cells of a freshly generated row may not be in the visual tree yet. Forcing a layout
            // pass builds them so the second search can find the presenter.
            if (DataGridCellsPresenter == null)
            {
                dataGrid.UpdateLayout();
                DataGridCellsPresenter = WPFHelper.FindVisualChild<DataGridCellsPresenter>(DataGridRow);
            }

            // Every column whose Path equals the key is updated, not just the first. The cell
            // index is the column's position in ColumnsFields, so it assumes the grid's columns
            // are in the same order.
            var _imageItem = from i
                    in Config.ColumnsFields.Where(a => a.Path.Equals(key))
                select i;

            foreach (MultiTagViewerItem item in _imageItem.ToList())
            {
                DataGridCell DataGridCell =
                    Mock.ContainerFromIndex(DataGridCellsPresenter.ItemContainerGenerator,
                        Config.ColumnsFields.IndexOf(item), true) as DataGridCell;
                if (DataGridCell == null)
                {
                    continue;
                }

                Image image = WPFHelper.FindVisualChild<Image>(DataGridCell);

                if (image == null)
                {
                    continue;
                }

                // The URI must be set between BeginInit and EndInit. EndInit starts loading the
                // file.
                BitmapImage y;
                y = new BitmapImage();
                y.BeginInit();
                y.UriSource = new Uri(newPathSource);
                y.EndInit();
                image.Source = y;
                // The flag is set only when at least one cell actually received a new image.
                containerRow.HasItemChangedByScript = true;
            }
        }

        /// <summary>
        /// Get the column item by its Path
        /// </summary>
        /// <param name="key">Path of the column to look for</param> 
        /// <returns> The first matching column item, or null </returns>
        private MultiTagViewerItem GetColumnsFieldsByKey(string key)
        {
            // Only the first column whose Path matches the key is used. When none matches, null
            // is returned, IndexOf gives -1, and the caller gets no cell.
            var itemsSource = Config.ColumnsFields.Cast<MultiTagViewerItem>()
                .Where(multiTagViewerItem => multiTagViewerItem.Path.Equals(key));

            if (itemsSource.Count() > 0)
            {
                return itemsSource.ElementAt(0);
            }

            return null;
        }


        /// <summary>
        /// Change the value line of MultiTagViewer
        /// </summary>
        /// <param name="line">Change value line in the Collection</param>
        /// <param name="key">Key to change, It uses the provided to ColumnsFields</param>
        /// <param name="color">New Background color to the Value</param>
        public void ChangeBackground(int line, string key, string color)
        {
            if (line < 0 || line > dataGrid.Items.Count - 1)
            {
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.MTVItemInvalidIndex);

                return;
            }

            MultiTagViewerRow containerRow = dataGrid.Items[line] as MultiTagViewerRow;
            DataGridRow DataGridRow = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromItem(containerRow);
            if (DataGridRow == null)
            {
                return;
            }

            DataGridCellsPresenter DataGridCellsPresenter = WPFHelper.FindVisualChild<DataGridCellsPresenter>(DataGridRow);
            if (DataGridCellsPresenter == null)
            {
                dataGrid.UpdateLayout();
                DataGridCellsPresenter = WPFHelper.FindVisualChild<DataGridCellsPresenter>(DataGridRow);
            }

            // A key that matches no column reaches the null-target check below and returns without
            // logging.
            int columnindex = Config.ColumnsFields.IndexOf(GetColumnsFieldsByKey(key));
            DataGridCell target = (Mock.ContainerFromIndex(DataGridCellsPresenter.ItemContainerGenerator, columnindex, true) as
                    DataGridCell);
            if (target == null)
            {
                return;
            }

            // The colour is parsed as given first, which accepts names such as "Red" and
            // "#FF0000". If that fails, a leading "#" is added, so a bare hex value like "FF0000"
            // also works. Only the second failure is logged.
            Color y;
            try
            {
                y = (Color)ColorConverter.ConvertFromString(color);
            }
            catch
            {
                try
                {
                    y = (Color)ColorConverter.ConvertFromString("#" + color);
                }
                catch (Exception ex)
                {
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, ex.Message, ex);
                    return;
                }
            }

            // A single brush is shared by the cell and the control inside it.
            SolidColorBrush sine = new SolidColorBrush(y);
            target.Background = sine;

            Control t = FindDescendantControl(target);
            if (t == null)
            {
                return;
            }

            // A CheckBox fills only part of the cell, so the colour goes to its parent Grid
            // instead. Comparing brush strings skips assignments that would not change the colour.
            CheckBox r = t as CheckBox;
            if (r != null)
            {
                Grid s = r.Parent as Grid;
                //Next condition to check if both brush are the same
                if (s != null && s.Background?.ToString() != sine.ToString())
                {
                    s.Background = sine;
                }
            }
            // Next Validation For verificate if target are a Button or a TextBox to change backgroud color
            else if (t.Background.ToString() != sine.ToString())
            {
                t.Background = sine;
            }

            containerRow.HasItemChangedByScript = true;
        }

        /// <summary>
        /// Only the first child at each level is followed, depth first. The search returns the
        /// first Button, TextBox or CheckBox found, or null when a branch ends without one.
        /// </summary>
        private static Control FindDescendantControl(object container)
        {
            if (container == null || VisualTreeHelper.GetChildrenCount((DependencyObject)container) <= 0)
            {
                return null;
            }

            DependencyObject child = VisualTreeHelper.GetChild((DependencyObject)container, 0);

            Button buttonChild = child as Button;
            if (buttonChild != null)
            {
                return buttonChild;
            }

            TextBox textBoxChild = child as TextBox;
            if (textBoxChild != null)
            {
                return textBoxChild;
            }

            CheckBox checkBoxChild = child as CheckBox;
            if (checkBoxChild != null)
            {
                return checkBoxChild;
            }

            return FindDescendantControl(child);
        }

        /// <summary>
        /// Gets the index key of this object type
        /// </summary>
        public override string getIndex()
        {
            return "multitagviewer";
        }

        public DataGrid GetPreviewObject()
        {
            // Reading Component is done only for its side effect, so the grid exists before it is
            // returned.
            _ = this.Component;

            return dataGrid;
        }
    }
}
