/*
 * Keeps a standby server in step with the master by copying history, alarm-history, event-history
 * and recipe files between them through the static Client, and forwards dynamic-tag and
 * project-setting calls only when the other server reports Running. In the upload direction each
 * sync method scans its folder and, where dic holds a last timestamp for a file's key, writes only
 * the newer records into a temporary "_red" file and uploads that instead. Every upload is cut
 * into 16384-byte chunks sent in order under one file name. In the download direction a callback
 * is registered with Client before the files listed in dic are requested, and the callback hands
 * the received items to the history or alarm engine's WriteDiscrepantItems. History sync holds the
 * named mutex "MUTEX_KEYFILE" in both directions, alarm and event sync hold it while uploading,
 * and recipe sync uses "MUTEX_RECIPE".
 */
using FunctionLibrary;
using Kernel;
using Kernel.Alarm;
using Kernel.History;
using Kernel.Security;
using Kernel.Tag;
using Kernel.Helpers;
using Kernel.ProjectInfo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using HistoryEngine;
using AlarmsEngine;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings.LogLevel;
using Kernel.Utils;
using DatabaseEngine;
using ReportEngine;
using System.Security.Cryptography;
using Kernel.AppClient;
using Kernel.Messages;
using System.Runtime.CompilerServices;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        /// <summary>
        /// Engine whose Manager receives history items downloaded from the other server in
        /// ProcessDownloadHistoryRedundancy.
        /// </summary>
        private HistoryEngine.HistoryEngine _historyEngine;
        /// <summary>
        /// Engine whose AlarmManager and EventsManager receive alarm and event items downloaded
        /// from the other server.
        /// </summary>
        private AlarmsEngine.AEngine _alarmEngine;
        /// <summary>
        /// Static, so one connection helper is shared by every RunTimeManager instance; all upload,
        /// download and dynamic-tag calls in this file go through it.
        /// </summary>
        private static MasterListenerClientHelper Client;

        /// <summary>
        ///     Method that retrieves the state and time properties of the given alarm type of a tag
        /// </summary>
        private Dictionary<string, string> GetAlarmProps(ITag itag, string type)
        {
            // Returns an empty dictionary when type is null or empty, when the tag is neither
            // ITagNumeric nor ITagBool, or when type matches no case below; otherwise up to four
            // entries keyed by the upper-cased type, e.g. type "hi" on a numeric tag gives
            // "HI.STATE", "HI.STARTTIME", "HI.RETURNTIME" and "HI.ACKTIME".
            Dictionary<string, string> alarmProps = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(type))
            {
                // The four properties stay null unless a case below matches, and each one that is
                // still null is left out of the result.
                ITagProperty state = null;
                ITagProperty start = null;
                ITagProperty ret = null;
                ITagProperty ack = null;

                if (itag is ITagNumeric itagNum)
                {
                    // Upper-casing makes the match case-insensitive, so "lolo", "LoLo" and "LOLO"
                    // all select the LimitAlarmLoLo properties.
                    switch (type.ToUpper())
                    {
                        case "LOLO":
                            state = itagNum.LimitAlarmLoLo.AlarmState;
                            start = itagNum.LimitAlarmLoLo.StartTime;
                            ret = itagNum.LimitAlarmLoLo.ReturnTime;
                            ack = itagNum.LimitAlarmLoLo.AckTime;
                            break;
                        case "LO":
                            state = itagNum.LimitAlarmLo.AlarmState;
                            start = itagNum.LimitAlarmLo.StartTime;
                            ret = itagNum.LimitAlarmLo.ReturnTime;
                            ack = itagNum.LimitAlarmLo.AckTime;
                            break;
                        case "HI":
                            state = itagNum.LimitAlarmHi.AlarmState;
                            start = itagNum.LimitAlarmHi.StartTime;
                            ret = itagNum.LimitAlarmHi.ReturnTime;
                            ack = itagNum.LimitAlarmHi.AckTime;
                            break;
                        case "HIHI":
                            state = itagNum.LimitAlarmHiHi.AlarmState;
                            start = itagNum.LimitAlarmHiHi.StartTime;
                            ret = itagNum.LimitAlarmHiHi.ReturnTime;
                            ack = itagNum.LimitAlarmHiHi.AckTime;
                            break;
                        case "DEVIATION":
                            state = itagNum.DeviationAlarm.AlarmState;
                            start = itagNum.DeviationAlarm.StartTime;
                            ret = itagNum.DeviationAlarm.ReturnTime;
                            ack = itagNum.DeviationAlarm.AckTime;
                            break;
                        case "FREEZE":
                            state = itagNum.FreezeAlarm.AlarmState;
                            start = itagNum.FreezeAlarm.StartTime;
                            ret = itagNum.FreezeAlarm.ReturnTime;
                            ack = itagNum.FreezeAlarm.AckTime;
                            break;
                        case "WATCHDOG":
                            state = itagNum.WatchDogAlarm.AlarmState;
                            start = itagNum.WatchDogAlarm.StartTime;
                            ret = itagNum.WatchDogAlarm.ReturnTime;
                            ack = itagNum.WatchDogAlarm.AckTime;
                            break;
                        // An unknown type, or a Boolean alarm name such as "TRUE" given for a
                        // numeric tag, leaves all four properties null and the result empty.
                        default:
                            break;
                    }
                }
                else if (itag is ITagBool itBool)
                {
                    // As in the numeric switch, the type is upper-cased, so "TRUE" and "FALSE"
                    // match in any letter case.
                    switch (type.ToUpper())
                    {
                        case "TRUE":
                            state = itBool.BooleanAlarm.AlarmState;
                            start = itBool.BooleanAlarm.StartTime;
                            ret = itBool.BooleanAlarm.ReturnTime;
                            ack = itBool.BooleanAlarm.AckTime;
                            break;
                        case "FALSE":
                            state = itBool.BooleanAlarmFalse.AlarmState;
                            start =  itBool.BooleanAlarmFalse.StartTime;
                            ret =  itBool.BooleanAlarmFalse.ReturnTime;
                            ack =  itBool.BooleanAlarmFalse.AckTime;
                            break;
                        default:
                            break;
                    }
                }

                // Values are turned into text with Convert.ToString, so each entry holds the
                // property object's string form rather than a typed value.
                if (state != null)
                {
                    // Keys are built from the upper-cased type, so the output keys do not depend
                    // on the letter case the caller used.
                    alarmProps.Add($"{type.ToUpper()}.STATE", Convert.ToString(state));
                }
                if (start != null)
                {
                    alarmProps.Add($"{type.ToUpper()}.STARTTIME", Convert.ToString(start));
                }
                if (ret != null)
                {
                   alarmProps.Add($"{type.ToUpper()}.RETURNTIME", Convert.ToString(ret));
                }
                if (ack != null)
                {
                  alarmProps.Add($"{type.ToUpper()}.ACKTIME", Convert.ToString(ack));
                }
            }
            return alarmProps;
        }

        /// <summary> 
        ///     Method that calls MasterListenerClientHelper.AddDynamicTag
        ///     if client state is connected to respectively master server 
        /// </summary>
        private void AddDynamicTagRedundant(string tagName, Dictionary<string, object> properties)
        {
            // When the other server is in any state other than Running, the tag is not forwarded
            // and nothing reports that it was skipped.
            if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.Running)
            {
                Client.AddDynamicTag(tagName, properties);
            }
        }

        /// <summary> 
        ///     Method that calls MasterListenerClientHelper.ClearDynamicTag
        ///     if client state is connected to respectively master server 
        /// </summary>
        private void ClearDynamicTagRedundant(string tagName)
        {
            // Same Running check as AddDynamicTagRedundant; in any other state the clear request
            // is dropped.
            if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.Running)
            {
                Client.ClearDynamicTag(tagName);
            }
        }


        /// <summary> 
        ///     Method that calls MasterListenerClientHelper.RemoveDynamicTag
        ///     if client state is connected to respectively master server 
        /// </summary>
        private void RemoveDynamicTagRedundant(string tagName, int index)
        {
            // The index is passed unchanged to Client.RemoveDynamicTag, and the call is made only
            // while the other server is Running.
            if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.Running)
            {
                Client.RemoveDynamicTag(tagName, index);
            }
        }

        /// <summary> 
        ///     Method that calls MasterListenerClientHelper.SendProjectSettings
        ///     if client state is connected to respectively master server 
        /// </summary>
        private void ProjectSetting_SendToRedundant()
        {
            // we only can send project settings when the redundant server is connected
            if (RedundancyHelper.OtherServerStatus != RedundancyHelper.StatusOfServer.Running)
                return;

            Client.SendProjectSettings();
        }

        private void LoadRedundancyHistory()
        {
        }

        private void UnloadRedundancyHistory()
        {
        }
        /// <summary>
        ///  verify if has history files
        /// </summary>
        private bool ContainsHistoryFiles(ProjectInfo _proj)
        {
            string fileDir;

            // Looks only under the project's "History" folder for files ending in .HF; a missing
            // folder counts as having no history.
            fileDir = Paths.AppendProjectPath("History");
            if (!Directory.Exists(fileDir))
                return false;
            DirectoryInfo info = new DirectoryInfo(fileDir);
            // True when at least one .HF file exists in the folder or in any of its subfolders.
            return info.GetFiles("*.HF", SearchOption.AllDirectories).ToList().Count() > 0;
        }

        /// <summary>
        ///  Method that synchronizes history files between master and standby 
        /// </summary>
        /// <param name="_proj">project information</param>
        /// <param name="dic">C# dictionary with filename and last timestamp</param>
        /// <param name="sendToRedundant">a bool value that indentifies the fie direction</param>
        private void SyncronizeHistoryFiles(ProjectInfo _proj, Dictionary<string, long> dic, bool sendToRedundant)
        {
            Mutex keymutex;
            bool keycreatedNew;
            // The mutex is named, so every thread and process on this machine that opens
            // "MUTEX_KEYFILE" shares it, including the alarm and event sync methods below. Passing
            // true asks for initial ownership, which is granted only when the mutex is newly
            // created.
            keymutex = new Mutex(true, "MUTEX_KEYFILE", out keycreatedNew); // with mutex we avoid change file when is creating history files
            // When the mutex already existed the constructor did not give this thread ownership,
            // so WaitOne blocks until the current holder releases it.
            if (!keycreatedNew)
                keymutex.WaitOne();

            try
            {
            // master to standby
            if (sendToRedundant)
            {
                // This branch sends this server's .HF files to the other server; each file found
                // under the History folder is considered.
                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX, StringTable.Redundancy_HistorySynchro_M_R);

                if (Directory.Exists(Paths.AppendProjectPath("History"))) // send history from master to standby
                {
                    // An exception outside the per-file handling, such as while listing the
                    // folder, ends the upload and is swallowed; the mutex is still released by the
                    // outer finally.
                    try
                    {
                        DirectoryInfo info = new DirectoryInfo(Paths.AppendProjectPath("History"));
                        // GetFiles takes a snapshot of the folder, so files created while the loop
                        // runs are not sent in this pass.
                        foreach (FileInfo file in info.GetFiles("*.HF", SearchOption.AllDirectories).ToList())
                        {
                            // fs starts on the original file and may be swapped for the filtered
                            // temp file below; the finally block closes whichever stream it points
                            // to at that time.
                            FileStream fs = file.Open(FileMode.Open, FileAccess.Read);

                            //verify if file is a TAG or a namebook file
                            string fileName = file.Name;
                            if (fileName.Contains("_"))
                            {
                                // The lookup key is the text before the first underscore, e.g.
                                // "ABC_1.HF" is looked up as "ABC"; a name with no underscore,
                                // such as "ABC.HF", is looked up with its extension.
                                fileName = fileName.Split("_")[0];
                            }
                            // Temporary file beside the original that holds only the records newer
                            // than the other server's last timestamp.
                            string sref = file.FullName + "_red";

                            // Any exception for this file is swallowed without logging, and the
                            // loop moves on to the next file.
                            try
                            {
                                // When dic is null or has no entry for this key, no filtering is
                                // done and the whole original file is uploaded.
                                if (dic != null && dic.TryGetValue(fileName, out long oldLastTimestamp))
                                {
                                    #region write values on temp file

                                    List<HistoryEngItem> lst = new List<HistoryEngItem>();
                                    // Reads the file as a sequence of Base128 length-prefixed
                                    // protobuf HistoryEngItem records, the same framing used to
                                    // write the temp file below.
                                    IEnumerable<HistoryEngItem> allItems = ProtoBuf.Serializer.DeserializeItems<HistoryEngItem>(
                                         fs, ProtoBuf.PrefixStyle.Base128, 0);
                                    foreach (HistoryEngItem item in allItems.ToList())
                                    {
                                        // The comparison is strict, so a record whose Timestamp
                                        // equals the stored last timestamp is not sent again.
                                        if (item.Timestamp > oldLastTimestamp)
                                            lst.Add(item);
                                    }
                                    // if don't have values we don't need copy file
                                    if (lst.Count == 0)
                                        continue;
                                    // Reached only when at least one newer record exists; the
                                    // continue above still runs the finally block, which closes
                                    // fs. Records are written with the same Base128 length prefix
                                    // they were read with, so the temp file has the same layout as
                                    // a full history file.
                                    using (FileStream outStream = new FileStream(sref, FileMode.Append, FileAccess.Write))
                                    {
                                        foreach (HistoryEngItem item in lst)
                                        {
                                            ProtoBuf.Serializer.SerializeWithLengthPrefix(outStream, item, ProtoBuf.PrefixStyle.Base128);
                                        }
                                    }
                                    // The original stream is closed and fs is pointed at the temp
                                    // file, so the chunked upload below sends only the filtered
                                    // records while still using the original file name.
                                    fs.Close();
                                    fs.Dispose();
                                    fs = new FileStream(sref, FileMode.Open, FileAccess.Read);
                                    #endregion

                                }

                                // Only the bare file name, without its folder, is passed to the
                                // upload.
                                string filename = Path.GetFileName(file.FullName);

                                // The stream is sent as whole 16384-byte chunks plus one
                                // remainder, e.g. a 40000-byte file gives partialCount 2 and
                                // remainingBytes 7232, so three uploads of 16384, 16384 and 7232
                                // bytes are made in that order.
                                long partialCount = fs.Length / 16384L;
                                long remainingBytes = fs.Length % 16384L;

                                for (int j = 0; j < partialCount; j++)
                                {
                                    byte[] partialBuffer = new byte[16384];
                                    fs.Read(partialBuffer, 0, 16384);
                                    Client.UploadHistoryFile(_proj.ProjectName, filename, partialBuffer);
                                }

                                // The remainder call is made even when remainingBytes is 0, e.g. a
                                // 32768-byte file sends an empty array after its two full chunks.
                                byte[] remainingBuffer = new byte[remainingBytes];
                                fs.Read(remainingBuffer, 0, (int)remainingBytes);
                                Client.UploadHistoryFile(_proj.ProjectName, filename, remainingBuffer);

                            }
                            catch (Exception)
                            {
                            }
                            finally
                            {
                                // Runs after a successful upload and after any exception, closing
                                // whichever stream fs points to and deleting the temp file so none
                                // is left beside the original.
                                if (fs != null)
                                {
                                    fs.Close();
                                    fs.Dispose();
                                    fs = null;
                                }
                                if (File.Exists(sref))
                                    File.Delete(sref);

                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else // standby to master
            {
                // Asks the other server for the files named in dic; the callback is registered
                // first so that items arriving in reply are passed to
                // ProcessDownloadHistoryRedundancy. Nothing is requested when dic is empty.
                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX, StringTable.Redundancy_HistorySynchro_R_M);
                if (dic.Count > 0)
                {
                    Client.RegisterOnProcessHistItemRedundancyEvent(ProcessDownloadHistoryRedundancy);
                    Client.DownloadHistoryFiles(dic);
                }

            }
            }
            finally
            {
            // The mutex is held for both directions and is released only after the whole upload or
            // download request has finished, or has thrown.
            if (keymutex != null)
            {
                keymutex.ReleaseMutex();
                keymutex.Dispose();
                keymutex = null;
            }
            }

            // Logged in both directions after the mutex has been released, but not reached if an
            // exception escapes the try.
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX, StringTable.Redundancy_HistorySynchronized);
        }

        private void ProcessDownloadHistoryRedundancy(Dictionary<string, HistoryItem[]> historyItems)
        {
            // Called by Client with the downloaded items keyed by string; WriteDiscrepantItems
            // runs first and WriteFiles(null) after it, in that order.
            _historyEngine.Manager.WriteDiscrepantItems( historyItems);
            _historyEngine.Manager.WriteFiles(null);
        }

        /// <summary>
        /// verify if has alarms history files
        /// </summary>
        private bool ContainsAlarmsHistoryFiles()
        {
            string fileDir;
            // Alarm history shares Paths.AlarmsPath with event history; only the extension, .ALR
            // here and .EV for events, tells them apart.
            fileDir = Paths.AlarmsPath;
            if (!Directory.Exists(fileDir))
                return false;
            DirectoryInfo info = new DirectoryInfo(fileDir);
            // True when at least one .ALR file exists in the folder or in any of its subfolders.
            return info.GetFiles("*.ALR", SearchOption.AllDirectories).ToList().Count() > 0;
        }

        /// <summary>
        /// method that synchronizes alarms  history files between master and standby
        /// </summary>
        /// <param name="_proj">project info</param>
        /// <param name="dic">C# dictionary with filename and last timestamp</param>
        /// <param name="sendToRedudant">a bool value that indentifies the fie direction</param>
        private void SyncronizeAlarmHistoryFiles(ProjectInfo _proj, Dictionary<string, long> dic, bool sendToRedudant)
        {
            // master to standby
            if (sendToRedudant)
            {
                // In this direction the mutex is taken only when the alarms folder exists and is
                // released in the finally block below; the download direction takes no mutex.
                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Alarm, StringTable.Redundancy_AlarmHistorySynchro_M_R);

                if (Directory.Exists(Paths.AlarmsPath)) // send alarm history from master to standby
                {
                    Mutex keymutex;
                    bool keycreatedNew;
                    // Same named mutex as history and event sync, so these uploads wait for one
                    // another and for any other holder of "MUTEX_KEYFILE".
                    keymutex = new Mutex(true, "MUTEX_KEYFILE", out keycreatedNew); // with mutex we avoid change file when is creating history files
                    if (!keycreatedNew)
                        keymutex.WaitOne();
                    // An exception on one file skips only that file, and the upload goes on with
                    // the files that follow it. The finally block still releases the mutex.
                    try
                    {
                        DirectoryInfo info = new DirectoryInfo(Paths.AlarmsPath);
                        foreach (FileInfo file in info.GetFiles("*.ALR", SearchOption.AllDirectories).ToList())
                        {
                            // fs starts as null for each file so the finally block can dispose it
                            // whether or not Open succeeded.
                            FileStream fs = null;
                            try
                            {
                            fs = file.Open(FileMode.Open, FileAccess.Read);

                            //verify if file is a TAG or a namebook file
                            string fileName = file.Name;
                            if (fileName.Contains("_"))
                            {
                                // Same key rule as for history files: the text before the first
                                // underscore, or the whole name when there is none.
                                fileName = fileName.Split("_")[0];
                            }
                            string sref = file.FullName + "_red";

                            if (dic != null && dic.TryGetValue(fileName, out long oldLastTimestamp))
                            {
                                #region write values on temp file

                                List<AlarmEngItem> lst = new List<AlarmEngItem>();
                                // Each line of the file holds one serialized AlarmEngItem;
                                // disposing the reader also closes fs, which is why a new stream
                                // is opened on the temp file below instead of reusing it.
                                using (var streamReader = new StreamReader(fs))
                                {
                                    while (!streamReader.EndOfStream)
                                    {
                                        AlarmEngItem item = AlarmEngItem.Deserialize(streamReader.ReadLine());
                                        // Lines that fail to deserialize or have no tag name are
                                        // dropped, and only items whose OrderTime.Ticks is
                                        // strictly greater than the stored value are kept, so the
                                        // dic values are DateTime tick counts here.
                                        if (item != null && !String.IsNullOrEmpty(item.TagName))
                                            if (item.OrderTime.Ticks > oldLastTimestamp)
                                                lst.Add(item);
                                    }
                                }

                                // if don't have values we don't need copy file
                                if (lst.Count == 0)
                                    continue;
                                // StreamWriter creates or overwrites the temp file, writing one
                                // serialized item per line in the same line format as the source.
                                using (StreamWriter outputFile = new StreamWriter(sref))
                                {
                                    foreach (AlarmEngItem item in lst)
                                    {
                                        outputFile.WriteLine(item.Serialize());
                                    }
                                }
                                // fs was already closed when the reader was disposed, and Close
                                // and Dispose on a closed stream raise no error; fs then points at
                                // the filtered temp file for the upload.
                                fs.Close();
                                fs.Dispose();
                                fs = new FileStream(sref, FileMode.Open, FileAccess.Read);
                                #endregion
                            }

                            string filename = Path.GetFileName(file.FullName);

                            // Same 16384-byte chunking as history files, e.g. a 20000-byte file is
                            // sent as 16384 bytes and then 3616 bytes.
                            long partialCount = fs.Length / 16384L;
                            long remainingBytes = fs.Length % 16384L;

                            for (int j = 0; j < partialCount; j++)
                            {
                                byte[] partialBuffer = new byte[16384];
                                fs.Read(partialBuffer, 0, 16384);
                                Client.UploadAlarmHistoryFile(_proj.ProjectName, filename, partialBuffer);
                            }

                            byte[] remainingBuffer = new byte[remainingBytes];
                            fs.Read(remainingBuffer, 0, (int)remainingBytes);
                            Client.UploadAlarmHistoryFile(_proj.ProjectName, filename, remainingBuffer);
                            // On success the stream is closed and fs set to null, so the finally
                            // block disposes only a stream left open by an exception.
                            fs.Close();
                            fs.Dispose();
                            fs = null;
                            if (File.Exists(sref))
                                File.Delete(sref);
                            }
                            catch (Exception)
                            {
                            }
                            finally
                            {
                                if (fs != null)
                                    fs.Dispose();
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // Released even when listing the folder throws, because it sits in the
                        // finally of the try that covers the whole loop.
                        keymutex.ReleaseMutex();
                        keymutex.Dispose();
                        keymutex = null;
                    }
                }
            }
            else // standby to master
            {
                // As with history, the callback is registered before the request, and nothing is
                // requested when dic is empty.
                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX, StringTable.Redundancy_AlarmHistorySynchro_R_M);
                if (dic.Count > 0)
                {
                    Client.RegisterOnProcessAlarmItemRedundancyEvent(ProcessDownloadAlarmRedundancy);
                    Client.DownloadAlarmFiles(dic);
                }
            }

            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX, StringTable.Redundancy_AlarmHistorySynchronized);
        }

        private void ProcessDownloadAlarmRedundancy(Dictionary<string, AlarmEngItem[]> alarmsItems)
        {
            // Called by Client with the downloaded alarm items keyed by string, which go straight
            // to AlarmManager.WriteDiscrepantItems.
            _alarmEngine.AlarmManager.WriteDiscrepantItems(alarmsItems);
        }

        /// <summary>
        ///  verify if has history events files
        /// </summary>
        private bool ContainsEventsHistoryFiles()
        {
            string fileDir;
            // Event files live in the same folder as alarm files and are told apart by the .EV
            // extension.
            fileDir = Paths.AlarmsPath;
            if (!Directory.Exists(fileDir))
                return false;
            DirectoryInfo info = new DirectoryInfo(fileDir);
            return info.GetFiles("*.EV", SearchOption.AllDirectories).ToList().Count() > 0;
        }

        /// <summary>
        /// method that synchronizes events history files between master and standby
        /// </summary>
        /// <param name="_proj">project info</param>
        /// <param name="dic">C# dictionary with filename and last timestamp</param>
        /// <param name="sendToRedudant">a bool value that indentifies the fie direction</param>
        private void SyncronizeEventsHistoryFiles(ProjectInfo _proj, Dictionary<string, long> dic, bool sendToRedudant)
        {
            // Starts as null so the release block after the branches is skipped in the download
            // direction, where no mutex is taken.
            Mutex keymutex = null;

            // master to standby
            if (sendToRedudant)
            {
                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Alarm, StringTable.Redundancy_EventHistorySynchro_M_R);

                bool keycreatedNew;
                // Unlike alarm sync, the mutex is taken before the folder check, so it is held
                // even when there is no alarms folder to read.
                keymutex = new Mutex(true, "MUTEX_KEYFILE", out keycreatedNew); // with mutex we avoid change file when is creating history files
                if (!keycreatedNew)
                    keymutex.WaitOne();

                if (Directory.Exists(Paths.AlarmsPath)) // send history events from master to standby
                {
                    // An exception on one file skips only that file, and the upload goes on with
                    // the remaining files. The mutex is still released below.
                    try
                    {
                        DirectoryInfo info = new DirectoryInfo(Paths.AlarmsPath);
                        foreach (FileInfo file in info.GetFiles("*.EV", SearchOption.AllDirectories).ToList())
                        {
                            FileStream fs = null;
                            try
                            {
                            fs = file.Open(FileMode.Open, FileAccess.Read);

                            //verify if file is a TAG or a namebook file
                            string fileName = file.Name;
                            if (fileName.Contains("_"))
                            {
                                fileName = fileName.Split("_")[0];
                            }
                            string sref = file.FullName + "_red";

                            if (dic != null && dic.TryGetValue(fileName, out long oldLastTimestamp))
                            {
                                #region write values on temp file
                                List<EventEngItem> lst = new List<EventEngItem>();
                                // Disposing the reader closes fs, so a new stream is opened on the
                                // temp file below.
                                using (var streamReader = new StreamReader(fs))
                                {
                                    while (!streamReader.EndOfStream)
                                    {
                                        EventEngItem item = EventEngItem.Deserialize(streamReader.ReadLine());
                                        // Same filter as for alarm files, except that any item
                                        // that deserializes to non-null is considered, with no
                                        // tag-name check; only items whose OrderTime.Ticks is
                                        // strictly greater than the stored value are kept.
                                        if (item != null)
                                            if (item.OrderTime.Ticks > oldLastTimestamp)
                                                lst.Add(item);
                                    }
                                }

                                // if don't have values we don't need copy file
                                if (lst.Count == 0)
                                    continue;
                                using (StreamWriter outputFile = new StreamWriter(sref))
                                {
                                    foreach (EventEngItem item in lst)
                                    {
                                        outputFile.WriteLine(item.Serialize());
                                    }
                                }
                                fs.Close();
                                fs.Dispose();
                                fs = new FileStream(sref, FileMode.Open, FileAccess.Read);
                                #endregion
                            }

                            string filename = Path.GetFileName(file.FullName);

                            // Same chunking as the other uploads, e.g. a 16384-byte file gives one
                            // full chunk and a remainder of 0.
                            long partialCount = fs.Length / 16384L;
                            long remainingBytes = fs.Length % 16384L;

                            for (int j = 0; j < partialCount; j++)
                            {
                                byte[] partialBuffer = new byte[16384];
                                fs.Read(partialBuffer, 0, 16384);
                                Client.UploadEventHistoryFile(_proj.ProjectName, filename, partialBuffer);
                            }

                            byte[] remainingBuffer = new byte[remainingBytes];
                            fs.Read(remainingBuffer, 0, (int)remainingBytes);
                            Client.UploadEventHistoryFile(_proj.ProjectName, filename, remainingBuffer);
                            // fs is set to null after closing so the finally block disposes only a
                            // stream left open by an exception.
                            fs.Close();
                            fs.Dispose();
                            fs = null;
                            if (File.Exists(sref))
                                File.Delete(sref);
                            }
                            catch (Exception)
                            {
                            }
                            finally
                            {
                                if (fs != null)
                                    fs.Dispose();
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else // standby to master
            {
                // Same pattern as the other downloads: register ProcessDownloadEventRedundancy,
                // then request the files listed in dic, and only when dic has entries.
                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX, StringTable.Redundancy_EventHistorySynchro_R_M);
                if (dic.Count > 0)
                {
                    Client.RegisterOnProcessEventItemRedundancyEvent(ProcessDownloadEventRedundancy);
                    Client.DownloadEventFiles(dic);
                }
            }

            // The release comes after the try/catch around the upload, so it runs once the loop
            // ends or once a swallowed exception has stopped it.
            if (keymutex != null)
            {
                keymutex.ReleaseMutex();
                keymutex.Dispose();
                keymutex = null;
            }

            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX, StringTable.Redundancy_EventHistorySynchronized);
        }

        private void ProcessDownloadEventRedundancy(List<EventEngItem> eventItems)
        {
            // Event items arrive as a list rather than a keyed dictionary and are passed to
            // EventsManager.WriteDiscrepantItems.
            _alarmEngine.EventsManager.WriteDiscrepantItems(eventItems);

        }

        /// <summary>
        /// Unlike the history sync methods, paths holds full file paths, and each path is itself
        /// sent as the name of the uploaded file or passed in the download request.
        /// </summary>
        private void SyncronizeRecipeFiles(ProjectInfo _proj, List<string> paths, bool sendToRedundant)
        {
            // A null or empty list returns before any logging or mutex, so nothing is sent or
            // requested.
            if (paths == null || paths.Count == 0)
                return;

            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX, StringTable.Redundancy_HistorySynchro_M_R);

            // master to standby
            Mutex keymutex;
            bool keycreatedNew;
            // A separate named mutex, "MUTEX_RECIPE", so recipe sync does not wait on the history,
            // alarm and event sync methods; it is held in both directions and released in the
            // finally block.
            keymutex = new Mutex(true, "MUTEX_RECIPE", out keycreatedNew); // with mutex we avoid change file when is creating history files
            if (!keycreatedNew)
                keymutex.WaitOne();

            try
            {
            if (sendToRedundant)
            {
                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Recipe, StringTable.Redundancy_RecipeSynchro_M_R);

                foreach (string path in paths)
                {
                    // Paths that do not exist on this server are skipped without a message.
                    if (File.Exists(path))
                    {
                        // The using statement wraps the try, so the stream is disposed after each
                        // file even when an upload throws; the exception is swallowed and the next
                        // path is handled.
                        using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))

                            try
                            {
                                // E.g. a 50000-byte recipe file goes out as three 16384-byte
                                // chunks followed by an 848-byte remainder.
                                long partialCount = fs.Length / 16384L;
                                long remainingBytes = fs.Length % 16384L;

                                for (int j = 0; j < partialCount; j++)
                                {
                                    byte[] partialBuffer = new byte[16384];
                                    fs.Read(partialBuffer, 0, 16384);
                                    // The full path, not just the file name, is passed as the name
                                    // of the uploaded file.
                                    Client.UploadRecipeFile(_proj.ProjectName, path, partialBuffer);
                                }

                                byte[] remainingBuffer = new byte[remainingBytes];
                                fs.Read(remainingBuffer, 0, (int)remainingBytes);
                                Client.UploadRecipeFile(_proj.ProjectName, path, remainingBuffer);
                            }
                            catch (Exception)
                            {
                            }
                    }
                }
            }
            else // standby to master
            {
                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Recipe, StringTable.Redundancy_RecipeSynchro_R_M);
                // No callback is registered in this direction; Client.DownloadRecipeFiles receives
                // the path list directly.
                Client.DownloadRecipeFiles(paths);
            }

            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX, StringTable.Redundancy_HistorySynchronized);
            }
            finally
            {
            if (keymutex != null)
            {
                keymutex.ReleaseMutex();
                keymutex.Dispose();
                keymutex = null;
            }
            }

            // Reached in both directions once the mutex has been released, but not if an exception
            // escapes the try.
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Recipe, StringTable.Redundancy_RecipeSynchronized);
        }
    }
}
