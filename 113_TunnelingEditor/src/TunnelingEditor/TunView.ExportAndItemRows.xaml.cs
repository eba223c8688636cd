/*
 * Exports the tunneling document's settings and item rows to a separator-delimited file, exposes
 * undo and redo counts and a lazily created document property container, and keeps a blank entry
 * row at the bottom of the item grid. RefreshItemRows adds a new empty TunItem only when the grid
 * is empty or its last row has a tag. ExpandTagItems removes trailing blank items from
 * Settings.Items. HasTags is the shared test for whether a row is filled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

using ConfigSuite.Internationalization;
using Editors;
using Memento;

using Microsoft.Win32;
using TunnelingEditor.Objects.Properties;
using WPFHelpers;
using WPFHelpers.Controls;
using Kernel.Helpers;
using WPFHelpers.MockHelper;
using ConfigSuite.ProjectSettings;

namespace TunnelingEditor
{
  /// <summary>
  /// Interaction logic for TunView.xaml
  /// </summary>
  public partial class TunView : ScrollViewer, INotifyPropertyChanged
  {
    #region Properties

    /// <summary>
    /// Writes nothing if the save dialog is cancelled. Any exception, including a failure to open
    /// the file, is shown to the user as a notification, and the finally block closes the writer if
    /// it was created.
    /// </summary>
    private void ExportToCsv()
    {
      System.IO.StreamWriter streamWriter = null;
      try
      {
        SaveFileDialog saveFileDialog = new SaveFileDialog();
        saveFileDialog.Filter = string.Format(StringTable.ImportExport_BrowseFilter + "|*.csv");
        saveFileDialog.InitialDirectory = Paths.TunnelingPath;
        if (saveFileDialog.ShowDialog() == true)
        {
          streamWriter = new System.IO.StreamWriter(new System.IO.FileStream(saveFileDialog.FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write));
          // Only the first character of the configured export separator is used.
          char separator = ProjectSettingsHandler.ExportSeparator[0];
          streamWriter.WriteLine("Quamelin Valrovo version" + separator + ConfigSuite.Configuration.Version.PhiSuiteVersion);
          StringLine stringLine = new StringLine(separator);
          streamWriter.WriteLine("Document Settings\nEnable" + separator + "Filter Left" + separator + "Filter Rigth" + separator);
          streamWriter.WriteLine(this.document.Enable + separator + this.fromEditor.Name + separator + this.toEditor.Name + "\r");
          stringLine.Add("From");
          stringLine.Add("Direction");
          stringLine.Add("To");
          streamWriter.WriteLine(stringLine.ToString());

          foreach (var item in Settings.Items)
          {
            stringLine = new StringLine(separator);
            // Semicolons in a tag are replaced by spaces, so "A;B" is written as "A B". An empty
            // tag is written as a single space.
            if (item.TagLeft.ToString().Contains(";"))
            {
              stringLine.Add(item.TagLeft.ToString().Replace(";", " "));
            }
            else if (string.IsNullOrEmpty(item.TagLeft))
            {
              stringLine.Add(" ");
            }
            else
            {
              stringLine.Add(item.TagLeft);
            }

            // The "G" format writes the direction as its enum member name.
            stringLine.Add(Enum.Format(typeof(TunDirection), item.Direction, "G"));

            if (item.TagRight.ToString().Contains(";"))
            {
              stringLine.Add(item.TagRight.ToString().Replace(";", " "));
            }
            else if (string.IsNullOrEmpty(item.TagRight))
            {
              stringLine.Add(" ");
            }
            else
            {
              stringLine.Add(item.TagRight);
            }

            streamWriter.WriteLine(stringLine.ToString());
          }
        }
      }
      catch (Exception ex)
      {
        Mock.notification.Show(Window.GetWindow(this), StringTable.Export_Message + ex.Message);
      }
      finally
      {
        if (streamWriter != null)
        {
          streamWriter.Close();
        }
      }
    }

    public int UndoCount
    {
      get { return undoHistory.UndoCount; }
    }

    public int RedoCount
    {
      get { return undoHistory.RedoCount; }
    }

    /// <summary>
    /// Creates the container on the first call and caches it in docProperty, so later calls return
    /// the same instance.
    /// </summary>
    public IPropertyContainer getPropertyForDoc()
    {
      if (docProperty == null)
        docProperty = new TunDocProperty((TunDocument)this.Document);
      return docProperty;
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Example: if the last row has TagLeft "X", a new row is added. If the last row has no tags,
    /// nothing is added. The rowadding flag is passed straight to AddNewItem.
    /// </summary>
    private void RefreshItemRows(bool rowadding = false)
    {
      if (dgTunItem.Items.Count != 0)
      {
        if (HasTags(dgTunItem.Items[dgTunItem.Items.Count - 1] as TunItem))
        {
          AddNewItem(rowadding);
        }
      }
      else
      {
        AddNewItem(rowadding);
      }
    }

    private void AddNewItem(bool rowadding = false)
    {
      TunItem item = new TunItem();

      // ItemRow is set before the item is added, so it equals the new item's zero-based position.
      item.ItemRow = this.document.Items.Count;

      this.document.Items.Add(item);

      // When rowadding is true, the item is also recorded in InternalItems, with a guard against
      // adding it twice.
      if (rowadding)
      {
        if (!this.document.InternalItems.Contains(item))
        {
          this.document.InternalItems.Add(item);
        }
      }

      ConfigureItemCells(item);
    }

    private void ExpandTagItems()
    {
      // Scans backward from the last item and collects the index of each item with no tags and no
      // parsed tag lists. The scan stops at the first filled item, and the item at index 0 is
      // never examined.
      int index = this.Settings.Items.Count - 1;
      TunItem tunItem;
      List<int> indexes = new List<int>();
      bool trailingEmpty = true;

      while (trailingEmpty && index != 0 && this.Settings.Items.Count != 0)
      {
        tunItem = this.Settings.Items[index];

        if (string.IsNullOrEmpty(tunItem.TagLeft)
          && string.IsNullOrEmpty(tunItem.TagRight)
          && tunItem.ParseLeftTagList.Count == 0
          && tunItem.ParseRightTagList.Count == 0)
        {
          indexes.Add(index);
        }
        else
        {
          trailingEmpty = false;
        }

        index--;
      }

      ((TunDocument)Document).IsOpening = true;

      // The indexes were collected in descending order, so each removal leaves the positions still
      // to be removed unchanged. These removals run while IsOpening is true.
      foreach (int tmpIndex in indexes)
      {
        this.Settings.RemoveItemAt(tmpIndex);
      }

      ((TunDocument)Document).IsOpening = false;
    }

    /// <summary>
    /// A null item counts as having no tags. The parsed tag lists are not checked here.
    /// </summary>
    private bool HasTags(TunItem tunItem)
    {
      return tunItem != null &&
          (!string.IsNullOrEmpty(tunItem.TagLeft) ||
          !string.IsNullOrEmpty(tunItem.TagRight));
    }
    #endregion Methods

  }
}
