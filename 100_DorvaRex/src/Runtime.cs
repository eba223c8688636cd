/*
 * Wraps an M2Mqtt client as a driver that moves DriverItem values over MQTT. Connect builds and
 * connects the client, Read subscribes each valid item's topic, Write publishes item values, and
 * Disconnect tears everything down; results go back to the caller through the read-finish and
 * write-finish events. Values for read items arrive later, on the client's thread, in
 * Client_MqttMsgPublishReceived. Three tables created in Connect are shared across these paths:
 * subscribed items per topic, the last received payload per topic, and QoS>0 publishes still
 * waiting for confirmation. Connect must succeed before Read or Write do any work, and failures
 * come back as integer codes that GetErrorInfo turns into text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;
using uPLibrary.Networking.M2Mqtt.Exceptions;

namespace DorvaRex
{
    public class Runtime
    {
        /// <summary>
        /// Raised for each read item when a value arrives or when the item fails with a status
        /// code.
        /// </summary>
        public delegate void ReadFinishHandler(DriverItem item);
        public event ReadFinishHandler ReadFinishEvent
        {
            add
            {
                // The accessors use a compare-exchange loop instead of a lock: read the current
                // delegate, build the combined one, and store it only if the field still holds
                // what was read. If another thread changed it in between, the loop retries, so
                // concurrent add or remove calls are not lost.
                ReadFinishHandler initialHandler;
                ReadFinishHandler newHandler;
                ReadFinishHandler comparandHandler;
                do
                {
                    initialHandler = readFinishEvent;
                    newHandler = (ReadFinishHandler)Delegate.Combine(initialHandler, value);
                    // CompareExchange returns the value it found; a mismatch with initialHandler
                    // means another thread won the race.
                    comparandHandler = Interlocked.CompareExchange(ref readFinishEvent, newHandler, initialHandler);
                }
                while (initialHandler != comparandHandler);
            }
            remove
            {
                ReadFinishHandler initialHandler;
                ReadFinishHandler newHandler;
                ReadFinishHandler comparandHandler;
                do
                {
                    initialHandler = readFinishEvent;
                    newHandler = (ReadFinishHandler)Delegate.Remove(initialHandler, value);
                    comparandHandler = Interlocked.CompareExchange(ref readFinishEvent, newHandler, initialHandler);
                }
                while (initialHandler != comparandHandler);
            }
        }

        /// <summary>
        /// Raised once per write item, either after its values are published or when the item is
        /// rejected; uses the same lock-free accessors as ReadFinishEvent.
        /// </summary>
        public delegate void WriteFinishHandler(DriverItem item);
        public event WriteFinishHandler WriteFinishEvent
        {
            add
            {
                WriteFinishHandler initialHandler;
                WriteFinishHandler newHandler;
                WriteFinishHandler comparandHandler;
                do
                {
                    initialHandler = writeFinishEvent;
                    newHandler = (WriteFinishHandler)Delegate.Combine(initialHandler, value);
                    comparandHandler = Interlocked.CompareExchange(ref writeFinishEvent, newHandler, initialHandler);
                }
                while (initialHandler != comparandHandler);
            }
            remove
            {
                WriteFinishHandler initialHandler;
                WriteFinishHandler newHandler;
                WriteFinishHandler comparandHandler;
                do
                {
                    initialHandler = writeFinishEvent;
                    newHandler = (WriteFinishHandler)Delegate.Remove(initialHandler, value);
                    comparandHandler = Interlocked.CompareExchange(ref writeFinishEvent, newHandler, initialHandler);
                }
                while (initialHandler != comparandHandler);
            }
        }

        /// <summary>
        /// Every call in this class passes level 1 together with an error text.
        /// </summary>
        public delegate void SendLogHandler(int level, string msg);
        public event SendLogHandler SendLogEvent
        {
            add
            {
                SendLogHandler initialHandler;
                SendLogHandler newHandler;
                SendLogHandler comparandHandler;
                do
                {
                    initialHandler = sendLogEvent;
                    newHandler = (SendLogHandler)Delegate.Combine(initialHandler, value);
                    comparandHandler = Interlocked.CompareExchange(ref sendLogEvent, newHandler, initialHandler);
                }
                while (initialHandler != comparandHandler);
            }
            remove
            {
                SendLogHandler initialHandler;
                SendLogHandler newHandler;
                SendLogHandler comparandHandler;
                do
                {
                    initialHandler = sendLogEvent;
                    newHandler = (SendLogHandler)Delegate.Remove(initialHandler, value);
                    comparandHandler = Interlocked.CompareExchange(ref sendLogEvent, newHandler, initialHandler);
                }
                while (initialHandler != comparandHandler);
            }
        }

        /// <summary>
        /// Null until Connect succeeds and again after Clean; Read and Write check it to report
        /// code 14.
        /// </summary>
        private MqttClient client;
        /// <summary>
        /// Backing fields of the three events, swapped atomically by the accessors above.
        /// </summary>
        private ReadFinishHandler readFinishEvent;
        private WriteFinishHandler writeFinishEvent;
        private SendLogHandler sendLogEvent;
        /// <summary>
        /// Topic to the items subscribed on it; guarded by itemsLock because the message callback
        /// reads it on another thread.
        /// </summary>
        private Dictionary<string, List<DriverItem>> topicList;
        /// <summary>
        /// Last payload received per topic, also guarded by itemsLock; Write compares against it to
        /// skip unchanged values.
        /// </summary>
        private Dictionary<string, string> dataList;
        /// <summary>
        /// Guards topicList and dataList between the caller's thread and the client's callback
        /// thread.
        /// </summary>
        private readonly object itemsLock = new object();
        /// <summary>
        /// Message id to item for QoS&gt;0 publishes not yet confirmed; locked on itself rather
        /// than itemsLock.
        /// </summary>
        private Dictionary<ushort, DriverItem> publishedList;

        /// <summary>
        /// Returns 0 on success, 11 to 13 for invalid configuration before any state is touched, or
        /// 1 if building or connecting the client throws.
        /// </summary>
        public int Connect(Configuration config)
        {
            if (config == null)
            {
                return 11;
            }
            else if (String.IsNullOrEmpty(config.Ip))
            {
                return 12;
            }
            else if (config.Port < 1 || config.Port > 65535)
            {
                return 13;
            }

            try
            {
                // A user name selects the credential overload of Connect; a client certificate
                // selects the TLS constructor.
                bool istSet = !String.IsNullOrEmpty(config.User);
                bool istWtMessage = !String.IsNullOrEmpty(config.ClientCert);
                string first_client_id;

                // Each Connect starts with empty tables, so subscriptions from an earlier
                // connection are not carried over.
                topicList = new Dictionary<string, List<DriverItem>>();
                dataList = new Dictionary<string, string>();
                publishedList = new Dictionary<ushort, DriverItem>();

                // Create client instance
                if (istWtMessage)
                {
                    // The certificate is loaded with a password only when one is configured.
                    X509Certificate2 cert = String.IsNullOrEmpty(config.ClientCertPassword) ?
                        new X509Certificate2(config.ClientCert) :
                        new X509Certificate2(config.ClientCert, config.ClientCertPassword);

                    // TLS 1.2 connection with no CA certificate and the loaded client certificate.
                    client = new MqttClient(config.Ip, config.Port, true, null, cert, MqttSslProtocols.TLSv1_2, true);
                }
                else
                {
                    client = new MqttClient(config.Ip, config.Port);
                }

                // Register event handlers
                client.MqttError += Client_MqttSlientError;
                // Handlers are attached before Connect so messages arriving right after the
                // connection is made are not missed.
                client.MqttMsgPublishReceived += Client_MqttMsgPublishReceived;
                client.MqttMsgPublished += Client_MqttMsgPublished;

                // Set client ID
                first_client_id = String.IsNullOrEmpty(config.ClientId) ? "QUAMELIN_ValroVo_" + Guid.NewGuid().ToString() : config.ClientId;

                // Start
                if (!istSet)
                {
                    if (!config.WillEnabled)
                    {
                        client.Connect(first_client_id);
                    }
                    else
                    {
                        // The will overload also fixes a clean session and a 60 second keep-alive
                        // period.
                        client.Connect(first_client_id, null, null,
                            config.WillRetain, config.WillQosLevel, config.WillEnabled, config.WillTopic, config.WillMessage,
                            true, 60);
                    }
                }
                else
                {
                    if (!config.WillEnabled)
                    {
                        client.Connect(first_client_id, config.User, config.Password);
                    }
                    else
                    {
                        client.Connect(first_client_id, config.User, config.Password,
                            config.WillRetain, config.WillQosLevel, config.WillEnabled, config.WillTopic, config.WillMessage,
                            true, 60);
                    }

                }

                return 0;
            }
            catch (Exception ex)
            {
                // After logging, Clean detaches the handlers and drops the partly built client so
                // IsConnected reports false.
                sendLogEvent?.Invoke(1, "Mqtt - Unexpected exception on connect: " + ex.Message + ", InnerException: " + ex.InnerException);
                Clean();
                return 1;
            }
        }

        /// <summary>
        /// Called by the client when a message fails. Collects the topics involved, logs one line
        /// per topic (or one line with none), and reports every item subscribed on those topics
        /// with status 4 through the read event. Exceptions are swallowed because this runs in the
        /// client's callback.
        /// </summary>
        private void Client_MqttSlientError(MqttMsgBase sender, Exception e)
        {
            if (sender == null)
            {
                return;
            }

            try
            {
                List<string> topics = new List<string>();

                if (sender is MqttMsgPublish)
                {
                    topics.Add((sender as MqttMsgPublish).Topic);
                }
                else if (sender is MqttMsgSubscribe)
                {
                    if ((sender as MqttMsgSubscribe).Topics != null)
                    {
                        topics.AddRange((sender as MqttMsgSubscribe).Topics);
                    }
                }
                else if (sender is MqttMsgUnsubscribe)
                {
                    if ((sender as MqttMsgUnsubscribe).Topics != null)
                    {
                        topics.AddRange((sender as MqttMsgUnsubscribe).Topics);
                    }
                }

                // The packet type byte only labels the log text.
                string type = ConvertMqttType(sender.Type);

                var exError = e.Message;

                if (e is MqttClientException)
                {
                    // For client exceptions the error code name is logged instead of the message.
                    exError = (e as MqttClientException).ErrorCode.ToString();
                }

                if (topics == null || topics.Count == 0)
                {
                    string errMsg = string.Format("Mqtt - Unexpected exception on {0}: {1}", type, exError);

                    sendLogEvent?.Invoke(1, errMsg);
                }
                else
                {
                    foreach (var topic in topics)
                    {
                        List<DriverItem> tmpList;

                        string errMsg = string.Format("Mqtt - Unexpected exception on {0} topic '{1}': {2}", type, topic, exError);
                        sendLogEvent?.Invoke(1, errMsg);

                        if (!string.IsNullOrEmpty(topic) && topicList.TryGetValue(topic, out tmpList))
                        {
                            foreach (DriverItem tmp in tmpList)
                            {
                                SetItemStatus(tmp, 4, false);
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Maps the MQTT control packet type numbers 1 to 14 to their names; any other value gives
        /// the generic label "mqtt".
        /// </summary>
        private string ConvertMqttType(byte number)
        {
            string mqttType = null;

            switch (number)
            {
                case 1:
                    mqttType = "connect";
                    break;
                case 2:
                    mqttType = "connack";
                    break;
                case 3:
                    mqttType = "publish";
                    break;
                case 4:
                    mqttType = "puback";
                    break;
                case 5:
                    mqttType = "pubrec";
                    break;
                case 6:
                    mqttType = "pubrel";
                    break;
                case 7:
                    mqttType = "pubcomp";
                    break;
                case 8:
                    mqttType = "subscribe";
                    break;
                case 9:
                    mqttType = "suback";
                    break;
                case 10:
                    mqttType = "unsubscribe";
                    break;
                case 11:
                    mqttType = "unsuback";
                    break;
                case 12:
                    mqttType = "pingreq";
                    break;
                case 13:
                    mqttType = "pingresp";
                    break;
                case 14:
                    mqttType = "disconnect";
                    break;
                default:
                    mqttType = "mqtt";
                    break;
            }

            return mqttType;
        }

        /// <summary>
        /// Confirmation from the client that a QoS&gt;0 publish completed; removing its id tells
        /// DisconnectTimeOut not to report a failure. Ids not in the table are ignored.
        /// </summary>
        private void Client_MqttMsgPublished(object sender, MqttMsgPublishedEventArgs e)
        {
            lock (publishedList)
            {
                if (publishedList != null)
                {
                    if (publishedList.ContainsKey(e.MessageId))
                        publishedList.Remove(e.MessageId);
                    else
                        return;
                }
                else
                    return;
            }
        }

        /// <summary>
        /// False both before Connect and after Disconnect, since Clean sets client to null.
        /// </summary>
        public bool IsConnected()
        {
            if (client != null)
            {
                return client.IsConnected;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns 0 after cleanup, or 2 if Clean throws.
        /// </summary>
        public int Disconnect()
        {
            try
            {
                Clean();
                return 0;
            }
            catch (Exception ex)
            {
                sendLogEvent?.Invoke(1, "Mqtt - Unexpected exception on disconnect: " + ex.Message);
                return 2;
            }
        }

        /// <summary>
        /// Detaches the handlers first, so callbacks stop before the tables they use are cleared
        /// and set to null. Then unsubscribes the known topics, empties the tables, disconnects if
        /// still connected and drops the client.
        /// </summary>
        private void Clean()
        {
            if (client != null)
            {
                client.MqttError -= Client_MqttSlientError;
                client.MqttMsgPublishReceived -= Client_MqttMsgPublishReceived;
                client.MqttMsgPublished -= Client_MqttMsgPublished;

                if (topicList != null)
                {
                    foreach (string topic in topicList.Keys)
                    {
                        client.Unsubscribe(topicList.Keys.ToArray());
                    }

                    topicList.Clear();
                    topicList = null;
                }

                if (dataList != null)
                {
                    dataList.Clear();
                    dataList = null;
                }

                lock (publishedList)
                {
                    publishedList.Clear();
                }
                // With the table null, a pending DisconnectTimeOut finds nothing and reports no
                // timeout.
                publishedList = null;

                if (client.IsConnected)
                {
                    client.Disconnect();
                }

                client = null;
            }
        }

        /// <summary>
        /// Unknown codes give null rather than throwing.
        /// </summary>
        public string GetErrorInfo(int error)
        {
            if (Errors.TableOfErrors.ContainsKey(error))
            {
                return Errors.TableOfErrors[error];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Validates each item's topic and subscribes it; values are not returned here but arrive
        /// later through ReadFinishEvent. A rejected item is reported at once through the read
        /// event with status 21 (empty), 22 (contains a wildcard, for example "a/+/b") or 23
        /// (length outside 1..65535). Returns 14 without a client, 3 if anything throws, otherwise
        /// 0.
        /// </summary>
        public int Read(Configuration config, List<DriverItem> items)
        {
            try
            {
                if (client == null)
                {
                    foreach (DriverItem item in items)
                    {
                        SetItemStatus(item, 14, true);
                    }

                    return 14;
                }

                if (items != null)
                {
                    foreach (DriverItem item in items)
                    {
                        if (String.IsNullOrEmpty(item.Topic))
                        {
                            SetItemStatus(item, 21, true);
                        }
                        else if (item.Topic.IndexOf('#') != -1 || item.Topic.IndexOf('+') != -1)
                        {
                            SetItemStatus(item, 22, true);
                        }
                        else if (item.Topic.Length < 1 || item.Topic.Length > 65535)
                        {
                            SetItemStatus(item, 23, true);
                        }
                        else
                        {
                            SubscribeTopic(item);
                        }
                    }
                }

                return 0;
            }
            catch (Exception ex)
            {
                sendLogEvent?.Invoke(1, "Mqtt - Unexpected exception on read: " + ex.Message);
                return 3;
            }
        }

        /// <summary>
        /// Checks each item's topic like Read, but rejections go through the write event. Each
        /// non-null value is published as the UTF-8 bytes of its ToString. Returns 14 without a
        /// client, 4 if anything throws, otherwise 0.
        /// </summary>
        public int Write(Configuration config, List<DriverItem> items)
        {
            try
            {
                if (client == null)
                {
                    foreach (DriverItem item in items)
                    {
                        SetItemStatus(item, 14, false);
                    }

                    return 14;
                }

                if (items != null)
                {
                    foreach (DriverItem item in items)
                    {
                        if (String.IsNullOrEmpty(item.Topic))
                        {
                            SetItemStatus(item, 21, false);
                        }
                        else if (item.Topic.IndexOf('#') != -1 || item.Topic.IndexOf('+') != -1)
                        {
                            SetItemStatus(item, 22, false);
                        }
                        else if (item.Topic.Length < 1 || item.Topic.Length > 65535)
                        {
                            SetItemStatus(item, 23, false);
                        }
                        else
                        {
                            foreach (var it in item.Values)
                            {
                                if (it == null)
                                {
                                    continue;
                                }
                                else
                                {
                                    bool unchanged;
                                    lock (itemsLock)
                                    {
                                        // Skips a value equal to the last payload received on the
                                        // topic: if "5" was last received, writing the int 5 gives
                                        // "5" and nothing is published. dataList is updated only
                                        // by incoming messages, not by publishes.
                                        unchanged = dataList.ContainsKey(item.Topic) && dataList[item.Topic].Equals(it.ToString());
                                    }
                                    if (unchanged)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        ushort messageId = client.Publish(item.Topic,
                                            Encoding.UTF8.GetBytes(it.ToString()),
                                            item.QoS,
                                            item.Retain);

                                        // Only QoS 1 and 2 get a confirmation from the client, so
                                        // only they are tracked for a timeout.
                                        if (item.QoS > 0)
                                        {
                                            lock (publishedList)
                                            {
                                                // Ids are ushort, so after 65535 publishes the
                                                // client can hand out an id that is still in the
                                                // table; the newer entry replaces the older one.
                                                publishedList[messageId] = item;
                                            }

                                            // Starts the 5 second timeout without awaiting it, so
                                            // Write goes on with the next value.
                                            DisconnectTimeOut(messageId);
                                        }
                                    }
                                }
                            }

                            // Raised after all of the item's values are handled, including skipped
                            // ones; Status is not changed on this path.
                            writeFinishEvent?.Invoke(item);
                        }
                    }
                }

                return 0;
            }
            catch (Exception ex)
            {
                sendLogEvent?.Invoke(1, "Mqtt - Unexpected exception on write: " + ex.Message);
                return 4;
            }
        }

        /// <summary>
        /// After 5000 ms, an id still in publishedList means no confirmation came, and its item is
        /// reported with status 31 through the write event. The entry is left in the table.
        /// Exceptions are swallowed because nothing awaits this task.
        /// </summary>
        private async Task DisconnectTimeOut(ushort msgId)
        {
            await Task.Delay(5000);

            try
            {
                if (publishedList != null)
                {
                    lock (publishedList)
                    {
                        if (publishedList.ContainsKey(msgId))
                        {
                            DriverItem td = publishedList[msgId];

                            SetItemStatus(td, 31, false);
                        }
                    }
                }
            }
            catch
            {

            }
        }

        private void SubscribeTopic(DriverItem item)
        {
            if (client == null)
            {
                return;
            }
            else
            {
                // The item is recorded before subscribing, so a message arriving right after
                // Subscribe already finds it in topicList.
                lock (itemsLock)
                {
                    StoreInList(item);
                }
                client.Subscribe(item.Topic, item.QoS);
                return;
            }
        }

        /// <summary>
        /// Creates the tables when they are null and adds the item under its topic. An item already
        /// in the topic's list is not added again, so repeated Reads of the same item do not make
        /// duplicate reports.
        /// </summary>
        private void StoreInList(DriverItem item)
        {
            List<DriverItem> tmp1;

            if (topicList == null)
            {
                topicList = new Dictionary<string, List<DriverItem>>();
            }

            if (dataList == null)
            {
                dataList = new Dictionary<string, string>();
            }

            if (topicList.ContainsKey(item.Topic))
            {
                tmp1 = topicList[item.Topic];
                if (!tmp1.Contains(item))
                {
                    tmp1.Add(item);
                    topicList[item.Topic] = tmp1;
                    return;
                }
                else
                {
                    return;
                }
            }
            else
            {
                tmp1 = new List<DriverItem>();
                tmp1.Add(item);
                topicList.Add(item.Topic, tmp1);
                return;
            }
        }

        /// <summary>
        /// Runs on the client's thread for each incoming message. Stores the payload as the topic's
        /// last value, then hands it to every item subscribed on that exact topic: Values becomes a
        /// single string, Status becomes 0, and the read event fires. Messages on topics not in
        /// topicList are neither stored nor reported.
        /// </summary>
        private void Client_MqttMsgPublishReceived(object sender, MqttMsgPublishEventArgs e)
        {
            if (topicList != null)
            {
                // The payload is decoded as UTF-8 once and shared by all items of the topic.
                string tmpData = Encoding.UTF8.GetString(e.Message);
                List<DriverItem> items = null;

                // Read and Write use the tables on the caller's thread, so they are used here
                // only under the lock, and the items of the topic are copied.
                lock (itemsLock)
                {
                    if (topicList.ContainsKey(e.Topic))
                    {
                        if (dataList.ContainsKey(e.Topic))
                        {
                            dataList[e.Topic] = tmpData;
                        }
                        else
                        {
                            dataList.Add(e.Topic, tmpData);
                        }

                        // Iterating a copy lets the event handlers run outside the lock while Read
                        // adds items.
                        items = new List<DriverItem>(topicList[e.Topic]);
                    }
                }

                if (items != null)
                {
                    foreach (DriverItem item in items)
                    {
                        try
                        {
                            item.Values = new List<object>();
                            item.Values.Add(tmpData);
                            item.Status = 0;
                            readFinishEvent?.Invoke(item);
                        }
                        catch (Exception ex)
                        {
                            sendLogEvent?.Invoke(1, "Mqtt - Unexpected exception on message publish received: " + ex.Message);
                            // A failure for one item reports it with status 5 and the loop goes on
                            // with the others.
                            SetItemStatus(item, 5, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the status, clears Values so no stale data goes with an error, and raises the read
        /// or write event depending on isForRead. A null item is ignored.
        /// </summary>
        private void SetItemStatus(DriverItem item, int status, bool isForRead)
        {
            if (item == null)
            {
                return;
            }

            item.Status = status;
            item.Values = null;
            if (isForRead == true)
            {
                // The delegate is copied to a local so a concurrent remove cannot leave it null
                // between the check and the call.
                ReadFinishHandler tmp = readFinishEvent;
                if (tmp != null)
                {
                    tmp.Invoke(item);
                }
            }
            else
            {
                WriteFinishHandler tmp = writeFinishEvent;
                if (tmp != null)
                {
                    tmp.Invoke(item);
                }
            }
            return;
        }

        /// <summary>
        /// Turns delivery of incoming messages and publish confirmations on or off for the current
        /// client; without a client it does nothing. While off, no values reach read items and
        /// QoS&gt;0 writes end in the status 31 timeout.
        /// </summary>
        public void Subscribe(bool activate)
        {
            if (client == null)
                return;
            if (activate)
            {
                // Removing before adding keeps exactly one registration even when activate is
                // passed twice; a new delegate for the same method and target equals the
                // registered one, so the removal matches.
                client.MqttMsgPublishReceived -= new MqttClient.MqttMsgPublishEventHandler(Client_MqttMsgPublishReceived);
                client.MqttMsgPublished -= new MqttClient.MqttMsgPublishedEventHandler(Client_MqttMsgPublished);
                client.MqttMsgPublishReceived += new MqttClient.MqttMsgPublishEventHandler(Client_MqttMsgPublishReceived);
                client.MqttMsgPublished += new MqttClient.MqttMsgPublishedEventHandler(Client_MqttMsgPublished);
            }
            else
            {
                client.MqttMsgPublishReceived -= new MqttClient.MqttMsgPublishEventHandler(Client_MqttMsgPublishReceived);
                client.MqttMsgPublished -= new MqttClient.MqttMsgPublishedEventHandler(Client_MqttMsgPublished);
            }

            return;
        }
    }
}
