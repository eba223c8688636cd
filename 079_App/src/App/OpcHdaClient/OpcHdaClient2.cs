/*
 * Keeps a connection to an OPC HDA server alive through an OpcHdaDllHelper and passes historical
 * read, insert-or-replace and handle lookups on to it. Subscribe connects and registers a
 * data-change callback, and on its first call it starts a timer that checks the connection and
 * resubscribes whenever it is down. Each read or write first checks that the helper exists and is
 * connected, and returns -1 with null outputs if it is not. Release stops the timer and disposes
 * the helper, after which every guarded call returns -1 or false.
 */
using System;
using System.Reflection;
using System.Threading;
using Kernel.Helpers;
using Kernel.Messages;
using OPCHDAClientEditor;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace App.OpcHdaClient
{
	internal class OpcHdaClient2
	{
		/// <summary>
		/// Created only by the first Subscribe and cleared by Release, so while it is set Subscribe
		/// does not start a second timer.
		/// </summary>
		private object reconnectTimer;
		private object host;
		private object serverName;
		private object helper;

		public OpcHdaClient2(string host, string serverName)
		{
			this.host = host;
			this.serverName = serverName;
			helper = new OpcHdaDllHelper();
		}

		public void Subscribe(MethodInfo callback, object target)
		{
			string error;
			object[] state;
			bool lockTaken;
			OpcHdaDllHelper o;
			try
			{
				o = (OpcHdaDllHelper)helper;
				lockTaken = false;
				try
				{
					// Locking on the helper keeps Subscribe calls from callers and from timer
					// ticks from overlapping, so connect attempts never run side by side and the
					// timer check stays consistent.
					Monitor.Enter(o, ref lockTaken);
					if (reconnectTimer == null)
					{
						state = new object[] { callback, target };
						// The first tick comes 1000 ms later and then one every 15000 ms. The
						// state array holds the callback and target of this first call only, so a
						// later Subscribe with a different callback does not change what the timer
						// resubscribes with.
						reconnectTimer = new Timer(new TimerCallback(OnReconnectTimer), state, 1000, 15000);
					}
					error = (helper as OpcHdaDllHelper).Connect((string)serverName, (string)host);
					// A null or empty error string counts as success, and only then is the
					// callback registered. A failure is only logged, and the next timer tick tries
					// again.
					if (string.IsNullOrEmpty(error))
						(helper as OpcHdaDllHelper).RegisterDataChanged(callback, target);
					else
						RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.OPCHDA,
							string.Format(ConfigSuite.Internationalization.StringTable.OPCHDAEditor_BrowseItemError, error));
				}
				finally
				{
					if (lockTaken)
						Monitor.Exit(o);
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged and not rethrown, so a timer tick that calls Subscribe
				// does not fail.
				RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.OPCHDA, ex);
			}
		}

		public int GetItemHandles2(string[] itemIds, int[] clientHandles, out int[] serverHandles, out int[] errors)
		{
			// Same guard as the methods below: the helper's result is returned as it comes, and -1
			// means there was no usable connection.
			if (helper != null && (helper as OpcHdaDllHelper).IsConnected())
				return (helper as OpcHdaDllHelper).GetItemHandles(itemIds, clientHandles, out serverHandles, out errors);
			serverHandles = null;
			errors = null;
			return -1;
		}
		public int ReadRawValues(DateTime? start, DateTime? end, int maxValues, bool includeBounds, int[] serverHandles, out object[] values, out int[] errors)
		{
			if (helper != null && (helper as OpcHdaDllHelper).IsConnected())
				return (helper as OpcHdaDllHelper).ReadRaw(start, end, maxValues, includeBounds, serverHandles, out values, out errors);
			values = null;
			errors = null;
			return -1;
		}

		public int ReadRawItems(int transactionId, DateTime? start, DateTime? end, int maxValues, bool includeBounds, int[] serverHandles, out int cancelId, out int[] errors)
		{
			if (helper != null && (helper as OpcHdaDllHelper).IsConnected())
				return (helper as OpcHdaDllHelper).ReadRaw(transactionId, start, end, maxValues, includeBounds, serverHandles, out cancelId, out errors);
			cancelId = -1;
			errors = null;
			return -1;
		}

		public int ReadProcessedValues(DateTime? start, DateTime? end, TimeSpan interval, int[] serverHandles, int[] aggregates, out object[] values, out int[] errors)
		{
			if (helper != null && (helper as OpcHdaDllHelper).IsConnected())
				return (helper as OpcHdaDllHelper).ReadProcessed(start, end, interval, serverHandles, aggregates, out values, out errors);
			values = null;
			errors = null;
			return -1;
		}

		public int ReadProcessedItems(int transactionId, DateTime? start, DateTime? end, TimeSpan interval, int[] serverHandles, int[] aggregates, out int cancelId, out int[] errors)
		{
			if (helper != null && (helper as OpcHdaDllHelper).IsConnected())
				return (helper as OpcHdaDllHelper).ReadProcessed(transactionId, start, end, interval, serverHandles, aggregates, out cancelId, out errors);
			cancelId = -1;
			errors = null;
			return -1;
		}

		public int InsertOrReplaceValues(int[] serverHandles, DateTime[] timestamps, object[] values, int[] qualities, out int[] errors)
		{
			if (helper != null && (helper as OpcHdaDllHelper).IsConnected())
				return (helper as OpcHdaDllHelper).InsertReplace(serverHandles, timestamps, values, qualities, out errors);
			errors = null;
			return -1;
		}

		public int InsertOrReplaceItems(int transactionId, int[] serverHandles, DateTime[] timestamps, object[] values, int[] qualities, out int cancelId, out int[] errors)
		{
			if (helper != null && (helper as OpcHdaDllHelper).IsConnected())
				return (helper as OpcHdaDllHelper).InsertReplace(transactionId, serverHandles, timestamps, values, qualities, out cancelId, out errors);
			cancelId = -1;
			errors = null;
			return -1;
		}

		/// <summary>
		/// Only the helper's existence is checked here, not the connection.
		/// </summary>
		public int GetAggregateIndex(string aggregateName)
		{
			if (helper != null)
				return (helper as OpcHdaDllHelper).GetAggregatesIndex(aggregateName);
			return -1;
		}

		public void Disconnect2()
		{
			// Does nothing when the helper is missing or already disconnected.
			if (helper != null && (helper as OpcHdaDllHelper).IsConnected())
			{
				(helper as OpcHdaDllHelper).Disconnect();
				(helper as OpcHdaDllHelper).UnregisterDataChanged();
			}
		}

		public void EnsureSubscribed(MethodInfo callback, object target)
		{
			// Does nothing while connected; otherwise it runs a full Subscribe, which keeps any
			// timer that already exists.
			if ((helper as OpcHdaDllHelper).IsConnected())
				return;

			Subscribe(callback, target);
		}

		public bool IsHelperConnected()
		{
			if (helper != null)
				return (helper as OpcHdaDllHelper).IsConnected();
			return false;
		}

		public void Release()
		{
			// The timer is stopped before the helper is disposed and nulled.
			if (reconnectTimer != null)
			{
				(reconnectTimer as Timer).Dispose();
				reconnectTimer = null;
			}
			host = null;
			serverName = null;
			if (helper != null)
				(helper as OpcHdaDllHelper).Dispose();
			helper = null;
		}

		/// <summary>
		/// Treats an exception from the connection check as a lost connection, then disconnects and
		/// resubscribes with the callback and target stored in the timer state. Each step swallows
		/// its own exceptions so none escapes the timer callback.
		/// </summary>
		private void OnReconnectTimer(object state)
		{
			bool reconnect = false;

			try
			{
				reconnect = !IsHelperConnected();
			}
			catch (Exception)
			{
				reconnect = true;
			}

			if (!reconnect)
				return;

			try
			{
				Disconnect2();
			}
			catch (Exception)
			{
			}

			try
			{
				object[] args = state as object[];
				// Resubscribes only when the state holds at least the callback and target.
				if (args != null && args.Length > 1)
				{
					Subscribe(args[0] as MethodInfo, args[1]);
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
