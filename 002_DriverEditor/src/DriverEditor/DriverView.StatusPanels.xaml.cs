using ConfigSuite.Internationalization;
using Editors;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Kernel.Helpers;
using WPFHelpers;
using Kernel.Helpers.Drivers;
using WPFHelpers.Collections;
using WPFHelpers.Controls;
using DataGridRow = System.Windows.Controls.DataGridRow;
using Editors.Controls;
using System.Runtime.CompilerServices;
using DriverEditor.Objects.Properties;

namespace DriverEditor;

/// <summary>
/// Логика взаимодействия для DriverView.xaml
/// </summary>
public partial class DriverView : ScrollViewer, IView, ISelectable, IDisposable, ICommunicationView, System.ComponentModel.INotifyPropertyChanged
{
    #region Methods

    private void ShowStatusGroup(bool isRead, ConfigurationItem i)
    {
        var tb = isRead ? tbStatusRead : tbStatusWrite;
        var tp = isRead ? tpStatusRead : tpStatusWrite;
        var gb = isRead ? gbRead : gbWrite;
        if (i == null)
        {
            return;
        }

        // Groups are only hidden here, never shown; a label is still applied to a hidden group.
        if (i.Show == false)
        {
            gb.Visibility = Visibility.Collapsed;
            tb.Visibility = Visibility.Collapsed;
            tp.Visibility = Visibility.Collapsed;
        }
        if (string.IsNullOrEmpty(i.Label))
            return;
        gb.Header = i.Label;
        tb.Text = "Status " + i.Label + ": ";
    }

    private void BuildStatusPanels()
    {
        // Driver devices and drivers that do not need subscription keep the read group built by
        // ShowStatusGroup.
        if (m_oDocument.IsDriverDevice || !Kernel.Helpers.Drivers.JsonHelper.NeedSubscribeItems(m_oDocument.FullName))
            return;

        gbRead.Header = StringTable.Driver_ReadSubscription;
        var sp = new StackPanel();
        sp.Orientation = Orientation.Horizontal;
        var l = new Label();
        l.Content = StringTable.View_Enable;
        var cb = new ComboBox();
        cb.Items.Add("TRUE");
        cb.Items.Add("FALSE");
        var path = "Document.SubscribeItems";
        BindProperty(cb, Selector.SelectedItemProperty, path, false);
        sp.Children.Add(l);
        sp.Children.Add(cb);
        gbRead.Content = sp;
        gbRead.Visibility = Visibility.Visible;
        gridRead.Visibility = Visibility.Collapsed;
        tbStatusRead.Visibility = Visibility.Visible;
        tpStatusRead.Visibility = Visibility.Visible;
    }
    #endregion
    /// <summary>
    /// Асинхронный вызов для формирования (или обновления) выпадающего списка параметра
    /// </summary>
    /// <param name="value">Значение параметра, в зависимости фильтрующее выпадающий список</param>
    /// <param name="row">Строка, в которой происходит обновление</param>
    /// <param name="item">Item из DriverEditor.json, содержит зависимости, которые нужно учитывать</param>
    /// <param name="index">Номер столбца, который нужно обновить</param>
    /// <returns></returns>
    public async Task UpdateComboboxItemsEventAsync(string value, DataGridRow row, TagsGridDriverItem item, int index, bool isInitializing)
    {
        ApplyDependentItems(value, row, item, index, isInitializing);
    }
    /// <summary>
    /// Метод для обновления выпадающего списка в случае зависимостей
    /// </summary>
    /// <param name="value">Значение параметра, в зависимости фильтрующее выпадающий список</param>
    /// <param name="row">Строка, в которой происходит обновление</param>
    /// <param name="item">Item из DriverEditor.json, содержит зависимости, которые нужно учитывать</param>
    /// <param name="index">Номер столбца, который нужно обновить</param>
    /// <param name="isInitialing">Является ли проставление флагом, что это инициализация документа</param>
    private void ApplyDependentItems(string value, DataGridRow row, TagsGridDriverItem item, int index, bool isInitialing)
    {
        var cell = WPFHelper.GetCell(gridTags, row, index);
        if (cell == null)
            return;

        var comb = WPFHelper.FindVisualChild<ComboBox>(cell);
        if (comb == null)
            return;

        var items = JsonHelper.GetItemsDepedentValue(m_oDocument.DriverType, value);
        // A null or empty dependency list leaves the existing choices and value unchanged.
        if (items == null) return;
        if (items.Count <= 0) return;

        // isLoading2 stays set while the list and value are swapped, and is cleared on every path
        // past this point.
        isLoading2 = true;
        item.TemplateItems = items;
        // The '¨' separator splits item.Item into per-column values; index selects this column's
        // value, so the same separator must be used when writing it back.
        var current = StringLine.GetElement(item.Item, index, '¨');
        // During initialization a non-empty stored value is kept even if it is not in the new
        // list, so loading a document does not overwrite saved settings; otherwise an invalid
        // value is replaced by the first allowed item.
        if (!isInitialing || string.IsNullOrEmpty(current))
        {
            if (!item.TemplateItems.Contains(current))
            {
                // InUndoRedo is raised around the assignment and cleared right after, so this
                // automatic reset is set apart from a user edit; clearing it again is required or
                // later edits would be affected.
                item.InUndoRedo = true;
                item.Item = StringLine.SetElement(item.Item, index, items[0], '¨');
                item.InUndoRedo = false;
            }
        }
        isLoading2 = false;
    }
    /// <summary>
    /// Первая инициализация информации об интерфейсе из DriverEditorProperties.json
    /// </summary>
    /// <param name="communicationInterface"></param>
    private void LoadConfiguration(JObject communicationInterface)
    {
        var composit = JsonHelper.GetDocProperties(communicationInterface);
        var index = 0;
        foreach (var item in composit)
        {
            AddConfigurationItem(item, index, item.IsWorksheet);
            // Buttons take no column position, so only non-button items advance the index; e.g.
            // items text, button, text get indices 0, 1, 1.
            if (item.Component != "button")
                index++;
        }

        var tagItem = JsonHelper.GetReadWriteProperties(true, communicationInterface);
        ShowStatusGroup(true, tagItem);
        var comm = JsonHelper.GetReadWriteProperties(false, communicationInterface);
        ShowStatusGroup(false, comm);
        // Runs after both status groups are set up, because it overrides the read group's header,
        // content and visibility when the driver needs item subscription.
        BuildStatusPanels();

        foreach (var reads in composit)
        {
            foreach (var item in m_oDocument.PropsDocument)
            {
                // Only the first property with a matching name receives the connection flag.
                if (item.Name != reads.Name) continue;
                item.IsConnection = reads.Comm;
                break;
            }
            ApplyVisibilityBindings(reads);
        }
    }
}
