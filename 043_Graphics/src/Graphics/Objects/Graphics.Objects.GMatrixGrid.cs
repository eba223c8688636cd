/*
 * Builds the on-screen component for a matrix grid: a four-row WPF Grid holding a DataGrid inside
 * a StackPanel, with a horizontal navigation toolbar of first, previous, depth box, next and last
 * controls below it. CreateComponent sends the DataGrid's mouse, edit, selection and key events
 * and the toolbar's clicks to handlers in the rest of the class. It sizes cells from cellAutoSize,
 * rowHeight and _columnWidth, and sets addressing flags on dataSource. The dataGrid field is
 * created only when null and reused after that, so it is detached from any earlier parent before
 * it is re-added. SetPanelVisible depends on toolbarPanel, which CreateComponent assigns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, IEventHandler, Properties.INumberOfDecimals
    {
        /// <summary>
        /// CreateComponent
        /// </summary>
        /// <returns></returns>
        protected override FrameworkElement CreateComponent()
        {
            grid = new Grid();

            grid.Background = Brushes.Transparent;

            // The rows are a 5px spacer, a star row where the table takes the remaining height,
            // another 5px spacer, and an auto row sized to the toolbar. The stack panel goes into
            // row 1 and the toolbar into row 3.
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(5) });

            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.0, GridUnitType.Star) });

            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(5) });

            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.0, GridUnitType.Auto) });

            // The DataGrid is built only on the first call. Its keyed resources and read-only
            // state are kept from that call, while the settings after this block are applied again
            // on every call.
            if (dataGrid == null)
            {
                dataGrid = new DataGrid();

                dataGrid.EnableColumnVirtualization = true;

                dataGrid.EnableRowVirtualization = true;

                dataGrid.Resources = new ResourceDictionary();

                Style textBlockStyle = new Style(typeof(TextBlock));

                Setter setter = new Setter(FrameworkElement.MarginProperty, 0);

                textBlockStyle.Setters.Add(setter);

                // These styles are stored under explicit keys, so they reach only elements that
                // reference them by key, not every TextBlock, TextBox or Button in the grid.
                dataGrid.Resources.Add("TextBlockMargin", textBlockStyle);

                Style textBoxStyle = new Style(typeof(TextBox));

                setter = new Setter(FrameworkElement.MarginProperty, 0);

                textBoxStyle.Setters.Add(setter);

                dataGrid.Resources.Add("TextBoxMargin", textBoxStyle);

                Style buttonStyle = new Style(typeof(Button));

                setter = new Setter(FrameworkElement.MarginProperty, 0);

                buttonStyle.Setters.Add(setter);

                dataGrid.Resources.Add("ButtonMargin", buttonStyle);

                // Cells can be edited only at runtime, and only when inputEnable is true. Outside
                // runtime the grid is always read-only.
                dataGrid.IsReadOnly = (ConfigSuite.RuntimeConfiguration.Program.IsRuntime ? !inputEnable.Value : true);
            }

            dataGrid.DataContext = this;

            dataGrid.AutoGenerateColumns = false;

            dataGrid.SelectionMode = DataGridSelectionMode.Single;

            dataGrid.PreviewMouseUp += new MouseButtonEventHandler(OnGridMouseDown);

            dataGrid.CellEditEnding += new EventHandler<DataGridCellEditEndingEventArgs>(OnCellEditEnding);

            dataGrid.SelectedCellsChanged += new SelectedCellsChangedEventHandler(OnSelectedCellsChanged);

            dataGrid.PreviewKeyUp += new KeyEventHandler(HandleGridPreviewKeyUp);

            dataGrid.RowHeaderWidth = 20.0;

            dataGrid.FontFamily = _font.GetFontFamily();

            _font.Load(dataGrid);

            dataGrid.Margin = new Thickness(0);

            dataGrid.VerticalAlignment = VerticalAlignment.Stretch;

            dataGrid.SelectionUnit = DataGridSelectionUnit.Cell;

            // With auto size, a NaN RowHeight lets each row fit its content and columns fit their
            // cells. Otherwise every row and column gets the fixed rowHeight and _columnWidth
            // values.
            if (cellAutoSize.Value)
            {
                dataGrid.RowHeight = Double.NaN;

                dataGrid.ColumnWidth = DataGridLength.SizeToCells;
            }
            else
            {
                dataGrid.RowHeight = rowHeight.Value;

                dataGrid.ColumnWidth = _columnWidth.Value;
            }

            Panel stackPanel = new StackPanel();

            stackPanel.VerticalAlignment = VerticalAlignment.Stretch;

            stackPanel.Margin = new Thickness(0);

            // A WPF element can have only one logical parent. When dataGrid is reused, adding it
            // to the new stack panel while the old panel still holds it would throw, so it is
            // removed from the old panel first.
            Panel previousPanel = dataGrid.Parent as Panel;

            if (previousPanel != null)
            {
                previousPanel.Children.Remove(dataGrid);
            }

            stackPanel.Children.Add(dataGrid);

            Button btnFirst = new Button()
            {
                Content = "|<<",
                Name = "btnFirst",
                VerticalAlignment = VerticalAlignment.Center,
                Width = 30,
                Height = 22,
                Margin = new Thickness(0),
                VerticalContentAlignment = VerticalAlignment.Center
            };

            Button btnBefore = new Button()
            {
                Content = "<",
                Name = "btnBefore",
                VerticalAlignment = VerticalAlignment.Center,
                Width = 25,
                Height = 22,
                Margin = new Thickness(2, 0, 2, 0),
                VerticalContentAlignment = VerticalAlignment.Center
            };

            // The text box starts at "0" and shows the current depth index. Its KeyUp event goes
            // to OnDepthTextKeyDown, while the four buttons step that index through their click
            // handlers.
            TextBox txtZIndex = new TextBox()
            {
                Text = "0",
                Name = "txtZIndex",
                VerticalAlignment = VerticalAlignment.Center,
                Width = 35,
                Height = 22,
                Margin = new Thickness(0),
                TextAlignment = TextAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center
            };

            Button btnNext = new Button()
            {
                Content = ">",
                Name = "btnNext",
                VerticalAlignment = VerticalAlignment.Center,
                Width = 25,
                Height = 22,
                Margin = new Thickness(2, 0, 2, 0),
                VerticalContentAlignment = VerticalAlignment.Center
            };

            Button btnLast = new Button()
            {
                Content = ">>|",
                Name = "btnLast",
                VerticalAlignment = VerticalAlignment.Center,
                Width = 30,
                Height = 22,
                Margin = new Thickness(0),
                VerticalContentAlignment = VerticalAlignment.Center
            };

            btnFirst.Click += new RoutedEventHandler(OnFirstClick);

            btnBefore.Click += new RoutedEventHandler(OnBeforeClick);

            btnNext.Click += new RoutedEventHandler(OnNextClick);

            btnLast.Click += new RoutedEventHandler(OnLastClick);

            txtZIndex.KeyUp += new KeyEventHandler(OnDepthTextKeyDown);

            toolbarPanel = new StackPanel()
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Center
            };

            toolbarPanel.Children.Add(btnFirst);

            toolbarPanel.Children.Add(btnBefore);

            toolbarPanel.Children.Add(txtZIndex);

            toolbarPanel.Children.Add(btnNext);

            toolbarPanel.Children.Add(btnLast);

            // Outside runtime, the navigation controls stay disabled unless the object is
            // subscribed. At runtime they are always enabled.
            if (!IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                btnFirst.IsEnabled = false;

                btnBefore.IsEnabled = false;

                btnNext.IsEnabled = false;

                btnLast.IsEnabled = false;

                txtZIndex.IsEnabled = false;
            }

            grid.Children.Add(stackPanel);

            grid.Children.Add(toolbarPanel);

            Grid.SetRow(stackPanel, 1);

            Grid.SetRow(toolbarPanel, 3);

            // ValidateDataSourceTag runs only after the visual tree and the toolbar exist.
            ValidateDataSourceTag();

            grid.SizeChanged += new SizeChangedEventHandler(OnSizeChanged);

            dataSource.AddressesITag = (false);

            dataSource.CanAddressVectors = true;

            dataSource.AcceptsDataType = (false);

            dataSource.InsertBracketInVectors = false;

            return grid;
        }

        /// <summary>
        /// Collapsing the toolbar and setting its height to 0 lets the auto row 3 shrink to
        /// nothing. Making it visible restores a fixed height of 25, which fits the 22px-high
        /// buttons. toolbarPanel must already have been assigned by CreateComponent.
        /// </summary>
        void SetPanelVisible(bool visible)
        {
            if (visible)
            {
                toolbarPanel.Visibility = Visibility.Visible;

                toolbarPanel.Height = 25;
            }
            else
            {
                toolbarPanel.Visibility = Visibility.Collapsed;

                toolbarPanel.Height = 0;
            }
        }

        /// <summary>
        /// The DataGrid moves the selected cell on key down, so by the time this key-up preview
        /// runs, the selection already shows the new cell. Every key other than the four arrows is
        /// ignored.
        /// </summary>
        void HandleGridPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Right && e.Key != Key.Left && e.Key != Key.Up && e.Key != Key.Down)
            {
                return;
            }

            // With single, cell-level selection, at most one cell is selected here. When no cell
            // is selected, the index expressions are left unchanged.
            if (dataGrid.SelectedCells.Count > 0)
            {
                UpdateIndexExpressions();
            }
        }
    }
}
