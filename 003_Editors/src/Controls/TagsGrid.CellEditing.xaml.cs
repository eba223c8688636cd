/*
 * Commits edits in a tag grid and records the net change for each tag in UpdatedItems. When a cell
 * edit ends, the handler copies the picker's tag and error into the row and compares the row with
 * the clone in itemOldValue. It then raises a change event and calls AddItemToUpdate or
 * AddItemToRemove. These two methods fold repeated edits of one tag together, so that adding a tag
 * and then removing it cancel out. TryAddNewItem then appends a blank row unless the last row is
 * already blank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Dialogs;
using WPFHelpers.Controls;

namespace Editors.Controls
{
	public partial class TagsGrid : DataGridFix, IDisposable
	{
		#region Colorized CellEditEnding
		private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
		{
			DataGridCell cell = null;

			TagPicker tagPicker;
			TGChangedRoutedEventArgs events;
			TagsListItem rowItem;

			bool changed = false;
			string newTag;

			// Re-syncs EditingItem to the committed row when it is stale or no longer in the list.
			if (oTagsList.IndexOf(EditingItem) == -1 || EditingItem != e.Row.Item)
				EditingItem = (TagsListItem)e.Row.Item;

			cell = WPFHelpers.DataGridHelper.GetCell(this, oTagsList.IndexOf(EditingItem), 0);
			// When no TagPicker is found in the first column, the row keeps its bound values.
			tagPicker = WPFHelpers.WPFHelper.FindVisualChild<TagPicker>(cell.Content as ContentPresenter);
			if (tagPicker != null)
			{
				EditingItem.Tag = tagPicker.NameTag;
				EditingItem.Error = tagPicker.ErrorMessage;
			}

			if (!(e.Row.Item is TagsListItem))
				return;

			rowItem = (TagsListItem)e.Row.Item;
			events = new TGChangedRoutedEventArgs(OnChangeEvent);
			isEditing = false;

			// An empty old tag means the row was blank before the edit, so this branch handles
			// creation.
			if (string.IsNullOrEmpty(itemOldValue.Tag))
			{
				if (rowItem.Tag == "")
				{
					newTag = "";
					if (e.Column.Header.ToString() == ConfigSuite.Internationalization.StringTable.DGrid_Tag && cell != null && tagPicker != null)
						newTag = tagPicker.ptbTagName.Text;
					rowItem.Tag = newTag;
				}

				if (IsTagInUse(rowItem))
				{
					// The handler is detached while the dialog is open, so an edit ending during
					// that time does not re-enter it.
					base.CellEditEnding -= OnCellEditEnding;
					WPFHelpers.Dialogs.CustomMessageBox.Show(string.Format(ConfigSuite.Internationalization.StringTable.TagsGrid_TagAlreadyInUse, EditingItem.Tag));
					EditingItem.Tag = "";
					EditingItem.Error = "";
					base.CellEditEnding += OnCellEditEnding;
					return;
				}

				if (rowItem.Tag != itemOldValue.Tag)
				{
					events.Action = TGAction.New;
					base.RaiseEvent(events);
					AddItemToUpdate(EditingItem);
				}
			}
			else
			{
				if (IsTagInUse(rowItem))
				{
					base.CellEditEnding -= OnCellEditEnding;
					WPFHelpers.Dialogs.CustomMessageBox.Show(string.Format(ConfigSuite.Internationalization.StringTable.TagsGrid_TagAlreadyInUse, EditingItem.Tag));
					EditingItem.Tag = "";
					EditingItem.Error = "";
					base.CellEditEnding += OnCellEditEnding;
					return;
				}

				if (rowItem.Tag == "")
				{
					events.Action = TGAction.Replaced;
					base.RaiseEvent(events);
					AddItemToRemove((TagsListItem)itemOldValue.Clone());
				}
				else if (rowItem.Tag != itemOldValue.Tag)
				{
					changed = true;
					// Tags containing "[" are compared without spaces, so "A[1, 2]" and "A[1,2]"
					// count as unchanged.
					if (rowItem.Tag.Contains("[") && itemOldValue.Tag.Contains("["))
					{
						changed = rowItem.Tag.Replace(" ", "") != itemOldValue.Tag.Replace(" ", "");
					}

					if (changed)
					{
						events.Action = TGAction.Replaced;
						base.RaiseEvent(events);
						AddItemToUpdate(EditingItem);
						AddItemToRemove((TagsListItem)itemOldValue.Clone());
					}
				}
				else if (itemOldValue.Item != rowItem.Item)
				{
					events.Action = TGAction.Replaced;
					base.RaiseEvent(events);
					AddItemToUpdate(EditingItem);
				}
				else
				{
					return;
				}
			}

			if (EditingItem != null)
			{
				// The snapshot becomes the baseline for the next edit, and a row with both fields
				// empty is dropped.
				itemOldValue = (TagsListItem)EditingItem.Clone();
				if (string.IsNullOrEmpty(EditingItem.Tag) && string.IsNullOrEmpty(EditingItem.Item))
				{
					oTagsList.Remove(EditingItem);
				}
			}

			isEditing = false;
			TryAddNewItem();
		}
		#endregion

		#region Colorized BeginningEdit
		private void OnBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
		{
			DataGridCell cell;

			// Only one cell may be in edit at a time.
			if (IsEditingCell)
			{
				e.Cancel = true;
				return;
			}

			cell = WPFHelpers.DataGridHelper.GetCell(this, base.Items.IndexOf(CurrentItem as TagsListItem), e.Column.DisplayIndex);
			if (cell != null)
			{
				ConfigureCellTemplate(cell, null);
			}
		}
		#endregion

		public void TryAddNewItem()
		{
			TagsListItem item;

			// A new row is added for an empty list, or when the last row has a Tag or an Item.
			if (oTagsList.Count == 0 || (!String.IsNullOrEmpty(oTagsList[oTagsList.Count-1].Tag) || !String.IsNullOrEmpty(oTagsList[oTagsList.Count-1].Item)))
			{
				item = new TagsListItem();
				oTagsList.Add(item);
				base.ScrollIntoView(item);
			}
		}

		public void AddItemToUpdate(TagsListItem updatedItem)
		{
			int idx;
			// Matching is by tag, as the list holds clones of the rows.
			idx = UpdatedItems.FindIndex(u => u.Tag == updatedItem.Tag);
			// The first change to a tag is recorded as New.
			if (idx == -1)
			{
				updatedItem.Action = TGAction.New;
				UpdatedItems.Add((TagsListItem)updatedItem.Clone());
				return;
			}

			// A Deleted entry followed by an update leaves no net change, so the entry is dropped.
			if (UpdatedItems[idx].Action == TGAction.Deleted)
				UpdatedItems.RemoveAt(idx);
			else
			{
				// The earlier action is kept, so a tag first recorded as New stays New.
				updatedItem.Action = UpdatedItems[idx].Action;
				UpdatedItems[idx] = (TagsListItem)updatedItem.Clone();
			}
		}

		private void AddItemsToUpdate(List<TagsListItem> updatedItems)
		{
			foreach (TagsListItem item in updatedItems)
				AddItemToUpdate(item);
		}

		public void AddItemToRemove(TagsListItem removedItem)
		{
			TagsListItem item;
			TagsListItem updatedItem;

			item = oTagsList.FirstOrDefault(t => t.Tag == removedItem.Tag);
			updatedItem = UpdatedItems.Find(u => u.Tag == removedItem.Tag);

			if (item == null)
				item = updatedItem;

			removedItem.Action = TGAction.Deleted;

			// No entry means the removal is recorded, while an entry marked New cancels out.
			if (updatedItem == null)
				UpdatedItems.Add((TagsListItem)removedItem.Clone());
			else if (updatedItem.Action == TGAction.New)
				UpdatedItems.Remove(updatedItem);
			else
				updatedItem.Action = TGAction.Deleted;

			oTagsList.Remove(item);
		}

		public void RaiseOnChangeEvent(TGAction action)
		{
			TGChangedRoutedEventArgs events;

			events = new TGChangedRoutedEventArgs(OnChangeEvent);
			events.Action = action;
			base.RaiseEvent(events);
		}
	}
}
