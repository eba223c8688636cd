/*
 * The partial TView class keeps its tag grid in step with the document's tag manager. FillView
 * copies the manager's tags into ViewItems, builds one IndexTagWrapper per tag and a TagNameSet of
 * names, then gives a TagWrapperItemProvider to a VirtualizingCollection that becomes the grid's
 * DataContext, with a new undo history around it. The provider calls back into BuildWrapperList,
 * UnregisterWrappers and the index entry methods, so ViewItems, indexTagWrappers and TagNameSet
 * must change together with the rows. Change notices from other editors rebuild the rows later
 * through the dispatcher, keeping the selected row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using AvalonDock;
using Editors;
using Kernel;
using Kernel.Messages;
using Kernel.Tag;
using Memento;
using TagsEditor.Controls;
using TagsEditor.Controls.TagsList;
using TagsEditor.DockableWindow;
using TagsEditor.PropertyObjects;
using WPFHelpers.DataVirtualization;

namespace TagsEditor
{
	public partial class TView : Grid, IView, ISelectable, IDisposable
	{
		public TagWrapper SelectedTag()
		{
			// Rows of the grid are DataWrapper items of the virtualizing collection; any other
			// selected object gives null.
			DataWrapper<TagWrapper> w = TagList?.SelectedItem as DataWrapper<TagWrapper>;
			if (w == null)
				return null;

			return w.Data;
		}

		public TagWrapper GetTag(int index)
		{
			// An index at or past the row count gives null instead of an exception.
			if (TagList == null || TagList.Items.Count <= index)
				return null;
			var w = TagList.Items[index] as DataWrapper<TagWrapper>;
			if (w == null)
				return null;

			return w.Data;
		}

		public void SetSelectedItem(TagWrapper item, bool forced = false)
		{
			int index;
			// Unless forced, nothing happens when the selected row already holds this item;
			// Highlight passes forced, so it focuses the row in any case.
			if (TagList.SelectedItem != null && !forced)
			{
				if (TagList.SelectedItem is DataWrapper<TagWrapper> && TagList.SelectedItem.Data == item)
					return;
			}

			// A negative Index means the position is not known yet. Cloned wrappers are looked up
			// in indexTagWrappers through an IndexTagWrapper made from them, others by their raw
			// tag in ViewItems, and the result is kept on the item.
			index = item.Index;
			if (index < 0)
			{
				if (item.IsCloned)
					index = indexTagWrappers.IndexOf(new IndexTagWrapper(item));
				else
					index = ViewItems.IndexOf(item.RawTagObject());

				item.Index = index;
			}

			try
			{
				// Focus moves only outside undo or redo, and only when a focus is pending or a
				// clone is being made; an exception from focusing does not reach the caller.
				if ( !undoHistory.InUndoRedo )
				{
					if (focusPending)
						TagList.SetFocusTagName(item.Index, true);
					else if (isCloning)
						TagList.SetFocusTagName(item.Index, true);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Fills the view from the document's tags (the document's FillView event).
		/// </summary>
		public void FillView()
		{
			FillView(document.Manager, false);
		}

		public void FillView(bool keepSelection)
		{
			FillView(document.Manager, keepSelection);
		}

		/// <summary>
		/// Rebuilds the rows from the manager's tags: one index entry per tag, the virtualized
		/// source of the grid and a new undo history. keepSelection selects the same row again.
		/// </summary>
		public void FillView(TagManager manager, bool keepSelection)
		{
			// Example: with keepSelection and row 7 selected, row 7 is selected again when at
			// least 8 tags remain; otherwise the new source keeps its own selection.
			int selected = keepSelection && TagList.dgTags != null ? TagList.dgTags.SelectedIndex : -1;
			ViewItems = manager == null ? new List<object>() : new List<object>(manager.Tags);
			indexTagWrappers = new List<IndexTagWrapper>(ViewItems.Count);
			TagNameSet.Clear();
			for (int i = 0; i < ViewItems.Count; i++)
			{
				indexTagWrappers.Add(new IndexTagWrapper(i));
				// Only tags with a non-empty atomic name go into TagNameSet.
				if (ViewItems[i] is ITypeString tag && !string.IsNullOrEmpty(tag.AtomicName))
					TagNameSet.Add(tag.AtomicName);
			}

			var provider = new TagWrapperItemProvider(ViewItems.Count, BuildWrapperList, UnregisterWrappers, AddIndexEntry, InsertIndexEntry, RemoveIndexEntry);
			var collection = new VirtualizingCollection<TagWrapper>(provider, 5, 5000);
			TagList.DataContext = collection;
			// Each fill starts a new undo history, so undo steps never reach back across a
			// rebuild.
			undoHistory = new UndoRedoHistory<VirtualizingCollection<TagWrapper>>(collection);

			if (selected >= 0 && selected < ViewItems.Count)
				TagList.dgTags.SelectedIndex = selected;
		}

		/// <summary>
		/// A tag of this document changed elsewhere (tags grid, new tag dialog): the rows are
		/// built again.
		/// </summary>
		public void TagsGridUpdateView(ITypeString tag, string oldGroup)
		{
			if (document == null || document.Manager == null || tag == null)
				return;
			// A manager starts the walk itself; otherwise the walk starts at the tag's parent and
			// climbs to the root manager. Only a root whose name matches this document's manager
			// (case ignored) leads to a rebuild, queued on the dispatcher so it runs after the
			// current change.
			TagManager parent = tag as TagManager ?? tag.GetParent();
			while (parent != null && parent.GetParent() != null)
				parent = parent.GetParent();
			if (parent != null && string.Equals(parent.Name, document.Manager.Name, StringComparison.OrdinalIgnoreCase))
				Dispatcher.BeginInvoke(new Action(() => FillView(true)));
		}

		/// <summary>
		/// The runtime or another editor reloaded a tag manager: this view follows when it is its own.
		/// </summary>
		public void OnTagManagerReloaded(string managerName)
		{
			if (document != null && document.Manager != null && string.Equals(managerName, document.Manager.Name, StringComparison.OrdinalIgnoreCase))
				Dispatcher.BeginInvoke(new Action(() => FillView(true)));
		}

		/// <summary>
		/// Another tags document was saved (types, members may have changed): the rows are built again.
		/// </summary>
		public void OnUpdatedTagsDocument()
		{
			if (document != null && document.Manager != null)
				Dispatcher.BeginInvoke(new Action(() => FillView(true)));
		}

		/// <summary>
		/// A value edited in a row marks the document changed.
		/// </summary>
		private void OnTagDataPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (document != null)
				document.IsDirty = true;
		}

		/// <summary>
		/// The document is being deleted: its rows, index and undo steps go first.
		/// </summary>
		public void RefreshOnDocumentDeleting(bool clearOriginalTags = true)
		{
			if (clearOriginalTags && ViewItems != null)
				ClearCollections(this, EventArgs.Empty);
		}

		/// <summary>
		/// The document was deleted: the view shows its new, empty manager.
		/// </summary>
		public void RefreshOnDocumentDeleted()
		{
			// The document refreshes first, so document.Manager is already the new manager when
			// the view fills.
			document.RefreshOnDocumentDeleted();
			FillView(document.Manager, false);
		}

		private void ClearCollections(object sender, EventArgs e)
		{
			// The lists are emptied in place; the grid's collection and the undo history object
			// stay the same.
			indexTagWrappers.Clear();
			ViewItems.Clear();
			TagNameSet.Clear();
			undoHistory.Clear();
		}


		/// <summary>
		/// Builds one page for the virtualizing collection. Example: start 10, count 3 reads index
		/// entries 10, 11 and 12. An entry holding a kept wrapper gives that wrapper back with
		/// IsCloned reset; otherwise the raw tag at the entry's Index in ViewItems is wrapped anew.
		/// Entries that are missing give nothing, so the list can be shorter than count.
		/// </summary>
		private IList<TagWrapper> BuildWrapperList(int start, int count)
		{
			var tagsList= new List<TagWrapper>();
			for (var i = 0; i < count; i++)
			{
				int index = start + i;
				object raw = null;
				if (indexTagWrappers.Count > index)
				{
					IndexTagWrapper w = indexTagWrappers[index];
					if (w != null)
					{
						if (w.Wrapper != null)
							raw = w.Wrapper;
						else if (w.Index >= 0 && w.Index < ViewItems.Count)
							raw = ViewItems[w.Index];
					}
				}

				if (raw == null)
					continue;
				TagWrapper tw;
				var wr = raw as TagWrapper;
				if (wr != null)
				{
					wr.IsCloned = false;
					tw = wr;
				}
				else
				{
					var cloned = false;
					tw = new TagWrapper(this, raw, cloned);
					tw.RegisterOnCloneTag(OnCloneTag);
					tw.RegisterGetItemIndex(GetItemIndex);
				}
				// Every returned wrapper gets the dirty handler; UnregisterWrappers removes it
				// when the page is released.
				tw.RegisterOnPropertyChanged(OnTagDataPropertyChanged);
				tagsList.Add(tw);
			}

			return tagsList;
		}

		/// <summary>
		/// On release of a page the handlers are removed, and cloned wrappers are stored back in
		/// their index entry so a rebuilt page returns the same wrapper.
		/// </summary>
		private void UnregisterWrappers(int start, IList<TagWrapper> items)
		{
			for (var i = 0; i < items.Count; i++)
			{
				if (items[i] == null) continue;
				items[i].UnregisterOnPropertyChanged(OnTagDataPropertyChanged);

				if (items[i].IsCloned && indexTagWrappers.Count > start + i && start + i < indexTagWrappers.Count)
					indexTagWrappers[start + i].Wrapper = items[i];
			}
		}

		private void AddIndexEntry(TagWrapper item)
		{
			// Appends at the end; unlike InsertIndexEntry it does not add the name to TagNameSet.
			indexTagWrappers.Add(new IndexTagWrapper(item));
		}

		private void InsertIndexEntry(int index, TagWrapper item)
		{
			// The entry records its own index and wrapper, and the name joins TagNameSet.
			indexTagWrappers.Insert(index, new IndexTagWrapper(index, item));
			TagNameSet.Add(item.Name);
		}

		private void RemoveIndexEntry(int index, TagWrapper item)
		{
			indexTagWrappers.RemoveAt(index);
			TagNameSet.Remove(item.Name);
		}

		public void OnSelected(BoolEventArgs e)
		{
			// When the view did not change, the selection is cleared and nothing else happens.
			if (!e.ViewChanged)
			{
				TagList.SelectedIndex = -1;
				return;
			}

			// While alarms are dirty the alarm history property goes to the TDock two parents up,
			// and the tag selection is skipped.
			if (alarmsDirty)
			{
				if (m_oAlarmHistoryProperty == null)
					InitializeAlarmHistory();

				currentProperty = m_oAlarmHistoryProperty;

				var p = Parent as Grid;
				if (p == null)
					return;

				var dock = p.Parent as TDock;
				if (dock == null)
					return;

				dock.OnSelected(currentProperty);
				return;
			}

			if (SelectedTag() == null)
				return;

			SetSelectedProperty(SelectedTag(), true);

			// The handler is registered on every selection that reaches this line.
			AbstractEditor.RegisterUpdatedTagsDocument(OnUpdatedTagsDocument);
		}


		public void UpdateTagWrapperObjects(Dictionary<string, string> dChangedTypes, bool applyToAllMembers, Dictionary<string, string>  changedTags = null)
		{
			// allowUndoRedo is off for the whole bulk update and set back after it.
			allowUndoRedo = false;
			if (applyToAllMembers == false)
				Items.ApplyToInUseMembers((w) => UpdateWrapper(w, dChangedTypes));
			else if (changedTags != null)
				Items.ApplyToAllMembers((w) => UpdateWrapper(w, dChangedTypes, changedTags));
			else
				Items.ApplyToAllMembers((w) => UpdateWrapper(w, dChangedTypes));
			allowUndoRedo = true;
		}

		/// <summary>
		/// For a cloned wrapper found in indexTagWrappers, the stored wrapper is updated as well,
		/// and only in that case are changedTags passed on; other wrappers get null. Always returns
		/// true and raises a change for TagTypes.
		/// </summary>
		private bool UpdateWrapper(TagWrapper tw, Dictionary<string, string> dChangedTypes, Dictionary<string, string> changedTags = null)
		{
			if (tw.IsCloned == false)
			{
				tw.UpdateTagWrapperObject(dChangedTypes, null);
			}
			else
			{
				int index = indexTagWrappers.FindIndex((i) => i.Wrapper == tw);
				if (index >= 0)
				{
					IndexTagWrapper iwr = indexTagWrappers[index];
					if (iwr != null && iwr.Wrapper != null)
					{
						if (changedTags != null)
							iwr.Wrapper.UpdateTagWrapperObject(dChangedTypes, changedTags);
						else
							iwr.Wrapper.UpdateTagWrapperObject(dChangedTypes, null);
					}

					if (changedTags != null)
						tw.UpdateTagWrapperObject(dChangedTypes, changedTags);
					else
						tw.UpdateTagWrapperObject(dChangedTypes, null);
				}
				else
					tw.UpdateTagWrapperObject(dChangedTypes, null);
			}
			tw.SetChanged("TagTypes");
			return true;
		}

		#region IView Members

		/// <summary>
		/// These IView members are not used by this view: no container, and the events drop their
		/// handlers.
		/// </summary>
		public FrameworkElement Container => null;

		public event EventHandler Saved
		{
			add { }
			remove { }
		}

		public event EventHandler Loaded
		{
			add { }
			remove { }
		}

		public int UndoCount => undoHistory.UndoCount;

		public int RedoCount => undoHistory.RedoCount;

		/// <summary>
		/// Ends a pending cell edit, so what was typed is in the tags before a save.
		/// </summary>
		public void UpdateData()
		{
			// Commits the whole row being edited, not only the current cell.
			TagList.dgTags.CommitEdit(DataGridEditingUnit.Row, true);
		}

		/// <summary>
		/// Selects the tag the reference names (a message of the output window).
		/// </summary>
		public void Highlight(EditorReference reference)
		{
			TagEditorReference tagReference = reference as TagEditorReference;
			if (tagReference == null || Items == null)
				return;
			// Scans every row with a case-insensitive name match; the first match is selected.
			foreach (DataWrapper<TagWrapper> item in Items)
			{
				if (item.Data != null && string.Equals(item.Data.Name, tagReference.m_sName, StringComparison.OrdinalIgnoreCase))
				{
					SetSelectedItem(item.Data, true);
					return;
				}
			}
		}

		public EditorReference LateHighlight
		{
			get { return lateHighlightReference; }
			set
			{
				// A reference of any other type is stored as null.
				lateHighlightReference = value as TagEditorReference;
			}
		}

		public void OnSelected()
		{
		}

		public IPropertyContainer getPropertyForDoc()
		{
			if (alarmsDirty)
			{
				if (m_oAlarmHistoryProperty == null)
					InitializeAlarmHistory();

				return m_oAlarmHistoryProperty;
			}

			// The property object is made once. Documents with IsDTE get a DTDocProperty without a
			// change handler; others get a TDocProperty that reports to TPropertyChanged.
			if (docProperty == null)
			{
				if (((TDocument) Document).IsDTE)
				{
					docProperty = new DTDocProperty((TDocument) Document);
				}
				else
				{
					docProperty = new TDocProperty((TDocument) Document);
					docProperty.RegisterOnPropertyChanged(TPropertyChanged);
				}
			}

			return docProperty;
		}

		#endregion

		public event MouseButtonEventHandler Selected
		{
			add { }
			remove { }
		}

		#region IDisposable Members

		public void Dispose()
		{
			// Disposes managed resources and skips the finalizer, as in the usual dispose pattern.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
