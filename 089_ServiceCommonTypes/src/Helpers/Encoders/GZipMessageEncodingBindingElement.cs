using System;
using System.IO;
using System.IO.Compression;
using System.ServiceModel.Channels;

namespace ServiceCommonTypes.Helpers.Encoders
{
    /// <summary>
    /// Message encoding that gzips the bytes produced by an inner encoding (text by default).
    /// </summary>
    public class GZipMessageEncodingBindingElement : MessageEncodingBindingElement
    {
        public GZipMessageEncodingBindingElement() : this(new TextMessageEncodingBindingElement())
        {
        }

        public GZipMessageEncodingBindingElement(MessageEncodingBindingElement innerBindingElement)
        {
            InnerMessageEncodingBindingElement = innerBindingElement;
        }

        public MessageEncodingBindingElement InnerMessageEncodingBindingElement { get; set; }

        public override MessageVersion MessageVersion
        {
            get { return InnerMessageEncodingBindingElement.MessageVersion; }
            set { InnerMessageEncodingBindingElement.MessageVersion = value; }
        }

        public override MessageEncoderFactory CreateMessageEncoderFactory()
        {
            return new GZipMessageEncoderFactory(InnerMessageEncodingBindingElement.CreateMessageEncoderFactory());
        }

        public override BindingElement Clone()
        {
            return new GZipMessageEncodingBindingElement((MessageEncodingBindingElement)InnerMessageEncodingBindingElement.Clone());
        }

        private class GZipMessageEncoderFactory : MessageEncoderFactory
        {
            private readonly MessageEncoder _encoder;

            public GZipMessageEncoderFactory(MessageEncoderFactory inner)
            {
                _encoder = new GZipMessageEncoder(inner.Encoder);
            }

            public override MessageEncoder Encoder => _encoder;

            public override MessageVersion MessageVersion => _encoder.MessageVersion;
        }

        private class GZipMessageEncoder : MessageEncoder
        {
            private const string GZipContentType = "application/x-gzip";
            private readonly MessageEncoder _inner;

            public GZipMessageEncoder(MessageEncoder inner)
            {
                _inner = inner;
            }

            public override string ContentType => GZipContentType;

            public override string MediaType => GZipContentType;

            public override MessageVersion MessageVersion => _inner.MessageVersion;

            public override bool IsContentTypeSupported(string contentType)
            {
                return contentType.StartsWith(GZipContentType, StringComparison.OrdinalIgnoreCase);
            }

            public override Message ReadMessage(ArraySegment<byte> buffer, BufferManager bufferManager, string contentType)
            {
                byte[] data;
                using (var input = new MemoryStream(buffer.Array, buffer.Offset, buffer.Count))
                using (var gzip = new GZipStream(input, CompressionMode.Decompress))
                using (var output = new MemoryStream())
                {
                    gzip.CopyTo(output);
                    data = output.ToArray();
                }
                bufferManager.ReturnBuffer(buffer.Array);
                byte[] pooled = bufferManager.TakeBuffer(data.Length);
                Array.Copy(data, pooled, data.Length);
                return _inner.ReadMessage(new ArraySegment<byte>(pooled, 0, data.Length), bufferManager, _inner.ContentType);
            }

            public override Message ReadMessage(Stream stream, int maxSizeOfHeaders, string contentType)
            {
                return _inner.ReadMessage(new GZipStream(stream, CompressionMode.Decompress, true), maxSizeOfHeaders, _inner.ContentType);
            }

            public override ArraySegment<byte> WriteMessage(Message message, int maxMessageSize, BufferManager bufferManager, int messageOffset)
            {
                ArraySegment<byte> plain = _inner.WriteMessage(message, maxMessageSize, bufferManager, 0);
                byte[] data;
                using (var output = new MemoryStream())
                {
                    using (var gzip = new GZipStream(output, CompressionMode.Compress, true))
                        gzip.Write(plain.Array, plain.Offset, plain.Count);
                    data = output.ToArray();
                }
                bufferManager.ReturnBuffer(plain.Array);
                byte[] pooled = bufferManager.TakeBuffer(messageOffset + data.Length);
                Array.Copy(data, 0, pooled, messageOffset, data.Length);
                return new ArraySegment<byte>(pooled, messageOffset, data.Length);
            }

            public override void WriteMessage(Message message, Stream stream)
            {
                using (var gzip = new GZipStream(stream, CompressionMode.Compress, true))
                    _inner.WriteMessage(message, gzip);
                stream.Flush();
            }
        }
    }
}
