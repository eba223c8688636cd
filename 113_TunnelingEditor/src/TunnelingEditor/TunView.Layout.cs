/*
 * Tears down the tunneling view's undo history, change log, document and item objects, builds its
 * layout of filter controls above a data grid, and defines small helpers that compare tunnel items
 * by tags, direction and row. Dispose and InitializeComponent each run their body at most once,
 * guarded by the isDisposed and initialized flags, and BindLayout is called only after every
 * control exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.ComponentModel;
using Editors;
using ConfigSuite;
using Kernel;
using System.Windows.Controls.Primitives;
using Memento;
using System.Windows.Threading;
using Editors.Controls;
using WPFHelpers.Controls;

namespace TunnelingEditor
{
	public partial class TunView : System.Windows.Controls.ScrollViewer, INotifyPropertyChanged
	{
		#region Dispose & Destroy

		/// <summary>
		/// Managed objects are released only when disposing is true, but isDisposed is set either
		/// way, so later calls return at once.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (isDisposed)
				return;

			if (disposing)
			{
				//cleaning PreviewMouseDown event
				PreviewMouseDown -= new MouseButtonEventHandler(ActivateDockedParent);

				if (undoHistory != null)
					undoHistory.Clear();
				undoHistory = null;

				if (changeLog != null)
					changeLog.Clear();
				changeLog = null;

				if (document != null)
				{
					// The change handler is detached before the document is disposed, so it stops
					// receiving DocPropertyChanging calls from this view.
					document.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(DocPropertyChanging));
					document.Dispose();
					document = null;
				}

				if (editingRow != null)
				{
					editingRow.Dispose();
					editingRow = null;
				}

				if (draftItem != null)
				{
					draftItem.Dispose();
					draftItem = null;
				}

				if (currentItem2 != null)
				{
					currentItem2.Dispose();
					currentItem2 = null;
				}

				if (currentItem != null)
				{
					currentItem.Dispose();
					currentItem = null;
				}

				fromEditor = null;
				toEditor = null;
				fromFilter =
					groupToValue =
					null;
			}
			isDisposed = true;
		}
		#endregion

		#region Layout

		/// <summary>
		/// The DockPanel docks the filter row at the top, and the grid, added last, takes the
		/// remaining space.
		/// </summary>
		public void InitializeComponent()
		{
			if (initialized)
				return;
			initialized = true;

			BControl = new BoolControl();
			m_oComboBoxFrom = new ComboBox();
			m_oComboBoxTo = new ComboBox();
			m_oComboBoxGroupFrom = new ComboBox();
			m_oComboBoxGroupTo = new ComboBox();

			dgTunItem = new DataGridFix();
			dgTunItem.PreviewKeyDown += new KeyEventHandler(OnGridKeyDown);
			dgTunItem.CurrentCellChanged += new EventHandler<EventArgs>(OnCurrentCellChanged);
			dgTunItem.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(OnScrollChanged));

			StackPanel filters = new StackPanel();
			filters.Orientation = Orientation.Horizontal;
			filters.Children.Add(BControl);
			filters.Children.Add(m_oComboBoxFrom);
			filters.Children.Add(m_oComboBoxTo);
			filters.Children.Add(m_oComboBoxGroupFrom);
			filters.Children.Add(m_oComboBoxGroupTo);

			DockPanel root = new DockPanel();
			DockPanel.SetDock(filters, Dock.Top);
			root.Children.Add(filters);
			root.Children.Add(dgTunItem);
			Content = root;
			BindLayout();
		}
		#endregion

		#region Delegates & Events

		private sealed class CellValues
		{
			public List<string> pasteParts;
			/// <summary>
			/// Compares the left tag, the direction parsed from the second part and the right tag
			/// from the third part.
			/// </summary>
			internal bool MatchesPasteParts(TunItem item)
			{
				return item.TagLeft.Equals(pasteParts[0]) && item.Direction == TunItem.PasteDirectionValue(pasteParts[1]) && pasteParts.Count >= 3 && item.TagRight.Equals(pasteParts[2]);
			}
		}

		private sealed class DirectionState
		{
			public TunItem reference;
			internal bool IsSameItem(TunItem item)
			{
				// Matches only an item in the same row with identical tags and direction.
				return item.ItemRow == reference.ItemRow && item.TagLeft.Equals(reference.TagLeft) && item.Direction == reference.Direction && item.TagRight.Equals(reference.TagRight);
			}
		}

		private sealed class ItemMatcher
		{
			public TunItem reference;
			internal bool MatchesItemTags(TunItem item)
			{
				// Besides tags and direction, the item must also equal the reference by Equals.
				return item.TagLeft.Equals(reference.TagLeft) && item.Direction == reference.Direction && item.Equals(reference) && item.TagRight.Equals(reference.TagRight);
			}
		}

		[Serializable]
		private sealed class BlankChecks
		{
			public static readonly BlankChecks Shared = new BlankChecks();
			public static Predicate<string> BlankTitlePredicate;
			public static Predicate<string> BlankLabelPredicate;

			internal bool IsBlankTitle(string oItem)
			{
				return oItem.CompareTo("") == 0;
			}

			internal bool IsBlankLabel(string oItem)
			{
				return oItem.CompareTo("") == 0;
			}
		}
		#endregion
	}
}
