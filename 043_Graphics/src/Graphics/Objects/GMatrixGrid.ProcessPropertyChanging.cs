/*
 * Reports a property change on one of the grid's member objects under a property name by checking
 * which member field raised the notification and passing the matching name to SetChanging. Any
 * sender that is not one of these fields goes on to the base class's handler, so inherited members
 * keep their own handling.
 */
using System.ComponentModel;
using System;
using Kernel.Tag;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
	public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
	{
		/// <summary>
		/// Tests the sender against each member field in a fixed order and passes a name to
		/// SetChanging for the first field that matches. The event arguments are only used when the
		/// call goes on to the base class.
		/// </summary>
		protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
		{
			#region DataSource
			// The first match wins, so if two fields hold the same object, the earlier name is the
			// one reported. A null sender matches the first field that is also null. The reported
			// names are fixed strings, some with an "MG" prefix and some without, so they must
			// match the exact spelling used wherever these names are read.
			if (obj == dataSource)
				SetChanging("MGDataSource");
			#endregion
			#region ColumnIndex
            else if (obj == columnIndex)
                SetChanging("ColumnIndex");
            #endregion
			#region RowIndex
            else if (obj == rowIndex)
                SetChanging("RowIndex");
            #endregion
            #region DepthIndex
            else if (obj == depthIndex)
                SetChanging("DepthIndex");
            #endregion
            #region SelectedValue
            else if (obj == selectedValue)
                SetChanging("SelectedValue");
            #endregion
            #region InputEnable
            else if (obj == inputEnable)
				SetChanging("MGInputEnable");
			#endregion
			#region CellAutoSize
			else if (obj == cellAutoSize)
				SetChanging("CellAutoSize");
			#endregion
			#region ColumnHeaderFgd
			else if (obj == columnHeaderFgd)
				SetChanging("ColumnHeaderFgd");
			#endregion
			#region ColumnHeaderBgd
			else if (obj == columnHeaderBackground)
				SetChanging("ColumnHeaderBgd");
			#endregion
			#region RowHeaderBgd
			else if (obj == rowHeaderBackground)
				SetChanging("RowHeaderBgd");
			#endregion
			#region RowHeaderFgd
			else if (obj == _rowFgd)
				SetChanging("RowHeaderFgd");
			#endregion
			#region Background
			else if (obj == background)
				SetChanging("MGBackground");
			#endregion
			#region Foreground
			else if (obj == foreground)
				SetChanging("MGForeground");
			#endregion
			#region LineColor
			else if (obj == lineColor)
				SetChanging("MGLineColor");
			#endregion
			#region AlternatedLineColor
			else if (obj == alternatedLineColor)
				SetChanging("MGAltLineColor");
			#endregion
			#region SelectedLine
			else if (obj == selectedLine)
				SetChanging("MGSelectedLine");
			#endregion
			#region RowHeight
			else if (obj == rowHeight)
				SetChanging("MGRowHeight");
			#endregion
			#region ColumnWidth
			else if (obj == _columnWidth)
				SetChanging("MGColumnWidth");
			#endregion
			#region ShowGridLines
			else if (obj == showGridLines)
				SetChanging("MGShowGridLines");
			#endregion
			#region Font
			else if (obj == _font)
				SetChanging("MGFont");
			#endregion
			#region INumberOfDecimals
			else if (obj == numberOfDecimals)
				SetChanging("INumberOfDecimals");
			#endregion
			#region Esign
			else if (obj == esignConfig)
				SetChanging("MGEsign");
			#endregion
			else
				base.ProcessPropertyChanging(obj, e);
		}
	}
}
