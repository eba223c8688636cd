/*
 * Defines the editor for alarm documents, stored as ".alm" files under the "Alarms" folder, and
 * brings older projects up to the current format. UpgradeVersion runs the base upgrade and then
 * each step in turn: it regroups loose ".alr" files on disk, adds the "tagValue" and "commentary"
 * string columns, and rebuilds alarm documents from the alarm limits set on the project's tags.
 * Each step is gated by a version check. The two connection methods load every alarm document,
 * change the database connection name where needed, and save only the documents they changed.
 */
namespace AlarmsEditor
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using AlarmsEditor.Util;
    using ConfigSuite.Internationalization;
    using Editors;

    using Kernel;
    using Kernel.Alarm;
    using Kernel.DataBaseHelper;
    using Kernel.Helpers;

    using Kernel.Tag;

    /// <summary>
    /// Editor Alarms
    /// </summary>
    public class AEditor : AbstractEditor
    {
        public override string Name
        {
            get
            {
                return StringTable.AEditor_Name;
            }
        }

        /// <summary>
        /// Matches the "*.alm" pattern that UpgradeVersion uses to find existing alarm documents.
        /// </summary>
        public override string Extention
        {
            get
            {
                return "alm";
            }
        }

        /// <summary>
        /// Same folder name that UpgradeVersion passes to Paths.AppendProjectPath when it looks for
        /// ".alr" files.
        /// </summary>
        public override string DocDirectory
        {
            get
            {
                return "Alarms";
            }
        }

        /// <summary>
        /// Variável que indica se a Alarms será incluidas na lógica do sistema.
        /// </summary>
        public override bool IncludeInLogicalTree
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Variável que indica se a sub-aplicações dos documentos Alarmes devem ser adicionados na lógica do sistema.
        /// </summary>
        public override bool IncludeDocsInLogicalTree
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Verificar se a a versão atual é diferente da versão esperada
        /// Caso seja diferente, fazer ajustes nos documentos
        /// </summary>
        /// <returns></returns>
        public override bool CheckVersion()
        {
            // Returns true when Configuration.Version.CompareVersion against the executing
            // assembly's file version is negative. The migration steps in UpgradeVersion use the
            // same negative-result test against fixed version strings.
            return ConfigSuite.Configuration.Version.CompareVersion(System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion) < 0;
        }

        /// <summary>
        /// Realizar as alterações necessárias nos documento para a versão corrente do sistema
        /// </summary>
        public override void UpgradeVersion()
        {
            // The base upgrade runs first, and the alarm-specific steps below then run in order.
            // The later steps reload the documents from disk, so they see what the earlier steps
            // saved.
            base.UpgradeVersion();

            // Reorganiza os arquivos .alr gravados em disco
            if (System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion.Equals("4.0.0.0"))
            {
                try
                {
                    string pathAlarmSavedInFiles = Paths.AppendProjectPath("Alarms");

                    List<string> alarmDocuments = new List<string>();
                    // Maps an upper-cased key, read from each file's contents, to the accumulated
                    // text of every file that shares that key. Entries are removed once written,
                    // so files handled later start with an empty map.
                    Dictionary<string, string> csvTemp = new Dictionary<string, string>();

                    // Document paths are upper-cased so the comparison with ".alr" name prefixes
                    // below ignores case.
                    Paths.GetDocuments(Paths.AlarmsPath, alarmDocuments, "*.alm");
                    for (int i = 0; i < alarmDocuments.Count; i++)
                        alarmDocuments[i] = alarmDocuments[i].ToUpper();

                    string[] fileAlarmSavedInFile = Directory.GetFiles(pathAlarmSavedInFiles, "*.alr");
                    List<string> listAlarmSavedInFile = new List<string>();

                    for (int i = 0; i < fileAlarmSavedInFile.Length; i++)
                    {
                        // Uses the part of the file name before the first underscore, upper-cased.
                        // For example, "x/Alarms/Boiler_01.alr" gives "BOILER". Only files whose
                        // prefix does not equal an upper-cased alarm document path are regrouped;
                        // the rest are left untouched.
                        string nameFileAlarmSavedInFile = Enumerable.Last(fileAlarmSavedInFile[i].Replace("\\", "/").Split('/')).Split('_')[0].ToUpper();
                        if (!alarmDocuments.Contains(nameFileAlarmSavedInFile))
                            listAlarmSavedInFile.Add(fileAlarmSavedInFile[i]);
                    }

                    foreach (string fileAlarm in listAlarmSavedInFile)
                    {
                        string csvTempKey;

                        FileStream fileStreamRead = new FileStream(fileAlarm, FileMode.Open);
                        try
                        {
                            string lineString = new StreamReader(fileStreamRead).ReadToEnd();
                            // The key is the seventh "|"-separated field of the whole file text,
                            // trimmed and upper-cased. A file with fewer than six separators
                            // throws here, and the catch below logs the error.
                            csvTempKey = lineString.Split('|')[6].Trim().ToUpper();
                            // When a key already exists, the new text is joined to the earlier
                            // text with a newline.
                            if (csvTemp.ContainsKey(csvTempKey))
                                csvTemp[csvTempKey] = string.Concat(csvTemp[csvTempKey], "\n", lineString);
                            else
                                csvTemp.Add(csvTempKey, lineString);
                        }
                        finally
                        {
                            if (fileStreamRead != null)
                                fileStreamRead.Dispose();
                        }

                        for (int j = 0; j < csvTemp.Keys.Count; j++)
                        {
                            string fileName = Enumerable.Last(fileAlarm.Replace("\\", "/").Split('/'));
                            csvTempKey = csvTemp.Keys.ToArray()[j];
                            // The new name combines the key with the segment after the first
                            // underscore of the old name. For example, "OLD_01.alr" with key
                            // "PUMP" becomes "PUMP_01.alr". Any further underscore segments are
                            // dropped.
                            string newFileName = string.Format("{0}_{1}", csvTempKey, fileName.Split('_')[1]);

                            // Append mode creates the target file or adds to an existing one, so
                            // several old files can end up in the same regrouped file.
                            FileStream fileStreamWriter = new FileStream(string.Concat(pathAlarmSavedInFiles, "\\", newFileName), FileMode.Append);
                            try
                            {
                                StreamWriter strwr = new StreamWriter(fileStreamWriter);
                                strwr.Write(csvTemp[csvTempKey]);
                                strwr.Flush();
                                // Remove os dados do Dictionary que já foram gravados
                                csvTemp.Remove(csvTempKey);
                            }
                            finally
                            {
                                if (fileStreamWriter != null)
                                    fileStreamWriter.Dispose();
                            }
                        }

                        // The original file is deleted only after its text has been written under
                        // the new name. An exception before this point leaves the original on
                        // disk.
                        File.Delete(fileAlarm);
                    }
                }
                catch (Exception err)
                {
                    // Errors from the regrouping step are logged, and the remaining migration
                    // steps still run.
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Alarm, "WriteAlarmItemOnDisk -- ", err);
                }
            }

            // Migração para versão 4.0.2.100
            try
            {
                if (ConfigSuite.Configuration.Version.CompareVersion("4.0.2.100") < 0)
                {
                    IList<IDocument> documents = LoadAllDocuments();
                    // The loop condition only checks for null. The loop actually ends at the break
                    // once the index reaches the document count, and a null list skips the loop
                    // entirely.
                    for (var i = 0; documents != null; i++)
                    {
                        if (i >= documents.Count)
                            break;

                        // A coluna tagValue será alterada de double (versão anterior) para string (nova versão)
                        ADocument document = documents[i] as ADocument;
                        if (document != null)
                        {
                            base.OnUpdateMigratingDocument(document.FullNameDocument);
                            // The document is passed by ref, so the helper may replace the
                            // instance before it is saved.
                            AlarmsUtil.CreateStringColumnAlarm(ref document, "tagValue");
                            document.Save();
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            // Migração para versão 4.0.4.0: coluna de comentário
            try
            {
                if (ConfigSuite.Configuration.Version.CompareVersion("4.0.4.0") < 0)
                {
                    IList<IDocument> documents = LoadAllDocuments();
                    for (var i = 0; documents != null; i++)
                    {
                        if (i >= documents.Count)
                            break;

                        ADocument document = documents[i] as ADocument;
                        if (document != null)
                        {
                            base.OnUpdateMigratingDocument(document.FullNameDocument);
                            AlarmsUtil.CreateStringColumnAlarm(ref document, "commentary");
                            document.Save();
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            // Migração para versão 4.0.4.0: alarmes definidos a partir das tags
            try
            {
                if (ConfigSuite.Configuration.Version.CompareVersion("4.0.4.0") < 0)
                {
                    // Carregando todos os documentos de alarmes da versão anterior
                    IList<IDocument> oldDocuments = LoadAllDocuments();

                    if (oldDocuments != null && oldDocuments.Count > 0)
                    {
                        // Mapeia a tag de alarme para o item de alarme convertido
                        Dictionary<string, AlarmItemConvertion> objConvertidosEmMemoria = new Dictionary<string, AlarmItemConvertion>();

                        List<string> databaseAlarmTables = new List<string>();
                        List<string> renamedTables = new List<string>();
                        List<AlarmHistItem> historyItems = new List<AlarmHistItem>();
                        bool hasProprietaryAlarms = false;
                        bool hasDatabaseAlarms = false;
                        // Paths of all old documents. Paths reused by a rebuilt document are
                        // removed later, and whatever remains is deleted at the end.
                        List<string> oldDocumentPaths = new List<string>();

                        for (int i = 0; i < oldDocuments.Count; i++)
                        {
                            ADocument oldDocument = oldDocuments[i] as ADocument;
                            if (oldDocument == null)
                                continue;

                            base.OnUpdateMigratingDocument(oldDocument.FullNameDocument);

                            foreach (AlarmItem alarm in oldDocument.Alarms)
                            {
                                AlarmItemConvertion convertion = null;
                                if (objConvertidosEmMemoria.TryGetValue(alarm.Tag.ToUpper(), out convertion))
                                {
                                    if (alarm.Days > convertion.AlarmItem.Days)
                                        convertion.AlarmItem.Days = alarm.Days;
                                }
                                else
                                {
                                    convertion = new AlarmItemConvertion();
                                    convertion.DatabaseConnection = oldDocument.DatabaseConnection;
                                    objConvertidosEmMemoria.Add(alarm.Tag.ToUpper(), convertion);
                                }

                                // Only alarm type 1 with a non-empty connection counts as a
                                // database alarm and records its table name. Type 0 marks
                                // proprietary alarms. Other types set neither flag.
                                if (oldDocument.AlarmType == 1)
                                {
                                    if (!string.IsNullOrEmpty(oldDocument.DatabaseConnection))
                                    {
                                        // Builds the old table name from the document name with
                                        // "/" and "\\" turned into "_". For example, name
                                        // "Area/Line1" gives "alr_Area_Line1_" followed by the
                                        // connection's suffix. Duplicates are skipped.
                                        string tableName = string.Concat("alr_", oldDocument.Name.Replace("/", "\\").Replace("\\", "_"), "_", DatabaseManager.GetSuffixDatabaseConnection(oldDocument.DatabaseConnection));
                                        if (!databaseAlarmTables.Contains(tableName))
                                            databaseAlarmTables.Add(tableName);
                                        hasDatabaseAlarms = true;
                                    }
                                }
                                else if (oldDocument.AlarmType == 0)
                                {
                                    hasProprietaryAlarms = true;
                                }

                                convertion.AlarmItem = alarm;
                                convertion.AlarmType = oldDocument.AlarmType;
                            }

                            oldDocumentPaths.Add(oldDocument.Path);
                            // History items from every old document are gathered into one list,
                            // which each rebuilt document later receives in
                            // MigrateFromOldDatabase.
                            historyItems.AddRange(AlarmsUtil.GetAlarmHistItems(oldDocument));
                        }

                        // Carregando todos os arquivos de tags
                        string[] tagFiles = Paths.GetFiles(Paths.TagsPath, "*.tg", SearchOption.AllDirectories);

                        string systemTags = Paths.FormPath(Paths.TagsPath, "SystemTags.tg");

                        List<string> conflicts = new List<string>();

                        for (int i = 0; i < tagFiles.Length; i++)
                        {
                            // The system tag file is skipped by exact path comparison.
                            if (tagFiles[i] == systemTags)
                                continue;

                            TagManager tagManager = TagManager.LoadFromFile(tagFiles[i], false);
                            if (tagManager == null)
                                continue;

                            base.OnUpdateMigratingDocument(tagManager.Name);

                            string alarmsPath = Paths.AlarmsPath;
                            // Each tag file maps to an alarm document with the tag manager's name,
                            // so tags from one file produce one alarm document.
                            string documentPath = string.Concat(System.IO.Path.Combine(alarmsPath, tagManager.Name), ".alm");

                            ADocument document = null;
                            if (File.Exists(documentPath))
                            {
                                document = CreateDocument(documentPath) as ADocument;
                            }
                            else
                            {
                                // When no document exists yet, one is created from the folder
                                // path, given the tag manager's name, and given a history
                                // document.
                                document = CreateDocument(alarmsPath) as ADocument;
                                if (document != null)
                                {
                                    document.Name = tagManager.Name;
                                    document.CreateHistoryDocument();
                                }
                            }

                            if (document == null)
                                continue;

                            // The document's alarms are rebuilt entirely from the tags below, so
                            // earlier entries do not survive.
                            document.Alarms.Clear();

                            bool firstAlarm = true;
                            foreach (ITag tag in tagManager.FlatTags)
                            {
                                // Strips any group prefix up to the last "/". For example,
                                // "Group/Sub/Level" gives "Level". With no "/", LastIndexOf
                                // returns -1 and nothing is removed. Matching against old alarms
                                // is then done on this short name without regard to case.
                                string tagName = tag.Name.ValueString.Remove(0, tag.Name.ValueString.LastIndexOf('/') + 1);

                                AlarmItemConvertion convertion = null;
                                if (!objConvertidosEmMemoria.TryGetValue(tagName.ToUpper(), out convertion))
                                    continue;

                                AlarmItem alarm = convertion.AlarmItem;

                                // The first matched tag sets the document's type and connection.
                                // Matching stays in this branch while the match is a database
                                // alarm with no connection, so a later tag can still set them.
                                if (firstAlarm)
                                {
                                    document.AlarmType = convertion.AlarmType;
                                    document.DatabaseConnection = convertion.DatabaseConnection;
                                    if (document.AlarmType == 0 || !string.IsNullOrEmpty(convertion.DatabaseConnection))
                                        firstAlarm = false;
                                }
                                else if (document.AlarmType != convertion.AlarmType || document.DatabaseConnection != convertion.DatabaseConnection)
                                {
                                    // A proprietary document that meets a database alarm with a
                                    // connection switches to that database. Every alarm already
                                    // added is reported as a proprietary conflict. Any other
                                    // mismatch reports the incoming tag, which is still added to
                                    // the document.
                                    if (document.AlarmType == 0 && convertion.AlarmType == 1 && !string.IsNullOrEmpty(convertion.DatabaseConnection))
                                    {
                                        document.AlarmType = convertion.AlarmType;
                                        document.DatabaseConnection = convertion.DatabaseConnection;
                                        foreach (AlarmItem proprietaryAlarm in document.Alarms)
                                            conflicts.Add(string.Concat(proprietaryAlarm.Tag, " (Proprietary)"));
                                    }
                                    else
                                    {
                                        // The source text is built from the alarm item's own type
                                        // and connection, not from the conversion entry.
                                        string source = alarm.AlarmType != 0 ? string.Concat("Database - ", alarm.DatabaseConnection) : "Proprietary";
                                        conflicts.Add(string.Concat(tagName, " (", source, ")"));
                                    }
                                }

                                alarm.Tag = tagName;
                                // Fields are rebuilt from the alarm options enabled on the tag.
                                // Numeric tags can set limit, deviation, freeze and watchdog
                                // flags, and boolean tags can set the true and false flags. Other
                                // tag kinds are added with no fields.
                                alarm.Fields = AlarmFields.None;

                                ITagNumeric numericTag = tag as ITagNumeric;
                                if (numericTag != null)
                                {
                                    if (numericTag.IsLimitAlarmLoLoEnabled)
                                        alarm.Fields |= AlarmFields.LoLo;
                                    if (numericTag.IsLimitAlarmLoEnabled)
                                        alarm.Fields |= AlarmFields.Lo;
                                    if (numericTag.IsLimitAlarmHiEnabled)
                                        alarm.Fields |= AlarmFields.Hi;
                                    if (numericTag.IsLimitAlarmHiHiEnabled)
                                        alarm.Fields |= AlarmFields.HiHi;
                                    if (numericTag.IsDeviationAlarmEnabled)
                                        alarm.Fields |= AlarmFields.Deviation;
                                    if (numericTag.IsFreezeAlarmEnabled)
                                        alarm.Fields |= AlarmFields.Freeze;
                                    if (numericTag.IsWatchDogAlarmEnabled)
                                        alarm.Fields |= AlarmFields.WatchDog;
                                }
                                else
                                {
                                    TagBool boolTag = tag as TagBool;
                                    if (boolTag != null)
                                    {
                                        if (boolTag.IsBooleanAlarmTrueEnabled)
                                            alarm.Fields |= AlarmFields.BooleanTrue;
                                        if (boolTag.IsBooleanAlarmFalseEnabled)
                                            alarm.Fields |= AlarmFields.BooleanFalse;
                                    }
                                }

                                document.Alarms.Add(alarm);
                            }

                            // For database documents, the new table name uses FullNameDocument in
                            // the same way as the old names above. It is recorded for the log, and
                            // the old table is renamed.
                            if (document.AlarmType == 1 && !string.IsNullOrEmpty(document.DatabaseConnection))
                            {
                                string tableName = string.Concat("alr_", document.FullNameDocument.Replace("/", "\\").Replace("\\", "_"), "_", DatabaseManager.GetSuffixDatabaseConnection(document.DatabaseConnection));
                                if (!renamedTables.Contains(tableName))
                                    renamedTables.Add(tableName);
                                document.TryRenameOldTable();
                            }

                            document.AlarmTypeSaved = document.AlarmType;
                            // The document's own path is removed from the deletion list, ignoring
                            // case, so an old document reused as a rebuilt one is kept.
                            oldDocumentPaths.RemoveAll(path => path.Equals(document.Path, StringComparison.OrdinalIgnoreCase));

                            // Salva o documento
                            document.Save();
                            // The document is saved before its history is migrated, so the
                            // migration works on the rebuilt document.
                            document.MigrateFromOldDatabase(historyItems);
                        }

                        // Unmatched old documents are deleted and the migration log is written
                        // only when some old alarm was proprietary or database-backed.
                        if (hasProprietaryAlarms || hasDatabaseAlarms)
                        {
                            // Remove os documentos antigos que não foram substituídos
                            foreach (string path in oldDocumentPaths)
                            {
                                if (File.Exists(path))
                                    File.Delete(path);
                            }

                            // The log goes to "Alarm Migration.txt" in the project folder.
                            // StreamWriter replaces any existing file of that name.
                            using (StreamWriter writer = new StreamWriter(Paths.FormPath(Paths.ProjectPath, "Alarm Migration.txt")))
                            {
                                writer.WriteLine(StringTable.AlarmsMigration_Log1);
                                writer.WriteLine("");
                                writer.WriteLine(StringTable.AlarmsMigration_Log2);

                                if (hasDatabaseAlarms)
                                {
                                    writer.WriteLine(StringTable.AlarmsMigration_Log3);
                                    foreach (string table in databaseAlarmTables)
                                        writer.WriteLine(table);
                                    writer.WriteLine("");

                                    writer.WriteLine(StringTable.AlarmsMigration_Log4);
                                    foreach (string table in renamedTables)
                                        writer.WriteLine(table);
                                    writer.WriteLine("");
                                }

                                if (hasProprietaryAlarms)
                                {
                                    writer.WriteLine(StringTable.AlarmsMigration_Log5);
                                    writer.WriteLine("");
                                }

                                // Conflicts are listed only when some tag's alarm type or
                                // connection disagreed with its document.
                                if (conflicts.Count > 0)
                                {
                                    writer.WriteLine(StringTable.AlarmsMigration_Log6);
                                    foreach (string conflict in conflicts)
                                        writer.WriteLine(conflict);
                                    writer.WriteLine("");
                                    writer.WriteLine(StringTable.AlarmsMigration_Log7);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void UpdateConnectionItems()
        {
            // Every loaded document is cast to ADocument, so any other document type throws
            // InvalidCastException. The enumerator is disposed in the finally block, the same as a
            // foreach loop would do.
            IEnumerator<IDocument> enumerator = this.LoadAllDocuments().GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    ADocument current = (ADocument)enumerator.Current;
                    bool changed = false;
                    // A connection name missing from the project's connection keys is cleared to
                    // an empty string. Empty names are left as they are.
                    if (!string.IsNullOrEmpty(current.DatabaseConnection)
                        && !Enumerable.Contains(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DataBaseConnections.Keys, current.DatabaseConnection))
                    {
                        current.DatabaseConnection = "";
                        changed = true;
                    }

                    if (changed)
                        current.Save();
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
        }

        public void RenameConnectionItem(string oldItemName, string newItemName)
        {
            // Nothing changes unless the new name already exists in the project's connections, so
            // this method must be called after the connection has been renamed in the settings.
            if (!Enumerable.Contains(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DataBaseConnections.Keys, newItemName))
                return;

            IEnumerator<IDocument> enumerator = this.LoadAllDocuments().GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    ADocument current = (ADocument)enumerator.Current;
                    bool renamed = false;
                    // The name match uses string.Equals, which is case-sensitive, and only
                    // documents that actually change are saved.
                    if (!string.IsNullOrEmpty(current.DatabaseConnection) && current.DatabaseConnection.Equals(oldItemName))
                    {
                        current.DatabaseConnection = newItemName;
                        renamed = true;
                    }

                    if (renamed)
                        current.Save();
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
        }
    }
}
