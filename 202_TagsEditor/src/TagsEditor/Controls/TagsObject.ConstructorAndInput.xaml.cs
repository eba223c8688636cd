/*
 * Handles selection and keyboard events for the tag grid, and lets callers detach insert-tag
 * handlers. The constructor attaches the grid handlers once. Selection changes pass the selected
 * row's data, and whether exactly one distinct row is selected, to a callback. On key down, Ctrl+V
 * pastes, typing keys start a cell edit, and Enter or F3 ends an edit. A flag is set on Tab key
 * down and cleared on Tab key up.
 */
using System.Windows.Documents;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using TagsEditor.Controls.TagsList;
using FocusManager = System.Windows.Input.FocusManager;
using Keyboard = System.Windows.Input.Keyboard;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using WPFHelpers;
using WPFHelpers.DataVirtualization;

namespace TagsEditor.Controls
{
	/// <summary>
	/// Логика взаимодействия для TagsObject.xaml
	/// </summary>
	public partial class TagsObject
	{
		public void UnregisterInsertTag(InsertTagHandler handler)
		{
			if (insertTagAction != null)
			{
				// The invocation list is an array snapshot, so removing handlers inside the loop
				// does not disturb the iteration.
				var invocationList = insertTagAction.GetInvocationList();

				foreach (var item in invocationList)
				{
					// Only the method is compared, not the target instance, so every subscriber
					// using the same method is removed, whichever object it belongs to.
					if (item.Method == handler.Method)
					{
						InsertTagEvent -= (InsertTagHandler)item;
					}
				}
			}
		}

		public TagsObject()
		{
			InitializeComponent();

			dgTags.SelectedCellsChanged += OnSelectedCellsChanged;

			dgTags.Loaded += OnLoaded;

			dgTags.PreviewKeyUp += OnPreviewKeyUp;

			DataContextChanged += OnDataContextChanged;

			dgTags.BeginningEdit += OnBeginningEdit;

			dgTags.PreviewKeyDown += DgTags_PreviewKeyDown;
		}

		/// <summary>
		/// The first added cell takes priority. If no cell was added, the first cell still selected
		/// after a removal is reported. Null with true is reported only when no cells remain
		/// selected.
		/// </summary>
		private void OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
		{
			DataGridCellInfo cellInfo;
			if (e.AddedCells.Count > 0)
			{
				cellInfo = e.AddedCells[0];
				if (cellInfo.Item != null)
				{
					// IndexOf returns -1 for an item not in Items, which ends the handler without
					// a callback.
					var index = dgTags.Items.IndexOf(cellInfo.Item);
					if (index < 0)
						return;

					var tagWrapper = dgTags.Items[index] as DataWrapper<TagWrapper>;
					if (tagWrapper == null)
						return;

					if (this.dataGridSelectionChangedAction != null)
						this.dataGridSelectionChangedAction(tagWrapper.Data, CompareSelectedItemsWithOne(true, false, false));
					return;
				}
			}
			if (e.RemovedCells.Count > 0)
			{
				cellInfo = e.RemovedCells[0];
				if (cellInfo.Item != null && dgTags.SelectedCells.Count > 0)
				{
					cellInfo = dgTags.SelectedCells[0];
					if (cellInfo.Item != null)
					{
						var index = dgTags.Items.IndexOf(cellInfo.Item);
						if (index < 0)
							return;

						var tagWrapper = dgTags.Items[index] as DataWrapper<TagWrapper>;
						if (tagWrapper == null)
							return;

						if (this.dataGridSelectionChangedAction != null)
							this.dataGridSelectionChangedAction(tagWrapper.Data, CompareSelectedItemsWithOne(true, false, false));
						return;
					}
				}
			}

			if (dgTags.SelectedCells.Count != 0)
				return;

			if (dataGridSelectionChangedAction != null)
				dataGridSelectionChangedAction(null, true);
		}

		/// <summary>
		/// Counts the distinct rows among the selected cells. More wins over less: (equal, more)
		/// gives count &gt;= 1 or count &gt; 1, (equal, less) gives count &lt;= 1 or count &lt; 1,
		/// and neither flag gives count == 1. For example, three cells in two rows give a count of
		/// 2.
		/// </summary>
		public bool CompareSelectedItemsWithOne(bool equal, bool more, bool less)
		{
			var temp = new List<DataWrapper<TagWrapper>>();
			foreach (var item in dgTags.SelectedCells)
			{
				// Once two rows are collected, no flag combination can change its answer, so the
				// count is capped at 2.
				if (temp.Count > 1)
					break;

				var tagWrapper = item.Item as DataWrapper<TagWrapper>;
				if (tagWrapper != null)
				{
					if (!temp.Contains(tagWrapper))
						temp.Add(tagWrapper);
				}
			}

			if (more)
			{
				if (equal)
					return temp.Count >= 1;
				return temp.Count > 1;
			}
			else if (less)
			{
				if (equal)
					return temp.Count <= 1;
				return temp.Count < 1;
			}
			return temp.Count == 1;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			if (dgTags.SelectedItems.Count > 0)
				dgTags.Focus();

			// Detaching makes the focus step run only on the first load.
			dgTags.Loaded -= OnLoaded;
		}

		public void DgTags_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Requires Control alone: Ctrl+Shift+V does not paste.
			if (CanPasteTags && Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.V)
			{
				Paste();
				e.Handled = true;
				return;
			}
			else
			if (dgTags.CurrentItem == null)
			{
				return;
			}
			else
			if (Keyboard.Modifiers != ModifierKeys.Control && Keyboard.Modifiers != ModifierKeys.Alt && e.Key != Key.Delete &&
				((e.Key >= Key.D0 && e.Key <= Key.Z) || (e.Key >= Key.NumPad0 && e.Key <= Key.Divide) || (e.Key >= Key.Oem1 && e.Key <= Key.Oem102) || e.Key == Key.Enter || e.Key == Key.F3))
			{
				if (dgTags.CurrentColumn != null)
				{
					var icell = DataGridHelper.GetCell(dgTags, dgTags.Items.IndexOf(dgTags.CurrentItem), dgTags.CurrentColumn.DisplayIndex);

					if (icell != null)
					{
						// An editor containing a ComboBox keeps Enter and F3 for itself. Otherwise
						// editing ends, and F3 also cancels the row edit.
						if ((e.Key == Key.Enter || e.Key == Key.F3) && icell.IsEditing)
						{
							var cp = icell.Content as ContentPresenter;
							if (cp != null && DataGridHelper.GetVisualChild<ComboBox>(cp) != null)
								return;

							icell.IsEditing = false;

							if (e.Key == Key.F3)
								dgTags.CancelEdit();
							return;
						}

						// Any other typing key starts editing the current cell.
						BeginCellEdit(icell);
					}
				}
			}
			else
			if (e.Key == Key.Tab)
			{
				allowDynamicEdit = true;
			}
		}

		private void OnPreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Tab)
			{
				allowDynamicEdit = false;
			}
		}
	}
}
