using Google.Protobuf;
using System;
namespace RemoteToolsService.Protos
{
	public sealed class SendFileChunkRequest : IMessage<SendFileChunkRequest>, IMessage, IEquatable<SendFileChunkRequest>, IDeepCloneable<SendFileChunkRequest>, IBufferMessage
	{
		private static readonly MessageParser<SendFileChunkRequest> _parser = new MessageParser<SendFileChunkRequest>(() => new SendFileChunkRequest());
		private UnknownFieldSet _unknownFields;

		public const int FileStreamIdFieldNumber = 1;

		public const int DataFieldNumber = 2;

		private Google.Protobuf.ByteString _data = ByteString.Empty;

		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[System.Diagnostics.DebuggerNonUserCode]
		public static MessageParser<SendFileChunkRequest> Parser => _parser;

		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[System.Diagnostics.DebuggerNonUserCode]
		public static Google.Protobuf.Reflection.MessageDescriptor Descriptor => ProjectReflection.Descriptor.MessageTypes[16];

		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[System.Diagnostics.DebuggerNonUserCode]
		Google.Protobuf.Reflection.MessageDescriptor IMessage.Descriptor => Descriptor;

		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[System.Diagnostics.DebuggerNonUserCode]
		public SendFileChunkRequest()
		{
			
		}

		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[System.Diagnostics.DebuggerNonUserCode]
		public SendFileChunkRequest(SendFileChunkRequest other)
			: this()
		{
			FileStreamId = other.FileStreamId;
			Data = other.Data;
			_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
		}

		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[System.Diagnostics.DebuggerNonUserCode]
		public SendFileChunkRequest Clone()
		{
			return new SendFileChunkRequest(this);
		}

		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[System.Diagnostics.DebuggerNonUserCode]
		public long FileStreamId { get; set; }

		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[System.Diagnostics.DebuggerNonUserCode]
		public Google.Protobuf.ByteString Data
		{
			get { return _data; }
			set { _data = ProtoPreconditions.CheckNotNull(value, "value"); }
		}


		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[System.Diagnostics.DebuggerNonUserCode]
		public override bool Equals(object other)
		{
			return Equals(other as SendFileChunkRequest);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public bool Equals(SendFileChunkRequest other)
		{
			if (other == null)
			{
				return false;
			}
			if (other == this)
			{
				return true;
			}
			if (FileStreamId != other.FileStreamId)
			{
				return false;
			}

			if (Data != other.Data)
			{
				return false;
			}

			return Equals(_unknownFields, other._unknownFields);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			int num = 1;
			if (FileStreamId != 0)
			{
				num ^= FileStreamId.GetHashCode();
			}
			if (Data.Length != 0)
			{
				num ^= Data.GetHashCode();
			}
			if (_unknownFields != null)
			{
				num ^= _unknownFields.GetHashCode();
			}
			return num;
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override string ToString()
		{
			return JsonFormatter.ToDiagnosticString(this);
		}

		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[System.Diagnostics.DebuggerNonUserCode]
		public void WriteTo(CodedOutputStream output)
		{
			output.WriteRawMessage(this);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		void IBufferMessage.InternalWriteTo(ref WriteContext output)
		{
			if (FileStreamId != 0)
			{
				output.WriteRawTag(8);
				output.WriteInt64(FileStreamId);
			}
			if (Data.Length != 0)
			{
				output.WriteRawTag(18);
				output.WriteBytes(Data);
			}
			if (_unknownFields != null)
			{
				_unknownFields.WriteTo(ref output);
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public int CalculateSize()
		{
			int num = 0;
			if (FileStreamId != 0)
			{
				num += 1 + CodedOutputStream.ComputeInt64Size(FileStreamId);
			}
			if (Data.Length != 0)
			{
				num += 1 + CodedOutputStream.ComputeBytesSize(Data);
			}
			if (_unknownFields != null)
			{
				num += _unknownFields.CalculateSize();
			}
			return num;
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(SendFileChunkRequest other)
		{
			if (other == null)
			{
				return;
			}
			if (other.FileStreamId != 0)
			{
				FileStreamId = other.FileStreamId;
			}
			if (other.Data.Length != 0)
			{
				Data = other.Data;
			}
			_unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(CodedInputStream input)
		{
			input.ReadRawMessage(this);
		}

		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[System.Diagnostics.DebuggerNonUserCode]
		void IBufferMessage.InternalMergeFrom(ref ParseContext input)
		{
			uint num;
			while ((num = input.ReadTag()) != 0)
			{
				switch (num)
				{
					default:
						_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
						break;
					case 8u:
						FileStreamId = input.ReadInt64();
						break;
					case 18u:
						Data = input.ReadBytes();
						break;
				}
			}
		}
	}
}
