namespace Kernel.Helpers
{
    /// <summary>
    /// MQTT item; QoS is the MQTT delivery level.
    /// </summary>
    public interface IDriverMqttURI : ICommURI
    {
        string Topic { get; set; }
        byte QoS { get; set; }
        bool Retain { get; set; }
    }
}
