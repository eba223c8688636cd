/*
 * Subscribes tags for OPC UA monitoring and converts text to typed values. Subscribe either queues
 * the items while the client is disconnected, marking them CommError, or merges them into
 * TagToDocument and splits them into batches of at most MaxNotificationsPerPublish.
 * CreateSubscription turns each batch into one server subscription plus its monitored items,
 * records the ids on TagMonitoredItem entries and sets tag quality and per-document driver status
 * from the server's answers. ParseValue maps a type name and a string to a boxed .NET value.
 * ForceRead starts one periodic read timer for each requested period.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using LibUA;
using LibUA.Core;

namespace LibUA
{
    public partial class SVClientUaWrapper
    {
        /// <summary>
        /// Subscribes the given items for monitoring on the server
        /// </summary>
        /// <param name="items">Tags with the node ids they are bound to</param>
        /// <param name="documentName">Document the items belong to</param>
        public void Subscribe(Dictionary<ITag, string> items, string documentName = null)
        {
            // Any exception raised while subscribing is caught and logged, so callers never see a
            // failure thrown from this method.
            try
            {
                // While an unsubscribe is pending, the call does nothing, and the items are not
                // queued for later either.
                if (PendingAction == Actions.Unsubscribe) return;

                // A null dictionary is treated as empty, so a connected call still runs the merge
                // below but creates no subscription.
                if (items == null)
                {
                    items = new Dictionary<ITag, string>();
                }

                if (TagToDocument == null)
                {
                    TagToDocument = new Dictionary<ITag, string>();
                }

                // When disconnected, nothing is sent to the server; the items are kept so they can
                // be subscribed later.
                if (!IsConnected())
                {
                    // This replaces any earlier queued set with a copy of this one rather than
                    // adding to it.
                    itemsToSubscribe = new Dictionary<ITag, string>(items);

                    foreach (var item in items.Keys)
                    {
                        item.Quality.Value = (int)TagQualities.CommError;
                    }

                    // With no document name, the status update is repeated once for each entry in
                    // Documents, still passing documentName; with a name, it runs once for that
                    // document.
                    if (documentName == null)
                    {
                        if (Documents != null)
                        {
                            foreach (var node in Documents)
                            {
                                UpdateDriverStatusByDocName(5, 1, documentName);
                            }
                        }
                    }
                    else
                    {
                        UpdateDriverStatusByDocName(5, 1, documentName);
                    }

                    return;
                }

                // The tag count before the merge becomes the first client handle of the first
                // batch, so handles continue after those already in use.
                var len1 = (uint)TagToDocument.Count();

                // ToDictionary throws on a duplicate key, so subscribing a tag already in
                // TagToDocument ends in the catch below, which logs the error. Any batches not yet
                // created are then skipped.
                TagToDocument = TagToDocument.Concat(items).ToDictionary(x => x.Key, x => x.Value);
                var i1 = items.Count;

                // Worked example: with 10 tags already known, 250 new items and
                // MaxNotificationsPerPublish of 100, the batches are positions 0–99, 100–199 and
                // 200–249. Their handles start at 10, 110 and 210, giving 10–109, 110–209 and
                // 210–259.
                for (uint j1 = 0; j1 < i1;)
                {
                    var itemsSubscription = new Dictionary<ITag, string>();
                    // The batch end is capped at the item count, so the last batch may be shorter
                    // than MaxNotificationsPerPublish.
                    var aux = (int)Math.Min(j1 + MaxNotificationsPerPublish, i1);
                    for (var i = (int)j1; i < aux; i++)
                    {
                        // ElementAt walks the dictionary's enumeration order on each call, so
                        // batches follow that order, and items must not change during the loop.
                        var item = items.ElementAt(i);
                        itemsSubscription.Add(item.Key, item.Value);
                        j1++;
                    }

                    CreateSubscription(len1, itemsSubscription, documentName);
                    // The starting handle advances by a full batch size even when the last batch
                    // is short; only the last batch can be short, so no handles overlap.
                    len1 += MaxNotificationsPerPublish;
                }
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.OPCUA_Client, $"Subscription of items failed: {ex.Message}");
            }
        }

        /// <summary>
        /// Creates one server subscription for a batch and requests a monitored item for every
        /// entry whose node id parses; len is the client handle of the batch's first entry. If
        /// uaClient is null, nothing is sent and tag qualities are left as they were.
        /// </summary>
        private void CreateSubscription(uint len, Dictionary<ITag, string> itemsSubscription, string documentName)
        {
            if (uaClient != null)
            {
                // Tags and driver status are only touched after this call returns; a non-Good
                // status skips all monitored items and marks the whole batch Bad in the else
                // branch.
                var nid = uaClient.CreateSubscription(PublishingInterval, MaxNotificationsPerPublish, true, Priority, out var subscriptionId);
                if (nid == StatusCode.Good)
                {
                    if (subscriptionIds == null)
                    {
                        subscriptionIds = new List<uint>();
                    }
                    subscriptionIds.Add(subscriptionId);
                    var createRequests = new List<MonitoredItemCreateRequest>();
                    // Handles are the batch's start handle plus each entry's position in the
                    // batch.
                    var idCounter = len;
                    if (monitoredItems == null)
                    {
                        monitoredItems = new List<TagMonitoredItem>();
                    }
                    foreach (var item in itemsSubscription)
                    {
                        var itemValue = item.Value;
                        var tag = item.Key;
                        // Reuses the TagMonitoredItem already tracked for this tag, so subscribing
                        // a tag again updates its entry instead of adding a second one.
                        var monitor = monitoredItems.FirstOrDefault(x => x.Tag == tag);
                        if (monitor == null)
                        {
                            monitor = new TagMonitoredItem(tag);
                            monitoredItems.Add(monitor);
                        }

                        // While running, no index range is requested. Otherwise GetArrayIndex
                        // takes itemValue by ref and may rewrite the local string before it is
                        // parsed as a node id; the value stored in itemsSubscription stays
                        // unchanged.
                        var arrayIndex = IsRunning ? -1 : TagManager.GetArrayIndex(ref itemValue);
                        var arrayIndexStr = (arrayIndex >= 0
                            ? arrayIndex.ToString()
                            : null); // null if request values for all indexes
                        // A string that does not parse yields null; that entry then gets Bad
                        // quality and driver status code 1, and no request is built for it.
                        var myNodeId = NodeId.TryParse(itemValue);
                        if (myNodeId != null)
                        {
                            // The index text becomes the read's index range, and idCounter becomes
                            // the item's client handle in the monitoring parameters.
                            var mir = new MonitoredItemCreateRequest(new ReadValueId(myNodeId, NodeAttribute.Value, arrayIndexStr, default(QualifiedName)),
                                                                     MonitoringMode.Reporting, new MonitoringParameters(idCounter, SamplingInterval, null, QueueSize, DiscardOldest));
                            // Setting SubscriptionId here is what later ties this monitor to the
                            // results of this subscription's create call.
                            monitor.SubscriptionId = subscriptionId;
                            createRequests.Add(mir);
                            var messageString = $"Subscription created at '{uaClient.Target}' for '{itemValue}'";
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, messageString);
                        }
                        else
                        {
                            var message = string.Format(StringTable.OPCUaClient_Subscribe_Error, itemValue, StringTable.OPCUaClient_InvalidNodeId);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                            item.Key.Quality.Value = (int)TagQualities.Bad;
                            UpdateDriverStatusByDocName(1, 1, documentName);
                        }

                        // The handle advances for invalid node ids too, so every handle stays
                        // equal to the start handle plus the entry's position in the batch.
                        idCounter++;
                    }

                    // Results come back in the same order as createRequests.
                    uaClient.CreateMonitoredItems(subscriptionId, TimestampsToReturn.Both, createRequests.ToArray(), out var results);
                    if (results != null)
                    {
                        // Results are paired by index with this subscription's monitors in
                        // monitoredItems list order, and the count check guards against index
                        // overflow when the two lists differ in length.
                        var monitoredIds = monitoredItems.Where(x => x.SubscriptionId == subscriptionId).ToList();
                        for (var i = 0; i < results.Length; i++)
                        {
                            MonitoredItemCreateResult result = results[i];
                            if (result != null)
                            {
                                if (monitoredIds.Count > i)
                                {
                                    monitoredIds[i].MonitorIds = result.MonitoredItemId;
                                }
                                // A failed result is traced back through the request at the same
                                // index to its node id, and from there to the tag.
                                if (result.StatusCode != StatusCode.Good)
                                {
                                    if (createRequests.Count > i)
                                    {
                                        if (createRequests[i].ItemToMonitor != null)
                                        {
                                            var failed = createRequests[i].ItemToMonitor.NodeId;
                                            if (failed != null)
                                            {
                                                // The tag is found by comparing each entry's bound
                                                // string with the failed node id's text. If no
                                                // string matches, for example because the text
                                                // differs in form, nothing is logged and the quality
                                                // is not changed.
                                                var tagValueFailed =
                                                    itemsSubscription.FirstOrDefault(x =>
                                                                                         x.Value ==
                                                                                         failed.ToString());
                                                if (tagValueFailed.Key != null)
                                                {
                                                    var message = string.Format(StringTable.OPCUaClient_Subscribe_Error, tagValueFailed.Value, result.StatusCode);
                                                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                                                    UpdateDriverStatusByDocName(3, 1, documentName);
                                                    tagValueFailed.Key.Quality.Value = (int)TagQualities.Bad;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Status code 0 is reported once for every result that
                                    // succeeds.
                                    UpdateDriverStatusByDocName(0, 1, documentName);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Every tag in the batch is marked Bad, because none of them can be monitored
                    // without a subscription.
                    foreach (var item in itemsSubscription.Keys)
                    {
                        item.Quality.Value = (int)TagQualities.Bad;
                    }

                    UpdateDriverStatusByDocName(4, 1, documentName);
                    var message = string.Format(StringTable.OpcUA_Subscription_Error, ServerAddress, ServerPort, nid);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                }
            }
        }

        /// <summary>
        /// Parses a string to .Net Standard Type from ua Type
        /// </summary>
        /// <param name="type">ua Type</param>
        /// <param name="value">string value</param>
        /// <returns>The parsed value, or null if parsing failed</returns>
        public object ParseValue(string type, string value)
        {
            string DateTimeFormat;
            object parsed = null;
            try
            {
                // The type name is matched case-insensitively; a null type throws here and ends in
                // the catch, which returns null.
                var t = type.ToLower();
                switch (t)
                {
                    case "long":
                    case "int64":
                        {
                            // Integer parsing uses the current culture. A value outside the type's
                            // range, such as "300" for byte, throws OverflowException and yields
                            // null.
                            parsed = long.Parse(value);
                            break;
                        }
                    case "ulong":
                    case "uint64":
                        {
                            parsed = ulong.Parse(value);
                            break;
                        }
                    case "int":
                    case "integer":
                    case "int32":
                        {
                            parsed = int.Parse(value);
                            break;
                        }
                    case "uint":
                    case "uint32":
                        {
                            parsed = uint.Parse(value);
                            break;
                        }
                    case "short":
                    case "int16":
                        {
                            parsed = short.Parse(value);
                            break;
                        }
                    case "ushort":
                    case "uint16":
                        {
                            parsed = ushort.Parse(value);
                            break;
                        }
                    case "sbyte":
                        {
                            parsed = sbyte.Parse(value);
                            break;
                        }
                    case "byte":
                        {
                            parsed = byte.Parse(value);
                            break;
                        }
                    case "single":
                    case "float":
                        {
                            // NormalizeDecimalSeparator runs first, so the decimal separator is
                            // adjusted before float.Parse reads the text in the current culture.
                            parsed = float.Parse(NormalizeDecimalSeparator(value));
                            break;
                        }
                    case "double":
                        {
                            parsed = double.Parse(NormalizeDecimalSeparator(value));
                            break;
                        }
                    case "string":
                        {
                            // The text is returned as is, including null, without an error being
                            // logged.
                            parsed = value;
                            break;
                        }
                    case "boolean":
                    case "bool":
                        {
                            parsed = bool.Parse(value);
                            break;
                        }
                    case "datetime":
                        {
                            DateTimeFormat = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeFormatWithSeparator;
                            // The text must match the project's date-time format exactly; any
                            // other layout throws and yields null.
                            parsed = DateTime.ParseExact(value, DateTimeFormat, Thread.CurrentThread.CurrentCulture);
                            break;
                        }
                    // An unknown type name is not an error; the original string is returned
                    // unchanged.
                    default:
                        {
                            parsed = value;
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                // Any parse failure, whether bad format, overflow or null input to a numeric
                // parser, is logged with the value, the type and the reason, and the method
                // returns null instead of throwing.
                var errorMessage = string.Format(ConfigSuite.Internationalization.StringTable.OpcUa_Parse_Error, value, type, e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                parsed = null;
            }
            return parsed;
        }

        /// <summary>
        /// Performs force reading operation
        /// </summary>
        /// <param name="items">List of items to be read synchronously classified by tags.</param>
        public void ForceRead(Dictionary<int, List<ITag>> items)
        {
            // The reconnect timers are disposed before the read timers are created.
            DisposeReconnectTimers();

            // The Timers list is replaced by a new one.
            Timers = new List<Timer>();
            foreach (var item in items)
            {
                // Each key is the period in milliseconds and its tag list is passed as the
                // callback state. A due time of 0 fires ReadTagValues at once; a key of 0 fires it
                // only once, and a negative key other than -1 makes the Timer constructor throw.
                var timer = new Timer(ReadTagValues, item.Value, 0, item.Key);
                Timers.Add(timer);
            }
        }
    }
}
