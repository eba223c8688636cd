/*
 * Exposes the property-grid settings of a matrix grid widget and the helpers that set it up,
 * repair it after deserialization, size its WPF DataGrid and return its script wrapper. Each
 * property is a plain pass-through to a backing field: its setter stores the new object reference
 * and does not touch the DataGrid. Visible changes reach the grid only when SetLineStyle,
 * SetLineBackgroundColor or Resize is called, and each of these needs dataGrid to exist.
 * RestoreAfterDeserialize fills in fields that the serialized data left null, and both it and
 * ApplyDefaultAppearance set the same four dataSource flags.
 */
using System;
using System.Runtime.Serialization;
using ConfigSuite.AttributeHelper;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel.Design.Serialization;

using Graphics.Objects.Properties;
using System.Runtime.CompilerServices;
using System.Windows.Media.Media3D;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using GridMatrixScripts;

namespace Graphics.Objects
{
    public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets bool value if show gridLinesis true or false.
        /// </summary>
        [OrderCategory(9)]
        [AttributeDisplayName("DisplayName_MG_ShowGridLines")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_MG_ShowGridLines")]
        [AttributeTooltip("PropertyGrid_Config_ShowGridLines")]
        public GPropBool ShowGridLines
        {
            // The getter returns the stored GPropBool as it is; the DataGrid's grid lines follow
            // its Value only when SetLineStyle runs.
            get
            {
                return showGridLines;
            }
            set
            {
                showGridLines = value;


            }
        }

        /// <summary>
        /// Gets or sets double value of the height of each row.
        /// </summary>
        [OrderCategory(7)]
        [AttributeDisplayName("DisplayName_MG_RowHeight")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_MG_RowHeight")]
        [AttributeTooltip("PropertyGrid_Config_RowHeight")]
        public GPropEditDouble RowHeight
        {
            get
            {
                return rowHeight;
            }
            set
            {
                // Replacing the reference is allowed, but ApplyDefaultAppearance writes
                // rowHeight.Value, so the field must not be null when that method runs.
                rowHeight = value;
            }
        }
        /// <summary>
        /// Gets or sets double value of the width of each column.
        /// </summary>
        [OrderCategory(8)]
        [AttributeDisplayName("DisplayName_MG_ColumnWidth")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_MG_ColumnWidth")]
        [AttributeTooltip("PropertyGrid_Config_ColumnWidth")]
        public GPropEditDouble ColumnWidth
        {
            get
            {
                return _columnWidth;
            }
            set
            {
                // ApplyDefaultAppearance writes _columnWidth.Value, so the same non-null rule
                // applies to this field.
                _columnWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the boolean value for Enabling of the grid widget.
        /// </summary>
        [OrderCategory(11)]
        [AttributeDisplayName("DisplayName_MG_InputEnable")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_MG_InputEnable")]
        [AttributeTooltip("PropertyGrid_Config_InputEnabled")]
        public GPropBool InputEnable
        {
            get
            {
                return inputEnable;
            }
            set
            {
                inputEnable = value;


            }
        }

        /// <summary>
        /// Gets or sets the boolean value for automatic cell size.
        /// </summary>
        [OrderCategory(10)]
        [AttributeDisplayName("DisplayName_CellAutoSize")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_CellAutoSize")]
        [AttributeTooltip("PropertyGrid_Config_CellAutoSize")]
        public GPropBool CellAutoSize
        {
            get
            {
                return cellAutoSize;
            }
            set
            {
                // RestoreAfterDeserialize creates this field when deserialized data leaves it
                // null; ApplyDefaultAppearance has no such check.
                cellAutoSize = value;


            }
        }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        [AttributeDisplayName("DisplayName_MG_GFont")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(2)]
        [AttributeDescription("Description_MG_GFont")]
        [AttributeTooltip("PropertyGrid_Config_Font")]

        public GFont Font
        {
            get
            {
                return _font;
            }
            set
            {
                _font = value;
            }
        }


        /// <summary>
        /// Gets or sets the NumberOfDecimals.
        /// </summary>
        [OrderCategory(12)]
        [AttributeDisplayName("DisplayName_NumberOfDecimals")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_NumberOfDecimals")]
        [AttributeTooltip("PropertyGrid_Config_NumberOfDecimals")]
        public GNumberOfDecimals NumberOfDecimals
        {
            // RestoreAfterDeserialize guarantees this field is non-null after deserialization.
            get { return numberOfDecimals; }
            set
            {
                numberOfDecimals = value;
            }
        }

        [OrderCategory(13)]
        [AttributeDisplayName("DisplayName_Esign")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_Esign")]

        [AttributeTooltip("PropertyGrid_Config_Esign")]
        public GEsignConfig Esign
        {
            get
            {
                return esignConfig;
            }
            set
            {
                // RestoreAfterDeserialize guarantees this field is non-null after deserialization,
                // with HasEsign false when it had to create it.
                esignConfig = value;

            }
        }

        [Browsable(false)]
        public string CurrentTagName
        {
            get
            {
                // Falls back to DataSource.Expr until a name is assigned. For example, if the
                // expression is "A" and nothing was set, the getter returns "A"; assigning null
                // restores that fallback.
                if (tagNameText == null)
                    return DataSource.Expr;
                else
                    return tagNameText;
            }
            set
            {
                tagNameText = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// executes after object of type GMatrixGrid is created during deserialization process
        /// and restores the settings that were missing in the serialized data.
        /// </summary>
        /// <param name="context">the serialization context.</param>
        [OnDeserialized]
        private void RestoreAfterDeserialize(StreamingContext context)
        {
            // A missing value becomes a new GPropBool. Without it, ApplyDefaultAppearance and any
            // reader of CellAutoSize.Value would throw.
            if (cellAutoSize == null) cellAutoSize = new GPropBool();

            if (numberOfDecimals == null)
            {
                // UseDefault is set so that a grid deserialized without this setting uses the
                // default decimal count and not whatever a new instance holds.
                numberOfDecimals = new GNumberOfDecimals();
                numberOfDecimals.UseDefault = true;
            }

            if (esignConfig == null)
            {
                // E-signature stays off for grids whose serialized data had no e-sign setting.
                esignConfig = new GEsignConfig();
                esignConfig.HasEsign = false;
            }

            // These flags are reset after every deserialization, replacing any stored values;
            // dataSource must be non-null here or this throws.
            dataSource.AddressesITag = false;
            dataSource.CanAddressVectors = true;
            dataSource.AcceptsDataType = false;
            dataSource.InsertBracketInVectors = false;
        }

        /// <summary>
        /// Only assigns values inside property objects that already exist, so every field used
        /// below must be constructed before this runs.
        /// </summary>
        private void ApplyDefaultAppearance()
        {
            inputEnable.Value = true;
            cellAutoSize.Value = false;
            esignConfig.HasEsign = false;

            // Each brush gets a fixed colour, and its dynamic and image options are collapsed so
            // only that colour remains.
            background.SelectedBrush = Brushes.White;
            background.ShowDynamic = Visibility.Collapsed;
            background.ShowImage = Visibility.Collapsed;

            foreground.SelectedBrush = Brushes.Black;
            foreground.ShowDynamic = Visibility.Collapsed;
            foreground.ShowImage = Visibility.Collapsed;

            columnHeaderBackground.SelectedBrush = Brushes.GhostWhite;
            columnHeaderBackground.ShowDynamic = Visibility.Collapsed;
            columnHeaderBackground.ShowImage = Visibility.Collapsed;

            columnHeaderFgd.SelectedBrush = Brushes.Black;
            columnHeaderFgd.ShowDynamic = Visibility.Collapsed;
            columnHeaderFgd.ShowImage = Visibility.Collapsed;

            rowHeaderBackground.SelectedBrush = Brushes.GhostWhite;
            rowHeaderBackground.ShowDynamic = Visibility.Collapsed;
            rowHeaderBackground.ShowImage = Visibility.Collapsed;

            _rowFgd.SelectedBrush = Brushes.Black;
            _rowFgd.ShowDynamic = Visibility.Collapsed;
            _rowFgd.ShowImage = Visibility.Collapsed;

            // The line colour is white, matching the white row background, while alternate lines
            // are beige.
            lineColor.SelectedBrush = Brushes.White;
            lineColor.ShowDynamic = Visibility.Collapsed;
            lineColor.ShowImage = Visibility.Collapsed;

            alternatedLineColor.SelectedBrush = Brushes.Beige;
            alternatedLineColor.ShowDynamic = Visibility.Collapsed;
            alternatedLineColor.ShowImage = Visibility.Collapsed;

            // Selection follows the system highlight brush instead of a fixed colour.
            selectedLine.SelectedBrush = SystemColors.HighlightBrush;
            selectedLine.ShowDynamic = Visibility.Collapsed;
            selectedLine.ShowImage = Visibility.Collapsed;

            // Both defaults are 25, the same as the side length returned by getMinimumSize.
            rowHeight.Value = 25;
            _columnWidth.Value = 25;

            // These strings name the output values that selection exposes.
            selectedValue.PropertyName = "Selected Value";
            columnIndex.PropertyName = "Column Index";
            rowIndex.PropertyName = "Row Index";
            depthIndex.PropertyName = "Depth Index";

            // Same flag values as in RestoreAfterDeserialize, so new and deserialized grids agree.
            dataSource.AddressesITag = false;
            dataSource.CanAddressVectors = true;
            dataSource.AcceptsDataType = false;
            dataSource.InsertBracketInVectors = false;
        }

        /// <summary>
        /// Resize the grid.
        /// </summary>
        /// <param name="width">width of the grid.</param>
        /// <param name="height">height of the grid.</param>
        public void Resize(int width, int height)
        {
            // The DataGrid and the object's stored Size are updated together. Unlike Count, this
            // does not create dataGrid first, so it throws if dataGrid is still null.
            dataGrid.Width = width;
            dataGrid.Height = height;
            Size._Width = width;
            Size._Height = height;
        }

        /// <summary>
        /// Gets the number of elements contained in the grid.
        /// </summary>
        [Browsable(false)]
        public int Count
        {
            get
            {
                // When the grid has not been built yet, CreateComponent is called first. The
                // second read depends on CreateComponent assigning dataGrid.
                if (dataGrid != null)
                {
                    return dataGrid.Items.Count;
                }
                CreateComponent();
                return dataGrid.Items.Count;
            }
        }

        public void SetLineStyle()
        {
            // The GPropBool value maps to two states only, All or None; horizontal-only or
            // vertical-only lines are never chosen here.
            if (ShowGridLines.Value)
            {
                dataGrid.GridLinesVisibility = DataGridGridLinesVisibility.All;
            }
            else
            {
                dataGrid.GridLinesVisibility = DataGridGridLinesVisibility.None;
            }
        }

        public void SetLineBackgroundColor(System.Windows.Media.Brush oBrush)
        {
            // The brush is applied to the DataGrid's RowBackground right away; the lineColor
            // property is not updated.
            dataGrid.RowBackground = oBrush;
        }

        /// <summary>
        /// <seealso cref="AbstractObject.getDefaultSize()"/>
        /// </summary>
        public override System.Windows.Size getDefaultSize()
        {
            // A new grid starts at 200 by 200.
            return new System.Windows.Size(200.0, 200.0);
        }
        /// <summary>
        /// <seealso cref="AbstractObject.getMinimumSize()"/>
        /// </summary>
        public override System.Windows.Size getMinimumSize()
        {
            // The minimum of 25 by 25 equals the default size of one row or column.
            return new System.Windows.Size(25.0, 25.0);
        }

        public override Type getScriptWrapper()
        {
            // Returns the interface type that describes the script surface, while
            // getScriptWrapperObject returns an instance.
            return (typeof(IMatrixGrid));
        }

        public override IAbstractGObject getScriptWrapperObject()
        {
            // A new wrapper around this grid is created on every call, so callers do not share one
            // wrapper instance.
            return new MatrixGridScript(this);
        }
        #endregion
    }
}
