/*
 * Part of MultiTagViewer that ties the data grid to its rows and to the linked tag vector.
 * FindCellForItem maps a row item to its visual cell, and GetDisplayName cuts a base name out of
 * the vector sample's name. LoadVector resolves the vector in remote mode, from the cached vector
 * table first and then through a tag enumerator. ReloadRows refreshes and subscribes the rows,
 * then runs ReloadContent on the UI dispatcher, while RefreshItemsSource rebinds the grid to the
 * rows collection.
 */
#region

using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using ConfigSuite;
using Graphics.Objects.Properties;
using Kernel.Tag;
using WPFHelpers;

#endregion

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        #region Выделение строки в таблице при выделении объекта на чертеже
        /// <summary>
        /// Находит ячейку в гриде, привязанную к указанному элементу данных.
        /// </summary>
        /// <param name="item">Элемент, содержащий данные ячейки.</param>
        private DataGridCell FindCellForItem(MultiTagViewerRowItemWrapper item)
        {
            DataGridCell cell = null;
            var row = dataGrid.Items[item.Index] as MultiTagViewerRow;
            var rowContainer =
                (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromItem(row);

            // The column index is found by walking the row's key/value pairs; starting at -1 makes
            // the first pair count as 0, so a match at the third pair gives 2.
            var index = -1;
            // получение индекса колонки
            row.Reset();
            while (row.MoveNext())
            {
                index++;

                var keyValuePair = row.Current;
                var rowItem = keyValuePair.Value;
                if (rowItem == item)
                {
                    break;
                }
            }

            if (rowContainer != null)
            {
                // Index is still -1 only when the row enumerated no pairs at all.
                if (index < 0) return null;
                var presenter = WPFHelper.FindVisualChild<DataGridCellsPresenter>(rowContainer);
                if (presenter == null)
                {
                    // The presenter can be missing while the row's visual tree is not yet
                    // generated; forcing a layout pass builds it so the second lookup can succeed.
                    dataGrid.UpdateLayout();
                    presenter = WPFHelper.FindVisualChild<DataGridCellsPresenter>(rowContainer);
                }

                if (presenter != null)
                {
                    // Cell containers are taken by the same position the row enumeration produced,
                    // so column order and pair order must agree.
                    cell = presenter.ItemContainerGenerator.ContainerFromIndex(index) as DataGridCell;
                }
            }

            return cell;
        }
        #endregion

        /// <summary>
        /// Получить имя базисного тега связи
        /// </summary>
        private string GetDisplayName()
        {
            // With no linked vector the display name is empty.
            if (dynamicVector == null)
                return "";
            string name = "";
            object sample = dynamicVector.getSample();
            if (sample is ITag tag)
                name = tag.Name.ValueString;
            else if (sample is TagManager manager)
                name = manager.Name;
            // Example: "Plant/Unit/SR[0][0]" gives start 11 and '[' at 13, so length 2 and the
            // result "SR"; a '/' or '[' at position 0 is ignored.
            var start = name.LastIndexOf('/') > 0 ? name.LastIndexOf('/') + 1 : 0; //Базисное имя без FullName
            var length = name.IndexOf('[') > 0
                ? name.IndexOf('[') - start //Имя без окончания с индексом SR[0][0]
                : name.Length - start;
            return name.Substring(start, length);
        }

        /// <summary>
        /// Привязать связанный с элементом тег
        /// </summary>
        /// <param name="vector">Вектор тегов</param>
        private void LoadVector(ref DynamicVector vector)
        {
            GeneralTagEnumerator tagEnum;
            string tagName;
            // Outside remote mode neither the field nor the ref argument is changed.
            if (!RuntimeConfiguration.Program.IsRemote)
                return;

            tagName = TagManager.GetVectorFullName(dynamicVector);
            // The cache is keyed by the upper-cased full name; a hit updates both the field and
            // the caller's variable.
            if (TagManager.m_dDynVectors.ContainsKey(tagName.ToUpper()))
            {
                dynamicVector = TagManager.m_dDynVectors[tagName.ToUpper()];
                vector = dynamicVector;
                return;
            }

            // Добавить префикс "@", если его не написали
            if (tagName.StartsWith("@"))
                tagEnum = new GeneralTagEnumerator(tagName,
                    null);
            else
                tagEnum = new GeneralTagEnumerator("@" + tagName, null);
            // Only a first entry parsed without error replaces the vector; otherwise both keep
            // their values.
            if (tagEnum.MoveNext() && tagEnum.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
            {
                dynamicVector = tagEnum.FindTag(tagEnum.Current) as DynamicVector;
                vector = dynamicVector;
            }

            tagEnum.Dispose();
        }

        #region Table

        /// <summary>
        /// Подписаться на все элементы таблицы
        /// </summary>
        private void SubscribeRows()
        {
            try
            {
                // Nothing is subscribed when the refresh reports failure; any exception here is
                // swallowed.
                if (!TryRefreshRows(IsScreenTag, true, true)) return;
                // Rows are locked so the collection is not changed while each row subscribes to
                // the engine.
                lock (rows)
                {
                    foreach (var row in rows)
                        row.subscribe(_engine, true);
                }
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Обновить список - сделать передачу по ссылке коллекции
        /// </summary>
        private void RefreshItemsSource()
        {
            if (Disposed) return;
            if (rows == null) return;
            RefreshAllColumns();
            dataGrid.ItemsSource = rows;
            InitializeViewer();

            // After rebinding, the adorner of the adorned control is hidden.
            if (adornedControl == null) return;
            adornedControl.IsAdornerVisible = false;
        }

        /// <summary>
        /// Обработчик события
        /// </summary>
        private void ReloadRows(string message)
        {
            SubscribeRows();
            // Invoke at Send priority blocks until ReloadContent has run on the dispatcher thread,
            // after the rows were already subscribed.
            dispatcher.Invoke(new Action(ReloadContent), DispatcherPriority.Send);
        }
    }
}
