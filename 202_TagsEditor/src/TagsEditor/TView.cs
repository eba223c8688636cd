/*
 * Shows a tag document in a data grid, with a second alarm view that can be switched on. The
 * constructor registers this view's callbacks with the static TagsGrid, TagViewer, ViewUpdater,
 * TagManager and NewTag hooks, sets Document, and then wires the tag list's paste, insert,
 * selection and input events. Deletion, refreshes and new-tag checks all compare against the
 * document: its name "SystemTags", or its partial path with tabs turned into slashes. Paste
 * operations from either grid are bracketed into one compound undo step through the shared undo
 * history.
 */
namespace TagsEditor
{
  using Memento;
  using WPFHelpers.DataVirtualization;
  using WPFHelpers.Dialogs;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Linq;
  using System.Threading;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Media;
  using AlarmsEditor;
  using AvalonDock;
  using ConfigSuite.Internationalization;
  using Kernel;
  using Kernel.Helpers;
  using Kernel.Messages;
  using Kernel.Tag;
  using TagsEditor.Controls;
  using TagsEditor.Controls.TagsList;
  using TagsEditor.DockableWindow;
  using TagsEditor.PropertyObjects;
  using Editors;
  using Editors.Controls;

  public partial class TView : Grid, IView, ISelectable, IDisposable
  {
    private TDocument document;
    /// <summary>
    /// Undo history over the grid's virtualizing collection; while it is null, BeginEndCompoundUndo
    /// does nothing.
    /// </summary>
    private UndoRedoHistory<VirtualizingCollection<TagWrapper>> undoHistory;
    /// <summary>
    /// Static, so a single value is shared by every TView.
    /// </summary>
    public static bool allowUndoRedo;
    /// <summary>
    /// Both name sets ignore case under the current culture, so "Tag1" and "TAG1" count as the same
    /// entry.
    /// </summary>
    private HashSet<string> TagNameSet = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
    private HashSet<string> ChangedTagNameSet = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
    private List<IndexTagWrapper> indexTagWrappers;
    private IList<object> ViewItems;
    private TProperty currentProperty;
    private TProperty SecondaryProperty;
    public TPropertyAlarmHistory m_oAlarmHistoryProperty;
    private bool focusPending;
    private bool alarmsDirty;
    private bool isSelectionChanging;
    /// <summary>
    /// Fully opaque (alpha 255) solid brush, built once per view.
    /// </summary>
    private Brush highlightBrush = new SolidColorBrush(Color.FromArgb(255, 10, 38, 71));
    public int previousSelectionIndex;
    private bool isDirty;
    public delegate bool CanSaveDataTypeHandler(string documentName);
    public delegate void SelectDocPropertiesHandler();
    private static CanSaveDataTypeHandler canSaveDataHandler;
    private ADocument alarmDocument;
    private bool isCloning;
    private bool canReselectInUndoRedo = true;
    private Thread disposeThread;
    private TProperty newTagProperty;
    /// <summary>
    /// -1 means no row was selected when focus left.
    /// </summary>
    private int lastSelectedIndex = -1;
    private TagEditorReference lateHighlightReference;
    private GenericDocProperty docProperty;
    private bool disposed;
    private bool isContentLoaded;
    // The parts InitializeComponent builds: the tags grid, the alarms grid and the two mode buttons.
    internal Grid gridTagsView;
    internal TagsEditor.Controls.TagsObject TagList;
    internal Grid gridAlarmView;
    internal TagsEditor.Controls.AlarmsObject AlarmView;
    internal System.Windows.Controls.Button btTag;
    internal System.Windows.Controls.Button btAlarm;
    internal Border bModeView;

    /// <summary>
    /// The property object of the selected tag (the property grid's object).
    /// </summary>
    public TProperty SelectedTProperty => currentProperty;

    /// <summary>
    /// Row selected when the dock last lost focus (-1: none), restored by the dock.
    /// </summary>
    public int LastSelectedItemIndex { get => lastSelectedIndex; set => lastSelectedIndex = value; }

    public TView(TDocument document)
    {
      // Must run first: the fields btTag, btAlarm, TagList and bModeView are only assigned by
      // InitializeComponent.
      this.InitializeComponent();
      this.alarmsDirty = false;

      // The view opens in tag mode, so the tag button starts highlighted with white text.
      this.ApplyButtonHighlight(this.btTag, this.btAlarm);
      this.btTag.Foreground = Brushes.White;

      // RegisterEvent
      TagsGrid.RegisterUpdateView(this.TagsGridUpdateView);
      TagsGrid.RegisterInsertNewTag(this.TagsGrid_InsertNewTag);
      TagViewer.RegisterUpdateView(this.TagViewerUpdateView);
      ViewUpdater.RegisterUpdateView(this.TagsGridUpdateView);
      TagManager.RegisterOnTagManagerReloaded(this.OnTagManagerReloaded);

      NewTag.RegisterCanSaveNewTag(this.ValidateNewTag);
      NewTag.RegisterUpdateNewTag(this.OnNewTagNameChanged);

      // Document is assigned here because the visibility check below reads this.Document.Name.
      Document = document;

      this.TagList.RegisterPasteNewTag(this.PasteTags);
      this.TagList.RegisterInsertTag(this.InsertTag);
      this.TagList.RegisterDataGridSelectionChanged(this.SelectPropertyForTag);

      TagWrapper.SelectTagType += this.OnTagTypeSelected;
      this.TagList.PreviewKeyDown += this.OnTagListPreviewKeyDown;
      this.TagList.PreviewMouseDown += this.OnTagListPreviewMouseDown;
      this.TagList.PreviewMouseRightButtonDown += this.OnTagListPreviewRightMouseDown;
      this.GetTemplateChild("cmbTypes");

      // For DTE documents and the SystemTags document the mode switch is hidden, so only the tag
      // grid can be shown.
      if (document.IsDTE || this.Document.Name == "SystemTags")
      {
        this.bModeView.Visibility = Visibility.Collapsed;
      }
      else
      {
        this.bModeView.Visibility = Visibility.Visible;
      }

      // Both grids report the start and end of a paste through the same method, so each paste
      // becomes one undo entry.
      this.AlarmView.RegisterUndoRedoPaste(this.BeginEndCompoundUndo);
      this.TagList.RegisterUndoRedoPaste(this.BeginEndCompoundUndo);
    }

    /// <summary>
    /// true opens a compound undo entry and false closes it; every step between the two calls is
    /// undone together.
    /// </summary>
    private void BeginEndCompoundUndo(bool undo)
    {
      if (this.undoHistory == null)
      {
        return;
      }

      if (undo)
      {
        this.undoHistory.BeginCompoundDo();
      }
      else
      {
        this.undoHistory.EndCompoundDo();
      }
    }

    /// <summary>
    /// Delete removes the selected tag, except in SystemTags or when the key press is aimed at a
    /// cell editor inside the row.
    /// </summary>
    private void OnTagListPreviewKeyDown(object Sender, KeyEventArgs eKeyCodeElement)
    {
      if (eKeyCodeElement.Key != Key.Delete)
      {
        return;
      }

      if (this.Document.Name == "SystemTags")
      {
        return;
      }

      // The container is null when nothing is selected or the selected row has no generated
      // container, for example when it is virtualized away.
      DataGridRow selectRow = this.TagList.ItemContainerGenerator.ContainerFromItem(this.TagList.SelectedItem) as DataGridRow;

      if (selectRow is null)
      {
        return;
      }

      // Collects the InformationTypeEnterCell elements inside the row; if any of them has focus,
      // Delete is left for that cell and no tag is removed.
      var cellCheckbox = WPFHelpers.WPFHelper.FindAllVisualChildFromTypes<UIElement>(
          selectRow,
          new List<Type>() { typeof(InformationTypeEnterCell) });

      var checkboxSelected = cellCheckbox
          .Where(item => item.IsFocused)
          .ToList();

      bool EnableOrDesableTag = true;
      foreach (UIElement item in checkboxSelected)
      {
        if (item.IsFocused)
        {
          EnableOrDesableTag = false;
          break;
        }
      }

      if (EnableOrDesableTag)
      {
        this.RemoveTag();
      }
    }

    /// <summary>
    /// Marking right-button presses handled stops them from being routed further through the tag
    /// list.
    /// </summary>
    private void OnTagListPreviewRightMouseDown(object Sender, MouseButtonEventArgs eEvent) => eEvent.Handled = true;

    private void OnTagListPreviewMouseDown(object Sender, MouseButtonEventArgs eEvent)
    {
      if (eEvent.LeftButton != MouseButtonState.Pressed)
      {
        return;
      }

      // Stored before the click is processed, so it still holds the selection that was active
      // before this press.
      this.previousSelectionIndex = this.TagList.SelectedIndex;

      TDock ancestor;

      // Parent seems to be a Grid which has as parent the Dock
      if ((this.Parent as Grid) != null)
      {
        ancestor = ((this.Parent as Grid).Parent as TDock);
      }
      else
      {
        ancestor = (this.Parent as TDock);
      }

      if (ancestor == null)
      {
        return;
      }

      // A left click anywhere in the list activates the enclosing dock.
      ancestor.Activate();

      DataGridRow gridRowParent = WPFHelpers.WPFHelper.GetVisualParent<DataGridRow>(eEvent.OriginalSource as Visual);

      // A click that lands inside a row keeps the selection. A click outside every row, such as
      // the empty area below them, clears it.
      if (gridRowParent != null)
      {
        return;
      }

      if (this.TagList != null)
      {
        this.TagList.UnselectAll();
      }
    }

    private void OnNewTagNameChanged(string tagName)
    {
      // Tab separators become '/', so the path can be compared with tag names such as
      // "Folder/Tags".
      string Path = Paths.GetParcialPath(this.Document.FullName);

      if (string.IsNullOrEmpty(Path))
      {
        return;
      }

      Path = Path.Replace("\t", "/");

      // The comparison ignores case; a new tag whose name matches this document reloads the view
      // through FillView(true).
      if (Path.Equals(tagName, StringComparison.CurrentCultureIgnoreCase))
      {
        this.FillView(true);
      }
    }

    /// <summary>
    /// Runs before a new tag is saved. If the tag targets this document and the document has
    /// unsaved changes, the user is asked what to do: Yes saves first, No throws NewTagException so
    /// the new tag is not created.
    /// </summary>
    private void ValidateNewTag(string tagName)
    {
      string CurrentPath;

      CurrentPath = Paths.GetParcialPath(this.Document.FullName);

      if (!string.IsNullOrEmpty(CurrentPath))
      {
        CurrentPath = CurrentPath.Replace("\t", "/");

        if (CurrentPath.Equals(tagName, StringComparison.CurrentCultureIgnoreCase))
        {
          if (this.Document.IsDirty)
          {
            if (this.document == null)
            {
              return;
            }

            MessageBoxResult result = CustomMessageBox.Show(string.Format(StringTable.TagDirty_Question, this.document.Name), StringTable.Notification, MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (result == MessageBoxResult.Yes)
            {
              this.MenuCommand("Save");
            }
            else if (result == MessageBoxResult.No)
            {
              throw new NewTagException();
            }
          }
        }
      }
    }

    /// <summary>
    ///   Executed when the user has clicked some type in the list(ComboBox).
    /// </summary>
    /// <param name="Tag">The selected tag.</param>
    /// <param name="Type">The type of the tag.</param>
    private void OnTagTypeSelected(TagWrapper Tag, string Type)
    {
      // Re-runs tag selection after a type is picked from the combo box.
      this.SelectedTag();
      this.TryFindResource("tale");
    }

    /// <summary>
    /// Wraps each non-null object and gives it clone and index callbacks. The wrappers get
    /// consecutive rows, and nulls do not take up a row: [a, null, b] at 5 gives rows 5 and 6. All
    /// of them are inserted with a single InsertManyElements call, and the wrappers are returned.
    /// </summary>
    public List<TagWrapper> InsertTags(List<object> newTags, int startIndex)
    {
      List<int> indexs = new List<int>();
      List<TagWrapper> tags = new List<TagWrapper>();
      foreach (object currenttag in newTags)
      {
        if (currenttag != null)
        {
          TagWrapper tag = new TagWrapper(this, currenttag, false);
          tag.RegisterOnCloneTag(this.OnCloneTag);
          tag.RegisterGetItemIndex(this.GetItemIndex);

          object value = tag.TagObject;

          indexs.Add(startIndex);
          tags.Add(tag);

          startIndex++;
        }
      }

      this.TagList.GetVirtualizingCollection().ItemsProvider.InsertManyElements(indexs, tags);
      return tags;
    }

    /// <summary>
    ///   Information about DataGrid sources
    /// </summary>
    public VirtualizingCollection<TagWrapper> Items
    {
      get
      {
        // The grid's DataContext is cast directly, so a DataContext of any other type throws
        // InvalidCastException.
        return (VirtualizingCollection<TagWrapper>)this.TagList.DataContext;
      }
    }

    public List<IndexTagWrapper> ListChangedTags
    {
      get
      {
        return this.indexTagWrappers;
      }
    }

    public event SelectDocPropertiesHandler SelectDocPropertiesEvent
    {
      add
      {
      }
      remove
      {
      }
    }
  }
}
