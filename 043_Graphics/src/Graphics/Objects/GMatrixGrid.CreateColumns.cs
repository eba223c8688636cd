/*
 * Rebuilds the grid's columns and rows for the current tag. At runtime it resolves the tag to an
 * expression, fills cells from live data and sets the navigation buttons by row count. Outside
 * runtime it builds the grid from the data source expression. Both paths share cellItems as the
 * ItemsSource, and each column then gets a custom cell template. BeginInit and EndInit bracket the
 * whole rebuild, so the early return also calls EndInit.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel.Tag;
using ServiceCommonTypes;
using WPFHelpers;

namespace Graphics.Objects;

#region Class

public partial class GMatrixGrid
{
    #region Public methods

    /// <summary>
    ///     Create visible columns
    /// </summary>
    public void CreateColumns()
    {
        // ItemsSource is detached before the columns are cleared and is reattached only after the
        // grid has been rebuilt.
        dataGrid.BeginInit();
        dataGrid.ItemsSource = null;
        dataGrid.Columns.Clear();

        // With no tag, the cells are emptied, the init bracket is closed and the panel is hidden
        // before returning.
        if (string.IsNullOrEmpty(CurrentTagName))
        {
            cellItems?.Clear();
            dataGrid.EndInit();
            SetPanelVisible(false);
            return;
        }

        if (cellItems == null)
            cellItems = new ObservableCollection<CellHelper>();

        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
            if (IsSubscribed) // Se o componente nao esta subscribed e voltar para subscribed ele cria uma copia e aparece duas vezes na tela
            {
                var expression = string.Empty;

                // A name starting with '#' is resolved through ResolveTagReference, and any other
                // name is used unchanged. An empty result skips the build.
                if (CurrentTagName.StartsWith('#'.ToString()))
                    expression = ResolveTagReference(CurrentTagName, true);
                else
                    expression = CurrentTagName;

                if (!string.IsNullOrEmpty(expression))
                {
                    BuildGrid2(expression);

                    UpdateFromDataSource(expression);

                    // The size returned for argument 2 is used as the row count that drives panel
                    // visibility and the buttons.
                    var rowCount = ViewerTagManager.GetTagSize(expression, 2);

                    if (rowCount > 0)
                    {
                        SetPanelVisible(true);

                        // First and Before are always disabled. Next and Last are enabled only
                        // when more than one row exists. For example, rowCount 1 disables all
                        // four, and rowCount 5 enables only Next and Last. Other buttons are left
                        // untouched.
                        foreach (var button in WPFHelpers.MockHelper.Mock.FindAllVisualChild<Button>(toolbarPanel))
                        {
                            var name = button.Name;
                            if (name == "btnFirst")
                                button.IsEnabled = false;
                            else if (name == "btnBefore")
                                button.IsEnabled = false;
                            else if (name == "btnNext" && rowCount == 1)
                                button.IsEnabled = false;
                            else if (name == "btnLast" && rowCount == 1)
                                button.IsEnabled = false;
                            else if (name == "btnNext" && rowCount != 1)
                                button.IsEnabled = true;
                            else if (name == "btnLast" && rowCount != 1)
                                button.IsEnabled = true;
                        }
                    }
                    else
                    {
                        SetPanelVisible(false);
                    }
                }
            }
        }
        else
        {
            // An expression without a leading '@' or '#' gets '@' prepended, so "Tank1" becomes
            // "@Tank1".
            var expression = DataSource.Expression;

            if (!DataSource.Expression.StartsWith('@'.ToString()) &&
                !DataSource.Expression.StartsWith('#'.ToString()))
                expression = "@" + expression;

            BuildGrid(expression);
            SetPanelVisible(false);
        }

        dataGrid.ItemsSource = cellItems;

        // Each cell's template is a Grid bound to the cell's own Background, wrapping a vertically
        // centred ContentPresenter, so the cell keeps its colouring under the replaced template.
        foreach (var column in dataGrid.Columns)
        {
            var t = new ControlTemplate(typeof(DataGridCell));
            var f = new FrameworkElementFactory(typeof(ContentPresenter));
            f.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            var gridf = new FrameworkElementFactory(typeof(Grid));
            gridf.SetBinding(Panel.BackgroundProperty,
                new Binding
                {
                    RelativeSource = RelativeSource.TemplatedParent,
                    Path = new PropertyPath("Background")
                });
            gridf.AppendChild(f);

            t.VisualTree = gridf;
            var st = new Style(typeof(DataGridCell));
            st.Setters.Add(new Setter(Control.TemplateProperty, t));

            column.CellStyle = st;
        }

        dataGrid.EndInit();
    }

    #endregion
}

#endregion
