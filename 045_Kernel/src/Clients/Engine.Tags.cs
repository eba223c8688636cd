/*
 * Fetches tag data and tag-name lookups from a remote tags server over gRPC, and each public
 * method first checks IsServerUnavailable. The two bulk methods share a three-step session: an
 * Initialize call returns an Id, repeated read or consume calls with that Id return
 * length-prefixed chunks that are appended to a MemoryStream, and a Finalize call always closes
 * the session once an Id has been obtained. The assembled stream is then deserialized with
 * protobuf-net into an array. The three string methods each make one call with a 60-second
 * deadline and return "" on failure.
 */
using ConfigSuite.ProjectSettings;
using Google.Protobuf;
using GrpcProto.Protos;
using Kernel.Engine;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using System;
using System.IO;
using ServiceCommonTypes.Tags;


namespace Kernel.Clients
{
    public partial class TagsClientEngine : AbstractEngine
    {
        /// <summary>
        /// Returns null when the server is unavailable, when no session is opened, when the first
        /// reply has no payload, or when reading or deserializing throws.
        /// </summary>
        public ServiceCommonTypes.Tags.ChangedItemWithTypeServer[]? GetPropertyFromTags(string[] tagNames, byte[] properties)
        {
            if (IsServerUnavailable())
            {
                return null;
            }

            ServiceCommonTypes.Tags.ChangedItemWithTypeServer[]? pairs = null;
            long Id = -1;

            GrpcProto.Protos.InitializeGetPropertyFromTagsRequest initReq = new();
            initReq.TagNames.Add(tagNames);
            initReq.Properties = Google.Protobuf.ByteString.CopyFrom(properties);
            // A negative Id means no session exists, so the method returns at once and Finalize is
            // not called. An exception thrown by this call is not caught and reaches the caller.
            Id = tagsServer.InitializeGetPropertyFromTags(initReq, deadline: DateTime.UtcNow.AddMilliseconds(60000)).Id;
            if (Id < 0)
            {
                return pairs;
            }

            MemoryStream? ms = null;
            try
            {
                ms = new MemoryStream();
                byte[]? bytes = null;
                // The first chunk is fetched before the loop. Each later call with the same Id
                // returns the next chunk.
                ReadGetPropertiesFromTagsReply reply = tagsServer.ReadGetPropertiesFromTags(new GrpcProto.Protos.ReadGetPropertiesFromTagsRequest { Id = Id }, deadline: DateTime.UtcNow.AddMilliseconds(60000));

                int nLen;
                if (reply.FileBytes != null)
                {
                    bytes = reply.FileBytes.ToByteArray();
                }
                else
                {
                    // With no first payload the stream stays null, so nothing is deserialized and
                    // pairs remains null.
                    ms = null;
                }

                while ((bytes != null) && (bytes.Length > 0))
                {
                    // The payload length is built from the first four bytes as shown. For example,
                    // a header of 0, 0, 1, 4 gives 0 | 0 | 256 | 4 = 260.
                    nLen = bytes[0];
                    nLen |= bytes[1] << 16;
                    nLen |= bytes[2] << 8;
                    nLen |= bytes[3];
                    // Copies only the payload after the 4-byte header. Chunks are concatenated in
                    // the order they were received.
                    ms!.Write(bytes, 4, nLen);

                    bytes = null;
                    // An empty or missing chunk ends the loop.
                    reply = tagsServer.ReadGetPropertiesFromTags(new GrpcProto.Protos.ReadGetPropertiesFromTagsRequest { Id = Id }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                    if (reply.FileBytes != null)
                    {
                        bytes = reply.FileBytes.ToByteArray();
                    }
                }

                if (ms != null)
                {
                    // Writing leaves the position at the end of the stream, so without this rewind
                    // the deserializer would read nothing.
                    ms.Seek(0, SeekOrigin.Begin);
                    pairs = ProtoBuf.Serializer.Deserialize<ServiceCommonTypes.Tags.ChangedItemWithTypeServer[]>(ms);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and the method returns whatever pairs
                // held, which is null unless deserialization finished.
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.GetPropertiesFromTag - Internal");
            }
            finally
            {
                // Runs whenever a valid Id was obtained, even after an error. An exception thrown
                // here is not caught by this method.
                tagsServer.FinalizeGetPropertiesFromTags(new FinalizeGetPropertiesFromTagsRequest { Id = Id }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                if (ms != null)
                {
                    ms.Close();
                    ms.Dispose();
                    ms = null;
                }
            }
            return pairs;
        }

        /// <summary>
        /// Follows the same chunked protocol as GetPropertyFromTags, with these differences: it
        /// returns an empty array when the server is unavailable and null for a negative Id, sets
        /// no deadlines, and has no catch block, so errors reach the caller after Finalize runs.
        /// </summary>
        public ChangedItemDownload[]? DownloadAllTags()
        {
            if (IsServerUnavailable())
            {
                return new ChangedItemDownload[] { };
            }

            ChangedItemDownload[]? pairs = null;
            long id = tagsServer.InitializeDownloadAllTags(new GrpcProto.Protos.InitializeDownloadAllTagsRequest { }).Id;
            if (id < 0)
            {
                return pairs;
            }

            MemoryStream? ms = null;
            try
            {
                ms = new MemoryStream();
                byte[]? bytes = null;
                ConsumeDownloadAllTagsReply reply = tagsServer.ConsumeDownloadAllTags(new GrpcProto.Protos.ConsumeDownloadAllTagsRequest { Id = id });

                int nLen;
                if (reply.FileBytes != null)
                {
                    bytes = reply.FileBytes.ToByteArray();
                }
                else
                {
                    ms = null;
                }

                while ((bytes != null) && (bytes.Length > 0))
                {
                    nLen = bytes[0];
                    nLen |= bytes[1] << 16;
                    nLen |= bytes[2] << 8;
                    nLen |= bytes[3];
                    // Each chunk's payload follows its 4-byte length header, and the payloads are
                    // appended in order.
                    ms!.Write(bytes, 4, nLen);

                    reply = tagsServer.ConsumeDownloadAllTags(new GrpcProto.Protos.ConsumeDownloadAllTagsRequest { Id = id });
                    if (reply.FileBytes != null)
                    {
                        bytes = reply.FileBytes.ToByteArray();
                    }
                    else
                    {
                        bytes = null;
                    }
                }

                if (ms != null)
                {
                    ms.Seek(0, SeekOrigin.Begin);
                    // Rewinding first lets protobuf-net read the concatenated payloads from the
                    // start.
                    pairs = ProtoBuf.Serializer.Deserialize<ChangedItemDownload[]>(ms);
                }
            }
            finally
            {
                // Releases the session identified by id, including when reading or deserializing
                // threw.
                tagsServer.FinalizeDownloadAllTags(new GrpcProto.Protos.FinalizeDownloadAllTagsRequest { Id = id });
                if (ms != null)
                {
                    ms.Close();
                    ms.Dispose();
                    ms = null;
                }
            }
            return pairs;
        }

        /// <summary>
        /// Sends the expression in one call and returns the server's NewExpr. Both an unavailable
        /// server and any exception give "", so callers cannot tell an empty result from a failure.
        /// </summary>
        public string ChangeTagsNameToValue(string expr)
        {
            string ret;
            try
            {
                if (!IsServerUnavailable())
                {
                    ret = tagsServer.ChangeTagsNameToValue(new GrpcProto.Protos.ChangeTagsNameToValueRequest { Expr = expr }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).NewExpr;
                }
                else
                {
                    ret = "";
                }
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.ChangeTagsNameToValue");
                ret = "";
            }
            return ret;
        }

        /// <summary>
        /// Returns "" when the server is unavailable or the call throws, and the server's FullName
        /// otherwise.
        /// </summary>
        public string GetFullTagName(string tagName)
        {
            string ret;
            try
            {
                if (!IsServerUnavailable())
                {
                    ret = tagsServer.GetFullTagName(new GrpcProto.Protos.GetFullTagNameRequest { TagName = tagName }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).FullName;
                }
                else
                {
                    ret = "";
                }
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.GetFullTagName");
                ret = "";
            }
            return ret;
        }

        /// <summary>
        /// Same pattern as GetFullTagName, returning PropertyName, or "" when the server is
        /// unavailable or the call fails.
        /// </summary>
        public string GetPropertyFromName(string tagName)
        {
            string ret;
            try
            {
                if (!IsServerUnavailable())
                {
                    ret = tagsServer.GetPropertyFromName(new GrpcProto.Protos.GetPropertyFromNameRequest { TagName = tagName }, deadline: DateTime.UtcNow.AddMilliseconds(60000)).PropertyName;
                }
                else
                {
                    ret = "";
                }
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.GetPropertieFromName");
                ret = "";
            }
            return ret;
        }
    }
}
