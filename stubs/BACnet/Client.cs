// Stand-in for the BACnet library's client and transports (System.IO.BACnet): no network. The
// devices are plain in-memory ones: one per address (BACnet/IP: the host of the address, this
// machine only: 127.x, localhost, ::1). Each holds its Device object (the instance asked), whose
// SYSTEM_STATUS reads operational, and the properties written to its objects, so a written value
// reads back and a read of a property never written is refused. A request to any other address
// gets no answer: it fails after the timeout.
// MS/TP and Who-Is find no device.
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace System.IO.BACnet
{
    public interface IBacnetTransport : IDisposable
    {
        void Start();
    }

    public interface IBacnetSerialTransport : IDisposable
    {
    }

    public class BacnetIpUdpProtocolTransport : IBacnetTransport
    {
        public BacnetIpUdpProtocolTransport(int port, bool useExclusivePort = false, bool dontFragment = false, int maxPayload = 1472, string localEndpointIp = "")
        {
        }

        public void Start() { }
        public void Dispose() { }
    }

    public class BacnetPipeTransport : IBacnetSerialTransport
    {
        public BacnetPipeTransport(string name, bool isServer = false) { }
        public void Dispose() { }
    }

    public class BacnetMstpProtocolTransport : IBacnetTransport
    {
        public BacnetMstpProtocolTransport(string port, int baudRate, short sourceAddress = -1, byte maxMaster = 127, byte maxInfoFrames = 1) { }
        public BacnetMstpProtocolTransport(IBacnetSerialTransport transport, short sourceAddress = -1, byte maxMaster = 127, byte maxInfoFrames = 1) { }
        public void Start() { }
        public void Dispose() { }
    }

    public class BacnetAddress
    {
        private readonly BacnetAddressTypes type;
        private readonly string text;

        public BacnetAddress(BacnetAddressTypes addressType, string address, ushort network = 0)
        {
            type = addressType;
            text = address ?? "";
        }

        public BacnetAddress(BacnetAddressTypes addressType, ushort network, byte[] address)
        {
            type = addressType;
            text = string.Join(".", address ?? new byte[0]);
        }

        /// <summary>The host part of an IP address ("127.0.0.1:47808" gives "127.0.0.1").</summary>
        internal string Host => type == BacnetAddressTypes.IP ? (text.Contains(':') && !text.StartsWith("::") ? text.Substring(0, text.LastIndexOf(':')) : text).Trim() : null;

        public override string ToString() => text;
    }

    public class BacnetClient : IDisposable
    {
        public delegate void IamHandler(BacnetClient sender, BacnetAddress adr, uint deviceId, uint maxAPDU, BacnetSegmentations segmentation, ushort vendorId);
        public delegate void WhoIsHandler(BacnetClient sender, BacnetAddress adr, int lowLimit, int highLimit);

        public event IamHandler OnIam;
        public event WhoIsHandler OnWhoIs;

        /// <summary>Per device host: object/property -> values.</summary>
        private static readonly Dictionary<string, Dictionary<(BacnetObjectTypes, uint, BacnetPropertyIds), IList<BacnetValue>>> devices = new();

        public BacnetClient(IBacnetTransport transport, int timeout = 1000, int retries = 3)
        {
            Transport = transport;
            Timeout = timeout;
            Retries = retries;
        }

        public IBacnetTransport Transport { get; }
        public int Timeout { get; set; }
        public int Retries { get; set; }
        public uint WritePriority { get; set; }

        public void Start() => Transport?.Start();

        public void WhoIs(int lowLimit = -1, int highLimit = -1, BacnetAddress receiver = null) { }

        public void Dispose() => Transport?.Dispose();

        private Dictionary<(BacnetObjectTypes, uint, BacnetPropertyIds), IList<BacnetValue>> Device(BacnetAddress adr)
        {
            string host = adr?.Host;
            if (host == null || !(host.StartsWith("127.") || host == "localhost" || host == "::1"))
            {
                Thread.Sleep(Math.Max(0, Timeout));
                return null;
            }
            lock (devices)
            {
                if (!devices.TryGetValue(host, out var memory))
                    devices[host] = memory = new();
                return memory;
            }
        }

        /// <summary>The values written to the property; null when it was never written. The device's own Device object answers its SYSTEM_STATUS: operational.</summary>
        private static IList<BacnetValue> Get(Dictionary<(BacnetObjectTypes, uint, BacnetPropertyIds), IList<BacnetValue>> device, BacnetObjectId id, BacnetPropertyIds property)
        {
            if (id.type == BacnetObjectTypes.OBJECT_DEVICE && property == BacnetPropertyIds.PROP_SYSTEM_STATUS)
                return new List<BacnetValue> { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, 0u) }; // operational
            lock (device)
                return device.TryGetValue((id.type, id.instance, property), out var values) ? values.ToList() : null;
        }

        public bool ReadPropertyRequest(BacnetAddress adr, BacnetObjectId objectId, BacnetPropertyIds propertyId, out IList<BacnetValue> valueList, byte invokeId = 0, uint arrayIndex = Serialize.ASN1.BACNET_ARRAY_ALL)
        {
            var device = Device(adr);
            valueList = device == null ? null : Get(device, objectId, propertyId);
            return valueList != null;
        }

        public bool ReadPropertyMultipleRequest(BacnetAddress adr, IList<BacnetReadAccessSpecification> properties, out IList<BacnetReadAccessResult> values, byte invokeId = 0)
        {
            var device = Device(adr);
            values = device == null ? null : properties.Select(p => new BacnetReadAccessResult
            {
                objectIdentifier = p.objectIdentifier,
                // A property never written answers no value.
                values = p.propertyReferences.Select(r => new BacnetPropertyValue { value = Get(device, p.objectIdentifier, (BacnetPropertyIds)r.propertyIdentifier) ?? new List<BacnetValue>() }).ToList(),
            }).ToList();
            return device != null;
        }

        public bool WritePropertyRequest(BacnetAddress adr, BacnetObjectId objectId, BacnetPropertyIds propertyId, IEnumerable<BacnetValue> valueList, byte invokeId = 0)
        {
            var device = Device(adr);
            if (device == null)
                return false;
            lock (device)
                device[(objectId.type, objectId.instance, propertyId)] = valueList.ToList();
            return true;
        }

        public void SynchronizeTime(BacnetAddress adr, DateTime dateTime, BacnetAddress source = null) { }
    }
}
