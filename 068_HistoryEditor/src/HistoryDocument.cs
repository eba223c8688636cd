/*
 * Holds the history-logging settings of one project document: a list of history items, a template
 * item whose settings are copied to every item, an enable expression, a trigger and the table
 * layout. The editor fills the items through Save, SaveAs or SetItems. Save pushes the template
 * settings onto the items, compiles the enable expression with the DLL option on, and persists the
 * document through the base class. At runtime LoadSaveExpression either caches a constant
 * TRUE/FALSE or loads that compiled expression and subscribes it to the engine, and
 * EvaluateSaveTrigger then reads the current enable result. Tag search and rename, validation and
 * export of database history into per-day .HF files are also handled here.
 */
using Editors;
using Kernel;
using Kernel.DataBaseHelper;
using Kernel.Engine;
using Kernel.Exceptions;
using Kernel.Helpers;
using Kernel.History;
using DatabaseManager = Kernel.DataBaseHelper.DatabaseManager;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;
using ConfigSuite.ProjectSettings;

namespace HistoryEditor
{
    /// <summary>
    /// Persisted with DataContract serialization, which does not run the constructor, so
    /// OnDeserialized has to restore the defaults the constructor would set. LogicalExpr is listed
    /// as a known type because m_EnableLogic is stored through its interface type.
    /// </summary>
    [DataContract(Name = "HistoryDocument", Namespace = "HistoryEditor")]
    [KnownType(typeof(LogicalExpr))]
    public class HistoryDocument : AbstractDocument , IReferencedObject
    {
        [DataMember(Name = "Items")]
        private List<HistoryItem> m_Items;
        /// <summary>
        /// Source text of the enable expression. "TRUE" or "FALSE" in any letter case is treated as
        /// a constant; any other text is compiled as logic.
        /// </summary>
        [DataMember(Name = "Enable")]
        private string m_Enable;
        /// <summary>
        /// Compiled form of m_Enable. It is created lazily by UpdateEnableLogic and set back to
        /// null by LoadSaveExpression when the expression is a constant.
        /// </summary>
        [DataMember(Name = "EnableLogic")]
        private ILogicalExpr m_EnableLogic;
        /// <summary>
        /// Id of m_EnableLogic, taken when UpdateEnableLogic first creates the expression.
        /// </summary>
        [DataMember(Name = "EnableID")]
        private string m_EnableID;
        [DataMember(Name = "Trigger")]
        private string m_Trigger;
        /// <summary>
        /// Template item. UpdateItems copies its storage, timing and database settings onto every
        /// entry in m_Items.
        /// </summary>
        [DataMember(Name = "DefaultItem")]
        HistoryItem m_DefaultItem;
        /// <summary>
        /// Compared with 1 together with DefaultItem.HistoryType == 1 to decide single-table
        /// storage (see IsSingleTable).
        /// </summary>
        [DataMember(Name = "TableType")]
        private Int32 m_TableType;
        /// <summary>
        /// Null means no name has been set; the TableName getter then derives one, and Save/SaveAs
        /// store the document Name here.
        /// </summary>
        [DataMember(Name = "TableName")]
        private string m_TableName;
        [DataMember(Name = "StoreQuality")]
        private bool m_StoreQuality;

        /// <summary>
        /// TableType as seen by the previous UpdateItems call, used to detect a table type change
        /// between calls. It is not serialized, so OnDeserialized resets it to the loaded
        /// TableType.
        /// </summary>
        int m_LastType = 0;

        /// <summary>
        /// Raised by UpdateItems when the storage layout changed between calls. It is only cleared
        /// in one branch of UpdateItems.
        /// </summary>
        bool m_TableTypeChanged = false;

        private FillView m_FillViewEvent;

        private Dictionary<string, int> m_SingleTableColumnsOrder;

        /// <summary>
        /// Cached result of a constant enable expression. Null means EvaluateSaveTrigger must read
        /// m_EnableLogic instead.
        /// </summary>
        private bool? m_EnableValue;

        /// <summary>
        /// One factory shared by all documents; it creates both the expressions and the compilers.
        /// </summary>
        private static LogicalFactory m_LogicalFactory = new LogicalFactory();

        /// <summary>
        /// Compiler from the last BuildDll call; ClearExpression unloads it and Dispose disposes
        /// it.
        /// </summary>
        private ILogicalCompiler m_Compiler;

        private bool m_Disposed;

        public delegate void FillView(HistoryDocument doc);

        /// <summary>
        /// Only runs for new documents; deserialized ones get their Enable default from
        /// OnDeserialized instead.
        /// </summary>
        public HistoryDocument()
        {
            m_Items = new List<HistoryItem>();
            m_Enable = "TRUE";
            m_Trigger = "";
        }

        /// <summary>
        /// Lock-free accessors: each one reads the current delegate, builds the combined or reduced
        /// delegate, and swaps it in only if the field still holds what was read. If another thread
        /// changed the field in between, the loop retries with the newer value, so concurrent adds
        /// and removes are not lost.
        /// </summary>
        public event FillView FillViewEvent
        {
            add
            {
                FillView fill_view = m_FillViewEvent;
                FillView expected_fill_view;

                do
                {
                    expected_fill_view = fill_view;
                    fill_view = System.Threading.Interlocked.CompareExchange(ref m_FillViewEvent, (FillView)Delegate.Combine(expected_fill_view, value), expected_fill_view);
                }
                while (expected_fill_view != fill_view);
            }
            remove
            {
                FillView fill_view = m_FillViewEvent;
                FillView expected_fill_view;

                do
                {
                    expected_fill_view = fill_view;
                    fill_view = System.Threading.Interlocked.CompareExchange(ref m_FillViewEvent, (FillView)Delegate.Remove(expected_fill_view, value), expected_fill_view);
                }
                while (expected_fill_view != fill_view);
            }
        }

        /// <summary>
        /// Ensures at most one subscription per handler method. Any existing handlers with the same
        /// method are removed first, and then the handler is added once. Skipped entirely while the
        /// application is only being validated.
        /// </summary>
        public void RegisterFillViewEvent(FillView handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (m_FillViewEvent != null)
            {
                UnregisterFillViewEvent(handler);
                FillViewEvent += handler;
            }
            else
            {
                FillViewEvent += handler;
            }
        }

        /// <summary>
        /// Matches on Method only, not on the target object. Every subscribed delegate that calls
        /// the same method is removed, whichever instance it belongs to.
        /// </summary>
        public void UnregisterFillViewEvent(FillView handler)
        {
            Delegate[] invocationList = null;
            int i;

            if (m_FillViewEvent == null)
                return;

            invocationList = m_FillViewEvent.GetInvocationList();

            for (i = 0; i < invocationList.Length; i++)
            {
                if (((FillView)invocationList[i]).Method == handler.Method)
                    FillViewEvent -= ((FillView)invocationList[i]);
            }
        }

        public List<HistoryItem> Items
        {
            get { return m_Items; }
        }

        /// <summary>
        /// A null backing value reads as an empty string. A real change rebuilds the enable logic
        /// between the changing and changed notifications, so listeners see an expression that
        /// matches the new text.
        /// </summary>
        public string Enable
        {
            get
            {
                if (m_Enable != null)
                    return m_Enable;
                else
                    return "";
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

        /// <summary>
        /// Null reads as an empty string. The setter raises change notifications only when the
        /// value actually differs.
        /// </summary>
        public string Trigger
        {
            get
            {
                if (m_Trigger != null)
                    return m_Trigger;
                else
                    return "";
            }
            set
            {
                if (m_Trigger != value)
                {
                    SetChanging("Trigger");
                    m_Trigger = value;
                    SetChanged("Trigger");
                }
            }
        }

        /// <summary>
        /// Reference comparison. Assigning the same item again raises no notifications; UpdateItems
        /// reads this item on every save.
        /// </summary>
        public HistoryItem DefaultItem
        {
            get { return m_DefaultItem; }
            set
            {
                if (m_DefaultItem != value)
                {
                    SetChanging("DefaultItem");
                    m_DefaultItem = value;
                    SetChanged("DefaultItem");
                }
            }
        }

        public Int32 TableType
        {
            get
            {
                return m_TableType;
            }
            set
            {
                if (m_TableType != value)
                {
                    SetChanging("TableType");
                    m_TableType = value;
                    SetChanged("TableType");
                 }
            }
        }

        /// <summary>
        /// With no stored name, the getter returns "hist_" + Name + "_" + the project file, e.g.
        /// "hist_Doc1_" followed by the project file name.
        /// </summary>
        public string TableName
        {
            get
            {
                if (m_TableName != null)
                    return m_TableName;
                else
                    return "hist_" + Name + "_" + Paths.ProjectFile;
            }
            set
            {
                if (m_TableName != value)
                {
                    // Notifications are raised only when a non-empty name is replaced, so the
                    // first assignment does not mark the document as changed.
                    bool hadTableName = !string.IsNullOrEmpty(m_TableName);

                    if (hadTableName)
                        SetChanging("TableName");

                    m_TableName = value;

                    if (hadTableName)
                        SetChanged("TableName");
                }
            }
        }

        public bool StoreQuality
        {
            get { return m_StoreQuality; }
            set
            {
                if (m_StoreQuality != value)
                {
                    SetChanging("StoreQuality");
                    m_StoreQuality = value;
                    SetChanged("StoreQuality");
                }
            }
        }


        /// <summary>
        /// Hidden from property grids through Browsable(false); the value is neither serialized nor
        /// set anywhere in this class.
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, int> SingleTableColumnsOrder
        {
            get { return m_SingleTableColumnsOrder; }
            set { m_SingleTableColumnsOrder = value; }
        }

        private void UpdateEnableLogic()
        {
            if (m_EnableLogic == null)
            {
                m_EnableLogic = m_LogicalFactory.CreateExpr();
                m_EnableID = m_EnableLogic.Id;
            }

            if (bool.TryParse(Enable, out _))
            {
                m_EnableLogic.SourceCode = Enable.ToLower();
            }
            else
            {
                m_EnableLogic.SourceCode = Enable;
            }
        }

        public ILogicalExpr EnableLogic
        {
            get
            {
                return m_EnableLogic;
            }
        }

        /// <summary>
        /// Order matters: items are replaced, the template settings are pushed onto them (IsNew is
        /// kept), a table name is fixed, the enable expression is compiled, and then the overriding
        /// Save runs UpdateItems again with updateIsNew true before the base class writes the
        /// document.
        /// </summary>
        public void Save(IList<HistoryItem> list)
        {
            m_Items.Clear();

            foreach (var hi in list)
                m_Items.Add(hi);

            UpdateItems(false);

            // Sets the field directly, bypassing the TableName setter and its change
            // notifications.
            if (m_TableName == null)
                m_TableName = Name;

            SaveHistoryEntriesToDatabase();

            BuildDll(false);

            Save();
        }

        /// <summary>
        /// Replaces the items and fixes the table name, but makes no UpdateItems or BuildDll call
        /// here, unlike Save(list).
        /// </summary>
        public void SaveAs(IList<HistoryItem> list)
        {
            m_Items.Clear();

            foreach (var hi in list)
                m_Items.Add(hi);

            if (m_TableName == null)
                m_TableName = Name;

            SaveHistoryEntriesToDatabase();

            SaveAs();
        }

        private void SaveHistoryEntriesToDatabase()
        {

        }

        private void SaveHistoryItemToDatabase(HistoryItem hi, int listCount, int index)
        {
        }

        /// <summary>
        /// Removes the per-day history files of one item from the project's History folder. The
        /// extension check is case-sensitive, while the tag prefix is compared in upper case; for
        /// tag "Tank1", a file named "TANK1_yyyyMMdd.HF" is deleted.
        /// </summary>
        private void DeleteHistoryFiles(HistoryItem hi)
        {
            // Search and delete existing HF files for this Item
            string[] Files = Directory.GetFiles(Paths.AppendProjectPath("History"));
            string unitName;

            for (int i = 0; i < Files.Length; i++)
            {
                string j = Files[i];
                unitName = System.IO.Path.GetFileName(j);
                if (unitName.EndsWith(".HF"))
                    if (unitName.ToUpper().StartsWith((hi.Tag).ToUpper()))
                        File.Delete(j);
            }
        }

        /// <summary>
        /// Copies database history of every tag under hi.TagName into per-day .HF files, one file
        /// per tag and day that has rows. The database connection is closed in the finally block
        /// even if a query throws.
        /// </summary>
        private void SaveHistoryEntryToDatabase(HistoryItem hi)
        {
            DatabaseManager DataBaseConnection = null;
            try
            {
                DataBaseConnection = new DatabaseManager(hi.DatabaseConnection);
                IList<ITag> tags = GetItemITags(hi.TagName);

                foreach (var tag in tags)
                {
                    string tagName;

                    // table name from tag (in single table style) 
                    if (tag.Name.ValueString.Contains('/') == true)
                        tagName = tag.Name.ValueString.Split('/')[1];
                    else
                        tagName = tag.Name.ValueString;

                    string tableName = tagName;

                    // Names the database would reject are converted. The result is wrapped as
                    // "hist_<name>_<suffix>", with the suffix taken from the connection.
                    if (!DatabaseManager.ValidateTableName(tableName))
                        tableName = DatabaseManager.TagNameToTableName(tableName);

                    tableName = "hist_" + tableName + "_" + DataBaseConnection.GetSuffix(hi.DatabaseConnection);

                    DateTime firstDate = DataBaseConnection.GetFirstHistoricDate(tableName);

                    // A default date means the table has no history, so the tag is skipped.
                    if (firstDate.Date == default(DateTime))
                        continue;

                    string pt = Paths.AppendProjectPath("History");

                    // Walks whole days from midnight of the first stored date up to now. Each
                    // query covers 00:00:00 to 23:59:59 of that day, and days without rows produce
                    // no file.
                    for (DateTime searchDate = firstDate.Date; searchDate < DateTime.Now; searchDate = searchDate.AddDays(1.0))
                    {
                        List<HistoryEngItem> values = DataBaseConnection.GetHistoryEngItem(tableName, searchDate, searchDate.AddDays(1.0).AddSeconds(-1.0), false, false);

                        if (values.Count == 0)
                            continue;

                        // Produces "<TAG>_<yyyyMMdd>.HF" with the tag upper-cased, e.g.
                        // "LEVEL_yyyyMMdd.HF". This is the same prefix DeleteHistoryFiles matches
                        // on.
                        string historyDate = string.Format("{0}_{1:yyyyMMdd}.{2}", tagName.ToUpper(), searchDate, "HF");

                        string fileName = Paths.FormPath(pt, historyDate);
                        Mutex mut = null;

                        try
                        {
                            bool isNew;
                            // Named mutex keyed on the upper-cased full path, so every process
                            // writing the same file waits its turn. Directory separators are
                            // replaced with '_' because the backslash has a special meaning in
                            // mutex names.
                            mut = new Mutex(true, fileName.ToUpper().Replace(System.IO.Path.DirectorySeparatorChar.ToString(), "_"), out isNew);

                            // A mutex created just now is already owned through initiallyOwned; an
                            // existing one must be waited for first. Both cases end with
                            // ReleaseMutex in the finally block.
                            if (isNew == false)
                                mut.WaitOne();

                            // Get the history file writter
                            using (FileStream fs = new FileStream(fileName, FileMode.Append, FileAccess.Write))
                            {
                                foreach (HistoryEngItem hei in values)
                                {
                                    HistoryEngItem heiAux = hei;
                                    // Converts the Timestamp we read in local time to UTC before storing to the history files.
                                    heiAux.Timestamp = new DateTime(hei.Timestamp).ToUniversalTime().Ticks;
                                    // Each record is written with a Base128 length prefix, so a
                                    // reader can read the file back record by record. Append mode
                                    // keeps records already in the file.
                                    Serializer.SerializeWithLengthPrefix(fs, hei, PrefixStyle.Base128);
                                }

                            } // Close file so it can be used by another application
                        }
                        catch (System.Exception)
                        {
                        }
                        finally
                        {
                            if (mut != null)
                                mut.ReleaseMutex();

                            mut = null;
                        }
                    }
                }
            }
            finally
            {
                if (DataBaseConnection != null)
                    DataBaseConnection.Close();
            }
        }

        /// <summary>
        /// Drops the history table of one item, named "hist_&lt;tag&gt;_&lt;suffix&gt;" as in
        /// SaveHistoryEntryToDatabase, but built from hi.Tag without splitting on '/'.
        /// </summary>
        private void DropTableOnStart(HistoryItem hi)
        {
            DatabaseManager DataBaseConnection = null;
            string tableName;
            string tagName = hi.Tag;

        
            try
            {
                DataBaseConnection = new DatabaseManager(hi.DatabaseConnection);
                string tagTable = tagName;

                if (!DatabaseManager.ValidateTableName(tagName))
                {
                    tagTable = DatabaseManager.TagNameToTableName(tagName);
                }

                tableName = "hist_" + tagTable + "_" + DataBaseConnection.GetSuffix(hi.DatabaseConnection);

                DataBaseConnection.DropTable(tableName);
            }
            finally
            {
                if (DataBaseConnection != null)
                    DataBaseConnection.Close();
            }
        }

        private void DeleteOldHistoryDBFile(HistoryItem hi, string fileName)
        {
        }

        /// <summary>
        /// Copies the template settings to every item and works out whether the storage layout
        /// changed. With DefaultItem null it does nothing. Example: HistoryType 1, TableType 1 and
        /// m_LastType 0 set m_TableTypeChanged; because m_LastType then becomes 1, an unchanged
        /// second call no longer takes that branch.
        /// </summary>
        public void UpdateItems(bool updateIsNew)
        {
            bool typeChanged = false;
            bool? deleteOldHistory = null;

            if (DefaultItem == null)
                return;

            // A type change counts only for items that were saved before (not new), have an old
            // file, and have a saved type different from the template's type.
            foreach (var item in m_Items)
            {
                if (item.HistoryTypeSaved != DefaultItem.HistoryType && !item.IsNew && item.ExistsOldFile())
                    typeChanged = true;
            }

            // HistoryType 1 with a different TableType than the last call always means the table
            // layout changed, whether or not items changed type.
            if (DefaultItem.HistoryType == 1 && TableType != m_LastType)
            {
                m_TableTypeChanged = true;
            }
            else if (typeChanged)
            {
                if (DefaultItem.HistoryType == 1 && TableType == 1)
                    m_TableTypeChanged = true;
                else if (DefaultItem.HistoryType == 0 && m_LastType == 1)
                    m_TableTypeChanged = true;
                else
                {
                    // Covers the remaining type changes, such as moving from single table to
                    // multi-table without the table type flag. Old history is flagged for deletion
                    // only when running in runtime mode; otherwise deleteOldHistory stays null.
                    m_TableTypeChanged = false;

                    if (Program.IsRuntime)
                        deleteOldHistory = true;
                }
            }

            m_LastType = TableType;

            foreach (var item in m_Items)
            {
                item.IsOnTagChanged = DefaultItem.IsOnTagChanged;
                item.IsTimeFrequency = DefaultItem.IsTimeFrequency;
                item.IsTrigger = DefaultItem.IsTrigger;
                item.TimeFrequency = DefaultItem.TimeFrequency;
                item.SaveToDisk = DefaultItem.SaveToDisk;
                item.DaysToKeep = DefaultItem.DaysToKeep;
                item.NeverDeleteHistory = DefaultItem.NeverDeleteHistory;
                item.SaveTsFormatted = DefaultItem.SaveTsFormatted;
                item.TsFormatIndex = DefaultItem.TsFormatIndex;
                item.TsFormatTypeIndex = DefaultItem.TsFormatTypeIndex;
                item.SaveTrigger = DefaultItem.SaveTrigger;
                item.DatabaseConnection = DefaultItem.DatabaseConnection;
                item.CheckTablesOnStart = DefaultItem.CheckTablesOnStart;

                // Only items that meet the same condition as the first loop receive the decision;
                // the others keep their current DeleteOldHistory.
                if (item.HistoryTypeSaved != DefaultItem.HistoryType && !item.IsNew && item.ExistsOldFile())
                    item.DeleteOldHistory = deleteOldHistory;

                item.HistoryType = DefaultItem.HistoryType;

                // Clearing IsNew makes these items count as saved in the next type-change check.
                if (updateIsNew)
                    item.IsNew = false;
            }
        }

        /// <summary>
        /// Replaces the items only; no template settings are copied and nothing is saved.
        /// </summary>
        public void SetItems(IList<HistoryItem> list)
        {
            m_Items.Clear();

            foreach (var hi in list)
                m_Items.Add(hi);
        }

        /// <summary>
        /// HasFile is set first so that the base Save treats the document as having a file.
        /// </summary>
        public void CreateAndSave()
        {
            HasFile = true;

            Save();
        }

        /// <summary>
        /// Runs UpdateItems with updateIsNew true before the base class writes, so the stored items
        /// carry the template settings and are no longer new.
        /// </summary>
        public override void Save()
        {
            UpdateItems(true);

            base.Save();
        }

        /// <summary>
        /// Collects tag references in Enable, Trigger and each item's TagName. When replace is
        /// true, matches are renamed in place. Growth of the list past previousCount is how a hit
        /// in the current source is detected.
        /// </summary>
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            List<MessageData> list = new List<MessageData>();

            bool refFound = false;
            int previousCount = 0;

            // Enable is searched only when it contains an '@', meaning it holds at least one tag
            // reference.
            if (Enable.Contains('@'))
            {
                previousCount = list.Count;
                SearchTags(searchEntry, Enable, list, GetEditorReference("Enable"), isCaseSensitive, isMatchWholeWord);

                if (replace && list.Count > previousCount)
                {
                    refFound = true;

                    MessageData msg = list[list.Count - 1];
                    HistoryEditorReference saveRef = msg.m_Reference as HistoryEditorReference;

                    // Only the tags found in Enable are renamed; the rest of the expression stays.
                    Enable = ReplaceFoundTags(Enable, list, previousCount, newName);
                }
            }

            previousCount = list.Count;

            // A trigger without '@' is a bare tag name, so it is prefixed for the search. On
            // rename the whole trigger is replaced: "Pump1" becomes newName, and "@Pump1" becomes
            // "@" + newName.
            if (!string.IsNullOrEmpty(this.Trigger))
            {
                if (this.Trigger.Contains('@'))
                    SearchTags(searchEntry, this.Trigger, list, GetEditorReference("Trigger"), isCaseSensitive, isMatchWholeWord);
                else
                    SearchTags(searchEntry, '@' + this.Trigger, list, GetEditorReference("Trigger"), isCaseSensitive, isMatchWholeWord);


                if (replace && list.Count > previousCount)
                {
                    refFound = true;

                    MessageData msg = list[list.Count - 1];
                    HistoryEditorReference saveRef = msg.m_Reference as HistoryEditorReference;

                    if (!this.Trigger.StartsWith("@"))
                        this.Trigger = newName;
                    else
                        this.Trigger = '@' + newName;
                }
            }


            // Each item's tag is searched separately. On a hit, the reference line is set to the
            // item's index so the editor can point at that row, and with replace the whole TagName
            // is overwritten.
            foreach (var item in this.Items)
            {
                previousCount = list.Count;
                SearchTags(searchEntry, item.TagName, list, GetEditorReference(), isCaseSensitive, isMatchWholeWord);

                if (list.Count > previousCount)
                {
                    if (replace)
                    {
                        refFound = true;

                        item.TagName = newName;
                    }

                    ((HistoryEditorReference)(list[list.Count - 1].m_Reference)).Line = Items.IndexOf(item);
                }
            }

            return list;
        }

        /// <summary>
        /// Gives the expression with each tag that the search listed from index first on renamed
        /// to newName, keeping its '@'.
        /// </summary>
        private static string ReplaceFoundTags(string expression, List<MessageData> found, int first, string newName)
        {
            // Collects the tag names reported by the search from index first on. Earlier entries
            // belong to other sources and are left out.
            var names = new HashSet<string>();
            for (int i = first; i < found.Count; i++)
                names.Add(found[i].m_sMessage);

            var tags = new List<KeyValuePair<int, int>>();
            using (TagEnumerator tagEnumerator = new TagEnumerator(expression))
            {
                while (tagEnumerator.MoveNext())
                {
                    string tagFull = tagEnumerator.Current?.TagFull;
                    // Spaces are dropped and the leading character is skipped before lookup, so "@
                    // A1" matches a found name "A1". Position and full length are recorded for the
                    // rewrite.
                    if (tagFull != null && names.Contains(tagFull.Replace(" ", "").Substring(1)))
                        tags.Add(new KeyValuePair<int, int>(tagEnumerator.Current.Position, tagFull.Length));
                }
            }

            // From the last tag to the first, so the positions of the earlier ones stay valid.
            for (int i = tags.Count - 1; i >= 0; i--)
                expression = expression.Remove(tags[i].Key + 1, tags[i].Value - 1).Insert(tags[i].Key + 1, newName);

            return expression;
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Repeats the constructor default, because deserialization skips the constructor.
            if (string.IsNullOrEmpty(m_Enable))
                m_Enable = "TRUE";

            // Syncing here stops the first UpdateItems after loading from treating the loaded
            // table type as a change.
            m_LastType = m_TableType;
        }

        public string EnableID
        {
            get { return m_EnableID; }

        }

        public override EditorReference GetEditorReference()
        {
            return new HistoryEditorReference(this.Name);
        }

        /// <summary>
        /// The label is the document name plus the part, e.g. "Doc1 - Trigger"; info is also passed
        /// on as a separate value.
        /// </summary>
        public EditorReference GetEditorReference(string info)
        {
            return new HistoryEditorReference(this.Name + " - " + info, info);
        }

        /// <summary>
        /// Only items with a non-empty Tag are reported.
        /// </summary>
        public override IList<object> getLogicalObjects()
        {
            List<object> list = new List<object>();

            if (Items != null)
            {
                foreach (HistoryItem item in Items)
                {
                    if (!String.IsNullOrEmpty(item.Tag))
                        list.Add(item);
                }
            }

            return list;
        }

        public override string getLogicalObjectDescription(object logicalObject)
        {
            HistoryItem hi = logicalObject as HistoryItem;

            if (hi != null)
                return hi.Tag;
            else
                return logicalObject.ToString();
        }

        /// <summary>
        /// Called at runtime start. A constant TRUE/FALSE is cached and needs no compiled logic.
        /// Any other text goes through BuildDll(true), which loads an existing DLL if there is one
        /// and compiles otherwise; the expression is then subscribed to the engine.
        /// </summary>
        public void LoadSaveExpression(Kernel.Engine.IEngine eng)
        {
            string enableExpression = m_Enable.ToUpper();

            if (enableExpression == "TRUE")
            {
                m_EnableValue = true;
                m_EnableLogic = null;
            }
            else if (enableExpression == "FALSE")
            {
                m_EnableValue = false;
                m_EnableLogic = null;
            }
            else
            {
                m_EnableValue = null;
                BuildDll(true);
                m_EnableLogic.Subscribe(eng, this, 0, true);
            }
        }

        /// <summary>
        /// Undoes the subscription made by LoadSaveExpression. Nothing is subscribed for constant
        /// expressions, whose logic is null.
        /// </summary>
        public void UnloadSaveExpression(Kernel.Engine.IEngine eng)
        {
            if (m_EnableLogic != null)
                m_EnableLogic.Subscribe(eng, this, 0, false);
        }

        /// <summary>
        /// Checks in order: the cached constant, then no logic (false), then the last result. If
        /// the expression has not run yet, it is executed once on demand. Any failure there is
        /// logged against this document and read as false, so history is not saved.
        /// </summary>
        public bool EvaluateSaveTrigger()
        {
            bool result = false;

            try
            {
                if (m_EnableValue.HasValue)
                {
                    result = m_EnableValue.Value;
                    return result;
                }

                if (m_EnableLogic == null)
                {
                    result = false;
                    return result;
                }

                result = m_EnableLogic.LastResultBool;
                return result;
            }
            catch (ExprNotExecutedExpection) 
            {
                try
                {
                    m_EnableLogic.Execute(null);

                    result = m_EnableLogic.LastResultBool;
                    return result;
                }
                catch (System.Exception ex)
                {
                    Logger.Log(LogLevel.MessageSeverity.Error, new MessageData(StringTable.History_EnableExpr_Error,
                                                                               FullNameDocument, ex, this.GetEditorReference()));
                    result = false;

                    return result;
                }
            }
        }

        /// <summary>
        /// Does nothing until BuildDll has created a compiler.
        /// </summary>
        public void ClearExpression()
        {
            if (m_Compiler == null)
                return;
            else
                m_Compiler.Unload();
        }

        /// <summary>
        /// Re-runs the expression only while it is subscribed, which after LoadSaveExpression means
        /// a non-constant Enable.
        /// </summary>
        public void EnableChanged()
        {
            if(m_EnableLogic == null)
                return;

            if(m_EnableLogic.IsSubscribed)
            {
                m_EnableLogic.Execute<bool>(null);
            }
        }

        /// <summary>
        /// Checks the document without changing the runtime state: a separate compiler with
        /// GenerateDll off compiles a throwaway copy of the enable expression, so m_Compiler and
        /// m_EnableLogic are untouched.
        /// </summary>
        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            bool result = base.Validate(ref errors, detailedValition);
            TagEnumerator sourceEnum = null;
            KeyValuePair<EnumTagStringErrors, string> error;

            Paths.ReturnCompiledGroupName(FullName, Editor.DocDirectory);

            ILogicalCompiler lc = new LogicalFactory().CreateCompiler(true);
            lc.GenerateDll = false;

            ILogicalExpr enableTest = m_LogicalFactory.CreateExpr();

            if (bool.TryParse(Enable, out _))
                enableTest.SourceCode = Enable.ToLower();
            else
                enableTest.SourceCode = Enable;

            lc.Units.Add(enableTest);

            if (!bool.TryParse(Enable, out _))
            {
                // All '@' marks are removed and one is put in front, so the enumerator parses the
                // text as a tag string; "@A + @B" is checked as "@A + B". Each tag syntax error
                // adds one message and fails validation.
                sourceEnum = new TagEnumerator("@" + Enable.Replace('@'.ToString(), ""));

                while (sourceEnum.MoveNext())
                {
                    if (sourceEnum.Current == null)
                        continue;
                    else if (sourceEnum.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
                    {
                        errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error,
                                                                 string.Format("{0} - {1}", sourceEnum.Current.ErrorCode.Key, sourceEnum.Current.ErrorCode.Value),
                                                                 "Enable", "Enable"), FullNameDocument, GetEditorReference()));

                        result = false;
                    }
                }

                sourceEnum.Dispose();
                sourceEnum = null;
            }

            foreach (HistoryItem item in this.Items)
            {
                if (string.IsNullOrEmpty(item.Tag))
                    continue;

                // Each non-empty item tag is parsed the same way. Errors point to the item's row,
                // and the message uses a 1-based number ("Item 1" for index 0).
                sourceEnum = new GeneralTagEnumerator("@" + item.Tag.Replace('@'.ToString(), ""));

                if (sourceEnum != null)
                {
                    while (sourceEnum.MoveNext())
                    {
                        if (sourceEnum.Current != null)
                        {
                            error = sourceEnum.Current.ErrorCode;

                            if (error.Key != EnumTagStringErrors.NoError)
                            {
                                HistoryEditorReference reference = (HistoryEditorReference)GetEditorReference();
                                reference.Line = this.Items.IndexOf(item);

                                errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error,
                                                                         string.Format("{0} - {1}", sourceEnum.Current.ErrorCode.Key, sourceEnum.Current.ErrorCode.Value),
                                                                         string.Format("Item {0}", Items.IndexOf(item) + 1), "Tag"),
                                                           FullNameDocument, reference));

                                result = false;
                            }
                        }
                    }

                    sourceEnum.Dispose();
                    sourceEnum = null;
                }
            }

            // Compilation errors are added after the tag errors, with the compiler's line number
            // as the reference.
            if (!lc.Compile(true))
            {

                foreach (ICompilationError e in lc.Errors)
                {
                    errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, e.Error, "Compiler", "Code"),
                                               FullNameDocument, e.Line.ToString()));
                }

                result = false;

                return result;
            }
            else
            {
                return result;
            }

        }



        /// <summary>
        /// Creates a new compiler on every call, with the current enable expression as its only
        /// unit. At runtime an existing "&lt;Folder&gt;/…CustomLogic.&lt;Name&gt;.dll" is loaded
        /// rather than recompiled; otherwise the result of Compile is returned.
        /// </summary>
        public override bool BuildDll(bool isRuntime = false)
        {
            m_Compiler = m_LogicalFactory.CreateCompiler(true);
            m_Compiler.GenerateDll = true;
            UpdateEnableLogic();
            m_Compiler.Units.Add(this.m_EnableLogic);
            m_Compiler.Name = Name;
            m_Compiler.Path = Folder;

            string dllFileName = System.IO.Path.Combine(this.Folder, "ValroVo.CustomLogic." + this.Name) + ".dll";

            if (isRuntime && File.Exists(dllFileName))
            {
                return m_Compiler.Load();
            }

            if (m_Compiler.Compile(false))
                return true;

            return false;
        }

        /// <summary>
        /// True only when the template uses history type 1 and TableType is 1; false with no
        /// template.
        /// </summary>
        public bool IsSingleTable
        {
            get
            {
                if (DefaultItem != null)
                {
                    if (DefaultItem.HistoryType == 1)
                        return TableType == 1;
                }
                return false;
            }
        }

        /// <summary>
        /// Resolves only the first token of "@" + tagName. If it parses without error and resolves
        /// to a tag, a vector or the tag manager, all tags beneath it are collected. Anything else
        /// gives an empty list.
        /// </summary>
        public List<ITag> GetItemITags(string tagName)
        {
            List<ITag> tags = new List<ITag>();

            GeneralTagEnumerator sourceEnum = new GeneralTagEnumerator("@" + tagName);
            ITypeString parentTag = null;

            if (sourceEnum.MoveNext())
                if (sourceEnum.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
                    parentTag = sourceEnum.FindTag(sourceEnum.Current);

            if (parentTag is ITag)
            {
                TagManager.GetAllITags(parentTag, tags);
            }
            else if (parentTag is AbstractVector)
            {
                TagManager.GetAllITags(parentTag, tags);
            }
            else if (parentTag is TagManager)
            {
                TagManager.GetAllITags(parentTag, tags);
            }

            sourceEnum.Dispose();
            return tags;
        }

        /// <summary>
        /// Runs once, guarded by m_Disposed. Managed resources (compiler, expression, every item)
        /// are released only when disposing is true, before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_Disposed)
                return;

            if (disposing)
            {
                m_Enable = null;
                m_EnableID = null;
                m_EnableValue = null;
                m_TableName = null;

                if (m_Compiler != null)
                {
                    m_Compiler.Dispose();
                    m_Compiler = null;
                }

                if (m_EnableLogic != null)
                {
                    m_EnableLogic.Dispose();
                    m_EnableLogic = null;
                }

                if (m_Items != null)
                {
                    for (int i = 0; i < m_Items.Count; i++)
                    {
                        m_Items[i].Dispose();
                        m_Items[i] = null;
                    }

                    m_Items.Clear();
                    m_Items = null;
                }
            }

            base.Dispose(disposing);

            m_Disposed = true;
        }
    }
}
