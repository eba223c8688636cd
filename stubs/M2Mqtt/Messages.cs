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
    }

    public class MqttMsgPublish : MqttMsgBase
    {
        public MqttMsgPublish(string topic)
        {
            Type = MQTT_MSG_PUBLISH_TYPE;
            Topic = topic;
        }

        public string Topic { get; set; }
    }

    public class MqttMsgSubscribe : MqttMsgBase
    {
        public MqttMsgSubscribe(string[] topics)
        {
            Type = MQTT_MSG_SUBSCRIBE_TYPE;
            Topics = topics;
        }

        public string[] Topics { get; set; }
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
        public MqttMsgPublishEventArgs(string topic, byte[] message)
        {
            Topic = topic;
            Message = message;
        }

        public string Topic { get; }
        public byte[] Message { get; }
    }

    public class MqttMsgPublishedEventArgs : EventArgs
    {
        public MqttMsgPublishedEventArgs(ushort messageId)
        {
            MessageId = messageId;
        }

        public ushort MessageId { get; }
    }
}

namespace uPLibrary.Networking.M2Mqtt.Exceptions
{
    public enum MqttClientErrorCode
    {
        ConnectionClosed = 1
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
