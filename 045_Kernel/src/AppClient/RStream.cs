/*
 * Downloads a file from a file-service client as length-prefixed chunks, joins them, and gunzips
 * the result into this memory stream. The decompressed bytes can also be kept in a static,
 * case-insensitive cache keyed by file name. A caller may pass an open client; otherwise one is
 * created and closed within the call. VerifyImagesCache serves cached bytes as a read-only stream.
 * ClearImagesCache drops the cache, so image caching stays off until VerifyImagesCache recreates
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Kernel.Clients;

namespace Kernel.AppClient
{
    /// <summary>
    /// Client receive Stream
    /// </summary>
    public class RStream : MemoryStream
    {
        /// <summary>
        /// Shared by all instances; while it is null, the constructor skips caching.
        /// </summary>
        private static Dictionary<string, byte[]> imagesCache;
        #region static
        static RStream()
        {
            imagesCache = new Dictionary<string, byte[]>(StringComparer.InvariantCultureIgnoreCase);
        }
        public static void VerifyImagesCache(string file, out Stream imageStream)
        {
            if (imagesCache == null)
            {
                imagesCache = new Dictionary<string, byte[]>(StringComparer.InvariantCultureIgnoreCase);
            }
            // The lookup ignores case, so "A.png" and "a.png" share one entry.
            if (imagesCache.TryGetValue(file, out byte[] fileBuff))
            {
                // The cached array is wrapped as non-writable, so callers cannot alter the cached
                // bytes through this stream.
                imageStream = new MemoryStream(fileBuff, false);
                return;
            }
            imageStream = null;
        }
        public static void ClearImagesCache()
        {
            if (imagesCache == null)
            {
                return;
            }
            imagesCache.Clear();
            imagesCache = null;
        }
        #endregion
        /// <summary>
        /// Check file exist or no
        /// </summary>
        /// <param name="file"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        public static bool FileExists(string file, FileServiceClients client = null)
        {
            // Only a client created here is closed afterwards; a client passed in by the caller
            // stays open.
            bool closeClient = false;
            if (client == null)
            {
                client = CreateClient();
                closeClient = true;
            }
            try
            {
                return client.FileExists(file);
            }
            catch
            {
                // Any error from the client is reported as the file not existing.
                return false;
            }
            finally
            {
                if (closeClient) CloseClient(client);
            }
        }

        static FileServiceClients CreateClient()
        {
            return new FileServiceClients();
        }
        static void CloseClient(object c)
        {
            ((FileServiceClients)c).Close();
            c = null;
        }
        /// <summary>
        /// Receive file as Stream
        /// </summary>
        /// <param name="file"></param>
        /// <param name="client"></param>
        public RStream(string file, FileServiceClients client = null, bool isImageStream = false)
        {
            // Marks that the client was created here and must be closed.
            bool isX = false;
            MemoryStream ms = null;
            byte[] buff = null;
            GZipStream decompressionStream = null;
            int readCount = 0, currLen = 0;
            if (client == null)
            {
                isX = true;
                client = CreateClient();
            }
            try
            {
                if (client.OpenFile(file))
                {
                    ms = new MemoryStream();
                    buff = client.Read(file);
                    // A null or empty chunk ends the transfer.
                    while (buff != null && buff.Length != 0)
                    {
                        // Each chunk starts with a two-byte big-endian payload length: bytes 0x01,
                        // 0x00 give 256, so bytes 2 to 257 are copied.
                        currLen = buff[0] << 8;
                        currLen = currLen | buff[1];
                        ms.Write(buff, 2, currLen);
                        buff = client.Read(file);
                    }
                    client.CloseFile(file);
                    // Rewinds so the GZip reader starts at the first compressed byte.
                    ms.Position = 0;
                    using (decompressionStream = new GZipStream(ms, CompressionMode.Decompress))
                    {
                        buff = new byte[16384];
                        while ((readCount = decompressionStream.Read(buff, 0, 16384)) > 0)
                        {
                            Write(buff, 0, readCount);
                        }
                    }
                    buff = null;
                    decompressionStream = null;
                    ms.Close();
                    ms.Dispose();
                    ms = null;
                    // Rewinds so the caller reads the decompressed data from the start.
                    Position = 0;
                    // The first download of a name is the one kept; later downloads of the same
                    // name leave the cached copy unchanged.
                    if (isImageStream && imagesCache != null && !imagesCache.ContainsKey(file))
                    {
                        imagesCache.Add(file, ToArray());
                    }
                    return;
                }

                if (isX) CloseClient(client);
                // Reached when OpenFile returns false.
                throw new System.IO.IOException("Fail to open file");
            }
            finally
            {
                if (isX) CloseClient(client);
            }
        }
    }
}
