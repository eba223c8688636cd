/*
 * Builds WPF UI from JSON item definitions: DataGrid template columns whose cells bind to driver
 * items, and a read-only label/value Grid for a single tag. GetItemsProperties walks the "items"
 * array, collects column names and a "¨"-joined default string, and hands each named item to
 * CreateDatagridColumn. CreateDatagridColumn asks CreateControl for a FrameworkElementFactory and
 * wraps it in a DataTemplate. CreateControl and the Establish helpers bind each cell to the row's
 * TemplateItem through converters, passing the column number so each cell reads its own slot.
 * GetTagCommunicationGrid reads the JSON file itself and fills disabled controls from a
 * "¨"-separated value string, falling back to each item's default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kernel.Helpers.Drivers;
using Newtonsoft.Json.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using WPFHelpers.Converters;
using System.IO;

namespace WPFHelpers.Json
{
    public class JsonHelperWpf
    {
        /// <summary>
        /// Function GetItemsProperties
        /// </summary>
        /// <param name="jsonDoc"></param>
        /// <returns></returns>
        public static List<DataGridTemplateColumn> GetItemsProperties(JObject jsonDoc, ref string defaultItem, ref List<string> columnsName, SelectionChangedEventHandler handler)
        {
            // Returns an empty list when jsonDoc is null or has no "items" array (key matched
            // ignoring case). columnsName and defaultItem are only appended to, so the caller
            // supplies their starting contents, and columnsName must not be null once any named
            // item is found.
            List<DataGridTemplateColumn> itemsProperties = new List<DataGridTemplateColumn>();
            if (jsonDoc != null)
            {
                //Select Items.
                var itemsArray = jsonDoc.GetValue("items", StringComparison.CurrentCultureIgnoreCase) as JArray;
                if (itemsArray != null)
                {
                    // counter is the 1-based column number handed to CreateDatagridColumn. It
                    // advances only for items that have a name, so it stays aligned with
                    // columnsName and with the segments appended to defaultItem.
                    int counter = 1;
                    // The foreach casts each array element to JObject, so every entry of "items"
                    // must be a JSON object.
                    foreach (JObject item in itemsArray)
                    {
                        string name = null;
                        string defaultVal = string.Empty;
                        string header = null;
                        string component = "textbox";
                        string width = null;
                        string variableItems = null;
                        List<string> items = new List<string>();
                        //Item Name.
                        name = JsonHelper.getValueFromJValue(item, "name");
                        // Items without a name are skipped entirely: no column, no entry in
                        // columnsName and no segment in defaultItem.
                        if (!string.IsNullOrEmpty(name))
                        {
                            // columnsName receives names in the same order as the columns added to
                            // the returned list.
                            columnsName.Add(name);
                            //Item Default value.
                            defaultVal = JsonHelper.getValueFromJValue(item, "default");
                            // Each named item appends a separator plus its default. Starting from
                            // an empty string, defaults "5" and "true" give "¨5¨true", and
                            // splitting that on '¨' puts the first default at index 1, the same
                            // offset GetTagCommunicationGrid reads with split[i + 1]. A null
                            // default concatenates as nothing, leaving an empty segment.
                            defaultItem = defaultItem + "¨" + defaultVal;
                            //Item Header.
                            header = JsonHelper.getValueFromJValue(item, "header");
                            // The header falls back to the item name, which matters in
                            // CreateDatagridColumn, where the headers "Div" and "Add" get an extra
                            // enable binding.
                            if (header == null)
                            {
                                header = name;
                            }
                            //Item Component.
                            component = JsonHelper.getValueFromJValue(item, "component") ?? "textbox";
                            if (component != null)
                            {
                                // When the component is missing, it defaults to a text box so
                                // CreateControl still builds a cell template for the column.
                                component = component != null ? component.ToLower() : "textbox";
                            }
                            //Item Editable Items.
                            bool variable = false;
                            // variableItems is read as text; a missing value or anything
                            // bool.TryParse rejects leaves the combobox with only its fixed item
                            // list.
                            variableItems = JsonHelper.getValueFromJValue(item, "variableItems");
                            if (variableItems != null)
                            {
                                if (!(bool.TryParse(variableItems, out variable)))
                                {
                                    variable = false;
                                }
                            }
                            //Item Items.
                            Dictionary<string, string> dicItems = new Dictionary<string, string>();
                            // getValuesFromJArray fills dicItems as a side effect in addition to
                            // returning the plain item list.
                            items = JsonHelper.getValuesFromJArray(item, "items", dicItems);
                            if (dicItems != null && dicItems.Count > 0)
                            {
                                // The top-level document's "name", not the item's, is the key
                                // passed to UpdateDicItemsDependents; nothing is updated when the
                                // document has no name.
                                object objName = jsonDoc.GetValue("name", StringComparison.CurrentCultureIgnoreCase);
                                //Update DictionaryDataTypeNames

                                if (objName != null)
                                {

                                    JsonHelper.UpdateDicItemsDependents(objName.ToString(),dicItems);
                                }
                            }
                            //Item Width.
                            width = JsonHelper.getValueFromJValue(item, "width");
                            //Item dependentColumn
                            var depedentColumn = JsonHelper.getValueFromJValue(item, "depedentColumn");
                            //Item IsEnableParams

                            var isEnableParams = JsonHelper.getIsEnableParams(item);
                            // An empty array makes CreateControl skip the IsEnabled and Background
                            // bindings for this column.
                            isEnableParams = isEnableParams != null ? isEnableParams : new string[] { };
                            // counter becomes the converter parameter of the cell bindings, so the
                            // cell for the third named item reads slot "3".
                            var c = CreateDatagridColumn(variable, header, component, items, width, counter, depedentColumn, isEnableParams, handler);
                            var visib = JsonHelper.getValueFromJValue(item, "visible");
                            // Only the exact lowercase text "false" collapses the column; any
                            // other value, including "False", leaves it visible.
                            if (visib != null && visib == "false")
                            {
                                c.Visibility = System.Windows.Visibility.Collapsed;
                            }
                            itemsProperties.Add(c);
                            counter++;
                        }
                    }
                }
            }
            return itemsProperties;
        }
        /// <summary>
        /// Function GetTagCommunictionGrid
        /// </summary>
        /// <param name="jsonFilePath"></param>
        /// <param name="uri"></param>
        public static System.Windows.Controls.Grid GetTagCommunicationGrid(string jsonFilePath, string uri)
        {
            // grid stays null only if constructing it throws. Any later exception is swallowed by
            // the empty catch, and the grid built so far is returned.
            Grid grid = null;
            try
            {
                grid = new Grid();
                grid.Margin = new Thickness()
                {
                    Top = 5,
                    Left = 0,
                    Right = 0,
                    Bottom = 0
                };
                //Create Columns for Grid.
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(120) });
                // Column 0 is a fixed 120-unit label column; column 1 takes the remaining width
                // for the value controls.
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                //Split uri values.
                string[] split = uri.Split('¨');
                //Create Data containers.
                List<ConfigurationItem> csvFileItems = new List<ConfigurationItem>();
                // Maps each item's label (or name) to its value. It is seeded with defaults while
                // parsing and then overwritten row by row with the value actually shown, so a
                // combobox row sees the displayed values of earlier rows and the defaults of later
                // ones.
                Dictionary<string, string> dicDatatypeRowData = new Dictionary<string, string>();
                // File.ReadAllText and JObject.Parse throw on a missing file or malformed JSON.
                // That lands in the catch and returns a grid holding only its two column
                // definitions.
                JObject jsonDoc = JObject.Parse(File.ReadAllText(jsonFilePath));
                if (jsonDoc != null)
                {
                    //Select Items.
                    var itemsArray = jsonDoc.GetValue("items", StringComparison.CurrentCultureIgnoreCase) as JArray;
                    if (itemsArray != null)
                    {
                        foreach (JObject item in itemsArray)
                        {
                            var csvFileItem = new ConfigurationItem();
                            csvFileItem.Name = JsonHelper.getValueFromJValue(item, "name");
                            csvFileItem.Label = JsonHelper.getValueFromJValue(item, "label");
                            csvFileItem.Label = JsonHelper.getValueFromJValue(item, "header");
                            // The component text is lowercased here and lowercased and trimmed
                            // again in the switch below; a missing component becomes "textbox".
                            csvFileItem.Component = (JsonHelper.getValueFromJValue(item, "component")?.ToString().ToLower()) ?? "textbox";
                            Dictionary<string, string> dicItems = new Dictionary<string, string>();

                            csvFileItem.Items = JsonHelper.getValuesFromJArray(item, "items", dicItems);
                            csvFileItem.ItemsDictionary = dicItems;
                            // An item without "items" gets an empty list, so the combobox case can
                            // append keys to it.
                            if (csvFileItem.Items == null) { csvFileItem.Items = new List<string>(); }
                            csvFileItem.DefaultValue = JsonHelper.getValueFromJValue(item, "default");
                            csvFileItems.Add(csvFileItem);
                            // With duplicate labels the first item's default seeds the entry. The
                            // later item is still listed and gets its own row, and its displayed
                            // value overwrites the shared entry.
                            if (!string.IsNullOrEmpty(csvFileItem.Label ?? csvFileItem.Name))
                            {
                                if (dicDatatypeRowData.ContainsKey(csvFileItem.Label ?? csvFileItem.Name))
                                {
                                    continue;
                                }
                                dicDatatypeRowData.Add(csvFileItem.Label ?? csvFileItem.Name, csvFileItem.DefaultValue);
                            }
                        }
                    }
                }
                //For Each Item of csvFileItems.
                for (int i = 0; i < csvFileItems.Count; i++)
                {
                    //Create row definition
                    grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    //Create central Label.
                    TextBlock tb = new TextBlock()
                    {
                        Text = (csvFileItems[i].Label ?? csvFileItems[i].Name) + ":",
                        VerticalAlignment = System.Windows.VerticalAlignment.Center
                    };
                    //Place central Label-In row'i', first column.
                    Grid.SetRow(tb, grid.RowDefinitions.Count - 1);
                    // Each item uses two row definitions, the content row and then a 5-unit
                    // spacer, so RowDefinitions.Count - 1 is the content row just added and item i
                    // sits in grid row 2*i.
                    Grid.SetColumn(tb, 0);
                    // add the TextBlock to the grid
                    grid.Children.Add(tb);
                    //Create a new control depending of 'Component'.
                    switch (csvFileItems[i].Component.ToLower().Trim())
                    {
                        // C# matches case labels regardless of their order, so "combobox" below is
                        // still reached even though default is listed before it.
                        case "checkbox":
                            //Create CheckBox Control.
                            bool checkValue;
                            // The value comes from split[i + 1] when the uri has that many
                            // segments, otherwise from the default; text that bool.TryParse
                            // rejects leaves the box unchecked. For uri "x¨true", item 0 reads
                            // "true" and item 1 falls back to its default.
                            bool.TryParse(split.Length > i + 1 ? split[i + 1] : csvFileItems[i].DefaultValue, out checkValue);
                            CheckBox ch = new CheckBox();
                            ch.IsChecked = checkValue;
                            ch.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            ch.Margin = new Thickness(-1, 0, 0, 0);
                            ch.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            // Every control in this grid is disabled, so the grid only displays
                            // values.
                            ch.IsEnabled = false;
                            //Place in a empty cell.
                            Grid.SetRow(ch, grid.RowDefinitions.Count - 1);
                            Grid.SetColumn(ch, 1);
                            //Add Cell to Grid.
                            grid.Children.Add(ch);
                            if (dicDatatypeRowData.ContainsKey(csvFileItems[i].Label ?? csvFileItems[i].Name))
                            {
                                // Stores the parsed bool as "True" or "False" rather than the raw
                                // segment, and later combobox rows compare against that text.
                                dicDatatypeRowData[csvFileItems[i].Label ?? csvFileItems[i].Name] = checkValue.ToString();
                            }
                            break;
                        case "textbox":
                        // Any unrecognised component, including an empty one, is shown as a
                        // disabled text box.
                        default:
                            //Create textBox Control.	
                            TextBox tb1 = new TextBox()
                            {
                                Text = split.Length > i + 1 ? split[i + 1] : csvFileItems[i].DefaultValue,
                                Height = 30,
                                MinWidth = 120,
                                Margin = new Thickness(0),
                                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                                Foreground = Brushes.Black,
                                VerticalContentAlignment = VerticalAlignment.Center,
                                IsEnabled = false
                            };
                            //Place in a empty cell.
                            Grid.SetRow(tb1, grid.RowDefinitions.Count - 1);
                            Grid.SetColumn(tb1, 1);
                            //AddCell to Grid.
                            grid.Children.Add(tb1);
                            if (dicDatatypeRowData.ContainsKey(csvFileItems[i].Label ?? csvFileItems[i].Name))
                            {
                                dicDatatypeRowData[csvFileItems[i].Label ?? csvFileItems[i].Name] = split.Length > i + 1 ? split[i + 1] : csvFileItems[i].DefaultValue;
                            }
                            break;
                        case "combobox":
                            //Create comboBox Control.
                            List<string> comboItems = csvFileItems[i].Items ?? new List<string>();
                            if (csvFileItems[i].ItemsDictionary != null && csvFileItems[i].ItemsDictionary.Count > 0)
                            {
                                // A key is appended once for every row value found in its
                                // ';'-separated list, so two matching rows add it twice. For
                                // example, {"Ext": "A;B"} with row values "A" and "x" adds "Ext"
                                // once.
                                foreach (var key in csvFileItems[i].ItemsDictionary.Keys)
                                {

                                    var items = csvFileItems[i].ItemsDictionary[key].Split(';');
                                    foreach (var value in dicDatatypeRowData.Values)
                                    {
                                        // Rows whose value is null are skipped before the Contains
                                        // check.
                                        if (value == null)
                                        {
                                            continue;
                                        }
                                        if (items.Contains(value))
                                        {
                                            //Special options for combobox items
                                            comboItems.Add(key);
                                        }
                                    }

                                }
                            }
                            ComboBox comb = new ComboBox()
                            {
                                SelectedValue = split.Length > i + 1 ? split[i + 1] : csvFileItems[i].DefaultValue
                            };
                            comb.Height = 25;
                            comb.MinWidth = 120;
                            comb.Margin = new Thickness(0);
                            comb.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            comb.ItemsSource = comboItems;
                            comb.Foreground = Brushes.Black;
                            comb.VerticalContentAlignment = VerticalAlignment.Center;
                            comb.IsEnabled = false;
                            //Place in a empty cell.
                            Grid.SetRow(comb, grid.RowDefinitions.Count - 1);
                            Grid.SetColumn(comb, 1);
                            //Add Cell to Grid.
                            grid.Children.Add(comb);
                            if (dicDatatypeRowData.ContainsKey(csvFileItems[i].Label ?? csvFileItems[i].Name))
                            {
                                dicDatatypeRowData[csvFileItems[i].Label ?? csvFileItems[i].Name] = split.Length > i + 1 ? split[i + 1] : csvFileItems[i].DefaultValue;
                            }
                            break;
                    }
                    // add a temporal empty row.
                    grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(5) });
                }
            }
            catch
            {
            }
            return grid;
        }
        /// <summary>
        /// Function CreateDatagridColumn
        /// </summary>
        /// <param name="header"></param>
        /// <param name="component"></param>
        /// <param name="items"></param>
        /// <param name="width"></param>
        /// <param name="depedentColumn"></param>
        /// <param name="isEnableParams"></param>
        /// <returns> DataGridTemplateColumn</returns>
        public static DataGridTemplateColumn CreateDatagridColumn(bool variableItems, string header, string component, List<string> items, string width, int column, string depedentColumn, string[] isEnableParams, System.Windows.Controls.SelectionChangedEventHandler handler = null)
        {
            //Create a DatagridTemplateColumn for Datagrid
            DataGridTemplateColumn itemColumn = new DataGridTemplateColumn();
            //Header for Column
            itemColumn.Header = header;
            //DataTemplate for combox Cells.
            DataTemplate combBoxTemplate = new DataTemplate();
            // The template is declared for IDriverItem rows; the bindings added below resolve
            // TemplateItem, TemplateItems and Tag against the row object the cell displays.
            combBoxTemplate.DataType = typeof(IDriverItem);
            FrameworkElementFactory factory = null;

            // CreateControl returns null only for a null or empty component, and the column is
            // then returned with its header but no cell template.
            factory = CreateControl(variableItems, component, items, width, column, depedentColumn, isEnableParams, handler);
            // Headers "Div" and "Add" additionally bind IsEnabled to the row's Tag through
            // TagsGridDriverDivAddEnableConverter, applied after CreateControl has set its own
            // bindings.
            if (factory != null)
            {
                //If control is Div or Add; will create a special binding.
                if (header == "Div" || header == "Add")
                { CreateDivAddBindingEnable(factory); }
                //combBoxTemplate.
                combBoxTemplate.VisualTree = factory;
                //Assing combBoxTemplate toCellTemplate.
                itemColumn.CellTemplate = combBoxTemplate;
            }
            return itemColumn;
        }
        /// <summary>
        /// Function CreateControl.
        /// </summary>
        /// <param name="component"></param>
        /// <param name="items"></param>
        /// <param name="width"></param>
        /// <param name="column"></param>
        /// <param name="depedentColumn"></param>
        /// <returns> Component</returns>
        private static FrameworkElementFactory CreateControl(bool variableItems, object component, List<string> items, object width, int column, Object depedentColumn, Object isEnableParams, object handler = null)
        {
            FrameworkElementFactory factory = null;
            // component is cast to string, and matching is case-sensitive, so callers pass
            // lowercase names; anything else falls into the text box branch.
            if (!string.IsNullOrEmpty((string)component))
            {
                switch ((string)component)
                {
                    case "textbox":
                    // Default shares the text box body, so an unknown component still yields an
                    // editable text cell.
                    default:
                        //Create FactoryElement
                        factory = new FrameworkElementFactory(typeof(TextBox));
                        factory.SetValue(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center);
                        // Text binds to the row's TemplateItem through
                        // TagsGridDriverItemConverter, with the column number as the converter
                        // parameter.
                        EstablishBinding(factory, TextBox.TextProperty, "TemplateItem", column.ToString());
                        // isEnableParams is cast to Array, so it must be an array when not null;
                        // the enable and background bindings are added only when it has entries.
                        if (isEnableParams != null && ((Array)isEnableParams).Length > 0)
                        {
                            EstablisIsEnabletBinding(factory, TextBox.IsEnabledProperty, "TemplateItem", isEnableParams);
                            EstablisBackgroundBinding(factory, TextBox.BackgroundProperty, "TemplateItem", isEnableParams);
                        }
                        break;
                    case "checkbox":
                        //Create FactoryElement
                        factory = new FrameworkElementFactory(typeof(CheckBox));
                        // TextBox.VerticalContentAlignmentProperty and TextBox.IsEnabledProperty
                        // are inherited from Control and UIElement, so they apply to CheckBox and
                        // ComboBox factories as well.
                        factory.SetValue(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center);
                        EstablishBinding(factory, CheckBox.IsCheckedProperty, "TemplateItem", column.ToString());
                        break;
                    case "combobox":
                        //Create FactoryElement
                        factory = new FrameworkElementFactory(typeof(ComboBox));
                        factory.SetValue(ComboBox.VerticalContentAlignmentProperty, VerticalAlignment.Center);
                        if (isEnableParams != null && ((Array)isEnableParams).Length > 0)
                        {
                            EstablisIsEnabletBinding(factory, TextBox.IsEnabledProperty, "TemplateItem", isEnableParams);
                        }
                        // The fixed items list is set as ItemsSource first; with variableItems,
                        // ItemsSource also gets a converter-less binding to the row's
                        // TemplateItems.
                        factory.SetValue(ComboBox.ItemsSourceProperty, items);
                        if (variableItems)
                        {
                            EstablishTemplateItemsBinding(factory, ComboBox.ItemsSourceProperty, "TemplateItems");
                        }
                        else
                        {
                            factory.SetValue(ComboBox.VerticalContentAlignmentProperty, VerticalAlignment.Center);
                        }
                        EstablishBinding(factory, Selector.SelectedValueProperty, "TemplateItem", column.ToString());

                        // Only comboboxes with a dependent column get their Tag set to it and the
                        // SelectionChanged handler. handler is cast to Delegate, so it must be a
                        // delegate such as the SelectionChangedEventHandler passed by
                        // GetItemsProperties.
                        if (depedentColumn != null)
                        {
                            factory.SetValue(ComboBox.TagProperty, depedentColumn);
                            factory.AddHandler(Selector.SelectionChangedEvent, (Delegate)handler);
                        }
                        break;
                }
                double widthTemp;
                // The width is parsed with the current culture. A parsable value becomes a minimum
                // width, and the control stretches to fill wider cells; a missing or unparsable
                // width leaves the defaults.
                if (factory != null && width != null && Double.TryParse((string)width, out widthTemp))
                {
                    factory.SetValue(FrameworkElement.MinWidthProperty, widthTemp);
                    factory.SetValue(FrameworkElement.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Stretch);
                }
            }
            return factory;
        }
        /// <summary>
        /// Function CreateDivAddBindingEnable
        /// </summary>
        /// <param name="factory"></param>
        private static void CreateDivAddBindingEnable(object factory)
        {
            // Path "Tag" has no explicit source, so it resolves against the cell's DataContext,
            // the row item, not against the control's own Tag.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding();
            TagsGridDriverDivAddEnableConverter converter = new TagsGridDriverDivAddEnableConverter();
            binding.Converter = converter;
            binding.Path = new PropertyPath("Tag");
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            ((FrameworkElementFactory)factory).SetBinding(TextBox.IsEnabledProperty, binding);
        }
        /// <summary>
        /// Function EstablishBinding
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="property"></param>
        /// <param name="dataContextPath"></param>
        /// <param name="parameter"></param>
        private static void EstablishBinding(object factory, object property, object dataContextPath, object parameter, bool editable = false)
        {
            // Each helper builds a fresh Binding and converter per call, so every column gets its
            // own converter instance and parameter.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding();
            TagsGridDriverItemConverter converter = new TagsGridDriverItemConverter();
            binding.Converter = converter;
            binding.ConverterParameter = parameter;
            binding.Path = new PropertyPath((String)dataContextPath);
            // When editable is true the mode is OneWay, otherwise TwoWay; the calls in this class
            // leave it false.
            binding.Mode = editable ? System.Windows.Data.BindingMode.OneWay : System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            //Set Binding
            ((FrameworkElementFactory)factory).SetBinding((DependencyProperty)property, binding);
        }

        /// <summary>
        /// The binding has no converter, so TemplateItems on the row must already be usable as an
        /// items source.
        /// </summary>
        private static void EstablishTemplateItemsBinding(object factory, object property, object dataContextPath)
        {

            System.Windows.Data.Binding binding = new System.Windows.Data.Binding();

            binding.Path = new PropertyPath((String)dataContextPath);
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            //Set Binding
            ((FrameworkElementFactory)factory).SetBinding((DependencyProperty)property, binding);
        }
        /// <summary>
        /// Uses the same TemplateItem path as EstablishBinding but goes through
        /// TagsGridDriverItemEnableConverter, with the isEnableParams array as the parameter
        /// instead of a column number.
        /// </summary>
        private static void EstablisIsEnabletBinding(object factory, object property, object dataContextPath, object parameter)
        {
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding();
            TagsGridDriverItemEnableConverter converter = new TagsGridDriverItemEnableConverter();
            binding.Converter = converter;
            binding.ConverterParameter = parameter;
            binding.Path = new PropertyPath((String)dataContextPath);
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            //Set Binding
            ((FrameworkElementFactory)factory).SetBinding((DependencyProperty)property, binding);
        }

        /// <summary>
        /// Pairs with EstablisIsEnabletBinding: the same path and parameter feed
        /// TagsGridDriverItemEnableBackgroundConverter for Background, and only the text box branch
        /// uses it.
        /// </summary>
        private static void EstablisBackgroundBinding(object factory, object property, object dataContextPath, object parameter)
        {
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding();
            TagsGridDriverItemEnableBackgroundConverter converter = new TagsGridDriverItemEnableBackgroundConverter();
            binding.Converter = converter;
            binding.ConverterParameter = parameter;
            binding.Path = new PropertyPath((String)dataContextPath);
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            //Set Binding
            ((FrameworkElementFactory)factory).SetBinding((DependencyProperty)property, binding);
        }
    }
}
