/*
 * Sends synchronous gRPC queries about tags through tagsServer, each with a 60-second deadline.
 * Each query builds a request from the tag name, and most first check IsServerUnavailable, falling
 * back to an empty or sentinel value when it returns true. Exceptions are logged as warnings and
 * turned into the same kind of fallback, so failures reach callers as return values rather than
 * exceptions. RetrieveFeederItems is the one multi-step exchange: under a named system mutex it
 * opens a transfer, pulls length-prefixed chunks until an empty one arrives, deserializes the
 * joined bytes and finalizes the transfer.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using Google.Protobuf;
using GrpcProto.Protos;
using Kernel.Engine;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using ServiceCommonTypes.Tags;

using static ProtoBuf.Serializer;
using System.IO;
using System.Linq;
using Grpc.Core;

namespace Kernel.Clients
{
    public partial class TagsClientEngine : AbstractEngine
    {
        /// <summary>
        /// Returns the server's size property name for the tag, or "" when the server is
        /// unavailable or the call fails.
        /// </summary>
        public string GetSizePropertyName(string tagName)
        {
            string result = "";

            try
            {
                if (!IsServerUnavailable())
                {
                    // The deadline is an absolute UTC time 60000 ms ahead; once it passes, the
                    // gRPC call throws and the catch below returns "".
                    result = tagsServer.GetSizePropertyName(new GetSizePropertyNameRequest { TagName = tagName }, null, DateTime.UtcNow.AddMilliseconds(60000)).SizePropName;
                }
            }
            catch (Exception e)
            {
                result = "";
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Warning, e, "TagsClientEngine.GetSizePropertieFromName");
            }

            return result;
        }

        /// <summary>
        /// Fetches the tag's dynamic size property and converts it with
        /// CovertToChangedItemWithTypeServer; returns null when the server is unavailable or when
        /// the call or the conversion throws, so callers must null-check.
        /// </summary>
        public ChangedItemWithTypeServer SubscribeDynamicSize(string tagName)
        {
            ChangedItemWithTypeServer result = null;

            try
            {
                if (!IsServerUnavailable())
                {
                    result = tagsServer.GetDynamicSizeProperty(new GetDynamicSizePropertyRequest { TagName = tagName }, null, DateTime.UtcNow.AddMilliseconds(60000))
                        .TagSizeProp.CovertToChangedItemWithTypeServer();
                }
            }
            catch (Exception e)
            {
                result = null;
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Warning, e, "TagsClientEngine.SubscribeDynamicSize");
            }

            return result;
        }

        /// <summary>
        /// members is passed to the server unchanged, and the repeated Values field is copied into
        /// a new array; emptyResult is returned when the server is unavailable or the call fails.
        /// </summary>
        public string[] GetTagValues(string tagName, string members)
        {
            string[] result = emptyResult;

            try
            {
                if (!IsServerUnavailable())
                {
                    result = tagsServer.GetTagValues(new GetTagValuesRequest { TagName = tagName, Members = members }, null, DateTime.UtcNow.AddMilliseconds(60000)).Values.ToArray();
                }
            }
            catch (Exception e)
            {
                result = emptyResult;
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Warning, e, "TagsClientEngine.GetTagValues");
            }

            return result;
        }

        /// <summary>
        /// Same pattern as GetTagValues: the server's member names as an array, or emptyResult on
        /// unavailability or failure.
        /// </summary>
        public string[] GetTagMembers(string tagName)
        {
            string[] result = emptyResult;

            try
            {
                if (!IsServerUnavailable())
                {
                    result = tagsServer.GetTagMembers(new GetTagMembersRequest { TagName = tagName }, null, DateTime.UtcNow.AddMilliseconds(60000)).Members.ToArray();
                }
            }
            catch (Exception e)
            {
                result = emptyResult;
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Warning, e, "TagsClientEngine.GetTagMember");
            }

            return result;
        }

        /// <summary>
        /// Yields "" both when the server is unavailable and when the call throws, so callers
        /// cannot tell these apart from an empty type.
        /// </summary>
        public string GetTagType(string tagName)
        {
            string result = "";

            try
            {
                if (!IsServerUnavailable())
                {
                    result = tagsServer.GetTagType(new GetTagTypeRequest { TagName = tagName }, null, DateTime.UtcNow.AddMilliseconds(60000)).TagType;
                }
            }
            catch (Exception e)
            {
                result = "";
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Warning, e, "TagsClientEngine.GetTagType");
            }

            return result;
        }

        /// <summary>
        /// Any exception, including a timed-out call, yields a fresh zero-length array rather than
        /// null.
        /// </summary>
        public int[] GetAlarmPropsIndex(string tagName, string prop)
        {
            int[] result = new int[0];

            try
            {
                result = tagsServer.GetAlarmPropsIndex(new GetAlarmPropsIndexRequest { TagName = tagName, Prop = prop }, null, DateTime.UtcNow.AddMilliseconds(60000)).Indexes.ToArray();
            }
            catch (Exception e)
            {
                result = new int[0];
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Warning, e, "TagsClientEngine.GetAlarmPropsIndex");
            }

            return result;
        }

        /// <summary>
        /// Returns an empty list when the server is unavailable, but null when the transfer does
        /// not open, when the first read carries no bytes, or when any step throws.
        /// </summary>
        public List<TagPickerFeederItem> RetrieveFeederItems()
        {
            if (IsServerUnavailable())
            {
                return new List<TagPickerFeederItem>();
            }
            List<TagPickerFeederItem> result = null;
            Mutex FilterMutex = null;

            try
            {
                // The mutex is requested with initial ownership: if createdNew is true this thread
                // already owns it, otherwise it waits, which serializes retrievals across all
                // processes using this name.
                FilterMutex = new Mutex(true, $"TagsClientEngine_FilterMutex", out bool createdNew);
                if (!createdNew) { FilterMutex.WaitOne(); }

                // Finalize runs only when HasOpened is true, because the inner finally sits inside
                // this branch.
                if (tagsServer.InitializeRetrieveFeederItems(new InitializeRetrieveFeederItemsRequest{},null, DateTime.UtcNow.AddMilliseconds(60000)).HasOpened)
                {
                    MemoryStream memoryBuffer = null;
                    try
                    {
                        memoryBuffer = new MemoryStream();
                        byte[] buffer = null;
                        var reply = tagsServer.ReadFeededItems(new ReadFeededItemsRequest { }, null, DateTime.UtcNow.AddMilliseconds(60000));
                        // A first reply without FileBytes drops the stream, so nothing is
                        // deserialized and result stays null.
                        if (reply.FileBytes != null)
                            buffer = reply.FileBytes.ToByteArray();
                        else { memoryBuffer = null; }
                        // Reading continues until a reply has no bytes or an empty byte array.
                        while (buffer != null && buffer.Length > 0)
                        {
                            // Each chunk starts with a two-byte big-endian length; for example,
                            // bytes 0x01 and 0x2C give 256 + 44 = 300 payload bytes.
                            int len = buffer[0] << 8;
                            len |= buffer[1];
                            // Copies len bytes starting just after the prefix; a chunk shorter
                            // than len + 2 makes Write throw, which the inner catch logs.
                            memoryBuffer.Write(buffer, 2, len);
                            reply = tagsServer.ReadFeededItems(new ReadFeededItemsRequest { }, null, DateTime.UtcNow.AddMilliseconds(60000));
                            if (reply.FileBytes != null)
                                buffer = reply.FileBytes.ToByteArray();
                            else
                                buffer = null;
                        }
                        if (memoryBuffer != null)
                        {
                            // Rewinding is needed because the writes left the position at the end,
                            // and Deserialize reads from the current position.
                            memoryBuffer.Seek(0, SeekOrigin.Begin);
                            result = Deserialize<List<TagPickerFeederItem>>(memoryBuffer);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Warning, e, "TagsClientEngine.RetrieveFeederItems - Internal");
                    }
                    finally
                    {
                        // Closes the server-side transfer even when reading or deserializing
                        // failed.
                        tagsServer.FinalizeRetrieveFeederItems(new FinalizeRetrieveFeederItemsRequest { }, null, DateTime.UtcNow.AddMilliseconds(60000));
                        if (memoryBuffer != null)
                        {
                            memoryBuffer.Close();
                            memoryBuffer.Dispose();
                            memoryBuffer = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Warning, e, "TagsClientEngine.RetrieveFeederItems");
            }
            finally
            {
                // Reached only after construction succeeded, when this thread owns the mutex
                // either from creation or from WaitOne.
                if (FilterMutex != null)
                {
                    FilterMutex.ReleaseMutex();
                    FilterMutex = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the server's error text for the tag checked against the given type and flags; on
        /// exception, the exception message is returned instead, so a failed call still yields
        /// non-empty text.
        /// </summary>
        public string IsValidTag(string tagName, string type, bool adressesITag, bool acceptTagIndex, bool acceptsScreenTag, bool acceptsDynamicVector)
        {
            string result = "";

            try
            {
                if (!IsServerUnavailable())
                {
                    // A null type becomes "" because the generated Google.Protobuf string setters
                    // reject null.
                    result = tagsServer.IsValidTag(new IsValidTagRequest { TagName = tagName, Type = type ?? "", AdressesITag = adressesITag, AcceptTagIndex = acceptTagIndex, AcceptsScreenTag = acceptsScreenTag, AcceptsDynamicVector = acceptsDynamicVector }, null, DateTime.UtcNow.AddMilliseconds(60000)).Error;
                }
            }
            catch (Exception e)
            {
                result = e.Message;
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Warning, e, "TagsClientEngine.IsValidTag");
            }

            return result;
        }

        /// <summary>
        /// Has three outcomes: the server's name, "" when the server is unavailable, and null when
        /// the call throws.
        /// </summary>
        public string GetManagerNameFromTagName(string tagName)
        {
            string result = null;

            try
            {
                if (!IsServerUnavailable())
                {

                    result = tagsServer.GetManagerNameFromTagName(new GetManagerNameFromTagNameRequest { TagName = tagName }, null, DateTime.UtcNow.AddMilliseconds(60000)).ManagerName;
                }
                else
                {
                    result = "";
                }
            }
            catch (Exception e)
            {
                result = null;
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Warning, e, "TagsClientEngine.GetManagerNameFromTag");
            }

            return result;
        }

        /// <summary>
        /// -1 covers both unavailability and failure; in the catch path result keeps its initial -1
        /// because the assignment never completes.
        /// </summary>
        public int GetRowStructTypeFromTagName(string tagName)
        {
            int result = -1;

            try
            {
                if (!IsServerUnavailable())
                {
                    result = tagsServer.GetRowStructTypeFromTagName(new GetRowStructTypeFromTagNameRequest { TagName = tagName }, null, DateTime.UtcNow.AddMilliseconds(60000)).RowStructType;
                }
                else
                {
                    result = -1;
                }
            }
            catch (Exception e)
            {
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Warning, e, "TagsClientEngine.GetRowStructTypeFromTagName");
            }

            return result;
        }

        /// <summary>
        /// Returns the chart category names for the tag as a new array, or emptyResult when the
        /// server is unavailable or the call fails.
        /// </summary>
        public string[] GetChartCategoryTagNames(string tagName)
        {
            string[] result = emptyResult;
            try
            {
                if (!IsServerUnavailable())
                {
                    result = tagsServer.GetChartCategoryTagNames(new GetChartCategoryTagNamesRequest { TagName = tagName }, null, DateTime.UtcNow.AddMilliseconds(60000)).Categories.ToArray();
                }
                else
                {
                    result = emptyResult;
                }
            }
            catch (Exception e)
            {
                result = emptyResult;
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Warning, e, "TagsClientEngine.GetChartCategoryTagName");
            }

            return result;
        }
    }
}
