/*
 * Protocol Buffers message that carries one boolean, NewValue, as field 1, plus any unrecognized
 * fields read from the wire. Parsing enters through the static Parser or
 * MergeFrom(CodedInputStream), which both reach InternalMergeFrom; writing enters through WriteTo,
 * which reaches InternalWriteTo. CalculateSize must agree byte for byte with what InternalWriteTo
 * emits. Equality, hashing, cloning and merging all work on the same two pieces of state,
 * newValue_ and _unknownFields. False is the proto3 default, so it is never written and never
 * overwrites a true value when merging from another message.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RemoteToolsService.Protos {

  #region Messages
  public sealed class SetIsHardKeyRequest : pb::IMessage<SetIsHardKeyRequest>
      , pb::IMessage
      , global::System.IEquatable<SetIsHardKeyRequest>
      , pb::IDeepCloneable<SetIsHardKeyRequest>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The factory gives the parser a fresh, empty instance for each parse, which is then filled by
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<SetIsHardKeyRequest> _parser = new pb::MessageParser<SetIsHardKeyRequest>(() => new SetIsHardKeyRequest());
    /// <summary>
    /// Stays null until an unrecognized tag is read or merged in, so re-serializing a parsed
    /// message keeps fields this type does not know.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<SetIsHardKeyRequest> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 is this message's position among the message types in LicenseReflection's file
      // descriptor, and it must match that position.
      get { return global::RemoteToolsService.Protos.LicenseReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public SetIsHardKeyRequest() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public SetIsHardKeyRequest(SetIsHardKeyRequest other) : this() {
      newValue_ = other.newValue_;
      // Cloning the unknown-field set gives the copy its own set, so merging into one message does
      // not change the other.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public SetIsHardKeyRequest Clone() {
      return new SetIsHardKeyRequest(this);
    }

    /// <summary>Field number for the "NewValue" field.</summary>
    public const int NewValueFieldNumber = 1;
    private bool newValue_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool NewValue {
      get { return newValue_; }
      set {
        newValue_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as SetIsHardKeyRequest);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(SetIsHardKeyRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (NewValue != other.NewValue) return false;
      // The static object.Equals treats two null sets as equal, so two messages with no unknown
      // fields compare equal when NewValue matches.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      // A false value is skipped, so a default message with no unknown fields hashes to exactly 1.
      if (NewValue != false) hash ^= NewValue.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString((pb::IMessage) this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage((pb::IMessage) this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (NewValue != false) {
        // Tag 8 is field number 1 shifted left by 3, ORed with wire type 0 (varint).
        output.WriteRawTag((byte) 8);
        output.WriteBool(NewValue);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (NewValue != false) {
        // One byte for tag 8 plus one byte for the bool varint gives 2 bytes whenever NewValue is
        // true.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(SetIsHardKeyRequest other) {
      // A null source is ignored, so the message is left unchanged.
      if (other == null) {
        return;
      }
      if (other.NewValue != false) {
        NewValue = other.NewValue;
      }
      // Unknown fields from the source are added to this message's set, which is created if it was
      // null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage((pb::IMessage) this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          default:
            // Any tag other than 8 is kept here, including field 1 sent with another wire type,
            // such as tag 10.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If field 1 appears more than once, the last value read wins, and a false read here
            // does overwrite an earlier true.
            NewValue = input.ReadBool();
            break;
          }
        }
      }
    }
  }
  #endregion
}

#endregion
