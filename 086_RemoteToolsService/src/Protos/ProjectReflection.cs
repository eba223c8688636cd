#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace RemoteToolsService.Protos
{
    /// <summary>
    /// Debuggers treat this class as non-user code, so with Just My Code enabled they step over it.
    /// It declares only static members, and being abstract it cannot be created with new; callers
    /// read ProjectReflection.Descriptor directly.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public abstract class ProjectReflection
    {
        /// <summary>
        /// Holds the one descriptor built by the static constructor. Reading the Descriptor
        /// property is a static member access, so the runtime runs the static constructor first,
        /// and callers never see this field before it is assigned. If construction throws, the
        /// field stays unset and the type is marked as failed: every later access to Descriptor
        /// throws TypeInitializationException with the original error as its inner exception,
        /// instead of returning null.
        /// </summary>
        private static pbr::FileDescriptor descriptor;

        /// <summary>Gets the descriptor for this message.</summary>
        public static pbr::FileDescriptor Descriptor => descriptor;

        /// <summary>
        /// The runtime runs this constructor once, under its own lock, before the first static
        /// member access. Concurrent first readers of Descriptor therefore all wait for the same
        /// build and get the same instance. The steps run in a fixed order: the bytes are decoded
        /// first, and the field is assigned only after FromGeneratedCode returns. A failure in
        /// either step leaves no half-built descriptor behind.
        /// </summary>
        static ProjectReflection()
        {
            // string.Concat joins the pieces into one base64 string, and Convert.FromBase64String
            // turns it into the serialized file descriptor bytes. The messages described in those
            // bytes must line up, in order and in field count, with the type table passed below.
            // Editing one without the other makes FromGeneratedCode fail or pair properties with
            // the wrong fields. A malformed string throws FormatException here, which callers see
            // as TypeInitializationException.
            byte[] descriptorData = global::System.Convert.FromBase64String(
                    string.Concat("ChRQcm90b3MvcHJvamVjdC5wcm90bxIHcHJvamVjdCI7ChVCcm93c2VSZW1v",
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
                        "FAoMZmlsZVN0cmVhbUlkGAEgASgDEgwKBGRhdGEYAiABKAwijgEKE0Jyb3dz",
                        "ZVJlbW90ZVBjUmVwbHkSEQoJZmlyc3ROb2RlGAEgASgJEjYKBW5vZGVzGAIg",
                        "AygLMicucHJvamVjdC5Ccm93c2VSZW1vdGVQY1JlcGx5Lk5vZGVzRW50cnka",
                        "LAoKTm9kZXNFbnRyeRILCgNrZXkYASABKAkSDQoFdmFsdWUYAiABKAg6AjgB",
                        "IiAKDkNhblVwbG9hZFJlcGx5Eg4KBnN0YXR1cxgBIAEoBSIkChJVcGxvYWRQ",
                        "cm9qZWN0UmVwbHkSDgoGc3RhdHVzGAEgASgFIhAKDlNlbmRGaWxlc1JlcGx5",
                        "IiEKD1BsYXlSZW1vdGVSZXBseRIOCgZzdGF0dXMYASABKAUiKQoUSXNSdW5u",
                        "aW5nUmVtb3RlUmVwbHkSEQoJaXNSdW5uaW5nGAEgASgIIiEKD1N0b3BSZW1v",
                        "dGVSZXBseRIOCgZzdGF0dXMYASABKAUiMgokSW5pdGlhbGl6ZURvd25sb2Fk",
                        "UmVtb3RlUHJvamVjdFJlcGx5EgoKAmlkGAEgASgDIi8KGkRvd25sb2FkUmVt",
                        "b3RlUHJvamVjdFJlcGx5EhEKCWZpbGVCeXRlcxgBIAEoDCIkCiJGaW5hbGl6",
                        "ZURvd25sb2FkUmVtb3RlUHJvamVjdFJlcGx5InsKE0dldFJlbW90ZUZpbGVz",
                        "UmVwbHkSNgoFZmlsZXMYASADKAsyJy5wcm9qZWN0LkdldFJlbW90ZUZpbGVz",
                        "UmVwbHkuRmlsZXNFbnRyeRosCgpGaWxlc0VudHJ5EgsKA2tleRgBIAEoCRIN",
                        "CgV2YWx1ZRgCIAEoDDoCOAEiHwoNU2hvcnRjdXRSZXBseRIOCgZzdGF0dXMY",
                        "ASABKAUiJQoVR2V0V2ViVGFyZ2V0UGF0aFJlcGx5EgwKBHBhdGgYASABKAki",
                        "FwoVU2V0V2ViVGFyZ2V0UGF0aFJlcGx5Ig8KDVNhdmVIdG1sUmVwbHkiIQoT",
                        "T3BlbkZpbGVTdHJlYW1SZXBseRIKCgJpZBgBIAEoAyIlChJTZW5kRmlsZUNo",
                        "dW5rUmVwbHkSDwoHc3VjY2VzcxgBIAEoCDL+CgoHUHJvamVjdBJOCg5Ccm93",
                        "c2VSZW1vdGVQYxIeLnByb2plY3QuQnJvd3NlUmVtb3RlUGNSZXF1ZXN0Ghwu",
                        "cHJvamVjdC5Ccm93c2VSZW1vdGVQY1JlcGx5Ej8KCUNhblVwbG9hZBIZLnBy",
                        "b2plY3QuQ2FuVXBsb2FkUmVxdWVzdBoXLnByb2plY3QuQ2FuVXBsb2FkUmVw",
                        "bHkSSwoNVXBsb2FkUHJvamVjdBIdLnByb2plY3QuVXBsb2FkUHJvamVjdFJl",
                        "cXVlc3QaGy5wcm9qZWN0LlVwbG9hZFByb2plY3RSZXBseRI/CglTZW5kRmls",
                        "ZXMSGS5wcm9qZWN0LlNlbmRGaWxlc1JlcXVlc3QaFy5wcm9qZWN0LlNlbmRG",
                        "aWxlc1JlcGx5EkIKClBsYXlSZW1vdGUSGi5wcm9qZWN0LlBsYXlSZW1vdGVS",
                        "ZXF1ZXN0GhgucHJvamVjdC5QbGF5UmVtb3RlUmVwbHkSUQoPSXNSdW5uaW5n",
                        "UmVtb3RlEh8ucHJvamVjdC5Jc1J1bm5pbmdSZW1vdGVSZXF1ZXN0Gh0ucHJv",
                        "amVjdC5Jc1J1bm5pbmdSZW1vdGVSZXBseRJCCgpTdG9wUmVtb3RlEhoucHJv",
                        "amVjdC5TdG9wUmVtb3RlUmVxdWVzdBoYLnByb2plY3QuU3RvcFJlbW90ZVJl",
                        "cGx5EoEBCh9Jbml0aWFsaXplRG93bmxvYWRSZW1vdGVQcm9qZWN0Ei8ucHJv",
                        "amVjdC5Jbml0aWFsaXplRG93bmxvYWRSZW1vdGVQcm9qZWN0UmVxdWVzdBot",
                        "LnByb2plY3QuSW5pdGlhbGl6ZURvd25sb2FkUmVtb3RlUHJvamVjdFJlcGx5",
                        "EmMKFURvd25sb2FkUmVtb3RlUHJvamVjdBIlLnByb2plY3QuRG93bmxvYWRS",
                        "ZW1vdGVQcm9qZWN0UmVxdWVzdBojLnByb2plY3QuRG93bmxvYWRSZW1vdGVQ",
                        "cm9qZWN0UmVwbHkSewodRmluYWxpemVEb3dubG9hZFJlbW90ZVByb2plY3QS",
                        "LS5wcm9qZWN0LkZpbmFsaXplRG93bmxvYWRSZW1vdGVQcm9qZWN0UmVxdWVz",
                        "dBorLnByb2plY3QuRmluYWxpemVEb3dubG9hZFJlbW90ZVByb2plY3RSZXBs",
                        "eRJOCg5HZXRSZW1vdGVGaWxlcxIeLnByb2plY3QuR2V0UmVtb3RlRmlsZXNS",
                        "ZXF1ZXN0GhwucHJvamVjdC5HZXRSZW1vdGVGaWxlc1JlcGx5EjwKCFNob3J0",
                        "Y3V0EhgucHJvamVjdC5TaG9ydGN1dFJlcXVlc3QaFi5wcm9qZWN0LlNob3J0",
                        "Y3V0UmVwbHkSVAoQR2V0V2ViVGFyZ2V0UGF0aBIgLnByb2plY3QuR2V0V2Vi",
                        "VGFyZ2V0UGF0aFJlcXVlc3QaHi5wcm9qZWN0LkdldFdlYlRhcmdldFBhdGhS",
                        "ZXBseRJUChBTZXRXZWJUYXJnZXRQYXRoEiAucHJvamVjdC5TZXRXZWJUYXJn",
                        "ZXRQYXRoUmVxdWVzdBoeLnByb2plY3QuU2V0V2ViVGFyZ2V0UGF0aFJlcGx5",
                        "EjwKCFNhdmVIdG1sEhgucHJvamVjdC5TYXZlSHRtbFJlcXVlc3QaFi5wcm9q",
                        "ZWN0LlNhdmVIdG1sUmVwbHkSTgoOT3BlbkZpbGVTdHJlYW0SHi5wcm9qZWN0",
                        "Lk9wZW5GaWxlU3RyZWFtUmVxdWVzdBocLnByb2plY3QuT3BlbkZpbGVTdHJl",
                        "YW1SZXBseRJLCg1TZW5kRmlsZUNodW5rEh0ucHJvamVjdC5TZW5kRmlsZUNo",
                        "dW5rUmVxdWVzdBobLnByb2plY3QuU2VuZEZpbGVDaHVua1JlcGx5QhyqAhlS",
                        "ZW1vdGVUb29sc1NlcnZpY2UuUHJvdG9zYgZwcm90bzM="));
            // The empty array means the descriptor is built against no imported files. The outer
            // GeneratedClrTypeInfo passes null for top-level enums and extensions, so the file
            // declares neither. Its list is paired with the described messages by position, so its
            // order (requests first, then replies) must match the bytes. In each entry, the name
            // array gives the C# property for each field in declaration order, and the next three
            // nulls mean no oneofs, nested enums or extensions. A null name array, as for
            // IsRunningRemoteRequest or SaveHtmlReply, marks a message without fields.
            // SendFilesRequest, BrowseRemotePcReply and GetRemoteFilesReply have one null
            // nested-type slot, meaning that nested message has no generated C# class.
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[] {}, new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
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
            }));
        }
    }
}

#endregion Designer generated code
