using Google.Protobuf;
using Google.Protobuf.Reflection;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace RemoteToolsService.Protos;

public sealed class GetIsHardKeyReply : global::Google.Protobuf.IMessage<GetIsHardKeyReply>, global::Google.Protobuf.IMessage, global::System.IEquatable<GetIsHardKeyReply>, global::Google.Protobuf.IDeepCloneable<GetIsHardKeyReply>, global::Google.Protobuf.IBufferMessage
{
    private static readonly MessageParser<GetIsHardKeyReply> parser = new MessageParser<GetIsHardKeyReply>(() => new GetIsHardKeyReply());

    private UnknownFieldSet unknownFields;

    public const int IsHardKeyFieldNumber = 1;

    private bool isHardKey;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<GetIsHardKeyReply> Parser => parser;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => LicenseReflection.Descriptor.MessageTypes[9];

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor global::Google.Protobuf.IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public GetIsHardKeyReply()
    {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public GetIsHardKeyReply(GetIsHardKeyReply other)
        : this()
    {
        isHardKey = other.isHardKey;
        unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other.unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public GetIsHardKeyReply Clone()
    {
        return new GetIsHardKeyReply(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool IsHardKey
    {
        get
        {
            return isHardKey;
        }
        set
        {
            isHardKey = value;
        }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as GetIsHardKeyReply);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(GetIsHardKeyReply other)
    {
        if (other == null)
        {
            return false;
        }
        if ((object)other == this)
        {
            return true;
        }
        if (IsHardKey != other.IsHardKey)
        {
            return false;
        }
        return object.Equals((object)unknownFields, (object)other.unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int num = 1;
        if (IsHardKey)
        {
            num ^= IsHardKey.GetHashCode();
        }
        if ((object)unknownFields != null)
        {
            num ^= ((object)unknownFields).GetHashCode();
        }
        return num;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return global::Google.Protobuf.JsonFormatter.ToDiagnosticString((global::Google.Protobuf.IMessage)this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (IsHardKey)
        {
            output.WriteRawTag((byte)8);
            output.WriteBool(IsHardKey);
        }
        if ((object)unknownFields != null)
        {
            unknownFields.WriteTo(ref output);
        }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int num = 0;
        if (IsHardKey)
        {
            num += 2;
        }
        if ((object)unknownFields != null)
        {
            num += unknownFields.CalculateSize();
        }
        return num;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(GetIsHardKeyReply other)
    {
        if (other == null)
        {
            return;
        }
        if (other.IsHardKey)
        {
            IsHardKey = other.IsHardKey;
        }
        unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(unknownFields, other.unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint num;
        while ((num = input.ReadTag()) != 0)
        {
            switch (num)
            {
                default:
                    unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(unknownFields, ref input);
                    break;
                case 8u:
                    IsHardKey = input.ReadBool();
                    break;
            }
        }
    }
}
