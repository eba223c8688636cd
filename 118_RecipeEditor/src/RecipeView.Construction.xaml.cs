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

        private static UpdateRecipeDatagrid joM0jnXt8YY;
        private static HighlightSmartItem mmg0jKw5hfr;
        private static SelectSmartItem W9a0jzvpP9t;

        private SelectDocPropertiesHandler t0g0jSZDBwg => SelectDocPropertiesEvent;
        private SelectSmartPropertiesHandler vGJ0j6Majr7 => SelectSmartPropertiesEvent;
        private EventHandler C100h1YPfIq;
        private MouseButtonEventHandler Rmd0hGe8Phw;
        private PropertyChangedEventHandler fYG0hPv09mG;

        /// <summary>The recipe document the view edits (its settings, tags and smart configuration).</summary>
        private RecipeDocument bPO0jDU1QBW;

        /// <summary>The targets of the undo steps, which find them by their index in this list.</summary>
        private ArrayList abk0jXIqfa8;

        private RecipeUndoRedoHistory<ArrayList> cpl0jrQXWdL;

        /// <summary>The separators and the extra value characters of a smart recipe's text.</summary>
        private char[] MAW0jw76QL0;
        private char[] tK20jBR6vOx;

        private IPropertyContainer Qnn0hts56BJ;
        private EditorReference uBb0haQfYkB;
        private RcpItem QYM0j7K8I0c;
        private RcpItem P6F0jL5Ubjm;
        private bool L6P0h8UJ6iN;

        /// <summary>True while the dock shows the document's properties rather than the smart configuration's.</summary>
        internal bool isDocProps;

        /// <summary>The anchor Shift+F, S or T chose (null: the smart's value line).</summary>
        private string anchorType;

        private SizeChangedEventHandler UYC0jCO765V => OnTagsSizeChanged;
        private EventHandler<DataGridBeginningEditEventArgs> Msa0jWtg4Nv => OnTagBeginningEdit;
        private EventHandler<DataGridCellEditEndingEventArgs> KbY0jJ08G9X => OnTagCellEditEnding;
        private SelectedCellsChangedEventHandler qRA0jvE0qrd => OnTagsSelectedCellsChanged;
        private KeyEventHandler gDG0jOx1DVr => OnTagsPreviewKeyDown;
        private MouseButtonEventHandler wOS0QzMnabn => TitleflyMouseMove;
        private RoutedEventHandler rtbLoad => RichTextBox_Loaded;
        private RoutedEventHandler rtL0j1jVwiw => Dispose;
        private ContextMenuEventHandler eBY0ja2j2St => SelectMe;
        private MouseButtonEventHandler fdV0jthv9ik => HandleMouseButton;
        private SetAnchorValue muf0QDQwvNI => UpdateSmartLineAndAnchors;
        private WPFHelpers.Utils.AnchorItem bb60QnWuOqV => AddAnchorlessAnchor;
        private NotifyCollectionChangedEventHandler ORh0joVrHfj => ProcessContentChange;

        /// <summary>A click in the smart editor selects the smart recipe's item, as the other clicks do.</summary>
        private void chk0Qk3hSdd() => OnPropertySelected();

        public RecipeView(RecipeDocument document)
        {
            InitializeComponent();

            bPO0jDU1QBW = document;
            DataContext = document;

            MAW0jw76QL0 = ConfigHelper.GetSmartRecipeSepTokens();
            tK20jBR6vOx = ConfigHelper.SmartRecipeTokens;

            abk0jXIqfa8 = new ArrayList();
            abk0jXIqfa8.Add(document);
            abk0jXIqfa8.Add(RecipeItems);
            abk0jXIqfa8.Add(ptbPath);
            abk0jXIqfa8.Add(cBoxSaveMode);
            abk0jXIqfa8.Add(tpTriggerSave);
            abk0jXIqfa8.Add(tpTriggerLoad);
            abk0jXIqfa8.Add(m_oRelative);
            cpl0jrQXWdL = new RecipeUndoRedoHistory<ArrayList>(abk0jXIqfa8, abk0jXIqfa8.IndexOf(document));

            document.RegisterOnPropertyChanging(ProcessPropertyChanging);
            document.RegisterOnPropertyChanged(ProcessPropertyChanged);
            document.RegisterFillViewEvent(SetData);
            if (document.SmartConfig != null)
                document.SmartConfig.SmartItems.RegisterOnCollectionChanged(ORh0joVrHfj);
            RcpItem.RegisterGetItemIndex(GetItemIndex);

            dgTags.SizeChanged += UYC0jCO765V;
            dgTags.BeginningEdit += Msa0jWtg4Nv;
            dgTags.CellEditEnding += KbY0jJ08G9X;
            dgTags.SelectedCellsChanged += qRA0jvE0qrd;
            dgTags.PreviewKeyDown += gDG0jOx1DVr;
            this.PreviewMouseDown += wOS0QzMnabn;
            rtbSmartEditor.Loaded += rtbLoad;
            rtbSmartEditor.GotFocus += rtL0j1jVwiw;
            rtbSmartEditor.ContextMenuOpening += eBY0ja2j2St;
            rtbSmartEditor.MouseDown += fdV0jthv9ik;
            rtbSmartEditor.MouseUp += fdV0jthv9ik;
            rtbSmartEditor.PreviewMouseDown += fdV0jthv9ik;
            rtbSmartEditor.PreviewMouseUp += fdV0jthv9ik;
            // Keyed by the document, so each recipe's smart editor answers for its own anchors.
            Events.RegisterSetAnchorValueEvent(muf0QDQwvNI, document.FullName);
            Events.RegisterAnchorItemEvent(bb60QnWuOqV, document.FullName);
            Events.RegisterGViewEndCompoundDo(EndUndo, document.FullName);
            Events.RegisterGViewBeginCompoundDo(BeginUndo, document.FullName);

            SetData(document);
        }

        public FrameworkElement Container { get { return this; } }

        public IDocument Document
        {
            get { return bPO0jDU1QBW; }
            set { bPO0jDU1QBW = value as RecipeDocument; }
        }

        /// <summary>The recipe's settings: the document itself.</summary>
        private RecipeDocument Settings { get { return bPO0jDU1QBW; } }

        public void BeginUndo(bool canStopCompoundDo)
        {
            if (cpl0jrQXWdL != null)
                this.cpl0jrQXWdL.BeginCompoundDo();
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
