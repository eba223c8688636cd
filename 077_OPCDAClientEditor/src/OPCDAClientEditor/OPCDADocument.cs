/*
 * Holds the settings of an OPC DA client document: server, remote PC, sync write, update rate,
 * ForceV2, action, an Enable expression and three status tag strings, all stored through
 * data-contract serialization. On Save, a driver-device document pushes its connection settings to
 * the .opcdacl documents under its folder and to the open channel views. Any other document first
 * copies those settings from its channel file. Save then compiles the Enable expression and calls
 * the base save. Tag search and replace covers Enable, SyncWrite and the configured tag grid, and
 * header-grid keys are mapped to properties by reflection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Reflection;
using Kernel.Helpers;
using Kernel.Messages;
using WPFHelpers;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using Editors;
using System.Windows;
using Editors.Controls;
using System.Windows.Media.Imaging;
using Kernel.Tag;
using System.Text.Json.Nodes;
using System.Windows.Documents;
using Kernel.Logic;
using WPFHelpers.Dialogs;

namespace OPCDAClientEditor
{
    /// <summary>
    /// The stored contract name and namespace are fixed here, so renaming the class or namespace
    /// does not change how existing files load. KnownType lets the concrete LogicalExpr behind the
    /// ILogicalExpr field be written and read.
    /// </summary>
    [DataContract(Name = "OPCDocument", Namespace = "OPCClientEditor")]
    [KnownType(typeof(LogicalExpr))]

    public class OPCDADocument : AbstractDocument, IReferencedObject, IDriverAsDeviceDocument
    {
        #region Header

        /// <summary>
        /// Each DataMember Name is the key in the stored file; renaming one stops existing files
        /// from restoring that field.
        /// </summary>
        [DataMember(Name = "OpcServer")]
        private string m_Server = "";

        [DataMember(Name = "RemotePC")]
        private string m_RemotePC = "localhost";

        /// <summary>
        /// Kept as text rather than a bool: besides a literal it may hold an expression with '@'
        /// tags, which tag search and replace look for.
        /// </summary>
        [DataMember(Name = "SyncWrite")]
        private string m_SyncWrite = "FALSE";

        [DataMember(Name = "UpdateRate")]
        private int m_UpdateRate = 1000;

        /// <summary>
        /// Literal "TRUE"/"FALSE" or a tag expression; UpdateEnableLogic turns this text into the
        /// source of m_EnableLogic.
        /// </summary>
        [DataMember(Name = "Enable")]
        private string m_Enable = "TRUE";
        /// <summary>
        /// Serialized with the document, but rebuilt lazily by UpdateEnableLogic whenever it is
        /// null, so each method that uses it first checks for null.
        /// </summary>
        [DataMember(Name = "EnableLogic")]
        private ILogicalExpr m_EnableLogic;

        [DataMember(Name = "Status")]
        private string m_Status = "";

        [DataMember(Name = "StatusRead")]
        private string m_StatusRead = "";

        [DataMember(Name = "StatusWrite")]
        private string m_StatusWrite = "";

        [DataMember(Name = "ForceV2")]
        private bool m_ForceV2;

        [DataMember(Name = "IsDriverDevice")]
        private bool m_IsDriverDevice;

        /// <summary>
        /// Shared by every document; it creates both the Enable expressions and the compilers.
        /// </summary>
        private static LogicalFactory m_LogicalFactory = new LogicalFactory();

        /// <summary>
        /// Replaced by a new compiler on each BuildDll call and released in Dispose.
        /// </summary>
        private ILogicalCompiler m_LogicalCompiler;

        private bool isDisposed;

        /// <summary>
        /// Set by ApplyDeviceValues only while it saves a target document. Save then skips
        /// CopyDeviceValue, so the values just pushed are not overwritten from the channel file.
        /// </summary>
        bool m_isUpdateingDeviceInfo = false;
        public bool IsUpdateingDeviceInfo { get { return m_isUpdateingDeviceInfo; } set { m_isUpdateingDeviceInfo = value; } }

        /// <summary>
        /// Null reads as "". The setter recompiles the expression source between SetChanging and
        /// SetChanged, so change listeners see the new logic already in place.
        /// </summary>
        public string Enable
        {
            get
            {
                return m_Enable ?? "";
            }
            set
            {
                if (m_Enable != value)
                {
                    SetChanging("Enable");
                    m_Enable = value;
                    UpdateEnableLogic();
                    SetChanged("Enable");
                }
            }
        }

        public string Server
        {
            get
            {
                return m_Server ?? "";
            }
            set
            {
                if (m_Server != value)
                {
                    SetChanging("Server");
                    m_Server = value;
                    SetChanged("Server");
                }
            }
        }

        /// <summary>
        /// Null or empty falls back to "localhost". BrowseItem reads the raw field instead, so it
        /// may receive an empty or null host.
        /// </summary>
        public string RemotePC
        {
            get
            {
                if (!string.IsNullOrEmpty(m_RemotePC))
                    return m_RemotePC;
                return "localhost";
            }
            set
            {
                if (m_RemotePC != value)
                {
                    SetChanging("RemotePC");
                    m_RemotePC = value;
                    SetChanged("RemotePC");
                }
            }
        }

        /// <summary>
        /// Action lives in the base class. The getter shows any value other than Read or Write with
        /// the ReadWrite label.
        /// </summary>
        public string ActionString
        {
            get
            {
                string result;
                switch (Action)
                {
                    case Actions.Read:
                        result = ConfigSuite.Internationalization.StringTable.VXL_OPCDA_DB_ReadOption;
                        break;
                    case Actions.Write:
                        result = ConfigSuite.Internationalization.StringTable.VXL_OPCDA_DB_WriteOption;
                        break;
                    case Actions.ReadWrite:
                        result = ConfigSuite.Internationalization.StringTable.VXL_OPCDA_DB_ReadWriteOption;
                        break;
                    default:
                        result = ConfigSuite.Internationalization.StringTable.VXL_OPCDA_DB_ReadWriteOption;
                        break;
                }
                return result;
            }
            set
            {
                // Matching lowers both sides with the current culture, so "read" or "READ" both
                // select the localized Read option. Text matching none of the three labels leaves
                // Action unchanged.
                value = value.ToLower();
                if (value == StringTable.VXL_OPCDA_DB_ReadOption.ToLower())
                {
                    Action = Actions.Read;
                    return;
                }
                if (value == StringTable.VXL_OPCDA_DB_WriteOption.ToLower())
                {
                    Action = Actions.Write;
                    return;
                }
                if (value == StringTable.VXL_OPCDA_DB_ReadWriteOption.ToLower())
                {
                    Action = Actions.ReadWrite;
                    return;
                }
            }
        }

        /// <summary>
        /// An unchanged value returns early, so no change notification is raised and the document
        /// is not marked dirty.
        /// </summary>
        public string SyncWrite
        {
            get
            {
                if (m_SyncWrite != null)
                    return m_SyncWrite;
                return "";
            }
            set
            {
                if (m_SyncWrite == value)
                    return;
                SetChanging("SyncWrite");
                m_SyncWrite = value;
                SetChanged("SyncWrite");
            }
        }

        /// <summary>
        /// Negative input is clamped, e.g. -5 becomes 0. A stored 0 comes back as 1000 after
        /// loading, because OnDeserialized replaces 0.
        /// </summary>
        public int UpdateRate
        {
            get { return m_UpdateRate; }
            set
            {
                if (value < 0)
                    value = 0;
                if (m_UpdateRate == value)
                    return;
                SetChanging("UpdateRate");
                m_UpdateRate = value;
                SetChanged("UpdateRate");
            }
        }

        /// <summary>
        /// Text form used by the header grid. "250" sets 250, "-3" ends as 0 through the clamp, and
        /// non-numeric text is ignored.
        /// </summary>
        public string UpdateRateString
        {
            get {  return UpdateRate.ToString(); }
            set 
            { 
                if (int.TryParse(value, out int result))
                    UpdateRate = result;
            }
        }

        public bool ForceV2
        {
            get { return m_ForceV2; }
            set
            {
                if (m_ForceV2 == value)
                    return;
                SetChanging("ForceV2");
                m_ForceV2 = value;
                SetChanged("ForceV2");
            }
        }

        /// <summary>
        /// Reads as lowercase "true"/"false"; bool.TryParse accepts any casing on write and ignores
        /// anything else.
        /// </summary>
        public string ForceV2String
        {
            get { return ForceV2.ToString().ToLower(); }
            set 
            {
                if (bool.TryParse(value, out bool result))
                    ForceV2 = result; 
            }
        }

        /// <summary>
        /// Plain field access with no SetChanging/SetChanged, so toggling it neither notifies nor
        /// marks the document dirty.
        /// </summary>
        public bool IsDriverDevice
        {
            get { return m_IsDriverDevice; }
            set { m_IsDriverDevice = value; }
        }

        /// <summary>
        /// Built from the property, not the field, so a host is always appended: Server "Srv.1"
        /// with an empty RemotePC gives "Srv.1:localhost".
        /// </summary>
        public string ServerUri
        {
            get
            {
                string uri = Server;
                if (RemotePC.Length > 0)
                    uri += ":" + RemotePC;
                return uri;
            }
        }

        #endregion // Header

        // Black until set; taken on first read, so a document made without WPF (the Linux
        // runtime) never touches the brushes. Typed object (a Brush): a WPF type in the member's
        // signature keeps the document from being saved or loaded where WPF is missing.
        object foreground;

        /// <summary>
        /// The setter raises SetChanged so bindings refresh, then restores the previous IsDirty
        /// value. A colour change therefore never counts as an unsaved edit.
        /// </summary>
        public object Foreground
        {
            get { return foreground ?? (foreground = System.Windows.Media.Brushes.Black); }
            set
            {
                if (foreground == value)
                    return;

                bool dirty = IsDirty;
                foreground = value;
                SetChanged("Foreground");
                IsDirty = dirty;
            }
        }

        #region Status Data

        /// <summary>
        /// The three status strings can hold tag references, which Validate checks for tag errors.
        /// </summary>
        public string Status
        {
            get { return m_Status != null ? m_Status : ""; }
            set
            {
                if (m_Status == value)
                    return;

                SetChanging("Status");
                m_Status = value;
                SetChanged("Status");
            }
        }

        public string StatusRead
        {
            get { return m_StatusRead != null ? m_StatusRead : ""; }
            set
            {
                if (m_StatusRead == value)
                    return;

                SetChanging("StatusRead");
                m_StatusRead = value;
                SetChanged("StatusRead");
            }
        }

        public string StatusWrite
        {
            get { return m_StatusWrite != null ? m_StatusWrite : ""; }
            set
            {
                if (m_StatusWrite == value)
                    return;

                SetChanging("StatusWrite");
                m_StatusWrite = value;
                SetChanged("StatusWrite");
            }
        }

        #endregion

        #region Scripts

        /// <summary>
        /// The expression is named after the compiled group name plus "_Enable", and it is created
        /// only once. A later rename of FullName does not rename an existing expression.
        /// </summary>
        public void UpdateEnableLogic()
        {
            if (m_EnableLogic == null)
                m_EnableLogic = OPCDADocument.m_LogicalFactory.CreateExpr(Paths.ReturnCompiledGroupName(FullName, base.Editor?.DocDirectory) + "_Enable", false);

            bool result;
            // A literal is lowered, so "TRUE" becomes "true". Any other text, such as a tag
            // expression, is passed on unchanged.
            if (bool.TryParse(Enable, out result))
                m_EnableLogic.SourceCode = Enable.ToLower();
            else
                m_EnableLogic.SourceCode = Enable;
        }

        public void EnableChanged(string sourceCode = null)
        {
            if (m_EnableLogic == null)
                UpdateEnableLogic();
            if (sourceCode != null)
                m_EnableLogic.SourceCode = sourceCode;
            Enable = m_EnableLogic.Execute<bool>(null).ToString();
        }

        public ILogicalExpr EnableLogic { get { return m_EnableLogic;  } }

        /// <summary>
        /// Creates the expression on demand, then hands the group, this document and the current
        /// source text to the expression's own subscription together with the engine.
        /// </summary>
        public void Subscribe(object group, Kernel.Engine.IEngine eng, bool activate)
        {
            if (m_EnableLogic is null)
                UpdateEnableLogic();

            m_EnableLogic.Subscribe(eng, new object[]
            {
                group,
                this,
                m_EnableLogic.SourceCode
            }, 2, activate);
        }
        #endregion Scripts

        /// <summary>
        /// Opens the browser on the stored host, server and ForceV2 flag. A cancelled or closed
        /// dialog returns the item passed in. An exception is logged and also returns that item, so
        /// the caller always gets a usable string.
        /// </summary>
        public override string BrowseItem(object parent, string item)
        {
            bool? result;
            string selectedItem;
            try
            {
                Editors.Controls.OPCDABrowser browser = new Editors.Controls.OPCDABrowser(m_RemotePC, m_Server, item, m_ForceV2);
                result = browser.ShowDialog();
                selectedItem = (result != null && result.Value) ? browser.SelectedItem : item;
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, string.Format(StringTable.OpcDa_Browser_Error, ex.Message));
                selectedItem = item;
            }

            return selectedItem;
        }

        /// <summary>
        /// Enable and SyncWrite are scanned only when they contain '@' and are the only properties
        /// that can be replaced. Configured tags are searched but never rewritten.
        /// newReferencesStart records the count before each scan, so a rise shows that this
        /// property produced a hit.
        /// </summary>
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            List<MessageData> references = new List<MessageData>();
            bool modified = false;
            int newReferencesStart = 0;

            // SEARCH ENABLE PROPERTY

            if (Enable.Contains('@'))
            {
                newReferencesStart = references.Count;

                SearchTags(searchEntry, Enable, references, GetEditorReference("Enable"), isCaseSensitive, isMatchWholeWord);
                if (replace && references.Count > newReferencesStart)
                {
                    modified = true;
                    var reference = (OPCDAEditorReference)references[references.Count - 1].m_Reference;
                    // The hit just added is the one replaced; the leading '@' at Column is kept
                    // and, outside whole-word mode, only the matched text inside the tag is
                    // replaced. Only the last match of the property is replaced per call, so a
                    // property with several matching tags needs repeated calls.
                    Enable = ReplaceTagMatch(Enable, reference.Column, reference.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                }
 
            }

            // SEARCH SYNC WRITE PROPERTY

            if (SyncWrite.Contains('@'))
            {
                newReferencesStart = references.Count;

                SearchTags(searchEntry, SyncWrite, references, GetEditorReference("Sync Write"), isCaseSensitive, isMatchWholeWord);
                if (replace && references.Count > newReferencesStart)
                {
                    modified = true;
                    var reference = (OPCDAEditorReference)references[references.Count - 1].m_Reference;
                    // Same splice as for Enable: the '@' at Column stays and the matched text is
                    // replaced by newName.
                    SyncWrite = ReplaceTagMatch(SyncWrite, reference.Column, reference.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                }

            }

            // SEARCH CONFIGURED TAGS

            SearchConfiguredTags(references, searchEntry, isCaseSensitive, isMatchWholeWord);

            // Save is run through the current thread's dispatcher and only when a replacement
            // changed a property; a search without replace never saves.
            if (modified)
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(Save);

            return references;
        }

        /// <summary>
        /// Order matters. The directory must exist before any save, and device values are synced
        /// before BuildDll and base.Save so that the saved file and compiled logic carry the final
        /// settings. A driver device pushes only when dirty.
        /// </summary>
        public override void Save()
        {
            if (!Directory.Exists(System.IO.Path.GetDirectoryName(Path)))
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));

            if (IsDriverDevice)
            {
                if (IsDirty)
                    SendDeviceValue();
            }
            else if (!IsUpdateingDeviceInfo)
            {
                CopyDeviceValue();
            }

            BuildDll(false);
            base.Save();
        }

        /// <summary>
        /// Marks the document as file-backed and writes it through the base save alone, skipping
        /// directory creation, device sync and compilation.
        /// </summary>
        public void SaveForced()
        {
            if (!HasFile)
                base.HasFile = true;

            base.Save();
        }

        #region Validation Methods

        /// <summary>
        /// Save is refused when the channel file exists and at least one .opcdacl file lies
        /// anywhere under its directory; the user sees an error box. For FullNameDocument
        /// "Chan1/Dev1", the folder searched is OPCDAClientPath/Chan1.
        /// </summary>
        protected override bool CannotSave()
        {
            bool result = base.CannotSave();

            if (result)
                return result;

            string channelsPath = GetChannelName(true);

            if (!File.Exists(channelsPath))
                return result;

            string path = System.IO.Path.GetDirectoryName(channelsPath);

            if (!Directory.Exists(path))
                return result;

            string[] opcDAClients = Directory.GetFiles(path, "*.opcdacl", SearchOption.AllDirectories);

            if (opcDAClients != null && opcDAClients.Length != 0)
            {
                CustomMessageBox.Show(string.Format(StringTable.Channel_CannotSave_MoreThanOne, "OPC DA Client"), StringTable.Information, MessageBoxButton.OK, MessageBoxImage.Error);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Keys match the DataMember names so SetDeviceInfo can read the result back; Action is
        /// written as its integer value.
        /// </summary>
        public string GetDeviceInfo()
        {
            var json = new JsonObject
            {
                { "OpcServer", m_Server },
                { "RemotePC", m_RemotePC },
                { "SyncWrite", m_SyncWrite },
                { "UpdateRate", m_UpdateRate },
                { "ForceV2", m_ForceV2 },
                { "Action", (int)Action}
            };
            return json.ToString();
        }
        /// <summary>
        /// Fields are written directly, so no change notification is raised and the document is not
        /// marked dirty; only Action goes through its property. A missing key leaves a null string.
        /// A failed number or bool parse leaves 0 or false through the out parameter. Any exception
        /// is swallowed, and the fields set before it keep their new values.
        /// </summary>
        public void SetDeviceInfo(JsonObject json)
        {
            if (json == null)
                return;

            try
            {
                if (json != null)
                {
                    m_Server = json["OpcServer"]?.ToString();
                }

                m_RemotePC = json["RemotePC"]?.ToString();
                m_SyncWrite = json["SyncWrite"]?.ToString();

                int.TryParse(json["UpdateRate"]?.ToString(), out m_UpdateRate);

                bool.TryParse(json["ForceV2"]?.ToString(), out m_ForceV2);

                int.TryParse(json["Action"]?.ToString(), out int action);
                Action = (Actions)action;
            }
            catch
            {

            }          
        }
        /// <summary>
        /// The first segment of FullNameDocument names the channel. With '/' as the separator,
        /// "Chan1/Dev1" gives "Chan1/Chan1.chnl", prefixed with OPCDAClientPath when isFullPath is
        /// true. The split uses the platform separator only.
        /// </summary>
        public string GetChannelName(bool isFullPath)
        {
            string path = FullNameDocument;
            string[] array = path.Split(System.IO.Path.DirectorySeparatorChar);
            if (array.Length == 0)
                return path;
            string rootPath = isFullPath ? Kernel.Helpers.Paths.OPCDAClientPath : "";
            string channelFile = System.IO.Path.Combine(array[0], array[0] + ".chnl");
            return System.IO.Path.Combine(rootPath, channelFile);
        }

        /// <summary>
        /// Loads the channel document through the editor and copies its settings into the fields
        /// without notifications. Nothing is copied when there is no editor or the loaded document
        /// is not an OPCDADocument.
        /// </summary>
        public void CopyDeviceValue()
        {
            string path = GetChannelName(true);
            if (base.Editor == null)
                return;

            OPCDADocument driver = base.Editor.CreateDocument(path) as OPCDADocument;
            if (driver == null)
                return;

            m_Server = driver.Server;
            m_RemotePC = driver.RemotePC;
            m_SyncWrite = driver.SyncWrite;
            m_UpdateRate = driver.UpdateRate;
            m_ForceV2 = driver.ForceV2;
            Action = driver.Action;

        }

        /// <summary>
        /// Runs in two passes. Every .opcdacl document under Folder is loaded, updated and saved to
        /// disk. Then each open view of the channel's drivers is updated in memory with its IsDirty
        /// flag restored, so the values appear without showing as unsaved edits.
        /// </summary>
        public void SendDeviceValue()
        {
            string[] drivers = Directory.GetFiles(Folder, "*.opcdacl", SearchOption.AllDirectories);

            for (int i = 0; i < drivers.Length; i++)
            {
                string v = drivers[i];

                if (base.Editor == null)
                    continue;

                OPCDADocument driver = base.Editor.CreateDocument(v) as OPCDADocument;
                if (driver != null)
                    ApplyDeviceValues(driver, true);
            }

            if (base.Editor?.Container == null)
                return;

            string path = GetChannelName(true);

            var channelDrivers = base.Editor?.Container.GetChannelDriversOpened(path);

            if (channelDrivers == null)
                return;

            foreach (var view in channelDrivers)
            {
                if (view == null)
                    continue;

                OPCDADocument driver = view.Document as OPCDADocument;
                if (driver == null)
                    continue;

                bool isDirty = driver.IsDirty;
                ApplyDeviceValues(driver, false);
                driver.IsDirty = isDirty;
            }
        }

        /// <summary>
        /// Goes through the public setters so targets raise change notifications. When saving, the
        /// flag is set around Save so the target does not pull channel values back over the ones
        /// just applied.
        /// </summary>
        private void ApplyDeviceValues(OPCDADocument target, bool saveDocument)
        {
            if (target == null)
                return;

            target.Server = m_Server;
            target.RemotePC = m_RemotePC;
            target.SyncWrite = m_SyncWrite;
            target.UpdateRate = m_UpdateRate;
            target.ForceV2 = m_ForceV2;
            target.Action = this.Action;

            if (saveDocument)
            {
                target.IsUpdateingDeviceInfo = true;
                target.Save();
                target.IsUpdateingDeviceInfo = false;
            }
        }

        /// <summary>
        /// Each line is scanned separately, and each tag found is compared after dropping one
        /// leading '@' from both sides, upper-casing both when the search is case-insensitive.
        /// Whole-word mode needs equality or "*". Otherwise "*x*" means contains, "*x" means ends
        /// with, "x*" means starts with, and plain text means contains. A search with a second
        /// leading '@' uses a prefix match instead. Position is within the scanned line.
        /// </summary>
        public override void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1, int rowGroup = -1, int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {
            if (string.IsNullOrEmpty(property) && property.Contains('@'))
                return;

            foreach (var line2 in property.Split('\n').ToList())
            {
                TagEnumerator tags = new TagEnumerator(line2, null);
                while (tags.MoveNext())
                {
                    string a = "";
                    string b = "";

                    if (isCaseSensitive)
                    {
                        a = tags.Current.TagFull;
                        b = searchEntry;
                    }
                    else
                    {
                        a = tags.Current.TagFull.ToUpper();
                        b = searchEntry.ToUpper();
                    }
                    if ((a).StartsWith('@'.ToString()))
                    {
                        a = a.Substring(1); 
                    }
                    if ((b).StartsWith('@'.ToString()))
                    {
                        b = b.Substring(1);
                    }
                    if (isMatchWholeWord)
                    {
                        // Whole-word hits record the full tag length. The other modes record
                        // searchEntry.Length + 1. The final flag is true for every reference
                        // except Enable and Sync Write.
                        if (a.Equals(b) || searchEntry == "*")
                            list.Add(base.CreateTagReference(tags.Current.TagFull, new OPCDAEditorReference(ed.GetReferenceInfo(), tags.Current.Position, tags.Current.TagFull.Length, a, (ed.GetReferenceInfo() != "Enable" && ed.GetReferenceInfo() != "Sync Write") ? true : false)));
                    }
                    else if ((b).StartsWith('@'.ToString()))
                    {
                        b = b.Substring(1);
                        if (a.StartsWith(b) || searchEntry == "@*")
                            list.Add(base.CreateTagReference(tags.Current.TagFull, new OPCDAEditorReference(ed.GetReferenceInfo(), tags.Current.Position, searchEntry.Length + 1, a, (ed.GetReferenceInfo() != "Enable" && ed.GetReferenceInfo() != "Sync Write") ? true : false)));
                    }
                    else if (b.StartsWith("*") && b.EndsWith("*"))
                    {
                        b = b.Replace("*", "");
                        if (a.Contains(b))
                            list.Add(base.CreateTagReference(tags.Current.TagFull, new OPCDAEditorReference(ed.GetReferenceInfo(), tags.Current.Position, searchEntry.Length + 1, a, (ed.GetReferenceInfo() != "Enable" && ed.GetReferenceInfo() != "Sync Write") ? true : false)));
                    }
                    else if (b.StartsWith("*"))
                    {
                        b = b.Substring(1);
                        if (a.EndsWith(b))
                            list.Add(base.CreateTagReference(tags.Current.TagFull, new OPCDAEditorReference(ed.GetReferenceInfo(), tags.Current.Position, searchEntry.Length + 1, a, (ed.GetReferenceInfo() != "Enable" && ed.GetReferenceInfo() != "Sync Write") ? true : false)));
                    }
                    else if (b.EndsWith("*"))
                    {
                        // Example: tag "@Pump1.Speed" and search "pump*", case-insensitive, give a
                        // = "PUMP1.SPEED" and b = "PUMP". StartsWith matches, and the hit is
                        // recorded with length 6.
                        b = b.Replace("*", "");
                        if (a.StartsWith(b))
                            list.Add(base.CreateTagReference(tags.Current.TagFull, new OPCDAEditorReference(ed.GetReferenceInfo(), tags.Current.Position, searchEntry.Length + 1, a, (ed.GetReferenceInfo() != "Enable" && ed.GetReferenceInfo() != "Sync Write") ? true : false)));
                    }
                    else if (a.Contains(b) || searchEntry == "*")
                        list.Add(base.CreateTagReference(tags.Current.TagFull, new OPCDAEditorReference(ed.GetReferenceInfo(), tags.Current.Position, searchEntry.Length + 1, a, (ed.GetReferenceInfo() != "Enable" && ed.GetReferenceInfo() != "Sync Write") ? true : false)));
                }
                tags.Dispose();
                tags = null;
            }
        }

        /// <summary>
        /// Names come from the tag grid for the OpcDA server type and this document. Each gets a
        /// leading '@' if it lacks one so TagEnumerator treats it as a tag, and each hit is filed
        /// under "Tags List".
        /// </summary>
        private void SearchConfiguredTags(List<MessageData> references, string searchEntry, bool isCaseSensitive, bool isMatchWholeWord)
        {
            var fullNameDocument = FullNameDocument;
            var serverType = ServerType.OpcDA.ToString();

            var configuredTags = TagsGrid.SearchTagsGrid(serverType, fullNameDocument).ToList();

            foreach (var conftag in configuredTags)
            {
                SearchTags(
                       searchEntry,
                       conftag.StartsWith("@") ? conftag : "@" + conftag,
                       references,
                       GetEditorReference("Tags List"),
                       isCaseSensitive,
                       isMatchWholeWord);
            }
        }

        public override EditorReference GetEditorReference()
        {
            return new OPCDAEditorReference();
        }

        public EditorReference GetEditorReference(string info)
        {
            return new OPCDAEditorReference(info);
        }

        #endregion // Validation Methods

        #region IReferencedObject Members

        /// <summary>
        /// Collects tags from every manager whose communication URI has the editor's server and a
        /// group ending in FullNameDocument. Any exception stops the scan and returns the tags
        /// gathered so far.
        /// </summary>
        public override IList<object> getLogicalObjects()
        {
            List<object> tags = new List<object>();
            var managers = TagManager.Managers;
            try
            {
                foreach (var manager in managers.Values)
                {
                    var tagList = manager.Tags;
                    for (int i = 0; i < tagList.Count; i++)
                    {
                        if (tagList[i] is ITag)
                        {
                            if (((ITag)tagList[i]).CommUri.Server == base.Editor.Server && ((ITag)tagList[i]).CommUri.Group.EndsWith(FullNameDocument))
                                tags.Add(tagList[i]);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return tags;
        }

        public override string getLogicalObjectDescription(object logicalObject)
        {
            if (logicalObject is ITag)
                return ((ITag)logicalObject).Name.ValueString;
            return logicalObject.ToString();
        }

        /// <summary>
        /// The same packed icon is returned for every object, regardless of the argument.
        /// </summary>
        public override object getLogicalObjectIcon(object logicalObject)
        {
            return Res.LoadBmpPackedImage("/Icons/Comm.ico", "OPCDAClientEditor");
        }

        public override System.Uri getLogicalObjectIconUri(object logicalObject)
        {
            return Res.GetBmpPackedImageUri("/Icons/Comm.ico", "OPCDAClientEditor");
        }

        #endregion // IReferencedObject Members

        /// <summary>
        /// Enable is skipped when it is a literal true or false in any casing. For Enable and each
        /// status string, every tag with an error code adds one message naming the property and
        /// sets the result to false.
        /// </summary>
        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            bool result = base.Validate(ref errors, detailedValition);

            if (!string.IsNullOrEmpty(Enable) && !Enable.ToUpper().Equals("TRUE") && !Enable.ToUpper().Equals("FALSE"))
            {
                TagEnumerator tags = new TagEnumerator(Enable, null);
                while (tags.MoveNext())
                {
                    if (tags.Current == null)
                        continue;

                    if (tags.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
                    {
                        errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, $"{tags.Current.ErrorCode.Key} - {tags.Current.ErrorCode.Value}", Name, "Enable"), FullNameDocument, GetEditorReference("Enable")));
                        result = false;
                    }
                }
                tags.Dispose();
                tags = null;
            }

            if (!string.IsNullOrEmpty(Status))
            {
                TagEnumerator tags = new TagEnumerator(Status, null);
                while (tags.MoveNext())
                {
                    if (tags.Current == null)
                        continue;

                    if (tags.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
                    {
                        errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, $"{tags.Current.ErrorCode.Key} - {tags.Current.ErrorCode.Value}", Name, "Status"), FullNameDocument, GetEditorReference("Status")));
                        result = false;
                    }
                }
                tags.Dispose();
                tags = null;
            }

            if (!string.IsNullOrEmpty(StatusRead))
            {
                TagEnumerator tags = new TagEnumerator(StatusRead, null);
                while (tags.MoveNext())
                {
                    if (tags.Current == null)
                        continue;

                    if (tags.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
                    {
                        errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, $"{tags.Current.ErrorCode.Key} - {tags.Current.ErrorCode.Value}", Name, "StatusRead"), FullNameDocument, GetEditorReference("StatusRead")));
                        result = false;
                    }
                }
                tags.Dispose();
                tags = null;
            }

            if (!string.IsNullOrEmpty(StatusWrite))
            {
                TagEnumerator tags = new TagEnumerator(StatusWrite, null);
                while (tags.MoveNext())
                {
                    if (tags.Current == null)
                        continue;

                    if (tags.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
                    {
                        errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, $"{tags.Current.ErrorCode.Key} - {tags.Current.ErrorCode.Value}", Name, "StatusWrite"), FullNameDocument, GetEditorReference("StatusWrite")));
                        result = false;
                    }
                }
                tags.Dispose();
                tags = null;
            }

            return result;
        }

        /// <summary>
        /// A fresh compiler is built on each call with the Enable expression as its only unit. At
        /// runtime an existing "ValroVo.CustomLogic.&lt;Name&gt;.dll" in Folder is loaded instead
        /// of compiled; in every other case the logic is compiled.
        /// </summary>
        public override bool BuildDll(bool isRuntime = false)
        {
            m_LogicalCompiler = m_LogicalFactory.CreateCompiler(true);
            m_LogicalCompiler.GenerateDll = true;

            UpdateEnableLogic();

            m_LogicalCompiler.Units.Add(m_EnableLogic);
            m_LogicalCompiler.Name = Paths.ReturnCompiledGroupName(FullName, base.Editor.DocDirectory);
            m_LogicalCompiler.Path = Folder;

            if (isRuntime && File.Exists(System.IO.Path.Combine(Folder, "ValroVo.CustomLogic.") + m_LogicalCompiler.Name + ".dll"))
            {
                return m_LogicalCompiler.Load();
            }

            return m_LogicalCompiler.Compile(true);
        }

        #region Serialization

        /// <summary>
        /// Data-contract deserialization skips field initializers, so the defaults are restored
        /// here. UpdateRate 0 becomes 1000, and null status strings become "".
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            if (m_UpdateRate == 0)
			{
				m_UpdateRate = 1000;
			}
			if (m_Status == null)
			{
				m_Status = "";
			}
			if (m_StatusRead == null)
			{
				m_StatusRead = "";
			}
			if (m_StatusWrite == null)
			{
				m_StatusWrite = "";
			}
		}

		#endregion // Serialization

		#region Disposable Impelementation

		/// <summary>
		/// A second call returns at once. After disposal the string fields are null, so the getters
		/// fall back to "" and RemotePC to "localhost".
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (isDisposed)
				return;

			if (disposing)
			{
				if (m_EnableLogic != null)
				{
					m_EnableLogic.Dispose();
					m_EnableLogic = null;
				}

				if (m_LogicalCompiler != null)
				{
					m_LogicalCompiler.Dispose();
					m_LogicalCompiler = null;
				}

				m_Server = null;
				m_RemotePC = null;
				m_SyncWrite = null;
				m_Enable = null;
				m_Status = null;
				m_StatusRead = null;
				m_StatusWrite = null;

				foreground = null;
			}

			base.Dispose(disposing);

			isDisposed = true;
		}
		#endregion // Disposable Impelementation

		#region HeaderGrid

		/// <summary>
		/// Header keys match case-insensitively. Numeric and bool settings map to their string
		/// wrappers, so every mapped property accepts header text as it is.
		/// </summary>
		static Dictionary<string, string> headerEntries = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
		{
			["enable"] = nameof(Enable),
			["server"] = nameof(Server),
			["remotepc"] = nameof(RemotePC),
			["action"] = nameof(ActionString),
			["syncwrite"] = nameof(SyncWrite),
			["updaterate"] = nameof(UpdateRateString),
			["forcev2"] = nameof(ForceV2String)
		};

		/// <summary>
		/// An unknown key gives null instead of throwing; the lookup uses the runtime type, so a
		/// derived type's property of the same name is found.
		/// </summary>
		public System.Reflection.PropertyInfo GetHeaderPropertyInfo(string name)
		{
			string propertyName;
			if (!headerEntries.TryGetValue(name, out propertyName))
				return null;

			return this.GetType().GetProperty(propertyName);
		}

		/// <summary>
		/// Every mapped property is a string, so ChangeType passes the text through, and a null
		/// value yields null and returns false. The result compares the read-back text, not the
		/// input. "abc" for updaterate is ignored and returns false, while "-5" reads back as "0"
		/// and returns true if the rate was not already 0.
		/// </summary>
		public override bool UpdateDocProperty(string key, string value)
		{
			var pi = GetHeaderPropertyInfo(key);
			if (pi == null)
				return false;

			Type type = pi.PropertyType;

			object result = Convert.ChangeType(value, type);

			if (result == null)
				return false;

			string oldValue = pi.GetValue(this).ToString();

			pi.SetValue(this, result);

			string newValue = pi.GetValue(this).ToString();

			return (oldValue != newValue);
		}

		#endregion
	}
}
