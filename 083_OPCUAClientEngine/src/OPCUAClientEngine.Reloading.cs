/*
 * Rebuilds the OPC UA client's subscriptions while holding syncLock, so the reload runs as one
 * step. It calls Subscribe(this, false) on every server and closes every open document. It then
 * drops the tags in currentTags, re-subscribes the items of the remaining tags, and admits new
 * tags only if their items subscribe. After that it calls Subscribe(this, true) on each server and
 * reactivates the groups of open documents. Finally it disconnects and discards all clients before
 * calling RebuildChannels.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using LibUA;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using Editors;
using Kernel.Engine;
using Kernel.Tag;
using Kernel.Messages;
using Kernel.Helpers;

using OPCUAClientEditor;

using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : AbstractEngine
    {
        protected override void Reloading()
        {
			lock(syncLock)
			{
				// The debug entry is skipped while IsStartingOPCUA is set.
				if(!IsStartingOPCUA)
				{
					RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.OPCUAClientEngine, string.Format(StringTable.ReloadingEngine, "OPC UA Client"));
				}

				lock(servers)
				{
					foreach(OPCUAServer server in this.servers.Values)
					{
						server.Subscribe(this, false);
					}
				}

				lock(documents)
				{
					foreach(OPCUADocument doc in documents.Values)
					{
						doc.Close();
					}
				}

				if(cancellationSource == null)
				{
					cancellationSource = new CancellationTokenSource();
				}

				lock(currentTags)
				{
					// Removing these tags from their items and from tags here keeps them out of
					// the re-subscribe loop below.
					if(currentTags.Count > 0)
					{
						foreach(ITag tag in this.currentTags)
						{
							lock(tags)
							{
								this.RemoveTagFromItems(tag);
								this.tags.Remove(tag);
							}
						}
					}

					this.currentTags.Clear();
				}

				lock(tags)
				{
					for(int i = 0; i < tags.Count; i++)
					{
						// Entries that are not ITag are skipped; each tag's items are removed
						// before being subscribed again.
						ITag tag = tags[i] as ITag;
						if(tag != null)
						{
							this.RemoveTagFromItems(tag);
							this.SubscribeTagItems(tag, tag.CommUri);
						}
					}
				}

				lock(newTags)
				{
					if(newTags.Count > 0)
					{
						foreach(ITag tag in this.newTags)
						{
							// A tag joins tags only when SubscribeTagItems returns true; tags that
							// fail are dropped when newTags is cleared.
							if(this.SubscribeTagItems(tag, tag.CommUri))
							{
								lock(tags)
								{
									this.tags.Add(tag);
								}
							}
						}

						this.newTags.Clear();
					}
				}

				foreach(OPCUAServer server in this.servers.Values)
				{
					try
					{
						server.Subscribe(this, true);
					}
					catch (Exception)
					{
						// A failure on one server only logs a warning, so the loop goes on to the
						// remaining servers.
						RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.OPCUAClientEngine, string.Format(StringTable.OPCDA_ServerNotRegister, server.ServerName, "OPC Client"));
					}
				}

				//reload witn documents open
				lock(documents)
				{
					foreach(OPCUADocument document in documents.Values)
					{
						// Skipping unknown ServerUri values keeps the servers indexer below from
						// throwing KeyNotFoundException.
						if(!servers.ContainsKey(document.ServerUri))
						{
							continue;
						}

						string group = Paths.ReturnCompiledGroupName(document.FullName, this.WatchedDirectory);
						var OPCUAGroup = servers[document.ServerUri].GetGroup(group);
						if(OPCUAGroup != null)
						{
							if(OPCUAGroup.Group != null)
							{
								OPCUAGroup.Group.Active = true;
							}
						}
					}
				}

				foreach(var client in this.clients)
				{
					client.Value.Disconnect();
				}

				this.clients.Clear();
				// RebuildChannels runs after the old clients are disconnected and the map is
				// dropped.
				this.clients = null;
				this.RebuildChannels();

				RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.OPCUAClientEngine, string.Format(StringTable.ReloadedEngine, "OPC UA Client"));
			}
        }
    }
}
