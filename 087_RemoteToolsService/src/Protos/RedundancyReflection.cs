#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RemoteToolsService.Protos {

  /// <summary>Holder for reflection information generated from Protos/redundancy.proto</summary>
  public static partial class RedundancyReflection {

    #region Descriptor
    /// <summary>
    /// Only the static constructor assigns this field. C# runs that constructor before the first
    /// access to any static member, so callers never see it unset.
    /// </summary>
    static pbr::FileDescriptor descriptor;
    /// <summary>File descriptor for Protos/redundancy.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The first read of this getter is what triggers the static constructor if it has not run
      // yet. The descriptor is therefore built lazily, on first use, and never rebuilt afterwards.
      get { return descriptor; }
    }
    /// <summary>
    /// If decoding or descriptor construction throws here, the runtime wraps the error in a
    /// TypeInitializationException. The class then stays unusable for the rest of the process, and
    /// so does every later access to Descriptor.
    /// </summary>
    static RedundancyReflection() {
      // The pieces are joined back into one base64 string before decoding, so their exact
      // characters and order matter. A single changed character can make FromBase64String throw a
      // FormatException, or yield bytes that fail to parse as a descriptor.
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
      // The empty array declares that this file depends on no other proto files. The two leading
      // nulls mean no top-level enums and no extensions. Each entry in the list is matched by
      // position to a message type in the decoded descriptor, so the 16 entries here (8 requests,
      // then 8 replies) must keep that order. Within an entry, the string array names the C#
      // properties in field order. For example, SetRedundancyPortRequest has the single property
      // "Newvalue", while GetRedundancyPortRequest passes null because it has no fields. The
      // trailing nulls stand for the absent oneofs, nested enums, extensions and nested message
      // types.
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

#endregion Designer generated code
