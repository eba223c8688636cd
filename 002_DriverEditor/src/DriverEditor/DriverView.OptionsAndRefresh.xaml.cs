/*
 * Manages the driver tag grid's combo box options and keeps the grid in step with its items and
 * document. Options are read from XML into a default set and per-tag maps, and then combo box
 * choices fill the option lists of dependent columns for the edited item. Collection changes are
 * recorded in the added and removed lists and update each item's options. Other handlers remove
 * items by tag, reload a clean document, queue a refresh or open a cell for editing.
 */
using DriverEditor.Helpers;
using Editors;
using Kernel.Helpers.Drivers;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Controls;
using System.Xml;
using WPFHelpers.MockHelper;
using XmlHelper = DriverEditor.Helpers.XmlHelper;

namespace DriverEditor
{
    /// <summary>
    /// Interaction logic for DriverView.xaml
    /// </summary>
    public partial class DriverView : ScrollViewer, IView, INotifyPropertyChanged, ICommunicationView
    {
        #region Methodes
        /// <summary>
        /// All three option maps are replaced with empty ones before XmlHelper fills them, so
        /// values from an earlier load are dropped.
        /// </summary>
        private void LoadOptionsFromXml(XmlDocument xml)
        {
            DefaultOptions = new Dictionary<string, List<string>>();
            TagOptions = new Dictionary<string, Dictionary<string, List<string>>>();
            ComboBoxesItemsSource = new Dictionary<IDriverItem, Dictionary<string, List<string>>>();
            XmlHelper.LoadComboBoxDependencies(xml, ref DefaultOptions, ref TagOptions);
        }

        private void OnPropertyChanged(string propertyName = "")
        {
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void ComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TagOptions == null)
                return;
            ComboBox comboBox = (ComboBox)sender;
            foreach (DataGridTemplateColumn column in gridTags.Columns)
            {
                // Only columns whose cell template's root element is a ComboBox can depend on
                // another combo box.
                if (column.CellTemplate == null || column.CellTemplate.VisualTree == null || column.CellTemplate.VisualTree.Type.Name != "ComboBox") continue;
                // LoadContent builds a new ComboBox from the template rather than reading a live
                // cell, and that copy is used only for its Tag and Name.
                ComboBox cell = (ComboBox)column.CellTemplate.LoadContent();

                object tag = cell.GetValue(TagProperty);

                if (tag == null) continue;
                // A column depends on the changed combo box when its template's Tag equals that
                // combo box's Name.
                if (tag.ToString() == comboBox.Name)
                {
                    if (comboBox.SelectedItem == null) continue;
                    Dictionary<IDriverItem, Dictionary<string, List<string>>> dictionary = new Dictionary<IDriverItem, Dictionary<string, List<string>>>(ComboBoxesItemsSource);
                    // For example, if the changed box is named "Type" and "Analog" is selected,
                    // the dependent cell's list for this row's item becomes
                    // TagOptions["Type"]["Analog"].
                    dictionary[comboBox.DataContext as IDriverItem][cell.Name] = TagOptions[tag.ToString()][comboBox.SelectedItem.ToString()];
                    // A new outer dictionary is assigned, so ComboBoxesItemsSource ends up holding
                    // a different instance.
                    ComboBoxesItemsSource = dictionary;
                }
            }
        }

        private void UpdateItemOptions(IDriverItem item)
        {
            if (ItemOptions == null) return;
            if (DefaultOptions == null) return;
            // This toggles the entry: an item that already has options loses them, and any other
            // item gets a copy of the default options.
            if (ItemOptions.ContainsKey(item))
                ItemOptions.Remove(item);
            else
                ItemOptions.Add(item, new Dictionary<string, List<string>>(DefaultOptions));
        }

        private void RefreshDocument()
        {
            if (m_oDocument == null) return;
            // A document with unsaved changes is left alone, and only a clean document rebuilds
            // the grid.
            if (m_oDocument.IsDirty) return;
            InitializeGrid(m_oDocument.FullNameDocument);
        }

        private void RemoveItemsByTag(string tag, string fullNameDocument)
        {
            if (Document == null)
                return;
            if (fullNameDocument == Document.FullNameDocument)
                return;

            int index = -1;
            int i = 0;
            foreach (IDriverItem item in driverItems)
            {
                // Tags are compared without regard to case, and only the first matching item is
                // removed.
                if (item.Tag.ToUpper() == tag.ToUpper())
                {
                    index = i;
                    break;
                }
                i++;
            }
            if (index >= 0)
                driverItems.RemoveAt(index);
        }

        private void RefreshLater(string tag)
        {
            // BeginInvoke queues RefreshGrid on the dispatcher, so it runs after the current
            // handler returns.
            Dispatcher.BeginInvoke(new Action(RefreshGrid), new object[] { });
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        RemovedItems.Add((IDriverItem)item);
                        UpdateItemOptions((IDriverItem)item);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        AddedItems.Add((IDriverItem)item);
                        UpdateItemOptions((IDriverItem)item);
                    }
                    break;
            }
        }

        private void OnBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            var gridTags = GetGrid();
            if (gridTags == null)
                return;
            int index = FindItemIndex(gridTags, null);
            // The cell is found from the row index and the column's display index, so it follows
            // the column order the user sees.
            var cell = Mock.GetCell(gridTags, index, e.Column.DisplayIndex);
            if (cell != null)
                BeginCellEdit(cell, true, null);
        }
        #endregion Methodes
    }
}
