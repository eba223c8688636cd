using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ConfigSuite.Configuration;
using Editors;
using Kernel.Messages;
using RecipeEditor.Mementos;
using WPFHelpers.Utils;

namespace RecipeEditor
{
    /// <summary>
    /// The view's state and its construction: the document it edits, the undo history over the
    /// targets of its undo steps, and the handlers it hooks up (Dispose unhooks them).
    /// </summary>
    public partial class RecipeView
    {
        /// <summary>Asks the tag grid of the smart recipe to refresh, showing the given row.</summary>
        public delegate void UpdateRecipeDatagrid(int index);

        /// <summary>Asks the smart editor to show the smart item the reference names.</summary>
        public delegate void HighlightSmartItem(EditorReference reference);

        /// <summary>Asks the smart item at the given index to be selected.</summary>
        public delegate void SelectSmartItem(int index);

        /// <summary>The view asks its dock to select the document's properties.</summary>
        public delegate void SelectDocPropertiesHandler();

        /// <summary>The view asks its dock to select the given smart configuration's properties.</summary>
        public delegate void SelectSmartPropertiesHandler(object sender);

        public event SelectDocPropertiesHandler SelectDocPropertiesEvent;

        public event SelectSmartPropertiesHandler SelectSmartPropertiesEvent;

        private static UpdateRecipeDatagrid updateRecipeDatagridHandlers;
        private static HighlightSmartItem highlightSmartItemHandlers;
        private static SelectSmartItem selectSmartItemHandlers;

        private SelectDocPropertiesHandler selectDocPropertiesHandler => SelectDocPropertiesEvent;
        private SelectSmartPropertiesHandler selectSmartPropertiesHandler => SelectSmartPropertiesEvent;
        private EventHandler savedHandlers;
        private MouseButtonEventHandler selectedHandlers;
        private PropertyChangedEventHandler propertyChangedHandlers;

        /// <summary>The recipe document the view edits (its settings, tags and smart configuration).</summary>
        private RecipeDocument recipeDocument;

        /// <summary>The targets of the undo steps, which find them by their index in this list.</summary>
        private ArrayList undoTargets;

        private RecipeUndoRedoHistory<ArrayList> undoHistory;

        /// <summary>The separators and the extra value characters of a smart recipe's text.</summary>
        private char[] separatorTokens;
        private char[] valueTokens;

        private IPropertyContainer docPropertyContainer;
        private EditorReference lateHighlight;
        private RcpItem selectedTag;
        private RcpItem selectedTagCopy;
        private bool disposed;

        /// <summary>True while the dock shows the document's properties rather than the smart configuration's.</summary>
        internal bool isDocProps;

        /// <summary>The anchor Shift+F, S or T chose (null: the smart's value line).</summary>
        private string anchorType;

        private SizeChangedEventHandler tagsSizeChangedHandler => OnTagsSizeChanged;
        private EventHandler<DataGridBeginningEditEventArgs> tagBeginningEditHandler => OnTagBeginningEdit;
        private EventHandler<DataGridCellEditEndingEventArgs> tagCellEditEndingHandler => OnTagCellEditEnding;
        private SelectedCellsChangedEventHandler tagsSelectedCellsChangedHandler => OnTagsSelectedCellsChanged;
        private KeyEventHandler tagsPreviewKeyDownHandler => OnTagsPreviewKeyDown;
        private MouseButtonEventHandler titleflyMouseMoveHandler => TitleflyMouseMove;
        private RoutedEventHandler rtbLoad => RichTextBox_Loaded;
        private RoutedEventHandler disposeHandler => Dispose;
        private ContextMenuEventHandler selectMeHandler => SelectMe;
        private MouseButtonEventHandler mouseButtonHandler => HandleMouseButton;
        private SetAnchorValue setAnchorValueHandler => UpdateSmartLineAndAnchors;
        private WPFHelpers.Utils.AnchorItem anchorItemHandler => AddAnchorlessAnchor;
        private NotifyCollectionChangedEventHandler contentChangeHandler => ProcessContentChange;

        /// <summary>A click in the smart editor selects the smart recipe's item, as the other clicks do.</summary>
        private void SelectPropertiesOnClick() => OnPropertySelected();

        public RecipeView(RecipeDocument document)
        {
            InitializeComponent();

            recipeDocument = document;
            DataContext = document;

            separatorTokens = ConfigHelper.GetSmartRecipeSepTokens();
            valueTokens = ConfigHelper.SmartRecipeTokens;

            undoTargets = new ArrayList();
            undoTargets.Add(document);
            undoTargets.Add(RecipeItems);
            undoTargets.Add(ptbPath);
            undoTargets.Add(cBoxSaveMode);
            undoTargets.Add(tpTriggerSave);
            undoTargets.Add(tpTriggerLoad);
            undoTargets.Add(m_oRelative);
            undoHistory = new RecipeUndoRedoHistory<ArrayList>(undoTargets, undoTargets.IndexOf(document));

            document.RegisterOnPropertyChanging(ProcessPropertyChanging);
            document.RegisterOnPropertyChanged(ProcessPropertyChanged);
            document.RegisterFillViewEvent(SetData);
            if (document.SmartConfig != null)
                document.SmartConfig.SmartItems.RegisterOnCollectionChanged(contentChangeHandler);
            RcpItem.RegisterGetItemIndex(GetItemIndex);

            dgTags.SizeChanged += tagsSizeChangedHandler;
            dgTags.BeginningEdit += tagBeginningEditHandler;
            dgTags.CellEditEnding += tagCellEditEndingHandler;
            dgTags.SelectedCellsChanged += tagsSelectedCellsChangedHandler;
            dgTags.PreviewKeyDown += tagsPreviewKeyDownHandler;
            this.PreviewMouseDown += titleflyMouseMoveHandler;
            rtbSmartEditor.Loaded += rtbLoad;
            rtbSmartEditor.GotFocus += disposeHandler;
            rtbSmartEditor.ContextMenuOpening += selectMeHandler;
            rtbSmartEditor.MouseDown += mouseButtonHandler;
            rtbSmartEditor.MouseUp += mouseButtonHandler;
            rtbSmartEditor.PreviewMouseDown += mouseButtonHandler;
            rtbSmartEditor.PreviewMouseUp += mouseButtonHandler;
            // Keyed by the document, so each recipe's smart editor answers for its own anchors.
            Events.RegisterSetAnchorValueEvent(setAnchorValueHandler, document.FullName);
            Events.RegisterAnchorItemEvent(anchorItemHandler, document.FullName);
            Events.RegisterGViewEndCompoundDo(EndUndo, document.FullName);
            Events.RegisterGViewBeginCompoundDo(BeginUndo, document.FullName);

            SetData(document);
        }

        public FrameworkElement Container { get { return this; } }

        public IDocument Document
        {
            get { return recipeDocument; }
            set { recipeDocument = value as RecipeDocument; }
        }

        /// <summary>The recipe's settings: the document itself.</summary>
        private RecipeDocument Settings { get { return recipeDocument; } }

        public void BeginUndo(bool canStopCompoundDo)
        {
            if (undoHistory != null)
                this.undoHistory.BeginCompoundDo();
        }

        private void SetAnchorType(object sender, RoutedEventArgs e)
        {
            anchorType = sender as string;
        }

        /// <summary>
        /// Inserts at the smart editor's selection the anchor the last Shift+F, S or T chose, or
        /// else the selected smart's value line.
        /// </summary>
        private void InsertAnchor(object sender, RoutedEventArgs e)
        {
            if (anchorType != null)
                RightClickSmartEditorAnchorlessAnchorInsertion(anchorType, e);
            else
                UpdateSelectedSmartLine(sender, e);
        }

        private void OnTagsSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ValidateRows();
        }

        private void OnTagsSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            SelectedTag = dgTags.SelectedItem as RcpItem;
        }

        private void OnTagBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // The tag as it was before the edit: the edit's undo step puts its name back.
            SelectedTagCopy = (e.Row.Item as RcpItem)?.Clone() as RcpItem;
        }

        private void OnTagCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            int index = RecipeItems.IndexOf(e.Row.Item as RcpItem);
            if (e.EditAction != DataGridEditAction.Commit || index < 0 || SelectedTagCopy == null
                || SelectedTagCopy.TagName == RecipeItems[index].TagName)
                return;
            SetEditingTagMemento(index);
            // One empty row stays at the end for the next tag.
            if (!string.IsNullOrEmpty(RecipeItems[RecipeItems.Count - 1].TagName))
                RecipeItems.Add(new RcpItem());
            Document.IsDirty = true;
        }

        private void OnTagsPreviewKeyDown(object sender, KeyEventArgs e)
        {
            int index = dgTags.SelectedIndex;
            // Delete removes the selected tag; the empty last row stays.
            if (e.Key != Key.Delete || e.OriginalSource is TextBox || index < 0 || index >= RecipeItems.Count - 1)
                return;
            SelectedTagCopy = RecipeItems[index];
            SetRecipeItemsMemento(index, false);
            RecipeItems.RemoveAt(index);
            Document.IsDirty = true;
            e.Handled = true;
        }
    }
}
