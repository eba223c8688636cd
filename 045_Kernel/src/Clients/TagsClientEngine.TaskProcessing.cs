/*
 * Runs one part of the tags client engine: a periodic task step that runs servers and then sends
 * pending properties, an event step that moves queued incoming events into the engine's event
 * list, and blocking gRPC calls to the tags server. Each remote call first checks
 * IsServerUnavailable and then sends its request with a deadline 60000 ms after the current UTC
 * time. When a call fails, it returns a fallback value (-1, null or emptyResult) or simply
 * returns. The event step shares _receivedEvents and events with other threads through locks, and
 * it ends by calling SendPropertyChanges.
 */
using System;
using ConfigSuite.ProjectSettings;
using ConfigSuite.ProjectSettings.LogLevel;
using Google.Protobuf.Collections;
using GrpcProto.Protos;
using Grpc.Core;
using Kernel.Engine;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Kernel.Messages;
using Kernel.Tag;
using ServiceCommonTypes.Tags;

namespace Kernel.Clients
{
    public partial class TagsClientEngine : AbstractEngine
    {
        public override void ProcessTasks()
        {
            // While a reload is in progress the whole step is skipped, so servers are not run and
            // pending properties are not sent.
            if (isReloading)
                return;

            try
            {
                // Servers run before pending properties are sent. If RunServers throws, the
                // exception is logged and SendPendingProperties is not reached until a later call.
                RunServers();

                SendPendingProperties();
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.ProcessTasks");
            }
        }

        public override void ProcessEvents()
        {
            // Events stay queued only when the engine is not running and this engine's name is in
            // the paused list. A pause that does not list this engine lets processing go on. A
            // paused return also skips SendPropertyChanges.
            if (s_ePause != EnginePauseState.Running && s_pausedEngines.Contains(EngineName))
            {
                return;
            }

            // Count is read outside the lock, and each pass takes one event under the lock, so
            // producers are blocked only briefly. The loop ends when the queue is empty.
            while (_receivedEvents.Count > 0)
            {
                try
                {
                    IEvent evt = null;
                    // Locking on a local copy means the lock and the removal use the same list
                    // object, even if the field is assigned again meanwhile.
                    var receivedEvents = _receivedEvents;
                    lock (receivedEvents)
                    {
                        evt = receivedEvents.First.Value;
                        receivedEvents.RemoveFirst();
                    }
                    if (evt != null)
                    {
                        evt.Clear();

                        // Events that came from this engine are dropped after Clear, so the engine
                        // does not add its own events back to its event list.
                        if (evt.From != null && evt.From.Engine == this)
                        {
                            continue;
                        }

                        var lockingEvents = events;
                        bool lockAcquired = false;
                        try
                        {
                            // Passing the flag by ref lets the finally block release the monitor
                            // only when Enter actually took it.
                            Monitor.Enter(lockingEvents, ref lockAcquired);
                            lockingEvents.Add(evt);
                        }
                        finally
                        {
                            if (lockAcquired)
                            {
                                Monitor.Exit(lockingEvents);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one event is logged with the engine name, and the loop goes on
                    // with the next queued event.
                    RuntimeLogger.Log(MessageSeverity.Error, new MessageData(ex, EngineName));
                }
            }

            // Property changes are sent after every queued event has been handled, on each call
            // that is not paused.
            SendPropertyChanges();
        }

        public void ChangeTagProperty(Dictionary<string, object> properties)
        {
            try
            {
                if (IsServerUnavailable())
                {
                    return;
                }

                var client = tagsServer;
                var msg = new ChangeTagPropertyExRequest();
                msg.Properties.Add(ProtobufConverter.ConvertToMapField(properties));
                // The call blocks until the server replies or 60 seconds pass. A deadline expiry
                // is logged, while other exceptions are caught with no log entry.
                client.ChangeTagPropertyEx(msg, deadline: DateTime.UtcNow.AddMilliseconds(60000));
            }
            catch (RpcException rpce) when (rpce.StatusCode == StatusCode.DeadlineExceeded)
            {
                Logger.Log(MessageSeverity.Error, rpce, "TagsClientEngine.ChangeTagPropertie");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates a dynamic tag in order to add the tag into the vector created.
        /// </summary>
        /// <param name="vectorName">Indicates the vector's name.</param>
        /// <param name="properties">Indicates the properties of the tag.</param>
        /// <param name="canPauseUnpause">It indicates if it is possible or not to pause or unpause the tag.</param>
        /// <param name="canSaveManager">It indicates if it is possible or not to save the manager.</param>
        /// <returns>Returns the index of the tag added.</returns>
        public int AddTagToDynamicVector(string vectorName, Dictionary<string, object> properties = null,
                                         bool canPauseUnpause = true, bool canSaveManager = true)
        {
            int result;
            try
            {
                // Every failure path gives -1: server unavailable, deadline exceeded or any other
                // exception. A negative index therefore means no tag was added.
                if (IsServerUnavailable())
                {
                    return -1;
                }

                var client = tagsServer;
                var msg = new AddTagToDynamicVectorRequest();
                msg.VectorName = vectorName;
                msg.Properties.Add(ProtobufConverter.ConvertToMapField(properties));
                msg.CanPauseUnpause = canPauseUnpause;
                msg.CanSaveManager = canSaveManager;
                result = client.AddTagToDynamicVector(msg, deadline: DateTime.UtcNow.AddMilliseconds(60000)).Index;
            }
            catch (RpcException rpce) when (rpce.StatusCode == StatusCode.DeadlineExceeded)
            {
                Logger.Log(MessageSeverity.Error, rpce, "TagsClientEngine.AddTagToDynamicVector");
                result = -1;
            }
            catch (Exception)
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Removes a manager in the tag server.
        /// </summary>
        /// <param name="name">Indicates the name of the manager.</param>
        /// <param name="udt">It indicates if it is a type of manager or not.</param>
        public void RemoveManager(string name, bool udt)
        {
            try
            {
                if (IsServerUnavailable())
                {
                    return;
                }

                // Any exception here, including a deadline expiry, is logged and not rethrown.
                tagsServer.RemoveManager(new RemoveManagerRequest
                {
                    Name = name,
                    Udt = udt
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.RemoveManager");
            }
        }


        public MultiTagViewerRowConfig[] GetMTVRowConfiguration(string dataSource, string[] columnsPaths)
        {
            MultiTagViewerRowConfig[] result = null;
            MultiTagViewerConfig newConfig;

            if (IsServerUnavailable())
                return null;

            try
            {
                MultiTagViewerConfig config = null;
                var client = tagsServer;
                var msg = new GetMTVRowConfigurationRequest();
                msg.DataSource = dataSource;
                msg.ColumnsPaths.Add(columnsPaths);
                // The first page is requested from index 0. Later pages send the LastIndex that
                // the previous page returned.
                msg.LastIndex = 0;
                config = ProtobufConverter.ConvertMultiTagViewerConfig(client.GetMTVRowConfiguration(msg, deadline: DateTime.UtcNow.AddMilliseconds(60000)).Config);

                if (config != null)
                {
                    // Pages are fetched until the gathered rows reach TotalRows. Example: with
                    // TotalRows 250, a first page of 100 rows, a second page of 100 rows and a
                    // third page of 50 rows, the gathered count grows from 100 to 200 to 250, and
                    // the loop stops after the third request.
                    while (config.RowsConfig.Length < config.TotalRows)
                    {
                        newConfig = null;
                        client = tagsServer;
                        msg = new GetMTVRowConfigurationRequest();
                        msg.DataSource = dataSource;
                        msg.ColumnsPaths.Add(columnsPaths);
                        msg.LastIndex = config.LastIndex;
                        newConfig = ProtobufConverter.ConvertMultiTagViewerConfig(client.GetMTVRowConfiguration(msg, deadline: DateTime.UtcNow.AddMilliseconds(60000)).Config);
                        if (newConfig == null || newConfig.RowsConfig.Length == 0)
                        {
                            // A null or empty page stops the loop early and returns the rows gathered so
                            // far, so the result may be shorter than TotalRows.
                            break;
                        }
                        // The new page's rows are combined with the gathered rows through Add and
                        // assigned back. LastIndex moves forward so that the next request
                        // continues after this page.
                        config.RowsConfig = config.RowsConfig.Add(newConfig.RowsConfig);
                        config.LastIndex = newConfig.LastIndex;
                    }
                    result = config.RowsConfig;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.GetMTVRowConfiguration");
                // Null marks a failure here, as it does when the server is unavailable or the
                // first page converts to null.
                result = null;
            }
            return result;
        }

        public string[] GetMTVColumnsFields(string dataSource, string[] columnsPaths)
        {
            string[] result;

            try
            {
                // An unavailable server and a failed call both return emptyResult, so a caller
                // cannot tell them apart from the return value alone.
                if (IsServerUnavailable())
                    return emptyResult;

                var client = tagsServer;
                var msg = new GetMTVColumnsFieldsRequest();
                msg.DataSource = dataSource;
                msg.ColumnsPaths.Add(columnsPaths);
                // The repeated MtvColumns field is copied into a new string array before it is
                // returned.
                result = client.GetMTVColumnsFields(msg, deadline: DateTime.UtcNow.AddMilliseconds(60000)).MtvColumns.ToArray();
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex, "TagsClientEngine.MTVColumnFields");
                result = emptyResult;
            }
            return result;
        }

    }
}
