/*
 * Holds a protobuf message with a string path and a map from string keys to byte payloads, and
 * implements its wire encoding, parsing, merging, cloning and value equality. Writing goes from
 * WriteTo into InternalWriteTo, sizing goes through CalculateSize, and parsing goes from Parser or
 * MergeFrom(CodedInputStream) into InternalMergeFrom. All three use the same wire tags and the
 * shared map codec. Fields not recognised while parsing are kept in _unknownFields and written
 * back out, so they survive a parse-then-serialize round trip.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using System;
using System.Diagnostics;
namespace RemoteToolsService.Protos
{
    public sealed class SendFilesRequest : IMessage<SendFilesRequest>, IMessage, IEquatable<SendFilesRequest>, IDeepCloneable<SendFilesRequest>, IBufferMessage
    {
        /// <summary>
        /// This is the shared parser. Its factory builds empty instances, which parsing then fills
        /// through InternalMergeFrom.
        /// </summary>
        private static readonly MessageParser<SendFilesRequest> _parser = new MessageParser<SendFilesRequest>(() => new SendFilesRequest());
        private UnknownFieldSet _unknownFields;
        private string _tagetPath_;

        [DebuggerNonUserCode]
        public static MessageParser<SendFilesRequest> Parser
        {
            get
            {
                return _parser;
            }
        }

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor
        {
            get
            {
                // Picks the fourth message type from the ProjectReflection descriptor, so this
                // index must follow the order of messages in that descriptor.
                return ProjectReflection.Descriptor.MessageTypes[3];
            }
        }

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor
        {
            get
            {
                return Descriptor;
            }
        }

        [DebuggerNonUserCode]
        public SendFilesRequest()
        {
            // The path starts empty rather than null, so the Length checks in hashing, sizing,
            // writing and merging never meet null.
            _tagetPath_ = "";
            files_ = new Google.Protobuf.Collections.MapField<string, Google.Protobuf.ByteString>();
        }

        [DebuggerNonUserCode]
        public SendFilesRequest(SendFilesRequest other)
            : this()
        {
            _tagetPath_ = other._tagetPath_;
            // Cloning the map gives the copy its own dictionary, so adding or removing entries in
            // one instance leaves the other unchanged.
            files_ = other.files_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public SendFilesRequest Clone()
        {
            return new SendFilesRequest(this);
        }

        /// <summary>Field number for the "taget_path" field.</summary>
        public const int TagetPathFieldNumber = 1;
        /// <summary>Field number for the "files" field.</summary>
        public const int FilesFieldNumber = 2;
        /// <summary>
        /// Each map entry is encoded as a nested message under outer tag 18. Inside it, the key is
        /// field 1 (tag 10) and the value is field 2 (tag 18).
        /// </summary>
        private static readonly Google.Protobuf.Collections.MapField<string, Google.Protobuf.ByteString>.Codec _map_files_codec
            = new Google.Protobuf.Collections.MapField<string, Google.Protobuf.ByteString>.Codec(Google.Protobuf.FieldCodec.ForString(10, ""), Google.Protobuf.FieldCodec.ForBytes(18, Google.Protobuf.ByteString.Empty), 18);
        private readonly Google.Protobuf.Collections.MapField<string, Google.Protobuf.ByteString> files_;
        [DebuggerNonUserCode]
        public string TagetPath
        {
            get
            {
                return _tagetPath_;
            }

            set
            {
                // Rejects null with an ArgumentNullException, which keeps the invariant that the
                // path is never null.
                _tagetPath_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>
        /// The map has no setter, so callers fill or change it in place.
        /// </summary>
        [DebuggerNonUserCode]
        public Google.Protobuf.Collections.MapField<string, Google.Protobuf.ByteString> Files
        {
            get
            {
                return files_;
            }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as SendFilesRequest);
        }

        [DebuggerNonUserCode]
        public bool Equals(SendFilesRequest other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (TagetPath != other.TagetPath) return false;
            // Map equality compares entries by key and value, not by reference.
            if (!Files.Equals(other.Files)) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            // An empty path is left out of the hash. This still agrees with Equals, because all
            // empty paths are equal.
            if (TagetPath.Length != 0) hash ^= TagetPath.GetHashCode();
            hash ^= Files.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
        {
            if (TagetPath.Length != 0)
            {
                // Tag 10 is field 1 with length-delimited wire type 2, that is (1 << 3) | 2. An
                // empty path is not written at all, since it is the proto3 default.
                output.WriteRawTag(10);
                output.WriteString(TagetPath);
            }
            files_.WriteTo(ref output, _map_files_codec);
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (TagetPath.Length != 0)
            {
                // Adds one byte for the tag plus the length prefix and the UTF-8 bytes. For "ab"
                // this gives 1 + 1 + 2 = 4.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(TagetPath);
            }
            size += files_.CalculateSize(_map_files_codec);
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(SendFilesRequest other)
        {
            if (other == null)
            {
                return;
            }
            // An empty path in other does not overwrite a path already set here, because an empty
            // path cannot be told apart from an unset one.
            if (other.TagetPath.Length != 0)
            {
                TagetPath = other.TagetPath;
            }

            // Entries from other are added here, and a key present in both takes other's value.
            files_.MergeFrom(other.files_);
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of input, which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                if (tag == 10)
                {
                    // A repeated tag 10 overwrites the earlier value, so the last path read wins.
                    TagetPath = input.ReadString();
                    continue;
                }
                if (tag == 18)
                {
                    files_.AddEntriesFrom(ref input, _map_files_codec);
                    continue;
                }
                // Any other tag is stored rather than dropped, so InternalWriteTo can emit it
                // again.
                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }

        }

    }

}
