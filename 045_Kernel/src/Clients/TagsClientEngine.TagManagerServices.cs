/*
 * Pulls lists of tag names from a gRPC tags server and rebuilds them as string arrays on the
 * client. Both methods run the same session under a named mutex. An Init call opens the read, and
 * repeated Read calls return length-prefixed chunks that are appended to a MemoryStream until an
 * empty or absent chunk arrives. A Finalize call then closes the session, and the assembled bytes
 * are deserialized with protobuf-net as a string[]. The Read and Finalize requests are sent empty,
 * so the mutex keeps to one session at a time per mutex name.
 */
using GrpcProto.Protos;
using ConfigSuite.ProjectSettings;
using ProtoBuf;
using System;
using System.IO;
using System.Threading;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using Kernel.Engine;

namespace Kernel.Clients
{
    public partial class TagsClientEngine : AbstractEngine
    {
        #region Tag manager services
        /// <summary>
        /// Fetches every tag name through an init/read/finalize session guarded by a named
        /// machine-wide mutex. On any failure, or when IsServerUnavailable() is true, emptyResult is returned
        /// instead of a result.
        /// </summary>
        public string[] RetrieveAllTagsName(bool includeSystemTags = true)
        {
            // When the server is marked unavailable, emptyResult comes back at once, with no mutex
            // taken and no remote call made.
            if (IsServerUnavailable())
            {
                return emptyResult;
            }

            Mutex? mutex = null;

            try
            {
                // With initial ownership requested, the thread owns the mutex only when this call
                // creates it. If the mutex already exists, createdNew is false and the WaitOne
                // below blocks until the current holder releases it.
                mutex = new Mutex(true, RetrieveAllTagsMutexName, out var createdNew);

                if (!createdNew)
                {
                    mutex.WaitOne();
                }

                var initReq = new InitRetrieveAllTagsNameRequest() { IncludeSystemTags = includeSystemTags };
                // Each remote call gets its own 60000 ms (60 second) deadline, counted from when
                // that call is made, so a whole multi-chunk read can run longer than 60 seconds.
                var res = tagsServer.InitRetrieveAllTagsName(initReq, new Grpc.Core.Metadata(), DateTime.UtcNow.AddMilliseconds(60000));

                // If the server reports it did not initialize, no Read or Finalize call is made
                // and the method falls through to emptyResult.
                if (res.HasInitialized)
                {
                    MemoryStream? ms = null;

                    try
                    {
                        ms = new MemoryStream();

                        ReadAllTagsNameReply reply;
                        byte[]? buffer;
                        int size;

                        buffer = null;
                        // The first chunk is read before the loop. A null FileBytes here clears
                        // ms, so nothing is deserialized and the method falls through to
                        // emptyResult.
                        reply = tagsServer.ReadAllTagsName(new ReadAllTagsNameRequest(), new Grpc.Core.Metadata(), DateTime.UtcNow.AddMilliseconds(60000));

                        if (reply.FileBytes != null)
                        {
                            buffer = reply.FileBytes.ToByteArray();
                        }
                        else
                        {
                            ms = null;
                        }

                        // A reply without FileBytes, or with zero bytes, is the only end-of-stream
                        // signal that stops the loop.
                        while (buffer != null && buffer.Length > 0)
                        {
                            // The first two bytes hold the payload length, high byte first. For
                            // example, 0x01 and 0x2C give 256 + 44 = 300, so 300 bytes starting at
                            // offset 2 are appended. Bytes past 2 + size are ignored, and a length
                            // larger than the chunk makes Write throw into the catch below.
                            size = buffer[0] << 8;
                            size |= buffer[1];
                            ms!.Write(buffer, 2, size);

                            buffer = null;
                            reply = tagsServer.ReadAllTagsName(new ReadAllTagsNameRequest(), new Grpc.Core.Metadata(), DateTime.UtcNow.AddMilliseconds(60000));

                            if (reply.FileBytes != null)
                            {
                                buffer = reply.FileBytes.ToByteArray();
                            }
                        }

                        // The stream must be rewound because writing left its position at the end,
                        // and protobuf-net reads from the current position.
                        if (ms != null)
                        {
                            ms.Seek(0, SeekOrigin.Begin);
                            // Returning from inside the try still runs both finally blocks, so the
                            // session is finalized, the stream closed and the mutex released
                            // before the caller receives the array.
                            return Serializer.Deserialize<string[]>(ms);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Read and deserialization errors are logged here and do not reach the
                        // outer catch, so the method ends with emptyResult.
                        Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.RetrieveAllTagsName - Internal");
                    }
                    finally
                    {
                        // Finalize runs whenever Init reported success, whether the loop finished,
                        // returned or threw. An exception from Finalize itself goes to the outer
                        // catch.
                        tagsServer.FinalizeRetrieveAllTagsName(new FinalizeRetrieveAllTagsNameRequest(), new Grpc.Core.Metadata(), DateTime.UtcNow.AddMilliseconds(60000));

                        if (ms != null)
                        {
                            ms.Close();
                            ms.Dispose();
                            ms = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures from the mutex, Init or Finalize land here, and the result is still
                // emptyResult.
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.RetrieveAllTagsNames");
            }
            finally
            {
                if (mutex != null)
                {
                    // The mutex is non-null only after its construction succeeded. This release
                    // pairs with the ownership taken at creation or by WaitOne, and it lets the
                    // next waiting caller in.
                    mutex.ReleaseMutex();
                    mutex = null;
                }
            }

            return emptyResult;
        }

        /// <summary>
        /// This works the same way as RetrieveAllTagsName, but the stream is scoped to managerName
        /// and flatTags, and it uses its own mutex name, RetrieveTagsNameByManagerMutexName.
        /// </summary>
        public string[] RetrieveTagsNameByManager(string managerName, bool flatTags)
        {
            if (IsServerUnavailable())
            {
                return emptyResult;
            }

            Mutex? mutex = null;

            try
            {
                // A separate mutex name means a by-manager session can overlap an all-tags
                // session, while two by-manager sessions cannot.
                mutex = new Mutex(true, RetrieveTagsNameByManagerMutexName, out var createdNew);

                if (!createdNew)
                {
                    mutex.WaitOne();
                }

                // managerName and flatTags travel only with Init, because the later Read and
                // Finalize requests carry nothing, so this call alone sets the scope.
                var initReq = new InitRetrieveTagsNameByManagerRequest() { ManagerName = managerName, FlatTags = flatTags };
                var res = tagsServer.InitRetrieveTagsNameByManager(initReq, new Grpc.Core.Metadata(), DateTime.UtcNow.AddMilliseconds(60000));

                if (res.HasInitialized)
                {
                    MemoryStream? ms = null;

                    try
                    {
                        ms = new MemoryStream();

                        ReadTagsNameByManagerReply reply;
                        byte[]? buffer;
                        int size;

                        buffer = null;
                        // As in RetrieveAllTagsName, a first reply without FileBytes sets ms to
                        // null, which skips deserialization.
                        reply = tagsServer.ReadTagsNameByManager(new ReadTagsNameByManagerRequest(), new Grpc.Core.Metadata(), DateTime.UtcNow.AddMilliseconds(60000));

                        if (reply.FileBytes != null)
                        {
                            buffer = reply.FileBytes.ToByteArray();
                        }
                        else
                        {
                            ms = null;
                        }

                        while (buffer != null && buffer.Length > 0)
                        {
                            // This is the same two-byte, high-byte-first length prefix as in
                            // RetrieveAllTagsName.
                            size = buffer[0] << 8;
                            size |= buffer[1];
                            ms!.Write(buffer, 2, size);

                            buffer = null;
                            reply = tagsServer.ReadTagsNameByManager(new ReadTagsNameByManagerRequest(), new Grpc.Core.Metadata(), DateTime.UtcNow.AddMilliseconds(60000));

                            if (reply.FileBytes != null)
                            {
                                buffer = reply.FileBytes.ToByteArray();
                            }
                        }

                        if (ms != null)
                        {
                            ms.Seek(0, SeekOrigin.Begin);
                            return Serializer.Deserialize<string[]>(ms);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.RetrieveTagsNamesByManager - Internal");
                    }
                    finally
                    {
                        tagsServer.FinalizeRetrieveTagsNameByManager(new FinalizeRetrieveTagsNameByManagerRequest(), new Grpc.Core.Metadata(), DateTime.UtcNow.AddMilliseconds(60000));

                        if (ms != null)
                        {
                            ms.Close();
                            ms.Dispose();
                            ms = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.RetrieveTagsNamesByManager");
            }
            finally
            {
                if (mutex != null)
                {
                    mutex.ReleaseMutex();
                    mutex = null;
                }
            }

            // This return is reached after a logged failure, a refused Init, or a first reply
            // without FileBytes.
            return emptyResult;
        }

        #endregion
    }
}
