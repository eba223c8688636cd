/*
 * Handles database editing and query calls over gRPC. Edit, insert, update and delete handlers
 * forward request fields to DatabaseUtil or SVDatabase and return the result directly. Queries are
 * stateful: InitializeDbSelect or InitReadTable runs the query, serializes the result with
 * protobuf-net into a MemoryStream and stores it in a static dictionary under a new id. The client
 * then calls ReadDbSelect or ReadTable with that id, getting one length-prefixed chunk per call
 * until an empty reply comes back. Finally, FinalizeDbSelect or FinalizeReadTable disposes the
 * stream.
 */
using Grpc.Core;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Kernel.DataBaseHelper;
using ZentaDex.Libs;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;

namespace GrpcService.Services
{
    public class DbConnectionService : Dbconnection.DbconnectionBase
    {
        /// <summary>
        /// Holds buffered select results under the id that InitializeDbSelect returns. It is static
        /// so that the Read and Finalize calls find them on any service instance, and every access
        /// locks the dictionary itself.
        /// </summary>
        private static readonly Dictionary<long, MemoryStream> _dbSelectDicProto = new();

        /// <summary>
        /// Holds the last id handed out for select buffers. Interlocked.Increment makes the first
        /// id 1, so real ids are positive and -1 can signal failure.
        /// </summary>
        private static long nextBinaryBufferRowId = 0;

        /// <summary>
        /// Holds buffered ReadTable results, keyed by ids from nextId and locked the same way.
        /// </summary>
        private static readonly Dictionary<long, MemoryStream> _readTableDicProto = new();

        private static long nextReadTableId = 0;

        public DbConnectionService()
        {

        }
        /// <summary>
        /// Creation, tag append and tag removal are forwarded to DatabaseUtil, and its boolean
        /// result is returned as is.
        /// </summary>
        public override Task<CreateDatabaseReply> CreateDatabase(CreateDatabaseRequest request, ServerCallContext context)
        {
            var created = DatabaseEditor.Utils.DatabaseUtil.CreateDatabase
            (
                request.ChannelName,
                request.DocName,
                request.ConnectionItem,
                request.Action,
                request.RetryInterval,
                request.Timeout
            );

            return Task.FromResult(new CreateDatabaseReply
            {
                HasCreated = created
            });
        }

        public override Task<CreateTableQueryReply> CreateTableQuery(CreateTableQueryRequest request, ServerCallContext context)
        {
            var created = DatabaseEditor.Utils.DatabaseUtil.CreateTableQuery
            (
                request.DocName,
                request.QueryName,
                request.TableName,
                request.Key,
                request.Value,
                request.Ts,
                request.Quality
            );

            return Task.FromResult(new CreateTableQueryReply
            {
                HasCreated = created
            });
        }

        public override Task<AppendTagsToDatabaseReply> AppendTagsToDatabase(AppendTagsToDatabaseRequest request, ServerCallContext context)
        {
            // The repeated Tags field is copied to an array and turned into a dictionary before
            // DatabaseUtil receives it.
            var dict = ConvertProtobuf.ConvertToDictionary(request.Tags.ToArray());
            var appended = DatabaseEditor.Utils.DatabaseUtil.AppendTagsToDatabase
            (
                request.DocName,
                dict
            );

            return Task.FromResult(new AppendTagsToDatabaseReply
            {
                HasAppended = appended
            });
        }

        public override Task<RemoveTagsFromDatabaseReply> RemoveTagsFromDatabase(RemoveTagsFromDatabaseRequest request, ServerCallContext context)
        {
            var removed = DatabaseEditor.Utils.DatabaseUtil.RemoveTagsFromDatabase
            (
                request.DocName,
                request.Tags.ToList()
            );

            return Task.FromResult(new RemoveTagsFromDatabaseReply
            {
                HasRemoved = removed
            });
        }

        public override Task<InitializeDbSelectReply> InitializeDbSelect(InitializeDbSelectRequest request, ServerCallContext context)
        {
            long rowId;
            try
            {
                // The id is taken before the query runs, so a failed query still uses one up.
                rowId = Interlocked.Increment(ref nextBinaryBufferRowId);
                var csvRows = ReadDatabaseCsvRows(request);
                MemoryStream memoryStream = new MemoryStream();

                // Serializing the whole row list up front lets ReadDbSelect hand it out in slices.
                // The seek rewinds the stream so the first read starts at byte 0.
                Serializer.Serialize(memoryStream, csvRows);
                memoryStream.Seek(0, SeekOrigin.Begin);

                lock (_dbSelectDicProto) _dbSelectDicProto.Add(rowId, memoryStream);
            }
            catch (Exception e)
            {
                // Any failure in the query, the conversion or the serialization is reported as id
                // -1, and nothing is stored.
                rowId = -1;
            }

            return Task.FromResult(new InitializeDbSelectReply
            {
                Id = rowId,
            });
        }

        public override Task<ReadDbSelectReply> ReadDbSelect(ReadDbSelectRequest request, ServerCallContext context)
        {
            // A null chunk (unknown id, exhausted stream or read error) yields a reply with empty
            // FileBytes, marking the end of the data.
            var readed = ReadDatabaseCsvItem(request.Id);
            var reply = readed != null ? new ReadDbSelectReply
            {
                FileBytes = Google.Protobuf.ByteString.CopyFrom(readed)
            } : new ReadDbSelectReply();


            return Task.FromResult(reply);
        }

        /// <summary>
        /// Disposes the buffered stream and removes its id. An id that is not present is ignored,
        /// and the reply is empty either way.
        /// </summary>
        public override Task<FinalizeDbSelectReply> FinalizeDbSelect(FinalizeDbSelectRequest request, ServerCallContext context)
        {
            lock (_dbSelectDicProto)
            if (_dbSelectDicProto.ContainsKey(request.Id))
            {
                MemoryStream memoryStream = _dbSelectDicProto[request.Id];

                if (memoryStream != null)
                {
                    memoryStream.Flush();
                    memoryStream.Close();
                    memoryStream.Dispose();
                    _dbSelectDicProto.Remove(request.Id);
                }
            }

            return Task.FromResult(new FinalizeDbSelectReply());
        }

        private List<DataBaseHelper.DbItem> ReadDatabaseCsvRows(InitializeDbSelectRequest f)
        {
            List<List<string>> lst;
            // HasProviderParameter tells whether the optional provider field was set, and only
            // then is the provider passed to SVDatabase.Select.
            if (f.HasProviderParameter)
            {
                lst = SVDatabase.Select
                (
                    f.Provider,
                    f.ConnString,
                    f.SelString
                );
            }
            else
            {
                lst = SVDatabase.Select
                (
                    f.ConnString,
                    f.SelString
                );
            }

            // A null result from Select becomes an empty list, so ConvertDbItem always receives a
            // list.
            lst ??= new List<List<string>>();

            var protoList = ConvertProtobuf.ConvertDbItem(lst);
            return protoList;
        }

        private byte[] ReadDatabaseCsvItem(long id)
        {
            MemoryStream oMemoryStream;

            try
            {
                lock (_dbSelectDicProto)
                if (_dbSelectDicProto.ContainsKey(id))
                {
                    oMemoryStream = _dbSelectDicProto[id];

                    if (oMemoryStream == null)
                    {
                        return null;
                    }

                    // Each chunk is a fixed 16384-byte array: two header bytes, then up to 16382
                    // payload bytes read from the stream's current position, so successive calls
                    // walk through the buffer.
                    byte[] binaryBuffer = new byte[16384];

                    //First 2 bytes are buffer length (no more than 16k)
                    int bytesRead = oMemoryStream.Read(binaryBuffer, 2, binaryBuffer.Length - 2);
                    // Zero bytes read means the stream is exhausted, and null is returned rather
                    // than a header of 0.
                    if (bytesRead <= 0)
                    {
                        return null;
                    }

                    // The header stores the count big-endian; for example, 500 bytes read gives
                    // 0x01, 0xF4. The array is returned whole, so the bytes past the count are
                    // zero padding.
                    binaryBuffer[0] = (byte)((bytesRead & 0xff00) >> 8);
                    binaryBuffer[1] = (byte)(bytesRead & 0x00ff);

                    return binaryBuffer;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The plain variants take a single ConnParameter, while the *1 variants take Provider and
        /// ConnString separately. SVDatabase's code is returned unchanged in every case.
        /// </summary>
        public override Task<DbInsertReply> DbInsert(DbInsertRequest request, ServerCallContext context)
        {
            var code = SVDatabase.Insert(
                request.ConnParameter,
                request.InsString
            );

            return Task.FromResult(new DbInsertReply
            {
                Code = code
            });
        }

        public override Task<DbInsertReply> DbInsert1(DbInsert1Request request, ServerCallContext context)
        {
            var code = SVDatabase.Insert(
                request.Provider,
                request.ConnString,
                request.InsString
            );

            return Task.FromResult(new DbInsertReply
            {
                Code = code
            });
        }

        public override Task<DbDeleteReply> DbDelete(DbDeleteRequest request, ServerCallContext context)
        {
            var code = SVDatabase.Delete(
                request.ConnParameter,
                request.DelString
            );

            return Task.FromResult(new DbDeleteReply
            {
                Code = code
            });
        }

        public override Task<DbDeleteReply> DbDelete1(DbDelete1Request request, ServerCallContext context)
        {
            var code = SVDatabase.Delete(
                request.Provider,
                request.ConnString,
                request.DelString
            );

            return Task.FromResult(new DbDeleteReply
            {
                Code = code
            });
        }

        public override Task<DbUpdateReply> DbUpdate(DbUpdateRequest request, ServerCallContext context)
        {
            var code = SVDatabase.Update(
                request.ConnParameter,
                request.UpdString
            );

            return Task.FromResult(new DbUpdateReply
            {
                Code = code
            });
        }

        public override Task<DbUpdateReply> DbUpdate1(DbUpdate1Request request, ServerCallContext context)
        {
            var code = SVDatabase.Update(
                request.Provider,
                request.ConnString,
                request.UpdString
            );

            return Task.FromResult(new DbUpdateReply
            {
                Code = code
            });
        }

        private long nextId()
        {
            // The atomic increment keeps ids unique under concurrent InitReadTable calls, and the
            // first id is 1.
            return Interlocked.Increment(ref nextReadTableId);
        }

        public override Task<InitReadTableReply> InitReadTable(InitReadTableRequest request, ServerCallContext context)
        {
            // Unlike InitializeDbSelect, nothing here catches exceptions, so a failure in the
            // read, the CSV conversion or the serialization leaves the handler as a failed call.
            var res = DbConnectionHelper.ReadTable
            (
                request.ConnectionItem,
                request.Query,
                request.TableName,
                request.Columns,
                request.Filter,
                request.MaxColumns,
                request.OrderBy,
                request.FormatDateTime,
                request.DateTimeFields
            );

            var csv = FileHelper.ConvertToCsvItem(res);
            var rowId = nextId();

            // The lock covers only this check. The stream is built outside it and added under a
            // second lock.
            lock (_readTableDicProto)
            if (_readTableDicProto.ContainsKey(rowId))
            {
                _readTableDicProto.Remove(rowId);
            }

            MemoryStream memoryStream = new MemoryStream();

            Serializer.Serialize(memoryStream, csv);
            memoryStream.Seek(0, SeekOrigin.Begin);

            lock (_readTableDicProto) _readTableDicProto.Add(rowId, memoryStream);

            return Task.FromResult(
                new InitReadTableReply
                {
                    Id = rowId,
                }
            );
        }

        public override Task<ReadTableReply> ReadTable(ReadTableRequest request, ServerCallContext context)
        {
            byte[] buffer = null;

            lock (_readTableDicProto)
            if (_readTableDicProto.ContainsKey(request.Id))
            {
                MemoryStream memoryStream = _readTableDicProto[request.Id];

                // Chunk size is the whole stream length plus the 4-byte header, capped at
                // 1,500,000. A 200-byte result gives a 204-byte array and one read of 200 bytes;
                // the next read gets 0 bytes. A 2,000,000-byte result comes out as 1,499,996
                // bytes, then 500,004 bytes in a zero-padded array.
                var bufLength = Math.Min(1500000, memoryStream.Length + 4);

                byte[] tempBuffer = new byte[bufLength];

                int bytesRead = memoryStream.Read(tempBuffer, 4, tempBuffer.Length - 4);

                if (bytesRead > 0)
                {
                    // With at most 1,499,996 bytes per chunk, the count fits in three bytes, so
                    // byte 0 is always 0 and the four bytes read as a big-endian count; for
                    // example, 1000 gives 0, 0, 0x03, 0xE8.
                    tempBuffer[0] = (byte)((bytesRead & 0xff00000000) >> 32);
                    tempBuffer[1] = (byte)((bytesRead & 0x00ff0000) >> 16);
                    tempBuffer[2] = (byte)((bytesRead & 0x0000ff00) >> 8);
                    tempBuffer[3] = (byte)(bytesRead & 0x000000ff);

                    buffer = tempBuffer;
                }
            }

            // An unknown id or an exhausted stream leaves buffer null and yields an empty Bytes
            // field, marking the end of the data.
            var reply = buffer != null ? new ReadTableReply
            {
                Bytes = Google.Protobuf.ByteString.CopyFrom(buffer)
            } : new ReadTableReply();

            return Task.FromResult(reply);
        }

        /// <summary>
        /// Disposes and removes the stream. Entries stay in memory until this is called, and
        /// unknown ids are ignored.
        /// </summary>
        public override Task<FinalizeReadTableReply> FinalizeReadTable(FinalizeReadTableRequest request, ServerCallContext context)
        {
            lock (_readTableDicProto)
            if (_readTableDicProto.ContainsKey(request.Id))
            {
                MemoryStream memoryStream = _readTableDicProto[request.Id];
                memoryStream.Flush();
                memoryStream.Close();
                memoryStream.Dispose();
                memoryStream = null;
                _readTableDicProto.Remove(request.Id);
            }

            return Task.FromResult(new FinalizeReadTableReply());
        }
    }
}
