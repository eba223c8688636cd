/*
 * Zips the project directory into memory and streams it to the other redundancy server through a
 * listener client. Backup and web content and entries ending in HF are left out. Each chunk holds
 * a two-byte big-endian length followed by up to 4093 payload bytes, and a zero-length chunk ends
 * the transfer.
 */
using System;
using System.IO;
using System.IO.Compression;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.AppClient;
using Kernel.Messages;

namespace Kernel.Helpers;

public abstract class ProjectHelper
{
    public static void SendRedundancyProject()
    {
        // One buffer is reused for every chunk: bytes 0–1 hold the length and bytes 2 onward hold
        // the data, so each read fills at most 4093 bytes.
        var id = new byte[4095];
        var client = new MasterListenerClientHelper(MasterListenerClientHelper.GetOtherServerIP());

        RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX,
            StringTable.Redundancy_StartSendProject);

        try
        {
            var filesToZip = Directory.GetFiles(Paths.ProjectPath, "*", SearchOption.AllDirectories);
            var entryNames = BackupHelper.GetEntryNames(filesToZip, Paths.ProjectPath, true);

            var isLinux = client.IsRedundancyServerLinux();

            using var outStream = new MemoryStream();
            // leaveOpen is true so outStream survives disposing the archive, which writes the
            // zip's central directory; the rewind below needs the finished stream.
            using (var archive = new ZipArchive(outStream, ZipArchiveMode.Create, true))
            {
                for (var x = 0; x < filesToZip.Length; x++)
                {
                    if (entryNames[x].StartsWith("Backups" + Path.DirectorySeparatorChar,
                            StringComparison.InvariantCultureIgnoreCase))
                        continue;

                    if (entryNames[x].StartsWith("web" + Path.DirectorySeparatorChar,
                            StringComparison.InvariantCultureIgnoreCase))
                        continue;

                    // Upper-casing both sides makes the suffix match case-insensitive.
                    if (entryNames[x].ToUpper().EndsWith("HF".ToUpper()))
                        continue;

                    if (isLinux)
                    {
                        // For a Linux peer, backslashes become forward slashes in both the source
                        // path and the entry name.
                        filesToZip[x] = filesToZip[x].Replace("\\", "/");
                        entryNames[x] = entryNames[x].Replace("\\", "/");
                    }

                    archive.CreateEntryFromFile(filesToZip[x], entryNames[x], CompressionLevel.Fastest);
                }
            }

            outStream.Position = 0;

            var safeSend = false;
            var finished = false;

            while (!finished)
            {
                var y = outStream.Read(id, 2, id.Length - 2);

                // Example: y = 4093 (0x0FFD) gives id[0] = 0x0F and id[1] = 0xFD.
                id[0] = (byte)((y & 0xFF00) >> 8);
                id[1] = (byte)(y & 0xFF); //Split y var to bytes

                safeSend = client.SaveProject(id);

                // The zero-length chunk is still sent before the loop stops, marking the end of
                // data, while a false result stops at once.
                if (y == 0 || !safeSend) finished = true;
            }

            if (!safeSend)
            {
                var message = string.Format(StringTable.Redundancy_ErrorSendProject,
                    StringTable.RedudancyServer_Lost_Communication);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.RedundancyLORVOTIX, message);
                // Returning here skips the finish log, whereas a caught exception still reaches
                // it.
                return;
            }
        }

        catch (Exception e)
        {
            var message = string.Format(StringTable.Redundancy_ErrorSendProject, e.Message);
            RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.RedundancyLORVOTIX, message);
        }

        RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX,
            StringTable.Redundancy_FinishSendProject);
    }
}
