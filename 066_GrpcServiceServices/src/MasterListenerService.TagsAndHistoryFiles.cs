/*
 * Serves the gRPC calls that keep a redundant server pair in step, working through the static
 * state in RedundancyHelper and the tag runtime in TagManager. One group moves whole files: the
 * project settings file is written and reloaded or read back, and history (HF) files are appended
 * on upload, listed with their sizes and streamed back in chunks. A second group mirrors tag data.
 * SendTagValues builds a map from tag name to key/value pairs, covering alarm fields and reflected
 * properties. ProcessTagValues accepts that same shape, applies every value, marks the server
 * Running and only then calls InvokeOnStandBy. The remaining calls report the platform, status and
 * version, and forward dynamic vector changes to TagManager.
 */
using ConfigSuite.Configuration;
using ConfigSuite.ProjectSettings;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Kernel;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.ProjectInfo;
using Kernel.Tag;
using Google.Protobuf;
using Grpc.Core;
using Enumerable = System.Linq.Enumerable;
using Path = System.IO.Path;
using File = System.IO.File;
using FileInfo = System.IO.FileInfo;
using FileMode = System.IO.FileMode;
using Directory = System.IO.Directory;
using DirectoryInfo = System.IO.DirectoryInfo;
using FileStream = System.IO.FileStream;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;

namespace GrpcService.Services
{
    /// <summary>
    /// MasterListenerService.
    /// </summary>
    public partial class MasterListenerService : MasterListener.MasterListenerBase
    {
        // Size of the chunks the history file downloads read and send, as the other streamed transfers use.
        private const int CHUNK_SIZE = 1024 * 16;

        /// <summary>
        /// Drops the shared RedundancyHelper.MasterInfo reference inside a lock on the instance
        /// being dropped, so other code holding a lock on that same object finishes first; any
        /// exception is swallowed and the field is left as it was.
        /// </summary>
        private void ClearMasterInfoRedundance()
        {
            try
            {
                // Locking on a null reference throws, so an already cleared field returns at once.
                if (RedundancyHelper.MasterInfo == null)
                {
                    return;
                }
                // The instance is copied to a local first, because the lock must be taken and
                // released on one object even though the field is set to null inside it.
                MasterInfo masterInfo = RedundancyHelper.MasterInfo;
                lock (masterInfo)
                {
                    RedundancyHelper.MasterInfo = null;
                }
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Servidor secundário envia mensagem com configurações do projeto
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<SendProjectSettingsReply> SendProjectSettings(SendProjectSettingsRequest request, ServerCallContext context)
        {
            // The whole settings file arrives in one message; FileMode.Create truncates any
            // existing file, so no bytes from a longer older version remain after the write.
            byte[] fileBytes = request.File.ToByteArray();
            using (FileStream fs = new(ProjectSettingsHandler.ProjectSettingsPath, FileMode.Create, System.IO.FileAccess.Write))
            {
                fs.Write(fileBytes, 0, fileBytes.Length);
            }
            // Reload happens only after the using block has closed the stream, so
            // initProjectSettings reads the fully written file and not a half-flushed one.
            ProjectSettingsHandler.initProjectSettings(ProjectSettingsHandler.ProjectSettingsPath);
            return Task.FromResult(new SendProjectSettingsReply());
        }
        
        /// <summary>
        /// Envia as configurações do projeto
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<GetProjectSettingsReply> GetProjectSettings(GetProjectSettingsRequest request, ServerCallContext context)
        {
            // When no settings file exists the reply carries an empty ByteString instead of an
            // error, so callers must treat zero bytes as "nothing to copy".
            var fileBytes = new byte[0];
            if (File.Exists(ProjectSettingsHandler.ProjectSettingsPath))
            {
                fileBytes = File.ReadAllBytes(ProjectSettingsHandler.ProjectSettingsPath);
            }
            return Task.FromResult(new GetProjectSettingsReply { File = ByteString.CopyFrom(fileBytes) });
        }

        /// <summary>
        /// Envia se servidor é linux ou não
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<IsRedundancyServerLinuxReply> IsRedundancyServerLinux(IsRedundancyServerLinuxRequest request, ServerCallContext context)
        {
            var isLinux = CrossPlataformHelper.IsRuntimeLinux(false);
            return Task.FromResult(new IsRedundancyServerLinuxReply { Ret = isLinux });
        }
        
        /// <summary>
        /// Envia o status do servidor
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<ServerStatusReply> ServerStatus(ServerStatusRequest request, ServerCallContext context)
        {
            // The status enum is cast to its integer value because the reply field is an int; the
            // caller must map it back to RedundancyHelper.StatusOfServer.
            return Task.FromResult(new ServerStatusReply { ServerStatus = (int) RedundancyHelper.ServerStatus });
        }

        public override Task<GetServerVersionReply> GetServerVersion(GetServerVersionRequest request, ServerCallContext context)
        {
            return Task.FromResult(new GetServerVersionReply { Version = ConfigSuite.Configuration.Version.PhiSuiteVersion });
        }

        /// <summary>
        /// Applies one property value sent by the peer to the local runtime tag; unknown tags are
        /// ignored and the reply is always empty.
        /// </summary>
        public override Task<SynchronizeTagValueReply> SynchronizeTagValue(SynchronizeTagValueRequest request, ServerCallContext context)
        {
            var tagname = request.TagName;
            byte propIndex = 0;
            // PropIndex is parsed as a byte through its text, so a value outside 0 to 255 fails
            // the parse and propIndex stays 0, for example 300 becomes property 0.
            byte.TryParse(request.PropIndex.ToString(), out propIndex);
            var newValue = request.NewValue;
            // The protobuf Timestamp is UTC; it is converted to local time before being stored on
            // the tag.
            var time = request.Timestamp.ToDateTime().ToLocalTime();
            // Only the last path segment names the runtime tag, for example "Area/Line1/Tank" is
            // looked up as "Tank".
            if (tagname.Contains('/'))
            {
                tagname = tagname.Substring(tagname.LastIndexOf('/')+1);
            }
            if (TagManager.GetRuntimeTagFromTagName(tagname) is ITag tag)
            {
                ITagProperty property = tag.GetProperty(propIndex);
                if (property != null)
                {
                    // Float text is rewritten to the local decimal separator before parsing, for
                    // example "12.5" becomes "12,5" when the current culture uses a comma, and
                    // "12,5" becomes "12.5" when it uses a point.
                    if (property.Type == EnumTagType.Float)
                    {
                        if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                        {
                            if (newValue.Contains(","))
                            {
                                newValue = newValue.Replace(",", ".");
                            }
                        }
                        else if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                        {
                            if (newValue.Contains("."))
                            {
                                newValue = newValue.Replace(".", ",");
                            }
                        }
                    }
                    property.SetValueFromRedundantServer(newValue);
                }
                // The timestamp check sits outside the property null check, so the tag's Timestamp
                // still takes the peer's time when the name at propIndex is VALUE (any case), even
                // if no property object was returned.
                if (tag.GetPropertyName(propIndex).ToUpper() == "VALUE")
                {
                    tag.Timestamp.Value = time;
                }
            }
            return Task.FromResult(new SynchronizeTagValueReply());
        }

        /// <summary>
        /// Envia os valores dos TAGs
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<SendTagValuesReply> SendTagValues(SendTagValuesRequest request, ServerCallContext context)
        {
            // Result map sent to the peer: the key is the full tag name (see the Add below), the
            // value is a flat list of property and alarm field pairs.
            Dictionary<string, ListKvpStringString> SendTagValues = new();
            var tagsValues = TagManager.RetrieveAllTags(true);
            foreach (var tag in tagsValues)
            {
                // Each tag has its own try block, so a tag that throws anywhere, including a
                // duplicate key in the final Add, is left out silently while the rest are still
                // sent.
                try
                {
                    var TagName = (string)tag.Name.Value;
                    // The shortened name is used only for the manager lookup; the map key keeps
                    // the full name.
                    if (TagName.Contains('/'))
                    {
                        TagName = TagName.Substring(TagName.LastIndexOf('/') + 1);
                    }
                    var manager = TagManager.GetManagerFromTagName(TagName);
                    if (manager != null)
                    {
                        // Tags whose manager is named SystemTags, compared case-insensitively, are
                        // not sent.
                        if (manager.Name.ToUpper() == "SystemTags".ToUpper())
                        {
                            continue;
                        }
                    }
                    var rettagprop = new ListKvpStringString();
                    // Property names come from reflection and are mapped to tag property indexes;
                    // a name with a negative index is not a tag property and is skipped in the
                    // loop below.
                    var reflector = new ObjectReflector(tag);
                    var props = reflector.GetPropertyNames();
                    // Alarm fields are added before the plain properties: seven alarm groups for
                    // numeric tags, two for boolean tags, none for other tag types.
                    if (tag is ITagNumeric numTag)
                    {
                        //LOLO ocorrence
                        var numSubtagResultLolo = AddAlarmStatesToStringList(numTag, "LOLO");
                        // AddAlarmStatesToStringList always returns a list, possibly empty, so
                        // these null checks always pass and an empty result adds nothing.
                        if (numSubtagResultLolo != null)
                        {
                            rettagprop.List.AddRange(numSubtagResultLolo);
                        }
                        //LO ocorrence
                        var numSubtagResultLo = AddAlarmStatesToStringList(numTag, "LO");
                        if (numSubtagResultLo != null)
                        {
                            rettagprop.List.AddRange(numSubtagResultLo);
                        }
                        //HI ocorrence
                        var numSubtagResultHi = AddAlarmStatesToStringList(numTag, "HI");
                        if (numSubtagResultHi != null)
                        {
                            rettagprop.List.AddRange(numSubtagResultHi);
                        }
                        //HIHI ocorrence
                        var numSubtagResultHihi = AddAlarmStatesToStringList(numTag, "HIHI");
                        if (numSubtagResultHihi != null)
                        {
                            rettagprop.List.AddRange(numSubtagResultHihi);
                        }
                        //DEVIATION ocorrence
                        var numSubtagResultDeviation = AddAlarmStatesToStringList(numTag, "DEVIATION");
                        if (numSubtagResultDeviation != null)
                        {
                            rettagprop.List.AddRange(numSubtagResultDeviation);
                        }
                        //FREEZE ocorrence
                        var numSubtagResultFreeze = AddAlarmStatesToStringList(numTag, "FREEZE");
                        if (numSubtagResultFreeze != null)
                        {
                            rettagprop.List.AddRange(numSubtagResultFreeze);
                        }
                        //WATCHDOG ocorrence
                        var numSubtagResultWatchDog = AddAlarmStatesToStringList(numTag, "WATCHDOG");
                        if (numSubtagResultWatchDog != null)
                        {
                            rettagprop.List.AddRange(numSubtagResultWatchDog);
                        }
                    }
                    else
                    {
                        if (tag is ITagBool booleanTag)
                        {
                            //TRUE ocorrence
                            var boolSubtagResultTrue = AddAlarmStatesToStringList(booleanTag, "TRUE");
                            if (boolSubtagResultTrue != null)
                            {
                                rettagprop.List.AddRange(boolSubtagResultTrue);
                            }
                            //FALSE ocorrence
                            var boolSubtagResultFalse = AddAlarmStatesToStringList(booleanTag, "FALSE");
                            if (boolSubtagResultFalse != null)
                            {
                                rettagprop.List.AddRange(boolSubtagResultFalse);
                            }
                        }
                    }
                    // Each property whose index resolves and whose property object exists
                    // contributes one pair keyed by its reflected name.
                    foreach (var propName in props)
                    {
                        var index = tag.GetPropertyIndex(propName);
                        if (index >= 0)
                        {
                            var value = tag.GetProperty(index);
                            if (value != null)
                            {
                                var originalValue = value.Value;
                                // Convert.ToString formats with the current culture, so a float
                                // 3.5 is sent as "3,5" on a comma culture; the receiving side
                                // normalizes the separator before applying it.
                                rettagprop.List.Add(new KvpStringString { Key = propName, Value = Convert.ToString(originalValue) });
                            }
                        }
                    }
                    // Keyed by the unshortened name, so the peer receives the same path form and
                    // strips it to the last segment itself.
                    SendTagValues.Add((string)tag.Name.Value, rettagprop);
                }
                catch
                {
                }
            }
            return Task.FromResult(new SendTagValuesReply { TagValues = { SendTagValues } });
        }

        /// <summary>
        /// Returns up to four pairs for one alarm group of a tag: state, start time, return time
        /// and acknowledge time, keyed as "GROUP.FIELD". A null or empty group name, an unknown
        /// group or a tag of another type yields an empty list.
        /// </summary>
        private List<KvpStringString> AddAlarmStatesToStringList(ITag tag, string alarmSubTag)
        {
            var ret = new List<KvpStringString>();
            if (!string.IsNullOrEmpty(alarmSubTag))
            {
                ITagProperty state = null;
                ITagProperty start = null;
                ITagProperty @return = null;
                ITagProperty ack = null;

                if (tag is ITagNumeric numTag)
                {
                    // Numeric group names are upper-cased before matching, so "hihi" selects
                    // LimitAlarmHiHi.
                    switch (alarmSubTag.ToUpper())
                    {
                        case "LOLO":
                            state = numTag.LimitAlarmLoLo.AlarmState;
                            start = numTag.LimitAlarmLoLo.StartTime;
                            @return = numTag.LimitAlarmLoLo.ReturnTime;
                            ack = numTag.LimitAlarmLoLo.AckTime;
                            break;
                        case "LO":
                            state = numTag.LimitAlarmLo.AlarmState;
                            start = numTag.LimitAlarmLo.StartTime;
                            @return = numTag.LimitAlarmLo.ReturnTime;
                            ack = numTag.LimitAlarmLo.AckTime;
                            break;
                        case "HI":
                            state = numTag.LimitAlarmHi.AlarmState;
                            start = numTag.LimitAlarmHi.StartTime;
                            @return = numTag.LimitAlarmHi.ReturnTime;
                            ack = numTag.LimitAlarmHi.AckTime;
                            break;
                        case "HIHI":
                            state = numTag.LimitAlarmHiHi.AlarmState;
                            start = numTag.LimitAlarmHiHi.StartTime;
                            @return = numTag.LimitAlarmHiHi.ReturnTime;
                            ack = numTag.LimitAlarmHiHi.AckTime;
                            break;
                        case "DEVIATION":
                            state = numTag.DeviationAlarm.AlarmState;
                            start = numTag.DeviationAlarm.StartTime;
                            @return = numTag.DeviationAlarm.ReturnTime;
                            ack = numTag.DeviationAlarm.AckTime;
                            break;
                        case "FREEZE":
                            state = numTag.FreezeAlarm.AlarmState;
                            start = numTag.FreezeAlarm.StartTime;
                            @return = numTag.FreezeAlarm.ReturnTime;
                            ack = numTag.FreezeAlarm.AckTime;
                            break;
                        case "WATCHDOG":
                            state = numTag.WatchDogAlarm.AlarmState;
                            start = numTag.WatchDogAlarm.StartTime;
                            @return = numTag.WatchDogAlarm.ReturnTime;
                            ack = numTag.WatchDogAlarm.AckTime;
                            break;
                    }
                }
                else
                {
                    if (tag is ITagBool booleanTag)
                    {
                        // Boolean group names are matched as given without upper-casing, so only
                        // "TRUE" and "FALSE" exactly select an alarm; "true" returns an empty
                        // list.
                        switch (alarmSubTag)
                        {
                            case "TRUE":
                                state = booleanTag.BooleanAlarm.AlarmState;
                                start = booleanTag.BooleanAlarm.StartTime;
                                @return = booleanTag.BooleanAlarm.ReturnTime;
                                ack = booleanTag.BooleanAlarm.AckTime;
                                break;
                            case "FALSE":
                                state = booleanTag.BooleanAlarmFalse.AlarmState;
                                start = booleanTag.BooleanAlarmFalse.StartTime;
                                @return = booleanTag.BooleanAlarmFalse.ReturnTime;
                                ack = booleanTag.BooleanAlarmFalse.AckTime;
                                break;
                        }
                    }
                }

                // Each field is added only when its property object exists, so a group can
                // contribute fewer than four pairs.
                if (state != null)
                {
                    // The value is the text of the ITagProperty object itself, not of its Value,
                    // so the string depends on that type's ToString. For example group "lolo"
                    // gives the key "LOLO.STATE".
                    ret.Add(new KvpStringString { Key = alarmSubTag.ToUpper() + ".STATE", Value = Convert.ToString(state) });
                }

                if (start != null)
                {
                    ret.Add(new KvpStringString { Key = alarmSubTag.ToUpper() + ".STARTTIME", Value = Convert.ToString(start) });
                }

                if (@return != null)
                {
                    ret.Add(new KvpStringString { Key = alarmSubTag.ToUpper() + ".RETURNTIME", Value = Convert.ToString(@return) });
                }

                if (ack != null)
                {
                    ret.Add(new KvpStringString { Key = alarmSubTag.ToUpper() + ".ACKTIME", Value = Convert.ToString(ack) });
                }
            }

            return ret;
        }

        /// <summary>
        /// Applies a full tag snapshot from the peer in the shape SendTagValues builds, then
        /// switches this server to Running.
        /// </summary>
        public override Task<ProcessTagValuesReply> ProcessTagValues(ProcessTagValuesRequest request, ServerCallContext context)
        {
            //Organiza os dados recebidos
            Dictionary<string, Dictionary<string, string>> TagRedundancyValues = new();
            // The request is first copied into nested dictionaries; a key repeated within one
            // tag's list makes Add throw, failing the call before any value has been applied.
            foreach (var item in request.TagValues)
            {
                Dictionary<string, string> tagValues = new();
                foreach (KvpStringString vals in item.Value.List)
                {
                    tagValues.Add(vals.Key, vals.Value);
                }
                TagRedundancyValues.Add(item.Key, tagValues);
            }

            foreach (var item in TagRedundancyValues)
            {
                // With no slash LastIndexOf returns -1, so the +1 makes Substring start at 0 and
                // the whole name is kept, for example "Tank" stays "Tank" and "A/B/Tank" becomes
                // "Tank".
                var tagName = item.Key.Substring(item.Key.LastIndexOf('/') + 1);
                if (TagManager.GetRuntimeTagFromTagName(tagName) is ITag tag)
                {
                    foreach (var value in item.Value)
                    {
                        var prop = tag.GetProperty(tag.GetPropertyIndex(value.Key));
                        string decimalConvertion = value.Value;
                        // Same separator normalization as SynchronizeTagValue, applied per
                        // property so only float properties are rewritten.
                        if (prop.Type == EnumTagType.Float)
                        {
                            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                            {
                                if (decimalConvertion.Contains(","))
                                {
                                    decimalConvertion = decimalConvertion.Replace(",", ".");
                                }
                            }
                            else if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                            {
                                if (decimalConvertion.Contains("."))
                                {
                                    decimalConvertion = decimalConvertion.Replace(".", ",");
                                }
                            }
                        }
                        prop.SetValueFromRedundantServer(decimalConvertion);
                    }
                }
            }

            // Status becomes Running only after every received value has been applied, and
            // InvokeOnStandBy runs after that change.
            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Running;
            InvokeOnStandBy();
            return Task.FromResult(new ProcessTagValuesReply());
        }

        /// <summary>
        /// Adiciona o TAG dinâmico Redundante novo
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<AddDynamicTagToRedundantReply> AddDynamicTagToRedundant(AddDynamicTagToRedundantRequest request, ServerCallContext context)
        {
            // Protobuf properties are turned into a plain dictionary because AddTagToDynamicVector
            // takes an object map; the boolean flags are passed through unchanged.
            Dictionary<string, object> infoObject = ConvertProtobuf.ConvertToDicStringObject(request.Properties);
            TagManager.AddTagToDynamicVector(request.VectorName, infoObject, false, false, true, true, false);
            return Task.FromResult(new AddDynamicTagToRedundantReply());
        }

        /// <summary>
        /// Limpa o TAG dinâmico Redundante novo
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<ClearDynamicTagToRedundantReply> ClearDynamicTagToRedundant(ClearDynamicTagToRedundantRequest request, ServerCallContext context)
        {
            // Clears the named dynamic vector locally with the flag set this handler passes.
            TagManager.ClearDynamicVector(request.VectorName, false, false, true);
            return Task.FromResult(new ClearDynamicTagToRedundantReply());
        }

        /// <summary>
        /// Rmove o TAG dinâmico Redundante novo
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<RemoveDynamicTagToRedundantReply> RemoveDynamicTagToRedundant(RemoveDynamicTagToRedundantRequest request, ServerCallContext context)
        {
            // Removes the entry at request.Index from the named dynamic vector; the index is
            // passed through without a range check here.
            TagManager.RemoveTagFromDynamicVector(request.VectorName, request.Index, false, true, true, false);
            return Task.FromResult(new RemoveDynamicTagToRedundantReply());
        }

        /// <summary>
        /// Responde se arquivo foi enviado ou não pelo servidor primário
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<UploadHistoryFileReply> UploadHistoryFile(UploadHistoryFileRequest request, ServerCallContext context)
        {
            // Starts as failure; only a completed write inside the history folder sets it to true.
            Boolean ret = false;
            try
            {
                // The project folder and its history subfolder are created on demand so the first
                // upload into an empty install can succeed.
                string projPath = Paths.ProjectPath;
                // Nao existe, cria
                if (!Directory.Exists(projPath))
                {
                    Directory.CreateDirectory(projPath);
                }

                var strDriversPath = Path.Combine(projPath, Paths.HistoryPath);

                // Nao existe, cria
                if (!Directory.Exists(strDriversPath))
                {
                    Directory.CreateDirectory(strDriversPath);
                }

                string destFileName = "";
                // Only names with the .HF extension, in any case, are accepted; for example
                // "Week1.hf" passes and "Week1.zip" is refused with HasUploaded false.
                if (Path.GetExtension(request.FileName).ToUpper().Equals("." + "HF".ToUpper()))
                {
                    var historyRoot = Path.TrimEndingDirectorySeparator(Path.GetFullPath(strDriversPath));
                    // The stored name gets the "_redundancy" suffix, so "Sub/Week1.HF" is written
                    // as "Sub/Week1.HF_redundancy" under the history root; GetFullPath resolves
                    // any ".." segments before the check below.
                    destFileName = Path.GetFullPath(Path.Combine(historyRoot, request.FileName + "_redundancy"));

                    // The resolved path must lie strictly inside the history root, compared
                    // ordinally with a trailing separator, so a name such as "../Week1.HF" that
                    // resolves outside the folder is refused.
                    if (!destFileName.StartsWith(historyRoot + Path.DirectorySeparatorChar, StringComparison.Ordinal))
                    {
                        ret = false;
                    }
                    else
                    {
                        // Subfolders given in the file name are created before writing.
                        var DirNameHF = Path.GetDirectoryName(destFileName);
                        // Nao existe, cria
                        if (!Directory.Exists(DirNameHF))
                        {
                            Directory.CreateDirectory(DirNameHF);
                        }

                        var bytes = request.FileContent.ToByteArray();
                        // Append mode means repeated calls with the same name join their contents
                        // in arrival order, so a sender splitting a file must send the pieces in
                        // order and not resend one.
                        var newFile = new FileStream(destFileName, FileMode.Append);

                        newFile.Write(bytes, 0, bytes.Length);
                        newFile.Close();
                        newFile.Dispose();
                        newFile = null;
                        ret = true;
                    }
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
            // The flag is raised on every call, including refused or failed uploads.
            RedundancyHelper.HasHFFileToProcess = true;
            return Task.FromResult(new UploadHistoryFileReply { HasUploaded = ret });
        }
        
        /// <summary>
        /// Retorna a lista de arquivos HF e zip da pasta History do projeto redundante
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<GetHistoryFilesNamesReply> GetHistoryFilesNames(GetHistoryFilesNamesRequest request, ServerCallContext context)
        {
            // Maps each file's full path to its length in bytes; clients can compare lengths to
            // decide what to fetch.
            var response = new Dictionary<string, long>();
            // Files are listed from the History folder of the named project under
            // RedundancyProjectsPath; a missing project or History folder gives an empty map.
            var redundancyProjectPath = Path.Combine(RedundancyHelper.RedundancyProjectsPath, request.ProjectName);
            if (Directory.Exists(redundancyProjectPath))
            {
                redundancyProjectPath = Path.Combine(redundancyProjectPath, "History");
                if (System.IO.Directory.Exists(redundancyProjectPath))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(redundancyProjectPath);
                    // Both .HF and .zip files are collected from all subfolders, in the order
                    // GetFiles returns them.
                    var files = dirInfo.GetFiles("*.HF", System.IO.SearchOption.AllDirectories).ToList();
                    files.AddRange(dirInfo.GetFiles("*.zip", System.IO.SearchOption.AllDirectories));
                    foreach (var file in files)
                    {
                        response.Add(file.FullName, file.Length);
                    }
                }
            }
            return Task.FromResult(new GetHistoryFilesNamesReply { HistoryFilesNames = { response } });
        }

        /// <summary>
        /// Download parcial de parte de um arquivo HF localizado na pasta History
        /// </summary>
        /// <param name="request"></param>
        /// <param name="responseStream"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override async Task DownloadParcialHistoryFilesStream(DownloadParcialHistoryFilesRequest request, IServerStreamWriter<DownloadParcialHistoryFilesReply> responseStream, ServerCallContext context)
        {
            // Declared outside the try so the finally block can dispose the stream even when
            // reading or writing to the response stream throws.
            FileStream fileStream = null;

            try
            {
                byte[] buffer = new byte[CHUNK_SIZE];

                var redundancyProjectPath = Path.Combine(RedundancyHelper.RedundancyProjectsPath, request.ProjectName);
                if (Directory.Exists(redundancyProjectPath))
                {
                    redundancyProjectPath = Path.Combine(redundancyProjectPath, "History");
                    if (System.IO.Directory.Exists(redundancyProjectPath))
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(redundancyProjectPath);
                        // The first file with this exact name found anywhere under History is
                        // used; when several subfolders hold the same name, the one GetFiles
                        // returns first wins.
                        var fileInfo = dirInfo.GetFiles(request.FileName, System.IO.SearchOption.AllDirectories).FirstOrDefault();
                        if (fileInfo != null && fileInfo.Exists)
                        {
                            fileStream = new FileStream(
                                path: fileInfo.FullName,
                                mode: FileMode.Open,
                                access: System.IO.FileAccess.Read,
                                share: System.IO.FileShare.Read,
                                bufferSize: CHUNK_SIZE,
                                useAsync: true);

                            // An empty file sends no messages, and the call ends normally.
                            if (fileStream.Length > 0)
                            {
                                int bytesRead = 0;
                                
                                // Offset is the start position and Length a byte count, not an end
                                // position.
                                fileStream.Position = request.Offset;
                                long end = request.Length;
                                while (bytesRead < request.Length)
                                {
                                    // read bytes
                                    int numBytesToRead = CHUNK_SIZE;
                                    // The last read is trimmed to the remaining count; for example
                                    // Length 40000 reads 16384, 16384, then 7232 bytes.
                                    if (bytesRead + numBytesToRead > end)
                                        numBytesToRead = (int) end - bytesRead;

                                    var res = await fileStream.ReadAsync(buffer, 0, numBytesToRead);
                                    // Reaching end of file stops early, so an Offset plus Length
                                    // past the file end sends only the bytes that exist.
                                    if (res == 0)
                                        break;

                                    bytesRead += res;
                                    // Each reply's Offset is the file position just after its
                                    // chunk, so in the example above with Offset 0 the replies
                                    // carry 16384, 32768 and 40000, and a client can resume from
                                    // the last one.
                                    var currentOffset = request.Offset + bytesRead;

                                    var ret = new DownloadParcialHistoryFilesReply();
                                    // ByteString.CopyFrom copies the bytes, so reusing the buffer
                                    // for the next read does not alter a chunk already queued.
                                    ret.Chunk = ByteString.CopyFrom(buffer, 0, res);
                                    ret.Offset = currentOffset;

                                    // sends to response stream
                                    await responseStream.WriteAsync(ret);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                fileStream?.Dispose();
            }
        }

        /// <summary>
        /// Download de um arquivo HF localizado na pasta History
        /// </summary>
        /// <param name="request"></param>
        /// <param name="responseStream"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override async Task DownloadHistoryFilesStream(DownloadHistoryFilesRequest request, IServerStreamWriter<DownloadHistoryFilesReply> responseStream, ServerCallContext context)
        {
            FileStream fileStream = null;

            try
            {
                byte[] buffer = new byte[CHUNK_SIZE];

                var redundancyProjectPath = Path.Combine(RedundancyHelper.RedundancyProjectsPath, request.ProjectName);
                if (Directory.Exists(redundancyProjectPath))
                {
                    redundancyProjectPath = Path.Combine(redundancyProjectPath, "History");
                    if (System.IO.Directory.Exists(redundancyProjectPath))
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(redundancyProjectPath);
                        // A trailing wildcard is appended, so the name matches any file starting
                        // with it; "Week1.HF" also matches "Week1.HF_redundancy", and the first
                        // match returned is sent.
                        var fileInfo = dirInfo.GetFiles(request.FileName + '*', System.IO.SearchOption.AllDirectories).FirstOrDefault();
                        if (fileInfo != null && fileInfo.Exists)
                        {
                            fileStream = new FileStream(
                            path: fileInfo.FullName,
                            mode: FileMode.Open,
                            access: System.IO.FileAccess.Read,
                            share: System.IO.FileShare.Read,
                            bufferSize: CHUNK_SIZE,
                            useAsync: true);

                            if (fileStream.Length > 0)
                            {
                                int bytesRead = 0;
                                while (true)
                                {
                                    // The whole file is sent from its start in chunks of up to
                                    // CHUNK_SIZE bytes, the last one usually shorter; replies
                                    // carry no offset, so the client must join them in arrival
                                    // order.
                                    var res = await fileStream.ReadAsync(buffer, 0, CHUNK_SIZE);
                                    if (res == 0)
                                        break;

                                    bytesRead += res;
                                    // Only the bytes actually read go into the chunk, so a short
                                    // final read does not send stale data from the previous fill
                                    // of the buffer.
                                    byte[] data = buffer.Take(res).ToArray();

                                    var ret = new DownloadHistoryFilesReply();
                                    ret.Chunk = ByteString.CopyFrom(data);

                                    // sends to response stream
                                    await responseStream.WriteAsync(ret);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                fileStream?.Dispose();
            }
        }
        
        /// <summary>
        /// Retorna todos os arquivos prioritarios presentes na pasta Redundancy/CurrentProject/Priority, respeitando a estrutura de pastas
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<GetProprietaryFilesInfoReply> GetProprietaryFilesInfo(GetProprietaryFilesInfoRequest request, ServerCallContext context)
        {
            // GetPrioritaryInfo is called once per category, and each result fills the matching
            // repeated field of the reply.
            return Task.FromResult(new GetProprietaryFilesInfoReply
            {
                AlarmsItems = { GetPrioritaryInfo(PrioritaryTypesEnum.Alarm) },
                EventsItems = { GetPrioritaryInfo(PrioritaryTypesEnum.Event) },                
                HistoryItems = { GetPrioritaryInfo(PrioritaryTypesEnum.History) },                
            });
        }
    }
}
