/*
 * Keeps a pair of redundant servers in step. Dynamic-tag edits and project settings go to the
 * partner through Client, but only while RedundancyHelper reports the other server as Active.
 * History (.HF), event (.EV), alarm (.ALR) and recipe files are synchronized in the direction a
 * flag selects. In the upload direction, local files are sent in 16384-byte chunks, and a file is
 * first cut down to its newer records when the cutoff dictionary has an entry for its tag. In the
 * download direction, that dictionary is sent to the other server, and the records it returns are
 * merged through handlers registered just before the request. The file work runs under system-wide
 * named mutexes: MUTEX_KEYFILE for history, events and alarms, and MUTEX_RECIPE for recipes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kernel.AppClient;
using Kernel.Helpers;
using Kernel.Messages;
using ProtoBuf;
using Kernel.Alarm;
using Kernel.Tag;
using System.Threading;
using Kernel.ProjectInfo;
using Kernel.History;
using ConfigSuite.Internationalization;
using System.IO;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace SharedRunTimeLibrary
{
	public partial class RunTimeManager
	{
        /// <summary>
        /// Flattens one alarm of a tag into strings keyed "&lt;TYPE&gt;.STATE",
        /// "&lt;TYPE&gt;.STARTTIME", "&lt;TYPE&gt;.RETURNTIME" and "&lt;TYPE&gt;.ACKTIME". The type
        /// is matched case-insensitively: a numeric tag with type "hi" yields "HI.STATE" and the
        /// other keys, all read from LimitAlarmHi. A null or empty type, a type no case matches, or
        /// a tag that is neither ITagNumeric nor ITagBool yields an empty dictionary.
        /// </summary>
        private Dictionary<string, string> GetAlarmProps(ITag itag, string type)
	    {
	        var result = new Dictionary<string, string>();

		    if (!string.IsNullOrEmpty(type))
		    {
			    // All four stay null unless a case below matches. A null property is left out of
			    // the result rather than added with an empty value.
			    ITagProperty state = null, start = null, ret = null, ack = null;

			    // Numeric tags offer four limit alarms (LOLO, LO, HI, HIHI) plus deviation, freeze
			    // and watchdog alarms. Any other type string leaves the four properties null.
			    if (itag is ITagNumeric)
			    {
				    var itagNumeric = itag as ITagNumeric;

				    switch (type.ToUpper())
				    {
					    case "LOLO":
						    state = itagNumeric.LimitAlarmLoLo.AlarmState;
						    start = itagNumeric.LimitAlarmLoLo.StartTime;
						    ret = itagNumeric.LimitAlarmLoLo.ReturnTime;
						    ack = itagNumeric.LimitAlarmLoLo.AckTime;
						    break;

					    case "LO":
						    state = itagNumeric.LimitAlarmLo.AlarmState;
						    start = itagNumeric.LimitAlarmLo.StartTime;
						    ret = itagNumeric.LimitAlarmLo.ReturnTime;
						    ack = itagNumeric.LimitAlarmLo.AckTime;
						    break;

					    case "HI":
						    state = itagNumeric.LimitAlarmHi.AlarmState;
						    start = itagNumeric.LimitAlarmHi.StartTime;
						    ret = itagNumeric.LimitAlarmHi.ReturnTime;
						    ack = itagNumeric.LimitAlarmHi.AckTime;
						    break;

					    case "HIHI":
						    state = itagNumeric.LimitAlarmHiHi.AlarmState;
						    start = itagNumeric.LimitAlarmHiHi.StartTime;
						    ret = itagNumeric.LimitAlarmHiHi.ReturnTime;
						    ack = itagNumeric.LimitAlarmHiHi.AckTime;
						    break;

					    case "DEVIATION":
						    state = itagNumeric.DeviationAlarm.AlarmState;
						    start = itagNumeric.DeviationAlarm.StartTime;
						    ret = itagNumeric.DeviationAlarm.ReturnTime;
						    ack = itagNumeric.DeviationAlarm.AckTime;
						    break;

					    case "FREEZE":
						    state = itagNumeric.FreezeAlarm.AlarmState;
						    start = itagNumeric.FreezeAlarm.StartTime;
						    ret = itagNumeric.FreezeAlarm.ReturnTime;
						    ack = itagNumeric.FreezeAlarm.AckTime;
						    break;

					    case "WATCHDOG":
						    state = itagNumeric.WatchDogAlarm.AlarmState;
						    start = itagNumeric.WatchDogAlarm.StartTime;
						    ret = itagNumeric.WatchDogAlarm.ReturnTime;
						    ack = itagNumeric.WatchDogAlarm.AckTime;
						    break;
				    }
			    }
			    else if (itag is ITagBool)
			    {
				    var itagBool = itag as ITagBool;

				    switch (type.ToUpper())
				    {
					    case "TRUE":
						    state = itagBool.BooleanAlarm.AlarmState;
						    start = itagBool.BooleanAlarm.StartTime;
						    ret = itagBool.BooleanAlarm.ReturnTime;
						    ack = itagBool.BooleanAlarm.AckTime;
						    break;

					    case "FALSE":
						    state = itagBool.BooleanAlarmFalse.AlarmState;
						    start = itagBool.BooleanAlarmFalse.StartTime;
						    ret = itagBool.BooleanAlarmFalse.ReturnTime;
						    ack = itagBool.BooleanAlarmFalse.AckTime;
						    break;
				    }
			    }

			    // Keys are built from the upper-cased type, so "lolo" and "LOLO" produce the same
			    // key names.
			    if (state != null)
				    result.Add(type.ToUpper() + ".STATE", Convert.ToString(state));

			    if (start != null)
				    result.Add(type.ToUpper() + ".STARTTIME", Convert.ToString(start));

			    if (ret != null)
				    result.Add(type.ToUpper() + ".RETURNTIME", Convert.ToString(ret));

			    if (ack != null)
				    result.Add(type.ToUpper() + ".ACKTIME", Convert.ToString(ack));
		    }

		    return result;
	    }
        
        /// <summary>
        /// Mirrors a dynamic-tag addition on the other server through Client. When that server is
        /// in any status other than Active, the call is dropped without an error.
        /// </summary>
        private void AddDynamicTagRedundant(string tagName, Dictionary<string, object> properties)
        {
            if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.Active)
            {
                Client.AddDynamicTag(tagName, properties);
            }
        }

        /// <summary>
        /// Same Active check as the addition above. Otherwise the clear is not forwarded.
        /// </summary>
        private void ClearDynamicTagRedundant(string tagName)
        {
            if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.Active)
            {
                Client.ClearDynamicTag(tagName);
            }
        }

        /// <summary>
        /// Forwards the removal of one indexed entry of a dynamic tag, again only while the other
        /// server is Active.
        /// </summary>
        private void RemoveDynamicTagRedundant(string tagName, int index)
        {
            if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.Active)
            {
                Client.RemoveDynamicTag(tagName, index);
            }
        }

        /// <summary>
        /// Pushes the project settings through Client under the same Active check.
        /// </summary>
        private void ProjectSetting_SendToRedundant()
        {
            if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.Active)
            {
                Client.SendProjectSettings();
            }
        }
       
        private void LoadRedundancyHistory()
        {
        }

        private void UnloadRedundancyHistory()
        {
        }
	    /// <summary>
	    /// Reports whether any .HF file exists anywhere under the project's History folder,
	    /// including subfolders. A missing folder gives false before any search is made.
	    /// </summary>
	    private bool ContainsHistoryFiles(ProjectInfo _proj)
        {
            string historyPath = Paths.AppendProjectPath("History");

            if (!Directory.Exists(historyPath))
                return false;

            DirectoryInfo directory = new DirectoryInfo(historyPath);

            //leggo i file nella cartella
            return directory.GetFiles("*.HF", SearchOption.AllDirectories).ToList().Count() > 0;
        }
        /// <summary>
        /// With sendToRedundant true, every local .HF file is uploaded; a file is cut down to newer
        /// records when dic holds a cutoff for its tag. With false, dic is sent to the other
        /// server, and the records it returns are merged by ProcessDownloadHistoryRedundancy. For
        /// history, the cutoff in dic is compared against HistoryEngItem.Timestamp.
        /// </summary>
        private void SyncronizeHistoryFiles(ProjectInfo _proj, Dictionary<string, long> dic, bool sendToRedundant)
        {
            Mutex mtx;
            bool isNewMtx;
            // Passing initiallyOwned true grants ownership only when the named mutex is newly
            // created. If it already exists, isNewMtx is false and WaitOne blocks until the
            // current holder releases it. The event and alarm synchronizations use the same name,
            // so they wait on one another, even from another process.
            mtx = new Mutex(true, "MUTEX_KEYFILE", out isNewMtx);
            if (isNewMtx == false)
            {
                mtx.WaitOne();
            }
            try
            {
            #region LocalToRedundant
            if (sendToRedundant)
            {
                RuntimeLogger.Log(MessageSeverity.normal, RuntimeSource.ServicesIntegration, StringTable.Redundancy_HistorySynchro_M_R);
               
                if (Directory.Exists(Paths.AppendProjectPath("History")))
                {
                    try
                    {
                        string historyPath = Paths.AppendProjectPath("History");
                        DirectoryInfo directory = new DirectoryInfo(historyPath);

                        //leggo i file nella cartella
                        foreach (FileInfo file in directory.GetFiles("*.HF", SearchOption.AllDirectories).ToList())
                        {
                            //apro il file
                            FileStream fs = file.Open(FileMode.Open, FileAccess.Read);

                            // The lookup key is the file name up to its first underscore:
                            // "Pump1_A.HF" gives "Pump1". A name without an underscore keeps its
                            // extension, so "Pump1.HF" is looked up as "Pump1.HF".
                            string tagName = file.Name;
                            if (tagName.Contains("_"))
                            {
                                tagName = tagName.Split('_')[0];
                            }

                            // Side file next to the source that holds only the filtered records.
                            // The finally block deletes it whether the upload succeeds, fails or
                            // is skipped.
                            string localPathRed = file.FullName + "_red";
                            try
                            {
                                long lastOrderDate;
                                // Without a cutoff for this tag, or when dic is null, the whole
                                // file is uploaded unchanged.
                                if (dic != null && dic.TryGetValue(tagName, out lastOrderDate))
                                {
                                    List<HistoryEngItem> itemsToAdd = new List<HistoryEngItem>();
                                    // The .HF file is a sequence of protobuf HistoryEngItem
                                    // records, each with a Base128 length prefix. All of them are
                                    // read into memory before filtering. Only records with a
                                    // Timestamp strictly greater than the cutoff are kept, so a
                                    // record equal to it is not resent.
                                    foreach (HistoryEngItem hst in Serializer.DeserializeItems<HistoryEngItem>(fs, PrefixStyle.Base128, 0).ToList())
                                    {
                                        if (hst.Timestamp > lastOrderDate)
                                        {
                                            itemsToAdd.Add(hst);
                                        }
                                    }
                                    // When nothing is newer, the file is skipped. The continue
                                    // still runs the finally block, which closes fs.
                                    if (itemsToAdd.Count == 0)
                                        continue;
                                    else
                                    {
                                        // Records are written back with the same Base128 length
                                        // prefix, so the side file has the same layout as the
                                        // source. Append mode adds to whatever that path already
                                        // holds.
                                        using (FileStream fsTemp = new FileStream(localPathRed, FileMode.Append, FileAccess.Write))
                                        {
                                            foreach (var item in itemsToAdd)
                                                Serializer.SerializeWithLengthPrefix(fsTemp, item, PrefixStyle.Base128);
                                        }
                                        // The source stream is swapped for the side file, so the
                                        // chunked upload below sends only the filtered records.
                                        fs.Close();
                                        fs.Dispose();
                                        fs = new FileStream(localPathRed, FileMode.Open, FileAccess.Read);
                                    }
                                }
                                // Only the bare file name is sent, not the local folder path.
                                string fileName = Path.GetFileName(file.FullName);

                                // Splits the stream into whole 16384-byte chunks plus a remainder.
                                // For example, 40000 bytes gives times 2 and rem 7232, so there
                                // are three uploads of 16384, 16384 and 7232 bytes. A length that
                                // is an exact multiple still ends with one empty-array upload, and
                                // an empty file sends only that one.
                                long times = fs.Length / 16384L;
                                long rem = fs.Length % 16384L;

                                for (int i = 0; i < times; i++)
                                {
                                    byte[] bytes = new byte[16384];
                                    fs.Read(bytes, 0, 16384);
                                    Client.UploadHistoryFile(_proj.ProjectName, fileName, bytes);
                                }

                                byte[] remBytes = new byte[rem];
                                fs.Read(remBytes, 0, (int)rem);
                                Client.UploadHistoryFile(_proj.ProjectName, fileName, remBytes);
                            }
                            catch { }
                            finally
                            {
                                // Closing here also covers the skip and failure paths, and it must
                                // happen before the side file is deleted, since fs may be open on
                                // it.
                                if (fs != null)
                                {
                                    fs.Close();
                                    fs.Dispose();
                                    fs = null;
                                }

                                if (File.Exists(localPathRed))
                                {
                                    File.Delete(localPathRed);
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            #endregion
            #region RedundantToLocal
            else
            {
                // Download direction: nothing is read locally; the other server is asked for the
                // records it holds past each local cutoff.
                RuntimeLogger.Log(MessageSeverity.normal, RuntimeSource.ServicesIntegration, StringTable.Redundancy_HistorySynchro_R_M);

                //carico da redundant i dati che hanno piu date successive alla data ultimo ordinamento dei file locali
                if (dic.Count > 0)
                {
                    // The handler is registered before the request is made, so it is in place when
                    // Client reports the returned records.
                    Client.RegisterOnProcessHistItemRedundancyEvent(new MasterListenerClientHelper.OnProcessHistItemRedundancyHandler(ProcessDownloadHistoryRedundancy));
                    // dic carries the local cutoff per tag, which the other server compares
                    // against to pick the records it returns.
                    Client.DownloadHistoryFiles(dic);
                }
            }
            #endregion

            }
            finally
            {
            // The mutex was acquired at the top for both directions, so it is released here on
            // every path, including one that throws.
            if (mtx != null)
            {
                mtx.ReleaseMutex();
                mtx = null;
            }
            }
            // Logged after the mutex has been released, in both directions.
            RuntimeLogger.Log(MessageSeverity.normal, RuntimeSource.ServicesIntegration, StringTable.Redundancy_HistorySynchronized);
        }
        /// <summary>
        /// Merges records returned by the other server: the per-tag arrays go to
        /// WriteDiscrepantItems, and then WriteFiles is called with null.
        /// </summary>
        private void ProcessDownloadHistoryRedundancy(Dictionary<string, HistoryItem[]> historyItems)
        {
            _historyEngine.Manager.WriteDiscrepantItems(historyItems);
            _historyEngine.Manager.WriteFiles(null);
        }
		
        #region EventHistory
        /// <summary>
        /// Same check as for history, but for .EV files anywhere under AlarmsPath.
        /// </summary>
        private bool ContainsEventsHistoryFiles()
        {
            string alarmsPath = Paths.AlarmsPath;

            if (!Directory.Exists(alarmsPath))
                return false;
            DirectoryInfo directory = new DirectoryInfo(alarmsPath);

            //leggo i file nella cartella
            return directory.GetFiles("*.EV", SearchOption.AllDirectories).ToList().Count() > 0;
        }
        /// <summary>
        /// Event counterpart of the history synchronization. Records are text lines parsed by
        /// EventEngItem.Deserialize, and the cutoff is compared with OrderTime.Ticks, so dic values
        /// are tick counts here. The mutex is taken only in the upload branch; in the download
        /// branch mtx stays null and the release at the end is skipped.
        /// </summary>
        private void SyncronizeEventsHistoryFiles(ProjectInfo _proj, Dictionary<string, long> dic, bool sendToRedudant)
        {
            Mutex mtx = null;
            #region LocalToRedundant
            if (sendToRedudant)
            {
                RuntimeLogger.Log(MessageSeverity.normal, RuntimeSource.AlarmsEngine, StringTable.Redundancy_EventHistorySynchro_M_R);

                //Creo il mutex
                bool isNewMtx;
                // Same mutex name as the history and alarm synchronizations, so an event upload
                // waits for either of those to finish.
                mtx = new Mutex(true, "MUTEX_KEYFILE", out isNewMtx);
                if (isNewMtx == false)
                {
                    mtx.WaitOne();
                }

                if (Directory.Exists(Paths.AlarmsPath))
                {
                    try
                    {
                        string alarmsPath = Paths.AlarmsPath;
                        DirectoryInfo directory = new DirectoryInfo(alarmsPath);

                        //leggo i file nella cartella
                        foreach (FileInfo file in directory.GetFiles("*.EV", SearchOption.AllDirectories).ToList())
                        {
                            //apro il file
                            FileStream fs = file.Open(FileMode.Open, FileAccess.Read);

                            // Same key rule as for history: text before the first underscore, or
                            // the full name with its extension.
                            string tagName = file.Name;
                            if (tagName.Contains("_"))
                            {
                                tagName = tagName.Split('_')[0];
                            }

                            string localPathRed = file.FullName + "_red";
                            try
                            {
                            long lastOrderDate;
                            if (dic != null && dic.TryGetValue(tagName, out lastOrderDate))
                            {
                                List<EventEngItem> itemsToAdd = new List<EventEngItem>();
                                
                                // Disposing the StreamReader also disposes fs. The later Close and
                                // Dispose calls on fs then have no further effect.
                                using (StreamReader sr = new StreamReader(fs))
                                {
                                    while (!sr.EndOfStream)
                                    {
                                        // Lines for which Deserialize returns null are dropped.
                                        var eventItem = EventEngItem.Deserialize(sr.ReadLine());
                                        if (eventItem != null)
                                        {
                                            // Strictly greater: an event whose OrderTime equals
                                            // the cutoff is not resent.
                                            if (eventItem.OrderTime.Ticks > lastOrderDate)
                                            {
                                                itemsToAdd.Add(eventItem);
                                            }
                                        }
                                    }
                                }
                                
                                // Skipping here still closes the stream in the finally block
                                // below.
                                if (itemsToAdd.Count == 0)
                                    continue;
                                else
                                {
                                    // The side file gets one serialized item per line.
                                    // StreamWriter with a path overwrites any file already there.
                                    using (StreamWriter sw = new StreamWriter(localPathRed))
                                    {
                                        foreach (var item in itemsToAdd)
                                            sw.WriteLine(item.Serialize());
                                    }
                                    fs.Close();
                                    fs.Dispose();
                                    fs = new FileStream(localPathRed, FileMode.Open, FileAccess.Read);
                                }
                            }
                            // Same chunking as for history: full 16384-byte pieces, then one
                            // remainder upload, which may be empty.
                            string fileName = Path.GetFileName(file.FullName);

                            long times = fs.Length / 16384L;
                            long rem = fs.Length % 16384L;

                            for (int i = 0; i < times; i++)
                            {
                                byte[] bytes = new byte[16384];
                                fs.Read(bytes, 0, 16384);
                                Client.UploadEventHistoryFile(_proj.ProjectName, fileName, bytes);
                            }

                            byte[] remBytes = new byte[rem];
                            fs.Read(remBytes, 0, (int)rem);
                            Client.UploadEventHistoryFile(_proj.ProjectName, fileName, remBytes);
                            // The stream must be closed before the side file is deleted, because
                            // fs is open on that file after the swap.
                            fs.Close();
                            fs.Dispose();
                            fs = null;

                            if (File.Exists(localPathRed))
                            {
                                File.Delete(localPathRed);
                            }
                            }
                            catch { }
                            finally
                            {
                                if (fs != null)
                                {
                                    fs.Close();
                                    fs.Dispose();
                                    fs = null;
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            #endregion
            #region RedundantToLocal
            else
            {
                // Download direction for events. No mutex is taken on this path.
                RuntimeLogger.Log(MessageSeverity.normal, RuntimeSource.ServicesIntegration, StringTable.Redundancy_EventHistorySynchro_R_M);

                //carico da redundant i dati che hanno piu date successive alla data ultimo ordinamento dei file locali
                if (dic.Count > 0)
                {
                    // The handler is registered before the download request, as in the history
                    // download.
                    Client.RegisterOnProcessEventItemRedundancyEvent(new MasterListenerClientHelper.OnProcessEventItemRedundancyHandler(ProcessDownloadEventRedundancy));
                    Client.DownloadEventFiles(dic);
                }
            }

            // mtx is non-null only when the upload branch created it.
            if (mtx != null)
            {
                mtx.ReleaseMutex();
                mtx = null;
            }
            #endregion

            RuntimeLogger.Log(MessageSeverity.normal, RuntimeSource.ServicesIntegration, StringTable.Redundancy_EventHistorySynchronized);
        }
        /// <summary>
        /// Hands the event records returned by the other server to the events manager.
        /// </summary>
        private void ProcessDownloadEventRedundancy(List<EventEngItem> eventItems)
        {
            _alarmEngine.EventsManager.WriteDiscrepantItems(eventItems);
        }
        #endregion

        #region AlarmHistory
        /// <summary>
        /// The do/while(false) acts as a block that can be left early. A missing AlarmsPath breaks
        /// out to the final return false; otherwise the result of the recursive .ALR search is
        /// returned from inside the loop.
        /// </summary>
        private bool ContainsAlarmsHistoryFiles()
        {
            string historyPath = "";
            do
            {
                historyPath = Paths.AlarmsPath;

                if (!Directory.Exists(historyPath))
                    break;
                DirectoryInfo directory = new DirectoryInfo(historyPath);

                //leggo i file nella cartella
                return directory.GetFiles("*.ALR", SearchOption.AllDirectories).ToList().Count() > 0;

            } while (false);

            return false;
        }
        /// <summary>
        /// Alarm counterpart of the event synchronization. The mutex is taken only when uploading
        /// and only when AlarmsPath exists, and it is released in that block's finally even when an
        /// error is swallowed.
        /// </summary>
        private void SyncronizeAlarmHistoryFiles(ProjectInfo _proj, Dictionary<string, long> dic, bool sendToRedudant)
        {
            #region LocalToRedundant
            if (sendToRedudant)
            {
                RuntimeLogger.Log(MessageSeverity.normal, RuntimeSource.AlarmsEngine, StringTable.Redundancy_AlarmHistorySynchro_M_R);

                if (Directory.Exists(Paths.AlarmsPath))
                {
                    Mutex mtx;
                    bool isNewMtx;
                    mtx = new Mutex(true, "MUTEX_KEYFILE", out isNewMtx);
                    if (isNewMtx == false)
                    {
                        mtx.WaitOne();
                    }

                    try
                    {
                        DirectoryInfo directory = new DirectoryInfo(Paths.AlarmsPath);

                        foreach (FileInfo file in directory.GetFiles("*.ALR", SearchOption.AllDirectories).ToList())
                        {
                            // Each file is opened before its key is worked out; the finally block
                            // below closes it on every path.
                            FileStream fs = file.Open(FileMode.Open, FileAccess.Read);

                            //ricavo il tagname da utilizzare
                            string tagName = file.Name;
                            if (tagName.Contains("_"))
                            {
                                tagName = tagName.Split('_')[0];
                            }

                            string localPathRed = file.FullName + "_red";
                            try
                            {
                            long lastOrderDate;
                            if (dic != null && dic.TryGetValue(tagName, out lastOrderDate))
                            {
                                //dallo streem raccatto i soli item da modificare/aggiungere
                                List<AlarmEngItem> itemsToAdd = new List<AlarmEngItem>();
                                using (StreamReader sr = new StreamReader(fs))
                                {
                                    while (!sr.EndOfStream)
                                    {
                                        var alarmItem = AlarmEngItem.Deserialize(sr.ReadLine());
                                        // Besides unparseable lines, items with no TagName are
                                        // also dropped.
                                        if (alarmItem != null && !string.IsNullOrEmpty(alarmItem.TagName))
                                        {
                                            // Only alarms ordered strictly after the cutoff ticks
                                            // are kept for upload.
                                            if (alarmItem.OrderTime.Ticks > lastOrderDate)
                                            {
                                                itemsToAdd.Add(alarmItem);
                                            }
                                        }
                                    }
                                }

                                // Skipping a file with no newer alarms still closes fs in the
                                // finally block; no side file exists in that case.
                                if (itemsToAdd.Count == 0)
                                    continue;
                                else
                                {
                                    using (StreamWriter sw = new StreamWriter(localPathRed))
                                    {
                                        foreach (var item in itemsToAdd)
                                            sw.WriteLine(item.Serialize());
                                    }
                                    fs.Close();
                                    fs.Dispose();
                                    // From here on, the upload reads the filtered side file
                                    // instead of the original .ALR file.
                                    fs = new FileStream(localPathRed, FileMode.Open, FileAccess.Read);
                                }
                            }

                            string fileName = Path.GetFileName(file.FullName);

                            // Same 16384-byte chunking and final remainder upload as the other
                            // file kinds.
                            long times = fs.Length / 16384L;
                            long rem = fs.Length % 16384L;

                            for (int i = 0; i < times; i++)
                            {
                                byte[] bytes = new byte[16384];
                                fs.Read(bytes, 0, 16384);
                                Client.UploadAlarmHistoryFile(_proj.ProjectName, fileName, bytes);
                            }

                            byte[] remBytes = new byte[rem];
                            fs.Read(remBytes, 0, (int)rem);
                            Client.UploadAlarmHistoryFile(_proj.ProjectName, fileName, remBytes);

                            //chiudo lo stream
                            fs.Close();
                            // Closed before the delete, because fs may be open on the side file.
                            fs.Dispose();
                            fs = null;

                            //dopo che ho terminato cancello il file locale redundant
                            if (File.Exists(localPathRed))
                            {
                                File.Delete(localPathRed);
                            }
                            }
                            catch { }
                            finally
                            {
                                if (fs != null)
                                {
                                    fs.Close();
                                    fs.Dispose();
                                    fs = null;
                                }
                            }
                        }
                    }
                    catch { }
                    finally
                    {
                        // Runs on every path through the block, so a swallowed upload error still
                        // releases the mutex.
                        mtx.ReleaseMutex();
                        mtx = null;
                    }
                }
            }
            #endregion
            #region RedundantToLocal
            else
            {
                // Download direction for alarms, which runs without the mutex.
                RuntimeLogger.Log(MessageSeverity.normal, RuntimeSource.ServicesIntegration, StringTable.Redundancy_AlarmHistorySynchro_R_M);

                //carico da redundant i dati che hanno piu date successive alla data ultimo ordinamento dei file locali
                if (dic.Count > 0)
                {
                    // The handler is registered before the download request, so the returned alarm
                    // records reach ProcessDownloadAlarmRedundancy.
                    Client.RegisterOnProcessAlarmItemRedundancyEvent(new MasterListenerClientHelper.OnProcessAlarmItemRedundancyHandler(ProcessDownloadAlarmRedundancy));
                    Client.DownloadAlarmFiles(dic);
                }
            }
            #endregion

            RuntimeLogger.Log(MessageSeverity.normal, RuntimeSource.ServicesIntegration, StringTable.Redundancy_AlarmHistorySynchronized);
        }
        /// <summary>
        /// Hands the per-tag alarm arrays returned by the other server to the alarm manager.
        /// </summary>
        private void ProcessDownloadAlarmRedundancy(Dictionary<string, AlarmEngItem[]> alarmsItems)
        {
            _alarmEngine.AlarmManager.WriteDiscrepantItems(alarmsItems);
        }
        #endregion

        #region RecipeFiles
        /// <summary>
        /// paths lists recipe files by full path. A null or empty list returns before any logging
        /// or mutex work. MUTEX_RECIPE is a different name from MUTEX_KEYFILE, so a recipe
        /// synchronization waits only for other recipe synchronizations.
        /// </summary>
        private void SyncronizeRecipeFiles(ProjectInfo _proj, List<string> paths, bool sendToRedundant)
        {
            if (paths == null || paths.Count == 0)
                return;
            RuntimeLogger.Log(MessageSeverity.normal, RuntimeSource.ServicesIntegration, StringTable.Redundancy_HistorySynchro_M_R);

            //Creo il mutex
            Mutex mtx;
            bool isNewMtx;
            mtx = new Mutex(true, "MUTEX_RECIPE", out isNewMtx);
            if (isNewMtx == false)
            {
                mtx.WaitOne();
            }
            try
            {

            #region LocalToRedundant
            if (sendToRedundant)
            {
                RuntimeLogger.Log(MessageSeverity.normal, RuntimeSource.RecipeEngine, StringTable.Redundancy_RecipeSynchro_M_R);

                foreach (string path in paths)
                {
                    // Paths that do not exist are skipped without notice.
                    if (File.Exists(path))
                    {
                        // The using block disposes the stream even though the inner catch swallows
                        // upload errors.
                        using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                        {
                            try
                            {
                                long times = fs.Length / 16384L;
                                long rem = fs.Length % 16384L;

                                for (int i = 0; i < times; i++)
                                {
                                    byte[] bytes = new byte[16384];
                                    fs.Read(bytes, 0, 16384);
                                    // The full local path is passed as the name, whereas history,
                                    // event and alarm uploads send only the file name.
                                    Client.UploadRecipeFile(_proj.ProjectName, path, bytes);
                                }

                                // As elsewhere, the remainder upload is always made, so a file
                                // whose length is a multiple of 16384 ends with an empty array.
                                byte[] remBytes = new byte[rem];
                                fs.Read(remBytes, 0, (int)rem);
                                Client.UploadRecipeFile(_proj.ProjectName, path, remBytes);
                            }
                            catch { }
                        }
                    }
                }
            }
            #endregion
            #region RedundantToLocal
            else
            {
                RuntimeLogger.Log(MessageSeverity.normal, RuntimeSource.RecipeEngine, StringTable.Redundancy_RecipeSynchro_R_M);
                // The download asks for the same list of paths; nothing is filtered by date for
                // recipes.
                Client.DownloadRecipeFiles(paths);
            }
            #endregion
            
            RuntimeLogger.Log(MessageSeverity.normal, RuntimeSource.ServicesIntegration, StringTable.Redundancy_HistorySynchronized);

            }
            finally
            {
            if (mtx != null)
            {
                // Inside finally, so the recipe mutex is released even if an upload or download
                // call throws.
                mtx.ReleaseMutex();
                mtx = null;
            }
            }

            // Logged once the recipe mutex has been released, in both directions.
            RuntimeLogger.Log(MessageSeverity.normal, RuntimeSource.RecipeEngine, StringTable.Redundancy_RecipeSynchronized);
        }
        #endregion
    }
}
