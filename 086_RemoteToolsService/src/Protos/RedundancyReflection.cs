/*
 * Builds the protobuf reflection descriptor for the redundancy messages once and exposes it
 * through a static property. The static constructor turns an embedded Base64 string into the
 * serialized descriptor bytes. It then hands those bytes, together with a table of the generated
 * message classes, to the protobuf library. The library links each described message to its C#
 * type, parser and property names. The first access to any static member of the class runs that
 * constructor, so callers only ever read the finished descriptor.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace RemoteToolsService.Protos {
  /// <summary>Holder for reflection information generated from Protos/redundancy.proto</summary>
  public abstract class RedundancyReflection {

    #region Descriptor
    /// <summary>File descriptor for Protos/redundancy.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Needs no null check or lock: the runtime runs the static constructor exactly once, before
      // this getter first returns. If building the descriptor throws, each access fails with a
      // TypeInitializationException instead of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Written only by the static constructor and read only through Descriptor, so after type
    /// initialization it never changes.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Every message class in this namespace that is listed below relies on this constructor having
    /// finished before its own reflection data is used.
    /// </summary>
    static RedundancyReflection() {
      // The chunks are joined into one Base64 string and decoded to raw bytes. A malformed chunk
      // makes FromBase64String throw a FormatException, which fails type initialization.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChdQcm90b3MvcmVkdW5kYW5jeS5wcm90bxIKcmVkdW5kYW5jeSIaChhHZXRS",
            "ZWR1bmRhbmN5UG9ydFJlcXVlc3QiIgogR2V0UmVkdW5kYW5jeVByb2plY3Rz",
            "UGF0aFJlcXVlc3QiIAoeR2V0UmVkdW5kYW5jeUxvZ2dlclBhdGhSZXF1ZXN0",
            "IiwKGFNldFJlZHVuZGFuY3lQb3J0UmVxdWVzdBIQCghuZXd2YWx1ZRgBIAEo",
            "CSI0CiBTZXRSZWR1bmRhbmN5UHJvamVjdHNQYXRoUmVxdWVzdBIQCghuZXd2",
            "YWx1ZRgBIAEoCSIyCh5TZXRSZWR1bmRhbmN5TG9nZ2VyUGF0aFJlcXVlc3QS",
            "EAoIbmV3dmFsdWUYASABKAkiHAoaUnVuUmVkdW5kYW5jeVJlbW90ZVJlcXVl",
            "c3QiNAohU2VuZFJlZHVuZGFuY3lMb2dUb0JlU2F2ZWRSZXF1ZXN0Eg8KB21l",
            "c3NhZ2UYASABKAkiJgoWR2V0UmVkdW5kYW5jeVBvcnRSZXBseRIMCgRwb3J0",
            "GAEgASgJIi4KHkdldFJlZHVuZGFuY3lQcm9qZWN0c1BhdGhSZXBseRIMCgRw",
            "YXRoGAEgASgJIiwKHEdldFJlZHVuZGFuY3lMb2dnZXJQYXRoUmVwbHkSDAoE",
            "cGF0aBgBIAEoCSIYChZTZXRSZWR1bmRhbmN5UG9ydFJlcGx5IiAKHlNldFJl",
            "ZHVuZGFuY3lQcm9qZWN0c1BhdGhSZXBseSIeChxTZXRSZWR1bmRhbmN5TG9n",
            "Z2VyUGF0aFJlcGx5IioKGFJ1blJlZHVuZGFuY3lSZW1vdGVSZXBseRIOCgZz",
            "dGF0dXMYASABKAUiIQofU2VuZFJlZHVuZGFuY3lMb2dUb0JlU2F2ZWRSZXBs",
            "eTL5BgoKUmVkdW5kYW5jeRJdChFHZXRSZWR1bmRhbmN5UG9ydBIkLnJlZHVu",
            "ZGFuY3kuR2V0UmVkdW5kYW5jeVBvcnRSZXF1ZXN0GiIucmVkdW5kYW5jeS5H",
            "ZXRSZWR1bmRhbmN5UG9ydFJlcGx5EnUKGUdldFJlZHVuZGFuY3lQcm9qZWN0",
            "c1BhdGgSLC5yZWR1bmRhbmN5LkdldFJlZHVuZGFuY3lQcm9qZWN0c1BhdGhS",
            "ZXF1ZXN0GioucmVkdW5kYW5jeS5HZXRSZWR1bmRhbmN5UHJvamVjdHNQYXRo",
            "UmVwbHkSbwoXR2V0UmVkdW5kYW5jeUxvZ2dlclBhdGgSKi5yZWR1bmRhbmN5",
            "LkdldFJlZHVuZGFuY3lMb2dnZXJQYXRoUmVxdWVzdBooLnJlZHVuZGFuY3ku",
            "R2V0UmVkdW5kYW5jeUxvZ2dlclBhdGhSZXBseRJdChFTZXRSZWR1bmRhbmN5",
            "UG9ydBIkLnJlZHVuZGFuY3kuU2V0UmVkdW5kYW5jeVBvcnRSZXF1ZXN0GiIu",
            "cmVkdW5kYW5jeS5TZXRSZWR1bmRhbmN5UG9ydFJlcGx5EnUKGVNldFJlZHVu",
            "ZGFuY3lQcm9qZWN0c1BhdGgSLC5yZWR1bmRhbmN5LlNldFJlZHVuZGFuY3lQ",
            "cm9qZWN0c1BhdGhSZXF1ZXN0GioucmVkdW5kYW5jeS5TZXRSZWR1bmRhbmN5",
            "UHJvamVjdHNQYXRoUmVwbHkSbwoXU2V0UmVkdW5kYW5jeUxvZ2dlclBhdGgS",
            "Ki5yZWR1bmRhbmN5LlNldFJlZHVuZGFuY3lMb2dnZXJQYXRoUmVxdWVzdBoo",
            "LnJlZHVuZGFuY3kuU2V0UmVkdW5kYW5jeUxvZ2dlclBhdGhSZXBseRJjChNS",
            "dW5SZWR1bmRhbmN5UmVtb3RlEiYucmVkdW5kYW5jeS5SdW5SZWR1bmRhbmN5",
            "UmVtb3RlUmVxdWVzdBokLnJlZHVuZGFuY3kuUnVuUmVkdW5kYW5jeVJlbW90",
            "ZVJlcGx5EngKGlNlbmRSZWR1bmRhbmN5TG9nVG9CZVNhdmVkEi0ucmVkdW5k",
            "YW5jeS5TZW5kUmVkdW5kYW5jeUxvZ1RvQmVTYXZlZFJlcXVlc3QaKy5yZWR1",
            "bmRhbmN5LlNlbmRSZWR1bmRhbmN5TG9nVG9CZVNhdmVkUmVwbHlCHKoCGVJl",
            "bW90ZVRvb2xzU2VydmljZS5Qcm90b3NiBnByb3RvMw=="));
      // The empty array declares that this file depends on no other descriptor files. The two
      // nulls in the outer GeneratedClrTypeInfo mean there are no top-level enums and no
      // extensions. The library pairs the sixteen inner entries with the message definitions in
      // the serialized bytes by position. Reordering, adding or removing an entry without changing
      // the bytes would bind the wrong class or parser to a message. In each entry, the string
      // array lists the C# property names for the message's fields in field order, such as
      // "Newvalue" for the three Set requests and "Path" for the two path replies. A null there
      // means the message has no fields, as with every Get request and the Set replies. The
      // trailing four nulls mean no oneofs, nested enums, extensions or nested message types.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.GetRedundancyPortRequest), global::RemoteToolsService.Protos.GetRedundancyPortRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.GetRedundancyProjectsPathRequest), global::RemoteToolsService.Protos.GetRedundancyProjectsPathRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.GetRedundancyLoggerPathRequest), global::RemoteToolsService.Protos.GetRedundancyLoggerPathRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.SetRedundancyPortRequest), global::RemoteToolsService.Protos.SetRedundancyPortRequest.Parser, new[]{ "Newvalue" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.SetRedundancyProjectsPathRequest), global::RemoteToolsService.Protos.SetRedundancyProjectsPathRequest.Parser, new[]{ "Newvalue" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.SetRedundancyLoggerPathRequest), global::RemoteToolsService.Protos.SetRedundancyLoggerPathRequest.Parser, new[]{ "Newvalue" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.RunRedundancyRemoteRequest), global::RemoteToolsService.Protos.RunRedundancyRemoteRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.SendRedundancyLogToBeSavedRequest), global::RemoteToolsService.Protos.SendRedundancyLogToBeSavedRequest.Parser, new[]{ "Message" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.GetRedundancyPortReply), global::RemoteToolsService.Protos.GetRedundancyPortReply.Parser, new[]{ "Port" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.GetRedundancyProjectsPathReply), global::RemoteToolsService.Protos.GetRedundancyProjectsPathReply.Parser, new[]{ "Path" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.GetRedundancyLoggerPathReply), global::RemoteToolsService.Protos.GetRedundancyLoggerPathReply.Parser, new[]{ "Path" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.SetRedundancyPortReply), global::RemoteToolsService.Protos.SetRedundancyPortReply.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.SetRedundancyProjectsPathReply), global::RemoteToolsService.Protos.SetRedundancyProjectsPathReply.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.SetRedundancyLoggerPathReply), global::RemoteToolsService.Protos.SetRedundancyLoggerPathReply.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.RunRedundancyRemoteReply), global::RemoteToolsService.Protos.RunRedundancyRemoteReply.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.SendRedundancyLogToBeSavedReply), global::RemoteToolsService.Protos.SendRedundancyLogToBeSavedReply.Parser, null, null, null, null, null)
          }));
    }
    #endregion

  }
}
