/*
 * Declares the state of a ScrollViewer-based editor view for a driver document: the XAML-bound
 * controls, tag option dictionaries, selection and change counters, and two events. The
 * constructor creates its collections empty before InitializeComponent runs, then registers
 * RemoveItemsByTag with ViewUpdater. Both events add and remove handlers through a
 * compare-and-swap loop instead of a lock, so concurrent subscribers cannot overwrite each other's
 * handlers. RefreshEvent is static and shared by every DriverView, while SelectDocPropertiesEvent
 * belongs to one view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using DriverEditor.Objects.Properties;
using Editors;
using Editors.Controls;
using Editors.Controls.Validation;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using Kernel.Tag;
using WPFHelpers.Collections;
using WPFHelpers.Controls;

namespace DriverEditor
{
	public partial class DriverView : ScrollViewer, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
	{
		public delegate void SelectDocPropertiesHandler();

		public delegate void Refresh();

		/// <summary>
		/// Backing field for SelectDocPropertiesEvent; it stays null until the first handler is
		/// added.
		/// </summary>
		private SelectDocPropertiesHandler docPropertiesCallback;

		public DriverDocument m_oDocument;

		public event SelectDocPropertiesHandler SelectDocPropertiesEvent
		{
			// The accessor reads the current delegate and builds a combined one. It publishes that
			// delegate only if the field still holds the value it read. If another thread changed
			// the field meanwhile, CompareExchange returns the newer value and the loop retries
			// with it.
			add
			{
				SelectDocPropertiesHandler selectDocPropertiesHandler = this.docPropertiesCallback;
				SelectDocPropertiesHandler selectDocPropertiesHandler2;
				do
				{
					selectDocPropertiesHandler2 = selectDocPropertiesHandler;
					SelectDocPropertiesHandler value2 = (SelectDocPropertiesHandler)Delegate.Combine(selectDocPropertiesHandler2, value);
					selectDocPropertiesHandler = Interlocked.CompareExchange<SelectDocPropertiesHandler>(ref this.docPropertiesCallback, value2, selectDocPropertiesHandler2);
				}
				while (selectDocPropertiesHandler != selectDocPropertiesHandler2);
			}
			// This uses the same retry loop as add. Delegate.Remove yields null once the last
			// handler is gone, which leaves the field empty.
			remove
			{
				SelectDocPropertiesHandler selectDocPropertiesHandler = this.docPropertiesCallback;
				SelectDocPropertiesHandler selectDocPropertiesHandler2;
				do
				{
					selectDocPropertiesHandler2 = selectDocPropertiesHandler;
					SelectDocPropertiesHandler value2 = (SelectDocPropertiesHandler)Delegate.Remove(selectDocPropertiesHandler2, value);
					selectDocPropertiesHandler = Interlocked.CompareExchange<SelectDocPropertiesHandler>(ref this.docPropertiesCallback, value2, selectDocPropertiesHandler2);
				}
				while (selectDocPropertiesHandler != selectDocPropertiesHandler2);
			}
		}

		private IDriverItem selectedItem;

		private int pendingCount;

		private int lastVerticalOffset;

		private bool isLoading;

		private bool allowDuplicateTags;

		private TagsValidationRules tagValidationRules;

		/// <summary>
		/// A handler added here is held by a static field, so it keeps its target object reachable
		/// until it is removed.
		/// </summary>
		public static event Refresh RefreshEvent
		{
			add
			{
				Refresh refresh = DriverView.refreshHandler;
				Refresh refresh2;
				do
				{
					refresh2 = refresh;
					Refresh value2 = (Refresh)Delegate.Combine(refresh2, value);
					refresh = Interlocked.CompareExchange<Refresh>(ref DriverView.refreshHandler, value2, refresh2);
				}
				while (refresh != refresh2);
			}
			// This uses the same compare-and-swap retry as add, with Delegate.Remove in place of
			// Delegate.Combine.
			remove
			{
				Refresh refresh = DriverView.refreshHandler;
				Refresh refresh2;
				do
				{
					refresh2 = refresh;
					Refresh value2 = (Refresh)Delegate.Remove(refresh2, value);
					refresh = Interlocked.CompareExchange<Refresh>(ref DriverView.refreshHandler, value2, refresh2);
				}
				while (refresh != refresh2);
			}
		}

		/// <summary>
		/// Static backing field for RefreshEvent, shared by all instances; it is null while no
		/// handler is attached.
		/// </summary>
		private static Refresh refreshHandler;

		private bool isLoading2;

		private Dictionary<string, Dictionary<string, List<string>>> TagOptions;

		private Dictionary<string, List<string>> DefaultOptions;

		private Dictionary<IDriverItem, Dictionary<string, List<string>>> ItemOptions;

		private EventHandler contentChanged;

		/// <summary>
		/// This is the Win32 GetKeyState call. The high-order bit of the returned short is set
		/// while the key is down, so a negative result means the key is pressed.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
		public static extern short GetKeyState(int keyCode);

		/// <summary>
		/// The collections are created before InitializeComponent, so any handler that the XAML
		/// load triggers finds them already non-null.
		/// </summary>
		public DriverView()
		{
			this.driverItems = new PHIObservableCollectionWpf<IDriverItem>();
			this.pendingItems = new List<IDriverItem>();
			this.rowIndexes = new List<int>();
			this.RemovedItems = new List<IDriverItem>();
			this.AddedItems = new List<IDriverItem>();
			this.managersToSave = new Dictionary<string, TagManager>();
			this.passwordBoxesByProperty = new Dictionary<DriverDocumentProperty, List<PasswordBox>>();
			this.tagsToUpdateView = new List<ITypeString>();
			this.mainPanels = new Dictionary<int, StackPanel>();
			this.panelsByKey = new Dictionary<int, StackPanel>();
			this.driverItemName = string.Empty;
			this.errorItems = new Dictionary<IDriverItem, TagsListErrorItem>();
			this.InitializeComponent();
			// This runs on every construction, so each view passes its own RemoveItemsByTag as the
			// callback.
			Editors.Controls.ViewUpdater.RegisterUpdateOpenedViewGridEvent(new Editors.Controls.ViewUpdater.UpdateOpenedViewGrid(this.RemoveItemsByTag));
		}

		private Kernel.Messages.EditorReference editorReference;

		private DriverDocProperty docProperty;

		private MouseButtonEventHandler mouseButtonHandler;

		private PropertyChangedEventHandler propertyChanged;

		private bool hasChanges;

		private int changeCount;

		internal Grid gridDriver;

		internal BoolControl BControl;

		internal TextBlock tbStatusRead;

		internal TagPicker tpStatusRead;

		internal TextBlock tbStatusWrite;

		internal TagPicker tpStatusWrite;

		internal TextBlock tbIp;

		internal Button btnHelp;

		internal GroupBox gbInfo;

		internal TextBlock tbStatus;

		internal TagPicker tpStatus;

		internal StackPanel gInfo;

		internal GroupBox gbInfoWorkshet;

		internal StackPanel gInfoWorksheet;

		internal GroupBox gbRead;

		internal Grid gridRead;

		internal TagPicker TagPickerTriggerRead;

		internal CheckBox ckReadOnlyOnScreen;

		internal CheckBox ckbRefreshTime;

		internal GroupBox gbWrite;

		internal TagPicker TagPickerTriggerWrite;

		internal GroupBox gbGrid;

		internal DataGridFix gridTags;

		private bool contentLoaded;

		/// <summary>
		/// Because it is static, this holds a single view for the whole application domain rather
		/// than one per instance.
		/// </summary>
		private static DriverView currentView;
	}
}
