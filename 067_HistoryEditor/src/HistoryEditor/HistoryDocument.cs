/*
 * Keeps a list of history items, a default item whose storage settings are copied onto every item,
 * a trigger, table settings and an "enable" boolean expression, all serialized through the
 * data-contract members. A save with a new list runs UpdateItems, MigrateHistories, BuildDll and
 * Save in that order. UpdateItems decides whether migration is skipped and whether each item's old
 * history is deleted, and MigrateHistories then moves or discards history between database tables
 * and .HF files. At runtime LoadSaveExpression either fixes the enable result for a literal TRUE
 * or FALSE, or compiles and subscribes the expression, and EvaluateSaveTrigger reads that result.
 * GetTagReferences finds tags in the expression, the trigger and the item tags, can rename them,
 * and then saves and refreshes the registered views.
 */
namespace HistoryEditor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    using Editors;
    using Kernel.DataBaseHelper;
    using System.Runtime.Serialization;
    using global::ConfigSuite.Internationalization;
    using Kernel;
    using Kernel.Engine;
    using Kernel.History;
    using Kernel.Logic;
    using Kernel.Messages;
    using Kernel.Tag;
    using WPFHelpers.Dialogs;
    using ProtoBuf;
    using System.Threading;
    using Kernel.Helpers;
    using ConfigSuite.ProjectSettings;
    using Kernel.Exceptions;

    [DataContract(Name = "HistoryDocument", Namespace = "HistoryEditor")]
    [KnownType(typeof(LogicalExpr))]
    public partial class HistoryDocument : AbstractDocument, IReferencedObject
    {
        /// <summary>
        /// One factory shared by every document; it creates the expression and compiler objects
        /// used by EvaluateEnableExpression, Validate and BuildDll.
        /// </summary>
        private static LogicalFactory logicalFactory = new LogicalFactory();

        /// <summary>
        /// Save, SaveAs and SetItems clear and refill this same list instance rather than assigning
        /// a new one, so a list obtained earlier through Items keeps seeing the current items until
        /// Dispose sets the field to null.
        /// </summary>
        [DataMember(Name = "Items")] private List<HistoryItem> items;

        public event FillView FillViewEvent;

        /// <summary>
        /// Source text of the enable expression. The constructor and OnDeserialized set it to
        /// "TRUE", and LoadSaveExpression treats "TRUE" and "FALSE" in any case as fixed results
        /// that need no compiling.
        /// </summary>
        [DataMember(Name = "Enable")] private string enable;
        /// <summary>
        /// Created on demand by EvaluateEnableExpression, and set back to null by
        /// LoadSaveExpression for literal values, so every use has to check it for null.
        /// </summary>
        [DataMember(Name = "EnableLogic")] private ILogicalExpr enableLogic;
        /// <summary>
        /// Copied from the expression's Id only when EvaluateEnableExpression creates the
        /// expression, so it follows the first expression object that was created.
        /// </summary>
        [DataMember(Name = "EnableID")] private string enableID;
        [DataMember(Name = "Trigger")] private string trigger;

        /// <summary>
        /// Template item: UpdateItems copies its history type, connection, retention and timing
        /// settings onto every item. While it is null, nothing is copied and no migration question
        /// is asked.
        /// </summary>
        [DataMember(Name = "DefaultItem")] private HistoryItem defaultItem;

        /// <summary>
        /// With the default item's HistoryType 1, the value 1 selects the single-table layout
        /// reported by IsSingleTable.
        /// </summary>
        [DataMember(Name = "TableType")] private int tableType;
        [DataMember(Name="TableName")] private string tableName;
        /// <summary>
        /// Table type seen at the last UpdateItems call or at load. It is not serialized, and
        /// UpdateItems compares it with TableType to detect a change of layout.
        /// </summary>
        private int oldTableType;
        /// <summary>
        /// Set by UpdateItems when the structure changed in a way that migration does not handle,
        /// and read by MigrateHistories to do nothing in that case.
        /// </summary>
        private bool skipMigration;
        [DataMember(Name = "StoreQuality")] private bool storeQuality;

        /// <summary>
        /// Fixed result for a literal TRUE or FALSE expression. Null means EvaluateSaveTrigger must
        /// read the compiled expression instead.
        /// </summary>
        private bool? enableResult;
        /// <summary>
        /// Built by BuildDll, unloaded by ClearExpression and disposed by Dispose.
        /// </summary>
        private ILogicalCompiler enableCompiler;
        private bool disposed;

        /// <summary>
        /// Data-contract deserialization does not run this constructor, which is why OnDeserialized
        /// restores the default "TRUE" separately.
        /// </summary>
        public HistoryDocument()
        {
            this.items = new List<HistoryItem>();
            this.enable = "TRUE";
            this.trigger = "";
        }

        /// <summary>
        /// Keeps at most one subscription per handler method: any existing subscriptions with the
        /// same method are removed before the handler is added. Nothing is registered while the
        /// application is being validated.
        /// </summary>
        public void RegisterFillViewEvent(FillView handler)
        {
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }
            if (FillViewEvent == null)
            {
                FillViewEvent += handler;
            }
            else
            {
                UnregisterFillViewEvent(handler);
                FillViewEvent += handler;
            }
        }

        public void UnregisterFillViewEvent(FillView handler)
        {
            if (FillViewEvent != null)
            {
                // The invocation list is a copied array, so removing entries from the event inside
                // the loop does not disturb the iteration.
                Delegate[] invocationList = FillViewEvent.GetInvocationList();
                for(int i = 0; i < invocationList.Length; i++)
                {
                    Delegate invocation = invocationList[i];
                    // Matching is by method only, so a subscription of the same method on a
                    // different target instance is removed as well.
                    if (invocation.Method == handler.Method)
                    {
                        FillViewEvent -= (FillView)invocation;
                    }
                }
            }
        }
        /// <summary>
        /// Not a data member, so it is not written with the document; it is set and read only
        /// through SingleTableColumnsOrder.
        /// </summary>
        private Dictionary<string, int> singleTableColumnsOrder;




        public List<HistoryItem> Items
        {
            get
            {
                return this.items;
            }
        }



        /// <summary>
        /// The getter never returns null. The setter re-runs EvaluateEnableExpression between the
        /// change notifications, so the expression's source always follows the text.
        /// </summary>
        public string Enable
        {
            get
            {
                if (this.enable != null)
                {
                    return this.enable;
                }
                return "";
            }
            set
            {
                if(this.enable != value)
                {
                    SetChanging("Enable");
                    this.enable = value;
                    EvaluateEnableExpression();
                    SetChanged("Enable");
                }
            }
        }

        /// <summary>
        /// The getter turns a null trigger into an empty string. GetTagReferences relies on that
        /// when it checks and rewrites the trigger.
        /// </summary>
        public string Trigger
        {
            get
            {
                if (this.trigger != null)
                {
                    return this.trigger;
                }
                return "";
            }
            set
            {
                if (this.trigger != value)
                {
                    SetChanging("Trigger");
                    this.trigger = value;
                    SetChanged("Trigger");
                }
            }
        }

        /// <summary>
        /// Changing the template here copies nothing by itself; the settings reach the items only
        /// on the next UpdateItems, which runs on every Save.
        /// </summary>
        public HistoryItem DefaultItem
        {
            get => this.defaultItem;
            set
            {
                if ((this.defaultItem != value))
                {
                    SetChanging("DefaultItem");
                    this.defaultItem = value;
                    SetChanged("DefaultItem");
                }

            }
        }



        /// <summary>
        /// UpdateItems compares this value with oldTableType, so a change here takes effect, with
        /// its warning, on the next save.
        /// </summary>
        public int TableType
        {
            get
            {
                return tableType;
            }
            set
            {
                if(tableType != value)
                {
                    SetChanging("TableType");
                    tableType = value;
                    SetChanged("TableType");
                }
            }
        }


        /// <summary>
        /// Without a stored name, the getter composes one from the document name and the project
        /// file, so a document "Tank" gives "hist_Tank_" followed by the project file. Save and
        /// SaveAs store the plain Name when the field is null, and from then on the getter returns
        /// that name instead.
        /// </summary>
        public string TableName
        {
            get
            {
                if (this.tableName == null)
                {
                    return "hist_" + this.Name + "_" + Paths.ProjectFile;
                }
                return this.tableName;
            }
            set
            {
                if (this.tableName == value)
                {
                    return;
                }

                // Change notifications are raised only when a non-empty name is replaced. The
                // first assignment onto a null or empty name, as done during loading or creation,
                // is silent.
                bool hadName = !string.IsNullOrEmpty(this.tableName);
                if (hadName)
                {
                    this.SetChanging("TableName");
                }
                this.tableName = value;
                if (hadName)
                {
                    this.SetChanged("TableName");
                }
            }
        }

        /// <summary>
        /// Uses the same pattern as the other settings: notify before and after, and only when the
        /// value really changes.
        /// </summary>
        public bool StoreQuality
        {
            get => this.storeQuality;
            set
            {
                if((this.storeQuality != value))
                {
                    SetChanging("StoreQuality");
                    this.storeQuality = value;
                    SetChanged("StoreQuality");
                }
            }
        }




        /// <summary>
        /// Browsable(false) keeps this mapping out of property grids; it is set only by code.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Dictionary<string, int> SingleTableColumnsOrder
        {
            get
            {
                return this.singleTableColumnsOrder;
            }
            set
            {
                this.singleTableColumnsOrder = value;
            }
        }


        



        /// <summary>
        /// Creates the expression once and records its Id, then copies the enable text into it. A
        /// text that parses as a boolean in any case, such as "TRUE", is stored lower-cased as
        /// "true"; any other text is stored unchanged.
        /// </summary>
        private void EvaluateEnableExpression()
        {
            bool active;
            if(enableLogic == null)
            {
                enableLogic = logicalFactory.CreateExpr();
                this.enableID = this.enableLogic.Id;
            }

            if (Boolean.TryParse(Enable, out active))
            {
                this.enableLogic.SourceCode = this.Enable.ToLower();
            }
            else
            {
                this.enableLogic.SourceCode = this.Enable;
            }
        }

        /// <summary>
        /// May be null before the first evaluation, or after LoadSaveExpression has handled a
        /// literal value.
        /// </summary>
        public ILogicalExpr EnableLogic
        {
            get => this.enableLogic;
        }

        /// <summary>
        /// The order matters. UpdateItems(false) copies the template and chooses skipMigration and
        /// DeleteOldHistory, migration then aligns each item's saved type, BuildDll compiles the
        /// expression, and Save() runs UpdateItems(true) again before the base save. Migrated items
        /// no longer differ from their saved type, so the second UpdateItems finds no old history
        /// to ask about for them.
        /// </summary>
        public void Save(IList<HistoryItem> list)
        {
            //remove old items
            this.items.Clear();

            foreach(HistoryItem it in list)
            {
                this.items.Add(it);
            }
            this.UpdateItems(false);
            if (this.tableName == null)
            {
                this.tableName = this.Name;
            }

            // Must run after UpdateItems, because it compares each item's HistoryType, just copied
            // from the template, with the HistoryTypeSaved it recorded before.
            MigrateHistories();
            this.BuildDll();
            this.Save();
        }

        /// <summary>
        /// Does nothing at runtime, when UpdateItems set skipMigration, or for a document that was
        /// never given a file. Once at least one item with a tag has changed type, every item is
        /// passed to migrateItem, which decides per item what to move.
        /// </summary>
        private void MigrateHistories()
        {
            if (this.skipMigration || ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                return;
            }

            if (this.HasFile && this.items != null)
            {
                // Only an item with a tag and a type different from the type it was last saved
                // with starts a migration; otherwise no popup is shown.
                HistoryItem first = this.items.FirstOrDefault((item) => !string.IsNullOrEmpty(item.Tag) && item.HistoryType != item.HistoryTypeSaved);
                if (first == null)
                    return;

                // The popup is opened before the work starts and closed afterwards. The thread
                // sleeps for one second before the first item is processed.
                ProgressBarPopup.Start(StringTable.MigrateHistories_Started, 0, 0, true);
                Thread.Sleep(1000);

                for (int i = 0; i<this.items.Count; i++)
                {
                    HistoryItem item = this.items[i];
                    migrateItem(item, i + 1, this.items.Count + 1);
                }
                ProgressBarPopup.Close();
            }
        }

        /// <summary>
        /// CheckOldHistories selects the action. True discards the previous storage without copying
        /// it: HistoryType 0 drops the table and HistoryType 1 deletes the .HF files. False copies
        /// the data first: type 0 moves table rows to files, then drops the table, and type 1 moves
        /// files into a table, then deletes them. Null moves nothing.
        /// </summary>
        private void migrateItem(HistoryItem item, int index, int count)
        {
            string description = StringTable.MigrateHistories_Started_Tag + item.Tag + " (" + index.ToString() + "/" + count.ToString() + ")";
            ProgressBarPopup.UpdateDescription(description);

            bool? oldHistories = item.CheckOldHistories();
            if (oldHistories.HasValue)
            {
                if (oldHistories.Value)
                {
                    if (item.HistoryType == 0)
                    {
                        dropHistoryTable(item);
                    }
                    else if (item.HistoryType == 1)
                    {
                        deleteHistoryFiles(item);
                    }
                }
                else if (item.HistoryType == 0)
                {
                    // Without a connection the old table cannot be read, so the error is logged
                    // and nothing is deleted.
                    if (!string.IsNullOrEmpty(item.DatabaseConnection))
                    {
                        // When the copy to files throws, dropHistoryTable is skipped, so the table
                        // is kept and the error is logged under the document name.
                        try
                        {
                            moveTableToFiles(item);
                            dropHistoryTable(item);
                        }
                        catch (Exception e)
                        {
                            MessageData md = new MessageData(e.Message, this.Name);
                            Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, md);
                        }
                    }
                    else
                    {
                        MessageData md = new MessageData(StringTable.History_Migrate_NoConnection, this.Name);
                        Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, md);
                    }
                }
                else if (item.HistoryType == 1)
                {
                    // Copying files into a table also needs a connection; without one the files
                    // are kept and an error is logged.
                    if (!string.IsNullOrEmpty(item.DatabaseConnection))
                    {
                        moveIndividualTable(item, description);
                        deleteHistoryFiles(item);
                    }
                    else
                    {
                        MessageData md = new MessageData(StringTable.History_Migrate_NoConnection, this.Name);
                        Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, md);
                    }
                }
            }

            // Recorded in every case, even when nothing was moved or the copy failed, so this item
            // no longer counts as changed in MigrateHistories' check.
            item.HistoryTypeSaved = item.HistoryType;
        }

        private void deleteHistoryFiles(HistoryItem item)
        {
            // Deletes every .HF file named like the tag followed by '_' and the date, ignoring
            // case, so files of a tag "PUMP2" or "PUMP_A" are not matched by a tag "PUMP".
            foreach (string file in Directory.GetFiles(Paths.AppendProjectPath("History")))
            {
                string filename = Path.GetFileName(file);
                if (filename.EndsWith(".HF"))
                {
                    // A tag "PUMP" matches "PUMP_yyyyMMdd.HF" and "pump_yyyyMMdd.HF", but not
                    // "PUMP_A_yyyyMMdd.HF". The ".HF" ending is compared case-sensitively.
                    if (filename.ToUpper().StartsWith(item.Tag.ToUpper() + "_") && filename.IndexOf('_', item.Tag.Length + 1) < 0)
                    {
                        File.Delete(file);
                    }
                }
            }
        }

        /// <summary>
        /// Expands the item's tag into its concrete tags, derives each one's history table, and
        /// reads the table one day at a time from its first stored date up to now. Each non-empty
        /// day is appended to a TAG_yyyyMMdd.HF file as length-prefixed protobuf records. The
        /// database connection is closed at the end, or before an exception is rethrown.
        /// </summary>
        private void moveTableToFiles(HistoryItem item)
        {
            DatabaseManager databaseManager = new DatabaseManager(item.DatabaseConnection);

            // A vector or group tag yields several ITags, and each one has its own table and
            // files.
            foreach (ITag tag in GetItemITags(item.TagName))
            {
                string tgName;
                // Only the segment after the first '/' is kept: "Area/Level" gives "Level", and
                // "A/B/C" gives "B".
                if (tag.Name.ValueString.Contains('/'))
                {
                    tgName = tag.Name.ValueString.Split('/')[1];
                }
                else
                {
                    tgName = tag.Name.ValueString;
                }

                // The table name is built the same way as in dropHistoryTable, with "hist_", a
                // valid table form of the name and the connection's suffix, so that
                // dropHistoryTable later drops the table that was read here.
                string historyTable = tgName;
                if (!DatabaseManager.ValidateTableName(historyTable))
                {
                    historyTable = DatabaseManager.TagNameToTableName(historyTable);
                }
                historyTable = "hist_" + historyTable + "_" + databaseManager.GetSuffix(item.DatabaseConnection);

                // The time of day is cut off, so the first day is read from midnight. A default
                // date means the table has no data, and the tag is skipped.
                DateTime day = databaseManager.GetFirstHistoricDate(historyTable).Date;
                if (day == default(DateTime))
                {
                    continue;
                }

                string historyPath = Paths.AppendProjectPath("History");
                while (day < DateTime.Now)
                {
                    // Each query covers one day, from midnight to one second before the next
                    // midnight.
                    List<HistoryEngItem> records = databaseManager.GetHistoryEngItem(historyTable, day, day.AddDays(1).AddSeconds(-1), false, false);
                    if (records.Count != 0)
                    {
                        string fileName = string.Format("{0}_{1:yyyyMMdd}.{2}", tgName.ToUpper(), day, "HF");
                        string filePath = Paths.FormPath(historyPath, fileName);

                        // Created per file, so the finally block releases exactly what this day
                        // opened.
                        Mutex mutex = null;
                        FileStream stream = null;
                        try
                        {
                            bool createdNew;
                            // A named mutex is system-wide, so this serializes writers to the same
                            // file across processes. Its name is the upper-cased path with
                            // separators turned into '_'. When the mutex already existed, initial
                            // ownership was not granted, so the code waits for it.
                            mutex = new Mutex(true, filePath.ToUpper().Replace(Path.DirectorySeparatorChar.ToString(), "_"), out createdNew);
                            if (!createdNew)
                            {
                                mutex.WaitOne();
                            }
                            // Append keeps whatever the file already holds and adds the day's
                            // records after it.
                            stream = new FileStream(filePath, FileMode.Append, FileAccess.Write);
                            foreach (HistoryEngItem record in records)
                            {
                                // The stored ticks give a DateTime of unspecified kind, which
                                // ToUniversalTime treats as local time; the UTC ticks are written
                                // back into the record before serialization.
                                DateTime readDateUtc = new DateTime(record.Timestamp);
                                readDateUtc = readDateUtc.ToUniversalTime();
                                record.Timestamp = readDateUtc.Ticks;
                                Serializer.SerializeWithLengthPrefix(stream, record, PrefixStyle.Base128);
                            }
                        }
                        catch (Exception)
                        {
                            // Closes the connection before rethrowing, because the close at the
                            // end of the method is not reached; migrateItem catches the exception
                            // and does not drop the table.
                            databaseManager.Close();
                            throw;
                        }
                        finally
                        {
                            // Runs for each day file, so the stream is closed and the mutex
                            // released before the next day is processed, even after a failure.
                            if (stream != null && stream.CanWrite)
                            {
                                stream.Close();
                                stream.Dispose();
                                stream = null;
                            }
                            if (mutex != null)
                            {
                                mutex.ReleaseMutex();
                                mutex = null;
                            }
                        }
                    }
                    day = day.AddDays(1);
                }
            }

            if (databaseManager != null)
            {
                databaseManager.Close();
            }
        }

        /// <summary>
        /// Unlike Save(list), this neither calls UpdateItems nor BuildDll before migrating, so
        /// migration uses the skipMigration value and item types left by the last UpdateItems.
        /// </summary>
        public void SaveAs(IList<HistoryItem> list)
        {
            //remove old items
            this.items.Clear();

            foreach (HistoryItem it in list)
            {
                this.items.Add(it);
            }
            
            // Stores the document name as the table name, as Save(list) does, so TableName stops
            // returning the composed default.
            if (this.tableName == null)
            {
                this.tableName = this.Name;
            }

            MigrateHistories();

            base.SaveAs();
        }

        /// <summary>
        /// Drops one table per item, named from item.Tag without the '/' splitting that
        /// moveTableToFiles applies to each tag name.
        /// </summary>
        private void dropHistoryTable(HistoryItem item)
        {
            DatabaseManager databaseManager = new DatabaseManager(item.DatabaseConnection);
            string tag = item.Tag;

            if (!DatabaseManager.ValidateTableName(tag))
            {
                tag = DatabaseManager.TagNameToTableName(tag);
            }

            // Same pattern as moveTableToFiles: "hist_", the tag in valid table form, "_", and the
            // suffix taken from the connection.
            string historyTable = "hist_" + tag + "_" + databaseManager.GetSuffix(item.DatabaseConnection);
            databaseManager.DropTable(historyTable);

            databaseManager.Close();
        }







        /// <summary>
        /// Copies the shared settings of DefaultItem onto every item, and decides how the document
        /// treats history kept in the previous storage. With no DefaultItem nothing is copied or
        /// asked.
        /// </summary>
        public void UpdateItems(bool updateIsNew)
        {
            // Stays false when there is no template; the later branches use DefaultItem only when
            // it is set or when this flag is true, which implies it is set.
            bool hasOldFiles = false;
            bool? deleteOldHistory = null;

            foreach (HistoryItem item in items)
            {
                // Only items that already existed, whose saved type differs from the template's
                // type and that still have old data count; new items have nothing to migrate.
                if (this.DefaultItem != null && item.HistoryTypeSaved != this.DefaultItem.HistoryType && !item.IsNew && item.existsOldFile())
                {
                    hasOldFiles = true;
                }
            }

            // A changed table layout under HistoryType 1 is not migrated: the editor warns,
            // runtime stays silent, and migration is skipped. The check runs before the old-files
            // check, so it wins when both apply.
            if (this.DefaultItem != null && this.DefaultItem.HistoryType == 1 && this.TableType != this.oldTableType)
            {
                if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    CustomMessageBox.Show(StringTable.HistoryView_ChangingHistoryType_NewStructure, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                this.skipMigration = true;
            }
            else if (hasOldFiles)
            {
                // Cases involving the single-table layout, either moving to it under type 1 or
                // leaving it for type 0, are also warned about and skipped. If neither this branch
                // nor the one above applies, skipMigration keeps its previous value.
                if ((this.DefaultItem.HistoryType == 1 && this.TableType == 1) || (this.DefaultItem.HistoryType == 0 && this.oldTableType == 1))
                {
                    if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                    {
                        CustomMessageBox.Show(StringTable.HistoryView_ChangingHistoryType_NewStructure, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    this.skipMigration = true;
                }
                else
                {
                    // Migration will run, and the choice is whether old history is kept and copied
                    // or discarded. At runtime no dialog is shown and old history is always
                    // discarded.
                    this.skipMigration = false;
                    if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                    {
                        deleteOldHistory = true;
                    }
                    else
                    {
                        // "Yes" sets DeleteOldHistory to false, so history is copied; "No" sets it
                        // to true, so history is discarded. Any other result leaves it null, and
                        // migrateItem then moves nothing.
                        switch (CustomMessageBox.Show(StringTable.History_ChangeType_Question, StringTable.History_ChangeType_Title, MessageBoxButton.YesNo, MessageBoxImage.Question))
                        {
                            case MessageBoxResult.Yes:
                                deleteOldHistory = false;
                                break;

                            case MessageBoxResult.No:
                                deleteOldHistory = true;
                                break;
                        }
                    }
                }
            }

            // Updated on every call, so the next call reacts only to a later change of TableType.
            this.oldTableType = this.TableType;

            // Copying happens only with a template, and it overwrites any per-item values for
            // these settings.
            if (this.DefaultItem != null)
            {
                foreach (HistoryItem item in items)
                {
                    item.NeverDeleteHistory = this.DefaultItem.NeverDeleteHistory;
                    item.CheckTablesOnStart = this.DefaultItem.CheckTablesOnStart;
                    item.SaveToDisk = this.DefaultItem.SaveToDisk;
                    item.DaysToKeep = this.DefaultItem.DaysToKeep;
                    item.IsOnTagChanged = this.DefaultItem.IsOnTagChanged;
                    item.IsTimeFrequency = this.DefaultItem.IsTimeFrequency;
                    item.IsTrigger = this.DefaultItem.IsTrigger;
                    item.SaveTrigger = this.DefaultItem.SaveTrigger;
                    item.TimeFrequency = this.DefaultItem.TimeFrequency;

                    // The same condition as the old-file scan above, so only items that change
                    // type and still have old data receive the answer.
                    if (item.HistoryTypeSaved != this.DefaultItem.HistoryType && !item.IsNew && item.existsOldFile())
                    {
                        item.DeleteOldHistory = deleteOldHistory;
                    }

                    item.HistoryType = this.DefaultItem.HistoryType;
                    item.DatabaseConnection = this.DefaultItem.DatabaseConnection;
                    item.SaveTsFormatted = this.DefaultItem.SaveTsFormatted;
                    item.TsFormatTypeIndex = this.DefaultItem.TsFormatTypeIndex;
                    item.TsFormatIndex = this.DefaultItem.TsFormatIndex;
                    item.VisibilityDB = this.DefaultItem.VisibilityDB;
                    item.VisibilityTF = this.DefaultItem.VisibilityTF;

                    // Only Save() passes true, so items count as new until the first save after
                    // they were added, and old-file checks ignore them until then.
                    if (updateIsNew)
                    {
                        item.IsNew = false;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the items only; nothing is copied from the template, migrated, compiled or
        /// saved.
        /// </summary>
        public void SetItems(IList<HistoryItem> list)
        {
            this.items.Clear();

            foreach (HistoryItem it in list)
            {
                this.items.Add(it);
            }
        }

        /// <summary>
        /// HasFile must be true before MigrateHistories will act on later saves.
        /// </summary>
        public void CreateAndSave() 
        {
            this.HasFile = true;
            this.Save();
        }

        /// <summary>
        /// Every save copies the template onto the items and marks them as no longer new before the
        /// base save writes the document.
        /// </summary>
        public override void Save()
        {
            this.UpdateItems(true);
            base.Save();
        }

        /// <summary>
        /// Gives the expression with each tag that the search listed from index first on renamed
        /// to newName, keeping its '@'.
        /// </summary>
        private static string ReplaceFoundTags(string expression, List<MessageData> found, int first, string newName)
        {
            // Only the messages added from index first, that is the hits of the current search,
            // supply names to rename.
            HashSet<string> names = new HashSet<string>();
            for (int i = first; i < found.Count; i++)
                names.Add(found[i].m_sMessage);

            // Each entry holds the tag's position and the length of its full text, and is
            // collected before any edit, so all positions refer to the unchanged expression.
            List<KeyValuePair<int, int>> tags = new List<KeyValuePair<int, int>>();
            using (TagEnumerator tagEnumerator = new TagEnumerator(expression))
            {
                while (tagEnumerator.MoveNext())
                {
                    string tagFull = tagEnumerator.Current?.TagFull;
                    // Spaces are removed and the first character, the '@', is dropped before the
                    // comparison with the found names.
                    if (tagFull != null && names.Contains(tagFull.Replace(" ", "").Substring(1)))
                        tags.Add(new KeyValuePair<int, int>(tagEnumerator.Current.Position, tagFull.Length));
                }
            }

            // From the last tag to the first, so the positions of the earlier ones stay valid.
            for (int i = tags.Count - 1; i >= 0; i--)
                expression = expression.Remove(tags[i].Key + 1, tags[i].Value - 1).Insert(tags[i].Key + 1, newName);

            return expression;
        }

        /// <summary>
        /// Searches the enable expression, the trigger and each item's tag, and counts the list
        /// before each search to tell whether that search added hits. With replace set, matches are
        /// renamed through the property setters, and the document is saved and the views refilled
        /// once at the end.
        /// </summary>
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            List<MessageData> list = new List<MessageData>();

            bool replaced = false;

            int oldCount = 0;
            
            // The expression is searched only when it contains a tag marker, so a literal TRUE or
            // FALSE is skipped.
            if (Enable.Contains('@'))
            {
                oldCount = list.Count;
                base.SearchTags(searchEntry, Enable, list, GetEditorReference("Enable"), isCaseSensitive, isMatchWholeWord, -1,-1,-1,-1,-1,-1,-1);
                if (replace && list.Count > oldCount)
                {
                    replaced = true;
                    HistoryEditorReference reference = (HistoryEditorReference)list[list.Count - 1].m_Reference;

                    // A replace renames only the tags found in the expression; the rest stays.
                    Enable = ReplaceFoundTags(Enable, list, oldCount, newName);
                }
            }

            oldCount = list.Count;
            if (!string.IsNullOrEmpty(Trigger))
            {
                // A trigger without '@' is searched as if it had one; the search always treats it
                // as a tag.
                base.SearchTags(searchEntry, Trigger.Contains('@') ? Trigger : '@' + Trigger, list, GetEditorReference("Trigger"), isCaseSensitive, isMatchWholeWord, -1, -1, -1, -1, -1, -1, -1);
                if (replace && list.Count > oldCount)
                {
                    replaced = true;
                    HistoryEditorReference reference = (HistoryEditorReference)list[list.Count - 1].m_Reference;

                    // The renamed trigger keeps its form: "@Old" becomes "@New", and "Old" becomes
                    // "New".
                    Trigger = Trigger.StartsWith('@'.ToString()) ? '@' + newName : newName;
                }
            }

            // Each hit on an item is given the item's row index as Line, so the reference points
            // at the matching row.
            foreach (HistoryItem historyItem in Items)
            {
                oldCount = list.Count;
                base.SearchTags(searchEntry, historyItem.TagName, list, GetEditorReference(), isCaseSensitive, isMatchWholeWord, -1, -1, -1, -1, -1, -1, -1);
                if (list.Count > oldCount)
                {
                    if (replace)
                    {
                        replaced = true;
                        historyItem.TagName = newName;
                    }
                    {
                        ((HistoryEditorReference)list[list.Count - 1].m_Reference).Line = Items.IndexOf(historyItem);
                    }
                }
            }
            // Nothing is saved when no replacement happened, so a plain search leaves the document
            // untouched.
            if(replaced)
            {
                // CurrentDispatcher is the calling thread's dispatcher, so Invoke runs the save
                // and the view refresh synchronously on this thread.
                Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
                {
                    this.Save();
                    if (this.FillViewEvent != null)
                    {
                        this.FillViewEvent(this);
                    }
                }));
            }
            return list;
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext c)
        {
            // Earlier versions didn't have this property
            if (string.IsNullOrEmpty(this.enable))
            {
                // Also covers data written before the property existed, where the field comes back
                // null because the constructor did not run.
                this.enable = "TRUE";
            }
            // Makes the loaded layout the baseline, so the first UpdateItems after loading does
            // not report a table type change.
            this.oldTableType = this.tableType;
        }   

        public string EnableID { get => enableID; }
        public override EditorReference GetEditorReference()
        {
            return new HistoryEditorReference(this.Name);
        }

        /// <summary>
        /// The label joins the document name and the info, so "Doc" and "Enable" give "Doc -
        /// Enable"; the info is also kept separately in the reference.
        /// </summary>
        public EditorReference GetEditorReference(string info)
        {
            return new HistoryEditorReference(this.Name + " - " + info, info);
        }

        /// <summary>
        /// Items without a tag are left out, matching the check MigrateHistories makes.
        /// </summary>
        public override IList<object> getLogicalObjects()
        {
            List<object> logicalList = new List<object>();
            if (this.Items != null)
            {
                foreach (HistoryItem item in this.Items)
                {
                    if (!string.IsNullOrEmpty(item.Tag))
                    {
                        logicalList.Add(item);
                    }
                }
            }
            return logicalList;
        }

        /// <summary>
        /// History items are described by their tag, and any other object by its ToString.
        /// </summary>
        public override string getLogicalObjectDescription(object logicalObject)
        {
            HistoryItem hitem = logicalObject as HistoryItem;
            if (hitem != null)
            {
                return hitem.Tag;
            }
            return logicalObject.ToString();
        }

        public override Uri getLogicalObjectIconUri(object logicalObject)
        {
            return WPFHelpers.Res.GetBmpPackedImageUri("/Icons/History.ico", "HistoryEditor");
        }

        /// <summary>
        /// "TRUE" and "FALSE" in any case give a fixed result and drop the expression object. Any
        /// other text clears the fixed result, builds the expression, loading an existing library
        /// at runtime, and subscribes it to the engine so that it runs.
        /// </summary>
        public void LoadSaveExpression(IEngine eng)
        {
            string str = this.enable.ToUpper();
            if (str != "TRUE")
            {
                if (str == "FALSE")
                {
                    this.enableResult = false;
                    this.enableLogic = null;
                }
                else
                {
                    this.enableResult = null;
                    this.BuildDll(true);
                    this.enableLogic.Subscribe(eng, this, 0, true);
                }
            }
            else
            {
                this.enableResult = true;
                this.enableLogic = null;
            }
        }

        /// <summary>
        /// Only a subscribed, non-literal expression exists here; literal values set enableLogic to
        /// null, so there is nothing to unsubscribe.
        /// </summary>
        public void UnloadSaveExpression(IEngine eng)
        {
            //unload expression
            if (this.enableLogic != null)
            { 
                this.enableLogic.Subscribe(eng, this, 0, false);
            }
        }

        /// <summary>
        /// Reads the fixed literal result first, then the subscribed expression's last result, and
        /// gives false when neither exists. If the expression has not run yet, it is executed once
        /// here; any failure is logged as a warning and yields false.
        /// </summary>
        public bool EvaluateSaveTrigger()
        {
            bool result;
            try
            {
                if (this.enableResult.HasValue) result = this.enableResult.Value;
                else if (enableLogic != null) result = enableLogic.LastResultBool;
                else result = false;
            }
            catch (ExprNotExecutedExpection)
            {
                try
                {
                    enableLogic.Execute(null);
                    result = enableLogic.LastResultBool;
                }

                catch (Exception e)
                {
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, new MessageData(StringTable.History_EnableExpr_Error, FullNameDocument, e, GetEditorReference()));
                    result = false;
                }

            }
            return result;
        }


        /// <summary>
        /// Unloads the compiled expression but keeps the compiler object; BuildDll replaces it with
        /// a new one.
        /// </summary>
        public void ClearExpression()
        {
            if (this.enableCompiler != null)
            {
                this.enableCompiler.Unload();
            }
        }

        /// <summary>
        /// Re-executes the expression only while it is subscribed to an engine, so this has no
        /// effect before LoadSaveExpression or after unloading.
        /// </summary>
        public void EnableChanged()
        {
            if (enableLogic != null)
            {
                if (enableLogic.IsSubscribed)
                {
                    enableLogic.Execute<bool>(null);
                }
            }
        }

        /// <summary>
        /// Adds to errors, and returns false, for a tag syntax error in the enable text or in any
        /// item's tag, and for any compile error of the expression. It compiles a separate
        /// expression without producing a library, so the runtime expression is not touched.
        /// </summary>
        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            bool validation = base.Validate(ref errors, detailedValition);
            TagEnumerator enumerator = null;

            Paths.ReturnCompiledGroupName(this.FullName, base.Editor.DocDirectory);
            ILogicalCompiler cmp = new LogicalFactory().CreateCompiler(true);
            cmp.GenerateDll = false;
            ILogicalExpr expr = logicalFactory.CreateExpr();
            bool value;
            if (Boolean.TryParse(Enable, out value))
            {
                expr.SourceCode = Enable.ToLower();
            }
            else
            {
                expr.SourceCode = Enable;
            }
            cmp.Units.Add(expr);

            // Every '@' is removed and a single one is put in front before the text is checked for
            // tags, so "@A AND @B" is checked as "@A AND B".
            if (!Boolean.TryParse(Enable, out value))
            {
                enumerator = new TagEnumerator("@" + Enable.Replace("@", ""), null);
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current != null && enumerator.Current.ErrorCode.Key != EnumTagStringErrors.None)
                    {
                        errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", enumerator.Current.ErrorCode.Key, enumerator.Current.ErrorCode.Value), "Enable", "Enable"), this.FullNameDocument, this.GetEditorReference()));
                        validation = false;
                    }
                }
                enumerator.Dispose();
                enumerator = null;
            }

            // Items without a tag are skipped; the others are checked one by one, with the row as
            // Line and a 1-based "Item n" label.
            foreach (HistoryItem hitem in this.items)
            {
                if (string.IsNullOrEmpty(hitem.Tag))
                {
                    continue;
                }
                enumerator = new GeneralTagEnumerator("@" + hitem.Tag.Replace("@", ""), null);
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current == null)
                    {
                        continue;
                    }
                    if (enumerator.Current.ErrorCode.Key != EnumTagStringErrors.None)
                    {
                        HistoryEditorReference reference = (HistoryEditorReference)this.GetEditorReference();
                        reference.Line = Items.IndexOf(hitem);
                        errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", enumerator.Current.ErrorCode.Key, enumerator.Current.ErrorCode.Value), string.Format("Item {0}", this.items.IndexOf(hitem) + 1), "Tag"), this.FullNameDocument, reference));
                        validation = false;
                    }
                }
                enumerator.Dispose();
                enumerator = null;
            }

            // Compile errors carry their line number as text in the message.
            if (!cmp.Compile(true))
            {
                foreach (ICompilationError error in cmp.Errors)
                {
                    errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, error.Error, "Compiler", "Code"), this.FullNameDocument, error.Line.ToString()));
                }
                validation = false;
            }
            return validation;
        }

        /// <summary>
        /// Creates a new compiler on each call, re-syncs the expression with the enable text and
        /// adds it as the only unit, named after the document and placed in its folder. At runtime,
        /// an existing library file for this name in the folder is loaded instead of being
        /// compiled; otherwise the result of compiling is returned.
        /// </summary>
        public override bool BuildDll(bool isRuntime = false)
        {
            this.enableCompiler = logicalFactory.CreateCompiler(true);
            this.enableCompiler.GenerateDll = true;
            this.EvaluateEnableExpression();
            this.enableCompiler.Units.Add((ILogicalUnit)this.enableLogic);
            this.enableCompiler.Name = this.Name;
            this.enableCompiler.Path = this.Folder;
            if (isRuntime && System.IO.File.Exists(System.IO.Path.Combine(Folder, "ValroVo.CustomLogic." + this.Name) + ".dll"))
            {
                return this.enableCompiler.Load();
            }
            if (!this.enableCompiler.Compile(false))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only with a template of HistoryType 1 and TableType 1; without a template it is
        /// false.
        /// </summary>
        public bool IsSingleTable
        {
            get
            {
                if(DefaultItem != null)
                {
                    if(DefaultItem.HistoryType == 1)
                    {
                        return TableType == 1;
                    }  
                }
                return false;
            }
        }

        /// <summary>
        /// Parses "@" followed by the name and resolves the first tag only when it has no syntax
        /// error. A single tag, a vector or a tag manager is expanded into all its ITags, and any
        /// other outcome gives an empty list.
        /// </summary>
        public List<ITag> GetItemITags(string tagName)
        {
            List<ITag> tags = new List<ITag>();
            Kernel.Tag.TagEnumerator tagEnumerator = new Kernel.Tag.GeneralTagEnumerator($"@{tagName}", null);
            ITypeString ret = null;

            if (tagEnumerator.MoveNext() && tagEnumerator.Current.ErrorCode.Key == Kernel.Tag.EnumTagStringErrors.None)
            {
                ret = tagEnumerator.FindTag(tagEnumerator.Current);
            }
            if (ret is Kernel.Tag.ITag)
            {
                Kernel.Tag.TagManager.GetAllITags(ret, tags);
            }
            else if(ret is Kernel.Tag.AbstractVector)
            {
                Kernel.Tag.TagManager.GetAllITags(ret, tags);
            }
            else if(ret is Kernel.Tag.TagManager)
            {
                Kernel.Tag.TagManager.GetAllITags(ret, tags);
            }

            tagEnumerator.Dispose();

            return tags;
        }

        /// <summary>
        /// The flag makes repeated calls do nothing. The compiler, the expression and every item
        /// are disposed, and the item list is set to null, so Items returns null afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }
            if (disposing)
            {
                this.enable = null;
                this.enableID = null;
                this.enableResult = null;
                this.tableName = null;
                if (this.enableCompiler != null)
                {
                    this.enableCompiler.Dispose();
                    this.enableCompiler = null;
                }
                if (this.enableLogic != null)
                {
                    this.enableLogic.Dispose();
                    this.enableLogic = null;
                }
                if (this.items != null)
                {
                    int i = 0;
                    while (i < items.Count)
                    {
                        items[i].Dispose();
                        items[i] = null;
                        i++;
                    }
                    items.Clear();
                    this.items = null;
                }
            }
            // The base class is disposed after this document's own resources, and only then is the
            // document marked as disposed.
            base.Dispose(disposing);
            this.disposed = true;
        }        
    }
}
