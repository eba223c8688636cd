/*
 * Builds the whole redundancy server window in code: it sets the title and size, adds
 * window-scoped styles, builds a nested grid of status indicators, port and folder fields, action
 * buttons and a log DataGrid, and makes that grid the window content. Most controls get their
 * values through bindings to paths on the inherited data context, such as Status, RedundancyPort
 * and LogItems; the two server indicator rows are only named. References to six interactive
 * controls are captured while the tree is built, and their events are wired to window handlers
 * once it exists. Last, every named element is registered in a new NameScope attached to the
 * window.
 */
using System;
using System.IO;
using System.Linq;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Interactivity;
using Avalonia.Styling;
using RedundancyLORVOTIX.Avalonia;

using ConfigSuite;
using ConfigSuite.Internationalization;

namespace RedundancyLORVOTIX.Avalonia
{
    public partial class RedundancyServerWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Static builder that receives the window as an untyped root and fills it in place; it
        /// returns nothing, and the window is only usable by name lookup after the final NameScope
        /// step has run.
        /// </summary>
        private static void PopulateLayout(object serviceProvider, object root)
        {
            // The cast throws InvalidCastException if root is anything other than a
            // RedundancyServerWindow, so this builder cannot be reused for other window types.
            RedundancyServerWindow window = (RedundancyServerWindow)root;
            // The title comes from the localized StringTable, so it follows the current UI culture
            // rather than a fixed literal.
            window.Title = StringTable.Main_ProjectSettings_Redundancy_Title;
            // Initial size of 525 by 500; the star-height last row of the main grid absorbs any
            // extra height, so the log grid is what grows or shrinks when the window is resized.
            window.Height = 500;
            window.Width = 525;

            #region Styles
            // Styles
            window.Styles.Add(new Style(x => x.OfType<Window>()) {
                Setters =
                {
                    new Setter(TemplatedControl.FontFamilyProperty, new FontFamily("Segoe UI")),
                    new Setter(TemplatedControl.FontSizeProperty, (double)12),
                }
            });
            // Selectors.Or applies one flat look to both plain and toggle buttons: a 1-pixel black
            // border, square corners and a light gray background.
            window.Styles.Add(new Style(x => Selectors.Or(x.OfType<Button>(), x.OfType<ToggleButton>())) {
                Setters =
                {
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1,1,1,1)),
                    new Setter(TemplatedControl.BorderBrushProperty, new ImmutableSolidColorBrush(0xFF000000)),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(0,0,0,0)),
                    new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0xFFDDDDDD)),
                }
            });
            // On hover the style reaches into each button template and recolours its
            // ContentPresenter rather than the button itself, giving a light blue fill with a dark
            // blue edge.
            window.Styles.Add(new Style(x => Selectors.Or(x.OfType<Button>().Class(":pointerover").Template().OfType<ContentPresenter>(),
                                                           x.OfType<ToggleButton>().Class(":pointerover").Template().OfType<ContentPresenter>()))
            {
                // Only background and border are set here; the foreground is left to whatever else
                // applies, unlike the checked style below.
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, new ImmutableSolidColorBrush(0xFFADD8E6)),
                    new Setter(ContentPresenter.BorderBrushProperty, new ImmutableSolidColorBrush(0xFF00008B))
                }
            });
            // A checked toggle button reuses the hover colours on its template presenter and also
            // forces black text, so the Run/Stop button looks pressed while its Toggle source is
            // true.
            window.Styles.Add(new Style(x => x.OfType<ToggleButton>().Class(":checked").Template().OfType<ContentPresenter>()) {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, new ImmutableSolidColorBrush(0xFFADD8E6)),
                    new Setter(ContentPresenter.BorderBrushProperty, new ImmutableSolidColorBrush(0xFF00008B)),
                    new Setter(ContentPresenter.ForegroundProperty, new ImmutableSolidColorBrush(0xFF000000)),
                }
            });
            // Text boxes get square corners and a thin light gray border, matching the flat button
            // style.
            window.Styles.Add(new Style(x => x.OfType<TextBox>()) {
                Setters =
                {  
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(0,0,0,0)),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1,1,1,1)),
                    new Setter(TemplatedControl.BorderBrushProperty, new ImmutableSolidColorBrush(0xFFDDDDDD)),
                }
            });
            // While a text box is focused, its own border thickness is zeroed and the next style
            // draws the focus edge on the template's Border, so the focused outline is a 1-pixel
            // blue line.
            window.Styles.Add(new Style(x => x.OfType<TextBox>().Class(":focus")) { Setters = { new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0,0,0,0)), } });
            // Targets the Border inside the focused TextBox template directly, which is where the
            // blue 1-pixel outline is applied.
            window.Styles.Add(new Style(x => x.OfType<TextBox>().Class(":focus").Template().OfType<Border>()) {
                Setters =
                {
                    new Setter(Border.BorderBrushProperty, new ImmutableSolidColorBrush(0xFF0000FF)),
                    new Setter(Border.BorderThicknessProperty, new Thickness(1,1,1,1))
                }
            });
            // Label bouton
            window.Styles.Add(new Style(x => x.OfType<Label>()) {
                Setters =
                {
                    new Setter(TemplatedControl.FontSizeProperty, (double)12),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1,1,1,1)),
                    new Setter(TemplatedControl.BorderBrushProperty, new ImmutableSolidColorBrush(0xFF808080)),
                }
            });

            // Log column headers are left-aligned with small padding, so the header text lines up
            // with the left-aligned cell text.
            window.Styles.Add(new Style(x => x.OfType<DataGridColumnHeader>()) {
                Setters =
                {
                    new Setter(TemplatedControl.FontSizeProperty, (double)12),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(5,2,5,2)),
                    new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Left),
                }
            });
            #endregion

            // These locals are assigned inside the object initializer below through parenthesized
            // assignment expressions, so that the event handlers can be attached after the whole
            // tree exists.
            ToggleButton runStopBtn;
            Button changeRedundancyButton;
            Button changeLoggerButton;
            Button downloadBtn;
            Button startViewerBtn;
            MenuItem clearMenuItem;

            // Main layout: columns are auto-width labels, a star-width field column and auto-width
            // "..." buttons; rows 0 to 5 size to content and row 6 takes the remaining height for
            // the log. Row 0 has no children, so it collapses to zero height.
            Grid gridMain = new Grid()
            {
                Margin = new Thickness(5, 10, 5, 10),
                RowDefinitions = new RowDefinitions() { new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) }, // 0
                                                        new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) }, // 1
                                                        new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) }, // 2
                                                        new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) }, // 3
                                                        new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) }, // 4
                                                        new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) }, // 5
                                                        new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) }, }, // 6
                ColumnDefinitions = new ColumnDefinitions() { new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) },     // 0
                                                              new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) },     // 1
                                                              new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) } },   // 2
                Children =
                {
                    new Grid()
                    {
                        // Status strip in row 1 spanning all three main columns; its own first
                        // column is auto-width and its other two columns split the rest equally.
                        [Grid.RowProperty] = 1,
                        [Grid.ColumnSpanProperty] = 3,
                        Margin = new Thickness(3,3,3,3),
                        RowDefinitions = new RowDefinitions() { new RowDefinition(),   // 0
                                                                new RowDefinition() }, // 1
                        ColumnDefinitions = new ColumnDefinitions() { new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) },     // 0
                                                                      new ColumnDefinition(),     // 1
                                                                      new ColumnDefinition() },   // 2
                        Children =
                        {
                            new StackPanel()
                            {
                                // Status indicator cell; its row and column are set explicitly,
                                // while the toggle button and info grid rely on the default row 0.
                                [Grid.RowProperty] = 0,
                                [Grid.ColumnProperty] = 0,
                                Orientation = Orientation.Horizontal,
                                Children =
                                {
                                    new StackPanel()
                                    {
                                        // The fixed width of 115 keeps the auto-width first column
                                        // of the status strip the same width whatever the status
                                        // text is, so the Run/Stop button does not shift as the
                                        // text changes.
                                        Orientation = Orientation.Horizontal,
                                        Width = 115,
                                        Children =
                                        {
                                            new Ellipse()
                                            {
                                                // Both the ellipse fill and the text beside it bind
                                                // to the same Status path on the data context. The
                                                // toggle button's IsChecked binding is OneWay, so
                                                // the source's Toggle value drives the checked
                                                // state, and the click itself goes to
                                                // OnRunStopClick.
                                                Name = "eFlag",
                                                Width = 25,
                                                Height = 25,
                                                VerticalAlignment = VerticalAlignment.Center,
                                                Stroke = new ImmutableSolidColorBrush(0xFF000000),
                                                [!Ellipse.FillProperty] = new Binding() { Path = "Status" },
                                                StrokeThickness = 0.5,
                                                Margin = new Thickness(5,5,5,5)
                                            },
                                            new TextBlock()
                                            {
                                                Name = "lblStatus",
                                                [!TextBlock.TextProperty] = new Binding() { Path = "Status" },
                                                VerticalAlignment = VerticalAlignment.Center,
                                            }
                                        }

                                    },
                                }
                            },
                            (runStopBtn = new ToggleButton()
                            {
                                Name = "btnRunStop",
                                [Grid.ColumnProperty]        = 1,
                                HorizontalContentAlignment   = HorizontalAlignment.Center,
                                VerticalContentAlignment     = VerticalAlignment.Center,
                                [!ToggleButton.ContentProperty] = new Binding() { Path = "ButtonContent" },
                                [!ToggleButton.IsCheckedProperty] = new Binding() { Path = "Toggle", Mode = BindingMode.OneWay },
                                HorizontalAlignment          = HorizontalAlignment.Left,
                                VerticalAlignment            = VerticalAlignment.Center,
                                Width                        = 100,
                                Height                       = 30,
                                
                                Margin                       = new Thickness(5,5,5,5)
                            }),
                            new Grid()
                            {
                                [Grid.ColumnProperty] = 2,
                                Name = "gridInfo",
                                ColumnDefinitions = new ColumnDefinitions() { new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) },     // 0
                                                               new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) },     // 1
                                                               new ColumnDefinition() },   // 2
                                RowDefinitions = new RowDefinitions() { new RowDefinition(),  // 0
                                                                   new RowDefinition() } , // 1
                                Children =
                                {
                                    new Ellipse()
                                    {
                                        // The two server rows carry no bindings: each ellipse
                                        // starts red and each value TextBlock starts empty. They
                                        // are named (elServer1/2, tbServer1/2) so that other code
                                        // can reach them through the name scope registered at the
                                        // end.
                                        Name = "elServer1",
                                        [Grid.ColumnProperty]         = 0,
                                        [Grid.RowProperty]            = 0,
                                        Fill                          = new ImmutableSolidColorBrush(0xFFFF0000),
                                        Height                        = 10,
                                        Width                         = 10
                                    },
                                    new TextBlock()
                                    {
                                        [Grid.ColumnProperty]      = 1,
                                        [Grid.RowProperty]         = 0,
                                        Text                       = $"{StringTable.RedundancyServer_Server1}",
                                        Margin                     = new Thickness(2,0,2,0),
                                    },
                                    new TextBlock()
                                    {
                                        Name = "tbServer1",
                                        [Grid.ColumnProperty]      = 2,
                                        [Grid.RowProperty]         = 0,
                                    },
                                    new Ellipse()
                                    {
                                        Name = "elServer2",
                                        [Grid.ColumnProperty]         = 0,
                                        [Grid.RowProperty]            = 1,
                                        Fill                          = new ImmutableSolidColorBrush(0xFFFF0000),
                                        Height                        = 10,
                                        Width                         = 10
                                    },
                                    new TextBlock()
                                    {
                                        [Grid.ColumnProperty]      = 1,
                                        [Grid.RowProperty]         = 1,
                                        Text                       = $"{StringTable.RedundancyServer_Server2}",
                                        Margin                     = new Thickness(2,0,2,0),
                                    },
                                    new TextBlock()
                                    {
                                        Name = "tbServer2",
                                        [Grid.ColumnProperty]      = 2,
                                        [Grid.RowProperty]         = 1,
                                    }
                                }
                            },
                        },
                    },
                    new TextBlock()
                    {
                        [Grid.RowProperty]    = 2,
                        [Grid.ColumnProperty] = 0,
                        Text                  = $"{StringTable.Redundancy_Port}",
                        Margin                = new Thickness(2,2,2,2),
                        VerticalAlignment     = VerticalAlignment.Center,
                    },
                    new TextBox()
                    {
                        Name = "txtRedundancyPort",
                        [Grid.RowProperty]    = 2,
                        [Grid.ColumnProperty] = 1,
                        Margin                = new Thickness(2,2,2,2),
                        Height                = 25,
                        VerticalContentAlignment = VerticalAlignment.Center,
                        [!TextBox.TextProperty] = new Binding("RedundancyPort"),
                    },
                    new TextBlock()
                    {
                        [Grid.RowProperty]    = 3,
                        [Grid.ColumnProperty] = 0,
                        Text                  = $"{StringTable.Redundancy_ProjectFolder}",
                        Margin                = new Thickness(2,2,2,2),
                        VerticalAlignment     = VerticalAlignment.Center,
                    },
                    new TextBox()
                    {
                        Name = "txtProjectPath",
                        [Grid.RowProperty]    = 3,
                        [Grid.ColumnProperty] = 1,
                        Height                = 25,
                        [!TextBox.TextProperty] = new Binding("RedundancyProjectsPath") { Mode = BindingMode.TwoWay },
                        Margin                = new Thickness(2,2,2,2),
                        VerticalContentAlignment = VerticalAlignment.Center
                    },
                    (changeRedundancyButton = new Button()
                    {
                        Name = "btnChangeProjectFolder",
                        Content = "...",
                        [Grid.RowProperty]    = 3,
                        [Grid.ColumnProperty] = 2,
                        Width = 25,
                        Height = 25,
                        Margin = new Thickness(2, 2, 2, 2),
                        Tag = "0",
                    }),
                    new TextBlock()
                    {
                        [Grid.RowProperty]    = 4,
                        [Grid.ColumnProperty] = 0,
                        Text                  = $"{StringTable.Redundancy_LoggerFolder}",
                        Margin                = new Thickness(2,2,2,2),
                        VerticalAlignment     = VerticalAlignment.Center,
                    },
                    new TextBox()
                    {
                        Name = "txtLoggerPath",
                        [Grid.RowProperty]    = 4,
                        [Grid.ColumnProperty] = 1,
                        Height                = 25,
                        [!TextBox.TextProperty] = new Binding("RedundancyLoggerPath") { Mode = BindingMode.TwoWay },
                        Margin                = new Thickness(2,2,2,2),
                        VerticalContentAlignment = VerticalAlignment.Center
                    },
                    (changeLoggerButton = new Button()
                    {
                        Name = "btnChangeLoggerFolder",
                        Content = "...",
                        [Grid.RowProperty]    = 4,
                        [Grid.ColumnProperty] = 2,
                        Width = 25,
                        Height = 25,
                        Margin = new Thickness(2, 2, 2, 2),
                        Tag = "1",
                    }),
                    new Border()
                    {
                        [Grid.RowProperty]    = 5,
                        [Grid.ColumnSpanProperty] =3,
                        Margin = new Thickness(0,15,0,15),
                        BorderThickness = new Thickness(1,1,1,1),
                        BorderBrush = new ImmutableSolidColorBrush(0xFFA9A9A9),
                        Child = new StackPanel()
                        {
                            Name = "spButtons",
                            Margin = new Thickness(0,10,0,10),
                            Orientation = Orientation.Horizontal,
                            HorizontalAlignment = HorizontalAlignment.Center,
                            Children =
                            {
                                (downloadBtn = new Button()
                                {
                                    Name = "btnDownload",
                                    Content = $"{StringTable.RedundancyServer_DownloadApp}",
                                    Margin = new Thickness(15,0,15,0),
                                    Padding = new Thickness(5, 5, 5, 5),
                                    HorizontalAlignment = HorizontalAlignment.Stretch
                                }),
                                (startViewerBtn = new Button()
                                {
                                    Content = $"{StringTable.RedundancyServer_StartViewer}",
                                    Padding = new Thickness(5, 5, 5, 5),
                                    HorizontalAlignment = HorizontalAlignment.Stretch
                                }),
                            }
                        },
                    },
                    new Grid()
                    {
                        [Grid.RowProperty]    = 6,
                        [Grid.ColumnSpanProperty]    = 3,
                        MinHeight = 70,
                        MinWidth = 400,
                        Children =
                        {
                            new DataGrid()
                            {
                                // Read-only log view bound to LogItems; each item must expose
                                // Message and Timestamp for the two columns. Sorting is off, so
                                // rows stay in the order of the source collection, while users may
                                // still resize columns. The Clear item in its context menu is
                                // wired to OnClearLogClick below.
                                Name = "dgLogger",
                                IsReadOnly = true,
                                GridLinesVisibility = DataGridGridLinesVisibility.All,
                                CanUserSortColumns = false,
                                CanUserResizeColumns = true,
                                [!DataGrid.ItemsSourceProperty] = new Binding("LogItems"),
                                Columns =
                                {
                                    new DataGridTextColumn()
                                    {
                                        // Column headers are localized strings; interpolating a
                                        // single value just yields its string form, so the headers
                                        // read exactly as the StringTable entries do.
                                        Header = $"{StringTable.Redundancy_Message}",
                                        Binding = new Binding("Message"),
                                    },
                                    new DataGridTextColumn()
                                    {
                                        Header = $"{StringTable.Redundancy_DateTime}",
                                        Binding = new Binding("Timestamp"),
                                    },
                                },
                                ContextMenu = new ContextMenu()
                                {
                                    Items =
                                    {
                                        (clearMenuItem = new MenuItem()
                                        {
                                            Header = $"{StringTable.Redundancy_Clear}",
                                            FontSize = 12,
                                        }),
                                    }
                                }
                            },
                        }
                    },
                }
            };
            // The content must be assigned before the name scope loop, because that loop walks the
            // window's logical descendants, which only include the grid once it is the window
            // content.
            window.Content = gridMain;

            // Handlers are attached here, after construction, using the references captured in the
            // initializer; attaching them inside the initializer was not possible without those
            // locals.
            runStopBtn.Click += window.OnRunStopClick;
            // Both "..." folder buttons share one handler; apart from their name and grid row, the
            // only difference between them is their Tag, "0" for the project folder and "1" for
            // the logger folder.
            changeRedundancyButton.Click += window.btnChange_ClickAsync;
            // Same handler as the project folder button; the logger button is told apart by its
            // Tag of "1".
            changeLoggerButton.Click += window.btnChange_ClickAsync;
            // The download button is the left one in the bordered row 5 panel.
            downloadBtn.Click += window.OnDownloadClick;
            // The viewer button has no Name, so it is not registered in the name scope below and
            // can only be reached through this captured reference.
            startViewerBtn.Click += window.OnStartStopClickAsync;
            // The menu item sits inside a ContextMenu rather than the main tree, so it is wired
            // through its captured reference.
            clearMenuItem.Click += window.OnClearLogClick;

            // Controls built in code are not registered in any name scope by default, so one is
            // built here by hand to let lookups by name find them.
            NameScope nameScope = new NameScope();
            // Only StyledElements carry a Name, so the walk filters to them; the sixteen Name
            // values set above are all distinct, which keeps Register from seeing a name twice.
            foreach (StyledElement element in window.GetLogicalDescendants().OfType<StyledElement>())
            {
                // Unnamed elements, such as the label TextBlocks and the viewer button, are
                // skipped, so only the explicitly named controls become findable.
                if (element.Name != null)
                {
                    // Each name is registered against the element that carries it, in logical-tree
                    // order.
                    nameScope.Register(element.Name, element);
                }
            }
            // Attaching the scope to the window makes it the scope that name lookups inside this
            // window resolve against.
            NameScope.SetNameScope(window, nameScope);
            // Completing the scope marks registration as finished, so it must come after the loop;
            // further registrations into this scope are rejected afterwards.
            nameScope.Complete();
        }
    }
}
