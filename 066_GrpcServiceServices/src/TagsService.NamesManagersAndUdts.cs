/*
 * Serves tag names, tag name-to-type maps, dynamic vector names, manager names and UDTs to gRPC
 * clients in three steps per dataset. An Init call builds the data, serializes it with
 * protobuf-net into a MemoryStream held in a field, and rewinds that stream. Repeated Read calls
 * then return successive chunks of at most 16382 bytes, each behind a two-byte big-endian length.
 * A Finalize call disposes the stream and drops the chunk buffer. The streams and buffers are
 * instance state, so a client must call Init before Read and Finalize when done; managers and UDTs
 * share one chunk buffer.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Tag;
using ProtoBuf;

namespace GrpcService.Services;

public partial class TagsService : Tags.TagsBase
{
    /// <summary>
    /// Collects the Name.ValueString of every tag from TagManager into a string array and
    /// serializes it into allTagsNameInputStream. HasInitialized is false only when serialization
    /// throws.
    /// </summary>
    public override Task<InitRetrieveAllTagsNameReply> InitRetrieveAllTagsName(InitRetrieveAllTagsNameRequest request, ServerCallContext context)
    {
        var result = false;
        // IncludeSystemTags is passed straight through, so the client decides whether system tags
        // are part of the list.
        var tags = TagManager.RetrieveAllTags(request.IncludeSystemTags);
        var tagsNames = new string[tags.Count];
        for (var i = 0; i < tags.Count; i++)
        {
            tagsNames[i] = tags[i].Name.ValueString;
        }
        try
        {
            allTagsNameInputStream = new MemoryStream();
            Serializer.Serialize(allTagsNameInputStream, tagsNames);
            // Rewinding is required: after Serialize the position is at the end, and the first
            // Read would otherwise get zero bytes and return nothing.
            allTagsNameInputStream.Seek(0, SeekOrigin.Begin);
            result = true;
        }
        catch
        {
            result = false;
        }
        return Task.FromResult(new InitRetrieveAllTagsNameReply
        {
            HasInitialized = result
        });
    }

    /// <summary>
    /// Returns one chunk per call. An empty reply (no FileBytes) means the stream is exhausted or
    /// Init was never called, and the client should stop reading.
    /// </summary>
    public override Task<ReadAllTagsNameReply> ReadAllTagsName(ReadAllTagsNameRequest request, ServerCallContext context)
    {
        var data = ReadAllTagsName();
        // ByteString.CopyFrom copies the whole reusable buffer, so the reply always carries 16384
        // bytes. Only the first two bytes plus the count they encode are valid; bytes after that
        // may be left over from an earlier chunk.
        var reply = data != null ? new ReadAllTagsNameReply { FileBytes = ByteString.CopyFrom(data) } : new ReadAllTagsNameReply();
        return Task.FromResult(reply);
    }
    
    /// <summary>
    /// Releases the stream built by InitRetrieveAllTagsName. If nothing was initialized it does
    /// nothing and still replies normally.
    /// </summary>
    public override Task<FinalizeRetrieveAllTagsNameReply> FinalizeRetrieveAllTagsName(FinalizeRetrieveAllTagsNameRequest request, ServerCallContext context)
    {
        if (allTagsNameInputStream != null)
        {
            allTagsNameInputStream.Flush();
            allTagsNameInputStream.Close();
            allTagsNameInputStream.Dispose();
            allTagsNameInputStream = null;
            // Dropping the buffer makes the next cycle allocate a fresh one. With the stream set
            // to null, ReadAllTagsName returns null until Init runs again.
            allTagsNameOutputBytesArray = null;
        }
        return Task.FromResult(new FinalizeRetrieveAllTagsNameReply());
    }

    /// <summary>
    /// Serializes the tag names of one manager looked up by request.ManagerName. The reply has
    /// HasInitialized false when the manager is unknown or serialization fails; in both cases no
    /// stream is set.
    /// </summary>
    public override Task<InitRetrieveTagsNameByManagerReply> InitRetrieveTagsNameByManager(InitRetrieveTagsNameByManagerRequest request, ServerCallContext context)
    {
        var result = false;
        if (TagManager.Managers.ContainsKey(request.ManagerName))
        {
            string[] tagNames = null;
            var manager = TagManager.Managers[request.ManagerName];
            // FlatTags selects TagManager.RetrieveTagsByManager and its full Name.ValueString
            // values. Otherwise the manager's own Tags list is used with each tag's AtomicName.
            if (request.FlatTags)
            {
                var tags = TagManager.RetrieveTagsByManager(manager.Name);
                tagNames = new string[tags.Count];
                for (var i = 0; i < tags.Count; i++)
                {
                    tagNames[i] = tags[i].Name.ValueString;
                }
            }
            else
            {
                tagNames = new string[manager.Count];
                var tags = manager.Tags;
                for (var i = 0; i < tags.Count; i++)
                {
                    // Each entry of manager.Tags must implement ITypeString, or the cast throws
                    // before the try block below.
                    tagNames[i] = ((ITypeString)tags[i]).AtomicName;
                }
            }
            try
            {
                tagsNameByManagerInputStream = new MemoryStream();
                Serializer.Serialize(tagsNameByManagerInputStream, tagNames);
                tagsNameByManagerInputStream.Seek(0, SeekOrigin.Begin);
                result = true;
            }
            catch
            {
                // ignored
            }
        }
        return Task.FromResult(new InitRetrieveTagsNameByManagerReply
        {
            HasInitialized = result
        });
    }

    public override Task<ReadTagsNameByManagerReply> ReadTagsNameByManager(ReadTagsNameByManagerRequest request, ServerCallContext context)
    {
        var data = ReadTagsNameByManager();
        var reply = data != null ? new ReadTagsNameByManagerReply { FileBytes = ByteString.CopyFrom(data) } : new ReadTagsNameByManagerReply();
        return Task.FromResult(reply);
    }
    
    public override Task<FinalizeRetrieveTagsNameByManagerReply> FinalizeRetrieveTagsNameByManager(FinalizeRetrieveTagsNameByManagerRequest request, ServerCallContext context)
    {
        if (tagsNameByManagerInputStream != null)
        {
            tagsNameByManagerInputStream.Flush();
            tagsNameByManagerInputStream.Close();
            tagsNameByManagerInputStream.Dispose();
            tagsNameByManagerInputStream = null;
            tagsNameByManagerOutputBytesArray = null;
        }
        return Task.FromResult(new FinalizeRetrieveTagsNameByManagerReply());
    }

    /// <summary>
    /// Builds a dictionary of tag name to StringType for one manager, using the same FlatTags
    /// choice as InitRetrieveTagsNameByManager: full names when flat, atomic names otherwise. The
    /// dictionary is serialized into tagsNameTypeByManagerInputStream.
    /// </summary>
    public override Task<InitRetrieveTagsNameTypeByManagerReply> InitRetrieveTagsNameTypeByManager(InitRetrieveTagsNameTypeByManagerRequest request, ServerCallContext context)
    {
        var result = false;
        if (TagManager.Managers.ContainsKey(request.ManagerName))
        {
            var tagsType = new Dictionary<string, string>();
            var manager = TagManager.Managers[request.ManagerName];
            if (request.FlatTags)
            {
                var tags = TagManager.RetrieveTagsByManager(manager.Name);
                for (var i = 0; i < tags.Count; i++)
                {
                    // Dictionary.Add throws on a repeated name. That happens outside the try
                    // block, so the exception leaves the call instead of producing HasInitialized
                    // false.
                    tagsType.Add(tags[i].Name.ValueString, tags[i].StringType);
                }
            }
            else
            {
                var tags = manager.Tags;
                for (var i = 0; i < tags.Count; i++)
                {
                    tagsType.Add(((ITypeString)tags[i]).AtomicName, ((ITypeString)tags[i]).StringType);
                }
            }
            try
            {
                tagsNameTypeByManagerInputStream = new MemoryStream();
                Serializer.Serialize(tagsNameTypeByManagerInputStream, tagsType);
                tagsNameTypeByManagerInputStream.Seek(0, SeekOrigin.Begin);
                result = true;
            }
            catch
            {
                // ignored
            }
        }
        return Task.FromResult(new InitRetrieveTagsNameTypeByManagerReply
        {
            HasInitialized = result
        });
    }

    public override Task<ReadTagsNameTypeByManagerReply> ReadTagsNameTypeByManager(ReadTagsNameTypeByManagerRequest request, ServerCallContext context)
    {
        var data = ReadTagsNameTypeByManager();
        var reply = data != null ? new ReadTagsNameTypeByManagerReply { FileBytes = ByteString.CopyFrom(data) } : new ReadTagsNameTypeByManagerReply();
        return Task.FromResult(reply);
    }
    
    public override Task<FinalizeRetrieveTagsNameTypeByManagerReply> FinalizeRetrieveTagsNameTypeByManager(FinalizeRetrieveTagsNameTypeByManagerRequest request, ServerCallContext context)
    {
        if (tagsNameTypeByManagerInputStream != null)
        {
            tagsNameTypeByManagerInputStream.Flush();
            tagsNameTypeByManagerInputStream.Close();
            tagsNameTypeByManagerInputStream.Dispose();
            tagsNameTypeByManagerInputStream = null;
            tagsNameTypeByManagerOutputBytesArray = null;
        }
        return Task.FromResult(new FinalizeRetrieveTagsNameTypeByManagerReply());
    }

    /// <summary>
    /// Fills a reusable 16384-byte buffer from offset 2 and writes the byte count into the first
    /// two bytes. For example, a 40000-byte stream yields chunks of 16382, 16382 and 7236 bytes,
    /// then null.
    /// </summary>
    public byte[] ReadTagsNameTypeByManager()
    {
        int read;
        if (tagsNameTypeByManagerInputStream == null) { return null; }
        if (tagsNameTypeByManagerOutputBytesArray == null)
        {
            tagsNameTypeByManagerOutputBytesArray = new byte[16384];
        }
        // Reading at most Length - 2 bytes caps a chunk at 16382 (0x3FFE), which always fits the
        // 16-bit prefix. A result of 0 means the end of the stream and returns null.
        if ((read = tagsNameTypeByManagerInputStream.Read(tagsNameTypeByManagerOutputBytesArray, 2, tagsNameTypeByManagerOutputBytesArray.Length - 2)) <= 0) { return null; }
        // Big-endian length: for 7236 (0x1C44), byte 0 becomes 0x1C and byte 1 becomes 0x44.
        tagsNameTypeByManagerOutputBytesArray[0] = (byte)((read & 0xFF00) >> 8);
        tagsNameTypeByManagerOutputBytesArray[1] = (byte)(read & 0x00FF);
        return tagsNameTypeByManagerOutputBytesArray;
    }

    /// <summary>
    /// Walks every manager's FlatDynamicVectors and collects each vector's full name cut down to
    /// its last path segment. The names are serialized into dynamicTagsNamesInputStream.
    /// </summary>
    public override Task<InitRetrieveDynamicTagsNamesReply> InitRetrieveDynamicTagsNames(InitRetrieveDynamicTagsNamesRequest request, ServerCallContext context)
    {
        var result = false;
        var tagsNames = new List<string>();
        foreach (var manager in TagManager.Managers.Values)
        {
            var vectors = manager.FlatDynamicVectors;
            foreach (var v in vectors)
            {
                // Without RetriveDataType, a vector is skipped when its parent itself has a
                // parent, so only vectors with no parent or one parent level are listed.
                if (!request.RetriveDataType)
                {
                    var parentManager = v.GetParent();
                    if ((parentManager is not null) && (parentManager.GetParent() != null))
                        continue;
                }
                var s = TagManager.GetVectorFullName(v);
                // Only the last segment is kept. For example, "M/V" becomes "V" and "M/V/X"
                // becomes "X".
                if (s.Contains('/'))
                {
                    s = s.Substring(s.LastIndexOf('/') + 1);
                }
                tagsNames.Add(s);
            }
        }
        try
        {
            dynamicTagsNamesInputStream = new MemoryStream();
            Serializer.Serialize(dynamicTagsNamesInputStream, tagsNames.ToArray());
            dynamicTagsNamesInputStream.Seek(0, SeekOrigin.Begin);
            result = true;
        }
        catch
        {
            // ignored
        }
        finally
        {
            // Runs whether or not serialization succeeded. Only the list is released; the
            // serialized stream stays in the field for reading.
            tagsNames?.Clear();
            tagsNames = null;
        }
        return Task.FromResult(new InitRetrieveDynamicTagsNamesReply
        {
            HasInitialized = result
        });
    }

    public override Task<ReadDynamicTagsNamesReply> ReadDynamicTagsNames(ReadDynamicTagsNamesRequest request, ServerCallContext context)
    {
        var data = ReadDynamicTagsNames();
        var reply = data != null ? new ReadDynamicTagsNamesReply { FileBytes = ByteString.CopyFrom(data) } : new ReadDynamicTagsNamesReply();
        return Task.FromResult(reply);
    }
    
    public override Task<FinalizeRetrieveDynamicTagsNamesReply> FinalizeRetrieveDynamicTagsNames(FinalizeRetrieveDynamicTagsNamesRequest request, ServerCallContext context)
    {
        if (dynamicTagsNamesInputStream != null)
        {
            dynamicTagsNamesInputStream.Flush();
            dynamicTagsNamesInputStream.Close();
            dynamicTagsNamesInputStream.Dispose();
            dynamicTagsNamesInputStream = null;
            dynamicTagsNamesOutputBytesArray = null;
        }
        return Task.FromResult(new FinalizeRetrieveDynamicTagsNamesReply());
    }
    
    /// <summary>
    /// Serializes every manager name in TagManager.Managers.Values enumeration order into
    /// managersInputStream.
    /// </summary>
    public override Task<InitGetManagersReply> InitGetManagers(InitGetManagersRequest request, ServerCallContext context)
    {
        var result = false;
        var managers = TagManager.Managers.Values;
        var managesNames = new string[managers.Count];
        for (var i = 0; i < managers.Count; i++)
        {
            // Backslashes become forward slashes, so a name like "A\B" is sent as "A/B".
            managesNames[i] = managers.ElementAt(i).Name.Replace("\\",  '/'.ToString());
        }
        
        try
        {
            managersInputStream = new MemoryStream();
            Serializer.Serialize(managersInputStream, managesNames);
            managersInputStream.Seek(0, SeekOrigin.Begin);
            result = true;
        }
        catch
        {
            // ignored
        }
        
        return Task.FromResult(new InitGetManagersReply
        {
            HasInitialized = result
        });
    }

    public override Task<ReadAllManagersReply> ReadAllManagers(ReadAllManagersRequest request, ServerCallContext context)
    {
        var data = ReadAllManagers();
        var reply = data != null ? new ReadAllManagersReply { FileBytes = ByteString.CopyFrom(data) } : new ReadAllManagersReply();
        return Task.FromResult(reply);
    }
    
    public override Task<FinalizeGetManagersReply> FinalizeGetManagers(FinalizeGetManagersRequest request, ServerCallContext context)
    {
        if (managersInputStream != null)
        {
            managersInputStream.Flush();
            managersInputStream.Close();
            managersInputStream.Dispose();
            managersInputStream = null;
            // This buffer is also the UDT chunk buffer, so finalizing managers also discards the
            // buffer used by UDT reads.
            managersAndUdtsOutputBytesArray = null;
        }
        return Task.FromResult(new FinalizeGetManagersReply());
    }
    
    /// <summary>
    /// Serializes the whole TagManager.UDTList as an array with protobuf-net. If its element type
    /// cannot be serialized, the exception is caught and HasInitialized is false.
    /// </summary>
    public override Task<InitGetUDTsReply> InitGetUDTs(InitGetUDTsRequest request, ServerCallContext context)
    {
        var result = false;
        var udts = TagManager.UDTList.ToArray();
        try
        {
            udtsInputStream = new MemoryStream();
            Serializer.Serialize(udtsInputStream, udts);
            udtsInputStream.Seek(0, SeekOrigin.Begin);
            result = true;
        }
        catch
        {
            // ignored
        }
        
        return Task.FromResult(new InitGetUDTsReply
        {
            HasInitialized = result
        });
    }

    public override Task<ReadAllUDTsReply> ReadAllUDTs(ReadAllUDTsRequest request, ServerCallContext context)
    {
        var data = ReadAllUDTs();
        var reply = data != null ? new ReadAllUDTsReply { FileBytes = ByteString.CopyFrom(data) } : new ReadAllUDTsReply();
        return Task.FromResult(reply);
    }
    
    public override Task<FinalizeGetUDTsReply> FinalizeGetUDTs(FinalizeGetUDTsRequest request, ServerCallContext context)
    {
        if (udtsInputStream != null)
        {
            udtsInputStream.Flush();
            udtsInputStream.Close();
            udtsInputStream.Dispose();
            udtsInputStream = null;
            // Clears the same shared buffer as FinalizeGetManagers. Running one finalize during
            // the other dataset's reads makes that reader allocate a new buffer on its next call.
            managersAndUdtsOutputBytesArray = null;
        }
        return Task.FromResult(new FinalizeGetUDTsReply());
    }
    
    /// <summary>
    /// This functions reads all the available tags name in a buffer.
    /// </summary>
    /// <returns>A <see cref="byte"/> array which holds the serialized data of the tags names.</returns>
    public byte[] ReadAllTagsName()
    {
        // Same chunk format as ReadTagsNameTypeByManager: two-byte big-endian count, then up to
        // 16382 bytes. Null means no stream or end of data.
        int read;
        if (allTagsNameInputStream == null) { return null; }
        if (allTagsNameOutputBytesArray == null)
        {
            allTagsNameOutputBytesArray = new byte[16384];
        }
        // The stream position advances with each call, so successive calls walk the serialized
        // array from start to end.
        if ((read = allTagsNameInputStream.Read(allTagsNameOutputBytesArray, 2, allTagsNameOutputBytesArray.Length - 2)) <= 0) { return null; }
        allTagsNameOutputBytesArray[0] = (byte)((read & 0xFF00) >> 8);
        allTagsNameOutputBytesArray[1] = (byte)(read & 0x00FF);
        return allTagsNameOutputBytesArray;
    }
    
    /// <summary>
    /// This functions reads all the available tags name in a buffer.
    /// </summary>
    /// <returns>A <see cref="byte"/> array which holds the serialized data of the tags names.</returns>
    public byte[] ReadTagsNameByManager()
    {
        int read;
        // Returns null when InitRetrieveTagsNameByManager failed, was not called, or the stream
        // was finalized.
        if (tagsNameByManagerInputStream == null) { return null; }
        if (tagsNameByManagerOutputBytesArray == null)
        {
            tagsNameByManagerOutputBytesArray = new byte[16384];
        }
        // A result of 0 or less ends the sequence; the ReadTagsNameByManager RPC then sends an
        // empty reply.
        if ((read = tagsNameByManagerInputStream.Read(tagsNameByManagerOutputBytesArray, 2, tagsNameByManagerOutputBytesArray.Length - 2)) <= 0) { return null; }
        tagsNameByManagerOutputBytesArray[0] = (byte)((read & 0xFF00) >> 8);
        tagsNameByManagerOutputBytesArray[1] = (byte)(read & 0x00FF);
        return tagsNameByManagerOutputBytesArray;
    }

    /// <summary>
    /// This functions reads all the available dynamic tags name in a buffer.
    /// </summary>
    /// <returns>A <see cref="byte"/> array which holds the serialized data of the dynamic tags names.</returns>
    public byte[] ReadDynamicTagsNames()
    {
        int read;
        // The stream exists only after InitRetrieveDynamicTagsNames has serialized successfully.
        if (dynamicTagsNamesInputStream == null) { return null; }
        if (dynamicTagsNamesOutputBytesArray == null)
        {
            dynamicTagsNamesOutputBytesArray = new byte[16384];
        }
        // Each call returns the same array instance, overwritten in place, so a caller must use or
        // copy it before the next call.
        if ((read = dynamicTagsNamesInputStream.Read(dynamicTagsNamesOutputBytesArray, 2, dynamicTagsNamesOutputBytesArray.Length - 2)) <= 0) { return null; }
        dynamicTagsNamesOutputBytesArray[0] = (byte)((read & 0xFF00) >> 8);
        dynamicTagsNamesOutputBytesArray[1] = (byte)(read & 0x00FF);
        return dynamicTagsNamesOutputBytesArray;
    }
    
    /// <summary>
    /// This functions reads all the available tags managers names in a buffer.
    /// </summary>
    /// <returns>A <see cref="byte"/> array which holds the serialized data of the tags managers names.</returns>
    public byte[] ReadAllManagers()
    {
        int read;
        // Reads from managersInputStream but uses the buffer shared with UDTs, so manager and UDT
        // chunks must not be read at the same time.
        if (managersInputStream == null) { return null; }
        if (managersAndUdtsOutputBytesArray == null)
        {
            // The buffer is created lazily here, or again after either FinalizeGetManagers or
            // FinalizeGetUDTs has cleared it.
            managersAndUdtsOutputBytesArray = new byte[16384];
        }
        if ((read = managersInputStream.Read(managersAndUdtsOutputBytesArray, 2, managersAndUdtsOutputBytesArray.Length - 2)) <= 0) { return null; }
        managersAndUdtsOutputBytesArray[0] = (byte)((read & 0xFF00) >> 8);
        managersAndUdtsOutputBytesArray[1] = (byte)(read & 0x00FF);
        return managersAndUdtsOutputBytesArray;
    }
}
