/*
 * Serves lists of tag names, tag name-type pairs, dynamic vector names, manager names and UDT
 * names to gRPC clients in chunks, and passes document, tag, array and dynamic tag creation
 * requests to TagManager. Each list follows three calls in order. Init gathers the names,
 * serializes them with protobuf-net into a MemoryStream field and rewinds it. The matching Read is
 * called again and again, each call returning up to 16382 bytes behind a two-byte length header.
 * Finalize disposes the stream and drops the buffer. A Read with no stream, or after the data runs
 * out, returns a reply with empty FileBytes, which marks the end.
 */
using Grpc.Core;
using GrpcProto.Protos;
using Kernel;
using Kernel.Tag;
using ProtoBuf;
using System.Collections.Generic;
using System.Linq;

namespace GrpcService.Services
{
    public partial class TagsService : Tags.TagsBase
    {
        #region Manipulação do NAME da TAGs


        /// <summary>
        /// Collects the names for one manager. With FlatTags it takes the Name.ValueString of each
        /// tag from TagManager.RetrieveTagsByManager; otherwise it takes the AtomicName of each
        /// entry in manager.Tags, and every entry must implement ITypeString for the cast to
        /// succeed. An unknown ManagerName returns HasInitialized false and leaves commStream as it
        /// was.
        /// </summary>
        public override Task<InitRetrieveTagsNameByManagerReply> InitRetrieveTagsNameByManager(InitRetrieveTagsNameByManagerRequest request, ServerCallContext context)
        {

            bool hasInitialized = false;

            if (TagManager.Managers.ContainsKey(request.ManagerName))
            {
                string[]____names = null!;

                TagManager manager = TagManager.Managers[request.ManagerName];

                if (request.FlatTags)
                {
                    IList<ITag> tags = TagManager.RetrieveTagsByManager(manager.Name);

                    ____names = new string[tags.Count];

                    for (int i = 0; i < tags.Count; i++)
                    {
                        ____names[i] = tags[i].Name.ValueString;
                    }
                }
                else
                {
                    ____names = new string[manager.Count];

                    IList<object> tags = manager.Tags;

                    for (int i = 0; i < tags.Count; i++)
                    {
                        ____names[i] = ((ITypeString)tags[i]).AtomicName;
                    }
                }

                // Any serialization exception is swallowed, so the caller sees only HasInitialized
                // false.
                try
                {
                    commStream = new MemoryStream();

                    Serializer.Serialize<string[]>(commStream, ____names);

                    // Serialize leaves the position at the end of the data, and
                    // ReadTagsNameByManager reads from the current position. Without this rewind
                    // the first Read would return null at once.
                    commStream.Seek(0, SeekOrigin.Begin);

                    hasInitialized = true;
                }
                catch { }
            }

            return Task.FromResult(new InitRetrieveTagsNameByManagerReply
            {
                HasInitialized = hasInitialized
            });
        }

        public override Task<ReadTagsNameByManagerReply> ReadTagsNameByManager(
                    ReadTagsNameByManagerRequest request,
                    ServerCallContext context)
        {
            // A null result means there is no stream or no bytes are left. The reply then carries
            // an empty FileBytes, which is how the end of the sequence shows.
            byte[] reply = ReadTagsNameByManager();

            // CopyFrom copies the whole 16384-byte array, not just the header plus numRead bytes.
            // Bytes past the count can be left over from an earlier chunk, so only the two-byte
            // length tells how much of the payload is valid.
            ReadTagsNameByManagerReply result = (reply is null) ? new ReadTagsNameByManagerReply() :
                new ReadTagsNameByManagerReply()
                {
                    FileBytes = Google.Protobuf.ByteString.CopyFrom(reply)
                };

            return Task.FromResult(result);
        }

        /// <summary>
        /// Releases the stream opened by InitRetrieveTagsNameByManager and nulls commBytes, so the
        /// next sequence allocates a fresh buffer. With no open stream it does nothing and still
        /// replies.
        /// </summary>
        public override Task<FinalizeRetrieveTagsNameByManagerReply> FinalizeRetrieveTagsNameByManager(FinalizeRetrieveTagsNameByManagerRequest request, ServerCallContext context)
        {
            if (commStream is not null)
            {
                commStream.Flush();

                commStream.Close();

                commStream.Dispose();

                commStream = null;

                commBytes = null;
            }

            return Task.FromResult(new FinalizeRetrieveTagsNameByManagerReply());
        }


        /// <summary>
        /// Works like InitRetrieveTagsNameByManager, but builds a dictionary from each name to its
        /// StringType and writes it to outputStream. Names are dictionary keys, so a repeated name
        /// makes Add throw ArgumentException; that happens before the try block, so the exception
        /// leaves the call.
        /// </summary>
        public override Task<InitRetrieveTagsNameTypeByManagerReply> InitRetrieveTagsNameTypeByManager(InitRetrieveTagsNameTypeByManagerRequest request, ServerCallContext context)
        {
            bool hasInitialized = false;

            if (TagManager.Managers.ContainsKey(request.ManagerName))
            {
                Dictionary<string, string> entryNameType = new Dictionary<string, string>();

                TagManager manager = TagManager.Managers[request.ManagerName];

                if (request.FlatTags)
                {
                    IList<ITag> tags = TagManager.RetrieveTagsByManager(manager.Name);

                    for (int i = 0; i < tags.Count; i++)
                    {
                        entryNameType.Add(tags[i].Name.ValueString, ((ITypeString)tags[i]).StringType);
                    }
                }
                else
                {
                    IList<object> tags = manager.Tags;

                    for (int i = 0; i < tags.Count; i++)
                    {
                        entryNameType.Add(((ITypeString)tags[i]).AtomicName, ((ITypeString)tags[i]).StringType);
                    }
                }

                try
                {
                    outputStream = new MemoryStream();

                    Serializer.Serialize<Dictionary<string, string>>(outputStream, entryNameType);

                    outputStream.Seek(0, SeekOrigin.Begin);

                    hasInitialized = true;
                }
                catch { }
            }

            return Task.FromResult(new InitRetrieveTagsNameTypeByManagerReply
            {
                HasInitialized = hasInitialized
            });
        }

        /// <summary>
        /// Wraps ReadTagsNameTypeByManager in the same way ReadTagsNameByManager wraps its helper,
        /// including the full-buffer copy.
        /// </summary>
        public override Task<ReadTagsNameTypeByManagerReply> ReadTagsNameTypeByManager(
            ReadTagsNameTypeByManagerRequest request,
            ServerCallContext context)
        {
            byte[] reply = ReadTagsNameTypeByManager();

            ReadTagsNameTypeByManagerReply result = (reply is null) ? new ReadTagsNameTypeByManagerReply() :
                new ReadTagsNameTypeByManagerReply()
                {
                    FileBytes = Google.Protobuf.ByteString.CopyFrom(reply)
                };

            return Task.FromResult(result);
        }

        /// <summary>
        /// Counterpart of InitRetrieveTagsNameTypeByManager. It disposes outputStream and nulls
        /// outputBuffer so a later sequence starts clean.
        /// </summary>
        public override Task<FinalizeRetrieveTagsNameTypeByManagerReply> FinalizeRetrieveTagsNameTypeByManager(FinalizeRetrieveTagsNameTypeByManagerRequest request, ServerCallContext context)
        {
            if (outputStream is not null)
            {
                outputStream.Flush();

                outputStream.Close();

                outputStream.Dispose();

                outputStream = null;

                outputBuffer = null;
            }

            return Task.FromResult(new FinalizeRetrieveTagsNameTypeByManagerReply());
        }

        /// <summary>
        /// Reads up to 16382 bytes into outputBuffer starting at offset 2, then stores the count
        /// big-endian in bytes 0 and 1. For numRead 300, byte 0 is (300 &amp; 65280) &gt;&gt; 8 = 1
        /// and byte 1 is 300 &amp; 255 = 44. The largest count, 16382, gives 63 and 254.
        /// </summary>
        public byte[] ReadTagsNameTypeByManager()
        {
            if (outputStream is null) return null!;

            // The buffer is allocated once and reused, so each call overwrites the array returned
            // by the previous call.
            if (outputBuffer is null) outputBuffer = new byte[16384];

            // The offset of 2 and the length of Length - 2 keep the two header bytes free, so a
            // chunk always fits in 16384 bytes.
            int numRead = outputStream.Read(outputBuffer, 2, outputBuffer.Length - 2);

            if (numRead <= 0) return null!;

            outputBuffer[0] = (byte)((numRead & 65280) >> 8);

            outputBuffer[1] = (byte)(numRead & 255);

            return outputBuffer;
        }


        /// <summary>
        /// Gathers dynamic vector names from every registered manager, not from a single one, into
        /// dynamicTagsStream.
        /// </summary>
        public override Task<InitRetrieveDynamicTagsNamesReply> InitRetrieveDynamicTagsNames(InitRetrieveDynamicTagsNamesRequest request, ServerCallContext context)
        {
            List<string> names = new List<string>();

            bool hasInitialized = false;

            foreach (TagManager manager in TagManager.Managers.Values)
            {
                foreach (DynamicVector dynamicVector in manager.FlatDynamicVectors)
                {
                    // Unless RetriveDataType is set, a vector whose parent manager has a parent of
                    // its own is skipped. Vectors with no parent, or with a parent that has no
                    // parent, are kept.
                    if (!request.RetriveDataType)
                    {
                        TagManager parent = dynamicVector.GetParent();

                        if (parent is not null && parent.GetParent() is not null) continue;
                    }

                    string? path = TagManager.GetVectorFullName(dynamicVector);

                    // Only the last path segment is kept. "Doc/Vec" becomes "Vec", and
                    // "Doc/Sub/Vec" also becomes "Vec".
                    if (path.Contains('/')) path = path.Substring(path.LastIndexOf('/') + 1);

                    names.Add(path);
                }
            }

            try
            {
                dynamicTagsStream = new MemoryStream();

                Serializer.Serialize<string[]>(dynamicTagsStream, names.ToArray());

                dynamicTagsStream.Seek(0, SeekOrigin.Begin);

                hasInitialized = true;
            }
            catch { }
            finally
            {
                // Runs whether or not serialization succeeded. The serialized array came from
                // ToArray, so clearing the list does not touch the data already written.
                if (names is not null)
                {
                    names.Clear();

                    names = null;
                }
            }


            return Task.FromResult(new InitRetrieveDynamicTagsNamesReply
            {
                HasInitialized = hasInitialized
            });
        }

        public override Task<ReadDynamicTagsNamesReply> ReadDynamicTagsNames(
            ReadDynamicTagsNamesRequest request,
            ServerCallContext context)
        {
            byte[] reply = ReadDynamicTagsNames();

            ReadDynamicTagsNamesReply result = (reply is null) ? new ReadDynamicTagsNamesReply() :
                new ReadDynamicTagsNamesReply()
                {
                    FileBytes = Google.Protobuf.ByteString.CopyFrom(reply)
                };

            return Task.FromResult(result);
        }

        /// <summary>
        /// Disposes dynamicTagsStream and nulls dynamicTagsBuffer, ending the dynamic-name
        /// sequence.
        /// </summary>
        public override Task<FinalizeRetrieveDynamicTagsNamesReply> FinalizeRetrieveDynamicTagsNames(FinalizeRetrieveDynamicTagsNamesRequest request, ServerCallContext context)
        {
            if (dynamicTagsStream is not null)
            {
                dynamicTagsStream.Flush();

                dynamicTagsStream.Close();

                dynamicTagsStream.Dispose();

                dynamicTagsStream = null;

                dynamicTagsBuffer = null;
            }

            return Task.FromResult(new FinalizeRetrieveDynamicTagsNamesReply());
        }

        #endregion

        #region Manipulação dos NAMES de TAG MANAGERS

        /// <summary>
        /// Lists every manager name in the order TagManager.Managers.Values enumerates them, with
        /// each backslash changed to a forward slash. For example, "A\B" becomes "A/B". An empty
        /// registry still initializes, with an empty array.
        /// </summary>
        public override Task<InitGetManagersReply> InitGetManagers(InitGetManagersRequest request, ServerCallContext context)
        {
            bool hasInitialized = false;

            Dictionary<string, TagManager>.ValueCollection managers = TagManager.Managers.Values;

            string[] names = new string[managers.Count];

            for (int i = 0; i < managers.Count; i++)
            {
                names[i] = managers.ElementAt(i).Name.Replace("\\", '/'.ToString());
            }

            try
            {
                inputStream = new MemoryStream();

                Serializer.Serialize<string[]>(inputStream, names);

                inputStream.Seek(0, SeekOrigin.Begin);

                hasInitialized = true;
            }
            catch { }

            return Task.FromResult(new InitGetManagersReply
            {
                HasInitialized = hasInitialized
            });
        }

        public override Task<ReadAllManagersReply> ReadAllManagers(
            ReadAllManagersRequest request,
            ServerCallContext context)
        {
            byte[] reply = ReadAllManagers();

            ReadAllManagersReply result = (reply is null) ? new ReadAllManagersReply() :
                new ReadAllManagersReply()
                {
                    FileBytes = Google.Protobuf.ByteString.CopyFrom(reply)
                };

            return Task.FromResult(result);
        }

        /// <summary>
        /// Ends the manager-name sequence by disposing inputStream and nulling managersBuffer.
        /// </summary>
        public override Task<FinalizeGetManagersReply> FinalizeGetManagers(FinalizeGetManagersRequest request, ServerCallContext context)
        {
            if (inputStream is not null)
            {
                inputStream.Flush();

                inputStream.Close();

                inputStream.Dispose();

                inputStream = null;

                managersBuffer = null;
            }

            return Task.FromResult(new FinalizeGetManagersReply());
        }

        #endregion

        #region Manipulação dos NAMES das UD Types


        /// <summary>
        /// Takes a snapshot of TagManager.UDTList as an array and serializes it into scratchStream.
        /// Later changes to UDTList do not reach the data already serialized.
        /// </summary>
        public override Task<InitGetUDTsReply> InitGetUDTs(InitGetUDTsRequest request, ServerCallContext context)
        {
            bool hasInitialized = false;

            string[] names = TagManager.UDTList.ToArray();

            try
            {
                scratchStream = new MemoryStream();

                Serializer.Serialize<string[]>(scratchStream, names);

                scratchStream.Seek(0, SeekOrigin.Begin);

                hasInitialized = true;
            }
            catch { }

            return Task.FromResult(new InitGetUDTsReply
            {
                HasInitialized = hasInitialized
            });
        }

        public override Task<ReadAllUDTsReply> ReadAllUDTs(
            ReadAllUDTsRequest request,
            ServerCallContext context)
        {
            byte[] reply = ReadAllUDTs();

            ReadAllUDTsReply result = (reply is null) ? new ReadAllUDTsReply() :
                new ReadAllUDTsReply()
                {
                    FileBytes = Google.Protobuf.ByteString.CopyFrom(reply)
                };

            return Task.FromResult(result);
        }

        /// <summary>
        /// Disposes scratchStream and nulls managersBuffer, the buffer that ReadAllUDTs shares with
        /// ReadAllManagers.
        /// </summary>
        public override Task<FinalizeGetUDTsReply> FinalizeGetUDTs(FinalizeGetUDTsRequest request, ServerCallContext context)
        {
            if (scratchStream is not null)
            {
                scratchStream.Flush();

                scratchStream.Close();

                scratchStream.Dispose();

                scratchStream = null;

                managersBuffer = null;
            }

            return Task.FromResult(new FinalizeGetUDTsReply());
        }


        #endregion Manipulação dos NAMES das UD Types

        #region MÉTODOS PRIVADOS


        /// <summary>
        /// Chunk reader over allTagsStream. It uses the same two-byte big-endian count and the same
        /// 16382-byte payload limit as the other readers.
        /// </summary>
        public byte[] ReadAllTagsName()
        {
            if (allTagsStream is null) return null!;

            if (allTagsBuffer is null) allTagsBuffer = new byte[16384];

            int numRead = allTagsStream.Read(allTagsBuffer, 2, allTagsBuffer.Length - 2);

            if (numRead <= 0) return null!;

            allTagsBuffer[0] = (byte)((numRead & 65280) >> 8);

            allTagsBuffer[1] = (byte)(numRead & 255);

            return allTagsBuffer;
        }


        /// <summary>
        /// Helper for the ReadTagsNameByManager RPC. It returns null until
        /// InitRetrieveTagsNameByManager has set commStream, and again once the stream is
        /// exhausted.
        /// </summary>
        public byte[] ReadTagsNameByManager()
        {
            if (commStream is null) return null!;

            if (commBytes is null) commBytes = new byte[16384];

            int numRead = commStream.Read(commBytes, 2, commBytes.Length - 2);

            if (numRead <= 0) return null!;

            commBytes[0] = (byte)((numRead & 65280) >> 8);

            commBytes[1] = (byte)(numRead & 255);

            return commBytes;
        }


        /// <summary>
        /// Helper for ReadDynamicTagsNames. It returns null before init and after the last chunk.
        /// </summary>
        public byte[] ReadDynamicTagsNames()
        {
            if (dynamicTagsStream is null) return null!;

            if (dynamicTagsBuffer is null) dynamicTagsBuffer = new byte[16384];

            int numRead = dynamicTagsStream.Read(dynamicTagsBuffer, 2, dynamicTagsBuffer.Length - 2);

            if (numRead <= 0) return null!;

            dynamicTagsBuffer[0] = (byte)((numRead & 65280) >> 8);

            dynamicTagsBuffer[1] = (byte)(numRead & 255);

            return dynamicTagsBuffer;
        }


        /// <summary>
        /// Helper for ReadAllManagers. It fills managersBuffer, the same array ReadAllUDTs uses.
        /// </summary>
        public byte[] ReadAllManagers()
        {
            if (inputStream is null) return null!;

            if (managersBuffer is null) managersBuffer = new byte[16384];

            int numRead = inputStream.Read(managersBuffer, 2, managersBuffer.Length - 2);

            if (numRead <= 0) return null!;

            managersBuffer[0] = (byte)((numRead & 65280) >> 8);

            managersBuffer[1] = (byte)(numRead & 255);

            return managersBuffer;
        }


        /// <summary>
        /// Reads into managersBuffer, the array ReadAllManagers also fills. A chunk returned by
        /// either reader is overwritten by the next read of either list.
        /// </summary>
        public byte[] ReadAllUDTs()
        {
            if (scratchStream is null) return null!;

            if (managersBuffer is null) managersBuffer = new byte[16384];

            int numRead = scratchStream.Read(managersBuffer, 2, managersBuffer.Length - 2);

            if (numRead <= 0) return null!;

            managersBuffer[0] = (byte)((numRead & 65280) >> 8);

            managersBuffer[1] = (byte)(numRead & 255);

            return managersBuffer;
        }


        #endregion


        /// <summary>
        /// Returns TagManager.Create's result directly as HasCreated. It passes freeMemory as true.
        /// </summary>
        public override Task<CreateTagDocumentReply> CreateTagDocument(CreateTagDocumentRequest request, ServerCallContext context)
        {
            bool hasCreated = TagManager.Create(request.DocName, freeMemory: true);

            return Task.FromResult(new CreateTagDocumentReply
            {
                HasCreated = hasCreated
            });
        }

        /// <summary>
        /// Passes the document name, tag name and type straight to TagManager.CreateTag and reports
        /// its boolean result.
        /// </summary>
        public override Task<CreateTagReply> CreateTag(CreateTagRequest request, ServerCallContext context)
        {
            bool hasCreated = TagManager.CreateTag(request.DocName, request.TagName, request.Type);

            return Task.FromResult(new CreateTagReply
            {
                HasCreated = hasCreated
            });
        }

        /// <summary>
        /// Passes the three dimensions unchanged to TagManager.CreateArray together with the
        /// document, name and type.
        /// </summary>
        public override Task<CreateArrayReply> CreateArray(CreateArrayRequest request, ServerCallContext context)
        {
            bool hasCreated = TagManager.CreateArray(request.DocName, request.TagName, request.Type, request.Dim1, request.Dim2, request.Dim3);

            return Task.FromResult(new CreateArrayReply
            {
                HasCreated = hasCreated
            });
        }

        /// <summary>
        /// Forwards to TagManager.CreateDynamicTag. The new vector can then show up in
        /// InitRetrieveDynamicTagsNames through the managers' FlatDynamicVectors.
        /// </summary>
        public override Task<CreateDynamicTagReply> CreateDynamicTag(CreateDynamicTagRequest request, ServerCallContext context)
        {
            bool hasCreated = TagManager.CreateDynamicTag(request.DocName, request.TagName, request.Type);

            return Task.FromResult(new CreateDynamicTagReply
            {
                HasCreated = hasCreated
            });
        }
    }
}
