/*
 * Wraps an M2Mqtt client so a driver host can read and write items as MQTT topics. Connect builds
 * the client and hooks its error, receive and publish-acknowledge events; Read subscribes each
 * item's topic, and incoming messages are handed back later through ReadFinishEvent. Write
 * publishes each item's values, skipping a value equal to the last one received on that topic, and
 * tracks QoS 1 and 2 publishes until acknowledged or timed out. Results go to callers as per-item
 * status codes on the events, while the methods return an overall code. Disconnect tears down the
 * client, subscriptions and caches, after which Read and Write report status 14.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Text;
using System.Threading.Tasks;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Exceptions;
using uPLibrary.Networking.M2Mqtt.Messages;
namespace DorvaRex
{
  public class Runtime
  {
    public event Runtime.ReadFinishHandler ReadFinishEvent;
    public event Runtime.WriteFinishHandler WriteFinishEvent;
    public event Runtime.SendLogHandler SendLogEvent;
    private MqttClient client;
    /// <summary>
    /// Last payload text received per topic. Only OnMessageReceived fills it, and Write compares
    /// against it to skip unchanged values.
    /// </summary>
    private Dictionary<string, string> lastValues;
    /// <summary>
    /// Publishes sent with QoS above zero, keyed by the message id the client returned; an entry is
    /// removed when the broker acknowledges it.
    /// </summary>
    private Dictionary<ushort, DriverItem> pendingPublishes;
    /// <summary>
    /// Every item registered under each subscribed topic; several items may share one topic and all
    /// of them get each message.
    /// </summary>
    private Dictionary<string, List<DriverItem>> topicItems;
    /// <summary>
    /// Taken whenever topicItems or lastValues are read or changed from Write, AddTopicItem and
    /// OnMessageReceived, which can run on the caller's thread and on the client's receive thread.
    /// </summary>
    private readonly object itemsLock = new object();

    /// <summary>
    /// Returns 11, 12 or 13 for a missing config, host or out-of-range port, 1 if an exception is
    /// thrown, and 0 otherwise; when the broker refuses the connection the client is released but 0
    /// is still returned, so callers need IsConnected.
    /// </summary>
    public int Connect(Configuration config)
    {
      if (config == null)
        return 11;
      if (string.IsNullOrEmpty(config.Ip))
        return 12;
      if (config.Port < 1 || config.Port > (int) ushort.MaxValue)
        return 13;
      int num1 = 0;
      try
      {
        bool hasUser = !string.IsNullOrEmpty(config.User);
        // Fresh caches on every connect, so items and values from an earlier session are not
        // carried over.
        this.topicItems = new Dictionary<string, List<DriverItem>>();
        this.lastValues = new Dictionary<string, string>();
        this.pendingPublishes = new Dictionary<ushort, DriverItem>();
        if (!string.IsNullOrEmpty(config.ClientCert))
        {
          bool flag1 = true;
          // The client certificate is loaded from the path in ClientCert, with the password only
          // when one is given; no CA certificate is passed and TLS 1.2 is requested.
          X509Certificate2 x509Certificate2 = !string.IsNullOrEmpty(config.ClientCertPassword) ? new X509Certificate2(config.ClientCert, config.ClientCertPassword) : new X509Certificate2(config.ClientCert);
          this.client = new MqttClient(config.Ip, config.Port, true, (X509Certificate) null, (X509Certificate) x509Certificate2, MqttSslProtocols.TLSv1_2, flag1);
        }
        else
          this.client = new MqttClient(config.Ip, config.Port);
        string clientId;
        if (!string.IsNullOrEmpty(config.ClientId))
        {
          clientId = config.ClientId;
        }
        else
        {
          // Without a configured id, a fixed prefix plus a new GUID gives each connection a
          // distinct client id.
          string str = "QUAMELIN_ValroVo_";
          Guid guid = Guid.NewGuid();
          clientId = str + guid.ToString();
        }
        // Handlers are attached before Connect so errors and messages raised during or right after
        // the handshake are not lost.
        this.client.MqttError += new MqttClient.MqttErrorEventHandler(this.OnMqttError);
        this.client.MqttMsgPublishReceived += new MqttClient.MqttMsgPublishEventHandler(this.OnMessageReceived);
        this.client.MqttMsgPublished += new MqttClient.MqttMsgPublishedEventHandler(this.OnMessagePublished);
        if (hasUser)
        {
          // The will variants also request a clean session and a 60-second keep-alive; with no
          // user the credentials are passed as null.
          if (config.WillEnabled)
            this.client.Connect(clientId, config.User, config.Password, config.WillRetain, config.WillQosLevel, config.WillEnabled, config.WillTopic, config.WillMessage, true, (ushort) 60);
          else
            this.client.Connect(clientId, config.User, config.Password);
        }
        else if (config.WillEnabled)
          this.client.Connect(clientId, (string) null, (string) null, config.WillRetain, config.WillQosLevel, config.WillEnabled, config.WillTopic, config.WillMessage, true, (ushort) 60);
        else
          this.client.Connect(clientId);
        if (!this.client.IsConnected)
          this.Disconnect();
      }
      catch (Exception ex1)
      {
        this.SendLogEvent?.Invoke(1, "Mqtt - Unexpected exception on connect: " + ex1.Message + ", InnerException: " + ex1.InnerException?.ToString());
        // Releasing here leaves client null, so later Read and Write calls fail fast with status
        // 14 instead of using a half-built client.
        this.ReleaseClient();
        num1 = 1;
      }
      return num1;
    }

    /// <summary>
    /// Logs a client error and, for each topic the failed message names, completes every item
    /// registered on that topic with status 4 through the write event. Any exception is swallowed
    /// so nothing is thrown back into the client.
    /// </summary>
    private void OnMqttError(MqttMsgBase message, Exception error)
    {
      if (message == null)
        return;
      try
      {
        List<string> source1 = new List<string>();
        string str1;
        MqttMsgPublish mqttMsgPublish = message as MqttMsgPublish;
        if (mqttMsgPublish != null)
        {
          source1.Add(mqttMsgPublish.Topic);
        }
        else
        {
          MqttMsgSubscribe mqttMsgSubscribe = message as MqttMsgSubscribe;
          if (mqttMsgSubscribe != null)
          {
            if (mqttMsgSubscribe.Topics != null)
            {
              string[] topics = mqttMsgSubscribe.Topics;
              for (int index = 0; index < topics.Length; ++index)
              {
                string source2 = topics[index];
                source1.Add(source2);
              }
            }
          }
          else
          {
            MqttMsgUnsubscribe mqttMsgUnsubscribe = message as MqttMsgUnsubscribe;
            if (mqttMsgUnsubscribe?.Topics != null)
            {
              string[] topics = mqttMsgUnsubscribe.Topics;
              for (int index = 0; index < topics.Length; ++index)
              {
                string str2 = topics[index];
                source1.Add(str2);
              }
            }
          }
        }
        string str4 = this.GetMessageTypeName(message.Type);
        // A client exception is reported by its library error code; any other exception by its
        // message.
        if (error is MqttClientException mqttClientException)
          str1 = mqttClientException.ErrorCode.ToString();
        else
          str1 = error.Message;
        string str3 = str1;
        if (source1.Count > 0)
        {
          foreach (string key in source1)
          {
            string str6 = string.Format("Mqtt - Unexpected exception on {0} topic '{1}': {2}", (object) str4, (object) key, (object) str3);
            Runtime.SendLogHandler sendLogEvent = this.SendLogEvent;
            if (sendLogEvent != null)
              sendLogEvent(1, str6);
            List<DriverItem> driverItemList;
            if (!string.IsNullOrEmpty(key) && this.topicItems.TryGetValue(key, out driverItemList))
            {
              foreach (DriverItem itm in driverItemList)
                this.CompleteItem(itm, 4, false);
            }
          }
        }
        else
        {
          string str5 = string.Format("Mqtt - Unexpected exception on {0}: {1}", (object) str4, (object) str3);
          Runtime.SendLogHandler sendLogEvent1 = this.SendLogEvent;
          if (sendLogEvent1 == null)
            return;
          sendLogEvent1(1, str5);
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Maps an MQTT control packet type value to a readable name for log lines; 1 to 14 follow the
    /// MQTT packet types and anything else, such as 0 or 15, becomes "mqtt".
    /// </summary>
    private string GetMessageTypeName(byte type)
    {
      string str;
      switch (type)
      {
        case 1:
          str = "connect";
          break;
        case 2:
          str = "connack";
          break;
        case 3:
          str = "publish";
          break;
        case 4:
          str = "puback";
          break;
        case 5:
          str = "pubrec";
          break;
        case 6:
          str = "pubrel";
          break;
        case 7:
          str = "pubcomp";
          break;
        case 8:
          str = "subscribe";
          break;
        case 9:
          str = "suback";
          break;
        case 10:
          str = "unsubscribe";
          break;
        case 11:
          str = "unsuback";
          break;
        case 12:
          str = "pingreq";
          break;
        case 13:
          str = "pingresp";
          break;
        case 14:
          str = "disconnect";
          break;
        default:
          str = "mqtt";
          break;
      }
      return str;
    }

    /// <summary>
    /// Runs when the client reports that a publish finished its QoS handshake; removing the id
    /// stops WaitPublishTimeout from reporting that write as timed out.
    /// </summary>
    private void OnMessagePublished(object sender, MqttMsgPublishedEventArgs args)
    {
      bool flag = false;
      // The dictionary is captured once so the same object is entered and exited even if the field
      // is replaced while the lock is held.
      Dictionary<ushort, DriverItem> driverItemDictionary = this.pendingPublishes;
      try
      {
        Monitor.Enter((object) driverItemDictionary, ref flag);
        if (this.pendingPublishes != null && this.pendingPublishes.ContainsKey(args.MessageId))
          this.pendingPublishes.Remove(args.MessageId);
      }
      finally
      {
        if (flag)
          Monitor.Exit((object) driverItemDictionary);
      }
    }

    public bool IsConnected()
    {
      return this.client != null && this.client.IsConnected;
    }

    /// <summary>
    /// Returns 0 after releasing the client, or 2 when releasing throws; calling it with no client
    /// does nothing and returns 0.
    /// </summary>
    public int Disconnect()
    {
      int num1 = 0;
      try
      {
        this.ReleaseClient();
      }
      catch (Exception ex)
      {
        this.SendLogEvent?.Invoke(1, "Mqtt - Unexpected exception on disconnect: " + ex.Message);
        num1 = 2;
      }
      return num1;
    }

    /// <summary>
    /// Handlers are detached first so no callbacks run against caches being cleared below.
    /// </summary>
    private void ReleaseClient()
    {
      if (this.client != null)
      {
        this.client.MqttError -= new MqttClient.MqttErrorEventHandler(this.OnMqttError);
        this.client.MqttMsgPublishReceived -= new MqttClient.MqttMsgPublishEventHandler(this.OnMessageReceived);
        this.client.MqttMsgPublished -= new MqttClient.MqttMsgPublishedEventHandler(this.OnMessagePublished);
        if (this.topicItems != null)
        {
          foreach (string key in this.topicItems.Keys)
            this.client.Unsubscribe(this.topicItems.Keys.ToArray<string>());
          this.topicItems.Clear();
          this.topicItems = (Dictionary<string, List<DriverItem>>) null;
        }
        if (this.lastValues != null)
        {
          this.lastValues.Clear();
          this.lastValues = (Dictionary<string, string>) null;
        }
        Dictionary<ushort, DriverItem> driverItemDictionary = this.pendingPublishes;
        bool flag = false;
        try
        {
          Monitor.Enter((object) driverItemDictionary, ref flag);
          // Emptied under its own lock so a pending timeout check, which locks the same
          // dictionary, sees no entries to report.
          this.pendingPublishes.Clear();
        }
        finally
        {
          if (flag)
            Monitor.Exit((object) driverItemDictionary);
        }
        this.pendingPublishes = (Dictionary<ushort, DriverItem>) null;
        // A live connection is closed with a proper disconnect; otherwise Close only frees the
        // client's resources.
        if (this.client.IsConnected)
          this.client.Disconnect();
        else
          this.client.Close();
        this.client = (MqttClient) null;
      }
    }

    /// <summary>
    /// Returns null for any code missing from the error table.
    /// </summary>
    public string GetErrorInfo(int error)
    {
      return !Errors.TableOfErrors.ContainsKey(error) ? (string) null : Errors.TableOfErrors[error];
    }

    /// <summary>
    /// Only validates and subscribes; values arrive later through OnMessageReceived. Per-item
    /// failures go out through ReadFinishEvent and the call still returns 0, while 3 means an
    /// exception stopped the loop part way.
    /// </summary>
    public int Read(Configuration config, List<DriverItem> items)
    {
      try
      {
        if (this.client == null)
        {
          foreach (DriverItem driverItem in items)
            this.CompleteItem(driverItem, 14, true);
          return 14;
        }
        if (items != null)
        {
          foreach (DriverItem driverItem in items)
          {
            if (string.IsNullOrEmpty(driverItem.Topic))
              this.CompleteItem(driverItem, 21, true);
            else if (driverItem.Topic.IndexOf('#') != -1 || driverItem.Topic.IndexOf('+') != -1)
              this.CompleteItem(driverItem, 22, true);
            else if (driverItem.Topic.Length < 1 || driverItem.Topic.Length > (int) ushort.MaxValue)
              this.CompleteItem(driverItem, 23, true);
            else
              this.SubscribeItem(driverItem);
          }
        }
        return 0;
      }
      catch (Exception ex)
      {
        this.SendLogEvent?.Invoke(1, "Mqtt - Unexpected exception on read: " + ex.Message);
        return 3;
      }
    }

    /// <summary>
    /// Each accepted item gets WriteFinishEvent once its values are sent, before any broker
    /// acknowledgement; a QoS 1 or 2 write still unacknowledged after the timeout is reported
    /// again, with status 31 and null values.
    /// </summary>
    public int Write(Configuration config, List<DriverItem> items)
    {
      try
      {
        if (this.client == null)
        {
          foreach (DriverItem driverItem in items)
            this.CompleteItem(driverItem, 14, false);
          return 14;
        }
        if (items != null)
        {
          foreach (DriverItem driverItem in items)
          {
            if (string.IsNullOrEmpty(driverItem.Topic))
              this.CompleteItem(driverItem, 21, false);
            else if (driverItem.Topic.IndexOf('#') != -1 || driverItem.Topic.IndexOf('+') != -1)
              this.CompleteItem(driverItem, 22, false);
            else if (driverItem.Topic.Length < 1 || driverItem.Topic.Length > (int) ushort.MaxValue)
              this.CompleteItem(driverItem, 23, false);
            else {
              foreach (object obj in driverItem.Values)
              {
                bool changed;
                lock (this.itemsLock)
                  changed = obj != null && (!this.lastValues.ContainsKey(driverItem.Topic) || !this.lastValues[driverItem.Topic].Equals(obj.ToString()));
                if (changed)
                {
                  ushort messageId = this.client.Publish(driverItem.Topic, Encoding.UTF8.GetBytes(obj.ToString()), driverItem.QoS, driverItem.Retain);
                  // QoS 0 has no acknowledgement, so only QoS 1 and 2 publishes are tracked and
                  // timed.
                  if (driverItem.QoS > (byte) 0)
                  {
                    lock (this.pendingPublishes)
                    {
                      this.pendingPublishes.Add(messageId, driverItem);
                    }
                    this.WaitPublishTimeout(messageId);
                  }
                }
              }
              this.WriteFinishEvent?.Invoke(driverItem);
            }
          }
        }
        return 0;
      }
      catch (Exception ex)
      {
        this.SendLogEvent?.Invoke(1, "Mqtt - Unexpected exception on write: " + ex.Message);
        return 4;
      }
    }

    /// <summary>
    /// After 5000 ms, an id still pending means no acknowledgement arrived, and its item is
    /// completed as a write with status 31.
    /// </summary>
    private async Task WaitPublishTimeout(ushort msgId)
    {
      await Task.Delay(5000);
      try
      {
        if (this.pendingPublishes == null)
          return;
        lock (this.pendingPublishes)
        {
          if (this.pendingPublishes.ContainsKey(msgId))
            this.CompleteItem(this.pendingPublishes[msgId], 31, false);
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// The item is registered before subscribing so a retained message delivered as soon as the
    /// subscription is made already finds it.
    /// </summary>
    private void SubscribeItem(DriverItem item)
    {
      if (this.client == null)
        return;
      this.AddTopicItem(item);
      this.client.Subscribe(item.Topic, item.QoS);
    }

    /// <summary>
    /// Creates the caches if they are missing; adding an item already on the topic's list changes
    /// nothing.
    /// </summary>
    private void AddTopicItem(DriverItem item)
    {
      lock (this.itemsLock)
      {
        if (this.topicItems == null)
          this.topicItems = new Dictionary<string, List<DriverItem>>();
        if (this.lastValues == null)
          this.lastValues = new Dictionary<string, string>();
        if (this.topicItems.ContainsKey(item.Topic))
        {
          List<DriverItem> driverItemList = this.topicItems[item.Topic];
          if (driverItemList.Contains(item))
            return;
          driverItemList.Add(item);
          this.topicItems[item.Topic] = driverItemList;
        }
        else
        {
          List<DriverItem> driverItemList = new List<DriverItem>();
          driverItemList.Add(item);
          this.topicItems.Add(item.Topic, driverItemList);
        }
      }
    }

    /// <summary>
    /// Decodes the payload as UTF-8 text and delivers it to every item registered on the exact
    /// topic; messages on unregistered topics are dropped without updating lastValues.
    /// </summary>
    private void OnMessageReceived(object sender, MqttMsgPublishEventArgs args)
    {
      string str = Encoding.UTF8.GetString(args.Message);
      List<DriverItem> snapshot;
      lock (this.itemsLock)
      {
        if (this.topicItems == null || !this.topicItems.ContainsKey(args.Topic))
          return;
        if (!this.lastValues.ContainsKey(args.Topic))
          this.lastValues.Add(args.Topic, str);
        else
          this.lastValues[args.Topic] = str;
        // A copy is taken so the handlers below run outside the lock and a concurrent AddTopicItem
        // cannot break the enumeration.
        snapshot = new List<DriverItem>(this.topicItems[args.Topic]);
      }
      using (List<DriverItem>.Enumerator enumerator = snapshot.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          DriverItem current = enumerator.Current;
          try
          {
            // Each item gets a new one-element list holding the text payload and status 0,
            // replacing whatever values it held.
            current.Values = new List<object>();
            current.Values.Add((object) str);
            current.Status = 0;
            this.ReadFinishEvent?.Invoke(current);
          }
          catch (Exception ex)
          {
            Runtime.SendLogHandler sendLogEvent = this.SendLogEvent;
            if (sendLogEvent != null)
              sendLogEvent(1, "Mqtt - Unexpected exception on message publish received: " + ex.Message);
            // A failure in one item's handler reports that item with status 5 and moves on to the
            // rest.
            this.CompleteItem(current, 5, true);
          }
        }
      }
    }

    /// <summary>
    /// Sets the failure status and clears Values so no stale data goes out with the error; isRead
    /// picks which event receives the item, and null items are ignored.
    /// </summary>
    private void CompleteItem(DriverItem item, int status, bool isRead)
    {
      if (item == null)
        return;
      item.Status = status;
      item.Values = (List<object>) null;
      if (isRead)
      {
        Runtime.ReadFinishHandler readFinishEvent = this.ReadFinishEvent;
        if (readFinishEvent == null)
          return;
        readFinishEvent(item);
      }
      else
      {
        Runtime.WriteFinishHandler writeFinishEvent = this.WriteFinishEvent;
        if (writeFinishEvent == null)
          return;
        writeFinishEvent(item);
      }
    }

    /// <summary>
    /// Turns delivery of received messages and publish acknowledgements on or off; the error
    /// handler stays attached either way.
    /// </summary>
    public void Subscribe(bool activate)
    {
      if (this.client == null)
        return;
      if (activate)
      {
        // Removing before adding keeps a repeated activate from attaching the handlers twice,
        // since removing a handler that is not attached has no effect.
        this.client.MqttMsgPublishReceived -= new MqttClient.MqttMsgPublishEventHandler(this.OnMessageReceived);
        this.client.MqttMsgPublished -= new MqttClient.MqttMsgPublishedEventHandler(this.OnMessagePublished);
        this.client.MqttMsgPublishReceived += new MqttClient.MqttMsgPublishEventHandler(this.OnMessageReceived);
        this.client.MqttMsgPublished += new MqttClient.MqttMsgPublishedEventHandler(this.OnMessagePublished);
      }
      else
      {
        this.client.MqttMsgPublishReceived -= new MqttClient.MqttMsgPublishEventHandler(this.OnMessageReceived);
        this.client.MqttMsgPublished -= new MqttClient.MqttMsgPublishedEventHandler(this.OnMessagePublished);
      }
    }

    public delegate void ReadFinishHandler(DriverItem item);

    /// <summary>
    /// Every log raised in this class uses severity 1.
    /// </summary>
    public delegate void SendLogHandler(int severity, string message);

    public delegate void WriteFinishHandler(DriverItem item);
  }
}
