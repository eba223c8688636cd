/*
 * Hosts a DataGrid of tag items for a tags group document and routes menu commands to saving,
 * undo/redo, group deletion, import and export. The constructor seeds an undo history with the
 * view's tag collection and the document's alarm notification, binds the grid, hooks its editing,
 * selection and key events, and selects the first row. Saving moves keyboard focus onto the view,
 * saves, then clears the undo history, so undo cannot step back past a save.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using TagsGroupEditor;
using AlarmNotificationDocuments;
using Editors;
using Kernel.Messages;
using Kernel.Security;
using Memento;
using Microsoft.Win32;
using WPFHelpers.Controls;
using WPFHelpers.Converters;

namespace TagsGroupEditor
{
	/// <summary>
	/// Interaction logic for TagsGroupView.xaml
	/// </summary>
	public partial class TagsGroupView : ContentControl, INotifyPropertyChanged
	{
		private readonly string AdditionalColumns = "Tag Name";
		/// <summary>
		/// Twelve column names separated by semicolons.
		/// </summary>
		private readonly string Columns = "Alias;IsEnabled;LoLo;Lo;Hi;HiHi;Deviation;Freeze;WatchDog;True;False;Email/WhatsApp";

		protected TagsGroupDocument document;

		/// <summary>
		/// Tracks the list built in the constructor: the tag collection at index 0 and the alarm
		/// notification at index 1.
		/// </summary>
		private UndoRedoHistory<ArrayList>	undoHistory;
		private ArrayList					historyItems;
		private DataGridCell                editingCell;
		private AlarmNotificationDocument   propertyContainer;
		private int                         columnCount = 2;
		private bool                        _isUpdating;

		internal static TagsGroupView currentView;

		public TagsGroupView(TagsGroupDocument document)
		{
			this.document = document;
			this.InitializeComponent();
			historyItems = new ArrayList();
			// The order of these two additions fixes their positions in the tracked list.
			historyItems.Add(GroupTags);
			historyItems.Add(document.AlarmNotification);

			undoHistory = new UndoRedoHistory<ArrayList>(historyItems);
			BindTagItems();
			dgTags.BeginningEdit += new EventHandler<DataGridBeginningEditEventArgs>(OnBeginningEdit);
			dgTags.CellEditEnding += new EventHandler<DataGridCellEditEndingEventArgs>(OnCellEditEnding);
			dgTags.SelectedCellsChanged += new SelectedCellsChangedEventHandler(OnSelectedCellsChanged);
			dgTags.PreviewKeyDown += new KeyEventHandler(OnPreviewKeyDown);

			// An empty group leaves the grid with no selected row.
			if (dgTags.Items.Count > 0)
				dgTags.SelectedItem = dgTags.Items[0];

			dgTags.Loaded += new RoutedEventHandler(OnLoaded);
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			dgTags.Focus();
			// Removing a new delegate for the same method detaches the one added in the
			// constructor, so the grid takes focus only on its first Loaded event.
			dgTags.Loaded -= new RoutedEventHandler(OnLoaded);
		}

		public ObservableCollection<TagsGroupItem> GroupTags
		{
			get
			{
				// Yields null while no document is set.
				return document?.ViewTags;
			}
		}

		protected TagsGroupItem	_selectedTag;
		public TagsGroupItem SelectedTag
		{
			get
			{
				return _selectedTag;
			}

			set
			{
				_selectedTag = value;
				OnPropertyChanged("SelectedTag");
			}
		}

		private TagsGroupItem _selectedTagCopy;
		public TagsGroupItem SelectedTagCopy
		{
			get
			{
				return _selectedTagCopy;
			}

			set
			{
				_selectedTagCopy = value;
				OnPropertyChanged("SelectedTagCopy");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		public FrameworkElement Container
		{
			get
			{
				return this;
			}
		}
		public IDocument Document
		{
			get 
			{
				return document;
			}
			set
			{
				// Any document that is not a TagsGroupDocument sets the field to null, which also
				// makes GroupTags null.
				document = value as TagsGroupDocument;
			}
		}

		public void MenuCommand(string cmd)
		{
			// Null or empty commands are ignored, and unmatched command strings fall through the
			// switch with no effect.
			if (String.IsNullOrEmpty(cmd))
				return;

			switch (cmd)
			{
				case "Save":
				case "SaveAll":
					{
						UpdateData();
						Document.Save();
						// Discards undo and redo steps once the data is saved.
						undoHistory.Clear();
						break;
					}
				case "SaveAs":
					{
						UpdateData();
						Document.SaveAs();
						undoHistory.Clear();
						break;
					}
				case "Undo":
					{
						Undo();
						break;
					}
				case "Redo":
					{
						Redo();
						break;
					}
					case "DeleteGroups":
				{
					if (cmd == "DeleteGroups")
						DeleteGroups();
					break;
				}
				case "Import":
					{
						if (cmd == "Import")
							Import();
						break;
					}
				case "Export":
					{
						if (cmd == "Export")
							Export();
						break;
					}
			}
		}
		public void UpdateData()
		{
			Keyboard.Focus(this);
		}

		public int UndoCount { get { return undoHistory.UndoCount; } }
		public int RedoCount { get { return undoHistory.RedoCount; } }
		public void Undo()
		{
			if (undoHistory.CanUndo)
			{
				undoHistory.Undo();
				undoHistory.ClearIsDirty(document);
			}
		}
		public void Redo()
		{
			if (undoHistory.CanRedo)
			{
				undoHistory.Redo();
				// Redo always marks the document dirty, while Undo leaves resetting the flag to
				// the history.
				document.IsDirty = true;
			}
		}

		EditorReference _editorReference = null;
		public EditorReference LateHighlight
		{
			get { return _editorReference; }
			// Plain store with no change notification, unlike SelectedTag.
			set 
			{
				_editorReference = value; 
			}
		}
	}
}
