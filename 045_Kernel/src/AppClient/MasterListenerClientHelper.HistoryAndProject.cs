/*
 * Wraps gRPC calls on Client for sending tag values, handling history files, reading proprietary
 * file info and managing projects, and keeps a static handler list for the history-item redundancy
 * event. Each remote call sits in a try/catch. On failure, most methods set _client to null and
 * return a default: false, an empty dictionary, an empty array or an empty string.
 * ProcessTagValues is the exception: it swallows errors without touching _client. Callers
 * therefore get no exception and must read the default values as failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Threading;
using Grpc.Core;
using GrpcProto.Protos;
using Google.Protobuf;


namespace Kernel.AppClient;

public partial class MasterListenerClientHelper
{
    /// <summary>
    /// Custom accessors make subscribe and unsubscribe lock-free. Each one builds a new combined
    /// delegate and publishes it only if the field still holds the value it started from.
    /// </summary>
    public static event OnProcessHistItemRedundancyHandler OnProcessHistItemRedundancyEvent
    {
        add
        {
            OnProcessHistItemRedundancyHandler current = onProcessHistItemRedundancy;
            OnProcessHistItemRedundancyHandler previous;
            do
            {
                previous = current;
                var combined = (OnProcessHistItemRedundancyHandler)Delegate.Combine(previous, value);
                // If another thread changed the field between the read and this swap,
                // CompareExchange returns that newer value and the loop retries against it, so no
                // concurrent subscription is lost.
                current = Interlocked.CompareExchange(ref onProcessHistItemRedundancy, combined, previous);
            }
            while (current != previous);
        }
        remove
        {
            OnProcessHistItemRedundancyHandler current = onProcessHistItemRedundancy;
            OnProcessHistItemRedundancyHandler previous;
            do
            {
                previous = current;
                var remaining = (OnProcessHistItemRedundancyHandler)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref onProcessHistItemRedundancy, remaining, previous);
            }
            while (current != previous);
        }
    }

    /// <summary>
    /// When handlers already exist, it first runs Unregister so the new handler is added after any
    /// matching one has been removed, not stacked on top of it.
    /// </summary>
    public void RegisterOnProcessHistItemRedundancyEvent(OnProcessHistItemRedundancyHandler handler)
    {
        if (onProcessHistItemRedundancy == null)
        {
            OnProcessHistItemRedundancyEvent += handler;
            return;
        }
        UnregisterOnProcessHistItemRedundancyEvent(handler);
        OnProcessHistItemRedundancyEvent += handler;
    }

    public void UnregisterOnProcessHistItemRedundancyEvent(OnProcessHistItemRedundancyHandler handler)
    {
        if (onProcessHistItemRedundancy == null)
        {
            return;
        }
        // The invocation list is a snapshot array, so removing the handler inside the loop does
        // not change what is being iterated. Handler is removed once for each entry whose Method
        // equals its Method.
        var handlers = onProcessHistItemRedundancy.GetInvocationList();
        for (int i = 0; i < handlers.Length; i++)
        {
            if (handlers[i].Method == handler.Method)
            {
                OnProcessHistItemRedundancyEvent -= handler;
            }
        }
    }

    /// <summary>
    /// Sends the map in batches of at most 100 outer keys per request. For 250 entries, requests go
    /// out at 100 and 200 inside the loop, and the last 50 are sent after it. An empty map sends
    /// nothing. An exception stops the remaining batches, but batches already sent stay sent.
    /// </summary>
    public void ProcessTagValues(Dictionary<string, Dictionary<string, string>> tagValues)
    {
        try
        {
            int maxItem = 100;
            int count = tagValues.Count;
            Dictionary<string, Dictionary<string, string>> chunk = new Dictionary<string, Dictionary<string, string>>();
            foreach (var dict in tagValues)
            {
                // A full chunk has already been sent, so a fresh dictionary is started rather than
                // clearing the one just handed to the request builder.
                if (chunk.Count == maxItem)
                {
                    chunk = new Dictionary<string, Dictionary<string, string>>();
                }
                chunk.Add(dict.Key, dict.Value);
                if (chunk.Count == maxItem)
                {
                    Client.ProcessTagValues(new ProcessTagValuesRequest
                    {
                        TagValues = { CreateMapFieldListKvpStringString(chunk) }
                    });
                }
            }
            // The upper bound stops a second send when the input is an exact multiple of 100. For
            // 200 entries, the final chunk holds 100 and was already sent in the loop.
            if (chunk.Count > 0 && chunk.Count < maxItem)
            {
                Client.ProcessTagValues(new ProcessTagValuesRequest
                {
                    TagValues = { CreateMapFieldListKvpStringString(chunk) }
                });
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Converts each inner dictionary into a ListKvpStringString of key/value messages, in the
    /// inner dictionary's enumeration order, keyed by the outer key.
    /// </summary>
    private Google.Protobuf.Collections.MapField<string, ListKvpStringString> CreateMapFieldListKvpStringString(Dictionary<string, Dictionary<string, string>> chunk)
    {
        Google.Protobuf.Collections.MapField<string, ListKvpStringString> tagValues = new Google.Protobuf.Collections.MapField<string, ListKvpStringString>();
        foreach (var dict in chunk)
        {
            var lstTagValues = new ListKvpStringString();
            foreach (var tagValue in dict.Value)
            {
                var kvp = new KvpStringString();
                kvp.Key = tagValue.Key;
                kvp.Value = tagValue.Value;
                lstTagValues.List.Add(kvp);
            }
            tagValues.Add(dict.Key, lstTagValues);
        }
        return tagValues;
    }

    public bool UploadHistoryFile(string projectName, string fileName, byte[] fileContent)
    {
        try
        {
            // A null payload returns false without a remote call and without clearing _client.
            if (fileContent == null)
            {
                return false;
            }
            // The result is the server's HasUploaded flag, not merely whether the call succeeded.
            // ByteString.CopyFrom copies the bytes into the message.
            return Client.UploadHistoryFile(new UploadHistoryFileRequest
            {
                ProjectName = projectName,
                FileName = fileName,
                FileContent = ByteString.CopyFrom(fileContent)
            }).HasUploaded;
        }
        catch
        {
            // Any failure, including a server error, drops the cached client along with returning
            // false.
            _client = null;
            return false;
        }
    }

    public Dictionary<string, long> GetHistoryFilesNames(string projectName)
    {
        Dictionary<string, long> resultsDict = new Dictionary<string, long>();
        try
        {
            // The reply map is copied into a new dictionary. If the call throws, the empty
            // dictionary from above is returned instead.
            resultsDict = new Dictionary<string, long>(Client.GetHistoryFilesNames(new GetHistoryFilesNamesRequest
            {
                ProjectName = projectName
            }).HistoryFilesNames);
        }
        catch
        {
            _client = null;
        }
        return resultsDict;
    }

    public ProprietaryInfo GetProprietaryFilesInfo()
    {
        ProprietaryInfo results = new ProprietaryInfo();
        try
        {
            var reply = Client.GetProprietaryFilesInfo(new GetProprietaryFilesInfoRequest());
            // Each missing map becomes an empty dictionary. If an exception interrupts these
            // lines, properties assigned before it keep their values and the rest stay as the
            // ProprietaryInfo constructor left them.
            results.Alarms = reply.AlarmsItems == null ? new Dictionary<string, long>() : new Dictionary<string, long>(reply.AlarmsItems);
            results.Events = reply.EventsItems == null ? new Dictionary<string, long>() : new Dictionary<string, long>(reply.EventsItems);
            results.Histories = reply.HistoryItems == null ? new Dictionary<string, long>() : new Dictionary<string, long>(reply.HistoryItems);
        }
        catch
        {
            _client = null;
        }
        return results;
    }

    public object[] GetRunningProjectInfo()
    {
        object[] results = { };
        try
        {
            var reply = Client.GetRunningProjectInfo(new GetRunningProjectInfoRequest());
            // Positional result: 0 IsAppRedundant, 1 ProjectName, 2 ServerIP1, 3 ServerIP2, 4
            // Port, 5 OtherServerStatus. On failure, a zero-length array is returned, so callers
            // must check Length before indexing.
            results = new object[]
                {
                    reply.IsAppRedundant,
                    reply.ProjectName,
                    reply.ServerIP1,
                    reply.ServerIP2,
                    reply.Port,
                    reply.OtherServerStatus
                };
        }
        catch
        {
            _client = null;
            results = new object[] { };
        }
        return results;
    }

    public string GetRunningProjectName()
    {
        string result = "";
        try
        {
            result = Client.GetRunningProjectName(new GetRunningProjectNameRequest()).ProjectName;
        }
        catch
        {
            _client = null;
            result = "";
        }
        return result;
    }

    public bool SaveProject(byte[] buffer)
    {
        // The result is true whenever the call does not throw; the reply contents are not
        // inspected. A null buffer returns false without a call.
        bool returnedResult = true;
        try
        {
            if (buffer == null)
            {
                return false;
            }
            Client.SaveProject(new SaveProjectRequest
            {
                ProjectBytes = ByteString.CopyFrom(buffer)
            });
        }
        catch
        {
            _client = null;
            returnedResult = false;
        }
        return returnedResult;
    }

    /// <summary>
    /// The void project methods below give no failure signal to the caller; the only effect of an
    /// error is clearing _client.
    /// </summary>
    public void SetProjectName(string projectName)
    {
        try
        {
            Client.SetProjectName(new SetProjectNameRequest
            {
                ProjectName = projectName
            });
        }
        catch
        {
            _client = null;
        }
    }

    public void LoadProject()
    {
        try
        {
            Client.LoadProject(new LoadProjectRequest());
        }
        catch
        {
            _client = null;
        }
    }

    public string GetLastProject()
    {
        string result = "";
        try
        {
            result = Client.GetLastProject(new GetLastProjectRequest()).ProjectName;
        }
        catch
        {
            _client = null;
            result = "";
        }
        return result;
    }

    public void SetProjectsPath(string projectsPath)
    {
        try
        {
            Client.SetProjectsPath(new SetProjectsPathRequest
            {
                ProjectsPath = projectsPath
            });
        }
        catch
        {
            _client = null;
        }
    }

    /// <summary>
    /// Fire-and-forget: the reply is discarded, so a server-side refusal that does not throw looks
    /// the same as success.
    /// </summary>
    public void DownloadRedundancyProject()
    {
        try
        {
            Client.DownloadRedudancyProject(new DownloadRedudancyProjectRequest());
        }
        catch
        {
            _client = null;
        }
    }

    /// <summary>
    /// Like DownloadRedundancyProject, it discards the reply and reports errors only by clearing
    /// _client.
    /// </summary>
    public void RequestRedundancyProject()
    {
        try
        {
            Client.RequestRedundancyProject(new RequestRedundancyProjectRequest());
        }
        catch
        {
            _client = null;
        }
    }
}
