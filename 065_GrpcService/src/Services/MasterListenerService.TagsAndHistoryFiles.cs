/*
 * Serves the gRPC calls that one server of a redundant pair makes on the other. The calls cover
 * the project settings file, the platform, status and version queries, and tag values: single
 * updates, a full snapshot out, and a bulk snapshot in. They also cover changes to dynamic tag
 * vectors and the transfer of history files. The handlers share the static state in
 * RedundancyHelper (MasterInfo, ServerStatus, HasHFFileToProcess, RedundancyProjectsPath) and the
 * runtime tags reached through TagManager. The snapshot built by SendTagValues is a map from tag
 * name to key/value strings, which is the same shape ProcessTagValues unpacks and applies. Every
 * handler that opens a caller-supplied file path first checks it against a root folder with
 * IsPathUnder.
 */
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using DatabaseEditor;
using Google.Protobuf;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace GrpcService.Services
{
    
    public partial class MasterListenerService : MasterListener.MasterListenerBase
    {
        
        /// <summary>
        /// Takes the monitor on the current shared MasterInfo object and clears the shared
        /// reference while holding it, then releases the lock. The object is copied to a local
        /// first because the static field becomes null before Exit runs.
        /// </summary>
        private void EnterAndLeaveTest()
        {
            Kernel.ProjectInfo.MasterInfo masterInfo = null;
            // Monitor.Enter sets this to true only once the lock is really held, so the finally
            // block exits only a monitor that was entered.
            bool lockTaken = false;
            try
            {
                // When MasterInfo is null there is nothing to lock or clear, and the method
                // returns without touching the shared state.
                if (RedundancyHelper.MasterInfo != null)
                {
                    masterInfo = RedundancyHelper.MasterInfo;
                    System.Threading.Monitor.Enter(masterInfo, ref lockTaken);
                    RedundancyHelper.MasterInfo = null;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(masterInfo);
                }
            }
            return;
        }
        /// <summary>
        /// Replaces the local project settings file with the bytes sent by the peer and then
        /// reloads the settings from that file.
        /// </summary>
        public override Task<SendProjectSettingsReply> SendProjectSettings(SendProjectSettingsRequest request, Grpc.Core.ServerCallContext context)
        {
            byte[] projectSettingsBytes = request.File.ToByteArray();

            // FileMode.Create truncates an existing file, so the result is exactly the received
            // bytes and nothing remains of a longer previous file.
            using (FileStream fs = new(ProjectSettingsHandler.ProjectSettingsPath, FileMode.Create, FileAccess.Write))
            {
                fs.Write(projectSettingsBytes, 0, projectSettingsBytes.Length);
            }

            // Must run after the using block has closed the stream, so that the reload reads the
            // complete, flushed file.
            ProjectSettingsHandler.initProjectSettings(ProjectSettingsHandler.ProjectSettingsPath);

            return Task.FromResult(new SendProjectSettingsReply());
        }

        /// <summary>
        /// Returns the raw bytes of the project settings file. A missing file yields an empty
        /// ByteString rather than an error, and the caller has to treat zero length as "no
        /// settings".
        /// </summary>
        public override Task<GetProjectSettingsReply> GetProjectSettings(GetProjectSettingsRequest request, Grpc.Core.ServerCallContext context)
        {
            byte[] projectSettingsBytes = Array.Empty<byte>();
            if (File.Exists(ProjectSettingsHandler.ProjectSettingsPath))
            {
                projectSettingsBytes = File.ReadAllBytes(ProjectSettingsHandler.ProjectSettingsPath);
            }
            return Task.FromResult(new GetProjectSettingsReply { File = ByteString.CopyFrom(projectSettingsBytes) });
        }


        public override Task<IsRedundancyServerLinuxReply> IsRedundancyServerLinux(IsRedundancyServerLinuxRequest request, Grpc.Core.ServerCallContext context)
        {
            // Reports whether this server runs on Linux, so the peer can choose path and case
            // rules that fit this side.
            bool isLinux = CrossPlataformHelper.IsRuntimeLinux(false);
            return Task.FromResult(new IsRedundancyServerLinuxReply { Ret = isLinux });
        }

        public override Task<ServerStatusReply> ServerStatus(ServerStatusRequest request, Grpc.Core.ServerCallContext context)
        {
            // The status enum goes over the wire as its integer value, so both servers must agree
            // on the numbering of StatusOfServer.
            return Task.FromResult(new ServerStatusReply { ServerStatus = (int)RedundancyHelper.ServerStatus });
        }

        public override Task<GetServerVersionReply> GetServerVersion(GetServerVersionRequest request, Grpc.Core.ServerCallContext context)
        {
            return Task.FromResult(new GetServerVersionReply() { Version = ConfigSuite.Configuration.Version.JalleTixVersion });

        }
        /// <summary>
        /// Applies one property value pushed by the peer to the matching local runtime tag and, for
        /// the VALUE property, also copies the peer's timestamp.
        /// </summary>
        public override Task<SynchronizeTagValueReply> SynchronizeTagValue(SynchronizeTagValueRequest request, Grpc.Core.ServerCallContext context)
        {
            string tagName = request.TagName;
            byte tagPropIndex = 0;
            // TryParse sets tagPropIndex to 0 when it fails, so a PropIndex outside 0..255 (for
            // example 300) is applied to property index 0.
            byte.TryParse(request.PropIndex.ToString(), out tagPropIndex);
            string newValue = request.NewValue;
            // The protobuf Timestamp is UTC; converting it to local time keeps it consistent with
            // locally written timestamps.
            DateTime dt = request.Timestamp.ToDateTime().ToLocalTime();
            string tagNameFormat = tagName;
            if (tagName.Contains('/'))
            {
                // Only the text after the last '/' is used for the lookup, so "Area/Line1/Tank1"
                // is looked up as "Tank1".
                tagNameFormat = tagName.Substring(tagName.LastIndexOf('/') + 1);

            }
            ITag runtimeTag = TagManager.GetRuntimeTagFromTagName(tagNameFormat) as ITag;
            if (runtimeTag != null)
            {
                ITagProperty tagProperty = runtimeTag.GetProperty(tagPropIndex);
                if (tagProperty != null)
                {
                    // Float values are rewritten to the decimal separator of the current culture
                    // before they are set, because the two servers may run with different
                    // cultures.
                    if (tagProperty.Type == Kernel.Tag.EnumTagType.Float)
                    {
                        string separatorToApply = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                        // Example: the peer sends "12,5" and this culture uses "."; the value
                        // becomes "12.5". With a "," culture, "12.5" becomes "12,5". Other
                        // separators leave the text as it is.
                        if (separatorToApply == ".")
                        {
                            if (newValue.Contains(","))
                            {
                                newValue = newValue.Replace(",", ".");
                            }
                        }
                        else if (separatorToApply == ",")
                        {
                            if (newValue.Contains("."))
                            {
                                newValue = newValue.Replace(".", ",");
                            }
                        }
                    }

                    tagProperty.SetValueFromRedundantServer(newValue);
                }

                // This check runs even when GetProperty returned null, and the name compare is
                // case-insensitive, so "Value" and "VALUE" both match.
                if (runtimeTag.GetPropertyName(tagPropIndex).ToUpper() == "VALUE")
                {
                    //Update Timestamp Property.
                    runtimeTag.Timestamp.Value = (object)dt;
                }
            }




            return Task.FromResult(new SynchronizeTagValueReply() { });
        }

        /// <summary>
        /// Builds a snapshot of every tag except those owned by the SystemTags manager. For each
        /// tag it collects the alarm state and time fields as keys such as "HI.STATE", followed by
        /// every reflected property and its string value.
        /// </summary>
        public override Task<SendTagValuesReply> SendTagValues(SendTagValuesRequest request, Grpc.Core.ServerCallContext context)
        {


            Dictionary<string, ListKvpStringString> tagValues = new Dictionary<string, ListKvpStringString>();



            // Each tag is handled inside its own try block, so a tag that throws is left out of
            // the reply and the loop goes on with the next one.
            IList<ITag> tagsWithFileGuiSave = TagManager.RetrieveAllTags(true);
            foreach (var tagItem in tagsWithFileGuiSave)
            {
                try
                {
                    string nameFormatted = (string)tagItem.Name.Value;
                    if (nameFormatted.Contains('/'))
                    {
                        nameFormatted = nameFormatted.Substring(nameFormatted.LastIndexOf('/') + 1);
                    }

                    TagManager tagManager = TagManager.GetManagerFromTagName(nameFormatted);
                    // Tags whose manager is named SystemTags (compared case-insensitively) are not
                    // sent to the peer.
                    if (tagManager != null && tagManager.Name.ToUpper() == "SystemTags".ToUpper())
                    {
                        continue;
                    }

                    ListKvpStringString listInfoAlarm = new ListKvpStringString();
                    ObjectReflector objectReflector = new ObjectReflector(tagItem);
                    List<string> ListProperty = objectReflector.GetPropertyNames();



                    //Numerical   //Float   //Digital   //String
                    if (tagItem is ITagNumeric tagNumeric)
                    {
                        //LOLO
                        List<KvpStringString> loloListKvp = GetInfoAlarm(tagNumeric, "LOLO");
                        if (loloListKvp != null)
                        {
                            listInfoAlarm.List.AddRange(loloListKvp);
                        }

                        //LO
                        List<KvpStringString> loListKvp = GetInfoAlarm(tagNumeric, "LO");
                        if (loListKvp != null)
                        {
                            listInfoAlarm.List.AddRange(loListKvp);
                        }

                        //HI
                        List<KvpStringString> hiListKvp = GetInfoAlarm(tagNumeric, "HI");
                        if (hiListKvp != null)
                        {
                            listInfoAlarm.List.AddRange(hiListKvp);
                        }

                        //HIHI
                        List<KvpStringString> hihiListKvp = GetInfoAlarm(tagNumeric, "HIHI");
                        if (hihiListKvp != null)
                        {
                            listInfoAlarm.List.AddRange(hihiListKvp);
                        }

                        //DEVIATION
                        List<KvpStringString> devListKvp = GetInfoAlarm(tagNumeric, "DEVIATION");
                        if (devListKvp != null)
                        {
                            listInfoAlarm.List.AddRange(devListKvp);
                        }

                        //FREEZE
                        List<KvpStringString> freezeListKvp = GetInfoAlarm(tagNumeric, "FREEZE");
                        if (freezeListKvp != null)
                        {
                            listInfoAlarm.List.AddRange(freezeListKvp);
                        }

                        //WATCHDOG
                        List<KvpStringString> watchdogListKvp = GetInfoAlarm(tagNumeric, "WATCHDOG");
                        if (watchdogListKvp != null)
                        {
                            listInfoAlarm.List.AddRange(watchdogListKvp);
                        }

                    }
                    else if (tagItem is ITagBool tagBool)
                    {
                        List<KvpStringString> trueListKvp = GetInfoAlarm(tagBool, "TRUE");
                        if (trueListKvp != null)
                        {
                            listInfoAlarm.List.AddRange(trueListKvp);
                        }

                        List<KvpStringString> falseListKvp = GetInfoAlarm(tagBool, "FALSE");
                        if (falseListKvp != null)
                        {
                            listInfoAlarm.List.AddRange(falseListKvp);
                        }
                    }


                    // Property names come from reflection over the tag object; names the tag
                    // cannot resolve to an index (index below 0), or whose property is null, are
                    // skipped.
                    foreach (var prop in ListProperty)
                    {
                        int propIndex = tagItem.GetPropertyIndex(prop);
                        if (propIndex >= 0)
                        {

                            ITagProperty tagProperty = tagItem.GetProperty(propIndex);
                            if (tagProperty != null)
                            {
                                object tagPropertyObject = tagProperty.Value;
                                KvpStringString kvpStringString = new()
                                {
                                    Key = prop,
                                    Value = Convert.ToString(tagPropertyObject)
                                };
                                // Values are turned into text with Convert.ToString, which uses
                                // the current culture. Float text may therefore carry this
                                // server's decimal separator, which the receiver rewrites.
                                listInfoAlarm.List.Add(kvpStringString);
                            }
                        }
                    }

                    // The key is the full tag name, with no path stripped. If the name is already
                    // in the dictionary, Add throws and the catch below drops that tag.
                    tagValues.Add((string)tagItem.Name.Value, listInfoAlarm);
                }
                catch
                {

                }
            }

            return Task.FromResult(new SendTagValuesReply() { TagValues = { tagValues } });
        }

        /// <summary>
        /// Returns the alarm fields of one alarm group as key/value strings. Keys are the
        /// upper-cased group name plus ".STATE", ".STARTTIME", ".RETURNTIME" or ".ACKTIME". The
        /// list is empty for an empty name, an unknown group or a tag that is neither numeric nor
        /// boolean, and it is never null.
        /// </summary>
        private List<KvpStringString> GetInfoAlarm(ITag tagNumeric, string propName)
        {
            List<KvpStringString> listKvp = new List<KvpStringString>();
            if (!string.IsNullOrEmpty(propName))
            {
                ITagProperty alarmStateProperty = null;
                ITagProperty alarmStartTimeProperty = null;
                ITagProperty alarmReturnTimeProperty = null;
                ITagProperty alarmAckTimeProperty = null;
                if (tagNumeric is ITagNumeric tagNum)
                {
                    // Numeric group names are upper-cased first, so "hi" selects the same alarm as
                    // "HI".
                    switch (propName.ToUpper())
                    {
                        case "LOLO":
                            {
                                alarmStateProperty = tagNum.LimitAlarmLoLo.AlarmState;
                                alarmStartTimeProperty = tagNum.LimitAlarmLoLo.StartTime;
                                alarmReturnTimeProperty = tagNum.LimitAlarmLoLo.ReturnTime;
                                alarmAckTimeProperty = tagNum.LimitAlarmLoLo.AckTime;
                                break;
                            }
                        case "LO":
                            {
                                alarmStateProperty = tagNum.LimitAlarmLo.AlarmState;
                                alarmStartTimeProperty = tagNum.LimitAlarmLo.StartTime;
                                alarmReturnTimeProperty = tagNum.LimitAlarmLo.ReturnTime;
                                alarmAckTimeProperty = tagNum.LimitAlarmLo.AckTime;
                                break;
                            }
                        case "HI":
                            {
                                alarmStateProperty = tagNum.LimitAlarmHi.AlarmState;
                                alarmStartTimeProperty = tagNum.LimitAlarmHi.StartTime;
                                alarmReturnTimeProperty = tagNum.LimitAlarmHi.ReturnTime;
                                alarmAckTimeProperty = tagNum.LimitAlarmHi.AckTime;
                                break;
                            }
                        case "HIHI":
                            {
                                alarmStateProperty = tagNum.LimitAlarmHiHi.AlarmState;
                                alarmStartTimeProperty = tagNum.LimitAlarmHiHi.StartTime;
                                alarmReturnTimeProperty = tagNum.LimitAlarmHiHi.ReturnTime;
                                alarmAckTimeProperty = tagNum.LimitAlarmHiHi.AckTime;
                                break;
                            }
                        case "DEVIATION":
                            {
                                alarmStateProperty = tagNum.DeviationAlarm.AlarmState;
                                alarmStartTimeProperty = tagNum.DeviationAlarm.StartTime;
                                alarmReturnTimeProperty = tagNum.DeviationAlarm.ReturnTime;
                                alarmAckTimeProperty = tagNum.DeviationAlarm.AckTime;
                                break;
                            }
                        case "FREEZE":
                            {
                                alarmStateProperty = tagNum.FreezeAlarm.AlarmState;
                                alarmStartTimeProperty = tagNum.FreezeAlarm.StartTime;
                                alarmReturnTimeProperty = tagNum.FreezeAlarm.ReturnTime;
                                alarmAckTimeProperty = tagNum.FreezeAlarm.AckTime;
                                break;
                            }
                        case "WATCHDOG":
                            {
                                alarmStateProperty = tagNum.WatchDogAlarm.AlarmState;
                                alarmStartTimeProperty = tagNum.WatchDogAlarm.StartTime;
                                alarmReturnTimeProperty = tagNum.WatchDogAlarm.ReturnTime;
                                alarmAckTimeProperty = tagNum.WatchDogAlarm.AckTime;
                                break;
                            }

                    }
                }
                else if (tagNumeric is ITagBool tagBool)
                {
                    // Boolean group names are matched exactly, with no upper-casing, so only
                    // "TRUE" and "FALSE" select an alarm here.
                    switch (propName)
                    {
                        case "TRUE":
                            {
                                alarmStateProperty = tagBool.BooleanAlarm.AlarmState;
                                alarmStartTimeProperty = tagBool.BooleanAlarm.StartTime;
                                alarmReturnTimeProperty = tagBool.BooleanAlarm.ReturnTime;
                                alarmAckTimeProperty = tagBool.BooleanAlarm.AckTime;
                                break;
                            }
                        case "FALSE":
                            {
                                alarmStateProperty = tagBool.BooleanAlarmFalse.AlarmState;
                                alarmStartTimeProperty = tagBool.BooleanAlarmFalse.StartTime;
                                alarmReturnTimeProperty = tagBool.BooleanAlarmFalse.ReturnTime;
                                alarmAckTimeProperty = tagBool.BooleanAlarmFalse.AckTime;
                                break;
                            }
                    }
                }

                if (alarmStateProperty != null)
                {
                    // The value is the string form of the property object itself, as produced by
                    // Convert.ToString, and the key is built from the upper-cased group name, for
                    // example "LOLO.STATE".
                    listKvp.Add(new KvpStringString() { Key = propName.ToUpper() + ".STATE", Value = Convert.ToString(alarmStateProperty) });
                }
                if (alarmStartTimeProperty != null)
                {
                    listKvp.Add(new KvpStringString() { Key = propName.ToUpper() + ".STARTTIME", Value = Convert.ToString(alarmStartTimeProperty) });
                }
                if (alarmReturnTimeProperty != null)
                {
                    listKvp.Add(new KvpStringString() { Key = propName.ToUpper() + ".RETURNTIME", Value = Convert.ToString(alarmReturnTimeProperty) });
                }
                if (alarmAckTimeProperty != null)
                {
                    listKvp.Add(new KvpStringString() { Key = propName.ToUpper() + ".ACKTIME", Value = Convert.ToString(alarmAckTimeProperty) });
                }
            }
            return listKvp;
        }

        /// <summary>
        /// Applies a full tag snapshot from the peer and then marks this server as the slave in the
        /// redundancy pair.
        /// </summary>
        public override Task<ProcessTagValuesReply> ProcessTagValues(ProcessTagValuesRequest request, Grpc.Core.ServerCallContext context)
        {

            // The request is first copied into plain dictionaries. A repeated property key inside
            // one tag makes Add throw here, which fails the call before any tag has been changed.
            Dictionary<string, Dictionary<string, string>> tagValuesProcess = new Dictionary<string, Dictionary<string, string>>();

            foreach (var tagValues in request.TagValues)
            {
                Dictionary<string, string> listKvp = new Dictionary<string, string>();
                foreach (var kvpStringString in tagValues.Value.List)
                {
                    listKvp.Add(kvpStringString.Key, kvpStringString.Value);
                }
                tagValuesProcess.Add(tagValues.Key, listKvp);
            }

            foreach (var tagValues in tagValuesProcess)
            {
                // If the name has no '/', LastIndexOf gives -1 and Substring(0) keeps the whole
                // name; otherwise "Area/Tank1" becomes "Tank1".
                string tagName = tagValues.Key.Substring(tagValues.Key.LastIndexOf('/') + 1);
                ITag runtimeTag = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;
                // Tag names from the snapshot that have no local runtime tag are skipped without
                // error.
                if (runtimeTag != null)
                {
                    foreach (var propValues in tagValues.Value)
                    {
                        ITagProperty tagProperty = runtimeTag.GetProperty(runtimeTag.GetPropertyIndex(propValues.Key));
                        string value = propValues.Value;
                        // Same separator rewriting as in SynchronizeTagValue: with a "," culture,
                        // "3.75" becomes "3,75" before it is applied.
                        if (tagProperty.Type == Kernel.Tag.EnumTagType.Float)
                        {
                            string separatorToApply = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                            if (separatorToApply == ".")
                            {
                                if (value.Contains(","))
                                {
                                    value = value.Replace(",", ".");
                                }
                            }
                            else if (separatorToApply == ",")
                            {
                                if (value.Contains("."))
                                {
                                    value = value.Replace(".", ",");
                                }
                            }
                        }

                        tagProperty.SetValueFromRedundantServer(value);
                    }
                }
            }

            // The status changes and the stand-by listeners are notified only after every value
            // has been applied. Listeners therefore see the tags already synchronized.
            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.SLAVE_IN_REDUNDANCY;
            NotifyStandByListeners();
            return Task.FromResult(new ProcessTagValuesReply() { });
        }

        /// <summary>
        /// Applies a dynamic-vector addition sent by the peer. The property map is converted from
        /// its protobuf form into name/object pairs first.
        /// </summary>
        public override Task<AddDynamicTagToRedundantReply> AddDynamicTagToRedundant(AddDynamicTagToRedundantRequest request, Grpc.Core.ServerCallContext context)
        {
            Dictionary<string, object> keyValuePairs = ConvertProtobuf.ConvertToDicStringObject(request.Properties);

            // Synchronization back to the redundant server and tag events are turned off for this
            // local copy of the change. All flags are passed by name.
            TagManager.AddTagToDynamicVector(request.VectorName, keyValuePairs,
                synchronizeWithRedundantServer: false,
                triggerTagEvent: false, 
                canOverrideTagFunctions: true,
                overrideClassTagChangedEvents: false);

            return Task.FromResult(new AddDynamicTagToRedundantReply());
        }
        /// <summary>
        /// Clears the named dynamic vector on this server, with synchronization to the redundant
        /// server and tag events turned off.
        /// </summary>
        public override Task<ClearDynamicTagToRedundantReply> ClearDynamicTagToRedundant(ClearDynamicTagToRedundantRequest request, Grpc.Core.ServerCallContext context)
        {
            TagManager.ClearDynamicVector(request.VectorName,
                synchronizeWithRedundantServer: false,
                triggerTagEvent: false,
                canOverrideTagFunctions: true);

            return Task.FromResult(new ClearDynamicTagToRedundantReply());
        }
        /// <summary>
        /// Removes the entry at the requested index from the named dynamic vector, with
        /// synchronization to the redundant server turned off.
        /// </summary>
        public override Task<RemoveDynamicTagToRedundantReply> RemoveDynamicTagToRedundant(RemoveDynamicTagToRedundantRequest request, Grpc.Core.ServerCallContext context)
        {
            TagManager.RemoveTagFromDynamicVector(request.VectorName, request.Index,
                synchronizeWithRedundantServer: false,
                canOverrideTagFunctions: true,
                overrideClassTagChangedEvents: false);

            return Task.FromResult(new RemoveDynamicTagToRedundantReply());
        }


        /// <summary>
        /// Receives one piece of a history file and appends it to "&lt;name&gt;_redundancy" in the
        /// project's history folder. It reports whether the bytes were written.
        /// </summary>
        public override Task<UploadHistoryFileReply> UploadHistoryFile(UploadHistoryFileRequest request, Grpc.Core.ServerCallContext context)
        {
            bool ret = false;

            try
            {


                string directory = Paths.ProjectPath;
                if (!Directory.Exists(directory))
                {
                    // The project folder and its history subfolder are created when missing, so
                    // the first upload can land on a fresh install.
                    _ = Directory.CreateDirectory(directory);
                }

                string dirHistory = Path.Combine(directory, Paths.HistoryPath);
                if (!Directory.Exists(dirHistory))
                {
                    _ = Directory.CreateDirectory(dirHistory);
                }


                string filePath = "";
                // Only files whose extension is "HF" in any letter case are accepted; any other
                // name is answered with HasUploaded false.
                if (Path.GetExtension(request.FileName).ToUpper().Equals("." + "HF".ToUpper()))
                {

                    // Example: "Tank1.hf" is written as "Tank1.hf_redundancy". The suffix keeps
                    // the received data apart from a local file of the same name.
                    filePath = Path.Combine(dirHistory, request.FileName + "_redundancy");
                    // A name that resolves outside the history folder, such as one containing
                    // "..", is refused before any directory or file is created.
                    if (!IsPathUnder(filePath, dirHistory))
                    {
                        return Task.FromResult(new UploadHistoryFileReply { HasUploaded = false });
                    }

                    // FileName may contain subfolders, and these are created under the history
                    // folder as needed.
                    if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                    {
                        _ = Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    }

                    byte[] b = request.FileContent.ToByteArray();
                    // FileMode.Append creates the file when absent and otherwise adds to its end,
                    // so repeated calls for the same name join their pieces in the order they
                    // arrive.
                    FileStream fileStream = new(filePath, FileMode.Append);
                    fileStream.Write(b, 0, b.Length);
                    fileStream.Close();
                    fileStream.Dispose();
                    fileStream = null;
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            catch (Exception)
            {
                ret = false;

            }

            RedundancyHelper.HasHFFileToProcess = true;



            return Task.FromResult(new UploadHistoryFileReply { HasUploaded = ret });
        }

        /// <summary>
        /// Lists the history files of a project under the redundancy projects root and maps each
        /// full path to its size in bytes.
        /// </summary>
        public override Task<GetHistoryFilesNamesReply> GetHistoryFilesNames(GetHistoryFilesNamesRequest request, Grpc.Core.ServerCallContext context)
        {

            Dictionary<string, long> result = new Dictionary<string, long>();
            string projectDir = Path.Combine(RedundancyHelper.RedundancyProjectsPath, request.ProjectName);
            if (Directory.Exists(projectDir))
            {
                // The folder is fixed as "<RedundancyProjectsPath>/<ProjectName>/History". A
                // missing project or history folder gives an empty map.
                string historyDir = Path.Combine(projectDir, "History");
                if (Directory.Exists(historyDir))
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(historyDir);

                    // Both .HF files and .zip files are gathered from every subfolder, since
                    // AllDirectories makes the search recursive.
                    var fileInfos = directoryInfo
                        .GetFiles(searchPattern: "*.HF", searchOption: SearchOption.AllDirectories)
                        .ToList();

                    fileInfos.AddRange(directoryInfo.GetFiles("*.zip", SearchOption.AllDirectories));


                    foreach (FileInfo fileInfo in fileInfos)
                    {
                        // Keys are full paths, which is the form the download calls expect in
                        // request.Path.
                        result.Add(fileInfo.FullName, fileInfo.Length);
                    }
                }
            }
            return Task.FromResult(new GetHistoryFilesNamesReply() { HistoryFilesNames = { result } });
        }
        /// <summary>
        /// Sends one chunk of a file, starting at request.Position and request.BufferSize bytes
        /// long, as a single stream message. Reading a whole file this way takes repeated calls
        /// with an increasing Position.
        /// </summary>
        public override async Task DownloadParcialHistoryFilesStream(DownloadParcialHistoryFilesRequest request, Grpc.Core.IServerStreamWriter<DownloadParcialHistoryFilesReply> responseStream, Grpc.Core.ServerCallContext context)
        {

            // Paths outside the redundancy projects root are rejected with PermissionDenied before
            // the file is opened.
            if (!IsPathUnder(request.Path, RedundancyHelper.RedundancyProjectsPath))
            {
                throw new Grpc.Core.RpcException(new Grpc.Core.Status(Grpc.Core.StatusCode.PermissionDenied, "Requested path is not allowed."));
            }
            using (var fileStream = File.Open(request.Path, FileMode.Open, FileAccess.Read))
            {

                fileStream.Seek(request.Position, SeekOrigin.Begin);

                // Read one chunk from the file and write it to the response stream
                byte[] buffer = new byte[request.BufferSize];
                _ = await fileStream.ReadAsync(buffer, 0, request.BufferSize);
                await responseStream.WriteAsync(new DownloadParcialHistoryFilesReply() { Chunk = ByteString.CopyFrom(buffer, 0, request.BufferSize) });

            }
        }
        /// <summary>
        /// Streams a whole file under the redundancy projects root in chunks of up to 1,024,000
        /// bytes.
        /// </summary>
        public override async Task DownloadHistoryFilesStream(DownloadHistoryFilesRequest request, Grpc.Core.IServerStreamWriter<DownloadHistoryFilesReply> responseStream, Grpc.Core.ServerCallContext context)
        {
            if (!IsPathUnder(request.Path, RedundancyHelper.RedundancyProjectsPath))
            {
                throw new Grpc.Core.RpcException(new Grpc.Core.Status(Grpc.Core.StatusCode.PermissionDenied, "Requested path is not allowed."));
            }
            using FileStream fileStream = new FileStream(request.Path, FileMode.Open, FileAccess.Read);
            int bytesRead;
            // Example: a 2,500,000-byte file goes out as chunks of 1,024,000, 1,024,000 and
            // 452,000 bytes.
            byte[] buffer = new byte[1024000]; //bufferSize

            while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                // Each chunk is copied into an array of exactly bytesRead bytes, so the last
                // message carries no leftover bytes from the earlier read.
                byte[] b = new byte[bytesRead];
                Array.Copy(buffer, b, bytesRead);
                // Offset holds the length of this chunk rather than a position in the file; the
                // receiver gets a running position by adding these values up.
                await responseStream.WriteAsync(new DownloadHistoryFilesReply { Chunk = ByteString.CopyFrom(b), Offset = bytesRead });
            }
        }


        /// <summary>
        /// Tests whether path resolves to a location strictly inside root. Both are made absolute
        /// first, so relative parts and ".." segments are resolved before the compare.
        /// </summary>
        private static bool IsPathUnder(string path, string root)
        {
            // Trailing separators are trimmed and exactly one is added. Thus root "C:\Proj"
            // matches "C:\Proj\a.HF" but not "C:\Project2\a.HF", nor the root folder itself.
            string fullRoot = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // The compare is case-sensitive on Linux and ignores case elsewhere, following the
            // usual file system rules of each platform.
            StringComparison comparison = CrossPlataformHelper.IsRuntimeLinux(false) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            return Path.GetFullPath(path).StartsWith(fullRoot, comparison);
        }

        /// <summary>
        /// Returns the alarm, event and history entries, each collection filled by
        /// GetPrioritaryInfo for its own type.
        /// </summary>
        public override Task<GetProprietaryFilesInfoReply> GetProprietaryFilesInfo(GetProprietaryFilesInfoRequest request, Grpc.Core.ServerCallContext context)
        {
            return Task.FromResult(new GetProprietaryFilesInfoReply()
            {
                AlarmsItems = { GetPrioritaryInfo(PrioritaryTypesEnum.Alarm) },
                EventsItems = { GetPrioritaryInfo(PrioritaryTypesEnum.Event) },
                HistoryItems = { GetPrioritaryInfo(PrioritaryTypesEnum.History) },
            });
        }

    }

}
