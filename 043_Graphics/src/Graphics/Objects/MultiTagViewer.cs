/*
 * Holds a multi-tag viewer's saved settings (row brushes, header and border brushes, font, row
 * height, cell spacing, column configuration and selection expressions) as data-contract members,
 * next to runtime state for the grid, its rows, handlers, timers and lookup caches. Properties
 * expose these settings to the property grid, and some of their setters raise SetChanged. The
 * ParentSecurity setter passes the parent document and this viewer down to each column's graphic
 * object. A private delegate backs the update event, and registering a listener first removes any
 * matching copies of it.
 */
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using ConfigSuite.Security;
using Graphics.Objects;
using Graphics.Objects.Adorners;
using Graphics.Objects.ItemObjects;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Tag;
using App.RowModels;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using WPFHelpers.Controls;

namespace Graphics.Objects
{
    /// <summary>
    /// Represents a Multi-Tag Viewer object that displays tag properties, format, and name in a table. 
    /// Inherits from <see cref="AbstractObjectWithItems"/> and implements <see cref="INumberOfDecimals"/>.
    /// </summary>
	[DataContract(Namespace = "Graphics.Objects", Name = "MultiTagViewer")]
	[AttributeDisplayName("DisplayName_MultiTagViewer")]
	public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, Properties.INumberOfDecimals
	{

		/// <summary>
		/// Fields without DataMember are not written by the data contract serializer, which also
		/// skips constructors, so after deserialization these runtime fields stay null, false or
		/// zero until the object sets them up again.
		/// </summary>
		private UpdateMVTDynamicHandler updateMvtDynamicHandler;

		private AdornedControl adornedControl;

		private DataGridFix dataGrid;

		private MultiTagViewerBindingList rows;

		private DynamicVector dynamicVector;

		private Dictionary<string, object> FilterValues;

		private Dictionary<MultiTagViewerItem, string> columnIndexByItem;

		private Dictionary<int, bool> columnVisibility;

		private bool isLoaded;

		private bool isDynamicReload;

		private bool isUpdating;

		private string VectorName;

		private ITagProperty tagProperty;

		private IEvent tagEvent;

		private Timer refreshTimer;

		private Task loadTask;

		private bool isCheckBoxColumn;

		private MouseButtonEventHandler ButtonPreviewDownHandler;

		private MouseButtonEventHandler ButtonPreviewUpHandler;

		private MouseButtonEventHandler ButtonDoubleClickHandler;

		private MouseButtonEventHandler EditorPreviewDownHandler;

		private MouseButtonEventHandler EditorPreviewUpHandler;

		private MouseButtonEventHandler EditorDoubleClickHandler;

		private MouseButtonEventHandler cellMouseDownHandler;

		private MouseButtonEventHandler cellMouseUpHandler;

		private SelectionChangedEventHandler selectionChangedHandler;

		private MouseButtonEventHandler gridMouseEnterHandler;

		private MouseButtonEventHandler headerMouseUpHandler;

		private MouseButtonEventHandler doubleClickHandler;

		private MouseButtonEventHandler headerPreviewClickHandler;

		private KeyboardFocusChangedEventHandler focusChangedHandler;

		/// <summary>
		/// The DataMember names, not the field names, define the stored format, so renaming a Name
		/// value stops older saved documents from filling that field.
		/// </summary>
		[DataMember(Name = "PropArray")]
		private List<ITagProperty> tagProperties;

		[DataMember(Name = "LineStyle")]
		private GPropBrush lineStyleBrush;

		[DataMember(Name = "AlternatedLineStyle")]
		private GPropBrush alternatedLineStyleBrush;

		[DataMember(Name = "SelectedLineStyle")]
		private GPropBrush selectedLineStyleBrush;

		[DataMember(Name = "Background")]
		private GPropBrush backgroundBrush;

		[DataMember(Name = "HeaderBackground")]
		private GPropBrush headerBackgroundBrush;

		[DataMember(Name = "HeaderForeground")]
		private GPropBrush headerForegroundBrush;

		[DataMember(Name = "BorderColor")]
		private GPropBrush borderColorBrush;

		[DataMember(Name = "SelectedGridIndex")]
		private GExpr selectedGridIndexExpr;

		[DataMember(Name = "SelectedArrayIndex")]
		private GExpr selectedArrayIndexExpr;

		[DataMember(Name = "Config")]
		private GMultiTagViewer config;

		/// <summary>
		/// With IsRequired false, a document that has no ShowGridLines element still deserializes,
		/// and the field stays null.
		/// </summary>
		[DataMember(Name = "ShowGridLines", IsRequired = false)]
		private GPropBool showGridLines;

		[DataMember(Name = "ShowHeader")]
		private GPropBool showHeader;

		[DataMember(Name = "GFont")]
		private GFont font;

		[DataMember(Name = "RowHeight")]
		private GPropEditDoubleMinMax rowHeight;

		[DataMember(Name = "SpaceBetweenCells")]
		private GPropEditDouble spaceBetweenCells;

		[DataMember(Name = "NumberOfDecimals")]
		private GNumberOfDecimals numberOfDecimals;

		[DataMember(Name = "Esign")]
		private GEsignConfig esignConfig;

		/// <summary>
		/// The brushes are not persisted, so they have to be rebuilt after loading.
		/// </summary>
		private GBrushes brushes;

		private int currentIndex;

		private Dispatcher dispatcher;

		private int lastSelectedGridIndexValue;

		private bool IsDirty;

		private bool isReady;

		private Dictionary<TagKey, ITagProperty> tagPropertiesByKey;

		private double horizontalOffset;

		private double totalColumnWidth;

		private Dictionary<int, KeyValuePair<ITypeString, int[]>> pendingTagIndices;

		private Dictionary<GItemComboBox, string> comboBoxLabels;

		private bool isEditing;

		private bool focusSelectPending;

		private Dictionary<string, List<IEvent>> eventsByItemKey;

		private bool isHandlingEvent;

		/// <summary>
		/// Static, so a single instance is shared across all viewers in the process.
		/// </summary>
		internal static MultiTagViewer DefaultViewer;

		[Browsable(false)]
		public override string NamePrefix
		{
			get
			{
				// The prefix comes from the localized string table, so it follows the current UI
				// language.
				return StringTable.MultiTagViewer_NamePrefix;
			}
		}

		[Browsable(false)]
		public override IGraphicSecurity ParentSecurity
		{
			get
			{
				return base.ParentSecurity;
			}
			set
			{
				// The base setter runs before the column loop. Config must already be assigned,
				// because its ColumnsFields is enumerated with no null check.
				base.ParentSecurity = value;
				foreach (MultiTagViewerItem item in config.ColumnsFields)
				{
					// Columns without a graphic object are skipped. The others are linked to this
					// viewer's document and to this viewer as their parent.
					if (item.GraphicObject != null)
					{
						item.GraphicObject.ParentDocument = ParentDocument;
						item.GraphicObject.ParentObject = this;
					}
				}
			}
		}

		[AttributeCategory("Category_Configuration")]
		[OrderCategory(4)]
		[AttributeDisplayName("DisplayName_SpaceBetweenCells")]
		[AttributeDescription("Description_SpaceBetweenCells")]
		[AttributeTooltip("PropertyGrid_Config_CellsSpacing")]
		public GPropEditDouble SpaceBetweenCells
		{
			get
			{
				return spaceBetweenCells;
			}
			set
			{
				// Only assigning a different instance raises SetChanged. Changing the existing
				// GPropEditDouble in place sends no notification through this setter.
				if (!ReferenceEquals(spaceBetweenCells, value))
				{
					spaceBetweenCells = value;
					SetChanged("SpaceBetweenCells");
				}
			}
		}

		[AttributeCategory("Category_Configuration")]
		[OrderCategory(4)]
		[AttributeTooltip("PropertyGrid_Config_RowHeight")]
		[AttributeDisplayName("DisplayName_RowHeight")]
		[AttributeDescription("Description_RowHeight")]
		public GPropEditDoubleMinMax RowHeight
		{
			get
			{
				return rowHeight;
			}
			set
			{
				// Same reference test as SpaceBetweenCells: reassigning the same
				// GPropEditDoubleMinMax instance raises nothing.
				if (!ReferenceEquals(rowHeight, value))
				{
					rowHeight = value;
					SetChanged("RowHeight");
				}
			}
		}

		[AttributeDescription("Description_Font")]
		[AttributeDisplayName("DisplayName_Font")]
		[Order(6)]
		[AttributeCategory("Category_Configuration")]
		[OrderCategory(2)]
		public GFont Font
		{
			get
			{
				return font;
			}
			set
			{
				// Unlike the spacing and row height setters, Font raises SetChanged on every
				// assignment, even when the same object is assigned again.
				font = value;
				SetChanged("Font");
			}
		}

		[AttributeCategory("Category_Configuration")]
		[OrderCategory(1)]
		[AttributeDisplayName("DisplayName_GMTVConfig")]
		[AttributeTooltip("PropertyGrid_Config_MTVConfig")]
		[AttributeDescription("Description_GMTVConfig")]
		public GMultiTagViewer Config
		{
			get
			{
				return config;
			}
			set
			{
				// Assigning Config raises no change notification, and column objects are only
				// re-parented the next time ParentSecurity is set.
				config = value;
			}
		}

		[AttributeCategory("Category_Configuration")]
		[OrderCategory(CategoryIndex.SelectedRow)]
		[AttributeTooltip("PropertyGrid_Brushes_LineColor")]
		[Browsable(false)]
		[Order(3)]
		[AttributeDisplayName("DisplayName_rowColor")]
		[AttributeDescription("Description_rowColor")]
		public GPropBrush LineStyle
		{
			get
			{
				return lineStyleBrush;
			}
			set
			{
				// The line style brushes are hidden from the property grid and their setters raise
				// no change notification.
				lineStyleBrush = value;
			}
		}

		[AttributeDisplayName("DisplayName_SelectedrowColor")]
		[AttributeTooltip("PropertyGrid_Brushes_SelectedLine")]
		[Browsable(false)]
		[Order(5)]
		[AttributeDescription("Description_SelectedrowColor")]
		[AttributeCategory("Category_Configuration")]
		[OrderCategory(CategoryIndex.SelectedRow)]
		public GPropBrush SelectedLineStyle
		{
			get
			{
				return selectedLineStyleBrush;
			}
			set
			{
				selectedLineStyleBrush = value;
			}
		}

		[AttributeCategory("Category_Configuration")]
		[OrderCategory(CategoryIndex.SelectedRow)]
		[AttributeTooltip("PropertyGrid_Brushes_AlternatedLine")]
		[Browsable(false)]
		[AttributeDescription("Description_AlternatedrowColor")]
		[AttributeDisplayName("DisplayName_AlternatedrowColor")]
		[Order(4)]
		public GPropBrush AlternatedLineStyle
		{
			get
			{
				return alternatedLineStyleBrush;
			}
			set
			{
				alternatedLineStyleBrush = value;
			}
		}

		/// <summary>
		/// Event triggered when the viewer is updated with a tag.
		/// </summary>
		public event UpdateMVTDynamicHandler UpdateMVTDynamicEvent
		{
			// Explicit accessors over a private field let UnregisterOnUpdateMVTDynamic read the
			// invocation list directly.
			add
			{
				updateMvtDynamicHandler += value;
			}
			remove
			{
				updateMvtDynamicHandler -= value;
			}
		}

		/// <summary>
		/// Notifies the registered listeners of an update.
		/// </summary>
		public void OnUpdateMVTDynamic(ITypeString tag)
		{
			// With no subscribers the delegate field is null, so the call returns without doing
			// anything.
			if (updateMvtDynamicHandler == null)
			{
				return;
			}
			// Listeners receive the viewer's display name from GetDisplayName.
			updateMvtDynamicHandler(GetDisplayName());
		}

		/// <summary>
		/// Registers a method that listens to the OnUpdateMVTDynamicEvent event.
		/// </summary>
		/// <param name="handler">The method to register.</param>
		public void RegisterOnUpdateMVTDynamic(UpdateMVTDynamicHandler handler)
		{
			// Removing first means that, after this call, the handler is subscribed exactly once.
			// For example, if it was added three times, three matching entries are removed and
			// then one is added.
			UnregisterOnUpdateMVTDynamic(handler);
			UpdateMVTDynamicEvent += handler;
		}

		/// <summary>
		/// Unregisters a method that listens to the OnUpdateMVTDynamicEvent event.
		/// </summary>
		/// <param name="handler">The method to unregister.</param>
		public void UnregisterOnUpdateMVTDynamic(UpdateMVTDynamicHandler handler)
		{
			// Nothing is subscribed, so there is nothing to remove.
			if (updateMvtDynamicHandler == null)
			{
				return;
			}
			Delegate[] invocationList = updateMvtDynamicHandler.GetInvocationList();
			for (int i = 0; i < invocationList.Length; i++)
			{
				// Entries are matched on Method only. Each match issues one removal of handler,
				// and that removal takes out one occurrence equal to handler by both target and
				// method.
				if (!(invocationList[i].Method == handler.Method))
				{
					continue;
				}
				// The list was copied before the loop, so removing entries here does not disturb
				// the iteration. A handler added twice gives two matches and two removals, which
				// leaves neither copy.
				UpdateMVTDynamicEvent -= handler;
			}
		}
	}
}
