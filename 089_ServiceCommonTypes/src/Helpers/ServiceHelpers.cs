/*
 * Measures an object's protobuf-net serialized size in bytes by writing it to an in-memory stream,
 * returning 0 when a SerializationException is thrown.
 */
using System.IO;
using System.Runtime.Serialization;

namespace ServiceCommonTypes.Helpers
{
    public abstract class ServiceHelpers
    {
        public static int GetObjectSize(object val)
        {
            int size = 0;
            var stream = new MemoryStream();
            try
            {
                // Only SerializationException is caught. Any other exception still propagates
                // after the finally block disposes the stream.
                ProtoBuf.Serializer.Serialize(stream, val);
                size = (int)stream.Length;
                stream.Close();
            }
            catch (SerializationException)
            {
            }
            finally
            {
                if (stream != null)
                    stream.Dispose();
            }

            return size;
        }
    }
}
