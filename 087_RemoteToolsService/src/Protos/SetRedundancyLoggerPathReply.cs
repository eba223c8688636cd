/*
 * Defines a protobuf reply message with no declared fields, so its only state is the set of
 * unknown fields. Parsing fills that set, serialization writes it back out, and equality, hashing,
 * cloning and merging all read it. The static parser builds empty instances for the stream methods
 * to fill. MergeFrom(CodedInputStream) reaches InternalMergeFrom through ReadRawMessage, and
 * WriteTo reaches InternalWriteTo through WriteRawMessage, so any data received on this reply is
 * carried through unchanged.
 */
namespace RemoteToolsService.Protos
{
	public sealed class SetRedundancyLoggerPathReply : global::Google.Protobuf.IMessage<SetRedundancyLoggerPathReply>, global::Google.Protobuf.IMessage, global::System.IEquatable<SetRedundancyLoggerPathReply>, global::Google.Protobuf.IDeepCloneable<SetRedundancyLoggerPathReply>, global::Google.Protobuf.IBufferMessage
	{
		private static readonly global::Google.Protobuf.MessageParser<SetRedundancyLoggerPathReply> _parser;

		/// <summary>
		/// Holds every field read from the wire. It stays null until some field is merged in, and
		/// each method below treats null as empty.
		/// </summary>
		private global::Google.Protobuf.UnknownFieldSet _unknownFields;

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static global::Google.Protobuf.MessageParser<SetRedundancyLoggerPathReply> Parser
		{
			get
			{
				return _parser;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor
		{
			get
			{
				// The descriptor is fetched by position from the reflection class's message list,
				// so it relies on the order held there.
				return global::RemoteToolsService.Protos.RedundancyReflection.Descriptor.MessageTypes[13];
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor
		{
			get
			{
				return Descriptor;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public SetRedundancyLoggerPathReply()
		{
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public SetRedundancyLoggerPathReply(SetRedundancyLoggerPathReply other)
			: this()
		{
			// Copies the other message's unknown fields rather than sharing them, so the clone
			// keeps any unrecognised data while later merges into either object leave the other
			// untouched.
			_unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public SetRedundancyLoggerPathReply Clone()
		{
			return new SetRedundancyLoggerPathReply(this);
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override bool Equals(object other)
		{
			return Equals(other as SetRedundancyLoggerPathReply);
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public bool Equals(SetRedundancyLoggerPathReply other)
		{
			if (other == null)
			{
				return false;
			}
			if (other == this)
			{
				return true;
			}
			// Equality rests only on the unknown fields. Two fresh replies both hold null, and
			// object.Equals(null, null) is true, so they compare equal.
			return object.Equals(_unknownFields, other._unknownFields);
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			// The hash starts at 1 and changes only when unknown fields exist, so every empty
			// reply hashes to 1, which agrees with Equals.
			int num = 1;
			if (_unknownFields != null)
			{
				num ^= _unknownFields.GetHashCode();
			}
			return num;
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override string ToString()
		{
			return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void WriteTo(global::Google.Protobuf.CodedOutputStream output)
		{
			output.WriteRawMessage(this);
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output)
		{
			// With no unknown fields nothing is written, so an empty reply serializes to zero
			// bytes, matching the 0 that CalculateSize returns.
			if (_unknownFields != null)
			{
				_unknownFields.WriteTo(ref output);
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public int CalculateSize()
		{
			int num = 0;
			if (_unknownFields != null)
			{
				num += _unknownFields.CalculateSize();
			}
			return num;
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(SetRedundancyLoggerPathReply other)
		{
			if (other != null)
			{
				// A null other leaves this message unchanged; otherwise its unknown fields are
				// added to this message's set.
				_unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
		{
			input.ReadRawMessage(this);
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input)
		{
			uint tag;
			// ReadTag returns 0 at the end of input, which ends the loop. With no declared fields,
			// every tag of any number goes to MergeFieldFrom, which reads that field's value and
			// stores it as unknown.
			while ((tag = input.ReadTag()) != 0)
			{
				_unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
			}
		}

		static SetRedundancyLoggerPathReply()
		{
			// The factory yields an empty reply, which the parser then fills from its input.
			_parser = new global::Google.Protobuf.MessageParser<SetRedundancyLoggerPathReply>(() => new SetRedundancyLoggerPathReply());
		}
	}
}
