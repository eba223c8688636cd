/*
 * Builds the driver view's WPF layout from an XML description and sets up the tag data grid.
 * BuildPanel walks Grid and StackPanel nodes recursively, passes other nodes to
 * XmlHelper.GetXmlElement, and binds password boxes to document properties by index, recording
 * them in passwordBoxesByProperty. LoadGridColumns adds gridTags columns from gridConfiguration
 * elements. AttachSelectionHandlers then hooks ComboBoxSelectionChanged onto combo box cell
 * templates, but only for columns present when it is called.
 */
using Kernel;
using DriverEditor.Objects;
using Editors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Kernel.Helpers;
using System.Windows.Controls.Primitives;
using DriverEditor.Helpers;
using WPFHelpers.Controls;
using Kernel.Helpers.Drivers;
using XmlHelper = DriverEditor.Helpers.XmlHelper;

namespace DriverEditor
{
    /// <summary>
    /// Interaction logic for DriverView.xaml
    /// </summary>
    public partial class DriverView : ScrollViewer, IView
    {
        /// <summary>
        /// Exposes ItemOptions for binding. The setter compares by reference, so notifications fire
        /// only when a different dictionary is assigned, not when the current one is changed in
        /// place. It raises both "DataContext" and "ComboBoxesItemsSource" so bindings on either
        /// name refresh.
        /// </summary>
        public Dictionary<IDriverItem, Dictionary<string, List<string>>> ComboBoxesItemsSource
        {
            get => ItemOptions;
            set
            {
                if (value != ItemOptions)
                {
                    ItemOptions = value;
                    OnPropertyChanged("DataContext");
                    OnPropertyChanged("ComboBoxesItemsSource");
                }
            }
        }
        // Traverses the un-formatted xml representation of the document and builds the view
        private Panel BuildPanel(XmlNode node)
        {
            Panel ret;

            // Only "Grid" and "StackPanel" produce configured panels. Any other node name returns
            // an empty StackPanel whose margin and children are never read.
            if (node.Name == "Grid")
            {
                ret = new Grid();

                string rowDefinitions = XmlHelper.GetAttributeValue(node, "Rows");
                if (rowDefinitions != null)
                {
                    // Each comma-separated entry becomes one row. "Auto" sizes to content, an
                    // empty entry gives a default star row, and anything else is a fixed height
                    // from double.Parse, which throws on non-numeric text. For example, "Auto,,30"
                    // yields an auto row, a star row and a 30-unit row.
                    string[] rowDefs = rowDefinitions.Split(",");

                    for (int i = 0; i < rowDefs.Length; i++)
                    {
                        string def = rowDefs[i];

                        if (String.IsNullOrEmpty(def) == false)
                        {
                            if (def == "Auto")
                            {
                                ((Grid)ret).RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
                            }
                            else
                            {
                                ((Grid)ret).RowDefinitions.Add(new RowDefinition() { Height = new GridLength(double.Parse(def)) });
                            }
                        }
                        else
                        {
                            ((Grid)ret).RowDefinitions.Add(new RowDefinition());
                        }
                    }
                }

                string colDefinitions = XmlHelper.GetAttributeValue(node, "Columns");
                if (colDefinitions != null)
                {
                    // Columns follow the same rules as rows. For example, ",Auto" yields a star
                    // column followed by an auto column.
                    string[] colDefs = colDefinitions.Split(",");

                    for (int i = 0; i < colDefs.Length; i++)
                    {
                        string def = colDefs[i];

                        if (String.IsNullOrEmpty(def) == false)
                        {
                            if (def == "Auto")
                            {
                                ((Grid)ret).ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) });
                            }
                            else
                            {
                                ((Grid)ret).ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(double.Parse(def)) });
                            }
                        }
                        else
                        {
                            ((Grid)ret).ColumnDefinitions.Add(new ColumnDefinition());
                        }
                    }
                }
            }
            else if (node.Name == "StackPanel")
            {
                ret = new StackPanel();

                string orient = XmlHelper.GetAttributeValue(node, "Orientation");

                // The comparison ignores case. A missing attribute or any other value leaves the
                // panel vertical.
                if (orient != null && orient.ToUpper() == "HORIZONTAL")
                {
                    ((StackPanel)ret).Orientation = Orientation.Horizontal;
                }
                else
                {
                    ((StackPanel)ret).Orientation = Orientation.Vertical;
                }
            }
            else
            {
                return new StackPanel();
            }

            if (node.Name == "StackPanel" || node.Name == "Grid")
            {
                string margin = XmlHelper.GetAttributeValue(node, "Margin");
                if (margin != null)
                {
                    // The margin string is converted by XmlHelper, so its accepted format is
                    // whatever ConvertStringToThickness supports.
                    ret.Margin = XmlHelper.ConvertStringToThickness(margin);
                }

                // Loop through every node
                foreach (XmlNode n in node.ChildNodes)
                {
                    // Nested Grid and StackPanel children recurse through BuildPanel, so layouts
                    // can nest to any depth. All other nodes go through XmlHelper.GetXmlElement,
                    // and null results are skipped below.
                    var element = n.Name == "Grid" || n.Name == "StackPanel" ? (UIElement)BuildPanel(n) : (UIElement)XmlHelper.GetXmlElement(n);

                    if (element != null)
                    {
                        if (ret is Grid)
                        {
                            string col = XmlHelper.GetAttributeValue(n, "Column");
                            string row = XmlHelper.GetAttributeValue(n, "Row");

                            // Row and Column attributes are only applied when the parent is a
                            // Grid. int.Parse throws if either value is not an integer.
                            if (row != null)
                            {
                                Grid.SetRow(element, int.Parse(row));
                            }
                            if (col != null)
                            {
                                Grid.SetColumn(element, int.Parse(col));
                            }
                        }

                        if (element is PasswordBox)
                        {
                            int nIndex = 0;
                            // PropIndex selects an entry in m_oDocument.PropsDocument. A
                            // non-numeric index leaves the box unbound, and so does an index at or
                            // past Count, because the lookup then yields null.
                            if (int.TryParse(XmlHelper.GetAttributeValue(n, "PropIndex"), out nIndex))
                            {
                                // This retrieves the property using information from the interface to set the property itself
                                Objects.Properties.DriverDocumentProperty bp = m_oDocument.PropsDocument.Count > nIndex ? m_oDocument.PropsDocument[nIndex] : null;

                                // The box is filled from the property's value and keeps the
                                // property in its Tag.
                                if (bp != null)
                                {
                                    ((PasswordBox)element).Password = bp.Value;
                                    ((PasswordBox)element).Tag = bp;

                                    // Several password boxes can share one property, so each
                                    // property maps to a list that is created on first use.
                                    if (passwordBoxesByProperty.ContainsKey(bp) == false)
                                    {
                                        passwordBoxesByProperty.Add(bp, new List<PasswordBox>());
                                    }

                                    List<PasswordBox> lpasswordBoxes = passwordBoxesByProperty[bp];

                                    lpasswordBoxes.Add(element as PasswordBox);

                                    passwordBoxesByProperty[bp] = lpasswordBoxes;
                                }
                            }
                        }

                        // Children are added in document order, which sets stacking order in a
                        // StackPanel.
                        ret.Children.Add(element);
                    }
                }
            }

            return ret;
        }
        
        // Adds the tag grid columns described by the gridConfiguration elements
        private void LoadGridColumns(XmlDocument _doc)
        {
            if (_doc != null)
            {
                // Every gridConfiguration element in the document contributes, and each of its
                // child nodes becomes one column. Calling this again appends another full set of
                // columns.
                var xNodes = _doc.GetElementsByTagName("gridConfiguration");
                foreach (XmlElement xe in xNodes)
                {
                    foreach (XmlNode xn in xe.ChildNodes)
                    {
                        gridTags.Columns.Add(XmlHelper.GetXmlColumn(xn));
                    }
                }
            }
        }

        private void AttachSelectionHandlers()
        {
            // The foreach casts every column to DataGridTemplateColumn, so a column of any other
            // type in gridTags would throw InvalidCastException.
            foreach (DataGridTemplateColumn dataGridTemplateColumn in gridTags.Columns)
            {
                if (dataGridTemplateColumn.CellTemplate != null)
                {
                    if (dataGridTemplateColumn.CellTemplate.VisualTree != null)
                    {
                        // Matching is by type name on the root element of the cell template only.
                        // The handler is attached to the template's factory, so every combo box
                        // generated from that template raises ComboBoxSelectionChanged.
                        if (dataGridTemplateColumn.CellTemplate.VisualTree.Type.Name == "ComboBox")
                        {
                            dataGridTemplateColumn.CellTemplate.VisualTree.AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(ComboBoxSelectionChanged));
                        }
                    }
                }
            }
        }
    }
}
