/*
 * Builds the protobuf file descriptor for the RemoteToolsService.Protos messages and exposes it
 * through the static Descriptor property. The static constructor does the work once. It rejoins
 * and decodes the embedded base64 descriptor bytes, then passes them to
 * FileDescriptor.FromGeneratedCode with a table that binds each message class to its parser and
 * property names.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RemoteToolsService.Protos
{
    /// <summary>
    /// Declared abstract and holding only static members, so it acts as a holder for the descriptor
    /// and is never instantiated.
    /// </summary>
    public abstract class TargetReflection
    {
        /// <summary>
        /// Assigned only in the static constructor, which the runtime completes before Descriptor
        /// is first read, so readers never see a half-built value.
        /// </summary>
        private static pbr::FileDescriptor descriptor;

        public static pbr::FileDescriptor Descriptor
        {
            get { return descriptor; }
        }

        /// <summary>
        /// If decoding or descriptor construction throws here, the type initializer fails and every
        /// later access to Descriptor throws TypeInitializationException.
        /// </summary>
        static TargetReflection()
        {
            // Concat rejoins the literal pieces into one base64 string before decoding. Editing
            // any piece by hand corrupts the serialized descriptor that FromGeneratedCode parses.
            byte[] descriptorData = global::System.Convert.FromBase64String(
                string.Concat(
                    "ChNQcm90b3MvdGFyZ2V0LnByb3RvEgZ0YXJnZXQiMQoOQ29ubmVjdFJlcXVl",
                    "c3QSDAoEdXNlchgBIAEoCRIRCglwYXNzc3dvcmQYAiABKAkiEgoQSXNSdW5u",
                    "aW5nUmVxdWVzdCIuCg5JbnN0YWxsUmVxdWVzdBIcChRpbmNsdWRlUHJlcmVx",
                    "dWlzaXRlcxgBIAEoCCIQCg5HZXRMb2dzUmVxdWVzdCJbCgxDb25uZWN0UmVw",
                    "bHkSDgoGc3RhdHVzGAEgASgIEg0KBWVycm9yGAIgASgJEhQKDHBsYXRmb3Jt",
                    "SW5mbxgDIAEoCRIWCg5yZW1vdGVWZXJ0c2lvbhgEIAEoCSIgCg5Jc1J1bm5p",
                    "bmdSZXBseRIOCgZzdGF0dXMYASABKAgiHgoMSW5zdGFsbFJlcGx5Eg4KBnN0",
                    "YXR1cxgBIAEoBSJ5CgxHZXRMb2dzUmVwbHkSDgoGc3RhdHVzGAEgASgFEiwK",
                    "BGxvZ3MYAiADKAsyHi50YXJnZXQuR2V0TG9nc1JlcGx5LkxvZ3NFbnRyeRor",
                    "CglMb2dzRW50cnkSCwoDa2V5GAEgASgJEg0KBXZhbHVlGAIgASgMOgI4ATLy",
                    "AQoGVGFyZ2V0EjcKB0Nvbm5lY3QSFi50YXJnZXQuQ29ubmVjdFJlcXVlc3Qa",
                    "FC50YXJnZXQuQ29ubmVjdFJlcGx5Ej0KCUlzUnVubmluZxIYLnRhcmdldC5J",
                    "c1J1bm5pbmdSZXF1ZXN0GhYudGFyZ2V0LklzUnVubmluZ1JlcGx5EjcKB0lu",
                    "c3RhbGwSFi50YXJnZXQuSW5zdGFsbFJlcXVlc3QaFC50YXJnZXQuSW5zdGFs",
                    "bFJlcGx5EjcKB0dldExvZ3MSFi50YXJnZXQuR2V0TG9nc1JlcXVlc3QaFC50",
                    "YXJnZXQuR2V0TG9nc1JlcGx5QhyqAhlSZW1vdGVUb29sc1NlcnZpY2UuUHJv",
                    "dG9zYgZwcm90bzM="));
            // The empty dependency array means the descriptor resolves against no other files. The
            // nested type-info entries must follow the order of the messages in the descriptor
            // bytes, and each property-name array follows field order. GetLogsReply also gets a
            // nested-type array holding one null, a nested message for which no CLR class is
            // supplied.
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[] { },
                new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
                    new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.ConnectRequest), global::RemoteToolsService.Protos.ConnectRequest.Parser, new[] { "User", "Passsword" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.IsRunningRequest), global::RemoteToolsService.Protos.IsRunningRequest.Parser, null, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.InstallRequest), global::RemoteToolsService.Protos.InstallRequest.Parser, new[] { "IncludePrerequisites" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.GetLogsRequest), global::RemoteToolsService.Protos.GetLogsRequest.Parser, null, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.ConnectReply), global::RemoteToolsService.Protos.ConnectReply.Parser, new[] { "Status", "Error", "PlatformInfo", "RemoteVertsion" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.IsRunningReply), global::RemoteToolsService.Protos.IsRunningReply.Parser, new[] { "Status" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.InstallReply), global::RemoteToolsService.Protos.InstallReply.Parser, new[] { "Status" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::RemoteToolsService.Protos.GetLogsReply), global::RemoteToolsService.Protos.GetLogsReply.Parser, new[] { "Status", "Logs" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, })
                }));
        }
    }
}

#endregion Designer generated code
