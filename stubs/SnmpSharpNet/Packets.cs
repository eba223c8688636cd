// Stand-in for SnmpSharpNet's PDUs, packets, agent parameters, UdpTarget (requests) and TrapAgent
// (traps): SNMP v1/v2c messages and v3 messages without authentication or privacy (engine
// discovery included), BER encoded over UDP; only what the SNMP driver uses.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SnmpSharpNet
{
    public enum PduType : byte
    {
        Get = 0xA0,
        Response = 0xA2,
        Set = 0xA3,
        Trap = 0xA4,
        V2Trap = 0xA7,
        Report = 0xA8
    }

    public enum AuthenticationDigests
    {
        None
    }

    public enum PrivacyProtocols
    {
        None
    }

    public static class SnmpError
    {
        private static readonly string[] Messages =
        {
            "No error", "Request too big", "Object name not found", "Bad value", "Read-only object", "General error",
            "No access", "Wrong type", "Wrong length", "Wrong encoding", "Wrong value", "No creation",
            "Inconsistent value", "Resource unavailable", "Commit failed", "Undo failed", "Authorization error",
            "Not writable", "Inconsistent name"
        };

        public static string ErrorMessage(int errorCode)
        {
            return errorCode >= 0 && errorCode < Messages.Length ? Messages[errorCode] : "Unknown error " + errorCode;
        }
    }

    public class Pdu
    {
        private static int nextRequestId = new Random().Next(1, int.MaxValue / 2);

        public Pdu(PduType type)
        {
            Type = type;
            RequestId = Interlocked.Increment(ref nextRequestId);
        }

        public PduType Type { get; set; }
        public int RequestId { get; set; }
        public int ErrorStatus { get; set; }
        public int ErrorIndex { get; set; }
        public VbCollection VbList { get; } = new VbCollection();
        /// <summary>Of a v2 trap: snmpTrapOID.0, sent (and read) ahead of the other variables.</summary>
        public Oid TrapObjectID { get; set; }
        public TimeTicks TrapSysUpTime { get; set; }

        internal byte[] Encode()
        {
            var list = VbList;
            if (Type == PduType.V2Trap && TrapObjectID != null)
            {
                list = new VbCollection();
                list.Add(SnmpConstants.SysUpTime, TrapSysUpTime ?? new TimeTicks(0));
                list.Add(SnmpConstants.TrapObjectId, TrapObjectID);
                foreach (Vb vb in VbList)
                    list.Add(vb);
            }
            return Ber.Sequence((byte)Type, Ber.Tlv(SnmpConstants.SMI_INTEGER, Ber.Int(RequestId)),
                Ber.Tlv(SnmpConstants.SMI_INTEGER, Ber.Int(ErrorStatus)), Ber.Tlv(SnmpConstants.SMI_INTEGER, Ber.Int(ErrorIndex)), list.Encode());
        }

        internal static Pdu Decode(BerReader reader)
        {
            byte tag = reader.PeekTag();
            BerReader content = reader.Enter(tag);
            var pdu = new Pdu((PduType)tag)
            {
                RequestId = (int)content.ReadInt(),
                ErrorStatus = (int)content.ReadInt(),
                ErrorIndex = (int)content.ReadInt()
            };
            foreach (Vb vb in VbCollection.Decode(content))
            {
                if (pdu.Type == PduType.V2Trap && vb.Oid.Equals(SnmpConstants.SysUpTime) && vb.Value is TimeTicks ticks)
                    pdu.TrapSysUpTime = ticks;
                else if (pdu.Type == PduType.V2Trap && vb.Oid.Equals(SnmpConstants.TrapObjectId) && vb.Value is Oid trapOid)
                    pdu.TrapObjectID = trapOid;
                else
                    pdu.VbList.Add(vb);
            }
            return pdu;
        }
    }

    /// <summary>The PDU of a v1 trap.</summary>
    public class TrapPdu
    {
        public Oid Enterprise { get; set; }
        public IpAddress AgentAddress { get; set; }
        public int Generic { get; set; }
        public int Specific { get; set; }
        public uint TimeStamp { get; set; }
        public VbCollection VbList { get; } = new VbCollection();

        internal byte[] Encode()
        {
            return Ber.Sequence((byte)PduType.Trap, Enterprise.Encode(), AgentAddress.Encode(), Ber.Tlv(SnmpConstants.SMI_INTEGER, Ber.Int(Generic)),
                Ber.Tlv(SnmpConstants.SMI_INTEGER, Ber.Int(Specific)), new TimeTicks(TimeStamp).Encode(), VbList.Encode());
        }
    }

    public abstract class SnmpPacket
    {
        public SnmpVersion Version { get; protected set; }

        public virtual Pdu Pdu { get; set; }

        public abstract void decode(byte[] buffer, int length);

        public abstract byte[] encode();

        /// <summary>The version field of a packet (0 v1, 1 v2c, 3 v3).</summary>
        public static int GetProtocolVersion(byte[] buffer, int length)
        {
            return (int)new BerReader(buffer, 0, length).Enter(SnmpConstants.SMI_SEQUENCE).ReadInt();
        }
    }

    /// <summary>A v1 or v2c message: version, community, PDU.</summary>
    public class SnmpV2Packet : SnmpPacket
    {
        public SnmpV2Packet()
        {
            Version = SnmpVersion.Ver2;
        }

        public OctetString Community { get; set; } = new OctetString("public");

        public override void decode(byte[] buffer, int length)
        {
            BerReader message = new BerReader(buffer, 0, length).Enter(SnmpConstants.SMI_SEQUENCE);
            Version = (SnmpVersion)message.ReadInt();
            Community = new OctetString(message.Read(SnmpConstants.SMI_STRING));
            Pdu = Pdu.Decode(message);
        }

        public override byte[] encode()
        {
            return Ber.Sequence(SnmpConstants.SMI_SEQUENCE, Ber.Tlv(SnmpConstants.SMI_INTEGER, Ber.Int((int)Version)), Community.Encode(), Pdu.Encode());
        }
    }

    public class SnmpV1Packet : SnmpV2Packet
    {
        public SnmpV1Packet()
        {
            Version = SnmpVersion.Ver1;
        }
    }

    public class SnmpV1TrapPacket
    {
        public OctetString Community { get; set; }
        public TrapPdu Pdu { get; set; }

        public void decode(byte[] buffer, int length)
        {
            BerReader message = new BerReader(buffer, 0, length).Enter(SnmpConstants.SMI_SEQUENCE);
            message.ReadInt();
            Community = new OctetString(message.Read(SnmpConstants.SMI_STRING));
            BerReader pdu = message.Enter((byte)PduType.Trap);
            Pdu = new TrapPdu
            {
                Enterprise = (Oid)pdu.ReadValue(),
                AgentAddress = (IpAddress)pdu.ReadValue(),
                Generic = (int)pdu.ReadInt(),
                Specific = (int)pdu.ReadInt(),
                TimeStamp = ((TimeTicks)pdu.ReadValue()).Value
            };
            foreach (Vb vb in VbCollection.Decode(pdu))
                Pdu.VbList.Add(vb);
        }

        public byte[] encode()
        {
            return Ber.Sequence(SnmpConstants.SMI_SEQUENCE, Ber.Tlv(SnmpConstants.SMI_INTEGER, Ber.Int(0)), Community.Encode(), Pdu.Encode());
        }
    }

    /// <summary>
    /// A v3 message with the user-based security model, without authentication or privacy.
    /// </summary>
    public class SnmpV3Packet : SnmpPacket
    {
        public SnmpV3Packet()
        {
            Version = SnmpVersion.Ver3;
        }

        public int MessageId { get; set; }
        public byte Flags { get; set; } = 0x04;
        public byte[] EngineId { get; set; } = Array.Empty<byte>();
        public int EngineBoots { get; set; }
        public int EngineTime { get; set; }
        public string UserName { get; set; } = "";

        public Pdu ScopedPdu
        {
            get => Pdu;
            set => Pdu = value;
        }

        public override byte[] encode()
        {
            byte[] header = Ber.Sequence(SnmpConstants.SMI_SEQUENCE, Ber.Tlv(SnmpConstants.SMI_INTEGER, Ber.Int(MessageId)),
                Ber.Tlv(SnmpConstants.SMI_INTEGER, Ber.Int(65507)), Ber.Tlv(SnmpConstants.SMI_STRING, new[] { Flags }), Ber.Tlv(SnmpConstants.SMI_INTEGER, Ber.Int(3)));
            byte[] usm = Ber.Sequence(SnmpConstants.SMI_SEQUENCE, new OctetString(EngineId).Encode(), Ber.Tlv(SnmpConstants.SMI_INTEGER, Ber.Int(EngineBoots)),
                Ber.Tlv(SnmpConstants.SMI_INTEGER, Ber.Int(EngineTime)), new OctetString(UserName).Encode(), new OctetString("").Encode(), new OctetString("").Encode());
            byte[] scoped = Ber.Sequence(SnmpConstants.SMI_SEQUENCE, new OctetString(EngineId).Encode(), new OctetString("").Encode(), Pdu.Encode());
            return Ber.Sequence(SnmpConstants.SMI_SEQUENCE, Ber.Tlv(SnmpConstants.SMI_INTEGER, Ber.Int(3)), header, Ber.Tlv(SnmpConstants.SMI_STRING, usm), scoped);
        }

        public override void decode(byte[] buffer, int length)
        {
            BerReader message = new BerReader(buffer, 0, length).Enter(SnmpConstants.SMI_SEQUENCE);
            message.ReadInt();
            BerReader header = message.Enter(SnmpConstants.SMI_SEQUENCE);
            MessageId = (int)header.ReadInt();
            header.ReadInt();
            Flags = header.Read(SnmpConstants.SMI_STRING).FirstOrDefault();
            byte[] usmBytes = message.Read(SnmpConstants.SMI_STRING);
            BerReader usm = new BerReader(usmBytes, 0, usmBytes.Length).Enter(SnmpConstants.SMI_SEQUENCE);
            EngineId = usm.Read(SnmpConstants.SMI_STRING);
            EngineBoots = (int)usm.ReadInt();
            EngineTime = (int)usm.ReadInt();
            UserName = new OctetString(usm.Read(SnmpConstants.SMI_STRING)).ToString();
            if ((Flags & 0x02) != 0)
                throw new SnmpException("Encrypted SNMPv3 messages are not supported");
            BerReader scoped = message.Enter(SnmpConstants.SMI_SEQUENCE);
            scoped.Read(SnmpConstants.SMI_STRING);
            scoped.Read(SnmpConstants.SMI_STRING);
            Pdu = Pdu.Decode(scoped);
        }
    }

    public interface IAgentParameters
    {
    }

    public class AgentParameters : IAgentParameters
    {
        public AgentParameters(OctetString community)
            : this(SnmpVersion.Ver1, community)
        {
        }

        public AgentParameters(SnmpVersion version, OctetString community)
        {
            Version = version;
            Community = community;
        }

        public SnmpVersion Version { get; set; }
        public OctetString Community { get; set; }
    }

    /// <summary>
    /// v3 user and engine; the engine's id, boots and time are learnt by discovery on the first
    /// request. Without authentication or privacy (the "None" digest and protocol), the secrets go unused.
    /// </summary>
    public class SecureAgentParameters : IAgentParameters
    {
        public string SecurityName { get; set; } = "";
        public byte[] EngineId { get; set; } = Array.Empty<byte>();
        public int EngineBoots { get; set; }
        public int EngineTime { get; set; }

        public void authPriv(string securityName, AuthenticationDigests authDigest, string authSecret, PrivacyProtocols privProtocol, string privSecret)
        {
            SecurityName = securityName;
        }
    }

    /// <summary>
    /// An agent at an address and port: a request is sent and its response awaited for the
    /// timeout, up to 1 + retry times; then SnmpException.
    /// </summary>
    public class UdpTarget : IDisposable
    {
        private readonly IPEndPoint agent;
        private readonly int timeout;
        private readonly int retry;
        private Socket socket;

        public UdpTarget(IPAddress peer, int port, int timeout, int retry)
        {
            agent = new IPEndPoint(peer, port);
            this.timeout = timeout;
            this.retry = retry;
            socket = new Socket(peer.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            socket.Bind(new IPEndPoint(peer.AddressFamily == AddressFamily.InterNetwork ? IPAddress.Any : IPAddress.IPv6Any, 0));
        }

        public SnmpPacket Request(Pdu pdu, IAgentParameters parameters)
        {
            if (parameters is SecureAgentParameters secure)
                return RequestV3(pdu, secure);
            var community = (AgentParameters)parameters;
            SnmpV2Packet packet = community.Version == SnmpVersion.Ver1 ? new SnmpV1Packet() : new SnmpV2Packet();
            packet.Community = community.Community;
            packet.Pdu = pdu;
            return Exchange(packet.encode(), buffer =>
            {
                SnmpV2Packet response = community.Version == SnmpVersion.Ver1 ? new SnmpV1Packet() : new SnmpV2Packet();
                response.decode(buffer, buffer.Length);
                return response.Pdu.RequestId == pdu.RequestId ? response : null;
            });
        }

        private SnmpPacket RequestV3(Pdu pdu, SecureAgentParameters parameters)
        {
            if (parameters.EngineId.Length == 0)
            {
                var discovery = new SnmpV3Packet { MessageId = new Random().Next(1, int.MaxValue), Pdu = new Pdu(PduType.Get) };
                var report = SendV3(discovery);
                parameters.EngineId = report.EngineId;
                parameters.EngineBoots = report.EngineBoots;
                parameters.EngineTime = report.EngineTime;
            }
            var packet = new SnmpV3Packet
            {
                MessageId = new Random().Next(1, int.MaxValue),
                EngineId = parameters.EngineId,
                EngineBoots = parameters.EngineBoots,
                EngineTime = parameters.EngineTime,
                UserName = parameters.SecurityName,
                Pdu = pdu
            };
            return SendV3(packet);
        }

        private SnmpV3Packet SendV3(SnmpV3Packet packet)
        {
            return (SnmpV3Packet)Exchange(packet.encode(), buffer =>
            {
                var response = new SnmpV3Packet();
                response.decode(buffer, buffer.Length);
                return response.MessageId == packet.MessageId ? response : null;
            });
        }

        private SnmpPacket Exchange(byte[] request, Func<byte[], SnmpPacket> match)
        {
            var buffer = new byte[65535];
            for (int attempt = 0; attempt <= retry; attempt++)
            {
                socket.SendTo(request, agent);
                var watch = System.Diagnostics.Stopwatch.StartNew();
                while (watch.ElapsedMilliseconds < timeout)
                {
                    socket.ReceiveTimeout = Math.Max(1, timeout - (int)watch.ElapsedMilliseconds);
                    EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    int length;
                    try
                    {
                        length = socket.ReceiveFrom(buffer, ref from);
                    }
                    catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut)
                    {
                        break;
                    }
                    try
                    {
                        SnmpPacket response = match(buffer.Take(length).ToArray());
                        if (response != null)
                            return response;
                    }
                    catch (SnmpException)
                    {
                        // Not a response of ours: wait on.
                    }
                }
            }
            throw new SnmpException("Request has reached maximum retries.");
        }

        public void Close()
        {
            socket?.Close();
            socket = null;
        }

        public void Dispose() => Close();
    }

    /// <summary>Sends traps (no response is awaited).</summary>
    public class TrapAgent
    {
        public void SendV1Trap(IpAddress receiver, int receiverPort, string community, Oid senderSysObjectID, IpAddress senderIpAdress, int genericTrap, int specificTrap, uint senderUpTime, VbCollection varList)
        {
            var pdu = new TrapPdu { Enterprise = senderSysObjectID, AgentAddress = senderIpAdress, Generic = genericTrap, Specific = specificTrap, TimeStamp = senderUpTime };
            foreach (Vb vb in varList)
                pdu.VbList.Add(vb);
            Send(receiver, receiverPort, new SnmpV1TrapPacket { Community = new OctetString(community), Pdu = pdu }.encode());
        }

        public void SendV2Trap(IpAddress receiver, int receiverPort, string community, uint senderUpTime, Oid trapObjectID, VbCollection varList)
        {
            var packet = new SnmpV2Packet { Community = new OctetString(community), Pdu = TrapPdu2(senderUpTime, trapObjectID, varList) };
            Send(receiver, receiverPort, packet.encode());
        }

        public void SendV3Trap(IpAddress receiver, int receiverPort, byte[] authoritativeEngineId, int engineBoots, int engineTime, string userName, uint senderUpTime, Oid trapObjectID, VbCollection varList)
        {
            var packet = new SnmpV3Packet
            {
                MessageId = new Random().Next(1, int.MaxValue),
                Flags = 0,
                EngineId = authoritativeEngineId,
                EngineBoots = engineBoots,
                EngineTime = engineTime,
                UserName = userName,
                Pdu = TrapPdu2(senderUpTime, trapObjectID, varList)
            };
            Send(receiver, receiverPort, packet.encode());
        }

        private static Pdu TrapPdu2(uint senderUpTime, Oid trapObjectID, VbCollection varList)
        {
            var pdu = new Pdu(PduType.V2Trap) { TrapObjectID = trapObjectID, TrapSysUpTime = new TimeTicks(senderUpTime) };
            foreach (Vb vb in varList)
                pdu.VbList.Add(vb);
            return pdu;
        }

        private static void Send(IpAddress receiver, int port, byte[] message)
        {
            using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.SendTo(message, new IPEndPoint((IPAddress)receiver, port));
        }
    }
}
