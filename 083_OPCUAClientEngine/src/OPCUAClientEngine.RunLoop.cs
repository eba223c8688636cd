/*
 * Starts the OPC UA client engine by rebuilding channels, subscribing each engine tag and then,
 * per client, subscribing its writable documents and forcing reads of their indexed items.
 * Cancellation is checked before each tag and surfaces as OperationCanceledException, which
 * RunLoop swallows. The tags, clients and itemsByNodeAndIndex collections are held under Monitor
 * locks while they are touched.
 */
using ConfigSuite;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;

using LibUA;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using ProjectSettings = ConfigSuite.ProjectSettings;

namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : AbstractEngine
    {
		/// <summary>
		/// Startup pass: registers every engine tag, then subscribes each client's documents. A
		/// cancellation request aborts it quietly; IsStartingOPCUA is cleared either way.
		/// </summary>
		private void RunLoop()
		{
			try
			{
				IsStartingOPCUA = true;
				RebuildChannels();
				var engineTags = TagManager.RetrieveEngineTags(ListenerRule);

				var files = new List<string>();

				for (int i = 0; i < engineTags.Count; i++)
				{
					RefreshCancellationToken();
					ITag tag = engineTags[i] as ITag;
					if (tag != null)
					{
						// Items containing '#' are handed to SubscribeTag and skip the tag list
						// entirely.
						if (tag.CommUri.Item.Contains("#"))
						{
							SubscribeTag(tag, true, tag.CommUri.Item);
							continue;
						}

						// Only tags whose items subscribe successfully are added to the shared
						// tags list.
						if (SubscribeTagItems(tag, tag.CommUri))
						{
							files.Add(tag.CommUri.Item);

							bool lockTaken = false;
							try
							{
								// Passing lockTaken by ref lets the finally block release the lock
								// only if it was actually acquired.
								Monitor.Enter(tags, ref lockTaken);
								tags.Add(tag);
							}
							finally
							{
								if (lockTaken)
									Monitor.Exit(tags);
							}
						}
					}
				}

				bool waitRelease = false;
				try
				{
					Monitor.Enter(clients, ref waitRelease);
					foreach (var client in clients.Values)
						SubscribeClientItems(client);
				}
				finally
				{
					if (waitRelease)
						Monitor.Exit(clients);
				}
				RuntimeLogger.Log(ProjectSettings.LogLevel.MessageSeverity.Info, RuntimeSource.ENG_RUNTIME, string.Format(ConfigSuite.Internationalization.StringTable.StartedEngine, "OPC UA Client"));
			}
			catch (OperationCanceledException)
			{
			}
			finally
			{
				IsStartingOPCUA = false;
			}
			// Clearing the source afterwards, even after cancellation, makes later
			// RefreshCancellationToken calls do nothing.
			cancellationSource = null;
		}

		private void RefreshCancellationToken()
		{
			CancellationToken token;
			// With no source there is nothing to check, so the call never throws.
			if (cancellationSource != null)
			{
				token = cancellationSource.Token;
				if (token.IsCancellationRequested)
				{
					token = cancellationSource.Token;
					token.ThrowIfCancellationRequested();
				}
			}
		}

		private void SubscribeClientItems(SVClientUaWrapper auto)
		{
			bool flag = false;
			List<string> docNames = auto.GetDocName();
			foreach (var str in docNames)
			{
				// Read-only documents are skipped for both monitoring and forced reads.
				if (auto.DocsReadOnly.Contains(str))
					continue;

				if (itemsByNode.ContainsKey(str))
				{
					Dictionary<ITag, string> tagsToMonitor = new Dictionary<ITag, string>();
					// A tag listed twice keeps its last item name, e.g. (T,"a") then (T,"b")
					// leaves T mapped to "b".
					foreach (var item in itemsByNode[str])
					{
						if (tagsToMonitor.ContainsKey(item.Tag))
							tagsToMonitor[item.Tag] = item.ItemName;
						else
							tagsToMonitor.Add(item.Tag, item.ItemName);
					}
					auto.AddTagsMonitored(tagsToMonitor.Keys.ToList());
					auto.Subscribe(tagsToMonitor, str);
					flag = true;
				}

				bool lockTaken = false;
				try
				{
					Monitor.Enter(itemsByNodeAndIndex, ref lockTaken);
					if (itemsByNodeAndIndex.ContainsKey(str))
					{
						// Tags are grouped by index, each tag appearing once per index.
						Dictionary<int, List<ITag>> tagsByIndex = new Dictionary<int, List<ITag>>();
						foreach (KeyValuePair<int, List<OPCUAItem>> pair in itemsByNodeAndIndex[str])
						{
							List<ITag> indexTags;
							if (tagsByIndex.ContainsKey(pair.Key))
							{
								indexTags = tagsByIndex[pair.Key];
							}
							else
							{
								indexTags = new List<ITag>();
								tagsByIndex.Add(pair.Key, indexTags);
							}

							foreach (var opcTag in pair.Value)
							{
								if (!indexTags.Contains(opcTag.Tag))
									indexTags.Add(opcTag.Tag);
							}
						}
						auto.ForceRead(tagsByIndex);
						flag = true;
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(itemsByNodeAndIndex);
					}
				}
			}
			// KeepAlive is sent only if some document was subscribed or force-read.
			if (!flag)
				return;
			auto.KeepAlive();
		}
    }
}
