/*
 * Connects this alarm control to an engine when activated and disconnects it when deactivated.
 * When AlarmType's SelectedIndex is 0, each configured alarm item subscribes on its own and the
 * collected events are sorted. For any other index, the start and end date tags are bound first,
 * and then the AlarmTypes value decides whether items are subscribed, the monitor is restarted, or
 * both. Indices 2 and 3 also open an event stream whose received items go to
 * ApplyEventToComponent.
 */
using Editors;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using DynamicExpresso;
using Kernel;
using Kernel.Alarm;
using Kernel.Clients;
using Kernel.Engine;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Graphics.Objects.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Graphics.Objects
{
	/// <summary>
	/// The G alarm class
	/// </summary>
	public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
	{
		/// <summary>
		/// Subscribes the specified engine.
		/// </summary>
		public override void Subscribe(IEngine e, bool activate)
		{
			// Stores the calling thread's dispatcher, so this field only refers to the control's
			// UI dispatcher when Subscribe runs on that thread.
			uiDispatcher = Dispatcher.CurrentDispatcher;
			engine = e;

			base.Subscribe(e, activate);

			if (activate)
			{
				ConnectAlarmService();
				// The item list is rebuilt after the service connects, so the loops below work on
				// fresh items.
				alarmConfiguration.TagConfig.Items = BuildAlarmItems(false);
			}
			else
			{
				DisconnectAlarmService();
			}

			// Names starting with '#' are resolved for every activated type except index 2.
			if (activate && alarmConfiguration.AlarmType.SelectedIndex != 2)
				ResolveTagNames();

			if (alarmConfiguration.AlarmType.SelectedIndex == 0)
			{
				foreach (GAlarmItem item in alarmConfiguration.TagConfig.Items)
					item.Subscribe(this, e, activate, HasDescriptionGroup());

				if (activate)
					SortAlarmEvents();
			}
			else
			{
				// If either date tag fails to bind, the method returns here and skips both the
				// type-specific subscription and the event cleanup at the end.
				if (!BindAlarmTag(e, activate, true, alarmConfiguration.AlarmDates.IndexCBStart, alarmConfiguration.AlarmDates.TagNameStartDate))
					return;
				if (!BindAlarmTag(e, activate, false, alarmConfiguration.AlarmDates.IndexCBEnd, alarmConfiguration.AlarmDates.TagNameEndDate))
					return;

				LastAlarmTime = null;

				switch ((AlarmTypes)alarmConfiguration.AlarmType.SelectedIndex)
				{
					case AlarmTypes.History:
						SubscribeAlarmItems(e, activate);
						break;
					case AlarmTypes.Event:
						RestartMonitor(activate);
						break;
					case AlarmTypes.EventAndHistory:
						RestartMonitor(activate);
						SubscribeAlarmItems(e, activate);
						break;
				}
			}

			// Cleanup runs only on deactivation, with a parent document whose cache is disabled.
			// Otherwise the buffered events are kept.
			if (ParentDocument == null || ParentDocument.Cache.IsEnable.Value || activate)
				return;

			if (alarmEvents != null)
			{
				// This locks the collection itself, the same object SortAlarmEvents locks.
				lock (alarmEvents)
				{
					for (int i = 0; i < alarmEvents.Count; i++)
					{
						VMAlarm item = alarmEvents[i] as VMAlarm;

						if (item != null)
						{
							item.UpdateMessageTagValue(true);
							item.Dispose();
						}
					}
				}
				alarmEvents = null;
			}
		}

		private void SortAlarmEvents()
		{
			// Sorting applies only to index 0 with a non-empty collection.
			if (alarmConfiguration.AlarmType.SelectedIndex != 0 || alarmEvents == null || alarmEvents.Count <= 0)
				return;

			lock (alarmEvents)
			{
				IList<IOrderedAlarmEvent> events = alarmEvents;
				// Reorders the collection in place newest first, then rebinds the grid and
				// reapplies the filter.
				List<IOrderedAlarmEvent> sorted = events.Cast<IOrderedAlarmEvent>().OrderByDescending(DelegateCache.Instance.GetOnlineOrderTime).ToList();
				// Sorted entries are written back by index, so the grid is rebound to the same
				// list instance.
				for (int i = 0; i < sorted.Count; i++)
					events[i] = sorted[i];
				alarmGrid.ItemsSource = alarmEvents;
				ApplyFilter();
			}
		}

        private void ResolveTagNames()
        {
            Dictionary<string, string> screenTagTypes = BuildScreenTagMap();
            foreach (var item in (alarmConfiguration.TagConfig.Items))
            {
                // Resolution uses OriginalName, and its result is passed as both the name and the
                // value.
                if (item.Name.StartsWith('#'))
                {
                    string cl;
                    cl = ResolveScreenTag(item.OriginalName, screenTagTypes);
                    UpdateItemScreenTag(item, cl, cl);
                }
            }
        }
		private Dictionary<string, string> BuildScreenTagMap()
		{
			Dictionary<string, string> toreturn = new Dictionary<string, string>();
			if (this.ParentDocument != null && this.ParentDocument.ScreenTags != null)
			{
				foreach (var t in this.ParentDocument.ScreenTags.Items)
				{
					// Empty names are skipped and the first tag with a given name wins. With two
					// tags named "A", the first one's Type is kept.
					if (!string.IsNullOrEmpty(t.Name) && !toreturn.ContainsKey(t.Name))
						toreturn.Add(t.Name, t.Type);
				}
			}
			return toreturn;
		}
		/// <summary>
		/// Returns an empty string when there is no compiled object or the value is null.
		/// </summary>
		private string GetScreenTagValue(string a)
		{
			String b;
			object value;
			if(CompiledObject == null)
			{
				b = string.Empty;
			}
			else
			{
				value = CompiledObject.getScreenTagValue(a);
				if (value != null)
				{
					b = value.ToString();
				}
				else
				{
					b = string.Empty;
				}
					
			}
			return b;
		}
		private void ConnectAlarmService()
		{
			// Any existing client is closed before a new one is created, so repeated activation
			// leaves only one client in the field.
			if (alarmService != null)
			{
				alarmService.Close();
			}
			alarmService = null;
			alarmService = new AlarmServiceClients();

			if (alarmConfiguration.AlarmType.SelectedIndex == 2 || alarmConfiguration.AlarmType.SelectedIndex == 3)
			{
				// The stream key joins Name.Text, "_" and the hash code, for example
				// "Alarm1_12345".
				alarmService.CheckEventsStream(string.Concat(Name.Text, "_", this.GetHashCode().ToString()));
				alarmService.OnReceiveEventItemEvent += new AlarmServiceClients.OnReceiveEventItemHandler(ApplyEventToComponent);
			}
		}
        /// <summary>
        /// With no client, this only clears the field.
        /// </summary>
        private void DisconnectAlarmService()
        {
            if (alarmService != null)
            {
                alarmService.Close();
            }
            alarmService = null;
        }
    }
}
