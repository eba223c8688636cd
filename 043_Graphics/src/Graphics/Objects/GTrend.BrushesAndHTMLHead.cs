using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;

using ConfigSuite.AttributeHelper;

using Kernel;
using Kernel.Helpers;
using Kernel.Tag;


using Graphics.Objects.Properties;

namespace Graphics.Objects
{
	///<summary>
	/// Контрол, предназначенный для отображения выбраных в нем переменных на графике (в виде трендов) в разрезе временной оси.
	///</summary>
	public partial class GTrend : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler, INumberOfDecimals
	{
		#region GBrushes

		/// <summary>
		/// Определяет кисть анимации и отображения переменной.  
		/// </summary>
		[AttributeCategory("Category_Brushes")]
		[OrderCategory(CategoryIndex.Brushes)]
		[AttributeDisplayName("DisplayName_GBrushes")]
		[AttributeDescription("Description_GBrushes")]
		[AttributeTooltip("PropertyGrid_Brushes")]
		public GBrushes _Brushes
		{
			get
			{
				if (((brushes == null)
						&&(!IsSubscribed)) // being edited, not running
						&&(!disposed))
				{

					brushes = new GBrushes(this);
				}
				return brushes;
			}
		}
		#endregion
		/// <summary>
		/// Определяет, сколько цифр после запятой выводить в значении переменной.
		/// </summary>
		[OrderCategory(5)]
		[AttributeCategory("Category_Configuration")]
		[AttributeDescription("Description_NumberOfDecimals")]
		[AttributeDisplayName("DisplayName_NumberOfDecimals")]
		[AttributeTooltip("PropertyGrid_Config_NumberOfDecimals")]
		public GNumberOfDecimals NumberOfDecimals
		{
			get { return numberOfDecimals; }
			set { numberOfDecimals = value; }
		}

		public override string HTMLHeadCode
		{
			get
			{
				return base.HTMLHeadCode +
			  @"
		<!-- TrendLib's -->"
		+ (TrendDefinitions.ShowTimePicker ? @"
		<link rel=""stylesheet"" href=""" + ParentDocument.WebRelativePath + @"API/bootstrap/css/bootstrap.min.css"" >" : "") + (TrendDefinitions.ShowTimePicker ? @"
		<link rel=""stylesheet"" href=""" + ParentDocument.WebRelativePath + @"API/dateTimePicker/css/bootstrap-datetimepicker.min.css"">" : "")
		+ (TrendDefinitions.ShowColorPicker ? @"
		<link rel=""stylesheet"" href=""" + ParentDocument.WebRelativePath + @"API/colorPicker/css/pick-a-color-1.1.7.min.css"">" : "")
		+ @"
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiFlotPath + @"/jquery.flot.js""></script>
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiFlotPath + @"/jquery.flot.symbol.min.js""></script>
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiFlotPath + @"/jquery.flot.time.js""></script>
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiFlotPath + @"/jquery.flot.navigate.js""></script>
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiFlotPath + @"/jquery.flot.axislabels.js""></script>
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiFlotPath + @"/jquery.flot.crosshair.js""></script>
		" + (TrendDefinitions.ShowTimePicker ? @"<script src=""" + ParentDocument.WebRelativePath + @"API/dateTimePicker/js/bootstrap-datetimepicker.min.js""></script>
		" : "") + @"<script src=""" + ParentDocument.WebRelativePath + @"API/datetime.1-1.js""></script>
		" + (TrendDefinitions.ShowColorPicker ?
		@"<script src=""" + ParentDocument.WebRelativePath + @"API/tinycolor-0.9.15.min.js""></script>
		<script src=""" + ParentDocument.WebRelativePath + @"API/colorPicker/js/pick-a-color-1.1.7.min.js""></script>
		" : "") +
		@"<!-- ChartLib's -->
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + @"/jquery.jqplot.min.js""></script>
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + @"/plugins/jqplot.barRenderer.min.js""></script>
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + @"/plugins/jqplot.categoryAxisRenderer.min.js""></script>
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + @"/plugins/jqplot.canvasTextRenderer.min.js""></script>
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + @"/plugins/jqplot.pointLabels.min.js""></script>
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + @"/plugins/jqplot.pieRenderer.min.js""></script>
		<link rel=""stylesheet"" href=""" + ParentDocument.WebRelativePath + Paths.WebApiPathTrend + @"/PlotterHelper.css"" />
		<link rel=""stylesheet"" href=""" + ParentDocument.WebRelativePath + @"API/colorPicker/css/pick-a-color-1.1.7.min.css"">
		<style type='text/css'>
			#" + this.Name.Text + @" .pick-a-color-markup {
				margin-bottom: 0px !important;
			}
		</style>";
			}
		}

		[Browsable(false)]
		public string HTMLChartLib
		{
			get
			{
				return @"
		<!-- ChartLib's -->
		<script language=""javascript"" type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + @"/jquery.jqplot.min.js""></script>
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + @"/plugins/jqplot.barRenderer.min.js""></script>
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + @"/plugins/jqplot.categoryAxisRenderer.min.js""></script>
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + @"/plugins/jqplot.canvasTextRenderer.min.js""></script>
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + @"/plugins/jqplot.pointLabels.min.js""></script>
		<script type=""text/javascript"" src=""" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + @"/plugins/jqplot.pieRenderer.min.js""></script>";
			}
		}
		public override string HTMLHeadScript
		{
			get
			{
				string retVal = base.HTMLHeadScript;
				if (TrendDefinitions.StartPaused)
				{
					retVal += @"
			setTimeout(function (trend) { trend.Pause(); }, 100, " + Name.Text + @");";
				}
				return retVal;
			}
		}
	}
}
