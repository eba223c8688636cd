/*
 * Wraps a gRPC file-service client so callers can query, read and write files, directories, CSV,
 * XML and JSON on a remote host, each public method building one request and unwrapping one reply.
 * Every call goes through the lazily built Client property, which shares the single _client field;
 * catch blocks set that field to null so the next call opens a fresh channel. The small query
 * calls carry a 60-second deadline. The project, video and CSV reads follow a session: an
 * Initialize call returns an Id, repeated calls pull length-prefixed chunks into a memory stream
 * until a reply comes back empty, and a Finalize call in a finally block ends the session. The
 * query, XML and JSON calls log errors and return a neutral default, while the session, CSV-write
 * and last-modified calls let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigSuite;
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using Protos = GrpcProto.Protos;

namespace Kernel.Clients;

public class FileServiceClients
{
    #region Atributos

    /// <summary>
    /// Null until Client is first read, and set back to null by Close and by the catch blocks, so a
    /// null value means the next call rebuilds the channel.
    /// </summary>
    private Protos.Files.FilesClient _client = null;
    internal static FileServiceClients ClientInstance;

    #endregion

    #region Propiedades

    /// <summary>
    /// Every remote call reads this property, so a null _client is replaced here by a client on a
    /// new channel from GrpcCertificateHelper.CreateGrpcChannel before the request is sent.
    /// </summary>
    public Protos.Files.FilesClient Client
    {
        get
        {
            if (_client == null)
            {
                var channel = GrpcCertificateHelper.CreateGrpcChannel( false );
                _client = new Protos.Files.FilesClient(channel);
            }

            return _client;
        }
    }

    #endregion

    #region Constructor

    public FileServiceClients()
    {
    }

    #endregion

    #region Métodos

    /// <summary>
    /// Only drops the reference and sends no request, so any later method call reconnects through
    /// Client.
    /// </summary>
    public void Close()
    {
        if (_client != null)
        {
            _client = null;
        }
    }

    /// <summary>
    /// Decodes the 4-byte big-endian length prefix that opens each download chunk and checks that
    /// the payload after it is long enough for that length.
    /// </summary>
    private static int ReadChunkLength( byte[] buffer )
    {
        if ( buffer.Length < 4 )
            throw new System.IO.InvalidDataException( "Chunk header is incomplete." );

        // For example, prefix bytes 00 00 01 2C give 0x12C = 300, so the buffer must hold at least
        // 304 bytes. A first byte of 0x80 or above sets the sign bit, which makes count negative,
        // and the next check rejects it.
        var count = buffer[0] << 24 | buffer[1] << 16 | buffer[2] << 8 | buffer[3];

        // Bytes beyond count are allowed and simply ignored, because callers write exactly count
        // bytes starting at offset 4.
        if ( count < 0 || count > buffer.Length - 4 )
            throw new System.IO.InvalidDataException( "Chunk length does not match the received data." );

        return count;
    }

    public bool FileExists( string fileName )
    {
        try
        {
            // The deadline is an absolute UTC time 60 000 ms after the call starts. A late reply
            // throws and is logged here, so false means either that the file is absent or that the
            // answer is unknown.
            return Client.Exists(
                new Protos.ExistsRequest() { FileName = fileName },
                null,
                DateTime.UtcNow.AddMilliseconds( 60000 )
            ).Exists;
        }
        catch( ObjectDisposedException )
        {
            // A disposed client is dropped without logging, so the next call through Client builds
            // a new channel.
            _client = null;
        }
        catch ( Exception ex )
        {
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.FileExists" );
        }

        return false;
    }

    public bool OpenFile( string fileName )
    {
        try
        {
            // Returns the server's HasOpened flag. Any failure is logged or clears the client, and
            // the method then returns false.
            return Client.OpenFile(
                new Protos.OpenFileRequest() { FileName = fileName },
                null,
                DateTime.UtcNow.AddMilliseconds( 60000 )
            ).HasOpened;
        }
        catch ( ObjectDisposedException )
        {
            _client = null;
        }
        catch ( Exception ex )
        {
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.OpenFile" );
        }

        return false;
    }

    /// <summary>
    /// Sends the whole text as UTF-8 in one request with no deadline and returns the server's
    /// HasWritten flag.
    /// </summary>
    public bool Write( string file, string contents )
    {
        byte[] byteContent = null;
        bool status = false;

        // Encoding a null contents string throws here, outside the try, so that error reaches the
        // caller instead of returning false.
        byteContent = System.Text.Encoding.UTF8.GetBytes( contents );

        try
        {
            if ( byteContent != null )
            {
                status = Client.Write(
                    new Protos.WriteRequest()
                    {
                        FileName = file,
                        Contents = Google.Protobuf.ByteString.CopyFrom( byteContent )
                    }
                ).HasWritten;
            }
        }
        catch
        {
            // Any failure, including a transport error, clears _client without logging and leaves
            // status false.
            _client = null;
        }

        return status;
    }

    /// <summary>
    /// Has three distinct outcomes: the file's bytes, null when the server returns no bytes, or an
    /// empty array when the call throws.
    /// </summary>
    public byte[] Read( string file )
    {
        var bytes = new byte[] { };

        try
        {
            var response = Client.Read(
                new Protos.ReadRequest() { FileName = file },
                null,
                DateTime.UtcNow.AddMilliseconds( 60000 )
            );

            // A missing or zero-length FileBytes is reported as null, not as the empty array that
            // marks a failed call.
            if ( response.FileBytes == null ||
                response.FileBytes.Length <= 0 )
            {
                bytes = null;
            }
            else
            {
                bytes = response.FileBytes.ToByteArray();
            }
        }
        catch ( ObjectDisposedException )
        {
            _client = null;
        }
        catch ( Exception ex )
        {
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.Read" );
        }

        return bytes;
    }

    public void CloseFile( string file )
    {
        try
        {
            // The reply carries nothing, so a failure shows only as a log entry or a reset client.
            Client.CloseFile(
                new Protos.CloseFileRequest() { FileName = file },
                null,
                DateTime.UtcNow.AddMilliseconds( 60000 )
            );
        }
        catch ( ObjectDisposedException )
        {
            _client = null;
        }
        catch ( Exception ex )
        {
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.CloseFile" );
        }
    }

    public bool Exists( string fileName )
    {
        var status = false;
        try
        {
            // Sends the same Exists request as FileExists with the same deadline. The result is
            // kept in a local so that both catch paths fall through to return false.
            status = Client.Exists(
                new Protos.ExistsRequest() { FileName = fileName },
                null,
                DateTime.UtcNow.AddMilliseconds( 60000 )
            ).Exists;
        }
        catch ( ObjectDisposedException )
        {
            _client = null;
        }
        catch ( Exception ex )
        {
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.Exists" );
        }

        return status;
    }

    public bool DirectoryExists( string directoryPath )
    {
        // A null path returns false without contacting the server.
        if ( directoryPath == null )
            return false;

        try
        {
            return Client.DirectoryExists(
                new Protos.DirectoryExistsRequest() { DirectoryPath = directoryPath },
                null,
                DateTime.UtcNow.AddMilliseconds( 60000 )
            ).Exists;
        }
        catch ( ObjectDisposedException )
        {
            _client = null;
        }
        catch ( Exception ex )
        {
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.Exists" );
        }

        return false;
    }

    public string[] GetFiles( string path, string extension )
    {
        try
        {
            // Copies the repeated Files field into a new array. An empty array is also what a
            // failed call returns, so callers cannot tell "no match" from an error.
            return Client.GetFiles(
                new Protos.GetFilesRequest()
                {
                    Path = path,
                    Extension = extension
                },
                null,
                DateTime.UtcNow.AddMilliseconds( 60000 )
            ).Files.ToArray();
        }
        catch ( ObjectDisposedException )
        {
            _client = null;
        }
        catch ( Exception ex )
        {
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.GetFiles" );
        }

        return new string[] { };
    }

    public string[] GetFiles( string path, string extension, System.IO.SearchOption options )
    {
        try
        {
            // The SearchOption enum travels as its integer value, TopDirectoryOnly as 0 and
            // AllDirectories as 1.
            return Client.GetFilesWithOptions(
                new Protos.GetFilesWithOptionsRequest()
                {
                    Path = path,
                    Extension = extension,
                    SearchOption = (int)options
                },
                null,
                DateTime.UtcNow.AddMilliseconds( 60000 )
            ).Files.ToArray();
        }
        catch ( ObjectDisposedException )
        {
            _client = null;
        }
        catch ( Exception ex )
        {
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.GetFiles" );
        }

        return new string[] { };
    }

    public string[] GetDirectories( string path )
    {
        var values = new string[] { };

        try
        {
            // Starts from an empty array so a failed call returns no directories rather than null.
            values = Client.GetDirectories(
                new Protos.GetDirectoriesRequest()
                {
                    Path = path
                },
                null,
                DateTime.UtcNow.AddMilliseconds( 60000 )
            ).Directories.ToArray();
        }
        catch ( ObjectDisposedException )
        {
            _client = null;
        }
        catch ( Exception ex )
        {
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.GetDirectories" );
        }

        return values;
    }

    /// <summary>
    /// Downloads a zip of projects matching filters and changed since lastDownload, assembles it in
    /// memory, writes it as path/tmp.zip, extracts it over path, and deletes the temporary file.
    /// </summary>
    public void DownloadProjects( string path, List<string> filters, DateTime lastDownload, ISplash splash )
    {
        string tmpFile = null;

        // Timestamp.FromDateTime accepts only UTC values, so lastDownload is converted first. A
        // failure of this call is not caught and reaches the caller.
        var initData = Client.InitializeDownloadProject(
            new Protos.InitializeDownloadProjectRequest()
            {
                Filters = { filters },
                LastDownload = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime( lastDownload.ToUniversalTime() )
            }
        );

        // A negative Id means no session was opened. Nothing is downloaded, and no Finalize
        // request is sent.
        if ( initData.Id >= 0 )
        {
            System.IO.MemoryStream ms = null;

            try
            {
                ms = new System.IO.MemoryStream();

                byte[] buffer = null;
                var response = Client.DownloadProject(
                    new Protos.DownloadProjectRequest()
                    {
                        Id = initData.Id
                    }
                );

                if ( response.FileBytes != null &&
                    response.FileBytes.Length > 0 )
                {
                    buffer = response.FileBytes.ToByteArray();
                }
                else
                {
                    // An empty first reply leaves buffer null, so the loop and the extraction are
                    // both skipped. The finally block still ends the session.
                    ms = null;
                }

                // Each pass appends one chunk and requests the next. The loop stops when a reply
                // has null or zero-length bytes, which marks the end of the data.
                while ( buffer != null && buffer.Length > 0 )
                {
                    int count = ReadChunkLength( buffer );

                    // Writes only the payload, skipping the 4-byte prefix. A malformed prefix
                    // throws from ReadChunkLength, and that exception leaves the method after the
                    // finally block runs.
                    ms.Write( buffer, 4, count );
                    buffer = null;

                    response = Client.DownloadProject(
                        new Protos.DownloadProjectRequest()
                        {
                            Id = initData.Id
                        }
                    );

                    if ( response.FileBytes != null )
                    {
                        buffer = response.FileBytes.ToByteArray();
                    }
                }

                if ( ms != null )
                {
                    // This inner catch swallows any error from creating the folder, writing the
                    // zip or extracting it. The method then returns normally, and the finally
                    // block still deletes the file and ends the session.
                    try
                    {
                        ms.Seek( 0, System.IO.SeekOrigin.Begin );

                        if ( !System.IO.Directory.Exists( path ) )
                        {
                            System.IO.Directory.CreateDirectory( path );
                        }

                        // The temporary zip sits in the target folder itself. FileMode.Create
                        // overwrites a tmp.zip left there earlier.
                        tmpFile = System.IO.Path.Combine( path, "tmp.zip" );

                        var fs = new System.IO.FileStream( tmpFile, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite );
                        ms.WriteTo( fs );

                        // The stream is closed before extraction so that ZipFile can open the same
                        // file.
                        fs.Close();

                        if ( splash != null )
                        {
                            splash.UpdateDescription( StringTable.Viewer_Splash_Unzip );
                        }

                        // Passing true overwrites existing files in path with the entries from the
                        // archive.
                        System.IO.Compression.ZipFile.ExtractToDirectory(
                            tmpFile, path, true
                        );
                    }
                    catch { }
                }
            }
            finally
            {
                try
                {
                    // The delete runs even when extraction failed, and its own errors are ignored
                    // so that Finalize is still reached.
                    if ( !string.IsNullOrEmpty( tmpFile ) && System.IO.File.Exists( tmpFile ) )
                    {
                        System.IO.File.Delete( tmpFile );
                    }
                }
                catch { }

                // Called after every successful Initialize, whether the download finished,
                // returned no data or threw. An exception from this call reaches the caller.
                Client.FinalizeDownloadProject(
                    new Protos.FinalizeDownloadProjectRequest()
                    {
                        Id = initData.Id
                    }
                );

                if ( ms != null )
                {
                    ms.Close();
                    ms.Dispose();
                    ms = null;
                }
            }
        }
    }

    /// <summary>
    /// The path is sent only to the server to choose the video. Received data is always extracted
    /// into Paths.RemoteVideosPath, whatever path was given.
    /// </summary>
    public void DownloadVideo( string path )
    {
        var initData = Client.InitializeDownloadVideo(
            new Protos.InitializeDownloadVideoRequest()
            {
                Path = path
            }
        );

        if ( initData.Id >= 0 )
        {
            System.IO.MemoryStream ms = null;

            try
            {
                ms = new System.IO.MemoryStream();

                byte[] buffer = null;
                var response = Client.DownloadVideo(
                    new Protos.DownloadVideoRequest()
                    {
                        Id = initData.Id
                    }
                );

                if ( response.FileBytes != null &&
                    response.FileBytes.Length > 0 )
                {
                    buffer = response.FileBytes.ToByteArray();
                }
                else
                {
                    ms = null;
                }

                // Uses the same chunk protocol as DownloadProjects: each chunk has a 4-byte length
                // prefix, and an empty reply ends the loop.
                while ( buffer != null && buffer.Length > 0 )
                {
                    var count = ReadChunkLength( buffer );

                    ms.Write( buffer, 4, count );
                    buffer = null;

                    response = Client.DownloadVideo(
                        new Protos.DownloadVideoRequest()
                        {
                            Id = initData.Id
                        }
                    );

                    if ( response.FileBytes != null )
                    {
                        buffer = response.FileBytes.ToByteArray();
                    }
                }

                // Unlike DownloadProjects, this block has no inner catch. A write or extraction
                // error propagates after the finally block, and tmp.zip is deleted only after a
                // successful extraction.
                if ( ms != null )
                {
                    var videosPath = Paths.RemoteVideosPath;
                    ms.Seek( 0, System.IO.SeekOrigin.Begin );

                    if ( !System.IO.Directory.Exists( videosPath ) )
                    {
                        System.IO.Directory.CreateDirectory( videosPath );
                    }

                    var tmpFile = System.IO.Path.Combine( videosPath, "tmp.zip" );

                    var fs = new System.IO.FileStream( tmpFile, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite );
                    ms.WriteTo( fs );

                    fs.Close();

                    System.IO.Compression.ZipFile.ExtractToDirectory(
                        tmpFile, videosPath, true
                    );

                    System.IO.File.Delete( tmpFile );
                }
            }
            finally
            {
                // Ends the server session whenever Initialize returned a non-negative Id,
                // including when extraction threw.
                Client.FinalizeDownloadVideo(
                    new Protos.FinalizeDownloadVideoRequest()
                    {
                        Id = initData.Id
                    }
                );

                if ( ms != null )
                {
                    ms.Close();
                    ms.Dispose();
                    ms = null;
                }
            }
        }
    }

    /// <summary>
    /// Fetches the CSV at path in chunks, decodes it as a protobuf-net List&lt;CsvItem&gt;, and
    /// converts it with filter, headers and typeAndDate into rows of objects. The server's error
    /// text is returned through error.
    /// </summary>
    public List<List<object>> ReadCsv( string path, string separator, ref string error, string filter, string[] headers, List<string[]> typeAndDate )
    {
        var result = new List<List<object>>();

        var initData = Client.InitializeReadCsv(
            new Protos.InitializeReadCsvRequest()
            {
                Path = path,
                Separator = separator
            }
        );

        if ( initData.Id >= 0 )
        {
            System.IO.MemoryStream ms = null;

            try
            {
                ms = new System.IO.MemoryStream();

                byte[] buffer = null;
                var response = Client.ReadCsv(
                    new Protos.ReadCsvRequest()
                    {
                        Id = initData.Id
                    }
                );

                if ( response.FileBytes != null &&
                    response.FileBytes.Length > 0 )
                {
                    buffer = response.FileBytes.ToByteArray();
                }
                else
                {
                    // With no data, the result stays an empty list rather than null.
                    ms = null;
                }

                while ( buffer != null && buffer.Length > 0 )
                {
                    var count = ReadChunkLength( buffer );

                    ms.Write( buffer, 4, count );
                    buffer = null;

                    response = Client.ReadCsv(
                        new Protos.ReadCsvRequest()
                        {
                            Id = initData.Id
                        }
                    );

                    if ( response.FileBytes != null )
                    {
                        buffer = response.FileBytes.ToByteArray();
                    }
                }

                if ( ms != null )
                {
                    ms.Seek( 0, System.IO.SeekOrigin.Begin );
                    // The stream is rewound so that deserialization reads from the first chunk.
                    // FileHelper.ConvertToListOfList then turns the items into rows.
                    result = FileHelper.ConvertToListOfList( ProtoBuf.Serializer.Deserialize<List<CsvItem>>( ms ), filter, headers, typeAndDate );
                }
            }
            finally
            {
                Client.FinalizeReadCsv(
                    new Protos.FinalizeReadCsvRequest()
                    {
                        Id = initData.Id
                    }
                );

                if ( ms != null )
                {
                    ms.Close();
                    ms.Dispose();
                    ms = null;
                }
            }
        }

        // Assigned after the session ends, so it is set both for a negative Id, when the result is
        // empty, and for a normal read. If an exception escapes earlier, error keeps the caller's
        // value.
        error = initData.Error;

        return result;
    }

    public void WriteCsv( string path, string separator, string value, int column, int row, ref string error )
    {
        // This call has no try and no deadline, so transport errors reach the caller. The server's
        // error text is passed back through error.
        var response = Client.WriteCsv(
            new Protos.WriteCsvRequest()
            {
                Path = path,
                Separator = separator,
                Value = value,
                Column = column,
                Row = row
            }
        );

        error = response.Error;
    }

    public long CheckCsvLastModified( string path )
    {
        // Returns the server's Ticks value. Any failure throws to the caller, because nothing here
        // catches it.
        return Client.CheckCsvLastModified(
            new Protos.CheckCsvLastModifiedRequest()
            {
                Path = path
            }
        ).Ticks;
    }

    public string XmlReadString( string path )
    {
        try
        {
            // Any exception, not only disposal, clears _client and is logged, and the method then
            // returns an empty string.
            return Client.XmlReadString(
                new Protos.XmlReadStringRequest()
                {
                    Path = path
                }
            ).SXml;
        }
        catch ( Exception ex )
        {
            _client = null;
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.XmlReadString" );
        }

        return "";
    }

    public System.Collections.Generic.Dictionary<string, string> XmlReadDictionary( string path )
    {
        System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();

        try
        {
            var response = Client.XmlReadDictionary(
                new Protos.XmlReadDictionaryRequest()
                {
                    Path = path
                }
            );

            // Protobuf map fields hold unique keys, so copying them with Add cannot hit a
            // duplicate.
            foreach ( var kv in response.MXml )
            {
                dict.Add( kv.Key, kv.Value );
            }
        }
        catch ( Exception ex )
        {
            _client = null;
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.XmlReadDictionary" );
        }

        return dict;
    }

    public List<string> XmlReadNodes( string path, string node )
    {
        List<string> objects = new List<string>();

        try
        {
            // On failure the method returns the empty list created above, never null.
            objects = Client.XmlReadNodes(
                new Protos.XmlReadNodesRequest()
                {
                    Path = path,
                    Node = node
                }
            ).Nodes.ToList();
        }
        catch ( Exception ex )
        {
            _client = null;
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.XmlReadNodes" );
        }

        return objects;
    }

    public bool XmlWriteString( string path, string xml )
    {
        var status = false;

        try
        {
            // Returns the server's Status flag. Any exception logs, clears the client and returns
            // false.
            status =  Client.XmlWriteString(
                new Protos.XmlWriteStringRequest()
                {
                    Path = path,
                    Xml = xml
                }
            ).Status;
        }
        catch ( Exception ex )
        {
            _client = null;
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.XmlWriteString" );
        }

        return status;
    }

    public bool XmlWriteDictionary( string path, System.Collections.Generic.Dictionary<string, string> xml )
    {
        bool status = false;

        try
        {
            // The collection initializer copies every pair of xml into the request's map field.
            status = Client.XmlWriteDictionary(
                new Protos.XmlWriteDictionaryRequest()
                {
                    Path = path,
                    Xml = { xml }
                }
            ).Status;
        }
        catch ( Exception ex )
        {
            _client = null;
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.XmlWriteDictionary" );
        }

        return status;
    }

    public string JsonReadString( string path )
    {
        try
        {
            // Mirrors XmlReadString: any exception clears _client, is logged, and the method
            // returns an empty string.
            return Client.JsonReadString(
                new Protos.JsonReadStringRequest()
                {
                    Path = path
                }
            ).SJson;
        }
        catch ( Exception ex )
        {
            _client = null;
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.JsonReadString" );
        }

        return "";
    }

    public System.Collections.Generic.Dictionary<string, string> JsonReadDictionary( string path )
    {
        System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();

        try
        {
            var response = Client.JsonReadDictionary(
                new Protos.JsonReadDictionaryRequest()
                {
                    Path = path
                }
            );

            // Copies the reply's map into a new dictionary, so the caller gets an empty dictionary
            // when the call fails.
            foreach ( var kv in response.MJson )
            {
                dict.Add( kv.Key, kv.Value );
            }
        }
        catch ( Exception ex )
        {
            _client = null;
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.JsonReadDictionary" );
        }

        return dict;
    }

    public List<string> JsonReadNodes( string path, string node )
    {
        List<string> objects = new List<string>();

        try
        {
            // Converts the repeated Nodes field into a List. A failed call returns the empty list
            // created above.
            objects = Client.JsonReadNodes(
                new Protos.JsonReadNodesRequest()
                {
                    Path = path,
                    Node = node
                }
            ).Nodes.ToList();
        }
        catch ( Exception ex )
        {
            _client = null;
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.JsonReadNodes" );
        }

        return objects;
    }

    public bool JsonWriteString( string path, string json )
    {
        var status = false;

        try
        {
            // Any exception logs, clears the client and leaves status false.
            status = Client.JsonWriteString(
                new Protos.JsonWriteStringRequest()
                {
                    Path = path,
                    Json = json
                }
            ).Status;
        }
        catch ( Exception ex )
        {
            _client = null;
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.JsonWriteString" );
        }

        return status;
    }

    public bool JsonWriteDictionary( string path, System.Collections.Generic.Dictionary<string, string> json )
    {
        bool status = false;

        try
        {
            // Every pair of json is copied into the request's map field. The method returns the
            // server's Status, or false after any exception.
            status = Client.JsonWriteDictionary(
                new Protos.JsonWriteDictionaryRequest()
                {
                    Path = path,
                    Json = { json }
                }
            ).Status;
        }
        catch ( Exception ex )
        {
            _client = null;
            Logger.Log( ProjectSettings.LogLevel.MessageSeverity.Error, ex, "FileServiceClientHelper.JsonWriteDictionary" );
        }

        return status;
    }

    #endregion
}
