/*
 * Builds pages of alarm wrappers for a data-virtualized list and keeps the list box's selection in
 * step with an enclosing dock. GetAlarmWrappers turns a run of indexWrappers entries into
 * AlarmItemWrapper objects, reusing a stored wrapper or creating one from items. DetachWrappers
 * drops the property-change subscription again and writes cloned wrappers back so they survive the
 * page being rebuilt. Selection handlers unwrap the selected DataWrapper and forward the item to
 * an AlarmsDock only when this view sits in a Grid inside one.
 */
namespace AlarmsEditor
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Threading;

	using AlarmsEditor.Controls;
	using AlarmsEditor.Objects;
	using AlarmsEditor.Objects.Properties;
	using AlarmsEditor.Properties;

	using Editors;
	using ConfigSuite;
	using WPFHelpers.DataVirtualization;
	using Memento;

	public partial class AlarmView : ScrollViewer, IView, ISelectable, IDisposable
	{
		#region VirtualItems

		/// <summary>
		/// currentPage is used as a start offset, not a page number: with currentPage 20 and
		/// pageSize 10, entries 20 to 29 are read. Entries past indexWrappers.Count, null entries,
		/// and entries whose Index is outside items are skipped, so the list can hold fewer than
		/// pageSize wrappers.
		/// </summary>
		private IList<AlarmItemWrapper> GetAlarmWrappers(int currentPage, int pageSize) {

			List<AlarmItemWrapper> itemCollection = new List<AlarmItemWrapper>();

			int index = 0;
			AlarmItemWrapper temp = null;
			object data = null;
			for (int i = 0; i < pageSize; i++) {
				data = null;
				index = currentPage + i;

				if (indexWrappers.Count > index) {
					IndexAlarmWrapper iaw = indexWrappers[index];
					if (iaw != null) {
						if (iaw.Wrapper != null) {
							data = iaw.Wrapper;

						} else if (iaw.Index >= 0 && iaw.Index < items.Count) {
							data = items[iaw.Index];

						}
					}
				}

				if (data != null) {
					// A stored wrapper is reused as is; only a freshly built one gets the
					// HandleCloneAlarm subscription.
					if (data is AlarmItemWrapper) {
						temp = (AlarmItemWrapper) data;

					} else {
						temp = new AlarmItemWrapper((AlarmItem) data, this);
						temp.OnCloneAlarm += new CloneAlarmDelegate(HandleCloneAlarm);

					}
					// Every returned wrapper is subscribed here, and DetachWrappers removes this
					// subscription when the page is released.
					temp.PropertyChanged += new PropertyChangedEventHandler(OnDocumentPropertyChanged);
					itemCollection.Add(temp);
				}
			}
			return itemCollection;
		}

		private void DetachWrappers(int arg1, IList<AlarmItemWrapper> arg2) {

			for (int i = 0; i < arg2.Count; i++) {

				if (arg2[i] != null) {

					arg2[i].PropertyChanged -= new PropertyChangedEventHandler(OnDocumentPropertyChanged);

					// arg1 is the page's start offset, so arg1 + i is the same entry
					// GetAlarmWrappers read. Only cloned wrappers are kept, and the bound check
					// skips entries if indexWrappers has since shrunk.
					if (arg2[i].IsCloned && arg2.Count > i && indexWrappers.Count > (arg1 + i)) {

						indexWrappers[arg1 + i].Wrapper = arg2[i];

					}
				}
			}
		}

		private void AddIndexWrapper(AlarmItemWrapper w) {

			indexWrappers.Add(new IndexAlarmWrapper(w));
		}

		private void InsertIndexWrapper(int index, AlarmItemWrapper w) {

			// Unlike AddIndexWrapper, the position is passed into the entry as well.
			indexWrappers.Insert(index, new IndexAlarmWrapper(index, w));
		}

		private void RemoveIndexWrapper(int index, AlarmItemWrapper w) {

			// Later entries shift down by one.
			indexWrappers.RemoveAt(index);
		}
		#endregion

		#region Public Properties ----------------------------------------------------
		
		/// <summary>
		/// The AlarmView and the ItemTemplate use the same objects. Instead of INotifyPropertyChanged and a
		/// container class, a delegate is used to notify the item container that a change on an element was
		/// made within the propertyEditor.
		/// </summary>
		/// <param name="e">BoolEventArgs</param>
		public void OnSelected(Editors.BoolEventArgs e) {

			// After clearing the selection SelectedAlarm returns null, so the method returns
			// without forwarding anything.
			if (e.ViewChanged) {
				AlarmsListBox.SelectedIndex = -1;
			}

			if (SelectedAlarm() == null) {
				return;
			}

			this.SetSelectedProperty(SelectedAlarm());
		}

		/// <summary>
		/// Event handler for OnSelected events
		/// </summary>
		/// <param name="obj">An RFF object which was changed</param>
		public void OnSelected(object obj) {
			if (obj == null) {
				return;
			}
			// Outside a Grid inside an AlarmsDock the object is not forwarded.
			if (!(Parent is Grid)) return;
			if (Parent is Grid && (Parent as Grid).Parent is AlarmsEditor.DockableWindows.AlarmsDock) {
				((AlarmsEditor.DockableWindows.AlarmsDock) (Parent as Grid).Parent).OnSelected(obj);
				return;
			}
		}
		#endregion

		/// <summary>
		/// Returns the selected AlarmItem, null if nothing is selected
		/// </summary>
		/// <returns>Either an AlarmItem or null</returns>
		public AlarmItemWrapper SelectedAlarm() {

			// Selected items are DataWrapper instances from the virtualized list; their Data is
			// the wrapper.
			return AlarmsListBox.SelectedItem == null ? null : (AlarmsListBox.SelectedItem as DataWrapper<AlarmItemWrapper>).Data;
		}

		/// <summary>
		/// Sets the editor's property container object.
		/// </summary>
		public void SetSelectedProperty(AlarmItemWrapper item) {

			if (item == null) {
				return;
			}

			if (Parent is Grid && (Parent as Grid).Parent is AlarmsEditor.DockableWindows.AlarmsDock) {

				((AlarmsEditor.DockableWindows.AlarmsDock) (Parent as Grid).Parent).OnSelected(item as object);
			}
		}

		private void AlarmsListBox_SelectionChanged(object a, SelectionChangedEventArgs e) {

            AlarmItemWrapper item = null;

            // Handles both a plain wrapper and a DataWrapper-wrapped one as the selected item.
            if (a is ListBox) {

				if ((a as ListBox).SelectedItem is AlarmItemWrapper) {

					item = (AlarmItemWrapper)(a as ListBox).SelectedItem;

				} else if ((a as ListBox).SelectedItem != null) {

					item = ((a as ListBox).SelectedItem as DataWrapper<AlarmItemWrapper>).Data;
                }
            }

            if (e != null) {

				// Marks the routed event handled so handlers further up do not also process it.
				e.Handled = true;
			}

			if (item == null) {

				return;
			}

			// Forwards the underlying ItemObject, not the wrapper.
			OnSelected(item.ItemObject);
		}

		public FrameworkElement Container {
			get {
				return AlarmsListBox;
			}
		}

		public event EventHandler Saved {
			add {
				refreshHandler += value;
			}
			remove {
				refreshHandler -= value;
			}
		}

		public void OnSelected() {

			if (mouseDownHandler != null) {
				// Raised with the document property container as sender and no event arguments.
				mouseDownHandler(getPropertyForDoc(), null);
			}
		}

		public IPropertyContainer getPropertyForDoc() {

			// Created on first use and cached for later calls.
			if (alarmDocProperty == null) {
				alarmDocProperty = new AlarmDocProperty((ADocument) Document);
			}
			return alarmDocProperty;
		}

		public event MouseButtonEventHandler Selected {
			add {
				mouseDownHandler += value;
			}
			remove {
				mouseDownHandler -= value;
			}
		}

		public void Dispose() {

			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
