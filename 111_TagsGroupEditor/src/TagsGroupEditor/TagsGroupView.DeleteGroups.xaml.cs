/*
 * Deletes the tag groups selected in the grid once the user confirms. It gathers the distinct
 * named groups behind the selected cells, gives up if a text box in any of their rows has focus,
 * and then asks a yes/no question. Each group is removed between BeginCompoundDo and
 * EndCompoundDo, so all removals form one undo step.
 */
namespace TagsGroupEditor
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using System.Windows;
	using System.Windows.Controls;
	using ConfigSuite.Internationalization;
	using WPFHelpers;
	using WPFHelpers.Controls;

  /// <summary>
  /// Interaction logic for TagsGroupView.xaml
  /// </summary>
  public partial class TagsGroupView : ContentControl, INotifyPropertyChanged
  {
    #region Private Methods

    private void DeleteGroups()
    {
      var selectedGroups = new List<TagsGroupItem>();
      foreach (DataGridCellInfo cell in dgTags.SelectedCells)
      {
        // Cells in one row share an item, so the Contains check keeps each group once, and groups
        // without a tag name are dropped.
        if (cell.Item is TagsGroupItem && !selectedGroups.Contains(cell.Item as TagsGroupItem) && !string.IsNullOrEmpty(((TagsGroupItem)cell.Item).TagName))
        {
          selectedGroups.Add(cell.Item as TagsGroupItem);
        }
      }

      bool isEditing = false;
      foreach (var tagGroup in selectedGroups)
      {
        if (tagGroup == null || string.IsNullOrEmpty(tagGroup.TagName))
        {
          continue;
        }

        var row = dgTags.ItemContainerGenerator.ContainerFromItem(tagGroup) as DataGridRowFix;
        // Rows with no generated container have no text boxes to check, but their groups are still
        // deleted.
        if (row == null)
        {
          continue;
        }

        List<PhiTextBox> textBoxes = WPFHelper.FindAllVisualChild<PhiTextBox>(row);
        for (int i = 0; i < textBoxes.Count; i++)
        {
          // A focused text box in any selected row means a cell is being edited, and then nothing
          // is deleted.
          isEditing |= textBoxes[i].IsFocused;
        }
      }

      if (isEditing)
      {
        return;
      }

      // Exactly one group selects the singular prompt, and any answer but Yes cancels.
      if (MockHelper.Mock.notification.Show(selectedGroups.Count == 1 ? StringTable.RecipeView_ConfirmRemoveOne_Text : StringTable.RecipeView_ConfirmRemove_Text, StringTable.Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
      {
        return;
      }

      undoHistory.BeginCompoundDo();

      using (var selectedTagsGroupItem = selectedGroups.GetEnumerator())
      {
        while (selectedTagsGroupItem.MoveNext())
        {
          var tagGroup = selectedTagsGroupItem.Current;
          this.RemoveTagItem(tagGroup, true);
        }
      }

      undoHistory.EndCompoundDo();
    }

    #endregion
  }
}
