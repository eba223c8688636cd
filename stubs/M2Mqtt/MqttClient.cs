// Stand-in for M2Mqtt (uPLibrary.Networking.M2Mqtt), in the modified version the MQTT driver
// calls (MqttError event, Subscribe(string, byte), a bool as the last TLS argument): only the
// members the driver uses, each handed on to the served MQTTnet client. As in M2Mqtt, Publish
// returns a message id at once and MqttMsgPublished is raised when the broker acknowledges it;
// failures of publish, subscribe and unsubscribe are raised as MqttError with the message.
using System;
using System.Buffers;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Protocol;
using uPLibrary.Networking.M2Mqtt.Exceptions;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace uPLibrary.Networking.M2Mqtt
{
    public enum MqttSslProtocols
    {
        None,
        TLSv1_2
    }

    public class MqttClient
    {
        public delegate void MqttMsgPublishEventHandler(object sender, MqttMsgPublishEventArgs e);
        public delegate void MqttMsgPublishedEventHandler(object sender, MqttMsgPublishedEventArgs e);
        public delegate void MqttErrorEventHandler(MqttMsgBase sender, Exception e);

        public event MqttMsgPublishEventHandler MqttMsgPublishReceived;
        public event MqttMsgPublishedEventHandler MqttMsgPublished;
        public event MqttErrorEventHandler MqttError;

        private readonly string host;
        private readonly int port;
        private readonly bool secure;
        private readonly X509Certificate caCert;
        private readonly X509Certificate clientCert;
        private readonly MqttSslProtocols sslProtocol;
        private readonly bool validateBrokerCertificate;
        private readonly IMqttClient client;
        private int messageId;

        public MqttClient(string brokerHostName, int brokerPort)
            : this(brokerHostName, brokerPort, false, null, null, MqttSslProtocols.None, true)
        {
        }

        /// <summary>
        /// With secure, TLS is used; caCert (or, when null, the system's roots) checks the broker's
        /// certificate unless validateBrokerCertificate is false; clientCert is sent when given.
        /// </summary>
        public MqttClient(string brokerHostName, int brokerPort, bool secure, X509Certificate caCert, X509Certificate clientCert, MqttSslProtocols sslProtocol, bool validateBrokerCertificate)
        {
            host = brokerHostName;
            port = brokerPort;
            this.secure = secure;
            this.caCert = caCert;
            this.clientCert = clientCert;
            this.sslProtocol = sslProtocol;
            this.validateBrokerCertificate = validateBrokerCertificate;
            client = new MqttClientFactory().CreateMqttClient();
            client.ApplicationMessageReceivedAsync += OnReceived;
        }

        public bool IsConnected => client.IsConnected;

        public byte Connect(string clientId) => Connect(clientId, null, null, false, 0, false, null, null, true, 60);

        public byte Connect(string clientId, string username, string password) => Connect(clientId, username, password, false, 0, false, null, null, true, 60);

        /// <summary>
        /// Connects (MQTT 3.1.1) and returns the CONNACK code, 0 when accepted; a refused or failed
        /// connection throws, as M2Mqtt does.
        /// </summary>
        public byte Connect(string clientId, string username, string password, bool willRetain, byte willQosLevel, bool willFlag, string willTopic, string willMessage, bool cleanSession, ushort keepAlivePeriod)
        {
            var builder = new MqttClientOptionsBuilder()
                .WithTcpServer(host, port)
                .WithClientId(clientId)
                .WithCleanSession(cleanSession)
                .WithKeepAlivePeriod(TimeSpan.FromSeconds(keepAlivePeriod))
                .WithProtocolVersion(MQTTnet.Formatter.MqttProtocolVersion.V311);
            if (username != null)
                builder.WithCredentials(username, password);
            if (willFlag)
                builder.WithWillTopic(willTopic)
                    .WithWillPayload(Encoding.UTF8.GetBytes(willMessage ?? ""))
                    .WithWillQualityOfServiceLevel((MqttQualityOfServiceLevel)willQosLevel)
                    .WithWillRetain(willRetain);
            if (secure)
                builder.WithTlsOptions(tls =>
                {
                    tls.UseTls().WithSslProtocols(ToSslProtocols(sslProtocol));
                    if (clientCert != null)
                        tls.WithClientCertificates(new[] { new X509Certificate2(clientCert) });
                    if (!validateBrokerCertificate)
                        tls.WithCertificateValidationHandler(_ => true);
                    else if (caCert != null)
                        tls.WithTrustChain(new X509Certificate2Collection(new X509Certificate2(caCert)));
                });
            var result = client.ConnectAsync(builder.Build()).GetAwaiter().GetResult();
            return (byte)result.ResultCode;
        }

        public void Disconnect() => client.DisconnectAsync().GetAwaiter().GetResult();

        /// <summary>
        /// Sends the message and returns its id at once; MqttMsgPublished follows when the broker
        /// has it (QoS 0: when sent).
        /// </summary>
        public ushort Publish(string topic, byte[] message, byte qosLevel, bool retain)
        {
            ushort id = NextId();
            var publish = new MqttMsgPublish(topic);
            var applicationMessage = new MqttApplicationMessageBuilder()
                .WithTopic(topic)
                .WithPayload(message)
                .WithQualityOfServiceLevel((MqttQualityOfServiceLevel)qosLevel)
                .WithRetainFlag(retain)
                .Build();
            Run(publish, async () =>
            {
                var result = await client.PublishAsync(applicationMessage);
                MqttMsgPublished?.Invoke(this, new MqttMsgPublishedEventArgs(id));
            });
            return id;
        }

        public ushort Subscribe(string topic, byte qosLevel)
        {
            var options = new MqttClientSubscribeOptionsBuilder().WithTopicFilter(topic, (MqttQualityOfServiceLevel)qosLevel).Build();
            Run(new MqttMsgSubscribe(new[] { topic }), () => client.SubscribeAsync(options));
            return NextId();
        }

        public ushort Unsubscribe(string[] topics)
        {
            ushort id = NextId();
            var builder = new MqttClientUnsubscribeOptionsBuilder();
            foreach (string topic in topics)
                builder.WithTopicFilter(topic);
            var options = builder.Build();
            Run(new MqttMsgUnsubscribe(topics), () => client.UnsubscribeAsync(options));
            return id;
        }

        private ushort NextId()
        {
            // Ids run 1..65535 and wrap, skipping 0 as MQTT does.
            ushort id;
            do
                id = (ushort)Interlocked.Increment(ref messageId);
            while (id == 0);
            return id;
        }

        private void Run(MqttMsgBase message, Func<Task> send)
        {
            if (!client.IsConnected)
            {
                MqttError?.Invoke(message, new MqttClientException(MqttClientErrorCode.ConnectionClosed));
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    await send();
                }
                catch (Exception e)
                {
                    MqttError?.Invoke(message, e);
                }
            });
        }

        private Task OnReceived(MqttApplicationMessageReceivedEventArgs e)
        {
            var message = e.ApplicationMessage;
            MqttMsgPublishReceived?.Invoke(this, new MqttMsgPublishEventArgs(message.Topic, message.Payload.ToArray()));
            return Task.CompletedTask;
        }

        private static SslProtocols ToSslProtocols(MqttSslProtocols protocol) => protocol == MqttSslProtocols.TLSv1_2 ? SslProtocols.Tls12 : SslProtocols.None;
    }
}
