/*
 * Plugs alarm documents into the editor framework, supplying their icon, display name, "alm"
 * extension, "Alarms" folder and solution-tree flags, and carries the project upgrade logic for
 * alarm data. CheckVersion compares the project's configured version against the executing
 * assembly's file version. UpgradeVersion runs several steps in a fixed order: it merges legacy
 * .alr files, adds the tagValue and then commentary columns, and finally rebuilds every alarm
 * document from the tag files and moves history into the database. Each later step reloads the
 * documents, so it sees what the earlier steps saved. UpdateConnectionItems and
 * RenameConnectionItem keep each document's DatabaseConnection in step with the project's list of
 * database connections.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media.Imaging;

using Kernel;
using Kernel.Tag;
using Kernel.Helpers;
using Kernel.Alarm;
using Kernel.DataBaseHelper;

using Editors;

using WPFHelpers;
using ConfigSuite.Internationalization;

using AlarmsEditor.Util;

namespace AlarmsEditor
{
    public class AEditor : AbstractEditor
    {
        /// <summary>
        /// The dock view opens the documents in the WPF editor; the runtime without WPF gets the
        /// factory that opens none.
        /// </summary>
        public AEditor() : base(new ADocumentFactory(), OperatingSystem.IsWindows() ? new ViewFactories.AlarmsDockViewFactory() : new EditorViews.NotImplementedViewFactory())
        {
        }

        #region Propiedades

        /// <summary>
        /// Icono de los documentos de Alarmas
        /// </summary>
        public override object DocumentIcon
        {
            // Loads the packed icon again on every get; EditorIcon returns the same resource, so
            // alarm documents and the editor share one icon.
            get { return Res.LoadBmpPackedImage(@"\Icons\Alarm.ico", "AlarmsEditor"); }
        }

        /// <summary>
        /// Nombre del editor
        /// </summary>
        public override string Name
        {
            get { return StringTable.AEditor_Name; }
        }

        /// <summary>
        /// Extensión de los documentos de Alarmas
        /// </summary>
        public override string Extention
        {
            get { return "alm"; }
        }

        /// <summary>
        /// Icono del editor
        /// </summary>
        public override object EditorIcon
        {
            get { return Res.LoadBmpPackedImage(@"\Icons\Alarm.ico", "AlarmsEditor"); }
        }

        /// <summary>
        /// Directorio de los Alarmas
        /// </summary>
        public override string DocDirectory
        {
            get { return "Alarms"; }
        }

        /// <summary>
        /// Incluye en el elemento en los nodos de la solución
        /// </summary>
        public override bool IncludeInLogicalTree
        {
            get { return true; }
        }

        /// <summary>
        /// Incluye en los nodos de la solución todps los elementos de los documentos
        /// </summary>
        public override bool IncludeDocsInLogicalTree
        {
            get { return true; }
        }

        /// <summary>
        /// Points at the same packed icon as DocumentIcon, but as a URI for callers that bind to a
        /// source instead of an image object.
        /// </summary>
        public override Uri DocumentIconUri
        {
            get { return Res.GetBmpPackedImageUri(@"\Icons\Alarm.ico", "AlarmsEditor"); }
        }

        public override Uri EditorIconUri
        {
            get { return Res.GetBmpPackedImageUri(@"\Icons\Alarm.ico", "AlarmsEditor"); }
        }

        #endregion Propiedades

        /// <summary>
        /// Returns true when Version.CompareVersion gives a negative result against the file
        /// version read from this assembly's file on disk, which signals that UpgradeVersion should
        /// run.
        /// </summary>
        public override bool CheckVersion()
        {
            return ConfigSuite.Configuration.Version.CompareVersion(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion) < 0;
        }

        /// <summary>
        /// The base upgrade runs first, then each alarm step in turn; a failure in the column steps
        /// escapes this method, while failures in the .alr and database steps are only logged.
        /// </summary>
        public override void UpgradeVersion()
        {
            base.UpgradeVersion();

            if (FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion.Equals("4.0.0.0"))
            {
                try
                {
                    string directory = Paths.AppendProjectPath("Alarms");
                    // Upper-casing the document list makes the later Contains check match
                    // file-name prefixes regardless of case.
                    List<string> documents = new List<string>();
                    Dictionary<string, string> dic = new Dictionary<string, string>();

                    Paths.GetDocuments(Paths.AlarmsPath, documents, "*.alm");
                    for (int i = 0; i < documents.Count; i++)
                        documents[i] = documents[i].ToUpper();

                    // Only .alr files directly inside the Alarms folder are read, since
                    // Directory.GetFiles is called without a search option.
                    string[] fileListAlr = Directory.GetFiles(directory, "*.alr");
                    List<string> TagsAlarms = new List<string>();

                    foreach (string f in fileListAlr)
                    {
                        // The tag name is the part of the file name before the first underscore.
                        // It is upper-cased to match the upper-cased document names.
                        string tagName = System.Linq.Enumerable.Last(f.Replace(@"\", @"/").Split('/')).Split('_')[0];
                        // A .alr file whose name prefix already appears in the document list is
                        // left untouched; every other one is queued for merging and deletion.
                        if (!documents.Contains(tagName.ToUpper()))
                            TagsAlarms.Add(f);
                    }

                    foreach (string file in TagsAlarms)
                    {
                        string data;

                        using (FileStream fs = new FileStream(file, FileMode.Open))
                        {
                            data = new StreamReader(fs).ReadToEnd();
                            // The tag is the seventh '|'-separated field of the file's contents. A
                            // file with fewer fields throws here, and the catch below logs it and
                            // abandons the remaining .alr files.
                            string tagName = data.Split('|')[6].Trim().ToUpper();

                            // Contents collected under the same upper-cased tag are joined with a
                            // newline so that they land in one target file.
                            if (dic.ContainsKey(tagName))
                            {
                                dic[tagName] += "\n" + data;
                            }
                            else
                            {
                                dic.Add(tagName, data);
                            }
                        }

                        // Each pending entry is appended to a file named from its tag plus the
                        // part after the first underscore of the source name. For example, key
                        // MOTOR and source Pump_1.alr give MOTOR_1.alr. The entry is removed once
                        // written.
                        for (int j = 0; j < dic.Keys.Count; j++)
                        {
                            string fileName = System.Linq.Enumerable.Last(file.Replace(@"\", @"/").Split('/'));
                            string tagName = System.Linq.Enumerable.ToArray(dic.Keys)[j];
                            string path = string.Format("{0}_{1}", tagName, fileName.Split('_')[1]);

                            using (FileStream fs = new FileStream(directory + @"\" + path, FileMode.Append))
                            {
                                StreamWriter sw = new StreamWriter(fs);
                                sw.Write(dic[tagName]);
                                sw.Flush();
                                dic.Remove(tagName);
                            }
                        }

                        // The source is deleted only after its data has been appended elsewhere;
                        // an exception earlier in the loop leaves it in place.
                        File.Delete(file);
                    }
                }
                catch (Exception ex)
                {
                    // Failures of the .alr merge are logged, and the upgrade still goes on to the
                    // column and database steps.
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Alarm, "WriteAlarmItemOnDisk -- ", ex);
                }
            }

            try
            {         
                if (ConfigSuite.Configuration.Version.CompareVersion("4.0.2.100") < 0)
                {
                    IList<IDocument> al = LoadAllDocuments();
                    if (al != null)
                    {
                        for (int i = 0; i < al.Count; i++)
                        {
                            ADocument ad = al[i] as ADocument;
                            if (ad != null)
                            {
                                OnUpdateMigratingDocument(ad.FullNameDocument);
                                // ad is passed by ref, so the helper may replace the instance;
                                // Save is called on whatever it leaves there.
                                AlarmsUtil.CreateStringColumnAlarm(ref ad, "tagValue");
                                ad.Save();
                            }
                        }
                    }                    
                }
            }
            catch (Exception ex)
            {
                // Rethrowing lets the failure escape UpgradeVersion, so the commentary and
                // database steps do not run.
                throw;
            }

            try
            {
                if (ConfigSuite.Configuration.Version.CompareVersion("4.0.4.0") < 0)
                {
                    IList<IDocument> al = LoadAllDocuments();
                    if (al != null)
                    {
                        for (int i = 0; i < al.Count; i++)
                        {
                            ADocument ad = al[i] as ADocument;
                            if (ad != null)
                            {
                                OnUpdateMigratingDocument(ad.FullNameDocument);
                                AlarmsUtil.CreateStringColumnAlarm(ref ad, "commentary");
                                ad.Save();
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                throw;
            }

            //Paso a Database.
            try
            {
                if (ConfigSuite.Configuration.Version.CompareVersion("4.0.4.0") < 0)
                {
                    IList<IDocument> al = LoadAllDocuments();
                    if (al != null && al.Count > 0)
                    {
                        // The map is keyed by upper-cased tag name and holds the alarm item, type
                        // and connection last seen for that tag in any document.
                        Dictionary<string, AlarmItemConvertion> conversions = new Dictionary<string, AlarmItemConvertion>();
                        List<string> oldTables = new List<string>();
                        List<string> newTables = new List<string>();
                        List<AlarmHistItem> histItems = new List<AlarmHistItem>();
                        bool hasProprietary = false;
                        bool hasDatabase = false;
                        List<string> oldDocuments = new List<string>();

                        for (int i = 0; i < al.Count; i++)
                        {
                            ADocument ad = al[i] as ADocument;
                            if (ad == null)
                                continue;

                            OnUpdateMigratingDocument(ad.FullNameDocument);

                            foreach (AlarmItem item in ad.Alarms)
                            {
                                AlarmItemConvertion conversion = null;
                                // A tag that appears in several documents ends up with the larger
                                // Days of the two. For example, 30 and 90 both become 90, because
                                // item is stored as the entry's item below.
                                if (conversions.TryGetValue(item.Tag.ToUpper(), out conversion))
                                {
                                    if (item.Days > conversion.AlarmItem.Days)
                                        conversion.AlarmItem.Days = item.Days;
                                    else
                                        item.Days = conversion.AlarmItem.Days;
                                }
                                else
                                {
                                    conversion = new AlarmItemConvertion();
                                    conversions.Add(item.Tag.ToUpper(), conversion);
                                }

                                if (ad.AlarmType == 1)
                                {
                                    if (!string.IsNullOrEmpty(ad.DatabaseConnection))
                                    {
                                        // The legacy table name is "alr_" plus the document name
                                        // with slashes turned into underscores, plus the
                                        // connection suffix. For example, "Area/Pumps" gives
                                        // "alr_Area_Pumps_" followed by the suffix.
                                        string table = "alr_" + ad.Name.Replace("/", @"\").Replace(@"\", "_") + "_" + DatabaseManager.GetSuffixDatabaseConnection(ad.DatabaseConnection);
                                        if (!oldTables.Contains(table))
                                            oldTables.Add(table);
                                        hasDatabase = true;
                                    }
                                }
                                else if (ad.AlarmType == 0)
                                {
                                    hasProprietary = true;
                                }

                                // The last document that contains a tag decides its item, type and
                                // connection.
                                conversion.AlarmItem = item;
                                conversion.AlarmType = ad.AlarmType;
                                conversion.DatabaseConnection = ad.DatabaseConnection;
                            }

                            // Each old document path is a deletion candidate until a rebuilt
                            // document claims the same path, and all history items are pooled for
                            // the later migration.
                            oldDocuments.Add(ad.Path);
                            histItems.AddRange(AlarmsUtil.GetAlarmHistItems(ad));
                        }

                        // Every tag file in the tag tree except SystemTags.tg yields one alarm
                        // document; files that fail to load are skipped.
                        string[] tagFiles = Paths.GetFiles(Paths.TagsPath, "*.tg", SearchOption.AllDirectories);
                        string systemTags = Paths.FormPath(Paths.TagsPath, "SystemTags.tg");
                        List<string> discarded = new List<string>();

                        for (int i = 0; i < tagFiles.Length; i++)
                        {
                            string tagFile = tagFiles[i];
                            if (tagFile == systemTags)
                                continue;

                            TagManager tm = TagManager.LoadFromFile(tagFile, false);
                            if (tm == null)
                                continue;

                            ADocument document = null;
                            OnUpdateMigratingDocument(tm.Name);
                            string alarmsPath = Paths.AlarmsPath;
                            // The document is named after the tag manager. An existing .alm with
                            // that name is reopened; otherwise a new document is created in the
                            // alarms folder, named, and given a history document.
                            string documentPath = System.IO.Path.Combine(alarmsPath, tm.Name) + ".alm";

                            if (File.Exists(documentPath))
                            {
                                document = CreateDocument(documentPath) as ADocument;
                            }
                            else
                            {
                                document = CreateDocument(alarmsPath) as ADocument;
                                if (document != null)
                                {
                                    document.Name = tm.Name;
                                    document.CreateHistoryDocument();
                                }
                            }

                            if (document == null)
                                continue;

                            // Clearing first means the rebuilt document holds only tags from this
                            // tag file that had an alarm entry.
                            document.Alarms.Clear();
                            bool first = true;

                            foreach (ITag tag in tm.FlatTags)
                            {
                                // Only the part after the last '/' is kept, so "Area/Pump1"
                                // becomes "Pump1"; without a '/', LastIndexOf gives -1 and nothing
                                // is removed.
                                string tagName = tag.Name.ValueString.Remove(0, tag.Name.ValueString.LastIndexOf('/') + 1);
                                AlarmItemConvertion conversion = null;
                                if (!conversions.TryGetValue(tagName.ToUpper(), out conversion))
                                    continue;

                                AlarmItem item = conversion.AlarmItem;

                                // The first matched tag sets the document's type and connection.
                                // If that is type 1 without a connection, first stays true, so the
                                // next match may set them again.
                                if (first)
                                {
                                    document.AlarmType = conversion.AlarmType;
                                    document.DatabaseConnection = conversion.DatabaseConnection;
                                    if (document.AlarmType == 0 || !string.IsNullOrEmpty(conversion.DatabaseConnection))
                                        first = false;
                                }
                                else if (document.AlarmType != conversion.AlarmType || document.DatabaseConnection != conversion.DatabaseConnection)
                                {
                                    // A proprietary document switches to a database type that has
                                    // a connection, and the items it already holds are listed as
                                    // discarded "(Proprietary)". Any other mismatch lists only the
                                    // current tag, with its own type. In both cases the item is
                                    // still added below.
                                    if (document.AlarmType == 0 && conversion.AlarmType == 1 && !string.IsNullOrEmpty(conversion.DatabaseConnection))
                                    {
                                        document.AlarmType = conversion.AlarmType;
                                        document.DatabaseConnection = conversion.DatabaseConnection;
                                        foreach (AlarmItem existing in document.Alarms)
                                            discarded.Add(existing.Tag + " (Proprietary)");
                                    }
                                    else
                                    {
                                        string type = item.AlarmType == 0 ? "Proprietary" : "Database - " + item.DatabaseConnection;
                                        discarded.Add(tagName + " (" + type + ")");
                                    }
                                }

                                // The item takes the short tag name, and its alarm fields are
                                // rebuilt from the tag's own settings instead of the old
                                // document's.
                                item.Tag = tagName;
                                item.Fields = AlarmFields.None;

                                // Numeric tags set one flag per enabled alarm. For example, LoLo
                                // and Hi enabled give LoLo | Hi; tags that are neither numeric nor
                                // boolean keep None.
                                ITagNumeric numeric = tag as ITagNumeric;
                                if (numeric != null)
                                {
                                    if (numeric.IsLimitAlarmLoLoEnabled)
                                        item.Fields = item.Fields | AlarmFields.LoLo;
                                    if (numeric.IsLimitAlarmLoEnabled)
                                        item.Fields = item.Fields | AlarmFields.Lo;
                                    if (numeric.IsLimitAlarmHiEnabled)
                                        item.Fields = item.Fields | AlarmFields.Hi;
                                    if (numeric.IsLimitAlarmHiHiEnabled)
                                        item.Fields = item.Fields | AlarmFields.HiHi;
                                    if (numeric.IsDeviationAlarmEnabled)
                                        item.Fields = item.Fields | AlarmFields.Deviation;
                                    if (numeric.IsFreezeAlarmEnabled)
                                        item.Fields = item.Fields | AlarmFields.Freeze;
                                    if (numeric.IsWatchDogAlarmEnabled)
                                        item.Fields = item.Fields | AlarmFields.WatchDog;
                                }
                                else
                                {
                                    TagBool boolean = tag as TagBool;
                                    if (boolean != null)
                                    {
                                        if (boolean.IsBooleanAlarmTrueEnabled)
                                            item.Fields = item.Fields | AlarmFields.True;
                                        if (boolean.IsBooleanAlarmFalseEnabled)
                                            item.Fields = item.Fields | AlarmFields.False;
                                    }
                                }

                                document.Alarms.Add(item);
                            }

                            // The new table name follows the same pattern as the old one but uses
                            // FullNameDocument. TryRenameOldTable is called before Save, while the
                            // document has its new database settings.
                            if (document.AlarmType == 1 && !string.IsNullOrEmpty(document.DatabaseConnection))
                            {
                                string table = "alr_" + document.FullNameDocument.Replace("/", @"\").Replace(@"\", "_") + "_" + DatabaseManager.GetSuffixDatabaseConnection(document.DatabaseConnection);
                                if (!newTables.Contains(table))
                                    newTables.Add(table);
                                document.TryRenameOldTable();
                            }

                            // AlarmTypeSaved is set to the current type so the saved document
                            // records it as the stored type.
                            document.AlarmTypeSaved = document.AlarmType;
                            // The rebuilt document's path is removed from the deletion list using
                            // a case-insensitive comparison, so the file just saved is not deleted
                            // below.
                            oldDocuments.RemoveAll(p => p.Equals(document.Path, StringComparison.OrdinalIgnoreCase));
                            document.Save();
                            // The full pooled history list is passed to every rebuilt document.
                            document.MigrateFromOldDatabase(histItems);
                        }

                        // Old documents are deleted and the report is written only when some
                        // source document was proprietary, or was type 1 with a connection.
                        if (hasProprietary | hasDatabase)
                        {
                            foreach (string oldDocument in oldDocuments)
                            {
                                if (File.Exists(oldDocument))
                                    File.Delete(oldDocument);
                            }

                            // The migration report is written to "Alarm Migration.txt" in the
                            // project folder, overwriting any earlier copy. It lists the old and
                            // new tables, a proprietary notice, and the discarded tags.
                            using (StreamWriter sw = new StreamWriter(Paths.FormPath(Paths.ProjectPath, "Alarm Migration.txt")))
                            {
                                sw.WriteLine(StringTable.AlarmsMigration_Log1);
                                sw.WriteLine("");
                                sw.WriteLine(StringTable.AlarmsMigration_Log2);

                                if (hasDatabase)
                                {
                                    sw.WriteLine(StringTable.AlarmsMigration_Log3);
                                    foreach (string table in oldTables)
                                        sw.WriteLine(table);
                                    sw.WriteLine("");
                                    sw.WriteLine(StringTable.AlarmsMigration_Log4);
                                    foreach (string table in newTables)
                                        sw.WriteLine(table);
                                    sw.WriteLine("");
                                }

                                if (hasProprietary)
                                {
                                    sw.WriteLine(StringTable.AlarmsMigration_Log5);
                                    sw.WriteLine("");
                                }

                                if (discarded.Count > 0)
                                {
                                    sw.WriteLine(StringTable.AlarmsMigration_Log6);
                                    foreach (string line in discarded)
                                        sw.WriteLine(line);
                                    sw.WriteLine("");
                                    sw.WriteLine(StringTable.AlarmsMigration_Log7);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors in the database step are logged and swallowed, so UpgradeVersion returns
                // normally even if the migration stopped partway through.
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Alarm, "UpgradeVersion -- ", ex);
            }
        }

        /// <summary>
        /// Clears the connection of any document that names a connection missing from the project
        /// settings, and saves only the documents it changed; documents with no connection are left
        /// as they are.
        /// </summary>
        public void UpdateConnectionItems()
        {
            foreach (ADocument ad in LoadAllDocuments())
            {
                bool l = false;

                if (string.IsNullOrEmpty(ad.DatabaseConnection))
                    continue;

                // l records that the document changed, so unchanged documents are not rewritten.
                if (!ConfigSuite.ProjectSettings.ProjectSettingsHandler.DataBaseConnections.Keys.Contains(ad.DatabaseConnection)) { l = true; ad.DatabaseConnection = ""; }


                if (l)
                    ad.Save();
            }
        }

        /// <summary>
        /// Does nothing unless newItemName already exists in the project's connections. Otherwise
        /// every document whose connection equals oldItemName exactly, with case taken into
        /// account, is repointed and saved.
        /// </summary>
        public void RenameConnectionItem(string oldItemName, string newItemName)
        {
            if (!ConfigSuite.ProjectSettings.ProjectSettingsHandler.DataBaseConnections.Keys.Contains(newItemName))
                return;

            foreach (ADocument ad in LoadAllDocuments())
            {
                if (string.IsNullOrEmpty(ad.DatabaseConnection))
                    continue;

                if (!ad.DatabaseConnection.Equals(oldItemName))
                    continue;

                ad.DatabaseConnection = newItemName;
                ad.Save();
            }
        }
    }
}
