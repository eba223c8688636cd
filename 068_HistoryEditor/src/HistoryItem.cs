/*
 * Holds one tag's history-recording settings: where history is kept (project files or a database
 * connection), when samples are saved (tag change, time frequency or trigger) and how long they
 * are kept. Fields marked DataMember are persisted; Init repairs them after loading, and the
 * HistoryDocument constructor seeds a new item from the document's default item. Most setters
 * raise PropertyChanging, store the value, then raise PropertyChanged, and some also notify
 * derived names such as DaysToKeepEnable. Handler registration helpers remove any handler with the
 * same method before adding, so repeated registration leaves one copy. ExistsOldFile looks for
 * earlier stored history on disk or in the configured database.
 */
using ConfigSuite.Internationalization;

using Kernel.Messages;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;

using ConfigSuite.ProjectSettings;

using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;


#pragma warning disable 67

namespace HistoryEditor
{
    /// <summary>
    /// DataContract deserialization does not run constructors or field initializers, so unmarked
    /// fields come back as type defaults; Init exists to repair the ones that matter.
    /// </summary>
    [DataContract(Name = "HistoryItem", Namespace = "HistoryEditor")]
    public class HistoryItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IDataErrorInfo, IReferencedObject, IDisposable, IHistoryItem
    {
        /// <summary>
        /// HistoryItemParameters
        /// </summary>
        [DataMember(Name = "TagName")]
        private string _tagName = "";
        [DataMember(Name = "NeverDeleteHistory")]
        private bool _neverDeleteHistory = false;

        [DataMember(Name = "CheckTablesOnStart")]
        private bool _checkTablesOnStart = true;
        [DataMember(Name = "SaveToDisk")]
        private bool _saveToDisk = true;
        /// <summary>
        /// Ignored by the UI when NeverDeleteHistory is set, since DaysToKeepEnable is its
        /// negation.
        /// </summary>
        [DataMember(Name = "DaysToKeep")]
        private int _daysToKeep = 1;
        /// <summary>
        /// Starts as Null; Init switches it to OnTagChange when a loaded TimeFrequency is "0".
        /// </summary>
        [DataMember(Name = "SaveMode")]
        private HistorySaveMode _saveMode = HistorySaveMode.Null;
        [DataMember(Name = "IsOnTagChanged")]
        private bool _isOnTagChanged = false;
        [DataMember(Name = "IsTimeFrequency")]
        private bool _isTimeFrequency = true;
        [DataMember(Name = "IsTrigger")]
        private bool _isTrigger = false;
        [DataMember(Name = "TagChangeDeadBand")]
        private double _tagChangeDeadBand = 0.0;
        /// <summary>
        /// Stays null until assigned; the SaveTrigger setter skips PropertyChanging while the old
        /// value is null.
        /// </summary>
        [DataMember(Name = "SaveTrigger")]
        private string _saveTrigger;
        /// <summary>
        /// Either an '@'-prefixed reference or a positive integer; the TimeFrequency setter
        /// replaces anything else with "1", but a loaded "0" stays and marks on-change mode in
        /// Init.
        /// </summary>
        [DataMember(Name = "TimeFrequency")]
        private string _timeFrequency = "10";
        /// <summary>
        /// 0 selects file storage in ExistsOldFile; any other value is treated as a database type.
        /// </summary>
        [DataMember(Name = "HistoryType")]
        private int _historyType = 0;
        [DataMember(Name = "DatabaseConnection")]
        private string _databaseConnection;
        /// <summary>
        /// Null or empty means the ConnectionItems getter builds its list from the project's
        /// database connections instead.
        /// </summary>
        List<string> _connectionItems = null;
        /// <summary>
        /// Not persisted; holds the value TimeFrequency had before its last change.
        /// </summary>
        private string _lastTimeFrequency = "";
        /// <summary>
        /// Static, so every HistoryItem shares these combo box lists and the static setters replace
        /// them for all items.
        /// </summary>
        private static List<string> _tsFormatComboBoxItems = new List<string>
        {
            StringTable.HistoryItem_TsType_None,
            StringTable.HistoryItem_TsType_TsGmt0,
            StringTable.HistoryItem_TsType_TsLocal
        };
        private static List<string> _tsComboBoxItems = new List<string>
        {
            StringTable.HistoryView_TsFormatComboBox_24HourFormat,
            StringTable.HistoryView_TsFormatComboBox_12HourFormat
        };

        /// <summary>
        /// Each new instance gets its own Guid; Clone overwrites the clone's with the source's, and
        /// Dispose resets it to Guid.Empty.
        /// </summary>
        [DataMember(Name = "HistoryID")]
        private Guid _historyID = Guid.NewGuid();
        [DataMember(Name = "DefaultConfig")]
        private bool _defaultConfig = true;
        /// <summary>
        /// Runtime flags, not persisted.
        /// </summary>
        private bool _isDefaultItem;
        private bool _isValid;
        private bool _isNew;
        [DataMember(Name = "SaveTsFormatted")]
        private bool _saveTsFormatted = false;
        [DataMember(Name = "TsFormatIndex")]
        private int _tsFormatIndex = 0;
        [DataMember(Name = "TsFormatTypeIndex")]
        private int? _tsFormatTypeIndex = 0;
        /// <summary>
        /// Tri-state choice: null means none was made; CheckOldHistories passes it on only when the
        /// history type changed.
        /// </summary>
        private bool? _deleteOldhistory = null;
        /// <summary>
        /// Static and shared by all items; with several subscribers the automation ID getters
        /// receive the last handler's return value.
        /// </summary>
        public static event GetItemIndexHandler GetItemIndex;
        /// <summary>
        /// Builds "&lt;index&gt;&lt;suffix&gt;" from the index the GetItemIndex handler reports,
        /// e.g. index 3 gives "3ExpHistory"; with no handler the ID is empty. The other automation
        /// ID properties follow the same pattern with their own suffix.
        /// </summary>
        public string ExpHistoryAutomationID
        {
            get
            {
                if (GetItemIndex == null) return "";
                int innerIndex = GetItemIndex(this);
                return innerIndex + "ExpHistory";
            }
        }

        public string HistoryTagPickerAutomationID
        {
            get
            {
                if (GetItemIndex == null) return "";
                int innerIndex = GetItemIndex(this);
                return innerIndex + "History";
            }
        }

        public string SaveToDiskAutomationID
        {
            get
            {
                if (GetItemIndex == null) return "";
                int innerIndex = GetItemIndex(this);
                return innerIndex + "SaveToDisk";
            }
        }

        public string NeverDeleteHistoryAutomationID
        {
            get
            {
                if (GetItemIndex == null) return "";
                int innerIndex = GetItemIndex(this);
                return innerIndex + "NeverDeleteHistory";
            }
        }

        public string DaysToKeepAutomationID
        {
            get
            {
                if (GetItemIndex == null) return "";
                int innerIndex = GetItemIndex(this);
                return innerIndex + "DaysToKeep";
            }
        }

        public string IsOnTagChangedAutomationID
        {
            get
            {
                if (GetItemIndex == null) return "";
                int innerIndex = GetItemIndex(this);
                return innerIndex + "IsOnTagChanged";
            }
        }

        public string IsTimeFrequencyAutomationID
        {
            get
            {
                if (GetItemIndex == null) return "";
                int innerIndex = GetItemIndex(this);
                return innerIndex + "IsTimeFrequency";
            }
        }

        public string IsTriggerAutomationID
        {
            get
            {
                if (GetItemIndex == null) return "";
                int innerIndex = GetItemIndex(this);
                return innerIndex + "IsTrigger";
            }
        }

        public string DeadBandAutomationID
        {
            get
            {
                if (GetItemIndex == null) return "";
                int innerIndex = GetItemIndex(this);
                return innerIndex + "DeadBand";
            }
        }

        public string TimeFreqAutomationID
        {
            get
            {
                if (GetItemIndex == null) return "";
                int innerIndex = GetItemIndex(this);
                return innerIndex + "TimeFreq";
            }
        }

        /// <summary>
        /// Runs after deserialization, before any handlers can be attached, so the property calls
        /// here raise no events.
        /// </summary>
        [OnDeserialized]
        private void Init(StreamingContext c)
        {
            ChangeVState();

            // Loaded data with an empty id gets a new one so every item keeps a distinct
            // HistoryID.
            if (_historyID == Guid.Empty)
                _historyID = Guid.NewGuid();

            if (_tagName == null) _tagName = "";

            // Loaded items are forced back to saving to disk whatever value was stored.
            if (_saveToDisk != true)
                _saveToDisk = true;

            // A stored frequency of "0" means on-change saving: both flags and SaveMode are
            // switched, while the "0" itself is left in the field.
            if (_timeFrequency == "0")
            {
                _isTimeFrequency = false;
                _isOnTagChanged = true;
                SaveMode = HistorySaveMode.OnTagChange;
            }

            // Not a DataMember, so after deserialization it is null until reset here; Error
            // returns it.
            if (_messageBuilderXML == null)
                _messageBuilderXML = string.Empty;

            // Example: stored SaveTsFormatted true and no type index gives 1, false gives 0.
            if (_tsFormatTypeIndex == null)
                _tsFormatTypeIndex = _saveTsFormatted == true ? 1 : 0;

            // Snapshot of the loaded type; CheckOldHistories compares the current HistoryType
            // against it.
            _mcHistoryTypeSaved = _historyType;
        }

        /// <summary>
        /// Keeps the field defaults; Clone builds on this constructor.
        /// </summary>
        public HistoryItem()
        {
        }

        /// <summary>
        /// Seeds a new item from the document's default item through the setters, normalising
        /// values on the way, e.g. a default TimeFrequency of "0" becomes "1". Dead band, SaveMode,
        /// DefaultConfig and TsFormatTypeIndex are not copied, SaveToDisk is always true, and IsNew
        /// is set only when a default item exists.
        /// </summary>
        public HistoryItem(HistoryDocument doc)
        {
            if (doc.DefaultItem != null)
            {
                IsNew = true;
                DaysToKeep = doc.DefaultItem.DaysToKeep;
                NeverDeleteHistory = doc.DefaultItem.NeverDeleteHistory;
                CheckTablesOnStart = doc.DefaultItem.CheckTablesOnStart;

                SaveToDisk = true;

                IsOnTagChanged = doc.DefaultItem.IsOnTagChanged;
                IsTimeFrequency = doc.DefaultItem.IsTimeFrequency;
                IsTrigger = doc.DefaultItem.IsTrigger;


                SaveTrigger = doc.DefaultItem.SaveTrigger;
                TimeFrequency = doc.DefaultItem.TimeFrequency;

                HistoryType = doc.DefaultItem.HistoryType;
                DatabaseConnection = doc.DefaultItem.DatabaseConnection;

                SaveTsFormatted = doc.DefaultItem.SaveTsFormatted;
                TsFormatIndex = doc.DefaultItem.TsFormatIndex;
            }
        }

        public string TagName
        {
            get { return _tagName; }

            set
            {
                // An unchanged value returns early, so neither event is raised.
                if (_tagName != value)
                {
                    // PropertyChanging is raised only when replacing a non-null name, so the first
                    // assignment after disposal only raises PropertyChanged.
                    if (_tagName != null)
                    {
                        RegisterChanged("TagName");
                    }

                    _tagName = value;
                    ChangeVState();
                }
                else
                    return;

                RegisterModified("TagName");
            }
        }

        public bool NeverDeleteHistory
        {
            get { return _neverDeleteHistory; }

            set
            {
                if (_neverDeleteHistory != value)
                {
                    RegisterChanged("NeverDeleteHistory");
                    _neverDeleteHistory = value;

                    RegisterModified("NeverDeleteHistory");
                    // DaysToKeepEnable is derived from this flag, so bindings to it are refreshed
                    // too.
                    RegisterModified("DaysToKeepEnable");
                }
                else
                    return;

            }
        }

        public bool CheckTablesOnStart
        {
            get { return _checkTablesOnStart; }
            // No equality check: both events fire even when the value is unchanged.
            set
            {
                RegisterChanged("CheckTablesOnStart");
                _checkTablesOnStart = value;
                RegisterModified("CheckTablesOnStart");
            }
        }


        public bool SaveToDisk
        {
            get { return _saveToDisk; }
            set
            {
                if (_saveToDisk != value)
                {
                    RegisterChanged("SaveToDisk");
                    _saveToDisk= value;
                    RegisterModified("SaveToDisk");
                    // Raises DaysToKeepEnable as well, although that property reads only
                    // NeverDeleteHistory.
                    RegisterModified("DaysToKeepEnable");
                }
            }
        }
        
        public int DaysToKeep
        {
            get { return _daysToKeep; }
            set
            {
                if (_daysToKeep != value)
                {
                    RegisterChanged("DaysToKeep");
                    _daysToKeep = value;
                    RegisterModified("DaysToKeep");
                }
            }
        }

        public HistorySaveMode SaveMode
        {
            get { return _saveMode; }
            // Raises no PropertyChanging and has no equality check, so every assignment raises
            // PropertyChanged.
            set
            {
                _saveMode = value;

                RegisterModified("SaveMode");
            }
        }
        public void ChangeVState()
        { }
        public bool IsOnTagChanged
        {
            get { return _isOnTagChanged; }
            // Same pattern as the other flags: Changing, store, Changed, and nothing at all when
            // the value is equal.
            set
            {
                if (_isOnTagChanged != value)
                {
                    RegisterChanged("IsOnTagChanged");
                    _isOnTagChanged = value;
                    RegisterModified("IsOnTagChanged");
                }
                else
                    return;
            }
        }

        public bool IsTimeFrequency
        {
            get { return _isTimeFrequency; }
            set
            {
                if (_isTimeFrequency != value)
                {
                    RegisterChanged("IsTimeFrequency");
                    _isTimeFrequency = value;
                    RegisterModified("IsTimeFrequency");
                }
                else
                    return;
            }
        }

        public bool IsTrigger
        {
            get { return _isTrigger; }
            set
            {
                if (_isTrigger != value)
                {
                    RegisterChanged("IsTrigger");
                    _isTrigger = value;

                    RegisterModified("IsTrigger");
                }
                else
                    return;
            }
        }

        public double TagChangeDeadBand
        {
            get { return _tagChangeDeadBand; }
            set
            {
                // Exact double comparison; any difference, however small, counts as a change.
                if (_tagChangeDeadBand != value)
                {
                    RegisterChanged("TagChangeDeadBand");
                    _tagChangeDeadBand = value;

                    RegisterModified("TagChangeDeadBand");
                }
                else
                    return;
            }
        }

        public string SaveTrigger
        {
            get { return _saveTrigger; }
            set
            {
                // Same null rule as TagName: no PropertyChanging while the previous trigger is
                // null.
                if (_saveTrigger != value)
                {
                    if (_saveTrigger != null)
                    {
                        RegisterChanged("SaveTrigger");
                    }

                    _saveTrigger = value;
                }
                else
                    return;

                RegisterModified("SaveTrigger");
            }
        }

        public List<string> ConnectionItems
        {
            // Also notifies DatabaseConnection so a bound selection is re-evaluated against the
            // new list.
            set
            {
                _connectionItems = value;
                RegisterModified("ConnectionItems");
                RegisterModified("DatabaseConnection");
            }

            get
            {
                // The fallback list is built afresh on each read from the keys of
                // ProjectSettingsHandler.DataBaseConnections, so edits made to a returned fallback
                // list are not kept.
                if (_connectionItems == null || _connectionItems.Count == 0)
                {
                    List<string> retList = new List<string>();
                    foreach (string datastore in ProjectSettingsHandler.DataBaseConnections.Keys)
                    {
                        retList.Add(datastore);
                    }

                    return retList;
                }

                return _connectionItems;
            }
        }

        public string LastTimeFrequency
        {
            get { return _lastTimeFrequency; }
            set
            {
                if (_lastTimeFrequency != value)
                {
                    _lastTimeFrequency = value;
                    RegisterModified("LastTimeFrequency");
                }
            }
        }

        public string TimeFrequency
        {
            get { return _timeFrequency; }
            set
            {
                if (_timeFrequency != value)
                {
                    RegisterChanged("TimeFrequency");

                    // The field is written directly, so LastTimeFrequency is announced once, after
                    // the new frequency is stored.
                    _lastTimeFrequency = _timeFrequency;

                    int seconds;
                    int.TryParse(value, out seconds);

                    // Only the '@' prefix is checked for references; everything else must parse to
                    // a positive int.
                    this._timeFrequency = value.StartsWith('@'.ToString()) ? value : seconds > 0
                        ? value
                        : "1";
                }
                else
                    return;
                RegisterModified("LastTimeFrequency");
                RegisterModified("TimeFrequency");
            }
        }

        public int HistoryType
        {
            get { return _historyType; }
            set
            {
                if (_historyType != value)
                {
                    RegisterChanged("HistoryType");
                    _historyType = value;

                    RegisterModified("HistoryType");
                    // Also raises DatabaseVisibility, which depends on the storage type.
                    RegisterModified("DatabaseVisibility");
                }
                else
                    return;
            }
        }

        public string DatabaseConnection
        {
            get { return _databaseConnection; }
            set
            {
                if (_databaseConnection != value)
                {
                    RegisterChanged("DatabaseConnection");

                    _databaseConnection = value;
                }
                else
                    return;

                RegisterModified("DatabaseConnection");
            }
        }

        /// <summary>
        /// Changing this does not alter an already set TsFormatTypeIndex; the flag is only
        /// consulted while that index is null.
        /// </summary>
        public bool SaveTsFormatted
        {
            get
            {
                return _saveTsFormatted;
            }
            set
            {
                if (_saveTsFormatted != value)
                {
                    RegisterChanged("SaveTsFormatted");
                    _saveTsFormatted = value;

                    RegisterModified("SaveTsFormatted");
                }
            }
        }

        public static List<string> TsFormatComboBoxItems
        {
            get
            {
                return _tsFormatComboBoxItems;
            }

            set
            {
                _tsFormatComboBoxItems = value;
            }
        }

        public static List<string> TsComboBoxItems
        {
            get
            {
                return _tsComboBoxItems;
            }

            set
            {
                _tsComboBoxItems = value;
            }
        }

        public int TsFormatTypeIndex
        {
            get
            {
                // Falls back to the same rule Init and Clone use, 1 when SaveTsFormatted is true,
                // else 0.
                if (_tsFormatTypeIndex == null)
                    return _saveTsFormatted == true ? 1 : 0;

                return (int)_tsFormatTypeIndex;
            }

            set
            {
                // Comparing the nullable field with the int lets a null field count as different
                // from any value.
                if (_tsFormatTypeIndex != value)
                {
                    RegisterChanged("TsFormatTypeIndex");
                    _tsFormatTypeIndex = value;

                    RegisterModified("TsFormatTypeIndex");
                }
            }
        }

        public int TsFormatIndex
        {
            get
            {
                return _tsFormatIndex;
            }

            set
            {
                if (_tsFormatIndex != value)
                {
                    RegisterChanged("TsFormatIndex");
                    _tsFormatIndex = value;

                    RegisterModified("TsFormatIndex");
                }
            }
        }

        /// <summary>
        /// Reports whether history for the tag already exists in the storage chosen by HistoryType;
        /// an empty tag name has none.
        /// </summary>
        public bool ExistsOldFile()
        {
            if (string.IsNullOrEmpty(TagName))
                return false;

            switch (HistoryType)
            {
                    case 0:
                        // Without a History folder under the project path there are no files.
                        string historyPath = Paths.AppendProjectPath("History");
                        if (!Directory.Exists(historyPath))
                            return false;
                        // Example for tag "Pump1": "PUMP1_A.HF" and "Pump10.HF" both match,
                        // because the tag test is a case-insensitive prefix check, while
                        // "pump1.hf" does not, because the extension test is case-sensitive.
                        string[] files = Directory.GetFiles(historyPath);
                        for (int i = 0; i < files.Length; i++)
                        {
                            string fileName = Path.GetFileName(files[i]);
                            if (fileName.EndsWith(".HF"))
                            {
                                if (fileName.ToUpper().StartsWith(Tag.ToUpper()))
                                    return true;
                            }
                        }

                        return false;
                    default:
                        // Database storage needs a connection name to know where to look.
                        if (string.IsNullOrEmpty(DatabaseConnection))
                            return false;

                        bool tableExistsEsp = false;
                        DatabaseManager db = new DatabaseManager(DatabaseConnection);

                        string tagName;
                        // Tags that are not valid table names are converted to one before building
                        // the name.
                        if (!DatabaseManager.ValidateTableName(Tag))
                            tagName = DatabaseManager.TagNameToTableName(Tag);
                        else
                            tagName = Tag;

                        // Table names follow "hist_<tag>_<suffix>", with the suffix supplied by
                        // the connection.
                        string tableName = "hist_" + tagName + "_" + db.GetSuffix(DatabaseConnection);

                        // History counts as present only when the table exists and GetMaxId
                        // returns zero or more.
                        if (db.CheckTableExists(tableName)!=false)
                            tableExistsEsp = db.GetMaxId(tableName)>=0;

                        // The connection is closed before returning the result.
                        db.Close();

                        return tableExistsEsp;
            }
        }

        public Guid HistoryID
        {
            get { return _historyID; }
            // Raises no property events.
            set
            {
                if (this._historyID != value)
                {
                    this._historyID = value;
                }
                else
                    return;
            }
        }

        public bool DefaultConfig
        {
            get { return _defaultConfig; }
            // No equality check; also refreshes ConfigEnable and ConfigVisibility, which depend on
            // it.
            set
            {
                RegisterChanged("DefaultConfig");
                _defaultConfig = value;

                RegisterModified("DefaultConfig");
                RegisterModified("ConfigEnable");
                RegisterModified("ConfigVisibility");
            }
        }
        public bool IsDefaultItem
        {
            get { return _isDefaultItem; }
            // Raises no property events.
            set
            {
                if (_isDefaultItem != value)
                {
                    _isDefaultItem = value;
                }
                else
                    return;
            }
        }
        public bool DaysToKeepEnable
        {
            get { return !NeverDeleteHistory; }
        }

        public bool? DeleteOldHistory
        {
            get { return _deleteOldhistory; }
            // Raises no property events.
            set
            {
                _deleteOldhistory = value;
            }
        }

        /// <summary>
        /// Reads the stored name without '@'; the setter accepts the name with or without it and
        /// resolves it as a tag path.
        /// </summary>
        public string Tag
        {
            get
            {
                return TagName;
            }

            set
            {
                string tagPath;
                // Example: "@Motor.Speed" keeps tagPath as given and stores "Motor.Speed";
                // "Motor.Speed" produces tagPath "@Motor.Speed".
                if (value.StartsWith('@'.ToString()))
                {
                    tagPath = value;
                    value = value.Substring(1);
                }
                else
                    tagPath = string.Format("{0}{1}", '@', value);

                var tagEnumerator = new GeneralTagEnumerator(tagPath, null);

                // No tag found: the item is marked invalid and the old TagName is kept.
                if (!tagEnumerator.MoveNext())
                {
                    IsValid = false;
                    return;
                }

                // Validity is refreshed before the equality check, so assigning the same name
                // again still updates IsValid.
                IsValid = tagEnumerator.Current.IsValid;

                if (TagName == value)
                    return;

                TagName = value;

                object newItem = tagEnumerator.FindTag(tagEnumerator.Current);

                // Vectors and tag managers are still assigned; only a warning is logged.
                if (newItem is AbstractVector || newItem is TagManager)
                    Logger.Log(LogLevel.MessageSeverity.Warning, StringTable.HistoryWarning);

                // "Tag" is raised in addition to the "TagName" events from the TagName setter.
                RegisterModified("Tag");
            }
        }

        public bool IsValid
        {
            get { return _isValid; }
            // Only the Tag setter changes validity; the indexer reads it to report errors.
            private set
            {
                if (_isValid != value)
                {
                    _isValid = value;
                    RegisterModified("IsValid");
                }
                else
                    return;
            }
        }

        public bool IsNew
        {
            get { return _isNew; }
            set
            {
                if (_isNew != value)
                {
                    _isNew = value;
                    ChangeVState();
                    RegisterModified("IsNew");
                }
                else
                    return;
            }
        }

        /// <summary>
        /// Copies the configuration only, with the database connection, history type and
        /// check-tables flag. Dead band handlers and runtime values are not copied, and the new
        /// item gets no event subscribers.
        /// </summary>
        public object Clone()
        {
            // Built with the parameterless constructor, so the clone starts from field defaults;
            // IsNew, IsValid, IsDefaultItem, DeleteOldHistory, HistoryTypeSaved and
            // ConnectionItems keep those defaults.
            HistoryItem newItem = new HistoryItem();

            newItem.DaysToKeep = DaysToKeep;
            newItem.NeverDeleteHistory = NeverDeleteHistory;
            newItem.SaveMode = SaveMode;

            newItem.IsOnTagChanged = IsOnTagChanged;

            newItem.IsTimeFrequency = IsTimeFrequency;

            newItem.IsTrigger = IsTrigger;

            newItem.SaveToDisk = SaveToDisk;
            newItem.SaveTrigger = SaveTrigger;

            newItem.TagChangeDeadBand = TagChangeDeadBand;

            newItem.TagName = TagName;

            // The clone starts with "10", so a different source frequency leaves the clone's
            // LastTimeFrequency at "10"; a loaded "0" is normalised to "1".
            newItem.TimeFrequency = TimeFrequency;

            newItem.HistoryType = HistoryType;
            newItem.DatabaseConnection = DatabaseConnection;
            newItem.CheckTablesOnStart = CheckTablesOnStart;

            // The clone shares the source's identity, so both resolve to the same editor
            // reference.
            newItem.HistoryID = HistoryID;

            newItem.DefaultConfig = DefaultConfig;

            newItem.SaveTsFormatted = _saveTsFormatted;
            // Resolves a null index with the same SaveTsFormatted rule as the getter.
            newItem.TsFormatTypeIndex = _tsFormatTypeIndex == null ? _saveTsFormatted == true ? 1 : 0 : (int)_tsFormatTypeIndex;
            newItem.TsFormatIndex = _tsFormatIndex;

            return newItem;
        }

        /// <summary>
        /// IDataErrorInfo Members
        /// </summary>
        public event HistoryItem.CheckDocumentStatusHandler OnCheckDocumentStatus;

        public string Error
        {
            // Backed by _messageBuilderXML, which Init guarantees is not null after loading.
            get { return _messageBuilderXML; }
            set
            {
                if (value == _messageBuilderXML) return;
                _messageBuilderXML = value;
                RegisterModified("Error");
            }
        }

        public string this[string columnName]
        {
            get
            {
                string result = null;

                // A valid item reports no error for any column.
                if (IsValid)
                    return result;

                switch (columnName)
                {
                    // Only the Tag column has a message; all other columns return null.
                    case "Tag": result = StringTable.HistoryView_TagError; break;
                }

                return result;
            }
        }

        /// <summary>
        /// Runtime values below are not DataMembers and are not copied by Clone.
        /// </summary>
        public string LastValue
        {
            get
            {
                return this._lastValue;
            }

            set
            {
                this._lastValue = value;
            }
        }

        public int LastQuality
        {
            get
            {
                return this._lastQuality;
            }

            set
            {
                this._lastQuality = value;
            }
        }

        public object LastEngItem
        {
            get
            {
                return this._lastEngItem;
            }

            set
            {
                if (_lastEngItem == value)
                    return;

                this._lastEngItem = value;
            }
        }

        public int TimeCounter
        {
            get
            {
                return _timeCounter;
            }

            set
            {
                if (_timeCounter == value)
                    return;

                this._timeCounter = value;
            }
        }

        /// <summary>
        /// Set from the loaded HistoryType in Init; stays 0 for items that were never loaded.
        /// </summary>
        private int _mcHistoryTypeSaved = 0;

        public int HistoryTypeSaved
        {
            get { return _mcHistoryTypeSaved; }
            set 
            {
                if (_mcHistoryTypeSaved == value)
                    return;

                _mcHistoryTypeSaved = value;
            }
        }

        /// <summary>
        /// Example: loaded type 0, current type 1 and DeleteOldHistory true gives true; with equal
        /// types the result is null whatever was chosen.
        /// </summary>
        public bool? CheckOldHistories()
        {
            return HistoryType != _mcHistoryTypeSaved ? _deleteOldhistory : null;
        }

        public bool EvaluateSaveTrigger()
        {
            // With several handlers the last handler's result is returned; with none the trigger
            // counts as false.
            if (OnCheckDocumentStatus != null)
                return OnCheckDocumentStatus();

            return false;
        }

        /// <summary>
        /// Any handler with the same method is removed first, so registering one method twice
        /// leaves one entry.
        /// </summary>
        public void RegisterOnCheckDocumentStatus(CheckDocumentStatusHandler handler)
        {
            if (OnCheckDocumentStatus != null)
            {
                UnregisterOnCheckDocumentStatus(handler);
                OnCheckDocumentStatus += handler;
                return;
            }

            OnCheckDocumentStatus += handler;
        }

        public void UnregisterOnCheckDocumentStatus(CheckDocumentStatusHandler handler)
        {
            if (OnCheckDocumentStatus != null)
            {
                Delegate[] invokations = OnCheckDocumentStatus.GetInvocationList();

                for (int i = 0; i < invokations.Length; i++)
                {
                    Delegate invokation = invokations[i];
                    // Matching on Method alone also removes handlers of the same method bound to
                    // other instances.
                    if (invokation.Method == handler.Method)
                    {
                        OnCheckDocumentStatus -= (CheckDocumentStatusHandler)invokation;
                    }
                }
            }
        }

        private string _messageBuilderXML = string.Empty;

        /// <summary>
        /// The reference is keyed by HistoryID, so clones resolve to the same editor reference.
        /// </summary>
        public Kernel.Messages.EditorReference GetEditorReference()
        {
            return new HistoryEditorReference(HistoryID);
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While an application is being validated, no handlers are attached.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (PropertyChanged != null)
            {
                UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
                return;
            }

            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged != null)
            {
                Delegate[] invokations = PropertyChanged.GetInvocationList();

                for (int i = 0; i < invokations.Length; i++)
                {
                    Delegate invokation = invokations[i];

                    if (invokation.Method == handler.Method)
                    {
                        PropertyChanged -= (PropertyChangedEventHandler)invokation;
                    }
                }
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Event that signal the "Changed" args 
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Informs about the modifications of the attributes.
        /// </summary>
        private void RegisterModified(string nameProperty)
        {
            // Without subscribers nothing is raised, which is why setters run during construction
            // and loading are quiet.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(nameProperty));
        }



        #endregion

        #region INotifyPropertyChanging Members

        /// <summary>
        /// Event that signals the "ChangingContexts" args 
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Informs about the modifications of the attributes.
        /// </summary>
        private void RegisterChanged(string nameProperty)
        {
            // Raised before the field changes, so handlers can still read the old value.
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(nameProperty));
        }

        #endregion

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (PropertyChanging != null)
            {
                UnregisterOnPropertyChanging(handler);
                PropertyChanging += handler;
                return;
            }

            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging != null)
            {
                Delegate[] invokations = PropertyChanging.GetInvocationList();

                for (int i = 0; i < invokations.Length; i++)
                {
                    Delegate invokation = invokations[i];

                    if (invokation.Method == handler.Method)
                    {
                        PropertyChanging -= (PropertyChangingEventHandler)invokation;
                    }
                }
            }
        }

        public void Dispose()
        {
            // Dispose(true) does the work; later calls find the flag set and return.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns whether the document state allows the save trigger; see EvaluateSaveTrigger.
        /// </summary>
        public delegate bool CheckDocumentStatusHandler();

        /// <summary>
        /// Returns the item's position, used as the prefix of the automation IDs.
        /// </summary>
        public delegate int GetItemIndexHandler(HistoryItem item);

        /// <summary>
        /// Values of HistoryType: 0 keeps the history in the project's own files, 1 in a database.
        /// </summary>
        public enum HistoryItemType
        {
            Proprietary = 0,
            Database = 1
        }

        private bool isDispose = false;

        /// <summary>
        /// The first call with disposing true clears the id and the held references; event
        /// subscriptions are left attached.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.isDispose == false)
            {
                if (disposing)
                {
                    // Release managed resources here
                    this._historyID = Guid.Empty;
                    _lastEngItem = null;
                    _saveTrigger = null;
                    _tagName = null;
                }

                this.isDispose = true;
            }
        }

        /// <summary>
        /// Static, so the handler serves every HistoryItem; the same method replaces an earlier
        /// registration rather than being added twice.
        /// </summary>
        public static void RegisterGetItemIndex(GetItemIndexHandler handler)
        {
            // Skipped during application validation, which leaves the automation IDs empty.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (GetItemIndex != null)
            {
                UnregisterGetItemIndex(handler);
                GetItemIndex += handler;
                return;
            }

            GetItemIndex += handler;
        }

        public static void UnregisterGetItemIndex(GetItemIndexHandler handler)
        {
            if (GetItemIndex != null)
            {
                Delegate[] invokations = GetItemIndex.GetInvocationList();

                for (int i = 0; i < invokations.Length; i++)
                {
                    Delegate invokation = invokations[i];
                    if (invokation.Method == handler.Method)
                    {
                        GetItemIndex -= (GetItemIndexHandler)invokation;
                    }
                }
            }

            return;
        }

        private string _lastValue = null;
        /// <summary>
        /// New items start with quality 192; loaded items get 0, as field initializers do not run
        /// on deserialization.
        /// </summary>
        private int _lastQuality = 192;
        private object _lastEngItem = null;
        private int _timeCounter;
    }
}

#pragma warning restore 67
