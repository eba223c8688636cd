// Stand-in for LibUA (the outside OPC UA library, LibUA.Core namespace): node ids, values,
// names and the codes and enums the tree uses. No OPC UA encoding is done here.
using System;

namespace LibUA.Core
{
    public enum StatusCode : uint
    {
        Good = 0,
        BadCommunicationError = 0x80050000,
        BadTimeout = 0x800A0000,
        BadSecurityPolicyRejected = 0x80550000,
        BadNotConnected = 0x808A0000,
        BadConnectionRejected = 0x80AC0000,
    }

    public enum NodeAttribute : uint
    {
        NodeId = 1, NodeClass = 2, BrowseName = 3, DisplayName = 4, Description = 5,
        Value = 13, DataType = 14, ValueRank = 15, ArrayDimensions = 16,
    }

    [Flags]
    public enum NodeClass : uint
    {
        Unspecified = 0, Object = 1, Variable = 2, Method = 4, ObjectType = 8,
        VariableType = 16, ReferenceType = 32, DataType = 64, View = 128,
    }

    public enum BrowseDirection : uint { Forward = 0, Inverse = 1, Both = 2 }

    [Flags]
    public enum BrowseResultMask : uint
    {
        None = 0, ReferenceTypeId = 1, IsForward = 2, NodeClass = 4, BrowseName = 8,
        DisplayName = 16, TypeDefinition = 32, All = 63,
    }

    public enum MessageSecurityMode : uint { Invalid = 0, None = 1, Sign = 2, SignAndEncrypt = 3 }

    public enum SecurityPolicy
    {
        Invalid, None, Basic256, Basic128Rsa15, Basic256Sha256, Aes128_Sha256_RsaOaep, Aes256_Sha256_RsaPss,
    }

    public enum ApplicationType : uint { Server = 0, Client = 1, ClientAndServer = 2, DiscoveryServer = 3 }

    public enum MonitoringMode : uint { Disabled = 0, Sampling = 1, Reporting = 2 }

    public enum TimestampsToReturn : uint { Source = 0, Server = 1, Both = 2, Neither = 3 }

    /// <summary>Standard node ids of namespace 0 (data types and folders) that the tree names.</summary>
    public enum UAConst : uint
    {
        Boolean = 1, SByte = 2, Byte = 3, Int16 = 4, UInt16 = 5, Int32 = 6, UInt32 = 7, Int64 = 8,
        UInt64 = 9, Float = 10, Double = 11, String = 12, DateTime = 13, Guid = 14, ByteString = 15,
        XmlElement = 16, NodeId = 17, ExpandedNodeId = 18, StatusCode = 19, QualifiedName = 20,
        LocalizedText = 21, Structure = 22, DataValue = 23, BaseDataType = 24, DiagnosticInfo = 25,
        Number = 26, Integer = 27, UInteger = 28, Enumeration = 29,
        RootFolder = 84, ObjectsFolder = 85, TypesFolder = 86, ViewsFolder = 87,
    }

    public class NodeId
    {
        public static readonly NodeId Zero = new NodeId(0u);

        public ushort NamespaceIndex { get; }
        public uint NumericIdentifier { get; }
        public string StringIdentifier { get; }

        public NodeId(uint numericIdentifier) : this(0, numericIdentifier) { }
        public NodeId(UAConst id) : this(0, (uint)id) { }
        public NodeId(ushort namespaceIndex, uint numericIdentifier)
        {
            NamespaceIndex = namespaceIndex;
            NumericIdentifier = numericIdentifier;
        }
        public NodeId(ushort namespaceIndex, string stringIdentifier)
        {
            NamespaceIndex = namespaceIndex;
            StringIdentifier = stringIdentifier;
        }

        /// <summary>Parses "ns=2;s=Name", "ns=0;i=84", "i=84" or "s=Name"; null when the text is no node id.</summary>
        public static NodeId TryParse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            ushort ns = 0;
            string rest = text.Trim();
            if (rest.StartsWith("ns=", StringComparison.Ordinal))
            {
                int semi = rest.IndexOf(';');
                if (semi < 0 || !ushort.TryParse(rest.Substring(3, semi - 3), out ns)) return null;
                rest = rest.Substring(semi + 1);
            }
            if (rest.StartsWith("i=", StringComparison.Ordinal))
                return uint.TryParse(rest.Substring(2), out uint id) ? new NodeId(ns, id) : null;
            if (rest.StartsWith("s=", StringComparison.Ordinal))
                return new NodeId(ns, rest.Substring(2));
            return null;
        }

        public override string ToString()
        {
            string id = StringIdentifier != null ? "s=" + StringIdentifier : "i=" + NumericIdentifier;
            return NamespaceIndex == 0 ? id : "ns=" + NamespaceIndex + ";" + id;
        }

        public override bool Equals(object obj) =>
            obj is NodeId o && o.NamespaceIndex == NamespaceIndex && o.NumericIdentifier == NumericIdentifier && o.StringIdentifier == StringIdentifier;

        public override int GetHashCode() => HashCode.Combine(NamespaceIndex, NumericIdentifier, StringIdentifier);
    }

    public class QualifiedName
    {
        public ushort NamespaceIndex { get; set; }
        public string Name { get; set; }
        public QualifiedName() { }
        public QualifiedName(string name) { Name = name; }
        public QualifiedName(ushort namespaceIndex, string name) { NamespaceIndex = namespaceIndex; Name = name; }
        public override string ToString() => Name;
    }

    public class LocalizedText
    {
        public string Locale { get; set; }
        public string Text { get; set; }
        public LocalizedText(string text) { Text = text; }
        public LocalizedText(string locale, string text) { Locale = locale; Text = text; }
        public override string ToString() => Text;
    }

    public class DataValue
    {
        public object Value { get; set; }
        public StatusCode? StatusCode { get; set; }
        public DateTime? SourceTimestamp { get; set; }
        public DataValue(object value = null, StatusCode? statusCode = null, DateTime? sourceTimestamp = null)
        {
            Value = value;
            StatusCode = statusCode;
            SourceTimestamp = sourceTimestamp;
        }
    }

    public class ExtensionObject
    {
        public NodeId TypeId { get; set; }
        public byte[] Body { get; set; }
        public object Payload { get; set; }

        /// <summary>No binary decoding in the stand-in: true only when a payload is already there.</summary>
        public bool TryDecodeByteString() => Payload != null;
    }

    public class Argument
    {
        public string Name { get; set; }
        public NodeId DataType { get; set; }
        public int ValueRank { get; set; }
        public uint[] ArrayDimensions { get; set; }
        public LocalizedText Description { get; set; }
        public Argument(string name, NodeId dataType, int valueRank, uint[] arrayDimensions, LocalizedText description)
        {
            Name = name; DataType = dataType; ValueRank = valueRank; ArrayDimensions = arrayDimensions; Description = description;
        }
    }

    public static class ArrayHelper
    {
        public static T[] SubArray<T>(this T[] data, int index, int length)
        {
            T[] result = new T[length];
            Array.Copy(data, index, result, 0, length);
            return result;
        }
    }
}
