using System.Diagnostics;

namespace RemoteToolsService.Protos
{
    /// <summary>
    /// The response message containing the path of the web target.
    /// </summary>
    public sealed class GetWebTargetPathReply : Google.Protobuf.IMessage<GetWebTargetPathReply>, Google.Protobuf.IMessage, System.IEquatable<GetWebTargetPathReply>, Google.Protobuf.IDeepCloneable<GetWebTargetPathReply>, Google.Protobuf.IBufferMessage
    {
        private static readonly Google.Protobuf.MessageParser<GetWebTargetPathReply> _parser = new Google.Protobuf.MessageParser<GetWebTargetPathReply>(() => new GetWebTargetPathReply());
        private Google.Protobuf.UnknownFieldSet _unknownFields;

        /// <summary>Field number for the "path" field.</summary>
        public const int PathFieldNumber = 1;
        private string path_ = "";

        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DebuggerNonUserCode]
        public static Google.Protobuf.MessageParser<GetWebTargetPathReply> Parser {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
            get { return ProjectReflection.Descriptor.MessageTypes[29]; }
        }

        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DebuggerNonUserCode]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
            get { return Descriptor; }
        }

        /// <summary>
        /// A parameterless constructor.
        /// </summary>
        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public GetWebTargetPathReply()
        {
        }

        /// <summary>
        /// A copy constructor.
        /// </summary>
        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public GetWebTargetPathReply(GetWebTargetPathReply other) : this()
        {
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
            path_ = other.path_;
        }

        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public GetWebTargetPathReply Clone() {
            return new GetWebTargetPathReply(this);
        }

        /// <summary>
        /// The path of the web target.
        /// </summary>
        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Path {
            get { return path_; }
            set {
                path_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DebuggerNonUserCode]
        public override bool Equals(object other) {
            return Equals(other as GetWebTargetPathReply);
        }

        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DebuggerNonUserCode]
        public bool Equals(GetWebTargetPathReply other) {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Path != other.Path) {
                return false;
            }
            return Equals(_unknownFields, other._unknownFields);
        }

        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DebuggerNonUserCode]
        public override int GetHashCode() {
            int hash = 1;
            if (Path.Length != 0) hash ^= Path.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DebuggerNonUserCode]
        public override string ToString() {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DebuggerNonUserCode]
        public void WriteTo(Google.Protobuf.CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
            if (Path.Length != 0) {
                output.WriteRawTag(10);
                output.WriteString(Path);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DebuggerNonUserCode]
        public int CalculateSize() {
            int size = 0;
            if (Path.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Path);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(GetWebTargetPathReply other) {
            if (other == null) {
                return;
            }
            if (other.Path.Length != 0) {
                Path = other.Path;
            }
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Google.Protobuf.CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DebuggerNonUserCode]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input) {
            uint m;
            while ((m = input.ReadTag()) != 0u) {
                switch(m) {
                    default:
                        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10: {
                        Path = input.ReadString();
                        break;
                    }
                }
            }
        }
    }
}
