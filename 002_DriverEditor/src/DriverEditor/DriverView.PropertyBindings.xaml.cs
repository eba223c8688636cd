/*
 * Sets up the driver property panel for this view: configuration items become entries in the
 * document's property list, and controls are bound to those entries by their index in that list.
 * Visibility bindings let one property's value show or hide another item's control. For database
 * drivers, a driver configuration XML supplies group-box headers and visibility, column defaults
 * and options. Password boxes bypass binding and push their text through a shared event handler.
 */
using Editors;
using DriverEditor.Helpers;
using DriverEditor.Objects;
using DriverEditor.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Memento;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;
using XmlHelper = DriverEditor.Helpers.XmlHelper;

namespace DriverEditor
{
    /// <summary>
    /// Interaction logic for DriverView.xaml
    /// </summary>
    public partial class DriverView : ScrollViewer, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
    {
        #region Private Methods
        private void ApplyVisibilityBindings (Kernel.Helpers.Drivers.ConfigurationItem item)
        {
            // Items without a visibility dependency keep their control's default visibility.
            if (item.VisibleDepedency.Key == null)
                return;
            for (int i = 0; i < m_oDocument.PropsDocument.Count; i++)
            {
                if (m_oDocument.PropsDocument[i].Name == item.VisibleDepedency.Key)
                {
                    // The path uses the matching property's position in PropsDocument, so it stays
                    // valid only while that list keeps its order.
                    string sBinding = "Document.PropsDocument["+i+"].Value";
                    foreach (StackPanel panel in gInfo.Children)
                        foreach (StackPanel itemPanel in panel.Children)
                            foreach (Control current in itemPanel.Children)
                            {
                                // The first four characters of the control name are dropped
                                // whatever they are, so a control named "ctrlPort" matches an item
                                // named "Port".
                                if (current.Name.Substring("ctrl".Length) == item.Name)
                                {
                                    BindVisibilityConverter(current, UIElement.VisibilityProperty, sBinding, item.VisibleDepedency.Value);
                                }
                            }
                    // Only the first property whose name equals the dependency key is used.
                    break;
                }
            }
            
        }
        /// <summary>
        /// The edited PasswordBox carries its target property in Tag. Nothing is written if the
        /// sender is not a PasswordBox or Tag holds no DriverDocumentProperty.
        /// </summary>
        private static void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            var PasswordBox = sender as PasswordBox;
            if (PasswordBox == null)
                return;
            var PasswordProperty = PasswordBox.Tag as DriverDocumentProperty;
            if (PasswordProperty != null)
                PasswordProperty.Value = PasswordBox.Password;
        }

        private DriverDocumentProperty CreateDriverProperty (Kernel.Helpers.Drivers.ConfigurationItem item)
        {
            DriverDocumentProperty newItem = new DriverDocumentProperty();
            newItem.Name = item.Name;
            // Only the "checkbox" component yields a boolean property; every other component is
            // stored as a string.
            newItem.Type = item.Component == "checkbox" ? "boolean" : "string";
            newItem.Value = item.DefaultValue;
            // The new entry goes to the end of PropsDocument, so its index is the old count, and
            // that index is what binding paths refer to.
            m_oDocument.PropsDocument.Add(newItem);
            return newItem;
        }
        private static void BindProperty(FrameworkElement item, DependencyProperty dbProperty, object nameBinding, bool bOneWayFlag = false)
        {
            Binding binding = new Binding();
            // The path is resolved against the element's data context, for example
            // "Document.PropsDocument[3].Value".
            binding.Path = new PropertyPath((string)nameBinding);
            binding.Mode = bOneWayFlag ? BindingMode.OneWay : BindingMode.TwoWay;
            item.SetBinding(dbProperty, binding);
        }

        private static void BindVisibilityConverter(Control item, DependencyProperty dbProperty, object nameBinding, List<string> values, bool bOneWayFlag = false)
        {
            Binding binding = new Binding();
            DriverConfigurationVisibleConverter g = new DriverConfigurationVisibleConverter();
            binding.Converter = g;
            // The converter receives the list of dependency values as its parameter.
            binding.ConverterParameter = values;
            binding.Path = new PropertyPath((string)nameBinding);
            binding.Mode = bOneWayFlag ? BindingMode.OneWay : BindingMode.TwoWay;
            // The source is updated on each change instead of waiting for focus loss.
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            item.SetBinding(dbProperty, binding);
        }

        private void LoadConfiguration2 (XmlDocument driverConfig)
        {
            // Configuration is loaded only for database drivers and only when an XML document is
            // given.
            if (m_oDocument.Type != DriverTypes.DB)
            {
                return;
            }

            if (driverConfig == null)
            {
                return;
            }

            ConfigureGroup(driverConfig, "read", gbRead);
            ConfigureGroup(driverConfig, "write", gbWrite);
            LoadConfiguration(driverConfig);
            LoadGridColumns(driverConfig);
            LoadOptionsFromXml(driverConfig);
            // Selection handlers are attached after all the loading steps above.
            AttachSelectionHandlers();
        }

        private void CollectColumnDefaults (XmlDocument driverConfig)
        {
            if (m_oDocument.Type != DriverTypes.DB)
            {
                return;
            }

            if (driverConfig == null)
            {
                return;
            }

            // The DefaultValue of each "column" element, in document order, is joined with "¨".
            // Two columns with "A" and "B" give "A¨B" when driverItemName starts as null. A value
            // already there is extended, not replaced.
            foreach (XmlNode column in driverConfig.GetElementsByTagName("column"))
            {
                string defaultValue = XmlHelper.GetAttributeValue(column, "DefaultValue");
                if (driverItemName == null)
                    driverItemName = defaultValue;
                else
                    driverItemName = driverItemName + "¨" + defaultValue;
            }
        }

        private void ConfigureGroup(XmlDocument xmlDocument, string nodeName, GroupBox parent)
        {
            XmlNodeList columnsList = xmlDocument.GetElementsByTagName(nodeName);

            if (columnsList != null)
            {
                if (columnsList.Count > 0)
                {
                    // Only the first element with the given tag is read.
                    XmlNode temp = columnsList[0];

                    var chGroup = XmlHelper.GetAttributeValue(temp, "Header");
                    var xmlVis = XmlHelper.GetAttributeValue(temp, "Show");

                    if (xmlVis != null)
                    {
                        // Show is compared without regard to case, so "false" or "False" also
                        // collapses the group. Any other value leaves visibility unchanged.
                        if (xmlVis.ToUpper() == "FALSE")
                        {
                            parent.Visibility = Visibility.Collapsed;
                        }
                    }

                    // Without a Header attribute, the group box keeps its existing header.
                    if (chGroup != null)
                    {
                        parent.Header = chGroup;
                    }
                }
            }
        }

        #endregion
    }
}
