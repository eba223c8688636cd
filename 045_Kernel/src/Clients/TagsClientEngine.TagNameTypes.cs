/*
 * Fetches tag data from the gRPC tags server in a three-step session: an Init call, repeated Read
 * calls that each return one length-prefixed chunk, and a Finalize call. Each public method holds
 * a named mutex for the whole session, so only one caller runs a given session at a time. The
 * chunks are joined in a MemoryStream and deserialized with protobuf-net into a dictionary or a
 * string array. Errors are logged and never thrown to the caller; it gets a fallback value
 * instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using Google.Protobuf;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Clients;
using Kernel.Engine;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using ProtoBuf;

namespace Kernel.Clients
{
    #region - Class TagsClientEngine -
    /// <summary>Domain manager for Grpc Tags.</summary>
    public partial class TagsClientEngine : AbstractEngine
    {
        #region - Methods -
        /// <summary>
        /// Returns the string-to-string dictionary the server builds for managerName and flatTags.
        /// It returns an empty dictionary when closing, when Init reports no session, when no bytes
        /// arrive, or on any error.
        /// </summary>
        public Dictionary<string, string> RetrieveTagsNameTypeByManager(string managerName, bool flatTags)
        {
            // Checked before the mutex is taken, so a closing engine never waits on another caller
            // or contacts the server.
            if (isClosing == true) return new Dictionary<string, string>();
            Mutex mutex = null;
            try
            {
                // The mutex is requested already owned; if the name already existed, createdNew is
                // false, ownership was not granted, and WaitOne blocks until the current holder
                // releases it.
                mutex = new Mutex(true, RetrieveTagsNameByManagerMutexName, out bool createdNew);
                if (!createdNew) mutex.WaitOne();

                // Each call has a 60000 ms (60 second) deadline. If HasInitialized is false, the
                // method returns before the inner try, so Finalize is not sent for a session that
                // never started.
                InitRetrieveTagsNameTypeByManagerReply manager = tagsServer.InitRetrieveTagsNameTypeByManager(new InitRetrieveTagsNameTypeByManagerRequest { ManagerName = managerName, FlatTags = flatTags }, null, DateTime.UtcNow.AddMilliseconds(60000));
                if (manager.HasInitialized == false) return new Dictionary<string, string>();

                MemoryStream stream = null;
                try
                {
                    //Cast BytesMetadata from multiple parts
                    stream = new MemoryStream();
                    byte[] bytesMetadata = null;
                    ReadTagsNameTypeByManagerReply metadata = tagsServer.ReadTagsNameTypeByManager(new ReadTagsNameTypeByManagerRequest(), null, DateTime.UtcNow.AddMilliseconds(60000), new CancellationToken());
                    // A null first payload sets stream to null, which skips both the loop and
                    // deserialization, so the method falls through to the empty result.
                    if (metadata.FileBytes != null) bytesMetadata = metadata.FileBytes.ToByteArray();
                    else stream = null;
                    // Reading stops at the first Read that returns a null or zero-length payload.
                    while (bytesMetadata != null && bytesMetadata.Length > 0)
                    {
                        // The first two bytes hold a big-endian payload length. For example, 0x01
                        // and 0x2C give 256 + 44 = 300, so bytes 2 to 301 are appended. Any bytes
                        // after that length are ignored.
                        int bytesRead = bytesMetadata[0] << 8;
                        bytesRead |= bytesMetadata[1];
                        stream.Write(bytesMetadata, 2, bytesRead);
                        metadata = tagsServer.ReadTagsNameTypeByManager(new ReadTagsNameTypeByManagerRequest(), null, DateTime.UtcNow.AddMilliseconds(60000), new CancellationToken());
                        if (metadata.FileBytes != null) bytesMetadata = metadata.FileBytes.ToByteArray();
                        else bytesMetadata = null;
                    }
                    if (stream != null)
                    {
                        //Convert to Dictionary
                        stream.Seek(0, SeekOrigin.Begin);
                        // The writes leave the position at the end, so the stream must be rewound
                        // before deserializing. The inner finally still sends Finalize after this
                        // return.
                        return Serializer.Deserialize<Dictionary<string, string>>(stream);
                    }
                }
                catch (Exception ex)
                { Logger.Log(LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.RetrieveTagsNamesTypeByManager - Internal"); }
                finally
                {
                    //Finalize manager
                    tagsServer.FinalizeRetrieveTagsNameTypeByManager(new FinalizeRetrieveTagsNameTypeByManagerRequest(), null, DateTime.UtcNow.AddMilliseconds(60000), new CancellationToken());
                    //Close MemoryStream
                    if (stream != null) { stream.Close(); stream.Dispose(); stream = null; }
                }
            }
            catch (Exception ex) { Logger.Log(LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.RetrieveTagsNamesTypeByManager"); }
            finally { if (mutex != null) { mutex.ReleaseMutex(); mutex = null; } }
            // Reached after a logged exception or when the first Read carried no bytes.
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Uses the same Init, chunked Read and Finalize protocol to fetch tag names.
        /// retriveDatatype is forwarded as RetriveDataType, and the result is deserialized as a
        /// string array.
        /// </summary>
        public string[] RetrieveDynamicTagsNames(bool retriveDatatype)
        {
            if (isClosing == true) return emptyResult;
            Mutex mutex = null;
            try
            {
                // Serialized by its own named mutex, separate from the one used for the dictionary
                // method.
                mutex = new Mutex(true, RetrieveDynamicTagsNamesMutexName, out bool createdNew);
                if (!createdNew) mutex.WaitOne();

                // Init gets the same 60 second deadline as the other calls; returning at the next
                // line skips Finalize.
                InitRetrieveDynamicTagsNamesReply manager = tagsServer.InitRetrieveDynamicTagsNames(new InitRetrieveDynamicTagsNamesRequest { RetriveDataType = retriveDatatype }, null, DateTime.UtcNow.AddMilliseconds(60000), new CancellationToken());
                if (manager.HasInitialized == false) return emptyResult;

                MemoryStream stream = null;
                try
                {
                    //Cast BytesMetadata from multiple parts
                    stream = new MemoryStream();
                    byte[] bytesMetadata = null;
                    ReadDynamicTagsNamesReply metadata = tagsServer.ReadDynamicTagsNames(new ReadDynamicTagsNamesRequest(), null, DateTime.UtcNow.AddMilliseconds(60000), new CancellationToken());
                    if (metadata.FileBytes != null) bytesMetadata = metadata.FileBytes.ToByteArray();
                    else stream = null;
                    while (bytesMetadata != null && bytesMetadata.Length > 0)
                    {
                        // Same two-byte big-endian length prefix as the dictionary reader.
                        int bytesRead = bytesMetadata[0] << 8;
                        bytesRead |= bytesMetadata[1];
                        stream.Write(bytesMetadata, 2, bytesRead);
                        metadata = tagsServer.ReadDynamicTagsNames(new ReadDynamicTagsNamesRequest(), null, DateTime.UtcNow.AddMilliseconds(60000), new CancellationToken());
                        if (metadata.FileBytes != null) bytesMetadata = metadata.FileBytes.ToByteArray();
                        else bytesMetadata = null;
                    }
                    if (stream != null)
                    {
                        //Convert to string array
                        stream.Seek(0, SeekOrigin.Begin);
                        return Serializer.Deserialize<string[]>(stream);
                    }
                }
                catch (Exception ex) { Logger.Log(LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.RetrieveDynamicTagsNames - Internal"); }
                finally
                {
                    //Finalize manager
                    tagsServer.FinalizeRetrieveDynamicTagsNames(new FinalizeRetrieveDynamicTagsNamesRequest(), null, DateTime.UtcNow.AddMilliseconds(60000), new CancellationToken());
                    //Close MemoryStream
                    if (stream != null) { stream.Close(); stream.Dispose(); stream = null; }
                }
            }
            catch (Exception ex) { Logger.Log(LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.RetrieveDynamicTagsNames"); }
            finally { if (mutex != null) { mutex.ReleaseMutex(); mutex = null; } }
            // The fallback for all errors and for a session that returned no bytes.
            return emptyResult;
        }
        #endregion
    }
    #endregion
}
