using System;
using System.Xml;
using DriverEditor.Helpers;
using System.Windows;
using System.Windows.Controls;
using DriverEditor.Objects.Properties;
using System.Collections.Generic;
using System.Windows.Markup;

namespace DriverEditor
{
    /// <summary>
    /// Логика взаимодействия для DriverView.xaml
    /// </summary>
    public partial class DriverView
    {
        /// <summary>
        /// Заполнить документ свойствами драйвера из конфигурационного файла драйвера (драйвер не запущен)
        /// </summary>
        /// <param name="docCfg">xml-документ из конфигурационного файла драйвера</param>
        private void LoadProperties(XmlDocument docCfg)
        {
            // The list is created only when absent, so properties from earlier loads stay and new
            // ones are appended after them.
            if (m_oDocument.PropsDocument == null)
                m_oDocument.PropsDocument = new List<DriverDocumentProperty>();

            // Each "docProperty" element anywhere in the document adds one property, in document
            // order; duplicates by name are all kept.
            foreach (XmlNode nodeProperty in docCfg.GetElementsByTagName("docProperty"))
            {
                DriverDocumentProperty p = new();

                // A missing attribute falls back to a default: empty name and value, and type
                // "string".
                p.Name = Helpers.XmlHelper.GetAttributeValue(nodeProperty, "name") ?? "";
                p.Type = Helpers.XmlHelper.GetAttributeValue(nodeProperty, "type") ?? "string";
                p.Value = Helpers.XmlHelper.GetAttributeValue(nodeProperty, "value") ?? "";

                // The property is added before the logic check, so it is already in the list when
                // the logic settings are created.
                m_oDocument.PropsDocument.Add(p);

                // Если среди свойств драйвера найдено "logic", то необходимо создать и
                // заполнить свойства логики драйвера и параметров слотов драйвера
                if (p.Type == "logic")
                    m_oDocument.CreatePropDocumentLogic();
            }
        }

        /// <summary>
        /// Заполнить таблицу rich-UI с конфигурационным файлом драйвера (драйвер не запущен)
        /// </summary>
        /// <param name="docCfg">xml-документ из конфигурационного файла драйвера</param>
        private void LoadConfiguration(XmlDocument docCfg)
        {
            if (docCfg == null)
                return;

            // Each "docConfiguration" element becomes one group box placed in the driver grid.
            foreach (XmlNode nodeCfg in docCfg.GetElementsByTagName("docConfiguration"))
            {
                GroupBox grbPanel = new();
                grbPanel.Margin = new Thickness(5, 0, 5, 0);

                StackPanel spnlPanel = new();
                spnlPanel.Orientation = System.Windows.Controls.Orientation.Vertical;

                // Child elements with other names are ignored.
                foreach (XmlNode nodePanel in nodeCfg.ChildNodes)
                {
                    switch (nodePanel.Name)
                    {
                        case "header":
                            // An empty header or row element is skipped, so the box keeps its
                            // default header or grid row.
                            if (nodePanel.ChildNodes.Count > 0)
                                grbPanel.Header = nodePanel.FirstChild.Value;
                            break;
                        case "row":
                            // A row that does not parse as an integer is ignored, and the box
                            // stays in its default row.
                            if (nodePanel.ChildNodes.Count > 0 && int.TryParse(nodePanel.FirstChild.Value, out int row))
                                Grid.SetRow(grbPanel, row);
                            break;
                        case "elements":
                            foreach (XmlNode nodeElement in nodePanel.ChildNodes)
                                spnlPanel.Children.Add(BuildPanel(nodeElement));
                            break;
                    }
                }

                // The stack panel is attached after all children are read, so the order of header,
                // row and elements in the XML does not matter.
                grbPanel.Content = spnlPanel;
                gridDriver.Children.Add(grbPanel);
            }
        }
    }
}
