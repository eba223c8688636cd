/*
 * Fills a GItemComboBox's item list from tag values and pushes that list into the ComboBox
 * controls shown in the data grid. Both list-building methods turn each entry from
 * ViewerTagManager.GetTagValues into display text through that tag's property ValueString. They
 * then walk the shared rows collection under a lock, find the ComboBox in the cell at position row
 * of each grid row, rebind it and keep its selection. PopulateComboBoxItems clears and refills the
 * list, while RebuildComboBoxItems only overwrites entries that already exist.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WPFHelpers;
using WPFHelpers.MockHelper;
using Graphics.Objects.ItemObjects;
using Graphics.Objects.Properties;
using ConfigSuite.AttributeHelper;

namespace Graphics.Objects
{
	/// <summary>
	/// Graphics object to manipulate multi-tag objects.
	/// </summary>
	public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, INumberOfDecimals
	{
		#region SetCombos

		/// <summary>
		/// Determines whether the combo holds an item with the given key.
		/// </summary>
		/// <param name="combo">The combo.</param>
		/// <param name="value">The key.</param>
		private bool HasItemWithKey(ItemObjects.GItemComboBox combo, int value)
		{
			// Linear scan over the keys, so an empty item list returns false.
			foreach (KeyValuePair<Int32, GItemComboBoxItem> item in combo.ItemsForComboBox)
			{
				if (item.Key == value)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Sets the items sources.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="combo">The combo.</param>
		/// <param name="row">The row.</param>
		private void PopulateComboBoxItems(string value, ItemObjects.GItemComboBox combo, int row)
		{
			if (combo == null)
				return;

			int index = 0;
			// Clearing first makes keys restart at 0 and match list positions: three tag values
			// give keys 0, 1 and 2.
			combo.ItemsForComboBox.Clear();
			string[] items = Kernel.Tag.ViewerTagManager.GetTagValues(value, "");

			for (int i = 0; i < items.Length; i++)
			{
				string item = items[i];
				combo.ItemsForComboBox.Add(new KeyValuePair<int, GItemComboBoxItem>(index, new GItemComboBoxItem(Kernel.Tag.ViewerTagManager.GetTagProperty(ServiceCommonTypes.Tags.TagKey.FormatTagName(item), true).ValueString)));
				index += 1;
			}

			// Iteration runs under a lock on rows, so code that also locks rows cannot change the
			// collection mid-loop.
			lock (rows)
			{
				foreach (MultiTagViewerRow item in rows)
				{
					// The row enumerator is reset and then advanced row+1 times: for row 2 that is
					// three MoveNext calls.
					item.Reset();
					for (var i = 0; i <= row; i++)
						item.MoveNext();

					// Rows without a generated container are skipped, so only rows the grid has
					// realized get rebound.
					var rowtoupdate = dataGrid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
					if (rowtoupdate == null)
						continue;

					var presenter = WPFHelper.FindVisualChild<DataGridCellsPresenter>(rowtoupdate);

					if (presenter == null)
					{
						// The cells presenter may not exist until layout has run, so layout is
						// forced and the lookup is tried once more.
						dataGrid.UpdateLayout();
						presenter = WPFHelper.FindVisualChild<DataGridCellsPresenter>(rowtoupdate);
					}

					if (presenter == null)
						continue;

					var cell = presenter.ItemContainerGenerator.ContainerFromIndex(row) as DataGridCell;
					if (cell == null) continue;

					var combo1 = WPFHelper.FindVisualChild<ComboBox>(cell);
					if (combo1 == null) continue;

					// The selection is saved before ItemsSource is replaced and restored only if
					// something was selected (index 0 or higher).
					var selectedIndex = combo1.SelectedIndex;
					combo1.ItemsSource = combo.ComboItemsSource;

					if (selectedIndex >= 0)
					{
						combo1.SelectedIndex = selectedIndex;
					}
				}
			}
		}

		/// <summary>
		/// Replaces the texts of the existing combo items and refreshes the combos of the grid.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="combo">The combo.</param>
		/// <param name="row">The row.</param>
		private void RebuildComboBoxItems(string value, ItemObjects.GItemComboBox combo, int row)
		{
			if (combo == null)
				return;

			int index = 0;
			string[] items = Kernel.Tag.ViewerTagManager.GetTagValues(value, "");

			for (int i = 0; i < items.Length; i++)
			{
				string item = items[i];
				// Only positions below Count are replaced, so the list never grows or shrinks.
				// With 2 existing items and 4 tag values, the last two values are ignored.
				if (index < combo.ItemsForComboBox.Count)
					combo.ItemsForComboBox[index] = new KeyValuePair<int, GItemComboBoxItem>(index, new GItemComboBoxItem(Kernel.Tag.ViewerTagManager.GetTagProperty(ServiceCommonTypes.Tags.TagKey.FormatTagName(item), true).ValueString));
				index += 1;
			}

			lock (rows)
			{
				foreach (MultiTagViewerRow item in rows)
				{
					item.Reset();
					for (var i = 0; i <= row; i++)
						item.MoveNext();

					var rowtoupdate = dataGrid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
					if (rowtoupdate == null)
						continue;

					var presenter = WPFHelper.FindVisualChild<DataGridCellsPresenter>(rowtoupdate);

					if (presenter == null)
					{
						dataGrid.UpdateLayout();
						presenter = WPFHelper.FindVisualChild<DataGridCellsPresenter>(rowtoupdate);
					}

					if (presenter == null)
						continue;

					var cell = Mock.ContainerFromIndex(presenter.ItemContainerGenerator, row, true) as DataGridCell;
					if (cell == null) continue;

					var combo1 = WPFHelper.FindVisualChild<ComboBox>(cell);
					if (combo1 == null) continue;

					var selectedIndex = combo1.SelectedIndex;
					// CurrentIndex is set to this grid row's index before ComboItemsSource is read
					// for the binding.
					combo.CurrentIndex = rowtoupdate.GetIndex();
					combo1.ItemsSource = combo.ComboItemsSource;

					if (selectedIndex >= 0)
					{
						combo1.SelectedIndex = selectedIndex;
					}
				}
			}
		}

		#endregion SetCombos
	}
}
