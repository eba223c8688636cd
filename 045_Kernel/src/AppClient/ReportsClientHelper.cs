/*
 * Sends print, format-change and save requests for reports to a remote Reports gRPC service
 * through one shared static client. The Client property builds that client lazily on a channel
 * from GrpcCertificateHelper. Every request method sets _client back to null when it finishes or
 * fails, so each call runs on a newly created client. Each request gets a 60-second deadline, and
 * any exception is logged at Info level rather than rethrown. Before asking the service to save,
 * SaveFile checks locally that the named report exists as a .rep file under Paths.ReportPath.
 */
using System;
using System.IO;
using System.Threading;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using GrpcProto.Protos;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;

namespace Kernel.AppClient;

public abstract class ReportsClientHelper
{
    private static Reports.ReportsClient? _client;

    
    public static Reports.ReportsClient Client
    {
        get
        {
            // Created on first access and again after any method has cleared _client; false is
            // passed to CreateGrpcChannel.
            if (_client == null) _client = new Reports.ReportsClient(GrpcCertificateHelper.CreateGrpcChannel(false));
            return _client;
        }
    }

    public static void Close()
    {
        // Only drops the reference; the next Client access builds a new client.
        _client = null;
    }


    public static void Print(string reportFileName)
    {
        try
        {
            // The deadline is the current UTC time plus 60000 ms, so a slow service ends in an
            // exception that the catch below logs.
            Client.Print(new PrintRequest
                {
                    ReportFileName = reportFileName
                }, null, DateTime.UtcNow.AddMilliseconds(60000),
                CancellationToken.None);
            // Clearing _client after success as well as after failure means no client is reused
            // for a second request.
            _client = null;
        }
        catch (Exception ex)
        {
            _client = null;
            Logger.Log(LogLevel.MessageSeverity.Info, ex, "ReportsClientHelper.Print");
        }
    }

    public static void ChangeFormat(string reportFileName, string newFormat, bool delete)
    {
        try
        {
            Client.ChangeFormat(new ChangeFormatRequest
                {
                    ReportFileName = reportFileName,
                    NewFormat = newFormat,
                    Delete = delete
                }, null, DateTime.UtcNow.AddMilliseconds(60000),
                CancellationToken.None);
            _client = null;
        }
        catch (Exception ex)
        {
            _client = null;
            Logger.Log(LogLevel.MessageSeverity.Info, ex, "ReportsClientHelper.ChangeFormat");
        }
    }

    public static void SaveFile(string reportFile, string path)
    {
        try
        {
            var fileName = "";
            var directory = "";

            // A blank report name, or a target path without an extension, is rejected and logged
            // before any remote call.
            if (string.IsNullOrWhiteSpace(reportFile))
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Info, string.Format(StringTable.FileNotFound, reportFile));
                return;
            }

            if (string.IsNullOrWhiteSpace(Path.GetExtension(path)))
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Info, StringTable.Filewithoutextension);
                return;
            }

            // Fixing directoy separator
            FixDirectoySeparator(ref reportFile);


            // Formatting filename
            var c = Path.DirectorySeparatorChar;
            // For example, "sales/q1" on Windows is first normalized to "sales\q1", then split
            // into fileName "q1" and directory Paths.ReportPath plus "sales".
            if (reportFile.Contains(c))
            {
                var lastintdex = reportFile.LastIndexOf(c);
                var cutfile = reportFile;

                fileName = cutfile[(lastintdex + 1)..];
                directory = Paths.ReportPath + reportFile[..lastintdex];
            }
            else
            {
                fileName = reportFile;
                directory = Paths.ReportPath;
            }


            var found = false;

            if (Directory.Exists(directory))
            {
                var allfiles = Paths.GetFiles(directory, "*.rep");
                // The match is exact and case-sensitive against names with the extension stripped,
                // so reportFile must name the report without ".rep".
                for (var i = 0; i < allfiles.Length; i++)
                    if (Path.GetFileNameWithoutExtension(allfiles[i]) == fileName)
                    {
                        found = true;
                        break;
                    }
            }
            else
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Info, StringTable.Directory_Error);
                return;
            }

            if (!found)
            {
                _client = null;
                Logger.Log(LogLevel.MessageSeverity.Info, string.Format(StringTable.FileNotFound, fileName));
                return;
            }


            // Sends the separator-normalized reportFile, not the split fileName.
            Client.SaveFile(new SaveFileRequest
                {
                    ReportFile = reportFile,
                    Path = path
                }, null, DateTime.UtcNow.AddMilliseconds(60000),
                CancellationToken.None);
            _client = null;
        }
        catch (Exception ex)
        {
            _client = null;
            Logger.Log(LogLevel.MessageSeverity.Info, ex, "ReportsClientHelper.SaveFile");
        }
    }

    /// <summary>
    /// Rewrites the other platform's separator to the local one; on a platform with any other
    /// separator the string is left unchanged.
    /// </summary>
    private static void FixDirectoySeparator(ref string c)
    {
        var whatWeHave = Path.DirectorySeparatorChar;
        if (whatWeHave == '\\')
        {
            c = c.Replace('/', whatWeHave);
            return;
        }

        if (whatWeHave == '/')
        {
            c = c.Replace('\\', whatWeHave);
        }
    }
}
