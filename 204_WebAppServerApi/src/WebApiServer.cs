/*
 * Delivers tag value changes and alarm events to web viewers, each identified by a page GUID. Two
 * static registers are keyed by upper-cased "NAME;INDEX" strings: _tagRegister holds the
 * subscribed IEvent for each key, and _screenRegister holds the ids of the viewers watching it.
 * SetEvent builds the key for a changed property and queues a clone of the item into every
 * watching viewer. InitWebApiServer starts a 30-second sweep that resets live viewers and
 * unsubscribes dead ones, and it hooks the tag-removal and alarm callbacks that
 * FinalizeWebApiServer later unhooks. Most paths lock on the _webViewer dictionary, which also
 * guards both registers.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using Editors;
using EventsEngine;
using GrpcService.Services;
using Kernel.Alarm;
using Kernel.Engine;
using Kernel.ProjectInfo;
using Kernel.Tag;
using LanguageEditor;
using Microsoft.AspNetCore.Http;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using WebAppServerApi.Classes;
using Alarm = ServiceCommonTypes.Alarm;
using Tags = ServiceCommonTypes.Tags;

namespace WebAppServerApi
{
	public class WebApiServer : AbstractEngine
	{
		public const string SUBSCRIBE_LOCK = "SUBSCRIBING_LOCK";

		// Items that have been subscribed
		private static Dictionary<string, IEvent> _tagRegister = new Dictionary<string, IEvent>();
		// Register all Items per screen (pageGuid)
		private static Dictionary<string, List<string>> _screenRegister = new Dictionary<string, List<string>>();

		/// <summary>
		/// Returns the live dictionary itself, so any changes callers make go into the same
		/// register that SetEvent and Unsubscribe use.
		/// </summary>
		public static Dictionary<string, IEvent> IndexToEvent { get { return _tagRegister; } }
		public static Dictionary<string, List<string>> IndexToId { get { return _screenRegister; } }

        private static Dictionary<string, WebViewer> _webViewer = new Dictionary<string, WebViewer>();

		private static Timer _timer = null;

        public static Dictionary<string, WebViewer> IdToViewer { get { return _webViewer; } }

		/// <summary>
		/// Each project date and time setting is applied only when it is non-empty, and only if a
		/// culture and a current project setting exist. The result is set on the constructing
		/// thread alone.
		/// </summary>
		public WebApiServer()
		{
			//retrieve culture from configsuite data
			CultureInfo culture = InternationalizationHelper.GetCulture();
			if (culture != null)
			{
				if (ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting != null)
				{
					if (!string.IsNullOrEmpty(ProjectSettings.ProjectSettingsHandler.DateFormat))
					{
						culture.DateTimeFormat.ShortDatePattern = ProjectSettings.ProjectSettingsHandler.DateFormat;
					}
					if (!string.IsNullOrEmpty(ProjectSettings.ProjectSettingsHandler.DateSeparator))
					{
						culture.DateTimeFormat.DateSeparator = ProjectSettings.ProjectSettingsHandler.DateSeparator;
					}
					if (!string.IsNullOrEmpty(ProjectSettings.ProjectSettingsHandler.TimeFormat))
					{
						culture.DateTimeFormat.LongTimePattern = ProjectSettings.ProjectSettingsHandler.TimeFormat;
					}
					Thread.CurrentThread.CurrentUICulture = culture;
					Thread.CurrentThread.CurrentCulture = culture;
				}
			}
		}


		public static void InitWebApiServer()
		{
			// Disposing an existing timer first means a second call does not leave two sweeps
			// running.
			if (_timer != null)
			{
				_timer.Dispose();
			}

			// A due time of 0 runs CheckViewer at once, and then every 30000 ms (30 s).
			_timer = new Timer(CheckViewer, null, 0, 30000);

			Kernel.Tag.TagManager.RegisterOnTagRemoved(UpdateTagSubscription);

			GrpcService.Services.AlarmsService.RegisterOnSetEvent( OnSetEventAlarmsService );
		}

		public static void FinalizeWebApiServer()
		{
            if (_timer != null)
            {
				_timer.Dispose();
				_timer = null;
			}

			Kernel.Tag.TagManager.UnregisterOnTagRemoved(UpdateTagSubscription);

			GrpcService.Services.AlarmsService.UnregisterOnSetEvent(OnSetEventAlarmsService);
        }

        /// <summary>
        /// Dead viewers are only collected inside the loop. Unsubscribe removes them from
        /// _webViewer, and removing them during the foreach over its Values would throw, so it runs
        /// after the lock is released.
        /// </summary>
        public static void CheckViewer(object param)
		{
			List<WebViewer> deleteViewers = new List<WebViewer>();

			lock (_webViewer)
			{
				foreach (WebViewer viewer in _webViewer.Values)
				{
					if (viewer.IsAlive())
					{
						viewer.ResetCount();
						removeUnusedItems(viewer);
						viewer.ResetViewerDocsCount();
					} else
                    {
						deleteViewers.Add(viewer);
                    }
				}
			}

			foreach (WebViewer viewer in deleteViewers)
			{
				Unsubscribe(viewer.Id);
			}
		}

		/// <summary>
		/// CheckCloseDocs gives the documents to drop. A document with no entry in
		/// ItemsSubscribeByDoc is skipped. For the others, only the subset that
		/// CheckTagsToUnsubscribe returns is unsubscribed, and the document's entry is then
		/// removed.
		/// </summary>
		private static void removeUnusedItems(object d)
		{
			if (d != null)
			{
				var deletedProps = ((WebViewer)d).CheckCloseDocs();

				foreach (string prop in deletedProps)
				{
					HashSet<string> docProps;
					if (!((WebViewer)d).ItemsSubscribeByDoc.TryGetValue(prop, out docProps))
					{
						continue;
					}

					var unusedProps = ((WebViewer)d).CheckTagsToUnsubscribe(prop, docProps);

					if (unusedProps.Count > 0)
					{
						UnsubscribeProperties(((WebViewer)d).Id, unusedProps.ToArray());
					}


					((WebViewer)d).ItemsSubscribeByDoc.Remove(prop);
				}
			}
		}

		/// <summary>
		/// The fields come from either alarm item type. Any other type leaves the EventItem at its
		/// defaults.
		/// </summary>
		private static void OnSetEventAlarmsService(object d)
		{
            if (_webViewer == null)
            {
                return;
            }

            EventItem evento = new EventItem();

			if (d is global::ServiceCommonTypes.Alarm.EventItemSCT)
			{
				evento.GroupString = ((Alarm.EventItemSCT)d).Group;
				evento.MessageString = ((Alarm.EventItemSCT)d).Message;
				evento.PriorityInt = ((Alarm.EventItemSCT)d).Priority;
				evento.EventTime = ((Alarm.EventItemSCT)d).OrderTime;
			}
			else if (d is global::Kernel.Alarm.EventItem)
			{
				evento.GroupString = ((EventItem)d).GroupString;
				evento.MessageString = ((EventItem)d).MessageString;
				evento.PriorityInt = ((EventItem)d).PriorityInt;
				evento.EventTime = ((EventItem)d).EventTime;
			}

			lock (_webViewer)
            {
				// One history item is built and the same instance is appended to every viewer's
				// EventItems, each under that list's own lock.
				AlarmEventHistItem aeh = new AlarmEventHistItem();
				// The time is wrapped in literal double quotes and formatted with the invariant
				// culture, the same quoted form SetEvent gives DATE_AND_TIME values.
				aeh.EventTime = "\"" + evento.EventTime.ToString(ProjectSettings.ProjectSettingsHandler.DateTimeFormatWithSeparator, System.Globalization.CultureInfo.InvariantCulture) + "\"";
				aeh.Message = evento.MessageString;
				aeh.Priority = evento.PriorityInt;
				aeh.Group = evento.GroupString;

				foreach (KeyValuePair<string, WebViewer> kvp in _webViewer)
                {
					lock (kvp.Value.EventItems)
                    {
						kvp.Value.EventItems.Add(aeh);
                    }
				}
            }

		}

		public static void UpdateTagSubscription(string[] removedTags, Tags.ActionType action)
		{
			// A DELETE action routes to _deleteAlarms, and every other action routes to
			// _deleteTags.
			if (action == Tags.ActionType.DELETE)
			{
				_deleteAlarms(removedTags);
			}
			else
			{
				_deleteTags(removedTags);
			}
		}

		/// <summary>
		/// Collects each registered key that starts with the upper-cased formatted name followed by
		/// ';', '[' or '.', with no duplicates. If the formatted name is Pump1, then PUMP1;0,
		/// PUMP1[2];0 and PUMP1.X;3 match, but PUMP10;0 does not.
		/// </summary>
		private static void _deleteAlarms(object d)
		{
			string[] removedItems = (string[])d;

			List<string> itemToRemove = new List<string>();

			for (int i = 0; i < removedItems.Length; i++)
			{
				string item = removedItems[i];
				string tagName = TagKey.FormatTagName(item);

				foreach (string key in _tagRegister.Keys)
				{
					string tagName2 = key;

					if ((tagName2.StartsWith(tagName.ToUpper() + ";") || tagName2.StartsWith(tagName.ToUpper() + "[") || tagName2.StartsWith(tagName.ToUpper() + ".")) && !itemToRemove.Contains(tagName2))
					{
						itemToRemove.Add(tagName2);
					}
				}
			}

			_changeToRemoved(itemToRemove);
		}

		/// <summary>
		/// Uses the same prefix rule as _deleteAlarms but is more selective. A key containing '['
		/// is removed unless its part before ';' equals the raw removed tag name. Any other key is
		/// removed only when its index after ';' is not "0", so PUMP1;0 stays subscribed while
		/// PUMP1;3 is removed.
		/// </summary>
		private static void _deleteTags(object d)
		{
			//Delete Items associated to tags that have been removed
			string[] removedTags = (string[])d;
			List<string> itemsToRemoveFromSubscribe = new List<string>();
			for (int i = 0; i < removedTags.Length; i++)
			{
				string removedTag = removedTags[i];

				//Get tag from CleanName
				string cleanTagName = TagKey.FormatTagName(removedTag);
				//Get All Items with tags
				foreach (string key in _tagRegister.Keys)
				{
					// Skips keys that are exactly the clean tag name, and keys that do not start
					// with its upper-case form followed by ';', '[' or '.'.
					if (key.Equals(cleanTagName) || !(key.StartsWith(cleanTagName.ToUpper() + ";") || key.StartsWith(cleanTagName.ToUpper() + "[") || key.StartsWith(cleanTagName.ToUpper() + ".")))
					{
						continue;
					}

					if (key.Contains("[") && (!key.Contains(";") || !key.Split(';')[0].Equals(removedTag)))
					{
						//Add key to collection
						itemsToRemoveFromSubscribe.Add(key);
					}
					else if (!key.Split(';')[1].Equals("0"))
					{
						//Add key to collection
						itemsToRemoveFromSubscribe.Add(key);
					}
				}
			}
			//Delete Subscription for all Items
			_changeToRemoved(itemsToRemoveFromSubscribe);
		}


		/// <summary>
		/// The subscription is released, and the key dropped from _tagRegister, only when Info is
		/// an ITagProperty. Every viewer still receives the whole list in RemovedProperties.
		/// </summary>
		private static void _changeToRemoved(List<string> itemsRemoved)
		{
			//Delete Subscription for all Items
			foreach (string key in itemsRemoved)
			{
				IEvent ev = _tagRegister[key];
				ITagProperty info = ev.Info as ITagProperty;
				if (info != null)
				{
					info.Subscribe(ev, false, false);
					_tagRegister.Remove(key);
				}
			}

			//Update All Viewers with the removed Tag
			foreach (WebViewer viewer in _webViewer.Values)
			{
				viewer.RemovedProperties.AddRange(itemsRemoved);
			}
		}

		protected override bool EnableReloadOnTagChange { get => false; }

		public override string EngineName
		{
			get { return "WebTagsService"; }
		}

		/// <summary>
		/// Call the Update Viewers 
		/// </summary>
		public override bool SetEvent(IEvent ev)
		{
			if (_webViewer == null)
			{
				return false;
			}

			// Using Monitor.Enter with lockWasTaken lets the finally block release the lock on
			// every return path, and only if the lock was actually acquired.
			bool lockWasTaken = false;

			try
			{
				Monitor.Enter(_webViewer, ref lockWasTaken);

				StateInfoWithType stateInfo = new StateInfoWithType();

				if (ev == null)
				{
					stateInfo.Action = 0;
					return false;
				}

				stateInfo.TagsData = new ChangedItemWithType[1];
				ITagProperty info = ev.Info as ITagProperty;
				stateInfo.TagsData[0] = new ChangedItemWithType();
				ITag evTag = info.Tag as ITag;

				if (evTag != null)
				{
					if (evTag.IsViewerTag)
					{
						return false;
					}

					// The key has the register form, for example PUMP1;0 for index 0 of a tag
					// formatted as Pump1. Viewer tags return early and are never pushed.
					stateInfo.TagsData[0].Key = String.Format("{0};{1}", TagKey.FormatTagName(evTag.Name.ValueString), info.Index).ToUpper();
				}
				else if (info.Tag is DynamicVector)
				{
					stateInfo.TagsData[0].Key = String.Format("{0};{1}", TagKey.FormatTagName(TagManager.GetVectorFullName((DynamicVector)info.Tag)), info.Index).ToUpper();
				}
				else
				{
					// Any other tag kind gets an empty key, so the register lookup below finds
					// watchers only if an empty key was registered.
					stateInfo.TagsData[0].Key = "";
				}

				stateInfo.TagsData[0].Type = (int)info.Type;

				bool goodQuality = true;
				// The quality check applies only to index 0, and only when the tag does not show
				// values on bad quality.
				if (info.Index == 0)
				{
					// If it has a quality != good and no value on bad quality, hide the value
					if (evTag != null && !evTag.ValueOnBadQuality.ValueBool)
					{
						ITagProperty quality = evTag.Quality;
						if (quality != null && quality.ValueInt != 192)
						{
							goodQuality = false;
						}
					}
				}

				if (!goodQuality)
				{
					// The placeholder is sent instead of the real value.
					stateInfo.TagsData[0].Value = "----";
				}
				else if (info.Type == EnumTagType.Float)
				{
					// A comma decimal such as "3,14" is sent as "3.14".
					if (info.ValueString.Contains(','))
					{
						stateInfo.TagsData[0].Value = info.ValueString.Replace(',', '.');
					}
					else
					{
						stateInfo.TagsData[0].Value = info.ValueString;
					}
				}
				else if (info.Type == EnumTagType.String)
				{
					// String values get a trailing '#', so "abc" is sent as "abc#".
					stateInfo.TagsData[0].Value = Convert.ToString(info.Value)+ "#";
				}
				else if (info.Type == EnumTagType.DATE_AND_TIME)
				{
					DateTime fecha = (DateTime)info.Value;

					CultureInfo culture;
					string dateTimeFormat = ProjectSettings.ProjectSettingsHandler.DateTimeFormatWithSeparator;
					// The check looks at the combined format, but the value is formatted with
					// DateFormat + " " + TimeFormat. An AM/PM "tt" pattern selects the invariant
					// culture; otherwise the current thread's culture is used, which the
					// constructor may have customised.
					if (dateTimeFormat.IndexOf("tt", 0, dateTimeFormat.Length) == -1)
					{
						culture = System.Threading.Thread.CurrentThread.CurrentCulture;
					}
					else
					{
						culture = CultureInfo.InvariantCulture;
					}

					stateInfo.TagsData[0].Value = "\"" + fecha.ToString(ProjectSettings.ProjectSettingsHandler.DateFormat + " " + ProjectSettings.ProjectSettingsHandler.TimeFormat, culture) + "\"";

				}
				else
				{
					stateInfo.TagsData[0].Value = ((object)info.Value).ToString();
				}

				// Backslashes become forward slashes, so register keys must use '/' to be matched.
				if (stateInfo.TagsData[0].Key.Contains("\\")) {
					stateInfo.TagsData[0].Key = stateInfo.TagsData[0].Key.Replace("\\", "/");
				}

				stateInfo.Action = 0;

				if (stateInfo.TagsData == null || stateInfo.TagsData.Count() <= 0)
				{
					return false;
				}

				// Viewer ids that are no longer in _webViewer are skipped. Each remaining viewer
				// gets its own clone of the item, added under the lock on its Items.
				foreach (ChangedItemWithType changedItem in stateInfo.TagsData)
				{
					if (!_screenRegister.ContainsKey(changedItem.Key))
					{
						continue;
					}

					foreach (string viewerId in _screenRegister[changedItem.Key])
					{
						if (!_webViewer.ContainsKey(viewerId))
						{
							continue;
						}

						WebViewer viewer = _webViewer[viewerId];
						ChangedItemWithType itemWithType = changedItem.Clone() as ChangedItemWithType;

						lock (viewer.Items)
						{
							viewer.AddItemForUpdate(itemWithType);
						}
					}
				}
			}
			finally
			{
				if (lockWasTaken) Monitor.Exit(_webViewer);
			}

			// The method returns false whether or not any viewer received the update.
			return false;
		}

		public static bool CanAddNewViewer(HttpRequest request)
		{
			string ip = GetClientIp(request);
			return LicenseInfo.CanAddNewViewer(ip);
		}

		/// <summary>
		/// For an existing viewer, only screenPath + docName is added to Screens, and only if
		/// absent; its counters and versions are left alone. A new viewer records
		/// TagManager.SavedVersion under docName before it is published under the lock.
		/// </summary>
		public static void TryAddViewer(string pageGuid, string docName,string screenPath)
		{
			WebViewer webViewer;

			if (_webViewer.TryGetValue(pageGuid, out webViewer))
			{
				if (!webViewer.Screens.Contains(screenPath + docName))
				{
					webViewer.Screens.Add(screenPath + docName);
				}
				return;
			}

			webViewer = new WebViewer();
			webViewer.IncrementCount();
			webViewer.IncrementCount(docName);

			webViewer.Id = pageGuid;

			webViewer.TagManagerVersion.Add(docName, TagManager.SavedVersion);

			webViewer.Screens.Add(screenPath + docName);

			lock (_webViewer)
			{
                _webViewer.Add(pageGuid, webViewer);
            }
		}

		/// <summary>
		/// A viewer created here has only its id and one count increment, with no screens or
		/// TagManager version. Without add, an unknown id returns null.
		/// </summary>
		public static WebViewer GetWebViewer(string pageGuid, bool add)
		{
			if (_webViewer.ContainsKey(pageGuid))
			{
				return _webViewer[pageGuid];
			}
			else if (add)
			{
				WebViewer viewer = new WebViewer();
				viewer.IncrementCount();

				viewer.Id = pageGuid;

				lock(_webViewer)
				{
                    _webViewer.Add(pageGuid, viewer);
                }

				return viewer;
			}

			return null;
		}

		public static void Unsubscribe(string pageGuid)
		{
			if (!_webViewer.ContainsKey(pageGuid))
			{
				return;
			}
			var viewer = _webViewer[pageGuid];


			//Unsubscribe items
			try
			{
				while (viewer.PropertyIndexes.Count > 0)
				{
					// Each index is removed before it is processed. An exception ends the whole
					// loop through the empty catch, and the viewer is still removed from
					// _webViewer below.
					string currentViewerProp = viewer.PropertyIndexes.ElementAt(0);
					string cleanTagPropertyName = currentViewerProp;

					viewer.PropertyIndexes.Remove(cleanTagPropertyName);

					// The registers change under the lock SetEvent reads them with; the tag is
					// released after it, as SetEvent runs under the tag's event lock.
					IEvent ev = null;
					ITagProperty info = null;
					lock (_webViewer)
					{
					// Here an emptied watcher list stays in _screenRegister, and only _tagRegister
					// loses the key.
					_screenRegister[cleanTagPropertyName].Remove(pageGuid);
                    if (_screenRegister[cleanTagPropertyName].Count == 0)
					{
						ev = _tagRegister[cleanTagPropertyName];
						info = ev.Info as ITagProperty;
						if (info != null)
						{
							_tagRegister.Remove(cleanTagPropertyName);
						}
					}
					}
					if (info != null)
						info.Subscribe(ev, false, false);
				}
			}
			catch
			{

			}

			lock (_webViewer)
			{
				_webViewer.Remove(pageGuid);
			}
		}


		/// <summary>
		/// Each name is passed through TagManager.FormatName, loses its first character and is
		/// upper-cased to form the register key. Unknown keys are skipped. When the last watcher
		/// leaves, the subscription is released and both register entries are removed. Any
		/// exception stops the remaining names silently.
		/// </summary>
		public static void UnsubscribeProperties(string pageGuid, string[] tags)
		{
			if (!_webViewer.ContainsKey(pageGuid))
			{
				return;
			}

			try
			{
				for (int i = 0; i < tags.Length; i++)
				{

					string tag = tags[i];
					string cleanTagPropertyName = TagManager.FormatName(tag).Substring(1).ToUpper();

					if (!_screenRegister.ContainsKey(cleanTagPropertyName)) continue;

					_screenRegister[cleanTagPropertyName].Remove(pageGuid);

					if (_screenRegister[cleanTagPropertyName].Count == 0)
					{
						IEvent ev = _tagRegister[cleanTagPropertyName];
						ITagProperty info = ev.Info as ITagProperty;

						if (info != null)
						{
							info.Subscribe(ev, false, false);
						}

						_tagRegister.Remove(cleanTagPropertyName);

						_screenRegister.Remove(cleanTagPropertyName);
					}
				}
			}
			catch { }
		}

		public static string GetClientIp(HttpRequest request)
		{
            IPAddress remoteIpAddress;
			string ip;
			

			remoteIpAddress = request.HttpContext.Connection.RemoteIpAddress;

			// The forwarded address is only taken over from a proxy running on this host
			if (remoteIpAddress != null && IPAddress.IsLoopback(remoteIpAddress)
				&& request.Headers.TryGetValue("X-Forwarded-For", out var forwardedFor))
			{
				ip = forwardedFor.ToString();
				string[] hops = ip.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
				if (hops.Length > 0 && IPAddress.TryParse(hops[hops.Length - 1], out IPAddress forwardedAddress))
				{
					remoteIpAddress = forwardedAddress;
				}
			}

			// Both IPv4 and IPv6 loopback are reported as "localhost".
			if (remoteIpAddress.ToString() == "127.0.0.1")
			{
				return "localhost";
			}
			else if (remoteIpAddress.ToString() == "::1")
			{
				return "localhost";
			}

			return remoteIpAddress.ToString();
		}

		/// <summary>
		/// Unlike GetWebViewer, this never creates a viewer. A null or unknown id gives null.
		/// </summary>
		public static WebViewer getCurrentWebViewer(string pageGuid)
		{
			if (pageGuid == null)
				return null;
			else if (IdToViewer.ContainsKey(pageGuid))
				return IdToViewer[pageGuid];
			else return null;
		}
	}
}
