/*
 * Fetches chart value names and manager names from the tags server over gRPC, each call with a
 * 60-second deadline and no cancellation. When the server is unavailable, or a call throws, the
 * methods log a warning and return an empty array instead of failing. The multi-tag lookup is a
 * locked sequence: initialise a server-side vector, pull length-prefixed chunks until none remain,
 * then finalise.
 */
using ConfigSuite.ProjectSettings;

using GrpcProto.Protos;

using Kernel.Engine;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;

using ProtoBuf;

using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security;
using System.Threading;
using System.Timers;

using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace Kernel.Clients
{
  public partial class TagsClientEngine : AbstractEngine
  {
    /// <summary>
    /// Shared zero-length array handed to every caller on unavailability or failure.
    /// </summary>
    static private string[] emptyResult = { };

    private readonly string mutexName = nameof(TagsClientEngine);

    /// <summary>
    /// Single-tag lookup that returns the server's value list directly as an array.
    /// </summary>
    public string[] GetChartValuesName(string tagName, int chartType, string serieName)
    {
      try
      {
        string[] output;
        #region Simulation
        if (IsServerUnavailable())
        {
          output = emptyResult;
        }
        else
        {
          output = tagsServer.GetChartValuesName(new GetChartValuesNameRequest()
          {
            TagName = tagName,
            ChartType = chartType,
            SerieName = serieName
          }, null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None).Values.ToArray();
        }
        #endregion
        return output;
      }
      catch (Exception ex)
      {
        Logger.Log(MessageSeverity.Warning, ex, "TagsClientEngine.GetChartValuesName");
        return emptyResult;
      }
    }

    public string[] GetChartValuesName(string[] tagNames, int chartType, string serieName)
    {
      if (IsServerUnavailable()) return emptyResult;

      Mutex mutex = null;
      try
      {
        // The mutex is named after the class and requested as initially owned; if it already
        // existed, the call waits on it so two init/read/finalise sequences do not interleave.
        mutex = new Mutex(true, mutexName, out bool result);
        if (!result) mutex.WaitOne();

        // If the server does not report initialisation, this returns before the inner try, so
        // finalise is not called.
        if (!tagsServer.InitGetChartValuesNameVector(new InitGetChartValuesNameVectorRequest { TagNames = { tagNames }, ChartType = chartType, SerieName = serieName }, null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None).HasInitialized)
          return emptyResult;

        MemoryStream ms = null;
        try
        {
          ms = new MemoryStream();

          byte[] buffer = null;
          var reply = tagsServer.ReadChartValuesNameVector(new ReadChartValuesNameVectorRequest(), null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None);

          if (reply.FileBytes != null)
          {
            buffer = reply.FileBytes.ToByteArray();
          }
          else
          {
            // A null first chunk makes the method return null rather than the empty array.
            ms = null;
          }

          while (buffer != null)
          {
            if (buffer.Length == 0) break;

            // Each chunk starts with a two-byte big-endian payload length: bytes 0x01, 0x2C give
            // 256 + 44 = 300 bytes copied from offset 2.
            int bufferSize = buffer[0] << 8;
            bufferSize |= buffer[1];
            ms.Write(buffer, 2, bufferSize);

            reply = tagsServer.ReadChartValuesNameVector(new ReadChartValuesNameVectorRequest(), null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None);
            if (reply.FileBytes != null)
            {
              buffer = reply.FileBytes.ToByteArray();
            }
            else
            {
              buffer = null;
            }
          }

          // Reached only when the first reply had no bytes.
          if (ms == null) return null;

          ms.Seek(0, SeekOrigin.Begin);
          // The concatenated payloads are read back as one protobuf-net string array.
          var chartItem = Serializer.Deserialize<string[]>(ms);

          return chartItem;
        }
        catch (Exception ex)
        {
          Logger.Log(MessageSeverity.Warning, ex, "TagsClientEngine.GetChartValuesName - Internal");
        }
        finally
        {
          // Runs whenever initialisation succeeded, including after a failed read, so the
          // server-side vector is closed.
          tagsServer.FinalizeGetChartValuesNameVector(new FinalizeGetChartValuesNameVectorRequest(), null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None);
          if (ms != null)
          {
            ms.Close();
            ms.Dispose();
            ms = null;
          }
        }
      }
      catch (Exception ex)
      {
        Logger.Log(MessageSeverity.Warning, ex, "TagsClientEngine.GetChartValuesNames");
      }
      finally
      {
        if (mutex != null)
        {
          mutex.ReleaseMutex();
          mutex = null;
        }
      }

      // Reached only after an exception was logged by one of the catch blocks.
      return emptyResult;
    }

    /// <summary>
    /// Like the single-tag lookup, this yields the empty array on unavailability or on any
    /// exception.
    /// </summary>
    public string[] RetrieveAllManagersNames()
    {
      string[] output;
      try
      {
        #region Simulation
        if (IsServerUnavailable())
        {
          output = emptyResult;
        }
        else
        {
          output = tagsServer.RetrieveAllManagersNames(new RetrieveAllManagersNamesRequest(), null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None).Managers.ToArray();
        }
        #endregion
      }
      catch (Exception ex)
      {
        Logger.Log(MessageSeverity.Warning, ex, "TagsClientEngine.RetrieveAllManagersNames");
        output = emptyResult;
      }
      return output;
    }
  }
}
