/*
 * Fetches the manager and UDT name lists from a tags server over gRPC calls with 60-second
 * deadlines, and asks the server whether a manager name is valid. Each list fetch holds a named
 * system mutex so only one caller at a time runs its Init, repeated Read and Finalize sequence.
 * Each chunk the server returns carries a two-byte length prefix. The payloads are joined in a
 * memory stream and deserialized with protobuf-net as a string array. Errors are logged and turned
 * into emptyResult or false.
 */
using ConfigSuite.ProjectSettings;
using GrpcProto.Protos;
using Kernel.Engine;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using System;
using System.IO;
using System.Threading;

namespace Kernel.Clients;

public partial class TagsClientEngine : AbstractEngine
{
	public override string EngineName => "AppClient";

    /// <summary>
    /// Returns emptyResult when the server is unavailable, when Init is not acknowledged, when the
    /// first chunk is null, or when any step throws.
    /// </summary>
    public string[] GetManagers()
    {
        if (IsServerUnavailable())
        {
            return emptyResult;
        }

        Mutex mutex = null;
        try
        {
            // With initiallyOwned true, the caller owns the mutex only if this call created it. If
            // the mutex already existed, WaitOne must acquire it before the server sequence
            // starts.
            mutex = new Mutex(initiallyOwned: true, GetManagersName, out var createdNew);
            if (!createdNew)
            {
                mutex.WaitOne();
            }

            if (!tagsServer.InitGetManagers(new InitGetManagersRequest(), null, DateTime.UtcNow.AddMilliseconds(60000.0)).HasInitialized)
            {
                return emptyResult;
            }

            MemoryStream memoryStream = null;
            try
            {
                int size = 0;
                memoryStream = new MemoryStream();
                ReadAllManagersReply readAllManagersReply = tagsServer.ReadAllManagers(new ReadAllManagersRequest(), null, DateTime.UtcNow.AddMilliseconds(60000.0));
                if (readAllManagersReply.FileBytes == null)
                {
                    return emptyResult;
                }

                // Each ReadAllManagers call returns the next chunk. Reading stops at a null or
                // empty FileBytes.
                while (readAllManagersReply.FileBytes != null)
                {
                    byte[] array = readAllManagersReply.FileBytes.ToByteArray();
                    if (array.Length == 0)
                    {
                        break;
                    }

                    // The first two bytes are a big-endian payload length. For example, 0x01 0x2C
                    // gives 256 + 44 = 300, so the 300 bytes starting at offset 2 are appended.
                    size = (array[0] << 8) | array[1];
                    memoryStream.Write(array, 2, size);
                    readAllManagersReply = tagsServer.ReadAllManagers(new ReadAllManagersRequest(), null, DateTime.UtcNow.AddMilliseconds(60000.0));
                }

                // The stream must be rewound, or the deserializer would start reading at the end
                // of the written data.
                memoryStream.Seek(0L, SeekOrigin.Begin);
                return ProtoBuf.Serializer.Deserialize<string[]>(memoryStream);
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.GetManagers - Internal");
                return emptyResult;
            }
            finally
            {
                // Runs on every exit after a successful Init, including the null-first-chunk
                // return and exceptions.
                tagsServer.FinalizeGetManagers(new FinalizeGetManagersRequest(), null, DateTime.UtcNow.AddMilliseconds(60000.0));
                memoryStream?.Dispose();
            }
        }
        catch (Exception ex2)
        {
            Logger.Log(LogLevel.MessageSeverity.Error, ex2, "TagsClientEngine.GetManagers");
            return emptyResult;
        }
        finally
        {
            // Releases the mutex on every exit path. It stays null if the constructor threw.
            mutex?.ReleaseMutex();
        }
    }

    /// <summary>
    /// Follows the same protocol as GetManagers, using the UDT calls and the GetUDTsName mutex. An
    /// inner exception is logged and execution falls through to the emptyResult return after
    /// Finalize.
    /// </summary>
    public string[] GetUDTs()
	{
		if (IsServerUnavailable())
		{
			return emptyResult;
		}

		Mutex mutex = null;
		try
		{
			mutex = new Mutex(initiallyOwned: true, GetUDTsName, out var createdNew);
			if (!createdNew)
			{
				mutex.WaitOne();
			}

			if (!tagsServer.InitGetUDTs(new InitGetUDTsRequest(), null, DateTime.UtcNow.AddMilliseconds(60000.0)).HasInitialized)
			{
				return emptyResult;
			}

			try
			{
				int size = 0;
				MemoryStream memoryStream = new MemoryStream();
				ReadAllUDTsReply readAllUDTsReply = tagsServer.ReadAllUDTs(new ReadAllUDTsRequest(), null, DateTime.UtcNow.AddMilliseconds(60000.0));
				if (readAllUDTsReply.FileBytes == null)
				{
					return emptyResult;
				}

				while (readAllUDTsReply.FileBytes != null)
				{
					byte[] array = readAllUDTsReply.FileBytes.ToByteArray();
					if (array.Length == 0)
					{
						break;
					}

					size = (array[0] << 8) | array[1];
					memoryStream.Write(array, 2, size);
					readAllUDTsReply = tagsServer.ReadAllUDTs(new ReadAllUDTsRequest(), null, DateTime.UtcNow.AddMilliseconds(60000.0));
				}

				memoryStream.Seek(0L, SeekOrigin.Begin);
				return ProtoBuf.Serializer.Deserialize<string[]>(memoryStream);
			}
			catch (Exception ex)
			{
				Logger.Log(LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.GetUDTs - Internal");
			}
			finally
			{
				tagsServer.FinalizeGetUDTs(new FinalizeGetUDTsRequest(), null, DateTime.UtcNow.AddMilliseconds(60000.0));
			}

			return emptyResult;
		}
		catch (Exception ex2)
		{
			Logger.Log(LogLevel.MessageSeverity.Error, ex2, "TagsClientEngine.GetUDTs");
			return emptyResult;
		}
		finally
		{
			mutex?.ReleaseMutex();
		}
	}

	/// <summary>
	/// Returns the server's IsValid flag. It returns false when the server is unavailable or the
	/// call throws.
	/// </summary>
	public bool IsManagerValid(string managerName)
	{
		bool isValid;
		try
		{
			if (IsServerUnavailable())
			{
				return false;
			}

			isValid = tagsServer.IsManagerValid(new IsManagerValidRequest
			{
				ManagerName = managerName
			}, null, DateTime.UtcNow.AddMilliseconds(60000.0)).IsValid;
		}
		catch (Exception ex)
		{
			Logger.Log(LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.IsMAnagerValid");
			return false;
		}

		return isValid;
	}
}
