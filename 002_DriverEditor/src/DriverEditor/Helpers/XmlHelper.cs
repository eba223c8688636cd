/*
 * Turns driver configuration XML into WPF UI. It finds and loads the XML file for a driver
 * document, reads element and attribute text, builds standalone controls from element nodes, and
 * builds DataGrid template columns whose cells edit row items. Standalone controls bind straight
 * to paths on their DataContext. Grid cells instead bind to TemplateItem through
 * TagsGridDriverItemConverter, with the column's Index attribute as the converter parameter. Combo
 * box columns can take their options from a multibinding on the window, and
 * LoadComboBoxDependencies builds the parent-option to child-option tables from the same XML. All
 * members are static and share no state.
 */
using Editors.Controls;
using Kernel.Helpers.Drivers;
using global::DriverEditor.Objects.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Xml;
using WPFHelpers.Controls;
using WPFHelpers.Converters;

namespace DriverEditor.Helpers
{
    /// <summary>
    /// Static helpers that map driver XML nodes to controls, grid columns, bindings and margin
    /// values.
    /// </summary>
    public class XmlHelper
    {
        /// <summary>
        /// Picks the config file by the second segment of docName. For example, "Driver/Abc/Page"
        /// matches Abc.xml in DriverConfigPath. Returns null if the folder is missing or no file
        /// matches.
        /// </summary>
        public static XmlDocument GetXmlDoc(string docName)
        {
            XmlDocument xmlDoc = null;
            string path = Kernel.Helpers.Paths.DriverConfigPath;
            if (Directory.Exists(path))
            {
                // Only top-level .xml files are searched, and the order of the returned files is
                // not guaranteed.
                var files = Directory.GetFiles(path, "*.xml");
                // The loop does not stop at the first match, so if several file names prefix
                // docName, the last one checked is the one returned.
                for (int i = 0; i < files.Length; i++)
                {
                    var file = files[i];

                    // The trailing slash keeps "Driver/Abc/..." from matching a file named Ab.xml.
                    if (docName.StartsWith("Driver/" + Path.GetFileNameWithoutExtension(file) + "/"))
                    {
                        xmlDoc = new XmlDocument();
                        xmlDoc.Load(file);
                    }
                }
            }
            return xmlDoc;
        }

        /// <summary>
        /// Returns the text of the first element with this tag anywhere in the document. Returns
        /// null when the document is null or has no such element, and an empty string when the
        /// element has no children.
        /// </summary>
        public static string GetNodeValue(XmlDocument xmlDoc, string tag)
        {
            string value = null;
            if (xmlDoc != null)
            {
                var nodeList = xmlDoc.GetElementsByTagName(tag);
                if (nodeList.Count > 0)
                {
                    if (nodeList[0].FirstChild != null)
                    {
                        // Only the first child is read, so text split by a comment or a nested
                        // element yields just its first part, and an element child gives null.
                        value = nodeList[0].FirstChild.Value;
                    }
                    else
                    {
                        value = "";
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Null means the attribute is absent, which callers use to tell "not set" from an empty
        /// value.
        /// </summary>
        public static string GetAttributeValue(XmlNode node, string name)
        {
            XmlAttribute attribute = node.Attributes[name];
            if (attribute != null)
            {
                return attribute.Value;
            }

            return null;
        }


        /// <summary>
        /// Creates one control for a known node name and returns null for any other name. The
        /// Binding attribute is a property path bound two-way to the control's main value, and
        /// IsEnabled is also treated as a binding path rather than a literal true or false. Layout
        /// attributes are applied afterwards to whichever control was made.
        /// </summary>
        public static UIElement GetXmlElement(XmlNode node)
        {
            FrameworkElement element = null;
            string binding = GetAttributeValue(node, "Binding");
            string isEnabled = GetAttributeValue(node, "IsEnabled");
            switch (node.Name)
            {
                case "TextBlock":
                    TextBlock textBlock = new TextBlock();
                    if (node.ChildNodes.Count > 0)
                    {
                        // Literal text is set first, so a Binding attribute on the same node
                        // replaces it once the binding resolves.
                        textBlock.Text = node.FirstChild.Value;
                    }

                    if (binding != null)
                    {
                        SetBinding(textBlock, TextBlock.TextProperty, binding);
                    }

                    if (isEnabled != null)
                    {
                        SetBinding(textBlock, UIElement.IsEnabledProperty, isEnabled);
                    }

                    // TextBlock and BoolControl default to centred vertically; a VerticalAlignment
                    // attribute below can still override this.
                    textBlock.VerticalAlignment = VerticalAlignment.Center;
                    element = textBlock;
                    break;
                case "BoolControl":
                    BoolControl bc = new BoolControl();
                    if (binding != null)
                    {
                        SetBinding(bc, BoolControl.BCExpressionProperty, binding);
                    }

                    if (isEnabled != null)
                    {
                        SetBinding(bc, UIElement.IsEnabledProperty, isEnabled);
                    }

                    bc.VerticalAlignment = VerticalAlignment.Center;
                    element = bc;
                    break;
                case "PhiTextBox":
                    PhiTextBox textBox = new PhiTextBox();
                    if (binding != null)
                    {
                        SetBinding(textBox, PhiTextBox.ValorProperty, binding);
                    }

                    if (isEnabled != null)
                    {
                        SetBinding(textBox, UIElement.IsEnabledProperty, isEnabled);
                    }

                    element = textBox;
                    break;
                case "PasswordBox":
                    PasswordBox passwordBox = new PasswordBox();
                    // The password is not bound: the Binding attribute only switches on the change
                    // handler, and its path text is ignored.
                    if (binding != null)
                    {
                        passwordBox.PasswordChanged += PasswordBox_PasswordChanged;
                    }

                    if (isEnabled != null)
                    {
                        SetBinding(passwordBox, UIElement.IsEnabledProperty, isEnabled);
                    }

                    element = passwordBox;
                    break;
                case "CheckBox":
                    CheckBox checkBox = new CheckBox();
                    if (binding != null)
                    {
                        SetBinding(checkBox, ToggleButton.IsCheckedProperty, binding);
                    }

                    if (isEnabled != null)
                    {
                        SetBinding(checkBox, UIElement.IsEnabledProperty, isEnabled);
                    }

                    element = checkBox;
                    break;
                case "TagPicker":
                    TagPicker tp = new TagPicker();
                    if (binding != null)
                    {
                        SetBinding(tp, TagPicker.TPNameTagProperty, binding);
                    }

                    if (isEnabled != null)
                    {
                        SetBinding(tp, UIElement.IsEnabledProperty, isEnabled);
                    }

                    element = tp;
                    break;
            }

            // Every lookup below is optional. A missing attribute leaves the control's default or
            // the value set in the switch.
            if (element != null)
            {
                string width = GetAttributeValue(node, "Width");
                if (width != null)
                {
                    // Text that does not parse as a double is skipped silently, leaving the width
                    // unset.
                    if (double.TryParse(width, out var doubleValue))
                    {
                        element.Width = doubleValue;
                    }
                }

                string height = GetAttributeValue(node, "Height");
                if (height != null)
                {
                    if (double.TryParse(height, out var doubleValue))
                    {
                        element.Height = doubleValue;
                    }
                }

                string margin = GetAttributeValue(node, "Margin");
                if (margin != null)
                {
                    // Margin accepts one, two or four comma-separated numbers, as parsed by
                    // ConvertStringToThickness.
                    element.Margin = ConvertStringToThickness(margin);
                }

                string focusable = GetAttributeValue(node, "Focusable");
                if (focusable != null)
                {
                    // bool.Parse accepts only true or false, ignoring case and surrounding spaces,
                    // and throws on any other text.
                    element.Focusable = bool.Parse(focusable);
                }

                string content = GetAttributeValue(node, "Content");
                // Content applies only to ContentControl types, such as CheckBox among the cases
                // above; elsewhere it is ignored.
                if (element is ContentControl)
                {
                    if (content != null)
                    {
                        ((ContentControl) element).Content = content;
                    }
                }

                string verticalAlignment = GetAttributeValue(node, "VerticalAlignment");
                if (verticalAlignment != null)
                {
                    // Matching is exact and case-sensitive; any other value leaves the current
                    // alignment unchanged.
                    if (verticalAlignment == "Top")
                    {
                        element.VerticalAlignment = VerticalAlignment.Top;
                    }
                    else if (verticalAlignment == "Center")
                    {
                        element.VerticalAlignment = VerticalAlignment.Center;
                    }
                    else if (verticalAlignment == "Bottom")
                    {
                        element.VerticalAlignment = VerticalAlignment.Bottom;
                    }
                    else if (verticalAlignment == "Stretch")
                    {
                        element.VerticalAlignment = VerticalAlignment.Stretch;
                    }
                }

                string horizontalAlignment = GetAttributeValue(node, "HorizontalAlignment");
                if (horizontalAlignment != null)
                {
                    if (horizontalAlignment == "Left")
                    {
                        element.HorizontalAlignment = HorizontalAlignment.Left;
                    }
                    else if (horizontalAlignment == "Center")
                    {
                        element.HorizontalAlignment = HorizontalAlignment.Center;
                    }
                    else if (horizontalAlignment == "Right")
                    {
                        element.HorizontalAlignment = HorizontalAlignment.Right;
                    }
                    else if (horizontalAlignment == "Stretch")
                    {
                        element.HorizontalAlignment = HorizontalAlignment.Stretch;
                    }
                }

                string verticalContentAlignment =
                    GetAttributeValue(node, "VerticalContentAlignment");
                // TextBlock is not a Control, so content alignment is skipped for it.
                if (element is Control && verticalContentAlignment != null)
                {
                    if (verticalContentAlignment == "Top")
                    {
                        ((Control) element).VerticalContentAlignment = VerticalAlignment.Top;
                    }
                    else if (verticalContentAlignment == "Center")
                    {
                        ((Control) element).VerticalContentAlignment = VerticalAlignment.Center;
                    }
                    else if (verticalContentAlignment == "Bottom")
                    {
                        ((Control) element).VerticalContentAlignment = VerticalAlignment.Bottom;
                    }
                    else if (verticalContentAlignment == "Stretch")
                    {
                        ((Control) element).VerticalContentAlignment = VerticalAlignment.Stretch;
                    }
                }

                string horizontalContentAlignment =
                    GetAttributeValue(node, "HorizontalContentAlignment");
                if (element is Control && horizontalContentAlignment != null)
                {
                    if (horizontalContentAlignment == "Left")
                    {
                        ((Control) element).HorizontalContentAlignment = HorizontalAlignment.Left;
                    }
                    else if (horizontalContentAlignment == "Center")
                    {
                        ((Control) element).HorizontalContentAlignment = HorizontalAlignment.Center;
                    }
                    else if (horizontalContentAlignment == "Right")
                    {
                        ((Control) element).HorizontalContentAlignment = HorizontalAlignment.Right;
                    }
                    else if (horizontalContentAlignment == "Stretch")
                    {
                        ((Control) element).HorizontalContentAlignment = HorizontalAlignment.Stretch;
                    }
                }
            }

            return element;
        }

        /// <summary>
        /// Builds a grid column whose cell template edits one TagsGridDriverItem field. The cell editor
        /// is the first child of the column node, and the column's Index attribute chooses which
        /// value the converter reads and writes. A node without a supported editor gives an empty
        /// template.
        /// </summary>
        public static DataGridTemplateColumn GetXmlColumn(XmlNode node)
        {
            // The header falls back to an empty string when the column node has no Header
            // attribute.
            DataGridTemplateColumn column = new DataGridTemplateColumn();
            string header = GetAttributeValue(node, "Header");
            column.Header = header ?? "";
            DataTemplate template = new DataTemplate();
            // The DataType ties the cell template to TagsGridDriverItem rows, whose values the
            // converter reaches through TemplateItem.
            template.DataType = typeof(TagsGridDriverItem);
            FrameworkElementFactory factory = GetFactoryFromNode(node);
            if (factory != null)
            {
                template.VisualTree = factory;
            }

            column.CellTemplate = template;
            return column;
        }

        /// <summary>
        /// The parameter is the column node, cast to XmlNode. Its Index attribute picks the row
        /// value to edit, and its first child describes the editor. Returns null for a missing
        /// node, a node without children, or an editor name other than PhiTextBox, ComboBox or
        /// CheckBox.
        /// </summary>
        private static FrameworkElementFactory GetFactoryFromNode(object parent)
        {
            FrameworkElementFactory factory = null;
            if (parent != null)
            {
                // Index is read from the column node, not the editor node, and may be null if
                // absent; it is passed to the converter unchanged.
                string index = GetAttributeValue((XmlNode) parent, "Index");
                XmlNode root = ((XmlNode) parent).FirstChild;
                if (root != null)
                {
                    string dependentTo = GetAttributeValue(root, "DependentTo");
                    string name = GetAttributeValue(root, "Name");
                    string rootName = root.Name;
                    if (rootName == "PhiTextBox")
                    {
                        factory = new FrameworkElementFactory(typeof(PhiTextBox));
                        // Passing the string index as the fourth argument selects the converter
                        // overload of SetBinding, which works on factories.
                        SetBinding(factory, PhiTextBox.ValorProperty, "TemplateItem", index);
                    }
                    else if (rootName == "ComboBox")
                    {
                        factory = new FrameworkElementFactory(typeof(ComboBox));
                        // A dependent combo stores its parent's name in Tag and gets its items
                        // from the window through the multibinding. An independent combo uses a
                        // fixed list built from its child nodes.
                        if (dependentTo != null)
                        {
                            factory.SetValue(FrameworkElement.TagProperty, dependentTo);
                            SetComboBoxesItemsSourceBinding(factory, ItemsControl.ItemsSourceProperty);
                        }
                        else
                        {
                            List<string> items = new List<string>();
                            foreach (XmlNode item in root.ChildNodes)
                            {
                                // Each child's Content attribute becomes one option; a child
                                // without Content adds a null entry.
                                items.Add(GetAttributeValue(item, "Content"));
                            }

                            factory.SetValue(ItemsControl.ItemsSourceProperty, items);
                        }

                        SetBinding(factory, Selector.SelectedValueProperty, "TemplateItem", index);
                        factory.SetValue(Control.VerticalContentAlignmentProperty, VerticalAlignment.Center);
                        if (name != null)
                        {
                            // The name is also one of the inputs to the items multibinding, so
                            // dependent combos need it to resolve their options.
                            factory.SetValue(FrameworkElement.NameProperty, name);
                        }
                    }
                    else if (rootName == "CheckBox")
                    {
                        factory = new FrameworkElementFactory(typeof(CheckBox));
                        SetBinding(factory, ToggleButton.IsCheckedProperty, "TemplateItem", index);
                        // Only the presence of the attribute counts: any value centres the
                        // content, and the same holds for HorizontalAlignment below.
                        if (GetAttributeValue(root, "VerticalContentAlignment") != null)
                        {
                            factory.SetValue(Control.VerticalContentAlignmentProperty, VerticalAlignment.Center);
                        }

                        if (GetAttributeValue(root, "HorizontalAlignment") != null)
                        {
                            factory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                        }
                    }

                    if (factory != null)
                    {
                        // Every cell editor is centred horizontally, whatever the node says.
                        factory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);

                        string width = GetAttributeValue(root, "Width");
                        if (width != null)
                        {
                            if (double.TryParse(width, out var doubleValue))
                            {
                                factory.SetValue(FrameworkElement.WidthProperty, doubleValue);
                            }
                        }

                        string focusable = GetAttributeValue(root, "Focusable");
                        if (focusable != null)
                        {
                            // Unlike GetXmlElement, invalid Focusable text is ignored here instead
                            // of throwing.
                            if (bool.TryParse(focusable, out var focus))
                            {
                                factory.SetValue(UIElement.FocusableProperty, focus);
                            }
                        }
                    }
                }
            }

            return factory;
        }

        /// <summary>
        /// Binds a live FrameworkElement to a path on its DataContext, two-way unless oneWay is
        /// true. The element argument must be a FrameworkElement, or the cast throws.
        /// </summary>
        private static void SetBinding(object element, object dp, object path, bool oneWay = false)
        {
            Binding binding = new Binding();
            binding.Path = new PropertyPath((string) path);
            binding.Mode = oneWay ? BindingMode.OneWay : BindingMode.TwoWay;
            ((FrameworkElement) element).SetBinding((DependencyProperty) dp, binding);
        }

        /// <summary>
        /// Used for template factories, which the cast requires. The converter maps the row's
        /// TemplateItem to and from the value chosen by parameter, the column Index.
        /// </summary>
        private static void SetBinding(object element, object dp, object path, object parameter, bool oneWay = false)
        {
            Binding binding = new Binding();
            TagsGridDriverItemConverter converter = new TagsGridDriverItemConverter();
            binding.Converter = converter;
            binding.ConverterParameter = parameter;
            binding.Path = new PropertyPath((string) path);
            binding.Mode = oneWay ? BindingMode.OneWay : BindingMode.TwoWay;
            // PropertyChanged pushes every edit, such as each keystroke, to the row right away
            // instead of waiting for focus loss.
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ((FrameworkElementFactory) element).SetBinding((DependencyProperty) dp, binding);
        }

        /// <summary>
        /// Feeds the converter three values in this order: the nearest ancestor window's
        /// ComboBoxesItemsSource, the combo's own DataContext (the row), and its own Name. The
        /// converter relies on this order to compute the options for that row.
        /// </summary>
        private static void SetComboBoxesItemsSourceBinding(object element, object dp, bool oneWay = false)
        {
            MultiBinding binding = new MultiBinding();
            binding.Converter = new ComboBoxesTagsGridConverter();
            Binding path2 = new Binding("ComboBoxesItemsSource");
            // The ancestor level of 1 means the nearest Window above the cell.
            path2.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(Window), 1);
            binding.Bindings.Add(path2);
            path2 = new Binding("DataContext");
            path2.RelativeSource = new RelativeSource(RelativeSourceMode.Self);
            binding.Bindings.Add(path2);
            path2 = new Binding("Name");
            path2.RelativeSource = new RelativeSource(RelativeSourceMode.Self);
            binding.Bindings.Add(path2);
            binding.Mode = oneWay ? BindingMode.OneWay : BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ((FrameworkElementFactory) element).SetBinding((DependencyProperty) dp, binding);
        }

        /// <summary>
        /// Reads comma-separated numbers in left, top, right, bottom order. "5" gives 5 on all
        /// sides, "5,10" gives left and right 5 with top and bottom 10, and "1,2,3" gives bottom 0.
        /// Values past the fourth are ignored.
        /// </summary>
        public static Thickness ConvertStringToThickness(string sThickness)
        {
            double left = 0, top = 0, right = 0, bottom = 0;
            string[] values = sThickness.Split(',');
            for (int count = 0; count < 4 && count < values.Length; count++)
            {
                switch (count)
                {
                    case 0:
                        // TryParse sets its output to 0 on failure, so unparsable text, including
                        // an empty string, yields 0 for that side and skips the copying to other
                        // sides.
                        if (double.TryParse(values[0], out left))
                        {
                            if (values.Length == 1)
                            {
                                top = left;
                                right = left;
                                bottom = left;
                            }
                            else if (values.Length == 2)
                            {
                                right = left;
                            }
                        }

                        break;
                    case 1:
                        // The mirror to bottom happens only for the two-value form; with three or
                        // four values bottom comes from later entries or stays 0.
                        if (double.TryParse(values[1], out top) && values.Length == 2)
                        {
                            bottom = top;
                        }

                        break;
                    case 2:
                        double.TryParse(values[2], out right);
                        break;
                    case 3:
                        double.TryParse(values[3], out bottom);
                        break;
                }
            }

            return new Thickness(left, top, right, bottom);
        }

        /// <summary>
        /// Copies the typed password into the DriverDocumentProperty held in the box's Tag. Does
        /// nothing if the sender is not a PasswordBox or the Tag holds no such property.
        /// </summary>
        private static void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            if (passwordBox == null)
            {
                return;
            }

            DriverDocumentProperty ddp = passwordBox.Tag as DriverDocumentProperty;
            if (ddp == null)
            {
                return;
            }

            ddp.Value = passwordBox.Password;
        }

        /// <summary>
        /// Fills two tables keyed by each named ComboBox. dependentDictionary maps a combo name to
        /// each of its options, and each option to the child options allowed when it is chosen;
        /// dependentToDictionary only gets an empty list per name here. Both use Add, so a name
        /// already present throws.
        /// </summary>
        internal static void LoadComboBoxDependencies(object sender, ref Dictionary<string, List<string>> dependentToDictionary,
            ref Dictionary<string, Dictionary<string, List<string>>> dependentDictionary)
        {
            // The sender must be an XmlDocument, and elements are visited in document order.
            foreach (XmlNode singleNode in ((XmlDocument) sender).GetElementsByTagName("ComboBox"))
            {
                if (singleNode.Attributes["Name"] != null)
                {
                    // Name is the key, so two combos with the same Name make Add throw.
                    dependentDictionary.Add(singleNode.Attributes["Name"].Value,
                        new Dictionary<string, List<string>>());
                    dependentToDictionary.Add(singleNode.Attributes["Name"].Value, new List<string>());
                    foreach (XmlNode item in singleNode.ChildNodes)
                    {
                        // Every child must have a Content attribute, and duplicate Content values
                        // in one combo make Add throw.
                        dependentDictionary[singleNode.Attributes["Name"].Value].Add(
                            item.Attributes["Content"].Value,
                            new List<string>()
                        );

                        if (singleNode.Attributes["DependentTo"] != null)
                        {
                            // A dependent combo's children need a SelectedParent attribute listing
                            // parent options separated by semicolons. For example, Content "p"
                            // with SelectedParent "X;Y" is added under both X and Y of the parent
                            // combo.
                            var selectedParents =
                                item.Attributes["SelectedParent"].Value.Split(';');
                            foreach (var selectedParent in selectedParents)
                            {
                                // The parent combo must appear earlier in the document, or the
                                // lookup of its name throws. Parent options that do not exist are
                                // skipped silently.
                                if (dependentDictionary[singleNode.Attributes["DependentTo"].Value]
                                    .ContainsKey(selectedParent))
                                {
                                    dependentDictionary[singleNode.Attributes["DependentTo"].Value][selectedParent]
                                        .Add(item.Attributes["Content"].Value);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
