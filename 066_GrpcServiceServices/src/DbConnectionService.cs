/*
 * Exposes database operations over gRPC: creating databases and table queries, editing tags,
 * running insert, delete and update statements, and reading query or table results in chunks.
 * Chunked reads follow an init, read, finalize order. The init call runs the query, serializes the
 * rows with protobuf-net into a MemoryStream kept in a static dictionary under a new id, and
 * returns that id. Each read call then takes the next chunk from that stream behind a length
 * prefix, and an empty reply means the data is used up or the id is unknown. The finalize call
 * disposes the stream and drops the id; a stream that is never finalized stays in memory.
 */
using GrpcProto.Protos;
using Grpc.Core;
using System.IO.Compression;
using ZentaDex.Libs;
using System.Collections.Generic;
using DatabaseEditor.Utils;
using System.Linq;
using GrpcService.HelpersGrpc;
using System.Threading;
using ProtoBuf;
using System.IO;
using Kernel.Helpers;

using Kernel.Helpers.Drivers;
using Kernel.DataBaseHelper;
namespace GrpcService.Services
{
    public class DbConnectionService : Dbconnection.DbconnectionBase
    {
        /// <summary>
        /// Static so that a stream stored by one call is still found by later read and finalize
        /// calls, whichever service instance handles them; each access is guarded by locking the
        /// dictionary itself.
        /// </summary>
        private static Dictionary<long, MemoryStream> _dictionaryDbSelecString;
        /// <summary>
        /// Source of select ids; it starts at zero, so the first id handed out is 1, which leaves
        /// -1 free to mark a failed select.
        /// </summary>
        private static long counter;
        private static Dictionary<long, MemoryStream> _dbCsvRead;
        /// <summary>
        /// Separate counter for table-read ids, so the same number may name entries in both
        /// dictionaries without clashing, since each dictionary has its own id space.
        /// </summary>
        private static long counterDb;

        static DbConnectionService()
        {
            counter = 0;
            _dictionaryDbSelecString = new Dictionary<long, MemoryStream>();
            _dbCsvRead = new Dictionary<long, MemoryStream>();
            counterDb = 0;
        }

        public DbConnectionService()
        {
        }

        public override Task<CreateDatabaseReply> CreateDatabase(CreateDatabaseRequest request,ServerCallContext context)
        {
            var result=DatabaseUtil.CreateDatabase(request.ChannelName, request.DocName,request.ConnectionItem, request.Action, request.RetryInterval, request.Timeout);
            return Task.FromResult(new CreateDatabaseReply() { HasCreated=result});
        }
        public override Task<CreateTableQueryReply> CreateTableQuery(CreateTableQueryRequest request, ServerCallContext context)
        {
            var result=DatabaseUtil.CreateTableQuery(request.DocName, request.QueryName, request.TableName, request.Key, request.Value, request.Ts, request.Quality);
            return Task.FromResult(new CreateTableQueryReply() { HasCreated= result });
        }
        public override Task<AppendTagsToDatabaseReply> AppendTagsToDatabase(AppendTagsToDatabaseRequest request, ServerCallContext context)
        {
            var mapped = ConvertProtobuf.ConvertToDictionary(request.Tags.ToArray());
            var result=DatabaseUtil.AppendTagsToDatabase(request.DocName, mapped);

            return Task.FromResult(new AppendTagsToDatabaseReply() { HasAppended = result });
        }

        public override Task<RemoveTagsFromDatabaseReply> RemoveTagsFromDatabase(RemoveTagsFromDatabaseRequest request, ServerCallContext context)
        {
            var result=DatabaseUtil.RemoveTagsFromDatabase(request.DocName, request.Tags.ToList());
            return Task.FromResult(new RemoveTagsFromDatabaseReply() { HasRemoved = result });
        }


        public override Task<InitializeDbSelectReply> InitializeDbSelect(InitializeDbSelectRequest request, ServerCallContext context)
        {
            long id;
            try
            {
                // The id is taken before the query runs, so a failed select still uses up a
                // number.
                id = Interlocked.Increment(ref counter);
                var items = ExecuteSelect(request);

                var ms = new MemoryStream();
                Serializer.Serialize(ms, items);
                // Serialize leaves the position at the end of the stream; without rewinding, the
                // first read would return no bytes.
                ms.Seek(0, SeekOrigin.Begin);
                lock (_dictionaryDbSelecString) _dictionaryDbSelecString.Add(id, ms);
            }
            catch(Exception ex)
            {
                // Any failure in the query, serialization or insert reaches the client only as id
                // -1, and nothing is stored under it.
                id = -1;
            }

            return Task.FromResult(new InitializeDbSelectReply() { Id = id });
        }

        public override Task<ReadDbSelectReply> ReadDbSelect (ReadDbSelectRequest request, ServerCallContext context)
        {
            var bytesRead=ReadTableDataStream(request.Id);
            // A null chunk gives a reply with no FileBytes, which tells the client the data is
            // used up or the id is unknown.
            var reply = bytesRead == null ? new ReadDbSelectReply() : new ReadDbSelectReply() { FileBytes = Google.Protobuf.ByteString.CopyFrom(bytesRead) };

            return Task.FromResult(reply);
        }

        public override Task<FinalizeDbSelectReply> FinalizeDbSelect(FinalizeDbSelectRequest request, ServerCallContext context)
        {
            // The lock covers the whole if block, so the lookup, disposal and removal cannot
            // interleave with a read on the same dictionary. An unknown id is a no-op, and the
            // same empty reply is returned either way.
            lock (_dictionaryDbSelecString)
            if (_dictionaryDbSelecString.ContainsKey(request.Id))
            {
                var ms = _dictionaryDbSelecString[request.Id];
                if (ms != null)
                {
                    ms.Flush();
                    ms.Close();
                    ms.Dispose();

                    _dictionaryDbSelecString.Remove(request.Id);
                }

            }
            return Task.FromResult(new FinalizeDbSelectReply());
        }

        private List<DbItem> ExecuteSelect(InitializeDbSelectRequest request)
        {

        
            List<List<string>> rows;
            // With a provider, the three-argument Select overload is used; otherwise only the
            // connection string and query are passed.
            if (request.HasProviderParameter)
                rows= SVDatabase.Select(request.Provider,request.ConnString,request.SelString);
            else
                rows= SVDatabase.Select(request.ConnString,request.SelString);

            // A null result becomes an empty row list, so an empty but valid payload is still
            // serialized and stored.
            if (rows == null)
                rows = new List<List<string>>();


           //convert to items to de/serialize
            var items= ConvertProtobuf.ConvertDbItem(rows);
           
            return items;
           

        }

        /// <summary>
        /// Returns the next chunk of a select stream as a fixed 16384-byte buffer whose first two
        /// bytes hold the big-endian count of payload bytes that follow, at most 16382. The buffer
        /// is returned whole, so the client must use the prefix to ignore the unused tail. Returns
        /// null when the id is unknown, its stream is null or the stream is used up.
        /// </summary>
        private byte[] ReadTableDataStream(long id)
        {
            byte[] bytesToRead = null;
            lock (_dictionaryDbSelecString)
            if (_dictionaryDbSelecString.ContainsKey(id))
            {
                var ms = _dictionaryDbSelecString[id];

                if (ms != null)
                {
                    var buffer = new byte[16384];


                    var bytesRead = ms.Read(buffer, 2, buffer.Length -2);
                    if (bytesRead > 0)
                    {
                        // Example: 300 bytes read is 0x012C, giving buffer[0] = 0x01 and buffer[1]
                        // = 0x2C.
                        buffer[0] = (byte)((bytesRead & 0xFF00) >> 8);
                        buffer[1] = (byte)(bytesRead & 0x00FF);
                        bytesToRead = buffer;
                    }

                }
            }

            return bytesToRead;
        }

        /// <summary>
        /// The plain variants take a single connection parameter, while the variants suffixed 1
        /// take the provider and connection string separately. Each returns the integer code from
        /// SVDatabase unchanged.
        /// </summary>
        public override Task<DbInsertReply> DbInsert(DbInsertRequest request, ServerCallContext context)
        {
            var iResult = SVDatabase.Insert(request.ConnParameter,request.InsString);
            return Task.FromResult(new DbInsertReply() { Code = iResult});
        }
        public override Task<DbInsertReply> DbInsert1(DbInsert1Request request, ServerCallContext context)
        {
            var iResult = SVDatabase.Insert(request.Provider, request.ConnString, request.InsString);
            return Task.FromResult(new DbInsertReply() { Code = iResult });
        }
        public override Task<DbDeleteReply> DbDelete(DbDeleteRequest request, ServerCallContext context)
        {
            var iResult = SVDatabase.Delete(request.ConnParameter,request.DelString);
            return Task.FromResult(new DbDeleteReply() { Code = iResult });
        }
        public override Task<DbDeleteReply> DbDelete1(DbDelete1Request request, ServerCallContext context)
        {
            var iResult = SVDatabase.Delete(request.Provider, request.ConnString, request.DelString);
            return Task.FromResult(new DbDeleteReply() { Code = iResult });
        }
        public override Task<DbUpdateReply> DbUpdate(DbUpdateRequest request, ServerCallContext context)
        {
            var iResult = SVDatabase.Update(request.ConnParameter,request.UpdString);
            return Task.FromResult(new DbUpdateReply() { Code = iResult });
        }
        public override Task<DbUpdateReply> DbUpdate1(DbUpdate1Request request, ServerCallContext context)
        {
            var iResult = SVDatabase.Update(request.Provider, request.ConnString, request.UpdString);
            return Task.FromResult(new DbUpdateReply() { Code = iResult });
        }

        private long NextId()
        {
            return Interlocked.Increment(ref counterDb);
        }

        public override Task<InitReadTableReply> InitReadTable(InitReadTableRequest request, ServerCallContext context)
        {
            // Unlike InitializeDbSelect there is no try/catch here, so an exception from reading,
            // converting or serializing fails the call instead of returning -1.
            var csvData = DbConnectionHelper.ReadTable(request.ConnectionItem, request.Query,
                    request.TableName, request.Columns, request.Filter, request.MaxColumns, request.OrderBy, request.FormatDateTime, request.DateTimeFields);

            var items=Kernel.Helpers.FileHelper.ConvertToCsvItem(csvData);
           
            var id = NextId();

            // Removes any entry already holding this id, because Dictionary.Add below throws on a
            // duplicate key.
            lock (_dbCsvRead)
            if (_dbCsvRead.ContainsKey(id))
                _dbCsvRead.Remove(id);
          
            var ms = new MemoryStream();
            Serializer.Serialize(ms, items);
            ms.Seek(0, SeekOrigin.Begin);
            lock (_dbCsvRead) _dbCsvRead.Add(id, ms);

            return Task.FromResult(new InitReadTableReply() { Id= id });
        }

        public override Task<ReadTableReply> ReadTable(ReadTableRequest request, ServerCallContext context)
        {
            byte[] bytesToRead=null;
            lock (_dbCsvRead)
            if(_dbCsvRead.ContainsKey(request.Id))
            {
                var ms=_dbCsvRead[request.Id];
               
                // The buffer is sized from the full stream length plus a 4-byte header, capped at
                // 1,500,000 bytes, so a small result comes back in one chunk. Example: a 1000-byte
                // stream gives a 1004-byte buffer; the first call reads all 1000 bytes, and the
                // next reads 0 and returns an empty reply.
                var bufferLength = Math.Min(1500000L, ms.Length +4);

                var buffer = new byte[bufferLength];

                var bytesRead = ms.Read(buffer,4, buffer.Length -4);
                
                if (bytesRead > 0)
                {
                    buffer[0] = (byte)((bytesRead & 0xFF000000)>>32);
                    // Bytes 1 to 3 hold bits 16–23, 8–15 and 0–7 of the count, so a count of 1000
                    // (0x3E8) is written as 0x00, 0x03, 0xE8.
                    buffer[1] = (byte)((bytesRead & 0xFF0000)>>16);
                    buffer[2] = (byte)((bytesRead & 0xFF00) >> 8);
                    buffer[3] = (byte)(bytesRead & 0x00FF);
                    bytesToRead = buffer;
                }
            }

            // Null means the id is unknown or the stream is used up, and the client then sees a
            // reply without Bytes.
            var reply = bytesToRead==null ? new ReadTableReply() : new ReadTableReply() { Bytes =  Google.Protobuf.ByteString.CopyFrom(bytesToRead) };

            return Task.FromResult(reply);
        }

        public override Task<FinalizeReadTableReply> FinalizeReadTable(FinalizeReadTableRequest request, ServerCallContext context)
        {
            // Unknown ids are ignored; a known id has its stream disposed and removed under the
            // same lock that reads use.
            lock (_dbCsvRead)
            if(_dbCsvRead.ContainsKey(request.Id))
            {
                var bytes=_dbCsvRead[request.Id];
                bytes.Flush();
                bytes.Close();
                bytes.Dispose();
                bytes = null;
                _dbCsvRead.Remove(request.Id);
            }
            return Task.FromResult(new FinalizeReadTableReply());
        }
    }
}
