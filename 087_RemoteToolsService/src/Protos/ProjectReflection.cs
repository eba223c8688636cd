/*
 * Builds, once, the protobuf file descriptor for the request and reply messages of this namespace,
 * and hands it out through Descriptor. The static constructor turns embedded Base64 text into
 * descriptor bytes. It then passes those bytes to FileDescriptor.FromGeneratedCode, together with
 * a table that links each of 36 message classes to its parser and its property names. Descriptor
 * only returns the stored result. The runtime runs the constructor before the first read, so
 * callers never see a half-built object. No other descriptor files, file-level enums or extensions
 * take part.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

#pragma warning disable CS0612, CS0618, CS1591, CS3021, IDE0079, IDE1006, RCS1036, RCS1057, RCS1085, RCS1194
namespace RemoteToolsService.Protos {

  /// <summary>Holder for reflection information generated from Protos/project.proto</summary>
  public static class ProjectReflection {
    #region Descriptor

    /// <summary>
    /// Any read first triggers the static constructor, so the value returned is the finished
    /// descriptor. If that constructor threw, for example on malformed Base64 text or bytes that
    /// fail to parse, this access and every later use of the class throws
    /// TypeInitializationException. Callers should treat that as a build-level problem, not a
    /// runtime condition to retry.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // Every caller gets the same shared instance without taking a lock. No lock is needed
      // because the backing field is written only during type initialization, which the runtime
      // completes before any read can proceed.
      get { return descriptor; }
    }
    /// <summary>
    /// Backing store for Descriptor. Only the static constructor assigns it, exactly once, and the
    /// class offers no setter. It therefore never changes after initialization, and code holding
    /// the returned reference keeps seeing the same descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this exactly once per application domain, before the first access to any
    /// static member. It makes concurrent first callers wait, so the two steps below never race or
    /// repeat. The order matters: decoding has to finish first because FromGeneratedCode takes the
    /// raw bytes, and the field is assigned only after a successful build. A failure in either step
    /// leaves the field unset and makes the whole type unusable.
    /// </summary>
    static ProjectReflection() {
      // The concatenated pieces form one Base64 text and only make sense joined whole and in this
      // order. Dropping, reordering or hand-editing a piece either makes FromBase64String throw
      // FormatException or yields bytes that no longer parse as a descriptor. The message
      // definitions carried in these bytes must stay in step with the type table below, because
      // protobuf pairs the two by position, not by name. Any change to the message set has to
      // alter both together.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRQcm90b3MvcHJvamVjdC5wcm90bxIHcHJvamVjdCI7ChVCcm93c2VSZW1v",
            "dGVQY1JlcXVlc3QSDwoHZGlyUGF0aBgBIAEoCRIRCglzaG93RmlsZXMYAiAB",
            "KAgiOwoQQ2FuVXBsb2FkUmVxdWVzdBISCgp0YXJnZXRQYXRoGAEgASgJEhMK",
            "C3Byb2plY3ROYW1lGAIgASgJIlQKFFVwbG9hZFByb2plY3RSZXF1ZXN0EhQK",
            "DHByb2plY3RCeXRlcxgBIAEoDBISCgp0YXJnZXRQYXRoGAIgASgJEhIKCmZv",
            "bGRlck5hbWUYAyABKAkiiAEKEFNlbmRGaWxlc1JlcXVlc3QSEQoJdGFnZXRQ",
            "YXRoGAEgASgJEjMKBWZpbGVzGAIgAygLMiQucHJvamVjdC5TZW5kRmlsZXNS",
            "ZXF1ZXN0LkZpbGVzRW50cnkaLAoKRmlsZXNFbnRyeRILCgNrZXkYASABKAkS",
            "DQoFdmFsdWUYAiABKAw6AjgBIjwKEVBsYXlSZW1vdGVSZXF1ZXN0EhIKCnRh",
            "cmdldFBhdGgYASABKAkSEwoLcHJvamVjdE5hbWUYAiABKAkiGAoWSXNSdW5u",
            "aW5nUmVtb3RlUmVxdWVzdCITChFTdG9wUmVtb3RlUmVxdWVzdCI8CiZJbml0",
            "aWFsaXplRG93bmxvYWRSZW1vdGVQcm9qZWN0UmVxdWVzdBISCgp0YXJnZXRQ",
            "YXRoGAEgASgJIioKHERvd25sb2FkUmVtb3RlUHJvamVjdFJlcXVlc3QSCgoC",
            "aWQYASABKAMiMgokRmluYWxpemVEb3dubG9hZFJlbW90ZVByb2plY3RSZXF1",
            "ZXN0EgoKAmlkGAEgASgDIiYKFUdldFJlbW90ZUZpbGVzUmVxdWVzdBINCgVm",
            "aWxlcxgBIAMoCSI6Cg9TaG9ydGN1dFJlcXVlc3QSEgoKdGFyZ2V0UGF0aBgB",
            "IAEoCRITCgtwcm9qZWN0TmFtZRgCIAEoCSJCChdHZXRXZWJUYXJnZXRQYXRo",
            "UmVxdWVzdBISCgp0YXJnZXRQYXRoGAEgASgJEhMKC3Byb2plY3ROYW1lGAIg",
            "ASgJIlQKF1NldFdlYlRhcmdldFBhdGhSZXF1ZXN0EhIKCnRhcmdldFBhdGgY",
            "ASABKAkSEwoLcHJvamVjdE5hbWUYAiABKAkSEAoIbmV3VmFsdWUYAyABKAki",
            "SQoPU2F2ZUh0bWxSZXF1ZXN0EhIKCnRhcmdldFBhdGgYASABKAkSEwoLcHJv",
            "amVjdE5hbWUYAiABKAkSDQoFZmlsZXMYAyADKAkiTwoVT3BlbkZpbGVTdHJl",
            "YW1SZXF1ZXN0EhIKCnRhcmdldFBhdGgYASABKAkSEAoIZmlsZU5hbWUYAiAB",
            "KAkSEAoIZmlsZVNpemUYAyABKAMiOgoUU2VuZEZpbGVDaHVua1JlcXVlc3QS",
            "FAoMZmlsZVN0cmVhbUlkGAEgASgDEgwKBGRhdGEYAiABKAwiFAoSR2V0R3Jw",
            "Y1BvcnRSZXF1ZXN0Io4BChNCcm93c2VSZW1vdGVQY1JlcGx5EhEKCWZpcnN0",
            "Tm9kZRgBIAEoCRI2CgVub2RlcxgCIAMoCzInLnByb2plY3QuQnJvd3NlUmVt",
            "b3RlUGNSZXBseS5Ob2Rlc0VudHJ5GiwKCk5vZGVzRW50cnkSCwoDa2V5GAEg",
            "ASgJEg0KBXZhbHVlGAIgASgIOgI4ASIgCg5DYW5VcGxvYWRSZXBseRIOCgZz",
            "dGF0dXMYASABKAUiJAoSVXBsb2FkUHJvamVjdFJlcGx5Eg4KBnN0YXR1cxgB",
            "IAEoBSIQCg5TZW5kRmlsZXNSZXBseSIhCg9QbGF5UmVtb3RlUmVwbHkSDgoG",
            "c3RhdHVzGAEgASgFIikKFElzUnVubmluZ1JlbW90ZVJlcGx5EhEKCWlzUnVu",
            "bmluZxgBIAEoCCIhCg9TdG9wUmVtb3RlUmVwbHkSDgoGc3RhdHVzGAEgASgF",
            "IjIKJEluaXRpYWxpemVEb3dubG9hZFJlbW90ZVByb2plY3RSZXBseRIKCgJp",
            "ZBgBIAEoAyIvChpEb3dubG9hZFJlbW90ZVByb2plY3RSZXBseRIRCglmaWxl",
            "Qnl0ZXMYASABKAwiJAoiRmluYWxpemVEb3dubG9hZFJlbW90ZVByb2plY3RS",
            "ZXBseSJ7ChNHZXRSZW1vdGVGaWxlc1JlcGx5EjYKBWZpbGVzGAEgAygLMicu",
            "cHJvamVjdC5HZXRSZW1vdGVGaWxlc1JlcGx5LkZpbGVzRW50cnkaLAoKRmls",
            "ZXNFbnRyeRILCgNrZXkYASABKAkSDQoFdmFsdWUYAiABKAw6AjgBIh8KDVNo",
            "b3J0Y3V0UmVwbHkSDgoGc3RhdHVzGAEgASgFIiUKFUdldFdlYlRhcmdldFBh",
            "dGhSZXBseRIMCgRwYXRoGAEgASgJIhcKFVNldFdlYlRhcmdldFBhdGhSZXBs",
            "eSIPCg1TYXZlSHRtbFJlcGx5IiEKE09wZW5GaWxlU3RyZWFtUmVwbHkSCgoC",
            "aWQYASABKAMiJQoSU2VuZEZpbGVDaHVua1JlcGx5Eg8KB3N1Y2Nlc3MYASAB",
            "KAgiIAoQR2V0R3JwY1BvcnRSZXBseRIMCgRwb3J0GAEgASgFMsULCgdQcm9q",
            "ZWN0Ek4KDkJyb3dzZVJlbW90ZVBjEh4ucHJvamVjdC5Ccm93c2VSZW1vdGVQ",
            "Y1JlcXVlc3QaHC5wcm9qZWN0LkJyb3dzZVJlbW90ZVBjUmVwbHkSPwoJQ2Fu",
            "VXBsb2FkEhkucHJvamVjdC5DYW5VcGxvYWRSZXF1ZXN0GhcucHJvamVjdC5D",
            "YW5VcGxvYWRSZXBseRJLCg1VcGxvYWRQcm9qZWN0Eh0ucHJvamVjdC5VcGxv",
            "YWRQcm9qZWN0UmVxdWVzdBobLnByb2plY3QuVXBsb2FkUHJvamVjdFJlcGx5",
            "Ej8KCVNlbmRGaWxlcxIZLnByb2plY3QuU2VuZEZpbGVzUmVxdWVzdBoXLnBy",
            "b2plY3QuU2VuZEZpbGVzUmVwbHkSQgoKUGxheVJlbW90ZRIaLnByb2plY3Qu",
            "UGxheVJlbW90ZVJlcXVlc3QaGC5wcm9qZWN0LlBsYXlSZW1vdGVSZXBseRJR",
            "Cg9Jc1J1bm5pbmdSZW1vdGUSHy5wcm9qZWN0LklzUnVubmluZ1JlbW90ZVJl",
            "cXVlc3QaHS5wcm9qZWN0LklzUnVubmluZ1JlbW90ZVJlcGx5EkIKClN0b3BS",
            "ZW1vdGUSGi5wcm9qZWN0LlN0b3BSZW1vdGVSZXF1ZXN0GhgucHJvamVjdC5T",
            "dG9wUmVtb3RlUmVwbHkSgQEKH0luaXRpYWxpemVEb3dubG9hZFJlbW90ZVBy",
            "b2plY3QSLy5wcm9qZWN0LkluaXRpYWxpemVEb3dubG9hZFJlbW90ZVByb2pl",
            "Y3RSZXF1ZXN0Gi0ucHJvamVjdC5Jbml0aWFsaXplRG93bmxvYWRSZW1vdGVQ",
            "cm9qZWN0UmVwbHkSYwoVRG93bmxvYWRSZW1vdGVQcm9qZWN0EiUucHJvamVj",
            "dC5Eb3dubG9hZFJlbW90ZVByb2plY3RSZXF1ZXN0GiMucHJvamVjdC5Eb3du",
            "bG9hZFJlbW90ZVByb2plY3RSZXBseRJ7Ch1GaW5hbGl6ZURvd25sb2FkUmVt",
            "b3RlUHJvamVjdBItLnByb2plY3QuRmluYWxpemVEb3dubG9hZFJlbW90ZVBy",
            "b2plY3RSZXF1ZXN0GisucHJvamVjdC5GaW5hbGl6ZURvd25sb2FkUmVtb3Rl",
            "UHJvamVjdFJlcGx5Ek4KDkdldFJlbW90ZUZpbGVzEh4ucHJvamVjdC5HZXRS",
            "ZW1vdGVGaWxlc1JlcXVlc3QaHC5wcm9qZWN0LkdldFJlbW90ZUZpbGVzUmVw",
            "bHkSPAoIU2hvcnRjdXQSGC5wcm9qZWN0LlNob3J0Y3V0UmVxdWVzdBoWLnBy",
            "b2plY3QuU2hvcnRjdXRSZXBseRJUChBHZXRXZWJUYXJnZXRQYXRoEiAucHJv",
            "amVjdC5HZXRXZWJUYXJnZXRQYXRoUmVxdWVzdBoeLnByb2plY3QuR2V0V2Vi",
            "VGFyZ2V0UGF0aFJlcGx5ElQKEFNldFdlYlRhcmdldFBhdGgSIC5wcm9qZWN0",
            "LlNldFdlYlRhcmdldFBhdGhSZXF1ZXN0Gh4ucHJvamVjdC5TZXRXZWJUYXJn",
            "ZXRQYXRoUmVwbHkSPAoIU2F2ZUh0bWwSGC5wcm9qZWN0LlNhdmVIdG1sUmVx",
            "dWVzdBoWLnByb2plY3QuU2F2ZUh0bWxSZXBseRJOCg5PcGVuRmlsZVN0cmVh",
            "bRIeLnByb2plY3QuT3BlbkZpbGVTdHJlYW1SZXF1ZXN0GhwucHJvamVjdC5P",
            "cGVuRmlsZVN0cmVhbVJlcGx5EksKDVNlbmRGaWxlQ2h1bmsSHS5wcm9qZWN0",
            "LlNlbmRGaWxlQ2h1bmtSZXF1ZXN0GhsucHJvamVjdC5TZW5kRmlsZUNodW5r",
            "UmVwbHkSRQoLR2V0R3JwY1BvcnQSGy5wcm9qZWN0LkdldEdycGNQb3J0UmVx",
            "dWVzdBoZLnByb2plY3QuR2V0R3JwY1BvcnRSZXBseUIcqgIZUmVtb3RlVG9v",
            "bHNTZXJ2aWNlLlByb3Rvc2IGcHJvdG8z"));
      // The empty array means no other descriptor files are imported, and the two leading nulls
      // mean no file-level enums or extensions. Each inner entry gives a message class, its static
      // Parser and its property names in field order, and entries match the descriptor's messages
      // by position. For example, UploadProjectRequest binds its three fields to ProjectBytes,
      // TargetPath and FolderName. A null name list, as on IsRunningRemoteRequest or
      // SaveHtmlReply, marks a message without fields. The single null nested entry on
      // SendFilesRequest, BrowseRemotePcReply and GetRemoteFilesReply stands for a nested type
      // with no CLR class, as protobuf uses for map entries.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.BrowseRemotePcRequest), global::RemoteToolsService.Protos.BrowseRemotePcRequest.Parser, new[]{ "DirPath", "ShowFiles" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.CanUploadRequest), global::RemoteToolsService.Protos.CanUploadRequest.Parser, new[]{ "TargetPath", "ProjectName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.UploadProjectRequest), global::RemoteToolsService.Protos.UploadProjectRequest.Parser, new[]{ "ProjectBytes", "TargetPath", "FolderName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.SendFilesRequest), global::RemoteToolsService.Protos.SendFilesRequest.Parser, new[]{ "TagetPath", "Files" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.PlayRemoteRequest), global::RemoteToolsService.Protos.PlayRemoteRequest.Parser, new[]{ "TargetPath", "ProjectName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.IsRunningRemoteRequest), global::RemoteToolsService.Protos.IsRunningRemoteRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.StopRemoteRequest), global::RemoteToolsService.Protos.StopRemoteRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.InitializeDownloadRemoteProjectRequest), global::RemoteToolsService.Protos.InitializeDownloadRemoteProjectRequest.Parser, new[]{ "TargetPath" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.DownloadRemoteProjectRequest), global::RemoteToolsService.Protos.DownloadRemoteProjectRequest.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.FinalizeDownloadRemoteProjectRequest), global::RemoteToolsService.Protos.FinalizeDownloadRemoteProjectRequest.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.GetRemoteFilesRequest), global::RemoteToolsService.Protos.GetRemoteFilesRequest.Parser, new[]{ "Files" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.ShortcutRequest), global::RemoteToolsService.Protos.ShortcutRequest.Parser, new[]{ "TargetPath", "ProjectName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.GetWebTargetPathRequest), global::RemoteToolsService.Protos.GetWebTargetPathRequest.Parser, new[]{ "TargetPath", "ProjectName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.SetWebTargetPathRequest), global::RemoteToolsService.Protos.SetWebTargetPathRequest.Parser, new[]{ "TargetPath", "ProjectName", "NewValue" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.SaveHtmlRequest), global::RemoteToolsService.Protos.SaveHtmlRequest.Parser, new[]{ "TargetPath", "ProjectName", "Files" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.OpenFileStreamRequest), global::RemoteToolsService.Protos.OpenFileStreamRequest.Parser, new[]{ "TargetPath", "FileName", "FileSize" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.SendFileChunkRequest), global::RemoteToolsService.Protos.SendFileChunkRequest.Parser, new[]{ "FileStreamId", "Data" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.GetGrpcPortRequest), global::RemoteToolsService.Protos.GetGrpcPortRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.BrowseRemotePcReply), global::RemoteToolsService.Protos.BrowseRemotePcReply.Parser, new[]{ "FirstNode", "Nodes" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.CanUploadReply), global::RemoteToolsService.Protos.CanUploadReply.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.UploadProjectReply), global::RemoteToolsService.Protos.UploadProjectReply.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.SendFilesReply), global::RemoteToolsService.Protos.SendFilesReply.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.PlayRemoteReply), global::RemoteToolsService.Protos.PlayRemoteReply.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.IsRunningRemoteReply), global::RemoteToolsService.Protos.IsRunningRemoteReply.Parser, new[]{ "IsRunning" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.StopRemoteReply), global::RemoteToolsService.Protos.StopRemoteReply.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.InitializeDownloadRemoteProjectReply), global::RemoteToolsService.Protos.InitializeDownloadRemoteProjectReply.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.DownloadRemoteProjectReply), global::RemoteToolsService.Protos.DownloadRemoteProjectReply.Parser, new[]{ "FileBytes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.FinalizeDownloadRemoteProjectReply), global::RemoteToolsService.Protos.FinalizeDownloadRemoteProjectReply.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.GetRemoteFilesReply), global::RemoteToolsService.Protos.GetRemoteFilesReply.Parser, new[]{ "Files" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.ShortcutReply), global::RemoteToolsService.Protos.ShortcutReply.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.GetWebTargetPathReply), global::RemoteToolsService.Protos.GetWebTargetPathReply.Parser, new[]{ "Path" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.SetWebTargetPathReply), global::RemoteToolsService.Protos.SetWebTargetPathReply.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.SaveHtmlReply), global::RemoteToolsService.Protos.SaveHtmlReply.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.OpenFileStreamReply), global::RemoteToolsService.Protos.OpenFileStreamReply.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.SendFileChunkReply), global::RemoteToolsService.Protos.SendFileChunkReply.Parser, new[]{ "Success" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.GetGrpcPortReply), global::RemoteToolsService.Protos.GetGrpcPortReply.Parser, new[]{ "Port" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
