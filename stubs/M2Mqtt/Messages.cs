// Stand-in for M2Mqtt's messages and exceptions (uPLibrary.Networking.M2Mqtt.Messages,
// .Exceptions): the MQTT message kinds and event arguments the MQTT driver reads.
using System;

namespace uPLibrary.Networking.M2Mqtt.Messages
{
    public abstract class MqttMsgBase
    {
        public const byte MQTT_MSG_PUBLISH_TYPE = 0x03;
        public const byte MQTT_MSG_SUBSCRIBE_TYPE = 0x08;
        public const byte MQTT_MSG_UNSUBSCRIBE_TYPE = 0x0A;

        /// <summary>The MQTT control packet type (1 connect ... 14 disconnect).</summary>
        public byte Type { get; protected set; }
        public ushort MessageId { get; set; }
    }

    public class MqttMsgPublish : MqttMsgBase
    {
        public MqttMsgPublish(string topic, byte[] message, byte qosLevel, bool retain)
        {
            Type = MQTT_MSG_PUBLISH_TYPE;
            Topic = topic;
            Message = message;
            QosLevel = qosLevel;
            Retain = retain;
        }

        public string Topic { get; set; }
        public byte[] Message { get; set; }
        public byte QosLevel { get; set; }
        public bool Retain { get; set; }
    }

    public class MqttMsgSubscribe : MqttMsgBase
    {
        public MqttMsgSubscribe(string[] topics, byte[] qosLevels)
        {
            Type = MQTT_MSG_SUBSCRIBE_TYPE;
            Topics = topics;
            QoSLevels = qosLevels;
        }

        public string[] Topics { get; set; }
        public byte[] QoSLevels { get; set; }
    }

    public class MqttMsgUnsubscribe : MqttMsgBase
    {
        public MqttMsgUnsubscribe(string[] topics)
        {
            Type = MQTT_MSG_UNSUBSCRIBE_TYPE;
            Topics = topics;
        }

        public string[] Topics { get; set; }
    }

    public class MqttMsgPublishEventArgs : EventArgs
    {
        public MqttMsgPublishEventArgs(string topic, byte[] message, bool dupFlag, byte qosLevel, bool retain)
        {
            Topic = topic;
            Message = message;
            DupFlag = dupFlag;
            QosLevel = qosLevel;
            Retain = retain;
        }

        public string Topic { get; }
        public byte[] Message { get; }
        public bool DupFlag { get; }
        public byte QosLevel { get; }
        public bool Retain { get; }
    }

    public class MqttMsgPublishedEventArgs : EventArgs
    {
        public MqttMsgPublishedEventArgs(ushort messageId, bool isPublished)
        {
            MessageId = messageId;
            IsPublished = isPublished;
        }

        public ushort MessageId { get; }
        public bool IsPublished { get; }
    }
}

namespace uPLibrary.Networking.M2Mqtt.Exceptions
{
    public enum MqttClientErrorCode
    {
        ConnectionClosed = 1,
        WrongBrokerMessage,
        Timeout
    }

    public class MqttClientException : Exception
    {
        public MqttClientException(MqttClientErrorCode errorCode)
            : base(errorCode.ToString())
        {
            ErrorCode = errorCode;
        }

        public MqttClientErrorCode ErrorCode { get; }
    }
}
