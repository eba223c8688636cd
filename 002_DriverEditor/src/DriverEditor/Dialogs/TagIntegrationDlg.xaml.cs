/*
 * Shows a dialog that reads tag definitions from a driver library loaded at run time and lets the
 * user choose which to import into, or delete from, a selected tag document. The constructor fills
 * the document combo, then loads the driver assembly by file name and creates its runtime and
 * configuration objects by reflection. It copies connection properties onto the configuration,
 * connects, and reads tags either live or from exported files picked in a file dialog. Each tag's
 * public properties become a row of a DataTable, whose columns are built on the fly after three
 * fixed columns for selection, name and type. The accept and delete buttons turn grid rows into
 * TagIntegrationItem entries in Tags and record the chosen document in TagsDocument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.IO;
using Microsoft.Win32;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using WPFHelpers;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using Kernel.ProjectInfo;
using Kernel.Clients;
using DriverEditor.Objects.Properties;
using WPFHelpers.Dialogs;
using WPFHelpers.Controls;
using System.Collections.ObjectModel;
using System.Data;

namespace DriverEditor.Dialogs
{
    public partial class TagIntegrationDlg : Window
    {
        /// <summary>
        /// Filled by Confirm through AddTag, one item per accepted row; Confirm only appends, so
        /// the list is never cleared here.
        /// </summary>
        public List<TagIntegrationItem> Tags;

        /// <summary>
        /// Parameter which means the error found:
        ///     0:  No error
        ///     1:  Dll to get information not found
        ///     2:  Error getting information
        ///     
        /// </summary>
        public int Error;

        /// <summary>
        /// Name of the document selected in cbDocuments when Confirm ran, or null if none was
        /// selected.
        /// </summary>
        public string TagsDocument;
        /// <summary>
        /// Driver runtime object created by reflection in LoadDriverAssembly; every call on it goes
        /// through reflection, by method name. It is null when the type could not be created, and
        /// Dispose also sets it to null.
        /// </summary>
        private object Runtime;
        /// <summary>
        /// Driver configuration object passed to the runtime's Connect; Connect copies matching
        /// document properties onto it.
        /// </summary>
        private object hda_settings;
        private string driverType;
        private readonly bool Offline;
        /// <summary>
        /// Paths of the exported files chosen in offline mode, joined with ';'. IsConnected sets it
        /// and GetPLCTags passes it on.
        /// </summary>
        private string filedump;


        /// <summary>
        /// Order matters: documents are listed first, then the assembly must load before
        /// CanGetPLCTags can inspect Runtime. Connection and reading happen only when the required
        /// tag-reading method exists. If the assembly file is missing, Error stays 0 and the grid
        /// stays empty.
        /// </summary>
        public TagIntegrationDlg(string driverType, List<DriverDocumentProperty> docProps, bool offline)
        {
            // Must run first so that cbDocuments and dgItems exist before they are filled.
            this.InitializeComponent();

            this.driverType = driverType;
            Offline = offline;

            // Load documents
            Tags = new List<TagIntegrationItem>();
            LoadDocuments();

            // Connect to get plc tags
            if (LoadDriverAssembly(driverType))
            {
                // Error is set to 1 when the runtime object could not be created or lacks the
                // tag-reading method for the current mode.
                if (CanGetPLCTags())
                {
                    Connect(docProps);
                    GetPLCTags();
                }
                else
                    Error = 1;
            }

            // Adding events
            if (!ConfigSuite.RuntimeConfiguration.Program.IsViewer || Error == 0)
            {
                // The grid editing handlers are attached unless the viewer reports an error;
                // Dispose detaches the same two handlers.
                dgItems.PreviewKeyDown += new KeyEventHandler(dgItems_PreviewKeyDown);
                (this.dgItems as DataGrid).BeginningEdit += new EventHandler<DataGridBeginningEditEventArgs>(TagIntegrationDlg_BeginningEdit);
            }
        }

        /// <summary>
        /// Fills cbDocuments with tag document names and preselects the first. In the editor the
        /// names come from the registered tag managers; in the viewer they come from .tg files
        /// found through the file service. In both cases the SystemTags document is left out,
        /// compared without regard to case.
        /// </summary>
        private void LoadDocuments()
        {
            string[] files;
            int i;
            string s;
            IList<string> documents = new List<string>();

            if (!ConfigSuite.RuntimeConfiguration.Program.IsViewer)
            {
                // Getting documents from tag managers
                foreach (KeyValuePair<string, TagManager> manager in TagManager.Managers)
                {
                    // Remove keyword document 
                    if (manager.Key.ToUpper() != "SystemTags".ToUpper())
                        documents.Add(manager.Key);
                }
            }
            else
            {
                // Getting documents
                FileServiceClients client = new FileServiceClients();
                // Searches subfolders too, so a name can keep a relative folder part after the
                // prefix is stripped.
                files =
                    client.GetFiles(
                        Paths.TagsPath,
                        "*.tg",
                        SearchOption.AllDirectories);

                // Fill combo box
                for (i = 0; i < files.Length; i++)
                {
                    // Strips the tags folder prefix and the extension. For example, TagsPath
                    // followed by "Area\Pumps.tg" becomes "Area\Pumps", assuming TagsPath ends
                    // with a separator.
                    s = files[i].Replace(Paths.TagsPath, "").Replace(".tg", "");

                    // Remove keyword document 
                    if (s.ToUpper() != "SystemTags".ToUpper())
                        documents.Add(s);
                }

                // The client is closed only after the list has been read, because the file array
                // is used inside the loop.
                client.Close();
            }

            cbDocuments.ItemsSource = documents;

            // With no documents nothing is selected, and Confirm then returns false on accept.
            if (documents.Count > 0)
            {
                cbDocuments.SelectedIndex = 0;
            }
            
        }



        #region Grid

        /// <summary>
        /// Turns a grid request to edit into the custom edit behaviour of dgItems_EditMode. This
        /// happens only when exactly one cell is selected and its row is a DataRowView.
        /// </summary>
        void TagIntegrationDlg_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {

            // Get row and column
            DataRowView row = e.Row.Item as DataRowView;
            if (row == null)
                return;

            // Entering in edit mode with only one cell selected
            if (this.dgItems.SelectedCells == null || this.dgItems.SelectedCells.Count != 1)
                return;

            // The row index and column display index are needed because DataGridHelper.GetCell
            // locates the visual cell by position.
            int index = (this.dgItems as DataGrid).Items.IndexOf(row);
            int column = this.dgItems.SelectedCells[0].Column.DisplayIndex;

            if (index < 0 || column < 0)
                return;

            DataGridCell cell = DataGridHelper.GetCell(this.dgItems, index, column);
            if (cell != null)
                dgItems_EditMode(cell);

        }

        /// <summary>
        /// Makes the cell enter edit mode, then acts on the editing control by column position.
        /// Column 0 toggles the checkbox, column 1 focuses the PhiTextBox and selects its text, and
        /// column 2 opens the type combo.
        /// </summary>
        private void dgItems_EditMode(DataGridCell cell)
        {
            if (cell == null)
                return;

            // Edit mode
            cell.IsEditing = true;

            // Get control
            ContentPresenter p = cell.Content as ContentPresenter;
            if (p == null)
                return;

            // Applying the template and updating the layout builds the editing visual tree now, so
            // FindVisualChild can find the control created for editing.
            p.ApplyTemplate();
            p.UpdateLayout();

            // Checkbox type
            if (cell.Column.DisplayIndex == 0)
            {
                CheckBox cb = WPFHelper.FindVisualChild<CheckBox>(p);

                // Change checked state
                if (cb != null)
                    cb.IsChecked = !cb.IsChecked;
            }
            // Column with editing value
            else if (cell.Column.DisplayIndex == 1)
            {
                // Focus and SelectAll run only when the box is not already focused, so a repeated
                // edit request does not reset a selection in progress.
                WPFHelpers.Controls.PhiTextBox pt = WPFHelpers.WPFHelper.FindVisualChild<WPFHelpers.Controls.PhiTextBox>(p);

                if (pt != null && !pt.IsFocused)
                {
                    pt.Focus();
                    pt.SelectAll();
                }
            }
            // Column with type
            else if (cell.Column.DisplayIndex == 2)
            {
                ComboBox combo = WPFHelper.FindVisualChild<ComboBox>(p);

                if (combo != null)
                    combo.IsDropDownOpen = true;
            }
            
        }

        /// <summary>
        /// Space toggles the checkbox of every selected cell in the selection column. Letters,
        /// digits, keypad and punctuation keys put the first selected cell into edit mode.
        /// </summary>
        private void dgItems_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // Toggle the checkboxes of the selected cells
                foreach (DataGridCellInfo info in (this.dgItems as DataGrid).SelectedCells)
                {
                    // Only cells in the selection column are toggled; other selected cells are
                    // skipped.
                    if (info.Column.DisplayIndex != 0)
                        continue;

                    DataRowView selectedRow = info.Item as DataRowView;
                    if (selectedRow == null || info.Column == null)
                        continue;

                    DataGridCell selectedCell = DataGridHelper.GetCell(this.dgItems, (this.dgItems as DataGrid).Items.IndexOf(selectedRow), info.Column.DisplayIndex);
                    if (selectedCell == null)
                        continue;

                    // In view mode a checkbox column cell holds the CheckBox directly as its
                    // content, so no visual tree search is needed.
                    CheckBox cb = selectedCell.Content as CheckBox;
                    if (cb != null)
                        cb.IsChecked = !cb.IsChecked;
                }

                // Finish grid key down
                e.Handled = true;
                // Marking the key handled stops the grid from also processing the space.
                return;
            }

            if ((this.dgItems as DataGrid).SelectedCells.Count == 0)
                return;

            // Get selected items and columns
            DataRowView row = this.dgItems.SelectedCells[0].Item as DataRowView;
            if (row == null)
                return;

            // The modifier check is an exact match, so Ctrl+key and Alt+key combinations, and
            // Delete, never start editing.
            if (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control ||
                System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Alt ||
                e.Key == Key.Delete)
                return;

            // Digits, letters, numeric pad and symbols enter edit mode
            if ((e.Key >= Key.D0 && e.Key <= Key.Z) ||
                (e.Key >= Key.NumPad0 && e.Key <= Key.Divide) ||
                (e.Key >= Key.OemSemicolon && e.Key <= Key.OemBackslash))
            {
                // Only the first selected cell is edited, even when several are selected.
                int index = (this.dgItems as DataGrid).Items.IndexOf(row);

                int column = this.dgItems.SelectedCells[0].Column.DisplayIndex;

                if (index < 0 || column < 0)
                    return;

                DataGridCell cell = DataGridHelper.GetCell(this.dgItems, index, column);

                if (cell != null && !cell.IsEditing)
                    dgItems_EditMode(cell);
            }

        }




        #endregion

        #region Import from PLC methods

        /// <summary>
        /// Builds the driver DLL path from the install folder, a fixed prefix, the driver type and
        /// ".dll", then loads it. It returns false only when the file is missing or loading yields
        /// null. CreateInstance returns null when a type name is not found, so true does not
        /// guarantee Runtime or hda_settings exist; CanGetPLCTags and Connect check for that.
        /// </summary>
        private bool LoadDriverAssembly(string driver)
        {
            Assembly assembly;

            string file = Path.Combine(
            Paths.InstallPath, "TordaLin" + driver + ".dll");

            if (!File.Exists(file))
                return false;

            assembly = Assembly.LoadFile(file);
            if ((object)assembly == null)
                return false;

            Runtime = assembly.CreateInstance("DorvaRex.Runtime");
            hda_settings = assembly.CreateInstance("DorvaRex.Configuration");

            return true;
        }
        

        /// <summary>
        /// For each document property, looks for a public instance property of the configuration
        /// object with the same name, ignoring case. The text value is converted with the type's
        /// TypeConverter, so "502" becomes an int for an Int32 property. Conversion errors are not
        /// caught here. Names with no match are skipped, and the runtime's Connect is then invoked
        /// with the filled configuration.
        /// </summary>
        private void Connect(List<DriverDocumentProperty> docProps)
        {
            object[] p;
            if ((Runtime != null) && (hda_settings != null))
            {
                // Set connection properties
                foreach (DriverDocumentProperty prop in docProps)
                {
                    // Check if the same property exists in driver settings
                    PropertyInfo pinfo = hda_settings.GetType().GetProperty(prop.Name, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);

                    // Set connection property
                    if (pinfo != null)
                    {
                        // Convert from string
                        var cvtTo = System.ComponentModel.TypeDescriptor.GetConverter(pinfo.PropertyType);
                        object val = cvtTo.ConvertFromString(prop.Value);


                        pinfo.SetValue(hda_settings, val, null);
                    }

                }

                // Connect
                p = new object[] { hda_settings };
                Runtime.GetType().GetMethod("Connect").Invoke(Runtime, p);
            }
        }
                
        /// <summary>
        /// In offline mode no connection is checked; the user picks exported files instead. For
        /// example, choosing a.xsy and b.xsy gives "a.xsy;b.xsy" and returns true, while cancelling
        /// returns false. Online, the runtime's IsConnected result is converted to text and parsed
        /// as a bool, and anything unparsable counts as not connected.
        /// </summary>
        private bool IsConnected()
        {
            // For offline cases, show dialog to get the exported files
            if (Offline)
            {
                // Cleared first so that a cancelled dialog cannot leave an earlier selection in
                // place.
                filedump = null;

                OpenFileDialog openFileDialog1 = new OpenFileDialog() { Multiselect = true };
                openFileDialog1.Filter = "Exported Unity Variables (data) (*.xsy)|*.xsy";
                openFileDialog1.InitialDirectory = Paths.ProjectPath;
                var result = openFileDialog1.ShowDialog();

                if (result.Value)
                    filedump = string.Join(";", openFileDialog1.FileNames);

                return !String.IsNullOrEmpty(filedump);
            }

            MethodInfo isConnect = Runtime.GetType().GetMethod("IsConnected");
            if (isConnect != null)
            {

                object obj = isConnect.Invoke(Runtime, null);
                bool isconected;
                if (obj != null && bool.TryParse(obj.ToString(), out isconected))
                    return isconected;
            }

            return false;
        }

        /// <summary>
        /// Runs after every read attempt that got past the connection check; if the runtime has no
        /// Disconnect method nothing happens.
        /// </summary>
        private void Disconnect()
        {
            MethodInfo m = Runtime.GetType().GetMethod("Disconnect");
            if (m != null)
                m.Invoke(Runtime, null);
        }

        /// <summary>
        /// Checks only that the method for the current mode exists on the runtime type, either the
        /// offline or the live variant.
        /// </summary>
        private bool CanGetPLCTags()
        {
            if (Runtime == null)
                return false;

            if (Offline)
                return (Runtime.GetType().GetMethod("GetPLCTagsOffline") != null);

            return (Runtime.GetType().GetMethod("GetPLCTags") != null);
        }

        /// <summary>
        /// Reads the tags and fills the grid. A failed connection check sets Error to 2 and returns
        /// before Disconnect. Any exception while reading or building rows is logged as a critical
        /// error, leaving whatever the grid had. Disconnect then runs.
        /// </summary>
        private void GetPLCTags()
        {

            if (Runtime == null)
                return;

            if (!IsConnected())
            {
                Error = 2;
                return;
            }

            try
            {
                MethodInfo m;
                object[] p = null;

                // Offline reading uses the exported files
                if (Offline)
                {
                    m = Runtime.GetType().GetMethod("GetPLCTagsOffline");
                    p = new object[] { filedump };
                }
                else
                    m = Runtime.GetType().GetMethod("GetPLCTags");

                if (m != null)
                {
                    // Each tag becomes an ExpandoObject whose keys become DataTable columns in
                    // ToDataTable.
                    ObservableCollection<dynamic> TagsCollection = new ObservableCollection<dynamic>();

                    // The driver method's result is used only if it can be treated as an
                    // enumerable of objects; otherwise zero tags are reported.
                    IEnumerable<dynamic> DynamicTags = m.Invoke(Runtime, p) as IEnumerable<dynamic>;
                    if (DynamicTags != null)
                    {
                        // Columns are created only while the first tag is processed. Later tags
                        // are assumed to expose the same properties in the same order, because
                        // ToDataTable takes column names from the first item only.
                        bool firstTag = true;

                        foreach (object t in DynamicTags)
                        {
                            dynamic exp = new System.Dynamic.ExpandoObject();

                            PropertyInfo[] properties = t.GetType().GetProperties();
                            bool firstProperty = true;

                            // Get tag type
                            string quamelinType = "Integer";
                            // The tag type comes from a property named SVTYPE, matched regardless
                            // of case. It defaults to "Integer" when that property is absent or
                            // null, and its text should match one of the type combo's items to
                            // show as selected.
                            PropertyInfo svType = properties.FirstOrDefault(x => x.Name.ToUpper() == "SVTYPE");
                            if (svType != null)
                            {
                                object vartype = svType.GetValue(t);
                                if (vartype != null)
                                    quamelinType = vartype.ToString();
                            }

                            foreach (PropertyInfo property in properties)
                            {
                                string propertyName = property.Name;

                                // These three properties get no column; SVTYPE is already used as
                                // the type.
                                if (propertyName.ToUpper() == "VALUES" ||
                                    propertyName.ToUpper() == "STATUS" ||
                                    propertyName.ToUpper() == "SVTYPE")
                                    continue;

                                object propertyValue = property.GetValue(t);

                                // The first property that is kept supplies the tag name, and the
                                // three fixed keys are added before it. This way the row values
                                // start with Selected, Tag and type, in the same order as the
                                // fixed columns.
                                if (firstProperty)
                                {
                                    firstProperty = false;

                                    // Fixed columns
                                    if (firstTag)
                                    {
                                        AddColumn("", "Selected", "checkbox");
                                        AddColumn("Tag", "Tag", "phitextbox");
                                        AddColumn("QUAMELIN Type", "QUAMELIN Type", "combobox");
                                    }

                                    AddProperty(exp, "Selected", false);

                                    // Get tag name from the first property
                                    string tagName = "";
                                    if (propertyValue != null)
                                    {
                                        // Driver-specific renaming turns separators into
                                        // underscores. For example, "DB1.Data[3]" in the first
                                        // branch becomes "DB1_Data_3". In the second branch,
                                        // "%MW100.2" loses its first character and becomes
                                        // "MW100_2". Any other driver turns "Area:Var.Bit" into
                                        // "Area_Var_Bit".
                                        if (driverType.Contains("Siemens-TIA"))
                                            tagName = propertyValue.ToString().Replace(".", "_").Replace(":", "_").Replace("[", "_").Replace("]", "").Replace("\"", "");
                                        else if (driverType.Contains("Modbus-Schneider"))
                                            tagName = propertyValue.ToString().Substring(1).Replace(".", "_");
                                        else
                                            tagName = propertyValue.ToString().Replace(".", "_").Replace(":", "_");
                                    }

                                    AddProperty(exp, "Tag", tagName);
                                    AddProperty(exp, "QUAMELIN Type", quamelinType);
                                }

                                // Column of the driver property
                                if (firstTag)
                                    AddColumn(propertyName, propertyName, "");

                                // The first property is also kept under its own name, so its raw
                                // value appears in a column beside the cleaned-up tag name.
                                AddProperty(exp, propertyName, propertyValue);
                            }

                            TagsCollection.Add(exp);
                            firstTag = false;
                        }
                    }

                    // Add to grid
                    if (TagsCollection.Count > 0)
                    {
                        // ToDataTable returns null for an empty collection, which is why it is
                        // only called when there are tags.
                        DataTable table = ToDataTable(TagsCollection);
                        this.dgItems.ItemsSource = table.DefaultView;
                    }

                    // The count includes every tag read, whether or not it later ends up in the
                    // grid.
                    tbNumberOfTags.Text = TagsCollection.Count + " tags";
                }
            }
            catch (Exception e)
            {
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.CriticalError, e);
            }

            // Disconnect
            Disconnect();

        }
        #endregion

        #region "Importación de datos de BBDD de Unity"
        /// <summary>
        /// ExpandoObject implements IDictionary&lt;string, object&gt;, so properties can be added
        /// by name at run time. An existing key is overwritten rather than causing a duplicate-key
        /// exception.
        /// </summary>
        public void AddProperty(System.Dynamic.ExpandoObject expando, string propertyName, object propertyValue)
        {
            // ExpandoObject supports IDictionary so we can extend it like this
            var expandoDict = expando as IDictionary<String, object>;
            if (expandoDict.ContainsKey(propertyName))
                expandoDict[propertyName] = propertyValue;
            else
                expandoDict.Add(propertyName, propertyValue);
        }
        /// <summary>
        /// Columns come from the first item's keys, and each row is filled from that item's values
        /// in key order. Columns added by name get the default string type, so the Selected value
        /// false is stored as the text "False"; Confirm reads it back with bool.TryParse.
        /// </summary>
        public DataTable ToDataTable(ObservableCollection<dynamic> items)
        {
            var data = items.ToArray();
            if (data.Count() == 0) return null;

            var dt = new DataTable();
            foreach (var key in ((IDictionary<string, object>)data[0]).Keys)
            {
                dt.Columns.Add(key);
            }
            foreach (var d in data)
            {
                dt.Rows.Add(((IDictionary<string, object>)d).Values.ToArray());
            }
            return dt;
        }
        #endregion
        /// <summary>
        /// Adds one grid column bound to a DataTable column name, using the template name to pick
        /// the control. Empty or "textbox" gives a text column; "phitextbox" shows a TextBlock and
        /// edits with a PhiTextBox; "combobox" shows a fixed list of five types; "checkbox" gives a
        /// checkbox column. Any other template name adds no column.
        /// </summary>
        private void AddColumn(string header, string binding, string template = "")
        {
            DataGridColumn d = null;

            // Get template
            if (string.IsNullOrEmpty(template) || template == "textbox")
            {
                d = new DataGridTextColumn();
                (d as DataGridTextColumn).Binding = new Binding(binding);
            }
            else if (template == "phitextbox")
            {
                d = new DataGridTemplateColumn();

                // Text block
                FrameworkElementFactory elementFactory = new FrameworkElementFactory(typeof(TextBlock));
                // TwoWay bindings write edits back into the DataRowView, so Confirm reads the
                // edited name and type from the row.
                Binding b = new Binding(binding);
                b.Mode = BindingMode.TwoWay;
                elementFactory.SetValue(TextBlock.TextProperty, b);

                DataTemplate dataTemplate = new System.Windows.DataTemplate();
                dataTemplate.VisualTree = elementFactory;

                (d as DataGridTemplateColumn).CellTemplate = dataTemplate;

                // Textbox
                FrameworkElementFactory elementEditFactory = new FrameworkElementFactory(typeof(PhiTextBox));
                Binding b1 = new Binding(binding);
                b1.Mode = BindingMode.TwoWay;

                elementEditFactory.SetValue(WPFHelpers.Controls.PhiTextBox.ValorProperty, b1);
                elementEditFactory.SetValue(WPFHelpers.Controls.PhiTextBox.PtbShowPopupProperty, true);

                DataTemplate dataEditTemplate = new System.Windows.DataTemplate();
                dataEditTemplate.VisualTree = elementEditFactory;

                (d as DataGridTemplateColumn).CellEditingTemplate = dataEditTemplate;

            }
            else if (template == "combobox")
            {
                d = new DataGridTemplateColumn();

                // Fill items
                List<string> itemsType = new List<string>();
                itemsType.Add("Integer");
                itemsType.Add("String");
                itemsType.Add("Float");
                itemsType.Add("Boolean");
                itemsType.Add("DateTime");

                // Combobox
                FrameworkElementFactory elementFactory = new FrameworkElementFactory(typeof(ComboBox));
                Binding b = new Binding(binding);
                b.Mode = BindingMode.TwoWay;

                elementFactory.SetValue(ComboBox.ItemsSourceProperty, itemsType);
                elementFactory.SetValue(ComboBox.SelectedItemProperty, b);
                // Combo in display mode neither takes focus nor responds to mouse clicks
                elementFactory.SetValue(ComboBox.IsHitTestVisibleProperty, false);
                elementFactory.SetValue(ComboBox.FocusableProperty, false);

                DataTemplate dataTemplate = new System.Windows.DataTemplate();
                dataTemplate.VisualTree = elementFactory;

                (d as DataGridTemplateColumn).CellTemplate = dataTemplate;

                // Combobox for edit mode
                FrameworkElementFactory elementEditFactory = new FrameworkElementFactory(typeof(ComboBox));
                Binding b1 = new Binding(binding);
                b1.Mode = BindingMode.TwoWay;

                elementEditFactory.SetValue(ComboBox.ItemsSourceProperty, itemsType);
                elementEditFactory.SetValue(ComboBox.SelectedItemProperty, b1);

                DataTemplate dataEditTemplate = new System.Windows.DataTemplate();
                dataEditTemplate.VisualTree = elementEditFactory;

                (d as DataGridTemplateColumn).CellEditingTemplate = dataEditTemplate;
            }
            else if (template == "checkbox")
            {
                d = new DataGridCheckBoxColumn();

                (d as DataGridCheckBoxColumn).Binding = new Binding(binding)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.TwoWay
                };
            }

            if (d == null)
                return;

            // Column parameters
            d.Header = header;
            // Widths: the Tag column takes the remaining space, the selection column is 25 units
            // wide, and every other column is 125.
            d.Width =
                (binding == "Tag") ? new DataGridLength(1, DataGridLengthUnitType.Star)
                    : (binding == "Selected") ? (DataGridLength)25d : 125d;

            // Columns added without a template hold driver property values, and their cell style
            // carries a read-only setter.
            if (string.IsNullOrEmpty(template))
            {
                Style style = new Style();
                style.Setters.Add(new Setter(TextBoxBase.IsReadOnlyProperty, true));
                d.CellStyle = style;
            }

            // Add column in grid
            this.dgItems.Columns.Add(d);


        }

        /// <summary>
        /// Wraps one accepted row into a TagIntegrationItem. Comm holds the driver property values
        /// keyed by column header.
        /// </summary>
        private void AddTag(string name, string type, Dictionary<string, string> comm)
        {
            // Create tag integration item
            TagIntegrationItem titem =
                new TagIntegrationItem()
                {
                    TagName = name,
                    TagType = type,
                    Comm = comm
                };

            // Add in internal list
            Tags.Add(titem);
        }

        #region Buttons

        private void btn_Accept_Click(object sender, RoutedEventArgs e)
        {
            // Confirm can refuse, when no document is selected or the tag limit warning is
            // answered No. In that case the dialog stays open.
            if (!Confirm(false))
                return;

            DialogResult = true;

            Dispose();

        }

        /// <summary>
        /// Collects rows into Tags and sets TagsDocument. When creating, only rows whose Selected
        /// cell parses as true are read; when deleting, every row is taken. In the editor, rows
        /// whose tag name already exists in the selected document are skipped in both cases.
        /// </summary>
        private bool Confirm(bool deleting)
        {
            // A document must be selected
            if (cbDocuments.SelectedItem == null)
                return false;

            // Get tags from grid rows
            foreach (DataRowView row in dgItems.Items)
            {
                bool selected = false;
                string tagName = "";
                string tagType = "";
                Dictionary<string, string> comm = new Dictionary<string, string>();

                // Item positions match the grid column order built in GetPLCTags: 0 selected, 1
                // tag name, 2 type, and every later position a driver property. The headers of
                // later columns become the keys of comm.
                for (int n = 0; n < row.Row.ItemArray.Length; n++)
                {
                    // An unparsable value leaves selected as false, so such a row is treated as
                    // unselected.
                    if (n == 0)
                        bool.TryParse(row.Row.ItemArray[n].ToString(), out selected);
                    else if (n == 1)
                        tagName = row.Row.ItemArray[n].ToString();
                    else if (n == 2)
                        tagType = row.Row.ItemArray[n].ToString();
                    else if (dgItems.Columns[n].Header != null)
                        comm.Add(dgItems.Columns[n].Header.ToString(), row.Row.ItemArray[n].ToString());

                    // Only selected rows are read when creating
                    if (!deleting && !selected)
                        break;
                }

                if (!deleting && !selected)
                    continue;

                // Only tags which don't exist in the selected document
                bool add;
                // GetManager is asked for the selected document by name, and the row is added only
                // when its tag name is not already present there.
                if (!ConfigSuite.RuntimeConfiguration.Program.IsViewer)
                    add = cbDocuments.SelectedItem != null &&
                        !TagManager.GetManager(cbDocuments.SelectedItem.ToString(), false).CheckExists(tagName);
                else
                    add = true;

                if (add)
                    AddTag(tagName, tagType, comm);
            }

            // Change value of the selected document
            TagsDocument =
                cbDocuments.SelectedItem != null ?
                cbDocuments.SelectedItem.ToString() :
                null;

            // The viewer skips the licence check and always accepts.
            if (ConfigSuite.RuntimeConfiguration.Program.IsViewer)
                return true;

            // Check free tags in Runtime licence
            int new_tags = 0;
            // Counts tags the licence must allow. A tag is counted when no runtime tag has its
            // name, or when the one found is a dummy. For example, one existing real tag, one
            // dummy and one unknown name give new_tags = 2.
            foreach (TagIntegrationItem item in Tags)
            {
                /*  Determine if item exist in tag managers, in that
                *   case, it is not a new tags, but the tag and integration one which
                *   have same name
                */
                var iTag = TagManager.GetRuntimeTagFromTagName(item.TagName);
                if (iTag == null)
                        new_tags++;
                else
                {
                    // Discard dummy tags
                    if (TagManager.IsDummyTag(iTag))
                        new_tags++;
                }
            }

            // Check Licence Tags
            if (!LicenseInfo.CanCreateNewTag(new_tags))
            {
                // Exceeding the licence only warns; answering Yes still accepts the dialog.
                if (WPFHelpers.Dialogs.CustomMessageBox.Show(
                    ConfigSuite.Internationalization.StringTable.TagIntegrationDlg_TagLimitWarning,
                    ConfigSuite.Internationalization.StringTable.TagIntegrationDlg_TagLimitTitle,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Warning)
                    == MessageBoxResult.No)
                    return false;
            }

            return true;
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;

            Dispose();
            
        }

        /// <summary>
        /// Releases the driver objects, detaches the two grid handlers attached in the constructor,
        /// and closes the window. It is called after DialogResult has been set by the accept,
        /// cancel and delete handlers.
        /// </summary>
        private void Dispose()
        {
            Runtime = null;
            hda_settings = null;

            this.dgItems.BeginningEdit -= new EventHandler<DataGridBeginningEditEventArgs>(TagIntegrationDlg_BeginningEdit);
            dgItems.PreviewKeyDown -= new System.Windows.Input.KeyEventHandler(dgItems_PreviewKeyDown);
            this.Close();


        }        

        /// <summary>
        /// Delete asks the user first, then calls Confirm in deleting mode, which takes every row
        /// regardless of its checkbox.
        /// </summary>
        private void btn_DeleteTags_Click(object sender, RoutedEventArgs e)
        {
            if (WPFHelpers.Dialogs.CustomMessageBox.Show(ConfigSuite.Internationalization.StringTable.TagIntegration_Delete, ConfigSuite.Internationalization.StringTable.Question,
                MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            if (Confirm(true))
            {
                DialogResult = true;

                Dispose();
            }
        }
        #endregion

    }
}
