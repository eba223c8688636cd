/*
 * Reads, tracks and subscribes OPC UA tags and keeps the server session alive. The monitored tag
 * list is kept in step with the client's own list: both are changed together while the wrapper's
 * list is locked. Timer callbacks read the tags, but only one read runs at a time. A separate
 * 10-second timer reads the root folder so the session does not go idle. Logging and status
 * updates are passed on to the runtime logger and the Status object, and a helper browses inverse
 * references to find a node's parent.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Linq;
using System.Collections.Concurrent;
using System.Security.Cryptography.X509Certificates;

using LibUA;
using LibUA.Core;

using ConfigSuite;
using Kernel;
using Kernel.Tag;
using Kernel.Helpers;
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using ConfigSuite.Internationalization;
using Logger = Kernel.Helpers.Logger;

namespace LibUA
{
	public partial class SVClientUaWrapper
	{
		/// <summary>
		/// Timer-style callback whose state is the tag list to read. When the server is
		/// disconnected, each tag is marked NotConnected and a warning is logged instead of
		/// reading.
		/// </summary>
		private void ReadTagValues(object state)
		{
			
			Dictionary<ITag, string> lTagsRead = null;

			if (!CheckClient ())
				return;

			if (!uaClient.IsConnected)
			{
				List<ITag> lTagsOffline = state as List<ITag>;

				if (lTagsOffline == null)
					return;

				string sServerPath = uaClient.Target + (string.IsNullOrEmpty (uaClient.Path) ? "" : "/" + uaClient.Path);

				foreach (ITag tag in lTagsOffline)
				{
					tag.Quality.Value = (int)EnumQuality.NotConnected;
					string errorMsg = string.Format (StringTable.OPCUAClient_Read_Error, "Server is not connected", sServerPath, tag.CommUri.Item);
					RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, errorMsg);
				}
				return;
			}

			// Is the last read still running?
			if (!Monitor.TryEnter (this))
			{
				if (uaClient == null)
					return;

				string sRootPath = uaClient.Target + (string.IsNullOrEmpty (uaClient.Path) ? "" : "/" + uaClient.Path);

				string warnMsg = string.Format( "Force read of '{0}' skipped because it does not finish last attempt", sRootPath);
				RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, warnMsg);
				return;
			}

			try
			{

				List<ITag> lTags = state as List<ITag>;

				// Returning here still runs the finally block, which releases the lock taken
				// above.
				if (lTags == null)
					return;

				// Keyed by tag, so duplicates in the input are read once. For example, [A, B, A]
				// gives two entries, each mapped to its item address.
				lTagsRead = new Dictionary<ITag, string> ();
				foreach (ITag tag in lTags)
				{
					if (!lTagsRead.ContainsKey (tag))
						lTagsRead.Add (tag, tag.CommUri.Item);
				}

				ReadAll(lTagsRead);

			}
			catch 
			{

			} 
			finally 
			{
				Monitor.Exit (this);
			}

		}

		public void AddTagsMonitored(List<ITag> tags)
		{
			if (uaClient != null)
			{
				try 
				{
					// Both lists change under the same lock so they stay in step, and a tag added
					// twice appears twice in each.
					lock(lTagsMonitored)
					{
						foreach (ITag tag in tags)
						{
							lTagsMonitored.Add (tag);
							uaClient.lTagsMonitored.Add (tag);
						}
					}
				} 
				catch 
				{

				}
			}
		}

		public void RemoveTagMonitored(ITag tag)
		{
			// The list is copied into a local, so the same object that was locked is the one
			// released even if the field is later reassigned.
			List<ITag> lTags = lTagsMonitored;
			bool lockTaken = false;
			try 
			{
				Monitor.Enter (lTags, ref lockTaken);
				// Remove takes out only one occurrence, so it repeats until the tag is gone from
				// both lists.
				while (lTagsMonitored.Contains (tag)) 
				{
					lTagsMonitored.Remove (tag);
				}
				while (uaClient.lTagsMonitored.Contains (tag)) 
				{
					uaClient.lTagsMonitored.Remove (tag);
				}
			} 
			finally 
			{
				if (lockTaken) 
				{
					Monitor.Exit (lTags);
				} 
			}
		}


		/// <summary>
		/// My monitoring single mode is registering and remaining the value update actived
		/// </summary>
		/// <param name="items">Items.</param>
		/// <param name="docName">Document name.</param>
		public void AddMonitoredItems(Dictionary<ITag, string> items, string docName)
		{
			// Callers add the items to the monitored list first, so the handle is the index where
			// the new block starts. For example, 10 monitored tags with 3 new items gives handle
			// 7.
			uint handle = (uint) lTagsMonitored.Count() - (uint) items.Count() ;
			CreateSubscription(handle, items, docName);
		}
	    public void DeleteMonitoredItems(ITag tag) 
		{
			var tagDelte = tag;
			if (tagDelte != null) 
			{
				if (monitoredItems == null)
					return;

				// Matches by tag name, and only the first matching entry's monitor id is deleted
				// from its own subscription. The server's per-item results are not checked.
				var tagmonitored = monitoredItems.FirstOrDefault(e => e.Tag.Name == tagDelte.Name);
				if (tagmonitored != null) 
				{
					uint subscriptionId = tagmonitored.SubscriptionId;
					uint[] handle = new uint[]
						{ tagmonitored.MonitorIds};
					uint[] results;
                    uaClient.DeleteMonitoredItems(subscriptionId, handle, out results);
				}
			}
     	}
		
		
		
		/// <summary>
		/// Removes the tags from the monitored.
		/// </summary>
		/// <param name="tags">Tags.</param>
		public void RemoveTagsMonitored(List<ITag> tags)
		{
			if (uaClient == null)
				return;

			try 
			{
				lock(lTagsMonitored)
				{
					foreach (ITag tag in tags)
					{
						while (lTagsMonitored.Contains (tag)) 
						{
							lTagsMonitored.Remove (tag);
						}
						while (uaClient.lTagsMonitored.Contains (tag)) 
						{
							uaClient.lTagsMonitored.Remove (tag);
						}
					}
				}
			} 
			catch 
			{

			}

		}
		
	 
		#region[PONTO DE VERIFICAÇÃO DE COMUNICAÇÃO]
		
		/// <summary>
		/// Keeps the session alive by starting a timer that periodically
		/// reads the server's root folder.
		/// </summary>
		public void KeepAlive()
		{
			// A second call keeps the existing timer, so only one keep-alive timer runs.
			if (PollTimer != null) 
			{
				return;
			}

			// First fires after 10 s, then every 10 s.
			PollTimer = new Timer (KeepAliveCallback, null,  10000,10000);
		}
		
		
		/// <summary>
		/// Reads the root folder of the server when the client is connected
		/// </summary>
		/// <param name="state">Timer state (not used)</param>
		private void KeepAliveCallback(object state)
		{

		    try
		    {
		        // Checar conexão
                if (uaClient != null)
		        {
                    NodeId root = new NodeId(UAConst.RootFolder);

                    // The value read is thrown away, since only the request matters. Errors are
                    // swallowed so a failing read never stops the timer thread.
                    if (uaClient.IsConnected && root != null)
		                uaClient.Read(new ReadValueId[] { new ReadValueId(root, NodeAttribute.Value, null, default(QualifiedName)) }, out DataValue[] result);
		        }

		    }
		    catch
		    {
		        // ignored
		    }
        }

        /// <summary>
        /// Track the Tags's Quality in use
        /// </summary>
        /// <param name="idCfg">Identifier cfg</param>
        /// <param name="docRowId">Document row identifier</param>
        /// <param name="tagName">Tag name</param>
        private void UpdateDriverStatusByDocName(int idCfg, int docRowId, string tagName)
        {
            Status?.UpdateStatusTagByDocFullNameDocument(idCfg, docRowId, tagName);
        }

        /// <summary>
        /// Track the Tags's Quality in use
        /// </summary>
        /// <param name="idCfg">Identifier cfg</param>
        /// <param name="driverRowId">Driver row identifier</param>
        /// <param name="document">Document</param>
        private void UpdateDriverStatusTag(int idCfg, int driverRowId, IDriverAsDeviceDocument document = null)
        {

            if (Status == null)
                return;

            Status.UpdateStatusTag(idCfg, driverRowId, document);

        }


        #endregion[PONTO DE VERIFICAÇÃO DE COMUNICAÇÃO]

        public void LogMessage(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity messageSeverity, string message)
        {
            // At runtime every severity goes to the runtime log. Otherwise only errors reach the
            // general logger, and other severities are dropped.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                RuntimeLogger.Log(messageSeverity, RuntimeSource.Driver, message);
                return;
            }

            if (messageSeverity == ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error)
                Logger.Log(messageSeverity, message);
        }

        public NodeId GetParentNode(NodeId methodId)
        {
            if (methodId == null)
                return null;

            if (uaClient == null || !uaClient.IsConnected)
                return null;

            BrowseResult[] results;
            // Browses inverse references with 1 as the reference limit. The parent is taken as the
            // first reference the server returns.
            uaClient.Browse(new BrowseDescription[]
                {
                    new BrowseDescription(methodId, BrowseDirection.Inverse, NodeId.Zero, false, uint.MaxValue, BrowseResultMask.All)
                }, 1u, out results);

            // Null is returned for no method id, no connection, or an empty browse result, so
            // callers must check for null.
            if (results == null || results.Length == 0)
                return null;

            BrowseResult result = results[0];
            if (result.Refs == null || result.Refs.Length == 0)
                return null;

            return result.Refs[0].TargetId;
        }
    }
}
