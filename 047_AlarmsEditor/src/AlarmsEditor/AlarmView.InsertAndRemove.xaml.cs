using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AlarmsEditor.Controls;
using ConfigSuite;
using Editors;
using WPFHelpers;
using WPFHelpers.Controls;
using WPFHelpers.DataVirtualization;

namespace AlarmsEditor
{
	/// <summary>
	/// Interaction logic for AlarmView.xaml
	/// </summary>
	public partial class AlarmView : IView
	{
		/// <summary>
		/// This is Called When Clone Is Pressed
		/// </summary>
		/// <param name="oldItem"></param>
		/// <param name="newItem"></param>
		void HandleCloneAlarm(AlarmItemWrapper oldItem, object newItem)
		{
			var search = new AlarmIndexSearch();

			// On null input the handler stays subscribed, because the unsubscribe below is never
			// reached.
			if (oldItem == null || newItem == null)
				return;

			//CloneAlarm was used and the item was added to the collection.
			//now find the index of the new item
			search.TargetIndex = items.IndexOf(newItem);

			if (search.TargetIndex >= 0)
			{
				// find the index of the alarm item
				int alarmIndex = indexWrappers.FindIndex(search.MatchesIndex);

				// set the index of the item to the index stored in the items provider
				if (alarmIndex >= 0)
				{
					// The clone takes the found slot: the old wrapper's Index and the slot's
					// Wrapper both point at that position.
					if (indexWrappers[alarmIndex] != null)
					{
						oldItem.Index = alarmIndex;
						indexWrappers[alarmIndex].Wrapper = oldItem;
					}
				}
			}

			// unsubscribe to this once finished.
			oldItem.OnCloneAlarm -= HandleCloneAlarm;
		}

		/// <summary>
		/// Selects the given row
		/// </summary>
		/// <param name="item"></param>
		public void SetSelectedItem(AlarmItemWrapper item)
		{
			// get the index stored in the alarm
			int collectionIndex = item.Index;

			// A negative Index means the position is not known yet; it is looked up once and
			// stored on the item so later selections skip the search.
			if (collectionIndex < 0)
			{
				// Find the correct index based on whether or not the item is cloned.
				if (item.IsCloned)
				{
					// use the index of the item as it exists in the collection from memory.
					collectionIndex = indexWrappers.IndexOf(new IndexAlarmWrapper(item));
				}
				else //if not cloned find the index of the item as it exists in the collection from memory.
				{
					collectionIndex = items.IndexOf((AlarmItemWrapper)item.GetSourceAlarm());
				}

				// IndexOf may still give -1 here, and that value is stored and used for selection
				// as is.
				item.Index = collectionIndex;
			}

			AlarmsListBox.SelectedIndex = collectionIndex;

			var dw = new DataWrapper<AlarmItemWrapper>(collectionIndex);

			try
			{
				AlarmsListBox.UnselectAll();

				// Scrolling goes by a DataWrapper built from the index, so the list is asked to
				// bring that position into view rather than the wrapper object itself.
				AlarmsListBox.ScrollIntoView(dw);

				// Seems this is needed because a warning is given saying nothing is selected.
				AlarmsListBox.UpdateLayout();

				// ContainerFromIndex yields a container only after ScrollIntoView and UpdateLayout
				// have realized the row; otherwise the cast result is null and the catch below
				// swallows the failure.
				var item2 = ((ListBoxItem)AlarmsListBox.ItemContainerGenerator.ContainerFromIndex(collectionIndex));
				item2.IsSelected = true;
				var b = WPFHelper.FindVisualChild<PhiTextBox>(WPFHelper.FindVisualChild<ContentPresenter>(item2));
				b.Focus();
				b.SelectAll();
			}
			catch (Exception)
			{ // filter noise
			}
		}

		/// <summary>
		/// Remove alarm for Clone
		/// </summary>
		private void RemoveAlarm()
		{
			// The removal is queued on the UI thread, so it runs after the current call returns
			// and acts on whatever entry is last at that moment.
			Dispatcher.BeginInvoke(new Action(() =>
												  {
													  // An empty collection is left alone, so Count - 1
													  // never reaches -1.
													  if (((VirtualizingCollection<AlarmItemWrapper>)AlarmsListBox.ItemsSource).Count>0)
													  {

													   ((VirtualizingCollection<AlarmItemWrapper>)AlarmsListBox.ItemsSource).RemoveAt(((VirtualizingCollection<AlarmItemWrapper>)AlarmsListBox.ItemsSource).Count - 1);
												  }}));
		}
		/// <summary>
		/// Insert New Alarm
		/// </summary>
		/// <returns>Alarm Wrapper</returns>
		public AlarmItemWrapper Insert()
		{			
			var alarm = new AlarmItemWrapper(new AlarmItem(), this);
			alarm.IsNew=true;
		
			var vc = AlarmsListBox.ItemsSource as VirtualizingCollection<AlarmItemWrapper>;
			if (vc != null)
			{
				 vc.ItemsProvider.AddElement(alarm);
				 // The new alarm was just appended, so its position is the provider's last index,
				 // e.g. Count 5 gives Index 4.
				 alarm.Index = vc.ItemsProvider.Count-1;
			}

			 document.IsDirty = true;

			 alarm.PropertyChanged += OnDocumentPropertyChanged2;
			 alarm.PropertyChanging+=OnItemPropertyChanging;
			
			return alarm;
		}
		/// <summary>
		/// Insert an alarm
		/// </summary>
		/// <param name="alarmItem"></param>
		/// <returns></returns>
		public AlarmItemWrapper Insert(AlarmItem alarmItem)
		{
			
			var alarm = new AlarmItemWrapper(alarmItem, this);
			alarm.IsNew = false;

			// Index comes from items, while the virtualizing provider gets its own separate copy
			// of the element.
			items.Add(alarm);
			alarm.Index = items.IndexOf(alarm);
			var vc = AlarmsListBox.ItemsSource as VirtualizingCollection<AlarmItemWrapper>;
			if (vc != null)
			{
					vc.ItemsProvider.AddElement(alarm);
			}

			alarm.PropertyChanged += OnDocumentPropertyChanged2;
			alarm.PropertyChanging += OnItemPropertyChanging;

			return alarm;
		}

		/// <summary>
		/// Finds the index wrapper that stands at a given list position (HandleCloneAlarm).
		/// </summary>
		private sealed class AlarmIndexSearch
		{
			public int TargetIndex;

			internal bool MatchesIndex(IndexAlarmWrapper wrapper)
			{
				return wrapper.Index == TargetIndex;
			}
		}
	}
}
