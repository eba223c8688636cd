/*
 * Brings one channel's OPC UA client connection in line with whether its document is enabled. When
 * the document is disabled, the shared client is disconnected and removed if it serves at most one
 * document; otherwise only this document's items are unsubscribed. When enabled, the channel is
 * first claimed in the engine's in-progress name list. The code then either attaches the
 * document's items to the channel's existing client or builds a new client, stores it for the
 * channel and subscribes its items. The claim is released on every path after it is taken.
 */
namespace OPCUAClientEngine {
	using Kernel.Engine;
	using System;
	using Kernel.Tag;
	using Editors;
	using Kernel.Helpers.Drivers;
	using System.Threading;
	using System.Linq;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using OPCUAClientEditor;
	using LibUA.Core;
	using LibUA;
	using ConfigSuite;
	using Kernel;

	public partial class OPCUAClientEngine : AbstractEngine {

		private sealed partial class ConnectionStateMachine {

			internal void SyncChannelConnection() {
				List<string> tmp = null;
				List<OPCUAItem> tags = null;
				SVClientUaWrapper opcuaClient = null;
				string channel;
				List<OPCUAItem> it;
				Dictionary<ITag, string> dictTagsToAddToClient;
				int i = 0;

				// Without a document there is no channel to sync.
				if(Document == null) {
					return;
				}

				Document.EnableChanged();
				channel = Document.GetChannelName(false);

				// Calls that lock this same channel string instance run one at a time.
				lock(channel)
				{
					if(!Document.EvaluateEnable()) {
						if(!Engine.clientWrappers.ContainsKey(channel)) {
							Engine.UpdateChannelStatus(channel, null, -2, 0);
							return;
						}

						lock(Engine.clientWrappers)
						{
							opcuaClient = Engine.clientWrappers[channel];
							// A client holding one document or fewer serves only this one, so it
							// is dropped whole rather than trimmed.
							if(opcuaClient.GetNumberOfDocuments() <= 1) {
								opcuaClient.Disconnect();
								Engine.clientWrappers.Remove(channel);
								Engine.UpdateChannelStatus(channel, null, -2, 0);
								return;
							}

							if(!Engine.itemsByGroup.TryGetValue(Document.FullNameDocument, out tags)) {
								return;
							}

							// Other documents still share the client, so status -2 is reported
							// only if none of them is enabled.
							if(!Engine.HasEnabledDocument(opcuaClient)) {
								Engine.UpdateChannelStatus(channel, null, -2, 0);
							}

							Engine.UpdateStatusTags(opcuaClient, Document, false);

							it = new List<OPCUAItem>(tags);
							// Iterates a copy, and swallows each tag's failure so one bad item
							// does not stop the rest from being unsubscribed.
							foreach(OPCUAItem tag in it) {
								try {
									tag.Subscribe(Engine, Document, false);
									tag.UnsubscribeChild();
									opcuaClient.DeleteMonitoredItems(tag.Tag);
								}
								catch {
								}
							}
						}
						return;
					}

					if(Engine.configuredNames == null) {
						Engine.configuredNames = new List<string>();
					}

					// Waits up to five seconds, as five 1 s sleeps, for another sync of this
					// channel to release its claim.
					while(Engine.configuredNames.Contains(channel) && i < 5) {
						//sleeping for 1 s
						Thread.Sleep(1000);
						i++;
					}

					tmp = Engine.configuredNames;
					lock(tmp)
					{
						// Rechecked under the lock; if the channel is still claimed after waiting,
						// this call gives up.
						if(Engine.configuredNames.Contains(channel)) {
							return;
						}
						Engine.configuredNames.Add(channel);
					}

					if(Engine.clientWrappers.ContainsKey(channel)) {
						opcuaClient = Engine.clientWrappers[channel];
						try {
							Engine.UpdateStatusTags(opcuaClient, Document, true);

							tags = null;
							// On the document's first enable, it is registered and its
							// subscription is created, then the lookup is repeated.
							if(!Engine.itemsByGroup.TryGetValue(Document.FullNameDocument, out tags)) {
								Engine.RegisterDocument(Document);
								opcuaClient.AddSubscription(Document.FullNameDocument);
							}

							if(!Engine.itemsByGroup.TryGetValue(Document.FullNameDocument, out tags)) {
								return;
							}

							it = new List<OPCUAItem>(tags);
							dictTagsToAddToClient = new Dictionary<ITag, string>();
							foreach(OPCUAItem tag in it) {
								tag.Subscribe(Engine, Document, true);
								// For a tag that appears twice, the item name of the last
								// occurrence wins.
								if(dictTagsToAddToClient.ContainsKey(tag.Tag))
									dictTagsToAddToClient[tag.Tag] = tag.ItemName;
								else
									dictTagsToAddToClient.Add(tag.Tag, tag.ItemName);
							}

							opcuaClient.AddSubscription(Document.FullNameDocument);
							opcuaClient.AddTagsMonitored(dictTagsToAddToClient.Keys.ToList());
							opcuaClient.AddMonitoredItems(dictTagsToAddToClient, Document.FullNameDocument);
						}
						catch {
						}
						finally {
							// Reports 0 when the client is connected and -1 otherwise, and
							// releases the claim even if attaching threw.
							Engine.UpdateChannelStatus(channel, null, opcuaClient.IsConnected() ? 0 : -1, 0);
							Engine.configuredNames.Remove(channel);
						}
						return;
					}

					OPCUADocument linkedDoc = Document;
					try {
						DriverStatus da;
						Engine.driverStatuses.TryGetValue(channel, out da);
						opcuaClient = new SVClientUaWrapper(linkedDoc.Target, linkedDoc.Port, linkedDoc.ServerName, 120, linkedDoc.IsAnonymous, linkedDoc.Username, linkedDoc.Password, linkedDoc.SecurityMode, linkedDoc.SecurityPolicy, true, linkedDoc.FullNameDocument, Engine, da);

						// Enable is checked again after the client is built; returning here still
						// releases the claim in the finally block.
						if(!linkedDoc.EvaluateEnable()) {
							Engine.UpDateStatusPLCTag(linkedDoc, -2, 0);
							return;
						}

						opcuaClient.UpdateSubscriptionSettings(
								linkedDoc.SubscriptionProperties.PublishingInterval,
								linkedDoc.SubscriptionProperties.MaxNotificationPerPublish,
								linkedDoc.SubscriptionProperties.Priority,
								linkedDoc.SubscriptionProperties.SamplingInterval,
								linkedDoc.SubscriptionProperties.QueueSize,
								linkedDoc.SubscriptionProperties.DiscardOldest);

						lock(Engine.clientWrappers)
						{
							// Replaces any wrapper stored for this channel in the meantime.
							if(Engine.clientWrappers.ContainsKey(channel)) {
								Engine.clientWrappers.Remove(channel);
							}
							Engine.clientWrappers.Add(channel, opcuaClient);
						}

						Engine.RegisterDocument(linkedDoc);
						Engine.SubscribeClientItems(opcuaClient);
					}
					catch {
					}
					finally {
						tmp = Engine.configuredNames;
						lock(tmp)
						{
							Engine.configuredNames.Remove(channel);
						}
					}
				}
			}
		}
	}
}
