using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Clients;
using Kernel.Engine;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using WPFHelpers.Controls;

namespace Graphics.Objects
{
	/// <summary>
	/// The data grid's saved settings (source configuration, header and cell formats, alignments,
	/// wrapping, heights, background loading), its WPF grid, the loading state shared by the
	/// foreground and background loads, and the script API.
	/// </summary>
	[DataContract(Name = "GDataGrid", Namespace = "Graphics.Objects")]
	public partial class GDataGrid
	{
		[DataMember(Name = "DataGridConfig")]
		private GPropDataGridConfig dataGridConfig = new GPropDataGridConfig();
		[DataMember(Name = "HeaderFormat", IsRequired = false)]
		private GFont headerFormat;
		[DataMember(Name = "CellFormat", IsRequired = false)]
		private GFont cellFormat;
		[DataMember(Name = "HeaderTextAlignment", IsRequired = false)]
		private GPropCombo headerTextAlignment;
		[DataMember(Name = "CellTextAlignment", IsRequired = false)]
		private GPropCombo cellTextAlignment;
		[DataMember(Name = "TextWrapping", IsRequired = false)]
		private GPropCombo textWrapping;
		[DataMember(Name = "HeaderWrapping", IsRequired = false)]
		private GPropCombo headerWrapping;
		[DataMember(Name = "HeaderHeight", IsRequired = false)]
		private GPropEditDoubleMinMax headerHeight;
		[DataMember(Name = "CellHeight", IsRequired = false)]
		private GPropEditDoubleMinMax cellHeight;
		[DataMember(Name = "LoadDataInBackground", IsRequired = false)]
		private GPropBool loadDataBackground;

		private DataGrid dataGrid;
		private ObservableCollectionBatch<List<object>> rowBatches;
		private object syncLock;
		private object syncLock2;
		private object batchLock;
		private Task loadTask;
		private bool isLoaded;
		private Timer refreshTimer;
		private FileServiceClients fileService;
		private readonly Dictionary<string, IEvent> subscribedTagEvents = new Dictionary<string, IEvent>();

		public GDataGrid()
		{
			InitializeDefaults(default);
		}

		#region Properties

		[AttributeCategory("Category_Configuration")]
		[AttributeDisplayName("DisplayName_DataGridConfig")]
		public new GPropDataGridConfig Config
		{
			get => dataGridConfig;
			set => dataGridConfig = value;
		}

		[AttributeCategory("Category_Configuration")]
		[AttributeDisplayName("DisplayName_Font")]
		public GFont HeaderFormat
		{
			get => headerFormat;
			set => headerFormat = value;
		}

		[AttributeCategory("Category_Configuration")]
		[AttributeDisplayName("DisplayName_Font")]
		public GFont CellFormat
		{
			get => cellFormat;
			set => cellFormat = value;
		}

		[AttributeCategory("Category_Configuration")]
		[AttributeDisplayName("DisplayName_HeaderTextAlign")]
		public GPropCombo HeaderTextAlignment
		{
			get => headerTextAlignment;
			set => headerTextAlignment = value;
		}

		[AttributeCategory("Category_Configuration")]
		[AttributeDisplayName("DisplayName_CellTextAlign")]
		public GPropCombo CellTextAlignment
		{
			get => cellTextAlignment;
			set => cellTextAlignment = value;
		}

		[AttributeCategory("Category_Configuration")]
		[AttributeDisplayName("DisplayName_TextWrapping")]
		public GPropCombo TextWrapping
		{
			get => textWrapping;
			set => textWrapping = value;
		}

		[AttributeCategory("Category_Configuration")]
		[AttributeDisplayName("DisplayName_HeaderWrapping")]
		public GPropCombo HeaderWrapping
		{
			get => headerWrapping;
			set => headerWrapping = value;
		}

		[AttributeCategory("Category_Configuration")]
		[AttributeDisplayName("DisplayName_HeaderHeight")]
		public GPropEditDoubleMinMax HeaderHeight
		{
			get => headerHeight;
			set => headerHeight = value;
		}

		[AttributeCategory("Category_Configuration")]
		[AttributeDisplayName("DisplayName_CellHeight")]
		public GPropEditDoubleMinMax CellHeight
		{
			get => cellHeight;
			set => cellHeight = value;
		}

		[AttributeCategory("Category_Configuration")]
		[AttributeDisplayName("DisplayName_LoadDataInBackground")]
		public GPropBool LoadDataInBackground
		{
			get => loadDataBackground;
			set => loadDataBackground = value;
		}

		#endregion

		protected override FrameworkElement CreateComponent()
		{
			if (disposed)
				return null;

			if (dataGrid == null)
			{
				dataGrid = new DataGridFix
				{
					AutoGenerateColumns = false,
					IsReadOnly = true,
					CanUserAddRows = false,
					CanUserDeleteRows = false,
					HeadersVisibility = DataGridHeadersVisibility.Column,
				};
			}
			return dataGrid;
		}

		/// <summary>
		/// Gives the source configuration a default when an older screen has none, and hands it the
		/// screen's tags and compiled logic.
		/// </summary>
		private void InitializeSource()
		{
			dataGridConfig ??= new GPropDataGridConfig();
			dataGridConfig.RegisterGetScreenTag(GetScreenTagBindings);
		}

		/// <summary>The choices of the alignment and wrapping settings, in the order the grid maps them.</summary>
		private void ApplySettings()
		{
			var alignments = new List<string> { StringTable.TextAlignLeft, StringTable.TextAlignCenter, StringTable.TextAlignRight };
			headerTextAlignment.Options = alignments;
			cellTextAlignment.Options = new List<string>(alignments);
			var wrappings = new List<string> { StringTable.TextWrappingNoWrap, StringTable.TextWrappingWrap, StringTable.TextWrappingWrapWithOverflow };
			textWrapping.Options = wrappings;
			headerWrapping.Options = new List<string>(wrappings);
		}

		/// <summary>The screen's tag bindings (name to tag), or none without a document.</summary>
		private Dictionary<string, string> GetScreenTagBindings()
		{
			if (ParentDocument != null && ParentDocument.ScreenTags != null && ParentDocument.ScreenTags.Dic != null)
				return ParentDocument.ScreenTags.Dic;
			return new Dictionary<string, string>();
		}

		/// <summary>Screen tag references ("#name") in a filter become the tags they are bound to.</summary>
		private string ReplaceScreenTags(string filter)
		{
			return string.IsNullOrEmpty(filter) ? filter : dataGridConfig.UpdateScreenTagFreeQuery(filter);
		}

		/// <summary>
		/// Fills the grid from its source: in the background (rows arrive in batches) when
		/// LoadDataInBackground is set, else at once.
		/// </summary>
		private void FillDataGrid()
		{
			if (dataGrid == null)
				return;
			if (loadDataBackground == null || loadDataBackground.Value)
			{
				InitializeGrid();
			}
			else
			{
				rowBatches = null;
				BuildTableSource();
			}
		}

		private void RefreshData()
		{
			FillDataGrid();
		}

		/// <summary>Reloads once the pending work of the display thread (screen tag updates) is done.</summary>
		private void DelayedRefresh()
		{
			var dispatcher = (Dispatcher)DispatcherObject;
			if (dispatcher == null)
				RefreshData();
			else
				dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(RefreshData));
		}

		private void OnLoadStarted()
		{
			if (dataGrid != null)
				dataGrid.Cursor = System.Windows.Input.Cursors.Wait;
		}

		private void OnLoadCompleted()
		{
			if (dataGrid != null)
				dataGrid.Cursor = null;
		}

		/// <summary>A tag of the filter, query or date limits changed: the rows are read again.</summary>
		public void ProcessEvent(IEvent ev)
		{
			DelayedRefresh();
		}

		/// <summary>
		/// Subscribes (or unsubscribes) one tag of the source settings; the event of a tag is kept so
		/// that the same event is unsubscribed. An unknown tag is ignored.
		/// </summary>
		private void SubscribeTag(IEngine eng, bool activate, IEventHandler handler, string tagName)
		{
			if (eng == null || string.IsNullOrEmpty(tagName))
				return;
			string key = TagKey.FormatTagName(tagName);
			ITagProperty tagProperty = ViewerTagManager.GetTagProperty(key, false);
			if (tagProperty == null)
				return;
			if (!subscribedTagEvents.TryGetValue(key, out IEvent ev))
			{
				if (!activate)
					return;
				ev = eng.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
				ev.Id = 1;
				ev.Handler = handler;
				subscribedTagEvents[key] = ev;
			}
			tagProperty.Subscribe(ev, activate, false);
			if (!activate)
				subscribedTagEvents.Remove(key);
		}

		/// <summary>The grid the creation tool shows while the object is placed.</summary>
		public DataGrid GetPreviewObject()
		{
			_ = Component;
			return dataGrid;
		}

		#region Script API

		private T OnDisplayThread<T>(Func<T> read)
		{
			var dispatcher = (Dispatcher)DispatcherObject;
			if (dispatcher == null || dispatcher.CheckAccess())
				return read();
			return dispatcher.Invoke(read);
		}

		private static List<string> RowToStrings(object row)
		{
			var cells = new List<string>();
			if (row is IEnumerable values && !(row is string))
			{
				foreach (object value in values)
					cells.Add(value?.ToString() ?? "");
			}
			return cells;
		}

		public void Refresh()
		{
			DelayedRefresh();
		}

		[Browsable(false)]
		public int SelectedIndex
		{
			get => OnDisplayThread(() => dataGrid?.SelectedIndex ?? -1);
			set => OnDisplayThread(() =>
			{
				if (dataGrid != null)
					dataGrid.SelectedIndex = value;
				return 0;
			});
		}

		public int ColumnsCount()
		{
			return OnDisplayThread(() => dataGrid?.Columns.Count ?? 0);
		}

		public int RowsCount()
		{
			return OnDisplayThread(() => dataGrid?.Items.Count ?? 0);
		}

		public List<string> GetSelectedRow()
		{
			return OnDisplayThread(() => RowToStrings(dataGrid?.SelectedItem));
		}

		public List<List<string>> GetSelectedRows()
		{
			return OnDisplayThread(() => dataGrid == null ? new List<List<string>>() : dataGrid.SelectedItems.Cast<object>().Select(RowToStrings).ToList());
		}

		public List<List<string>> GetData()
		{
			return OnDisplayThread(() => dataGrid == null ? new List<List<string>>() : dataGrid.Items.Cast<object>().Select(RowToStrings).ToList());
		}

		#endregion
	}
}
