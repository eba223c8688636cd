/*
 * Holds the saved configuration and runtime state of a grid object that shows a tag's values as
 * cells, and exposes that configuration as editor properties. Fields marked DataMember are written
 * under their given names. The WPF controls, event map and flags have no DataMember and exist only
 * at run time. Each configuration property returns or replaces its backing field directly. The
 * individual brush properties are hidden from the property browser and are reached through the
 * lazily built _Brushes object. DgZIndex checks a requested depth against the bound tag's size
 * before handing it to ResetWithoutUpdateZIndex.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Collections;
using Kernel.Tag;
using Memento;

namespace Graphics.Objects
{
	[AttributeDisplayName("DisplayName_GMatrixGrid")]
	[DataContract(Name = "GMatrixGrid", Namespace = "Graphics.Objects")]
	public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
	{
		/// <summary>
		/// This field and the other fields without DataMember, up to isDirty, hold run-time state
		/// only: controls, the tag-to-event map, cell formats and flags. The data contract
		/// serializer neither writes nor restores them.
		/// </summary>
		private DataGrid dataGrid;

		private StackPanel toolbarPanel;

		private Dictionary<ITagProperty, IEvent> eventMap;

		/// <summary>
		/// Starts at -1, and DgZIndex returns -1 until a depth has been stored elsewhere. The
		/// setter below rejects negative input, so -1 can never arrive through it.
		/// </summary>
		private int DepthValue = -1;

		private ITagProperty boundTag;

		private bool isNotifying;

        /// <summary>
        /// The Name in each DataMember is the element name in saved data. A field can be renamed
        /// freely, but changing a Name string stops previously saved objects from filling that
        /// field.
        /// </summary>
        [DataMember(Name="Items")]
		private ObservableCollection<CellHelper> cellItems = new ObservableCollection<CellHelper>();

        [DataMember(Name="DataSource")]
        private GPropEditTag dataSource = new GPropEditTag();

        [DataMember(Name = "ColumnIndex")]
        private GExpr columnIndex = new GExpr();

        [DataMember(Name="RowIndex")]
        private GExpr rowIndex = new GExpr();

        [DataMember(Name="DepthIndex")]
        private GExpr depthIndex = new GExpr();

        [DataMember(Name="SelectedValue")]
        private GExpr selectedValue = new GExpr();

        [DataMember(Name="InputEnable")]
        private GPropBool inputEnable = new GPropBool();

        [DataMember(Name="CellAutoSize")]
        private GPropBool cellAutoSize = new GPropBool();

        [DataMember(Name="ColumnHeaderBgd")]
        private GPropBrush columnHeaderBackground = new GPropBrush();

        [DataMember(Name="ColumnHeaderFgd")]
        private GPropBrush columnHeaderFgd = new GPropBrush();

        [DataMember(Name="RowHeaderBgd")]
        private GPropBrush rowHeaderBackground = new GPropBrush();

        /// <summary>
        /// The field name differs from its stored name "RowHeaderFgd", which matches the public
        /// property RowHeaderFgd rather than the field.
        /// </summary>
        [DataMember(Name="RowHeaderFgd")]
        private GPropBrush _rowFgd = new GPropBrush();

        [DataMember(Name="Background")]
        private GPropBrush background = new GPropBrush();

        [DataMember(Name="Foreground")]
        private GPropBrush foreground = new GPropBrush();

        [DataMember(Name="LineColor")]
        private GPropBrush lineColor = new GPropBrush();

        [DataMember(Name="AlternatedLineColor")]
        private GPropBrush alternatedLineColor = new GPropBrush();

        [DataMember(Name="SelectedLine")]
        private GPropBrush selectedLine = new GPropBrush();

        [DataMember(Name="RowHeight")]
        private GPropEditDouble rowHeight = new GPropEditDouble();

        /// <summary>
        /// Stored as "ColumnWidth". The field has no public property in this part of the class.
        /// </summary>
        [DataMember(Name="ColumnWidth")]
        private GPropEditDouble _columnWidth = new GPropEditDouble();

        [DataMember(Name="ShowGridLines")]
        private GPropBool showGridLines = new GPropBool();

        [DataMember(Name="GFont")]
        private GFont _font = new GFont();

        /// <summary>
        /// A new object starts with UseDefault set to true, so the decimal count follows the shared
        /// default until the saved value or an edit changes it.
        /// </summary>
        [DataMember(Name="NumberOfDecimals")]
        private GNumberOfDecimals numberOfDecimals = new GNumberOfDecimals
        {
            UseDefault = true
        };

        [DataMember(Name="Esign")]
        private GEsignConfig esignConfig = new GEsignConfig();

        /// <summary>
        /// Cache for the _Brushes getter. It is created on the first read and reused afterwards.
        /// </summary>
        private GBrushes _brushesUpdater;

        private string tagNameText;

        /// <summary>
        /// Keyed by CellKey, so each key holds at most one CellValue entry.
        /// </summary>
        private Dictionary<CellKey, CellEvents.CellValue> cellFormats;

        private Grid grid;

        private bool hasTagBinding;

        private bool isDirty;

        [Browsable(false)]
        public int DgZIndex
        {
            get
            {
                return DepthValue;
            }
            set
            {
                int result;
                // Parsing the text of an int gives back the same number, so this condition in
                // effect accepts only depths of zero or more.
                if (int.TryParse(value.ToString(), out result) && result >= 0)
                {
                    int cellsNumber;
                    // A tag name starting with "#" is resolved through ResolveTagReference before
                    // its size is read. Any other name is used exactly as stored.
                    string tagName = CurrentTagName.StartsWith("#") ? ResolveTagReference(CurrentTagName, false) : CurrentTagName;
                    cellsNumber = ViewerTagManager.GetTagSize(tagName, 2);
                    // The depth must lie below the tag size. For example, with a size of 4, a
                    // depth of 3 passes and a depth of 4 is dropped. A depth that fails this check
                    // or the one above is ignored silently, with no exception and no change.
                    if (result < cellsNumber)
                    {
                        // The getter reads DepthValue, which this setter never assigns directly,
                        // so a new depth shows up only through ResetWithoutUpdateZIndex.
                        ResetWithoutUpdateZIndex(value, true);
                    }
                }
            }
        }


        [BrowsableAttribute(false)]
        public override string NamePrefix => StringTable.MatrixGrid_NamePrefix;

        /// <summary>
        /// Both accessors only forward to the base. The override differs from the base solely by
        /// hiding the property from the browser.
        /// </summary>
        [BrowsableAttribute(false)]
        public override ConfigSuite.Security.IGraphicSecurity ParentSecurity
        {
            get { return base.ParentSecurity; }
            set { base.ParentSecurity = value; }
        }

        /// <summary>
        /// This is the only brush entry left browsable. The separate GPropBrush properties below
        /// are all marked Browsable(false).
        /// </summary>
        [AttributeCategory("Category_Brushes")]
        [AttributeDescription("Description_GBrushes")]
        [AttributeTooltip("PropertyGrid_Brushes")]
        [AttributeDisplayName("DisplayName_GBrushes")]
        [OrderCategory(CategoryIndex.Brushes)]
        public GBrushes _Brushes
        {
            get
            {
                // After disposal it returns null and does not create a cache, so callers must
                // handle null.
                if (disposed) return null;
                // The instance is built once, with this object passed in, and the same instance is
                // returned on every later read.
                if (_brushesUpdater == null)
                {
                    _brushesUpdater = new GBrushes(this);
                }
                return _brushesUpdater;
            }
        }



        public GMatrixGrid()
        {
            // Gives the five configuration properties their labels before ApplyDefaultAppearance
            // and SetNotificationChange run.
            DataSource.PropertyName = "Data Source";
            ColumnIndex.PropertyName = "Column Index";
            RowIndex.PropertyName = "Row Index";
            DepthIndex.PropertyName = "Depth Index";
            SelectedValue.PropertyName = "Selected Value";
            ApplyDefaultAppearance();
            SetNotificationChange();
        }

        /// <summary>
        /// The Configuration properties are ordered by OrderCategory: DataSource 1, ColumnIndex 3,
        /// RowIndex 4, DepthIndex 5 and SelectedValue 6.
        /// </summary>
        [OrderCategory(1)]
        [AttributeTooltip("PropertyGrid_Config_DataSource")]
        [AttributeDisplayName("DisplayName_DataSource")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_DataSource")]
        public GPropEditTag DataSource
        {
            // Stores the value exactly as given, null included, replacing the instance created by
            // the field initializer. This setter raises no change notification. The other
            // configuration setters below behave the same way.
            set
            {
                dataSource = value;
            }
            get
            {
                return dataSource;
            }
        }

        /// <summary>
        /// Column, row and depth indexes are expressions (GExpr) rather than fixed numbers, so
        /// their values are worked out from the expression.
        /// </summary>
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_ColumnIndex")]
        [AttributeDisplayName("DisplayName_ColumnIndex")]
        [AttributeTooltip("PropertyGrid_Config_ColumnIndex")]
        [OrderCategory(3)]
        public GExpr ColumnIndex
        {
            get
            {
                return columnIndex;
            }
            set
            {
                columnIndex = value;
            }
        }

        [OrderCategory(4)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_RowIndex")]
        [AttributeDisplayName("DisplayName_RowIndex")]
        [AttributeTooltip("PropertyGrid_Config_RowIndex")]
        public GExpr RowIndex
        {
            get
            {
                return rowIndex;
            }
            set
            {
                rowIndex = value;
            }
        }

        [AttributeTooltip("PropertyGrid_Config_DepthIndex")]
        [AttributeDescription("Description_DepthIndex")]
        [AttributeDisplayName("DisplayName_DepthIndex")]
        [OrderCategory(5)]
        [AttributeCategory("Category_Configuration")]
        public GExpr DepthIndex
        {
            get
            {
                return depthIndex;
            }
            set
            {
                depthIndex = value;
            }
        }

        [OrderCategory(6)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_SelectedValue")]
        [AttributeDisplayName("DisplayName_SelectedValue")]
        [AttributeTooltip("PropertyGrid_Config_SelectedValue")]
        public GExpr SelectedValue
        {
            get
            {
                return selectedValue;
            }
            set
            {
                selectedValue = value;
            }
        }

        /// <summary>
        /// The hidden brushes keep Configuration ordering: Background 5, Foreground 6,
        /// ColumnHeaderBgd 7, ColumnHeaderFgd 8, RowHeaderBgd 9, RowHeaderFgd 10, LineColor 11,
        /// AltLineColor 12 and SelectedLine 13.
        /// </summary>
        [BrowsableAttribute(false)]
        [AttributeTooltip("PropertyGrid_Brushes_LineColor")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_MG_LineColor")]
        [OrderCategory(CategoryIndex.Configuration)]
        [AttributeDisplayName("DisplayName_LineColor")]
        [Order(11)]
        public GPropBrush LineColor
        {
            get
            {
                return lineColor;
            }
            set
            {
                lineColor = value;
            }
        }

        /// <summary>
        /// Its description and display-name keys are shared with a list-box highlight setting,
        /// while its tooltip key refers to the selected line.
        /// </summary>
        [AttributeDescription("Description_HighlightListBoxItem")]
        [AttributeDisplayName("DisplayName_HighlightItem")]
        [AttributeTooltip("PropertyGrid_Brushes_SelectedLine")]
        [BrowsableAttribute(false)]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(CategoryIndex.Configuration)]
        [Order(13)]
        public GPropBrush SelectedLine
        {
            get
            {
                return selectedLine;
            }
            set
            {
                selectedLine = value;
            }
        }

        /// <summary>
        /// The property is named AltLineColor, but its field and saved data use
        /// "AlternatedLineColor".
        /// </summary>
        [AttributeTooltip("PropertyGrid_Brushes_AlternatedLine")]
        [AttributeDescription("Description_MG_AlternatedLineColor")]
        [AttributeCategory("Category_Configuration")]
        [BrowsableAttribute(false)]
        [AttributeDisplayName("DisplayName_AlternatedLineColor")]
        [OrderCategory(CategoryIndex.Configuration)]
        [Order(12)]
        public GPropBrush AltLineColor
        {
            get
            {
                return alternatedLineColor;
            }
            set
            {
                alternatedLineColor = value;
            }
        }

        [AttributeDisplayName("DisplayName_Foreground")]
        [AttributeDescription("Description_Foreground")]
        [AttributeTooltip("PropertyGrid_Brushes_Foreground")]
        [OrderCategory(CategoryIndex.Configuration)]
        [Order(6)]
        [BrowsableAttribute(false)]
        [AttributeCategory("Category_Configuration")]
        public GPropBrush Foreground
        {
            get
            {
                return foreground;
            }
            set
            {
                foreground = value;
            }
        }

        /// <summary>
        /// Returns the grid's own body brush, stored as "Background". It is separate from the two
        /// header background brushes.
        /// </summary>
        [AttributeCategory("Category_Configuration")]
        [AttributeTooltip("PropertyGrid_Brushes_Background")]
        [AttributeDescription("Description_MG_Background")]
        [OrderCategory(CategoryIndex.Configuration)]
        [AttributeDisplayName("DisplayName_Background")]
        [Order(5)]
        [BrowsableAttribute(false)]
        public GPropBrush Background
        {
            get
            {
                return background;
            }
            set
            {
                background = value;
            }
        }

        [AttributeTooltip("PropertyGrid_Brushes_ColumnHeaderForeground")]
        [OrderCategory(CategoryIndex.Configuration)]
        [AttributeDescription("Description_ColumnHeaderFgd")]
        [BrowsableAttribute(false)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_ColumnHeaderFgd")]
        [Order(8)]
        public GPropBrush ColumnHeaderFgd
        {
            get
            {
                return columnHeaderFgd;
            }
            set
            {
                columnHeaderFgd = value;
            }
        }

        /// <summary>
        /// Stored as "ColumnHeaderBgd", while the field spells out the word background.
        /// </summary>
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(CategoryIndex.Configuration)]
        [BrowsableAttribute(false)]
        [AttributeDescription("Description_ColumnHeaderBgd")]
        [Order(7)]
        [AttributeDisplayName("DisplayName_ColumnHeaderBgd")]
        [AttributeTooltip("PropertyGrid_Brushes_ColumnHeaderBackground")]
        public GPropBrush ColumnHeaderBgd
        {
            get
            {
                return columnHeaderBackground;
            }
            set
            {
                columnHeaderBackground = value;
            }
        }

        [AttributeCategory("Category_Configuration")]
        [OrderCategory(CategoryIndex.Configuration)]
        [AttributeDescription("Description_RowHeaderFgd")]
        [Order(10)]
        [AttributeDisplayName("DisplayName_RowHeaderFgd")]
        [AttributeTooltip("PropertyGrid_Brushes_RowHeaderForeground")]
        [BrowsableAttribute(false)]
        public GPropBrush RowHeaderFgd
        {
            get
            {
                return _rowFgd;
            }
            set
            {
                _rowFgd = value;
            }
        }

        /// <summary>
        /// Pairs with RowHeaderFgd. The two differ only in the field they return and their Order, 9
        /// and 10.
        /// </summary>
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(CategoryIndex.Configuration)]
        [AttributeDescription("Description_RowHeaderBgd")]
        [BrowsableAttribute(false)]
        [Order(9)]
        [AttributeDisplayName("DisplayName_RowHeaderBgd")]
        [AttributeTooltip("PropertyGrid_Brushes_RowHeaderBackground")]
        public GPropBrush RowHeaderBgd
        {
            get
            {
                return rowHeaderBackground;
            }
            set
            {
                rowHeaderBackground = value;
            }
        }
	}
}
