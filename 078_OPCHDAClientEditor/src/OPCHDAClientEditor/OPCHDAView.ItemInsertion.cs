/*
 * Loads an HDA document's settings and item list into the editor and handles adding and removing
 * items with undo records. FillView copies the serialized server, remote PC, trigger, action and
 * enable values into the shared "opcHDAWrapper" resource. It then rebuilds ItemsToSave and
 * indexedItems and binds OPCHDAList to a virtualizing collection whose provider calls back into
 * this view. Insert adds wrappers to that collection. InsertOPCItem and RemoveOPCItem mark the
 * document dirty and record mementos in UndoHistory.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace OPCHDAClientEditor
{
	/// <summary>
	/// Interaction logic for OPCHDAView.xaml
	/// </summary>
	public partial class OPCHDAView : System.Windows.Controls.Grid, Editors.IView, Editors.ISelectable, IDisposable, Editors.ICommunicationView, System.ComponentModel.INotifyPropertyChanged
	{
		public void FillView(OPCHDADocument doc, bool saving = false)
		{
			System.Collections.Generic.List<IndexOPCHDAItemWrapper> list;

			OPCHDAClientEditor.Controls.OPCHDAItemWrapperProvider provider;

			list = new System.Collections.Generic.List<IndexOPCHDAItemWrapper>();

			// Unless saving, entries whose Index is -1 are held aside here, because indexedItems
			// is rebuilt below; they are added back at the end.
			if (!saving)
			{
				if (indexedItems != null)
				{
					if (indexedItems.Count > 0)
					{
						foreach (IndexOPCHDAItemWrapper wrapper in indexedItems)
						{
							if (wrapper.Index == -1)
							{
								list.Add(wrapper);
							}
						}
					}
				}
			}

			// Clearing the source first keeps the list from showing the old collection while
			// ItemsToSave and indexedItems are refilled.
			OPCHDAList.ItemsSource = null;

			AttributesToSave.Clear();

			OPCHDAClientEditor.Controls.OPCHDAWrapper opcHDAWrapper = base.FindResource("opcHDAWrapper") as OPCHDAClientEditor.Controls.OPCHDAWrapper;

			// Detached while the loaded values are set; registered again below.
			opcHDAWrapper.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(OnPropertyChanging));

			opcHDAWrapper.Server = ((OPCHDADocument)Document).contract.OPCHDASerialization.Server;

			// An empty RemotePC leaves the wrapper's RemotePC unchanged, and the text box shows
			// "localhost" instead.
			if (!string.IsNullOrEmpty(((OPCHDADocument)Document).contract.OPCHDASerialization.RemotePC))
			{
				opcHDAWrapper.RemotePC = ((OPCHDADocument)Document).contract.OPCHDASerialization.RemotePC;

				// Only a remote machine other than "localhost" (compared ignoring case) switches
				// the foreground to black.
				if (!string.IsNullOrEmpty(opcHDAWrapper.RemotePC) && !opcHDAWrapper.RemotePC.Equals("localhost", StringComparison.CurrentCultureIgnoreCase))
				{
					opcHDAWrapper.Foreground = Brushes.Black;
				}
			}
			else
			{
				m_oTextBoxRemotePC.Text = "localhost";
			}

			opcHDAWrapper.Trigger = ((OPCHDADocument)Document).contract.OPCHDASerialization.Trigger;
			opcHDAWrapper.Action = ((OPCHDADocument)Document).contract.OPCHDASerialization.Action;
			opcHDAWrapper.Enable = ((OPCHDADocument)Document).contract.OPCHDASerialization.Enable;
			// Records the remote PC as loaded, so it can be compared against later edits.
			lastRemotePC = opcHDAWrapper.RemotePC;

			this.ItemsToSave.Clear();

			foreach (OPCHDAClientEditor.OPCHDAKernel.OPCHDAItemProperties item in ((OPCHDADocument)Document).contract.OPCHDASerialization.ItemsList)
			{
				ItemsToSave.Add(item);
			}

			// One placeholder per saved item, indexed from zero: a list of 3 items gives indexes
			// 0, 1 and 2.
			indexedItems = new System.Collections.Generic.List<IndexOPCHDAItemWrapper>(ItemsToSave.Count);

			for (int i = 0; i < ItemsToSave.Count; i++)
			{
				this.indexedItems.Add(new IndexOPCHDAItemWrapper(i));
			}

			// The provider is given the item count and the view's methods for fetching and
			// unloading pages and for appending, restoring and recycling changed items.
			provider = new OPCHDAClientEditor.Controls.OPCHDAItemWrapperProvider(ItemsToSave.Count, new OPCHDAClientEditor.Controls.FetchRangeDelegate(GetWrappers), new OPCHDAClientEditor.Controls.UnloadPageDelegate(DetachWrappers), new OPCHDAClientEditor.Controls.AddChangedHDAItemDelegate(AppendWrapper), new OPCHDAClientEditor.Controls.InsertChangedHDAItemDelegate(RestoreWrapper), new OPCHDAClientEditor.Controls.RemoveChangedHDAItemDelegate(RecycleWrapper));

			OPCHDAList.ItemsSource = new WPFHelpers.DataVirtualization.VirtualizingCollection<OPCHDAClientEditor.Controls.OPCHDAItemWrapper>(provider, 100, 5000);

			// Registered only after every loaded value has been assigned, so the assignments above
			// raise no OnPropertyChanging calls.
			opcHDAWrapper.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(OnPropertyChanging));

			// Held new items are inserted after the new collection is bound, so they land in it
			// rather than in the discarded one.
			if (!saving)
			{
				if (list.Count > 0)
				{
					foreach (IndexOPCHDAItemWrapper wrapper in list)
					{
						Insert(wrapper);
					}
				}
			}
		}

        public void Insert(object newItem)
        {
            OPCHDAClientEditor.Controls.OPCHDAItemWrapper newOPCItem;

            int index = 0;

            DateTime defaultTime = new Editors.Controls.DateTimeConfig().DateTime;

            // A null argument creates a blank item, adds it at index 0, gives it default start and
            // end times and selects it.
            if (newItem == null)
            {
                newOPCItem = new OPCHDAClientEditor.Controls.OPCHDAItemWrapper(this);
                newOPCItem.OnCloneHDAItem += new OPCHDAClientEditor.Controls.CloneHDAItemDelegate(OnHdaItemCloned);
                // Reads ItemObject and discards the value, so its getter runs before the item is
                // added.
                _ = newOPCItem.ItemObject;

                WPFHelpers.DataVirtualization.VirtualizingCollection<OPCHDAClientEditor.Controls.OPCHDAItemWrapper> list = OPCHDAList.ItemsSource as WPFHelpers.DataVirtualization.VirtualizingCollection<OPCHDAClientEditor.Controls.OPCHDAItemWrapper>;

                if (list != null)
                {
                    list.Add(new WPFHelpers.DataVirtualization.DataWrapper<OPCHDAClientEditor.Controls.OPCHDAItemWrapper>(0, newOPCItem));
                }

                // The two time assignments are made while UndoHistory's InUndoRedo flag is set,
                // and the flag is cleared afterwards.
                InUndoRedo = true;
                newOPCItem.StartTimeDate = defaultTime;
                newOPCItem.EndTimeDate = defaultTime;
                InUndoRedo = false;
                SetSelectedItem(newOPCItem);

                return;
            }

            // An IndexOPCHDAItemWrapper keeps its own wrapper and index. Any other object is
            // wrapped in a new item at index 0.
            if (newItem is IndexOPCHDAItemWrapper)
            {
                newOPCItem = ((IndexOPCHDAItemWrapper)newItem).Wrapper;
                index = newOPCItem.Index;
            }
            else
            {
                newOPCItem = new OPCHDAClientEditor.Controls.OPCHDAItemWrapper(this, newItem, false);
                newOPCItem.OnCloneHDAItem += new OPCHDAClientEditor.Controls.CloneHDAItemDelegate(OnHdaItemCloned);
            }

            WPFHelpers.DataVirtualization.VirtualizingCollection<OPCHDAClientEditor.Controls.OPCHDAItemWrapper> dataList = OPCHDAList.ItemsSource as WPFHelpers.DataVirtualization.VirtualizingCollection<OPCHDAClientEditor.Controls.OPCHDAItemWrapper>;

            if (dataList != null)
            {
                dataList.Add(new WPFHelpers.DataVirtualization.DataWrapper<OPCHDAClientEditor.Controls.OPCHDAItemWrapper>(index, newOPCItem));
            }
        }

        public bool InUndoRedo
		{
			get
			{
				return UndoHistory.InUndoRedo;
			}

			set
			{
				UndoHistory.InUndoRedo = value;
			}
		}

		public System.Windows.FrameworkElement Container
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// The accessors store nothing, so handlers attached to Saved or Loaded are never called.
		/// </summary>
		public event System.EventHandler Saved
		{
			add
			{
			}

			remove
			{
			}
		}

		public event System.EventHandler Loaded
		{
			add
			{
			}

			remove
			{
			}
		}

		private void InsertOPCItem()
		{
			m_OPCHDADocument.IsDirty = true;
			Insert(null);
			// The append memento refers to OPCHDAList by its position in TrackedControls.
			this.UndoHistory.Do(new ListUndoMementos.AppendUndoMemento(TrackedControls.IndexOf(this.OPCHDAList)));
		}

		private void RemoveOPCItem()
		{
			WPFHelpers.DataVirtualization.VirtualizingCollection<OPCHDAClientEditor.Controls.OPCHDAItemWrapper> dataList;
			System.Collections.IList arrayList;
			WPFHelpers.DataVirtualization.DataWrapper<OPCHDAClientEditor.Controls.OPCHDAItemWrapper> selectedItem;

			if (WPFHelpers.Dialogs.CustomMessageBox.Show(Window.GetWindow(this), ConfigSuite.Internationalization.StringTable.RemoveOPCHA_Confirm_Text, ConfigSuite.Internationalization.StringTable.RemoveTag_Confirm_Caption, MessageBoxButton.YesNo) == MessageBoxResult.No)

				return;

			// SelectedItems is a live view of the selection, not a copy.
			arrayList = this.OPCHDAList.SelectedItems;
			dataList = OPCHDAList.ItemsSource as WPFHelpers.DataVirtualization.VirtualizingCollection<OPCHDAClientEditor.Controls.OPCHDAItemWrapper>;

			if (dataList == null)

				return;

			// The loop ends only because each RemoveAt also drops the item from SelectedItems,
			// which moves the next selected item to position 0.
			while (arrayList.Count > 0)
			{
				selectedItem = arrayList[0] as WPFHelpers.DataVirtualization.DataWrapper<OPCHDAClientEditor.Controls.OPCHDAItemWrapper>;

				// The memento stores the item and its index before removal, which lets an undo put
				// it back in the same place.
				PushOPCHDAMemento(new ListInsertMementos.InsertItemMemento(TrackedControls.IndexOf(this.OPCHDAList), selectedItem.Index, selectedItem));
				dataList.RemoveAt(selectedItem.Index);
				Document.IsDirty = true;
			}
		}
	}
}
