// Stand-in for LibUA (the outside OPC UA library, LibUA.Core namespace): the request and result
// records of the OPC UA services the tree calls (discovery, session, read/write, browse,
// subscriptions, method call). Plain data holders.

namespace LibUA.Core
{
    public class ApplicationDescription
    {
        public string ApplicationUri { get; }
        public string ProductUri { get; }
        public LocalizedText ApplicationName { get; }
        public ApplicationType Type { get; }
        public string[] DiscoveryUrls { get; }
        public ApplicationDescription(string applicationUri, string productUri, LocalizedText applicationName, ApplicationType type,
            string gatewayServerUri, string discoveryProfileUri, string[] discoveryUrls)
        {
            ApplicationUri = applicationUri; ProductUri = productUri; ApplicationName = applicationName; Type = type; DiscoveryUrls = discoveryUrls;
        }
    }

    public class UserTokenPolicy
    {
        public string PolicyId { get; set; }
        public UserTokenType TokenType { get; set; }
        public UserTokenPolicy(string policyId, UserTokenType tokenType) { PolicyId = policyId; TokenType = tokenType; }
    }

    public class EndpointDescription
    {
        public string EndpointUrl { get; set; }
        public byte[] ServerCertificate { get; set; }
        public MessageSecurityMode SecurityMode { get; set; }
        public string SecurityPolicyUri { get; set; }
        public UserTokenPolicy[] UserIdentityTokens { get; set; }
    }

    public class UserIdentityAnonymousToken
    {
        public string PolicyId { get; }
        public UserIdentityAnonymousToken(string policyId) { PolicyId = policyId; }
    }

    public class UserIdentityUsernameToken
    {
        public string PolicyId { get; }
        public string Username { get; }
        public byte[] PasswordHash { get; }
        public string Algorithm { get; }
        public UserIdentityUsernameToken(string policyId, string username, byte[] passwordHash, string algorithm)
        {
            PolicyId = policyId; Username = username; PasswordHash = passwordHash; Algorithm = algorithm;
        }
    }

    public class ReadValueId
    {
        public NodeId NodeId { get; }
        public NodeAttribute AttributeId { get; }
        public string IndexRange { get; }
        public QualifiedName DataEncoding { get; }
        public ReadValueId(NodeId nodeId, NodeAttribute attributeId, string indexRange, QualifiedName dataEncoding)
        {
            NodeId = nodeId; AttributeId = attributeId; IndexRange = indexRange; DataEncoding = dataEncoding;
        }
    }

    public class WriteValue
    {
        public NodeId NodeId { get; }
        public NodeAttribute AttributeId { get; }
        public string IndexRange { get; }
        public DataValue Value { get; }
        public WriteValue(NodeId nodeId, NodeAttribute attributeId, string indexRange, DataValue value)
        {
            NodeId = nodeId; AttributeId = attributeId; IndexRange = indexRange; Value = value;
        }
    }

    public class BrowseDescription
    {
        public NodeId Id { get; }
        public BrowseDirection Direction { get; }
        public NodeId ReferenceType { get; }
        public bool IncludeSubtypes { get; }
        public uint NodeClassMask { get; }
        public BrowseResultMask ResultMask { get; }
        public BrowseDescription(NodeId id, BrowseDirection direction, NodeId referenceType, bool includeSubtypes, uint nodeClassMask, BrowseResultMask resultMask)
        {
            Id = id; Direction = direction; ReferenceType = referenceType; IncludeSubtypes = includeSubtypes; NodeClassMask = nodeClassMask; ResultMask = resultMask;
        }
    }

    public class ReferenceDescription
    {
        public NodeId ReferenceTypeId { get; set; }
        public bool IsForward { get; set; }
        public NodeId TargetId { get; set; }
        public QualifiedName BrowseName { get; set; }
        public LocalizedText DisplayName { get; set; }
        public NodeClass NodeClass { get; set; }
        public NodeId TypeDefinition { get; set; }
    }

    public class BrowseResult
    {
        public StatusCode StatusCode { get; set; }
        public byte[] ContinuationPoint { get; set; }
        public ReferenceDescription[] Refs { get; set; }
    }

    public class RelativePathElement
    {
        public NodeId ReferenceTypeId { get; }
        public bool IsInverse { get; }
        public bool IncludeSubtypes { get; }
        public QualifiedName TargetName { get; }
        public RelativePathElement(NodeId referenceTypeId, bool isInverse, bool includeSubtypes, QualifiedName targetName)
        {
            ReferenceTypeId = referenceTypeId; IsInverse = isInverse; IncludeSubtypes = includeSubtypes; TargetName = targetName;
        }
    }

    public class BrowsePath
    {
        public NodeId StartingNode { get; }
        public RelativePathElement[] RelativePath { get; }
        public BrowsePath(NodeId startingNode, RelativePathElement[] relativePath) { StartingNode = startingNode; RelativePath = relativePath; }
    }

    public class BrowsePathTarget
    {
        public NodeId Target { get; set; }
        public uint RemainingPathIndex { get; set; }
    }

    public class BrowsePathResult
    {
        public StatusCode StatusCode { get; set; }
        public BrowsePathTarget[] Targets { get; set; }
    }

    public class MonitoringParameters
    {
        public uint ClientHandle { get; }
        public double SamplingInterval { get; }
        public ExtensionObject Filter { get; }
        public uint QueueSize { get; }
        public bool DiscardOldest { get; }
        public MonitoringParameters(uint clientHandle, double samplingInterval, ExtensionObject filter, uint queueSize, bool discardOldest)
        {
            ClientHandle = clientHandle; SamplingInterval = samplingInterval; Filter = filter; QueueSize = queueSize; DiscardOldest = discardOldest;
        }
    }

    public class MonitoredItemCreateRequest
    {
        public ReadValueId ItemToMonitor { get; }
        public MonitoringMode Mode { get; }
        public MonitoringParameters RequestedParameters { get; }
        public MonitoredItemCreateRequest(ReadValueId itemToMonitor, MonitoringMode mode, MonitoringParameters requestedParameters)
        {
            ItemToMonitor = itemToMonitor; Mode = mode; RequestedParameters = requestedParameters;
        }
    }

    public class MonitoredItemCreateResult
    {
        public StatusCode StatusCode { get; set; }
        public uint MonitoredItemId { get; set; }
    }

    public class CallMethodRequest
    {
        public NodeId ObjectId { get; }
        public NodeId MethodId { get; }
        public object[] InputArguments { get; }
        public CallMethodRequest(NodeId objectId, NodeId methodId, object[] inputArguments)
        {
            ObjectId = objectId; MethodId = methodId; InputArguments = inputArguments;
        }
    }

    public class CallMethodResult
    {
        public StatusCode StatusCode { get; set; }
        public StatusCode[] Results { get; set; }
        public object[] Outputs { get; set; }
    }
}
