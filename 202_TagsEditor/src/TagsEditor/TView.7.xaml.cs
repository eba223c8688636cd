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
			DataWrapper<TagWrapper> w = TagList?.SelectedItem as DataWrapper<TagWrapper>;
			if (w == null)
				return null;

			return w.Data;
		}

		public TagWrapper GetTag(int index)
		{
			if (TagList == null || ((CollectionView) TagList.Items).Count <= index)
				return null;
			var w = TagList.Items[index] as DataWrapper<TagWrapper>;
			if (w == null)
				return null;

			return w.Data;
		}

		public void SetSelectedItem(TagWrapper item, bool forced = false)
		{
			int index;
			// Unless forced, reselecting the tag that is already selected does nothing.
			if (TagList.SelectedItem != null && !forced)
			{
				if (TagList.SelectedItem is DataWrapper<TagWrapper> && ((DataWrapper<TagWrapper>) TagList.SelectedItem).Data == item)
					return;
			}

			// Index is cached on the wrapper: a negative value means it was never resolved. Clones
			// are looked up in the index list, while other tags are looked up by their raw object
			// in ViewItems. A failed lookup stores -1, so the lookup is retried on the next call.
			index = item.Index;
			if (index < 0)
			{
				if (item.IsCloned)
					index = indexTagWrappers.IndexOf(new IndexTagWrapper(item));
				else
					index = ViewItems.IndexOf(item.RawTagObject());

				item.Index = index;
			}

			// Any exception from moving focus is swallowed, so selection never fails because of
			// focus.
			try
			{
				// Focus is not moved during undo or redo. Focus moves only when a focus request is
				// pending or a clone is being made.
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

		private void ClearCollections(object sender, EventArgs e)
		{
			indexTagWrappers.Clear();
			ViewItems.Clear();
			TagNameSet.Clear();
			undoHistory.Clear();
		}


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

				// Slots with no entry, or with an index outside ViewItems, are skipped. The
				// returned list can therefore be shorter than count.
				if (raw == null)
					continue;
				TagWrapper tw;
				var wr = raw as TagWrapper;
				if (wr != null)
				{
					// A reused wrapper has IsCloned reset to false here.
					wr.IsCloned = false;
					tw = wr;
				}
				else
				{
					var cloned = false;
					// Only freshly built wrappers register the clone and index callbacks. The
					// property-changed handler is registered for every wrapper and removed again
					// in UnregisterWrappers.
					tw = new TagWrapper(this, raw, cloned);
					tw.RegisterOnCloneTag(OnCloneTag);
					tw.RegisterGetItemIndex(GetItemIndex);
				}
				tw.RegisterOnPropertyChanged(OnItemMemberPropertyChanged);
				tagsList.Add(tw);
			}

			return tagsList;
		}

		private void UnregisterWrappers(int start, IList<TagWrapper> items)
		{
			for (var i = 0; i < items.Count; i++)
			{
				if (items[i] == null) continue;
				items[i].UnregisterOnPropertyChanged(OnItemMemberPropertyChanged);

				// A clone's wrapper is written back into its index entry when its page is
				// released. The next BuildWrapperList for that slot then reuses the same wrapper
				// instead of building a new one from the raw object.
				if (items[i].IsCloned && indexTagWrappers.Count > start + i && start + i < indexTagWrappers.Count)
					indexTagWrappers[start + i].Wrapper = items[i];
			}
		}

		private void AddIndexEntry(TagWrapper item)
		{
			indexTagWrappers.Add(new IndexTagWrapper(item));
		}

		private void InsertIndexEntry(int index, TagWrapper item)
		{
			// Unlike AddIndexEntry, inserting and removing also keep TagNameSet in step with the
			// tag names.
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
			// When the view did not change, the selection is cleared and no property panel is
			// pushed.
			if (!e.ViewChanged)
			{
				TagList.SelectedIndex = -1;
				return;
			}

			// The alarm history panel, created on first use, takes priority over tag properties
			// while alarmsDirty is set.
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

			AbstractEditor.RegisterUpdatedTagsDocument(EASubscription_UpdatedTagsDocument);
		}


		public void UpdateTagWrapperObjects(Dictionary<string, string> dChangedTypes, bool applyToAllMembers, Dictionary<string, string>  changedTags = null)
		{
			// Undo and redo recording is switched off for the whole bulk update. If an update
			// throws, it stays off.
			allowUndoRedo = false;
			// Without applyToAllMembers, only in-use members are updated, and changedTags is
			// ignored.
			if (applyToAllMembers == false)
				Items.ApplyToInUseMembers((w) => UpdateWrapper(w, dChangedTypes));
			else if (changedTags != null)
				Items.ApplyToAllMembers((w) => UpdateWrapper(w, dChangedTypes, changedTags));
			else
				Items.ApplyToAllMembers((w) => UpdateWrapper(w, dChangedTypes));
			allowUndoRedo = true;
		}

		private bool UpdateWrapper(TagWrapper tw, Dictionary<string, string> dChangedTypes, Dictionary<string, string> changedTags = null)
		{
			if (tw.IsCloned == false)
			{
				tw.UpdateTagWrapperObject(dChangedTypes, null);
			}
			else
			{
				// A clone may also have a separate wrapper stored in its index entry. Both that
				// wrapper and this one are updated so they stay consistent.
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

		public EditorReference LateHighlight
		{
			get { return lateHighlightReference; }
			set
			{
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

			// The document property is created once and cached. Only the non-DTE variant is wired
			// to TPropertyChanged.
			if (faixca8bkLO == null)
			{
				if (((TDocument) Document).IsDTE)
				{
					faixca8bkLO = new DTDocProperty((TDocument) Document);
				}
				else
				{
					faixca8bkLO = new TDocProperty((TDocument) Document);
					faixca8bkLO.RegisterOnPropertyChanged(TPropertyChanged);
				}
			}

			return faixca8bkLO;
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
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
