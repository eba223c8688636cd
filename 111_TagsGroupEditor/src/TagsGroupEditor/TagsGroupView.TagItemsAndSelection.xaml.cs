/*
 * Manages the tag rows of the grid and the edit, selection and paste actions on them. Each new row
 * is wired to callbacks for name validation, rename recording, change handling and removal, and
 * any row change marks the document dirty and keeps an empty row at the end. Alarm-list changing
 * events are passed to recording methods before the change takes effect. Paste wraps all its cell
 * writes in one compound undo step.
 */
using AlarmNotificationDocuments;
using Editors.Controls;
using Memento;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers;

namespace TagsGroupEditor
{
	public partial class TagsGroupView : ContentControl, INotifyPropertyChanged
	{
		private void EnsureTrailingEmptyTag()
		{
			// Adds a row only when the list is empty or the last row has a name, so typing into
			// the blank last row creates a new blank one.
			if (GroupTags.Count == 0 || !string.IsNullOrEmpty(GroupTags.Last().TagName))
				AddTagItem();
		}
		private void AddTagItem()
		{
			TagsGroupItem newGroupTag = new TagsGroupItem();
			newGroupTag.RegisterValidateTagName(IsTagNameUnique);
			newGroupTag.RegisterOnPropertyChanging(OnTagNameChanging);
			newGroupTag.RegisterOnPropertyChanged(OnTagItemPropertyChanged);
			newGroupTag.RegisterRemoveItem(RemoveTagItem);

			// Set before the add, so the index equals the row's position: the third row gets 2.
			newGroupTag.Index = GroupTags.Count;
			GroupTags.Add(newGroupTag);
		}

		private void RemoveTagItem(TagsGroupItem tagsGroupItem)
		{
			RemoveTagItem(tagsGroupItem, true);
		}

		void OnTagNameChanging(object sender, PropertyChangingEventArgs e)
		{

			TagsGroupItem item;
			if ((item = sender as TagsGroupItem) != null)
			{
				// Only TagName changes are recorded; other properties pass without a record.
				if (e.PropertyName == "TagName")
				{
					RecordTagItemRename(item);
				}
			}
		}

		void OnAlarmItemsChanging(object sender, PropertyChangingEventArgs e)
		{
			AlarmNotificationDocument alarmDocument;
			if ((alarmDocument = (sender as AlarmNotificationDocument)) != null)
			{
				if (e.PropertyName == "RemoveAlarmNotificationItems")
				{
					// Bounds check: with 3 items and RemovingItemIndex 3, nothing is recorded.
					if (alarmDocument.AlarmNotification.RemovingItemIndex >= 0 && alarmDocument.AlarmNotification.AlarmNotificationItems.Count > alarmDocument.AlarmNotification.RemovingItemIndex)
					{
						AlarmNotificationItem alarmNotificationItem = alarmDocument.AlarmNotification.AlarmNotificationItems[alarmDocument.AlarmNotification.RemovingItemIndex];
						RecordAlarmItemChange(alarmNotificationItem);
					}
					// Returns so the fallback call at the end is not reached.
					return;
				}
				if (e.PropertyName == "AddAlarmNotificationItems")
				{
					// Passes the item count as it stands before the addition.
					RecordAlarmItemRemoval(alarmDocument.AlarmNotification.AlarmNotificationItems.Count);
					return;
				}
				// Any other property name falls through to here.
				DuplicateAlarmItem(alarmDocument.ChangingItemIndex);
			}
		}

		void OnTagItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Every item property change marks the document dirty, not only renames.
			document.IsDirty = true;
			EnsureTrailingEmptyTag();
		}
		void OnDocumentNameChanged(object sender, PropertyChangedEventArgs e)
		{
			// Every change except a rename marks the document dirty.
			if (e.PropertyName != "Name")
			{
				document.IsDirty = true;
			}
		}
		void BeginCellEdit(DataGridCell cell)
		{
			editingCell = cell;

			dgTags.SelectedIndex = dgTags.Items.IndexOf((cell.Content as ContentPresenter).Content as TagsGroupItem);

			if (!cell.IsSelected) cell.IsSelected = true;
			cell.IsEditing = true;

			ContentPresenter contentPresenter = cell.Content as ContentPresenter;
			// Template and layout are forced so the TagPicker exists in the visual tree before it
			// is searched for.
			contentPresenter.ApplyTemplate();
			contentPresenter.UpdateLayout();

			var picker = MockHelper.Mock.FindVisualChild<TagPicker>(contentPresenter);
			if (picker != null)
				 picker.GetFocus();
		}
		
		public void FocusOnGrid()
		{
			dgTags.Focus();
		}

		public void SelectAll()
		{
			dgTags.SelectAll();
		}

		public void UnselectAll()
		{
			dgTags.UnselectAll();
		}

		public void Paste()
		{
			String csvString;
			if (Clipboard.ContainsText())
			{
				undoHistory.BeginCompoundDo();
				csvString = Clipboard.GetData(DataFormats.UnicodeText).ToString();
				// Strips trailing line breaks so a copied block yields no empty last row:
				// "a\tb\r\n" becomes "a\tb".
				while (csvString.EndsWith("\r\n"))
					csvString = csvString.Remove(csvString.LastIndexOf("\r\n"), "\r\n".Length);
				// Counts tabs over the whole text, not one row: "a\tb\r\nc\td" splits into 3
				// parts.
				int colsNumberInClipboard = csvString.Split('\t').ToList().Count;

				foreach (DataGridCellInfo cell in dgTags.SelectedCells)
				{
					int rowIndex = dgTags.Items.IndexOf(cell.Item);
					int columnIndex = dgTags.Columns.IndexOf(cell.Column);

					if (csvString.Contains("\r\n") && csvString.Contains('\t'))
					{
						foreach (string rowString in csvString.Split(new string[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries))
						{
							Insertion(rowIndex, columnIndex, rowString);
							rowIndex++;
						}
					}
					else if (csvString.Contains("\r\n"))
					{
						// Rereads the clipboard text rather than the trimmed string; empty lines
						// are dropped.
						List<string> copiedRows = Clipboard.GetText().Split(new string[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
						copiedRows.RemoveAll(string.IsNullOrEmpty);
						foreach (String stringRow in copiedRows)
						{
							InsertValue(rowIndex, columnIndex, stringRow);
							rowIndex++;
						}
					}
					else if (csvString.Contains('\t'))
					{
						Insertion(rowIndex, columnIndex, csvString);
					}
					else
					{
						InsertValue(rowIndex, columnIndex, csvString);
					}

					// Stops after the first selected cell when the clipboard is at least as wide
					// as the grid; otherwise pastes at each selected cell.
					if (colsNumberInClipboard >= columnCount)
						break;
				}

				// Closes the compound step so the whole paste undoes as one action.
				undoHistory.EndCompoundDo();
			}
		}
	}
}
