/*
 * Keeps the static UpdateViewEvent and InsertNewTagEvent free of duplicate handlers, exposes a
 * grid's editing and selection state, and sets a new grid's defaults and event wiring. Before
 * subscribing, each Register method scans the existing handlers and removes those with the same
 * method whose target is either the same object or a TagsGrid with an equal currentGroup. A grid
 * re-created for an already open group therefore replaces the old grid's handler. The constructor
 * sets the group, server, error list and validator, binds DataContext to oTagsList, and hooks
 * keyboard, edit, cell and view-update events.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Forms;
using WPFHelpers.Controls;
using ConfigSuite;
using Editors.Controls.Validation;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using ICSharpCode.AvalonEdit.Highlighting;
using LibUA;

namespace Editors.Controls
{
    /// <summary>
    /// Logica di interazione per TagsGrid.xaml
    /// </summary>
    public partial class TagsGrid : DataGridFix, IDisposable
    {
        #region Dichiarazioni

        /// <summary>
        /// Ensures one UpdateViewEvent handler per host: any earlier registration of the same
        /// method for a grid with the same currentGroup, or the same target, is removed before the
        /// new handler is added.
        /// </summary>
        public static void RegisterUpdateView(UpdateView handler)
        {
            // If this null check passes, the handler is added directly with no duplicate scan.
            if (updateViewEventInvokeList == null)
                UpdateViewEvent += handler;
            else
            {
                UnregisterUpdateView(handler);

                UpdateViewEvent += handler;
            }
        }
        public static void UnregisterUpdateView(UpdateView handler)
        {
            if (updateViewEventInvokeList != null)
            {
                var invocationList = updateViewEventInvokeList.GetInvocationList();

                // GetInvocationList returns an array, so unsubscribing inside the loop does not
                // change the array being iterated.
                for (int i = 0; i < invocationList.Length; i++)
                {
                    var existingHandler = invocationList[i];

                    // Only handlers bound to the same method are candidates for removal, so other
                    // subscribers of the event stay attached.
                    if (existingHandler.Method != handler.Method)
                        continue;

                    TagsGrid tagGrid1 = existingHandler.Target as TagsGrid;
                    TagsGrid tagGrid2 = handler.Target as TagsGrid;

                    // Two grids with equal currentGroup count as the same host, so a new grid
                    // replaces the old grid's handler even though the targets differ.
                    if ((tagGrid1 != null) && (tagGrid2 != null) && (tagGrid1.currentGroup == tagGrid2.currentGroup))
                        UpdateViewEvent -= (UpdateView)existingHandler;

                    else if (existingHandler.Target == handler.Target)
                        UpdateViewEvent -= (UpdateView)existingHandler;
                }
            }
        }

        public static event InsertNewTag InsertNewTagEvent;
        /// <summary>
        /// Uses the same pattern as RegisterUpdateView. For example, if grid X for group "Pumps"
        /// subscribed OnInsert and a new grid Y for "Pumps" now registers OnInsert, X's entry is
        /// removed before Y's is added, leaving one handler.
        /// </summary>
        public static void RegisterInsertNewTag(InsertNewTag handler)
        {
            if (InsertNewTagEvent == null)
                InsertNewTagEvent += handler;
            else
            {
                UnregisterInsertNewTag(handler);

                InsertNewTagEvent += handler;
            }
        }
        public static void UnregisterInsertNewTag(InsertNewTag handler)
        {
            if (InsertNewTagEvent != null)
            {
                var invocationList = InsertNewTagEvent.GetInvocationList();

                for (int i = 0; i < invocationList.Length; i++)
                {
                    var existingHandler = invocationList[i];

                    if (existingHandler.Method != handler.Method)
                        continue;

                    TagsGrid tagGrid1 = existingHandler.Target as TagsGrid;
                    TagsGrid tagGrid2 = handler.Target as TagsGrid;

                    // For a static method both casts yield null, so the test falls through to
                    // target equality. Both targets are then null and equal, so the earlier
                    // registration of that static method is removed as well.
                    if ((tagGrid1 != null) && (tagGrid2 != null) && (tagGrid1.currentGroup == tagGrid2.currentGroup))
                        InsertNewTagEvent -= (InsertNewTag)existingHandler;
                    else if (existingHandler.Target == handler.Target)
                        InsertNewTagEvent -= (InsertNewTag)existingHandler;
                }
            }
        }

        public TagsListItem ItemOldValue
        {
            get { return itemOldValue; }
            set { itemOldValue = value; }
        }

        // Tiene memoria dei cambiamenti intercorsi nelle celle editate.
        public List<TagsListItem> UpdatedItems
        {
            get { return updatedItems; }
            set { updatedItems = value; }
        }

        public int OldSelectedIndex
        {
            get { return oldSelectedIndex; }
            set { oldSelectedIndex = value; }
        }

        /// <summary>
        /// Returns -1 when EditingItem is not among the grid's Items.
        /// </summary>
        public int EditingIndex
        {
            get
            {
                return Items.IndexOf(EditingItem);
            }
        }

        public bool IsEditingCell
        {
            get
            {
                // Reports the isEditing flag that is kept by code elsewhere in the class.
                return isEditing;
            }
        }

        public TagsListItem EditingItem
        {
            get { return editedItem; }
            set { editedItem = value; }
        }

        #endregion

        #region Metodi di inizializzazione

        public TagsGrid()
        {
            currentGroup = "";
            // Stores the name of ServerType's default member as a string, not the enum value.
            currentServer = default(ServerType).ToString();
            // The conflicts found while editing, and the validator of the edited cells.
            errorItems = new List<TagsListErrorItem>();
            validationRules = new TagsValidationRules();

            InitializeComponent();

            // Keyboard shortcuts are handled in the preview phase, before the grid processes the
            // key itself.
            PreviewKeyDown += ShortCuts;

            GridLinesVisibility = DataGridGridLinesVisibility.None;
            EnableRowVirtualization = true;
            DataContext = oTagsList;

            BeginningEdit += OnBeginningEdit;
            BorderBrush = Brushes.Transparent;

            // Subscribes this instance's handler to ViewUpdater so the grid can be told to refresh
            // while it is open.
            ViewUpdater.RegisterUpdateOpenedViewGridEvent(TagsGrid_UpdateOpenedTagsGridEvent);
            CellEditEnding += OnCellEditEnding;
            BeginningEdit += OnBeginningEdit;
            // Cell changes are routed to dataGridTagsList_OnCurrentCellChanged, which runs
            // whenever the current cell moves.
            CurrentCellChanged += dataGridTagsList_OnCurrentCellChanged;
        }

        #endregion

        #region Helpers

        #region Event Handlers

        public void TagsGrid_Highlight(string tagName)
        {
            // Both names are upper-cased before comparing, so "pump1" matches "PUMP1". The loop
            // stops at the first match and does nothing if no tag matches.
            foreach (TagsListItem item in oTagsList)
            {
                if (item.Tag.ToUpper().Equals(tagName.ToUpper()))
                {
                    // The item's position in oTagsList is used directly as the grid's
                    // SelectedIndex.
                    int index = oTagsList.IndexOf(item);

                    // notifySelectionChange stays false while the selection is reset in code and is set back
                    // to true afterwards. If UnselectAllCells or setting SelectedIndex throws, it
                    // stays false.
                    notifySelectionChange = false;
                    // Clearing the cell selection first leaves the matched row as the only
                    // selection.
                    UnselectAllCells();
                    SelectedIndex = index;
                    notifySelectionChange = true;
                    break;
                }
            }
        }

        #endregion

        #endregion
    }
}
