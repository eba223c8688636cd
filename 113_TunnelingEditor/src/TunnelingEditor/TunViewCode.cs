/*
 * A scrollable WPF view that edits a tunneling document through a data grid. The constructor fills
 * in and refreshes the rows, then builds an undo history over a change log that holds the grid
 * control and both item collections. It also hooks mouse-down activation of the surrounding dock
 * and subscribes to document property changes. Validators attached to each row's direction and
 * expression cells reject an item that duplicates another one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using AvalonDock;
using ConfigSuite.Internationalization;
using Editors;
using Kernel;
using Kernel.Messages;
using Memento;
using TunnelingEditor.Objects.Properties;
using Editors.Controls;
using String = System.String;

namespace TunnelingEditor
{
	public partial class TunView : ScrollViewer, INotifyPropertyChanged
	{
		#region Events

		public delegate void SelectDocPropertiesHandler();

		/// <summary>
		/// The accessors forward to the private delegate field, so ActivateDockedParent can invoke
		/// subscribers directly and skip the call when there are none.
		/// </summary>
		public event SelectDocPropertiesHandler SelectDocPropertiesEvent
		{
			add { selectDocProperties += value; }
			remove { selectDocProperties -= value; }
		}
		
		#endregion

		#region Fields

		private TunDocument document;
		private IEditor fromEditor;
		private IEditor toEditor;
		private TunItem currentItem;
		private TunItem currentItem2 = new TunItem();
		private bool groupsModifiable;
		private string fromFilter = "";
		private string groupToValue = "";
		private TunItem editingRow;
		private TunItem draftItem;
		private SelectDocPropertiesHandler selectDocProperties;
		private UndoRedoHistory<ArrayList> undoHistory;
		private ArrayList changeLog;
		private PropertyChangedEventHandler propertyChanged;
		private EditorReference editorReference;
		private TunDocProperty docProperty;
		private bool isDisposed;
		internal static TunView Current;

		#endregion

		#region Properties

		public TunDocument Settings
		{
			get { return document; }
		}

		public IList<IEditor> SupportedEditors
		{
			get { return TunEditor.SupportedEditors; }
		}

		#endregion

		#region Constructors

		public TunView(TunDocument document)
		{
			this.document = document;

			InitializeComponent();
			
			CanModifyGroups = true;
			
			ExpandTagItems();
			// The rows are refreshed only when the insert call returns true.
			if (this.document.InsertNonAddedItems())
				RefreshItemRows(true);

			changeLog = new ArrayList();
			// The history is built from the same list instance, and the three entries are added to
			// that list afterwards.
			undoHistory = new UndoRedoHistory<ArrayList>(changeLog);
			changeLog.Add(BControl);
			changeLog.Add(Settings.InternalItems);
			changeLog.Add(Settings.Items);

			PreviewMouseDown += ActivateDockedParent;

			this.document.SetNotificationChange();
			this.document.RegisterOnPropertyChanging(DocPropertyChanging);
		}

		private void ActivateDockedParent(object sender, MouseButtonEventArgs e)
		{
			TunnelingEditor.DockableWindows.TunnelingDock d;
			// The dock is either the direct parent or the parent of a wrapping Grid; with any
			// other parent the click does nothing.
			if (Parent is Grid)
				d = ((Parent as System.Windows.Controls.Grid).Parent as TunnelingEditor.DockableWindows.TunnelingDock);
			else
				d = (Parent as TunnelingEditor.DockableWindows.TunnelingDock);
			if (d == null)
				return;

			d.Activate();
			d.Manager.SelectDocument(d);
				
			if (selectDocProperties != null)
				selectDocProperties();
		}

		private void AssignItemRows()
		{
			// The count starts at -1 so that the first item gets row 0; three items get rows 0, 1
			// and 2.
			int count = -1;

			foreach (TunItem item in Settings.Items)
			{
				count++;
				item.ItemRow = count;
			}
		}

		private void ConfigureItemCells(TunItem tunItem)
		{
			if (tunItem != null)
			{
				tunItem.RegisterOnCanConfigureDirection(CanConfigureDirection);

				// The template and layout are forced first so that the grid's row containers exist
				// before the lookup; if the row still isn't found, no validators are attached.
				dgTunItem.ApplyTemplate();
				dgTunItem.UpdateLayout();

				if (WPFHelpers.MockHelper.Mock.GetRow(this.dgTunItem, Settings.Items.IndexOf(tunItem)) == null)
					return;

				// Columns 1 and 3 hold the ExpressionBox editors that receive the extra duplicate
				// check.
				System.Windows.Controls.DataGridCell cell = WPFHelpers.MockHelper.Mock.GetCell(this.dgTunItem, Settings.Items.IndexOf(tunItem), 1);
				if (cell != null)
				{
					ExpressionBox box = WPFHelpers.MockHelper.Mock.FindVisualChild<ExpressionBox>(cell);
					if (box != null)
						box.RegisterOnAditionalValidateExpression(ValidateExpression);
				}

				cell = WPFHelpers.MockHelper.Mock.GetCell(this.dgTunItem, Settings.Items.IndexOf(tunItem), 3);
				if (cell != null)
				{
					ExpressionBox box = WPFHelpers.MockHelper.Mock.FindVisualChild<ExpressionBox>(cell);
					if (box != null)
						box.RegisterOnAditionalValidateExpression(ValidateExpression);
				}
			}
		}

		/// <summary>
		/// Builds a copy of the item with the requested direction and refuses the direction when
		/// any other existing item equals that copy.
		/// </summary>
		private bool CanConfigureDirection(TunItem source, TunDirection direction)
		{
			TunItem localItem = new TunItem();

			localItem.TagLeft = source.TagLeft;
			localItem.Direction = direction;
			localItem.TagRight = source.TagRight;
			localItem.ItemRow = source.ItemRow;

			// The ReferenceEquals test skips the source item, so an item is never counted as a
			// conflict with itself.
			bool exists = Settings.Items.ToList().Exists(p => !ReferenceEquals(p, source) && localItem.Equals(p));

			return !exists;
		}

		private void ValidateExpression(ExpressionBox sender, string text, ref StringBuilder Messages)
		{
			System.Windows.Controls.DataGridCell cell = WPFHelpers.MockHelper.Mock.GetVisualParent<System.Windows.Controls.DataGridCell>(sender);
			if (cell != null)
			{
				if (cell.DataContext is TunItem)
				{
					TunItem item = (TunItem)cell.DataContext;
					// An item is a duplicate when another non-null item has the same left tag,
					// right tag and direction.
					if (Settings.Items.ToList().Exists(currentItem => currentItem != null && !ReferenceEquals(currentItem, item) && 
						currentItem.TagLeft == item.TagLeft && 
						currentItem.TagRight == item.TagRight && 
						currentItem.Direction == item.Direction))
					{
						// When earlier validators have already written messages, a separator goes
						// in first so the entries don't run together.
						if (Messages.Length > 0)
							Messages.Append("\n\r");
						Messages.Append(string.Format(StringTable.TunView_ItemAlreadyConfigured, item.ToString()));

						item.Warning = string.Format(StringTable.TunView_ItemAlreadyConfigured, item.ToString());
						item.WarningVisibility = Visibility.Visible;
					}
					else
					{
						// When there is no duplicate, the item's own validation runs again, which
						// can replace the warning set above.
						item.ValidateTunnellingItem();
					}
				}
			}
		}

		#endregion

		#region Methods

		private IEditor FindEditorByName(string tag)
		{
			// The name match ignores case and returns the first supported editor that matches, or
			// null when none does.
			foreach (IEditor editor in TunEditor.SupportedEditors)
				if (String.Compare(editor.Name, tag, true) == 0)
					return editor;

			return null;
		}
		#endregion
	}
}
