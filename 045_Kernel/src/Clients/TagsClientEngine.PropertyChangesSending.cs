/*
 * Turns queued tag-property change events into ChangedItem records, splits them into size-limited
 * batches and sends them to the tags server through SetTags, using one thread per batch when there
 * is more than one batch. SendPropertyChanges holds a lock on the events list only while building
 * items. It releases the lock before slicing and sending, and disposes the items once sending
 * returns. SendPendingProperties drains pendingItems under their own lock, sends them as
 * subscriptions and applies the server's reply through UpdateDataFromServer. Exceptions on these
 * paths are logged as warnings and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ConfigSuite.ProjectSettings;
using GrpcProto.Protos;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using Kernel.Tag;
using ServiceCommonTypes.Helpers;
using ServiceCommonTypes.Tags;

namespace Kernel.Clients
{
	public partial class TagsClientEngine : Engine.AbstractEngine
	{
		/// <summary>
		/// Returns at once when there are no events or the server is unavailable, so queued events
		/// stay in the list for a later call.
		/// </summary>
		private void SendPropertyChanges()
		{
			List<ChangedItem> toSend = null;
			List<IEvent> toProcess = null;
			List<List<ChangedItem>> parts = null;
			bool lockTaken = false;

			try
			{
				//Empty Space
				if (events.Count < 1)
				{
					return;
				}

				if (IsServerUnavailable())
				{
					return;
				}

				//Protect items until you are done..
				toProcess = events;

				try
				{
					// The lockTaken flag makes the finally block release the monitor only if Enter
					// actually acquired it.
					Monitor.Enter(toProcess, ref lockTaken);
					toSend = new List<ChangedItem>();
					string key;
					ChangedItem ci;

					for (int i = 0; i < events.Count; i++)
					{
						var evt = events[i];
						ci = new ChangedItem();
						ITagProperty tp = null;
						key = "";

						if (evt.Info is ITagProperty)
						{
							tp = (ITagProperty)evt.Info;

							if (tp.Tag is ITag)
							{
								// Takes the second '/'-separated segment of the tag name; a name
								// without a '/' is used whole.
								var nameParts = ((ITag)tp.Tag).Name.ValueString.Split('/');
								// For example, a tag named "PLANT/PUMP1/SPEED" yields the key
								// "PUMP1".
								key = (nameParts.Length > 1 ? nameParts[1] : nameParts[0]).ToUpper();
							}
							else if (tp.Tag is DynamicVector)
							{
								key = TagManager.GetVectorFullName((DynamicVector)tp.Tag).ToUpper();
							}
							else
							{
								key = "";
							}

							ci.PropertyIndex = tp.Index;
						}
						else if (evt.Info is TagKey)
						{
							TagKey tagKey = (TagKey)evt.Info;
							key = tagKey.ToString().ToUpper();

							if (ViewerTagManager.IsViewerTag(key))
							{
								// Viewer tags produce no ChangedItem, yet they are still removed
								// when the list is cleared below.
								continue;
							}

							// When this lookup returns null, the item is still sent, with its key
							// and index but without a value.
							tp = ViewerTagManager.GetTagProperty(tagKey.ToString().ToUpper(), false);
							ci.PropertyIndex = tagKey.PropertyIndex;
						}

						ci.Key = key;

						if (tp != null)
						{
							ci.Value = tp.Value;
						}

						toSend.Add(ci);
						ci = null;
						key = null;
					}

					// Clearing while the lock is still held means each event is turned into an
					// item at most once.
					events.Clear();
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(toProcess);
					}
				}

				parts = new List<List<ChangedItem>>();

				// Runs after the lock is released, so slicing and network calls do not block code
				// that adds events.
				SliceItems(toSend, parts);

				SendPendingPropertiesInt(parts);

				// Once SendPendingPropertiesInt returns, every batch has finished, because the
				// threaded path joins first.
				if (toSend != null)
				{
					for (int i = 0; i < toSend.Count; i++)
					{
						if (toSend[i] != null)
						{
							toSend[i].Dispose();
							toSend[i] = null;
						}
					}

					toSend.Clear();
					toSend = null;
				}

				if (parts != null)
				{
					for (int i = 0; i < parts.Count; i++)
					{
						if (parts[i] == null)
						{
							continue;
						}

						for (int j = 0; j < parts[i].Count; j++)
						{
							if (parts[i][j] != null)
							{
								parts[i][j].Dispose();
								parts[i][j] = null;
							}
						}

						parts[i].Clear();
						parts[i] = null;
					}

					parts.Clear();
					parts = null;
				}
			}
			catch (Exception ex)
			{
				Logger.Log(LogLevel.MessageSeverity.Warning, ex, "TagsClientEngine.SendPropertyChanges");
			}
		}

		/// <summary>
		/// Fills batches greedily up to 1,500,000 by ServiceHelpers.GetObjectSize. For example,
		/// sizes 900000, 700000 and 200000 give [900000] and [700000, 200000]. An empty input
		/// produces no batches.
		/// </summary>
		private void SliceItems(List<ChangedItem> toSend, List<List<ChangedItem>> parts)
		{
			//Slice Items
			int itemIndex = 0;

			while (itemIndex < toSend.Count)
			{
				int currentIndex = 0;
				int currentSize = 0;

				var temp = new List<ChangedItem>();

				while ((currentIndex < 1500000) && (itemIndex < toSend.Count))
				{
					var item = toSend[itemIndex];

					currentSize = ServiceHelpers.GetObjectSize(item);

					// The temp.Count check lets a single oversized item form a batch on its own,
					// so the loop always makes progress.
					if (currentIndex + currentSize >= 1500000 && temp.Count > 0)
					{
						break;
					}

					currentIndex += currentSize;

					temp.Add(item);

					item = null;

					itemIndex++;
				}

				parts.Add(temp);
			}
		}

		private void SendPendingPropertiesInt(List<List<ChangedItem>> parts)
		{
			// With zero batches, nothing is sent. With one batch, it is sent on the calling
			// thread.
			if (parts.Count > 1)
			{
				using (var replyReceiverTread = new ThreadingManager(DoSendProperties, "SendProperties Thread"))
				{
					foreach (var part in parts)
					{
						replyReceiverTread.CreateThread(ApartmentState.MTA, ThreadPriority.Highest, new object[] { part });
					}
					replyReceiverTread.Start();
					// Join blocks until every batch thread has finished.
					replyReceiverTread.Join();
				}
			}
			else
			{
				foreach (var part in parts)
				{
					if (!IsServerUnavailable())
					{
						var request = new SetTagsRequest { Items = { ProtobufConverter.CovertToChangedItemsProto(part.ToArray()) } };
						// The call fails if the server does not answer within 60 seconds.
						var reply = tagsServer.SetTags(request, null, DateTime.UtcNow.AddMilliseconds(60000));
					}
				}
			}
		}

		/// <summary>
		/// obj is the object[] built in SendPendingPropertiesInt, and its first element is the
		/// batch. A failure is logged for this batch only.
		/// </summary>
		private void DoSendProperties(Object obj)
		{
			List<ChangedItem> items = null;
			try
			{
				items = (List<ChangedItem>)(obj as object[])[0];

				// The loop runs at most once because of the break; it only sends while
				// IsServerUnavailable() returns false.
				while (!IsServerUnavailable())
				{
					var request = new SetTagsRequest();
					request.Items.Add(ProtobufConverter.CovertToChangedItemsProto(items.ToArray()));
					var reply = tagsServer.SetTags(request, null, DateTime.UtcNow.AddMilliseconds(60000));
					break;
				}
			}
			catch (Exception ex)
			{
				Logger.Log(LogLevel.MessageSeverity.Warning, ex, "TagsClientEngine.DoSendProperties");
			}
		}

		#region Property Subscription

		private static long GetNextSequenceNumber()
		{
			// Interlocked makes the increment atomic, so concurrent callers each get a distinct
			// value.
			return Interlocked.Increment(ref changedItemsVersion);
		}

		/// <summary>
		/// Sends a request to subscribe to tag changes.
		/// </summary>
		public void SendPendingProperties()
		{
			List<object> csubscribedTagProperties = null;
			List<ChangedItem> toSend = null;
			List<KeyValuePair<string[], byte[]>> subscriptions = null;

			try
			{
				// The lock covers only copying and clearing pendingItems. Each early return exits
				// it explicitly.
				Monitor.Enter(pendingItems);

				if (pendingItems.Count == 0)
				{
					Monitor.Exit(pendingItems);
					return;
				}

				if (IsServerUnavailable())
				{
					Monitor.Exit(pendingItems);
					return;
				}

				//Protect items until you are done..
				csubscribedTagProperties = pendingItems.ToList();

				// Clearing right after the copy means items added later wait for the next call.
				pendingItems.Clear();

				if (changedItemsByVersion == null)
				{
					changedItemsByVersion = new Dictionary<long, List<ChangedItem>>();
				}

				Monitor.Exit(pendingItems);

				toSend = new List<ChangedItem>();

				subscriptions = new List<KeyValuePair<string[], byte[]>>();

				AddObjectToRequestList(csubscribedTagProperties, subscriptions);

				toSend = SendSubscribeProperties(subscriptions);

				csubscribedTagProperties.Clear();
				csubscribedTagProperties = null;

				UpdateDataFromServer(toSend);

				// Forces a generation-2 collection after large replies of more than 1000 items.
				if (toSend.Count > 1000)
				{
					GC.Collect(2);
				}
			}
			catch (Exception ex)
			{
				// The isReloading flag keeps a failure from starting another RestartServers while
				// one is already running.
				if (!isReloading)
				{
					isReloading = true;
					RestartServers();
					isReloading = false;
				}

				Logger.Log(LogLevel.MessageSeverity.Warning, ex, "TagsClientEngine.SendPendingProperties");
				Logger.LogDumpFile(ex, "SendPendingProperties");
			}
		}

		#endregion
	}
}
