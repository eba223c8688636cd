/*
 * Defines a serializable list box element whose configuration is held in DataContract members and
 * exposed as attributed properties. That configuration covers the item list, the selection
 * expressions, the selection script, the brushes, the corner radius, the decimals and the
 * e-signature settings. The constructor gives each persisted member a default, such as black text
 * on white with a blue highlight. At display time CreateComponent builds a WPF Grid holding a
 * ListBox and a Label, copies the current brushes onto the ListBox and then calls
 * UpdateListBoxStyle to reset its style and apply the item container style. The three brush
 * setters wrap assignment in SetChanging and SetChanged calls, while the other setters assign
 * directly.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Controls;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Tag;
using StringTable = ConfigSuite.Internationalization.StringTable;

namespace Graphics.Objects
{
    [DataContract(Name = "GListBox", Namespace = "Graphics.Objects")]
    internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, Kernel.Tag.IEventHandler, INumberOfDecimals
    {
        #region consts

        /// <summary>
        /// The SelectionChanged getter joins this suffix to the element's Name.Text; for an element
        /// named List1 the name passed to RetrieveLogic is List1_SelectionChanged.
        /// </summary>
        internal const string SelectionChangedSuffix = "SelectionChanged";
        private const string PROCESS_SELECTED_INDEX = "ProcessSelectedIndexChanged";
        private const string PROCESS_SELECTED_TEXT = "ProcessSelectedTextChanged";
        #endregion

        #region members

        /// <summary>
        /// Each DataMember Name is the key written to and read from saved data, so a field can be
        /// renamed freely, but changing a Name would stop older saved data from filling that field.
        /// </summary>
        [DataMember(Name = "ItemsList")] 
        private GItemList _gtItems;
        
        [DataMember(Name = "LBItems")] 
        private List<GText> _items;

        [DataMember(Name = "SelectionChanged")]
        private GLogic _selectionChanged;

        [DataMember(Name = "SelectedIndex")] 
        private GExpr m_exprSelectedIndex;
        [DataMember(Name = "SelectedText")] 
        private GExpr m_exprSelectedText;
        [DataMember(Name = "CornerRadius")] 
        private GCornerRadius _cornerRadius;

        /// <summary>
        /// IsRequired=false lets data without these brush entries still deserialize; since the
        /// DataContract serializer does not run the constructor, such a brush then stays null,
        /// which is why CreateComponent checks Foreground and Background before using them.
        /// </summary>
        [DataMember(Name = "Foreground", IsRequired=false)]
        private GPropBrush _foreground;
        [DataMember(Name = "Background", IsRequired=false)]
        private GPropBrush _background;
        [DataMember(Name = "HighlightItem", IsRequired=false)]
        private GPropBrush _highlightItem;

        [DataMember(Name="NumberOfDecimals")]
        private GNumberOfDecimals _numberOfDecimals;

        [DataMember(Name="Esign")]
        private GEsignConfig _esign;
        
        #endregion
        #region Properties

        /// <inheritdoc />
        [Browsable(false)]
        public override string NamePrefix => StringTable.GListBox_NamePrefix;

        /// <summary>
        /// Schriftfarbe für dieses ListBox Element<br></br>Does set a custom font color for this listbox element.<br></br>
        /// </summary>
        [Browsable(false)]
        [AttributeTooltip("PropertyGrid_Brushes_Foreground")]
        [AttributeDisplayName("DisplayName_Foreground")]
        [AttributeDescription("Description_ForegroundColor")]
        public GPropBrush Foreground
        {
            get { return _foreground; }
            set
            {
                // The setter raises SetChanging and SetChanged on every assignment, without first
                // comparing against the stored brush as HighlightItem does.
                base.SetChanging("ListForeground");
                _foreground = value;
                SetChanged("Foreground");
            }
        }
        
        /// <summary>
        /// Hintergrundfarbe für dieses ListBox Element<br></br>Does set a custom background color for this listbox element.<br></br>
        /// </summary>
        [Browsable(false)]
        [AttributeTooltip("PropertyGrid_Brushes_Background")]
        [AttributeDescription("Description_BackgroundColor")]
        [AttributeDisplayName("DisplayName_BackgroundColor")]
        public GPropBrush Background
        {
            get { return _background; }
            set
            {
                // Follows the same pattern as Foreground: every assignment is reported, even when
                // the same brush is assigned again.
                base.SetChanging("ListBackground");
                _background = value;
                SetChanged("Background");
            }
        }
        
        /// <summary>
        /// Pinselobjekt für diese ListBox<br></br>Does contain a brush object for this listbox element.<br></br>
        /// </summary>
        [AttributeCategory("Category_Brushes")]
        [AttributeDescription("Description_GBrushes")]
        [AttributeDisplayName("DisplayName_GBrushes")]
        [AttributeTooltip("PropertyGrid_Brushes")]
        [OrderCategory(CategoryIndex.BrushProperties)]
        public GBrushes _Brushes => disposed ? null : (GBrushes)(_oBrushes ?? (_oBrushes = new GBrushes(this)));        
        
        /// <summary>
        /// Properties für die eSign Konfiguration<br></br>Does contain the properties for the eSign configuration.<br></br>
        /// </summary>
        [AttributeTooltip("PropertyGrid_Config_Esign")]
        [AttributeDescription("Description_Esign")]
        [AttributeDisplayName("DisplayName_Esign")]
        [OrderCategory(5)]
        [AttributeCategory("Category_Configuration")]
        public GEsignConfig Esign
        {
            get { return _esign; }
            set
            {
                _esign = value;
            }
        }
        
        /// <summary>
        /// Returns the serialized list itself, so callers that add or remove entries change what
        /// gets saved.
        /// </summary>
        [Browsable(false)]
        public List<GText> LBItems { get { return _items; } }
        
        /// <summary>
        /// Aktuell ausgewählter Index<br></br>Does contains the currently selected index.<br></br>
        /// </summary>
        [AttributeDisplayName("DisplayName_SelectedIndex")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(2)]
        [AttributeDescription("Description_SelectedIndex")]
        [AttributeTooltip("PropertyGrid_Config_SelectedIndex")]
        public GExpr SelectedIndex
        {
            get
            {
                // The constructor sets this expression to accept numeric constants only.
                return m_exprSelectedIndex;
            }
            set
            {
                m_exprSelectedIndex = value;
            }
        }
        [AttributeDisplayName("DisplayName_SelectedText")]
        [AttributeTooltip("PropertyGrid_Config_SelectedText")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(3)]
        [AttributeDescription("Description_SelectedText")]
        public GExpr SelectedText
        {
            get { return m_exprSelectedText; }
            set
            {
                m_exprSelectedText = value;
            }
        }

        /// <summary>
        /// Beschriftung<br></br>Contains tags for this listbox element.<br></br>
        /// </summary>
        [AttributeCategory("Category_Configuration")]
        [AttributeTooltip("PropertyGrid_Config_Items")]
        [OrderCategory(1)]
        [AttributeDescription("Description_ItemList")]
        [AttributeDisplayName("DisplayName_ItemList")]
        public GItemList ItemsList
        {
            get { return _gtItems; }
            set
            {
                _gtItems = value;
            }
        }

        /// <summary>
        /// Script das ausgeführt wird wenn sich der Index geändert hat<br></br>Script which is executed if selection has changed.<br></br>
        /// </summary>
        [AttributeDisplayName("DisplayName_SelectionChanged")]
        [AttributeTooltip("PropertyGrid_Script_SelectionChanged")]
        [OrderCategory(5)]
        [AttributeDescription("Description_SelectionChanged")]
        [AttributeCategory("Category_Script")]
        public GLogic SelectionChanged
        {
            // RetrieveLogic receives the field by reference, so it can replace the stored GLogic,
            // together with a script name rebuilt from Name.Text on every read.
            get { return RetrieveLogic(ref _selectionChanged, $"{Name.Text}_{SelectionChangedSuffix}"); }
            set
            {
                _selectionChanged = value;
            }
        }

        /// <summary>
        /// Eigenschaften für gerundete Ecken<br></br>The corner radius of all four corners.<br></br>
        /// </summary>
        [Browsable(false)]
        public GCornerRadius CornerRadius
        {
            get { return _cornerRadius; }
            set
            {
                _cornerRadius = value;
            }
        }

        /// <summary>
        /// Hervorhebungsfarbe<br></br>Does contains the highlight color for this listbox element.<br></br>
        /// </summary>
        [Browsable(false)]
        [AttributeDisplayName("DisplayName_HighlightItem")]
        [AttributeDescription("Description_HighlightListBoxItem")]
        [AttributeTooltip("PropertyGrid_Brushes_Highlight")]
        public GPropBrush HighlightItem
        {
            get { return _highlightItem; }
            set
            {
                // Assignment and notification happen only when no brush is stored yet or CompareTo
                // reports a difference; assigning an equal brush does nothing, so listeners see no
                // SetChanging/SetChanged pair for it.
                if (_highlightItem == null || _highlightItem.CompareTo(value) != 0)
                {
                    base.SetChanging("ListHighlightItem");
                    _highlightItem = value;
                    SetChanged("HighlightItem");
                }
            }
        }
        
        /// <summary>
        /// Anzahl der Nachkommastellen<br></br>The number of decimals.<br></br>
        /// </summary>
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(7)]
        [AttributeDescription("Description_NumberOfDecimals")]
        [AttributeTooltip("PropertyGrid_Config_NumberOfDecimals")]
        [AttributeDisplayName("DisplayName_NumberOfDecimals")]
        public GNumberOfDecimals NumberOfDecimals
        {
            get
            {
                return _numberOfDecimals;
            }
            set
            {
                _numberOfDecimals = value;
            }
        }
        #endregion

        #region members

        /// <summary>
        /// the inner grid
        /// </summary>
        /// object as grid element
        private object? m_oGrid;

        /// <summary>
        /// the inner listbox
        /// </summary>
        /// object as listbox element
        private ListBox? m_oListBox;

        /// <summary>
        /// label to bind related system expression
        /// </summary>
        private object? m_oLabel;

        /// <summary>
        /// Backing cache for _Brushes. That getter returns null once the element is disposed;
        /// otherwise it creates a GBrushes for this element on the first read and returns the same
        /// instance afterwards. Without a DataMember the cache is never saved and is created again
        /// after loading.
        /// </summary>
        private object _oBrushes;

        /// <summary>
        /// List to save the corrosponding Tag to a ListboxItem
        /// </summary>
        private List<GListBoxTagItem> m_lSubscribedItems;

        /// <summary>
        /// List to save the corrosponding Tag to a ListboxItem
        /// </summary>
        private List<GListBoxTag> m_lSubscribedTags;

        /// <summary>
        /// Dictionary to save the dynamic size
        /// </summary>
        private Dictionary<GListBoxRuntimeItem, ITagProperty> m_dpDynamicSize;
        
        /// <summary>
        /// Dictionary to save the dynamic event
        /// </summary>
        private Dictionary<GListBoxRuntimeItem, IEvent> m_deDynamicEvents;

        /// <summary>
        /// Fields in this region carry no DataMember, so the serializer neither saves nor restores
        /// them.
        /// </summary>
        private Dictionary<GListBoxRuntimeItem, bool> _runtimeItems;
        private List<GListBoxRuntimeItem> _removedRuntimeItems;
        private List<object> _removedItems;

        private Dictionary<ListBoxItem, string> _itemTextDictionary;
        
        private Dictionary<string, Action> m_dActionToExecuteAfterLoad;
        private int _runtimeItemsInitialIndex;

        private bool checkEsignOnChanged;

        public bool OnOpenUpdated = false;
        private bool hasChangedItems;
        private bool hasChanhedItemsFromScript;
        private bool _resetingCache;

        private bool m_bIsDynamicTag;
        private List<string> listDynOpt;

        #endregion

        public GListBox() : base()
        {
            _gtItems = new GItemList();
            _items = new List<GText>();
            _selectionChanged = new GLogic();
            m_exprSelectedIndex = new GExpr();
            m_exprSelectedText = new GExpr();
            _cornerRadius = new GCornerRadius();
            _foreground = new GPropBrush();
            _background = new GPropBrush();
            _highlightItem = new GPropBrush();
            // The number of decimals starts with UseDefault set.
            _numberOfDecimals = new GNumberOfDecimals() { UseDefault = true };
            _esign = new GEsignConfig();
            _runtimeItems = new Dictionary<GListBoxRuntimeItem, bool>();
            _removedRuntimeItems = new List<GListBoxRuntimeItem>();
            _removedItems = new List<object>();

            _itemTextDictionary = new Dictionary<ListBoxItem, string>();
            m_dActionToExecuteAfterLoad = new Dictionary<string,Action>();

            // Starts at -1, below any valid list index.
            _runtimeItemsInitialIndex = -1;
            checkEsignOnChanged = true;

            listDynOpt = new List<string>();
            

            _gtItems.Text.Expression = "";

            _gtItems.ParentType = "ListBox";

            // Only the foreground and highlight brushes have their image option collapsed here.
            // The background brush is the one CreateComponent later passes, along with the list
            // box, to CreateGifBackground.
            _foreground.SelectedBrush = Brushes.Black;
            _foreground.ShowImage = Visibility.Collapsed;
            _background.SelectedBrush = Brushes.White;
            _highlightItem.ShowImage = Visibility.Collapsed;
            _highlightItem.SelectedBrush = Brushes.Blue;

            _cornerRadius.CornerRadius = 0;

            // The two selection expressions are set up as mirror images: SelectedIndex accepts
            // numeric constants but not string constants, and SelectedText the reverse.
            m_exprSelectedIndex.AcceptNumericConstants = true;
            m_exprSelectedIndex.AcceptStringConstants = false;
            m_exprSelectedIndex.PropertyName = "Selected Index";

            m_exprSelectedText.AcceptNumericConstants = false;
            m_exprSelectedText.AcceptStringConstants = true;
            m_exprSelectedText.PropertyName = "Selected Text";

            // A new element starts with e-signature switched off.
            _esign.HasEsign = false;
        }

        #region Overrides

        protected override FrameworkElement CreateComponent()
        {
            // Returns null after disposal, so callers must cope with no visual being produced.
            if (disposed)
                return null;

            // The grid, list box and label are created only on the first call and reused
            // afterwards; everything after this block runs on every call, so calling again
            // reapplies the current brushes and style to the same controls.
            if (m_oGrid == null)
            {
                m_oGrid = new Grid();

                // Both children share the grid's single cell, and the label is added last, so WPF
                // draws it above the list box; m_oGrid is held as object, hence the casts when
                // adding.
                m_oListBox = new ListBox();
                m_oLabel = new Label();

                ((Panel)m_oGrid).Children.Add(m_oListBox);
                ((Panel)m_oGrid).Children.Add((Label) m_oLabel);
            }

            // A null brush, possible after loading data that lacks it, leaves the list box's
            // existing value in place.
            if (Foreground is not null)
                m_oListBox.Foreground = Foreground.SelectedBrush;
            if (Background is not null)
            {
                m_oListBox.Background = Background.SelectedBrush;
                // After its SelectedBrush is assigned, the background brush also receives the list
                // box itself through CreateGifBackground.
                Background.CreateGifBackground(m_oListBox);
            }

            // Styling runs after the brushes on every call.
            UpdateListBoxStyle();

            // The grid, not the inner list box, is returned as the element's visual root, so the
            // label travels with it.
            return (FrameworkElement)m_oGrid;
        }

        public void UpdateListBoxStyle()
        {
            // Has no effect until CreateComponent has created the list box.
            if(m_oListBox != null)
            {
                // Assigning an empty Style drops any style set earlier, so each call starts from
                // the same base before the item container style is rebuilt.
                m_oListBox.Style = new System.Windows.Style();

                // A fresh item container style is built on every call, and ApplyTemplate then
                // builds the control's template now instead of waiting for the next layout pass.
                m_oListBox.ItemContainerStyle = CreateListBoxItemStyle();
                m_oListBox.ApplyTemplate();
            }
        }

        #endregion
    }
}
