/*
 * Builds the editor entry for one driver configuration item: a label and a control chosen by the
 * item's component type, tied to the document property of the same name or to one made by
 * CreateDriverProperty. The pair is wrapped in a horizontal panel and added to a per-row panel, so
 * items that share a row number sit side by side. Worksheet items use their own row dictionary,
 * are shown in gInfoWorksheet and have their property names recorded in WorksheetProps. All other
 * items use mainPanels and gInfo. Both row dictionaries are created on first use and kept across
 * calls.
 */
using Editors;
using Kernel.Helpers.Drivers;
using ConfigSuite;
using DriverEditor.Objects;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WPFHelpers.Collections;
using DriverEditor.Objects.Properties;
using Kernel;
using WPFHelpers.Controls;

namespace DriverEditor
{
    /// <summary>
    /// Interaction logic for DriverView.xaml
    /// </summary>
    public partial class DriverView : ScrollViewer, IView, ICommunicationView
    {
#nullable enable
        private void AddConfigurationItem(ConfigurationItem a_item, int a_iGroup, bool a_boIsWorksheet)
        {
            var item = a_item;
            StackPanel panel;
            Label l;
            Control? control;
            DriverDocumentProperty? prop;
            int row;
            double left, right;
            panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;
            panel.VerticalAlignment = VerticalAlignment.Center;
            l = new Label();
            l.Content = item.Label;
            l.Name = "labe" + item.Name;
            l.VerticalAlignment = VerticalAlignment.Center;
            control = null;
            // Properties are matched by exact name. The position of the found or created property
            // in PropsDocument is written into each binding path when the control is built, so the
            // path keeps pointing at that position.
            prop = m_oDocument.PropsDocument.FirstOrDefault(x => x.Name == item.Name);
            if (prop is null) prop = CreateDriverProperty(item);
            string? strType = item.Component;
            if (strType == "combobox")
            {
                control = new ComboBox();
                BindProperty(control, Selector.SelectedItemProperty,
                    $"Document.PropsDocument[{m_oDocument.PropsDocument.IndexOf(prop)}].Value", false);
                ((ItemsControl)control).ItemsSource = item.Items;
                if (!string.IsNullOrEmpty(prop.Value))
                {
                    // A stored value is matched as the item text itself; one that matches no entry but
                    // parses as an integer is treated as a list position; an empty value selects the first entry.
                    string strValue = prop.Value;
                    ((ComboBox)control).SelectedItem = strValue;
                    if (((ComboBox)control).SelectedItem is null && int.TryParse(strValue, out int index)) ((ComboBox)control).SelectedIndex = index;
                }
                else ((ComboBox)control).SelectedIndex = 0;
            }
            else if (strType == "checkbox")
            {
                control = new CheckBox();
                BindProperty(control, CheckBox.IsCheckedProperty,
                    $"Document.PropsDocument[{m_oDocument.PropsDocument.IndexOf(prop)}].Value", false);
                // bool.TryParse ignores case, so "True" or "true" checks the box, while "1", an
                // empty value or any other unparsable text leaves it unchecked.
                bool.TryParse(prop.Value, out bool boChecked);
                ((CheckBox)control).IsChecked = boChecked;
            }
            else if (strType == "passwordbox")
            {
                // No binding is set for this component; the property object is kept in Tag and
                // edits go to OnPasswordChanged.
                control = new PasswordBox();
                control.Tag = prop;
                ((PasswordBox)control).Password = prop.Value;
                ((PasswordBox)control).PasswordChanged += OnPasswordChanged;
            }
            else if (strType == "button")
            {
                // The button shows the item label as its own text, so the side label is blanked.
                // Tag carries the item's DefaultValue for ShowDriverConfigDialog.
                l.Content = "";
                control = new Button();
                control.Tag = item.DefaultValue;
                ((Button)control).Content = item.Label;
                ((Button)control).Click += ShowDriverConfigDialog;
            }
            else
            {
                // "textbox" and any unknown component
                control = new PhiTextBox();
                ((PhiTextBox)control).AcceptReservedWords = true;
                BindProperty(control, PhiTextBox.ValorProperty,
                    $"Document.PropsDocument[{m_oDocument.PropsDocument.IndexOf(prop)}].Value", false);
                ((PhiTextBox)control).Valor = prop.Value;
            }

            if (control is null) return;
            control.Name = "ctrl" + item.Name;
            // Default margin, replaced below when a margin setting applies.
            control.Margin = new Thickness(5, 5, 0, 0);
            control.VerticalAlignment = VerticalAlignment.Center;
            control.VerticalContentAlignment = VerticalAlignment.Center;

            double width;
            // A missing, non-numeric or negative width falls back to 100.
            if (!double.TryParse(item.Width, out width) || width < 0) width = 100;
            control.Width = width;
            // Height is fixed for every component; only the width comes from the item.
            control.Height = 25;

            // double.TryParse writes 0 when parsing fails, so the -1 starting values do not
            // survive a missing margin. For example, MarginLeft "10" with no MarginRight gives
            // Thickness(10,0,0,0), which drops the default top margin of 5. Negative sides are
            // clamped to 0, and the default 5,5,0,0 stays only when both values parse as negative.
            left = -1;
            double.TryParse(item.MarginLeft, out left);
            right = -1;
            double.TryParse(item.MarginRight, out right);
            if (left >= 0 || right >= 0)
            {
                control.Margin = new Thickness((left > 0) ? left : 0, 0, (right > 0) ? right : 0, 0);
            }
            panel.Children.Add(l);
            panel.Children.Add(control);

            // A missing or non-integer Row puts the item on the row numbered by its group index.
            if (!int.TryParse(item.Row, out row)) row = a_iGroup;
            Dictionary<int, StackPanel>? dictionary;
            if (a_boIsWorksheet)
            {
                m_oDocument.WorksheetProps.Add(prop.Name);
                if (panelsByKey is null) panelsByKey = new Dictionary<int, StackPanel>();
                dictionary = panelsByKey;
            }
            else
            {
                if (mainPanels is null) mainPanels = new Dictionary<int, StackPanel>();
                dictionary = mainPanels;
            }
            StackPanel filaPanel;
            // Row panels are reused, so every item with the same row number lands in one
            // horizontal panel in the order the items are added.
            if (dictionary.ContainsKey(row))
            {
                filaPanel = dictionary[row];
            }
            else
            {
                filaPanel = new StackPanel();
                filaPanel.Margin = new Thickness(0, 5, 0, 0);
                filaPanel.Orientation = Orientation.Horizontal;
                dictionary.Add(row, filaPanel);
            }
            filaPanel.Children.Add(panel);
            // The Contains checks keep a reused row panel from being added twice. Rows appear in
            // the order they are first used, not sorted by row number.
            if (a_boIsWorksheet)
            {
                if (!gInfoWorksheet.Children.Contains(filaPanel)) gInfoWorksheet.Children.Add(filaPanel);
            }
            else if (!gInfo.Children.Contains(filaPanel))
            {
                gInfo.Children.Add(filaPanel);
            }
        }
#nullable disable
    }

}
