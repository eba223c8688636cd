/*
 * Defines a combo box graphic object. Its configuration (item list, items, selection logic and
 * expressions, corner radius, brushes, decimals and e-signature settings) is stored in
 * data-contract fields. Brush properties raise change notifications when they are set. GetStyle,
 * LegendStyle and HTMLHeadCode turn the item list's font and alignment, the brushes and the corner
 * radius into inline CSS and a head style block for HTML output. Private fields hold the WPF
 * controls and the per-item runtime bookkeeping.
 */
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Windows.Controls;


namespace Graphics.Objects
{

	[DataContract(Name = "GComboBox", Namespace = "Graphics.Objects")]
	[AttributeDisplayName("DisplayName_GComboBox")]
	public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, Kernel.Tag.IEventHandler, Graphics.Objects.Properties.INumberOfDecimals
	{

		#region Properties

		/// <summary>
		/// The DataMember names are the keys stored in saved data, so renaming one stops existing
		/// documents from loading that value. itemsList also supplies the font and alignment
		/// indices read by GetStyle and LegendStyle.
		/// </summary>
		[DataMember(Name = "ItemsList")]
		private GItemList itemsList;

		[DataMember(Name = "CBItems")]
		private List<GText> comboItems;

		[DataMember(Name = "SelectionChanged")]
		private GLogic selectionChanged;

		[DataMember(Name = "InputEnabled")]
		private GBool inputEnabled;

		[DataMember(Name = "SelectedIndex")]
		private GExpr selectedIndex_;

		[DataMember(Name = "SelectedText")]
		private GExpr selectedText;

		[DataMember(Name = "CornerRadius")]
		private GCornerRadius cornerRadius;

		/// <summary>
		/// With IsRequired = false, data that lacks this element still deserializes, and the field
		/// is left null.
		/// </summary>
		[DataMember(Name = "Foreground", IsRequired = false)]
		private GPropBrush foreground;

		[DataMember(Name = "Background", IsRequired = false)]
		private GPropBrush background;

		[DataMember(Name = "HighlightItem", IsRequired = false)]
		private GPropBrush highlightItem;


		[DataMember(Name = "NumberOfDecimals")]
		private GNumberOfDecimals numberOfDecimals;

		[DataMember(Name = "Esign")]
		private GEsignConfig esign;

		#endregion

		#region GObject HTML interface properties

		[AttributeDescription("Description_ForegroundColor")]
		[AttributeDisplayName("DisplayName_Foreground")]
		[AttributeTooltip("PropertyGrid_Brushes_Foreground")]
		[Browsable(false)]
		public GPropBrush Foreground
		{
			get
			{
				return foreground;
			}

			set
			{
				// The changing notification uses the key "ComboForeground" and the changed
				// notification uses "Foreground". Unlike HighlightItem, this setter notifies on
				// every assignment, even when the same brush is set again.
				SetChanging("ComboForeground");
				foreground = value;
				SetChanged("Foreground");
			}
		}

		[AttributeDescription("Description_BackgroundColor")]
		[AttributeDisplayName("DisplayName_BackgroundColor")]
		[AttributeTooltip("PropertyGrid_Brushes_Background")]
		[Browsable(false)]
		public GPropBrush Background
		{
			get
			{
				return background;
			}

			set
			{
				SetChanging("ComboBackground");
				background = value;
				SetChanged("Background");
			}
		}

		[AttributeDescription("Description_HighlightComboBoxItem")]
		[AttributeDisplayName("DisplayName_HighlightItem")]
		[AttributeTooltip("PropertyGrid_Brushes_Highlight")]
		[Browsable(false)]
		public GPropBrush HighlightItem
		{
			get
			{
				return highlightItem;
			}

			set
			{
				// Notifications and the assignment happen only when there is no current brush or
				// CompareTo reports a difference. Setting an equal brush, where CompareTo returns
				// 0, does nothing.
				if (highlightItem == null || highlightItem.CompareTo(value) != 0)
				{
					SetChanging("ComboHighlightItem");
					highlightItem = value;
					SetChanged("HighlightItem");
				}
			}
		}

		[OrderCategory(CategoryIndex._4)]
		[AttributeCategory("Category_Brushes")]
		[AttributeDescription("Description_GBrushes")]
		[AttributeDisplayName("DisplayName_GBrushes")]
		[AttributeTooltip("PropertyGrid_Brushes")]
		public GBrushes _Brushes
		{
			get
			{
				// Once the object is disposed, this returns null and never builds a new cache.
				if (disposed) return null;
				// The GBrushes wrapper is created on first access and the same instance is reused
				// after that.
				if (brushesCache != null) return brushesCache;

				brushesCache = new GBrushes(this);
				return brushesCache;
			}
		}

		[OrderCategory(4)]
		[AttributeTooltip("PropertyGrid_Config_NumberOfDecimals")]
		[AttributeDescription("Description_NumberOfDecimals")]
		[AttributeCategory("Category_Configuration")]
		[AttributeDisplayName("DisplayName_NumberOfDecimals")]
		public GNumberOfDecimals NumberOfDecimals
		{
			// This is a plain accessor with no change notification, unlike the brush properties.
			get { return numberOfDecimals; }
			set { numberOfDecimals = value; }
		}

		[OrderCategory(5)]
		[AttributeTooltip("PropertyGrid_Config_Esign")]
		[AttributeDescription("Description_Esign")]
		[AttributeDisplayName("DisplayName_Esign")]
		[AttributeCategory("Category_Configuration")]
		public GEsignConfig Esign
		{
			get { return esign; }
			set { esign = value; }
		}

		#endregion

		#region GObject interface Properties

		[Browsable(false)]
		public override string NamePrefix
		{
			get { return StringTable.GComboBox_NamePrefix; }
		}

		[Browsable(false)]
		public List<GText> CBItems
		{
			get { return comboItems; }
		}
		#endregion

		#region Calculated Properties
		public override String GetStyle
		{

			get
			{

				string alignItems = "";
				string textAlignHorizonal = "";
				// Vertical index 0, 1 and 2 map to Center, Flex-end and Start. Any other value
				// gives an empty value, which emits "align-items:;".
				if (ItemsList.SelectedIndexVertical == 0)
				{
					alignItems = "Center";
				}
				else if (ItemsList.SelectedIndexVertical == 1)
				{
					alignItems = "Flex-end";
				}
				else if (ItemsList.SelectedIndexVertical == 2)
				{
					alignItems = "Start";
				}
				else
				{
					alignItems = "";
				}
				// Horizontal index 0, 1 and 2 map to Left, Center and Right, and the result is
				// used for both text-align and text-align-last.
				if (ItemsList.SelectedIndexHorizontal == 0)
				{
					textAlignHorizonal = "Left";
				}
				else if (ItemsList.SelectedIndexHorizontal == 1)
				{
					textAlignHorizonal = "Center";
				}
				else if (ItemsList.SelectedIndexHorizontal == 2)
				{
					textAlignHorizonal = "Right";
				}
				else
				{
					textAlignHorizonal = "";
				}
				
				string styleElements = "align-items:" + alignItems + "; Text-align:" + textAlignHorizonal + "; Text-align-last:" + textAlignHorizonal + ";";

				// A null CornerRadius falls back to 0 and yields "border-radius:0px;".
				string legendStyle = "border-radius:" + (CornerRadius?.CornerRadius ?? 0).ToString() + "px; border-color:black; color:" + Foreground.GetSelectedColorHexaWithOpacity() + "; outline:none;";

				// The Substring removes the style=" prefix and the closing quote from
				// GetLegendStyle. For a LegendStyle of n characters, the first quote is at index 6
				// and the full string has n + 8 characters, so Substring(7, n + 8 - 6 - 2) returns
				// exactly the n characters of LegendStyle.
				return base.GetStyle + Background.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath) + ";" + legendStyle + styleElements + GetLegendStyle.Substring(GetLegendStyle.IndexOf('"') + 1, GetLegendStyle.Length - GetLegendStyle.IndexOf('"') - 2);
			}
		}

		[Browsable(false)]
		public string LegendStyle
		{
			get
			{
				var comboStyle = new StringBuilder();

				// Only true adds a bold rule. Both false and null leave the weight to the default.
				bool? isBoldStyle = ItemsList.Font.Bold;
				// if true => bold, if false => not bold, if null => Default (normal)
				comboStyle.Append(isBoldStyle.HasValue ? isBoldStyle.Value ? "font-weight: bold;" : "" : "");

				bool? isItalicStyle = ItemsList.Font.Italic;
				// if true => italic, if false => not italic, if null => Default (normal)
				comboStyle.Append(isItalicStyle.HasValue ? isItalicStyle.Value ? "font-style: italic;" : "" : "");

				// The font size is written as pixels with no unit conversion.
				comboStyle.Append($"font-size: {ItemsList.Font.Size.ToString()}px");

				comboStyle.Append(";");
				// "sans" is appended as a fallback family after the configured one.
				comboStyle.Append($"font-family: {ItemsList.Font.Family}, sans");

				comboStyle.Append(";");
				comboStyle.Append($"color: {Foreground.GetSelectedColorHexaWithOpacity()}");

				comboStyle.Append(";");
				return comboStyle.ToString();
			}
		}


		[Browsable(false)]
		public string GetLegendStyle
		{
			get
			{
				// Wraps LegendStyle in a style attribute so it can be placed in a tag. GetStyle
				// unwraps it again.
				return "style=\"" + LegendStyle + "\"";
			}
		}
		#endregion

		#region CSHTML5 methods overriding

		public override string HTMLHeadCode
		{
			get
			{
				string headCode = base.HTMLHeadCode;
				headCode += "\t\t<style type='text/css'>\n";
				headCode += "\t\t\tselect option:checked {\n";
				// Adds a CSS rule that colors the checked option with the highlight brush, without
				// its opacity.
				headCode += "\t\t\t\tbackground-color:" + HighlightItem.GetSelectedColorHexaWithoutOpacity() + ";\n";
				headCode += "\t\t\t}\n";
				headCode += "\t\t</style>\n";
				return headCode;
			}
		}
		#endregion

		#region private variables

		private ComboBox comboBox;
		private Grid layoutGrid;
		private Label captionLabel;
		public bool OnOpenUpdated = false;
		private List<GComboBoxTagItem> tagItems = new List<GComboBoxTagItem>();
		private List<GComboBoxTag> tagList = new List<GComboBoxTag>();
		/// <summary>
		/// These dictionaries are keyed by runtime item, so each item maps to at most one tag
		/// property, one event and one hooked flag.
		/// </summary>
		private Dictionary<GComboBoxRuntimeItem, ITagProperty> itemTagProperties = new Dictionary<GComboBoxRuntimeItem, ITagProperty>();
		private Dictionary<GComboBoxRuntimeItem, IEvent> itemEvents = new Dictionary<GComboBoxRuntimeItem, IEvent>();
		private Dictionary<GComboBoxRuntimeItem, bool> hookedItems = new Dictionary<GComboBoxRuntimeItem, bool>();
		private List<GComboBoxRuntimeItem> runtimeItems = new List<GComboBoxRuntimeItem>();
		private List<object> pendingItems = new List<object>();

		private Dictionary<string, Action> actionsByName = new Dictionary<string, Action>();
		/// <summary>
		/// Starts at -1, a value no real item count can have.
		/// </summary>
		private int itemCount = -1;

		private bool isInitialized = false;
		private bool isRefreshing = false;
		private bool isInitializing = false;

		private Dictionary<ComboBoxItem, string> itemTexts = new Dictionary<ComboBoxItem, string>();
		private GBrushes brushesCache;
		private bool emitWindowLoad = true;
		private List<String> dynamicNames = new List<string>();
		private bool ignoreSelectionChange = false;
		#endregion
	}
}
