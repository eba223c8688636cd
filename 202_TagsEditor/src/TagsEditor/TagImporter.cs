/*
 * Imports tags from a separator-delimited text file into a TagManager, with separate checks that
 * can run before the import. CheckVersion, CheckTypesNeeded, CanImport and Import each open the
 * file themselves and point the reader field at it before calling the shared reading methods.
 * CheckVersion reads only the header line, while CheckTypes and GetUdtTypesNeeded scan the data
 * rows for type names that TagFactory rejects. Import runs ImportTags, which creates or reshapes
 * each root tag and then passes every accepted row to Import(string) to set alarms, limits,
 * communication and other properties. The scans and the import all expect the version on the first
 * line, stop at a row whose first cell is %End and skip rows whose first cell is %Name.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using ConfigSuite.Internationalization;
using static ConfigSuite.Configuration.Version;
using Kernel.Tag;
using Kernel.Helpers;
using static Kernel.Helpers.Logger;
using ConfigSuite.ProjectSettings;
using TagsEditor.Controls.TagsList;
using static Kernel.Helpers.StringLine;
using Kernel.Alarm;
using AlarmsEditor.Util;
using WPFHelpers.Dialogs;
using static WPFHelpers.Dialogs.ProgressBarPopup;
using static ConfigSuite.ProjectSettings.ProjectSettingsHandler;

namespace TagsEditor
{
    public class TagImporter
    {
        private string FileName;
        /// <summary>
        /// Incremented by every ReadLine call; LogError reports it as the line of the row being
        /// processed.
        /// </summary>
        private int LineNumber;
        /// <summary>
        /// Reader that ReadLine uses; CheckTypes and GetUdtTypesNeeded read through it directly, so
        /// a caller must have assigned it to an open file first.
        /// </summary>
        private StreamReader reader;
        /// <summary>
        /// Type names rejected during CheckTypes, one entry per offending row, read back by
        /// getInvalidTypesNames.
        /// </summary>
        private List<string> invalidTypes;
        private TagManager m_tm;
        /// <summary>
        /// First character of the export separator, used to split every row; it stays '\0' when the
        /// setting is null or empty.
        /// </summary>
        private char separator;
        private string realSeparator;
        private bool m_updateProgress;
        /// <summary>
        /// Shared by all importer instances; alloc builds new tag objects and realloc is applied to
        /// existing ones, with the type and sizes taken from a row.
        /// </summary>
        static private TagItemAllocator allocator = new TagItemAllocator();

        /// <summary>
        /// When true, ImportTags counts the file's lines first and advances the progress popup by
        /// one step per row read.
        /// </summary>
        public bool UpdateProgress
        {
            get { return m_updateProgress; }
            set { m_updateProgress = value; }
        }

        /// <summary>
        /// Reads the ExportSeparator setting; only its first character is kept as the split
        /// character.
        /// </summary>
        public TagImporter()
        {
            invalidTypes = new List<string>();
            realSeparator = ExportSeparator;
            if (realSeparator != null && realSeparator.Length > 0)
                separator = realSeparator[0];
        }

        /// <summary>
        /// FileName and m_tm must be set before any check or import runs, and this is the only
        /// constructor that sets them.
        /// </summary>
        public TagImporter(string file, TagManager tm) : this()
        {
            FileName = file;
            m_tm = tm;
        }

        /// <summary>
        /// Joins the collected names with ", " and cuts at the last comma to drop the trailing
        /// separator, e.g. ["A", "B"] builds "A, B, " and returns "A, B"; with no names it returns
        /// the empty string.
        /// </summary>
        public string getInvalidTypesNames()
        {
            string ret = string.Empty;

            foreach (string invalidType in invalidTypes)
            {
                ret += invalidType;
                ret += ", ";
            }

            return !string.IsNullOrEmpty(ret) ? ret.Substring(0, ret.LastIndexOf(',')) : ret;
        }

        /// <summary>
        /// Reads only the first line and takes its second cell as the file version; returns false
        /// and logs a warning if that cell is empty or Version.CanImportFile rejects it.
        /// </summary>
        public bool CheckVersion()
        {
            bool ret;
            using (FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read))
            {
                using (reader = new StreamReader(fs, Encoding.UTF8))
                {
                    string line = ReadLine();

                    ret = true;
                    StringLine l = new StringLine(line, separator);

                    ConfigSuite.Configuration.Version v = new ConfigSuite.Configuration.Version();

                    string version = l.GetElement(1);

                    // The first header line must contains the version number
                    if (string.IsNullOrEmpty(version))
                    {
                        ret = false;
                    }
                    else if(!v.CanImportFile(version))
                    {
                        ret = false;
                    }

                    reader.Close();
                }
            }

            if (!ret)
            {
                Log(LogLevel.MessageSeverity.Warning, StringTable.ImportTag_WrongVerion);
            }

            return ret;
        }

        /// <summary>
        /// Opens the file, points the reader field at it and returns the distinct rejected type
        /// names from GetUdtTypesNeeded; the reader and stream are disposed before returning.
        /// </summary>
        public List<string> CheckTypesNeeded()
        {
            List<string> ret = new List<string>();

            using (FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read))
            {
                using (reader = new StreamReader(fs, Encoding.UTF8))
                {
                    ret = GetUdtTypesNeeded();
                }
            }

            return ret;
        }

        /// <summary>
        /// Runs CheckTypes over the file and returns whether every row's type is accepted; rejected
        /// names accumulate in invalidTypes for getInvalidTypesNames.
        /// </summary>
        public bool CanImport()
        {
            bool ret = false;
            FileStream fs = null;
            StreamReader reader = null;
            try
            {
                fs = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                reader = new StreamReader(fs, Encoding.UTF8);
                this.reader = new StreamReader(fs);
                ret = CheckTypes();
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
                if (fs != null)
                {
                    fs.Dispose();
                }
            }
            return ret;
        }

        /// <summary>
        /// Scans from the reader's current position: discards the version line, then checks the
        /// second cell of each data row until %End or end of file. It keeps going after the first
        /// failure so every rejected type is recorded, and returns false if any row failed.
        /// </summary>
        public bool CheckTypes()
        {
            bool ret = true;

            string line = string.Empty;

            // First line contains only the file version
            line = ReadLine();

            // Second line contains the first tag info
            line = ReadLine();

            while (line != null)
            {
                StringLine l = new StringLine(line, separator);

                if (string.Compare(l.GetElement(0), "%End", true) == 0)
                    break;

                // Rows whose first cell is %Name carry no tag and are passed over.
                if (string.Compare(l.GetElement(0), "%Name", true) == 0)
                {
                    line = ReadLine();
                }
                else
                {
                    string value = l.GetElement(1);

                    if (!TagFactory.IsValidType(value))
                    {
                        invalidTypes.Add(value);
                        ret = false;
                    }
                    line = ReadLine();
                }
            }
            return ret;
        }

        /// <summary>
        /// Same scan as CheckTypes, but returns each rejected type name once, in order of first
        /// appearance, and leaves invalidTypes untouched. For rows typed A, X, X, Y where only A is
        /// valid, it returns [X, Y].
        /// </summary>
        public List<string> GetUdtTypesNeeded()
        {
            string line = string.Empty;

            // First line contains only the file version
            line = ReadLine();

            // Second line contains the first tag info
            line = ReadLine();

            List<string> udtNames = new List<string>();

            while (line != null)
            {
                StringLine l = new StringLine(line, separator);

                if (string.Compare(l.GetElement(0), "%End", true) == 0)
                    break;

                if (string.Compare(l.GetElement(0), "%Name", true) == 0)
                {
                    line = ReadLine();
                }
                else
                {
                    string value = l.GetElement(1);

                    if (!TagFactory.IsValidType(value) && !udtNames.Contains(value))
                    {
                        // Only add if there's not one
                        udtNames.Add(value);
                    }

                    line = ReadLine();
                }
            }

            return udtNames;
        }

        /// <summary>
        /// Opens the file as UTF-8, makes its reader the one ReadLine uses and runs ImportTags. Any
        /// exception is shown in a message box over the main window together with its message and
        /// turns the result into false; reader and stream are disposed either way.
        /// </summary>
        public bool Import(ref IList<string> tagsImported)
        {
            bool ret = true;
            FileStream fs = null;
            StreamReader reader = null;
            try
            {
                fs = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                reader = new StreamReader(fs, Encoding.UTF8);
                this.reader = reader;
                ImportTags(ref tagsImported);
            }
            catch (Exception Ex)
            {
                CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, StringTable.Import_ErrorMessage + Ex.Message);
                ret = false;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
                if (fs != null)
                {
                    fs.Dispose();
                }
            }
            return ret;
        }

        /// <summary>
        /// Every line read by the scans and the import passes through here, so on a new instance
        /// LineNumber equals the 1-based index of the line just read.
        /// </summary>
        private string ReadLine()
        {
            LineNumber++;
            return reader.ReadLine();
        }

        /// <summary>
        /// Logs a warning carrying the current LineNumber, i.e. the row being processed when the
        /// problem was found.
        /// </summary>
        private void LogError(string text)
        {
            Log(LogLevel.MessageSeverity.Warning, String.Format(StringTable.LogError_Message, LineNumber, text));
        }

        /// <summary>
        /// Creates or reshapes one tag per root name, then hands each accepted row to
        /// Import(string) for its properties. Rows with a bad name, type or dimension are logged
        /// and skipped entirely, so their properties are not applied either.
        /// </summary>
        private void ImportTags(ref IList<string> tagsImported)
        {
            if (UpdateProgress)
            {
                // Counts lines with a separate reader so the progress maximum is known before the
                // import reader advances; the count includes the version line and any lines after
                // %End.
                int count = 0;
                using (StreamReader sr = File.OpenText(FileName))
                {
                    while (sr.ReadLine() != null)
                    {
                        count++;
                    }
                }
                Start(StringTable.ImportExport_ImportingMessage, 0d, count, false);
            }

            // First line contains only the file version
            string lin = ReadLine();

            // Second line contains the first tag info
            lin = ReadLine();

            // Roots already allocated from an earlier element row; only names containing '[' or
            // '.' are ever recorded here.
            List<string> processedNames = new List<string>();

            while (lin != null)
            {
                if (UpdateProgress)
                {
                    SimpleIteration();
                }

                StringLine l = new StringLine(lin, separator);

                // Stops at %End without reading further; Import then disposes the reader.
                if (string.Compare(l.GetElement(0), "%End", true) == 0)
                    return;

                if (string.Compare(l.GetElement(0), "%Name", true) == 0)
                {
                    lin = ReadLine();
                    continue;
                }

                // Each '|' becomes ',' before the name is checked; Import(string) does the same,
                // so both look up the same name.
                string TagName = l.GetElement(0).Replace("|", ",");
                bool alreadyProcessed = false;

                // Element rows are reduced to their root: text from the first '.' is dropped, then
                // text from the first '['. For "Motor[2].Speed" the first step gives "Motor[2]"
                // and the second "Motor". The first row for a root allocates it; later rows only
                // set element properties.
                if (TagName.Contains("[") || TagName.Contains("."))
                {
                    if (TagName.Contains("."))
                        TagName = TagName.Substring(0, TagName.IndexOf("."));

                    if (TagName.Contains("["))
                        TagName = TagName.Substring(0, TagName.IndexOf("["));

                    if (processedNames.Contains(TagName))
                        alreadyProcessed = true;
                    else
                        processedNames.Add(TagName);
                }

                // Checks run in the order name, type, dimension; the first failure logs the row
                // and moves on to the next line without calling Import(string).
                if (!TagManager.IsValidTagName(TagName, true))
                {
                    LogError(StringTable.InvalidTagName_Message + " - " + TagName);
                    lin = ReadLine();
                    continue;
                }

                if (!TagFactory.IsValidType(l.GetElement(1)))
                {
                    LogError(StringTable.InvalidType_Message + " - " + TagName + " - " + l.GetElement(1));
                    lin = ReadLine();
                    continue;
                }

                // Column 4 holds the number of dimensions; 0 allocates without sizes and 1 to 3
                // use the sizes in columns 5 to 7.
                int dim = l.GetElementInt(4);
                if (dim < 0 || dim > 3)
                {
                    LogError(StringTable.InvalidDimension_Message + " - " + TagName + " - " + dim.ToString());
                    lin = ReadLine();
                    continue;
                }

                object tag = null;

                if (!alreadyProcessed)
                {
                    // An existing tag is reshaped with realloc and replaced through Set; a new one
                    // is built with alloc and added through Add.
                    if (m_tm.CheckExists(TagName))
                    {
                        object existing = m_tm.Get(TagName);
                        string typeStr = l.GetElement(1);
                        int s1 = l.GetElementInt(5);
                        int s2 = l.GetElementInt(6);
                        int s3 = l.GetElementInt(7);

                        switch (dim)
                        {
                            case 0:
                                tag = allocator.realloc(existing, typeStr);
                                break;
                            case 1:
                                string dynamicStr = l.GetElement(2);
                                // Column 2 picks fixed or dynamic for one-dimensional tags; any
                                // value other than TRUE or FALSE (case ignored) leaves tag null,
                                // so nothing is stored.
                                if (dynamicStr.ToUpper() == "FALSE")
                                {
                                    tag = allocator.realloc(existing, typeStr, s1);
                                }
                                else if (dynamicStr.ToUpper() == "TRUE")
                                {
                                    // An existing Vector1Dim is passed to realloc as dynamic; any
                                    // other existing tag is replaced by a new vector that is made
                                    // dynamic and then grown.
                                    if (existing is Vector1Dim)
                                    {
                                        tag = allocator.realloc(existing, typeStr, true);
                                    }
                                    else
                                    {
                                        // A size of 0 is raised to 1 for allocation, but the Add
                                        // loop below uses the raw column 5 value, so a size of 3
                                        // adds three elements and a size of 0 adds none.
                                        tag = allocator.alloc(typeStr, s1 == 0 ? 1 : s1);
                                        ((AbstractVector)tag).SetName(m_tm, ((AbstractVector)tag).AtomicName);
                                        tag = allocator.realloc(tag, typeStr, true);
                                        // Stored before the Add loop runs, so the vector is
                                        // already in the manager while its elements are added.
                                        m_tm.Set(TagName, tag);

                                        for (int j = 0; j < l.GetElementInt(5); j++)
                                        {
                                            ((DynamicVector)tag).Add(true, true);
                                        }
                                    }
                                }
                                break;
                            case 2:
                                tag = allocator.realloc(existing, typeStr, s1, s2);
                                break;
                            case 3:
                                tag = allocator.realloc(existing, typeStr, s1, s2, s3);
                                break;
                        }

                        if (tag != null)
                        {
                            // A TagManager result is stored only if it holds at least one tag and
                            // its AtomicName differs from this manager's Name; otherwise the
                            // existing entry stays, though the row still reaches Import(string).
                            if (tag is TagManager)
                            {
                                if ((tag as TagManager).Tags.Count > 0 && m_tm.Name != (tag as TagManager).AtomicName)
                                    m_tm.Set(TagName, tag);
                            }
                            else
                            {
                                m_tm.Set(TagName, tag);
                            }
                        }
                    }
                    else
                    {
                        string typeName = l.GetElement(1);
                        int s1 = l.GetElementInt(5);
                        int s2 = l.GetElementInt(6);
                        int s3 = l.GetElementInt(7);

                        switch (dim)
                        {
                            case 0:
                                tag = allocator.alloc(typeName);
                                break;
                            case 1:
                                string dynamicStr = l.GetElement(2);
                                if (dynamicStr.ToUpper() == "FALSE")
                                {
                                    tag = allocator.alloc(typeName, s1);
                                }
                                else if (dynamicStr.ToUpper() == "TRUE")
                                {
                                    // Same sizing rule as for existing tags: at least one element
                                    // is allocated, then column 5 decides how many elements Add
                                    // creates.
                                    tag = allocator.alloc(typeName, s1 == 0 ? 1 : s1);
                                    ((AbstractVector)tag).SetName(m_tm, ((AbstractVector)tag).AtomicName);
                                    tag = allocator.realloc(tag, typeName, true);

                                    for (int j = 0; j < l.GetElementInt(5); j++)
                                    {
                                        ((DynamicVector)tag).Add(true, true);
                                    }
                                }
                                break;
                            case 2:
                                tag = allocator.alloc(typeName, s1, s2);
                                break;
                            case 3:
                                tag = allocator.alloc(typeName, s1, s2, s3);
                                break;
                        }

                        if (tag != null)
                        {
                            // Same rule as for existing tags: an empty TagManager, or one whose
                            // AtomicName equals this manager's Name, is not added.
                            if (tag is TagManager)
                            {
                                if ((tag as TagManager).Tags.Count > 0 && m_tm.Name != (tag as TagManager).AtomicName)
                                    m_tm.Add(TagName, tag);
                            }
                            else
                            {
                                m_tm.Add(TagName, tag);
                            }
                        }
                    }
                }

                // Runs for every accepted row, including element rows of an already processed
                // root, and uses the untruncated name so each element gets its own properties.
                Import(lin);
                lin = ReadLine();
            }
        }

        /// <summary>
        /// Applies the property columns to the tag named in column 0, and ignores the row when
        /// GetTag returns null. Alarm enable flags are only switched on when their column reads
        /// TRUE, so an alarm already enabled on the tag stays enabled when the column is FALSE.
        /// </summary>
        private void Import(string csvLine)
        {
            StringLine l = new StringLine(csvLine, separator);
            string TagName = l.GetElement(0).Replace("|", ",");

            ITag itag = m_tm.GetTag(TagName, false);
            if (itag == null)
                return;

            // Numeric tags read columns 8 to 49: four limit alarms of four columns each (enable,
            // message, priority, limit), then deviation 24-28, freeze 29-33, watchdog 34-37,
            // enumeration 44-45, and min, max, units and setpoint 46-49.
            if (itag is ITagNumeric tagNumeric)
            {
                //Hi alarm
                if (l.GetElement(8).ToUpper() == "TRUE")
                {
                    tagNumeric.IsLimitAlarmHiEnabled = true;
                    // In every alarm message the sequence "@." is replaced with "#" before it is
                    // stored.
                    string limHiMsg = l.GetElement(9).Replace("@.", "#");
                    tagNumeric.LimitAlarmHi.MessageString = limHiMsg;
                    tagNumeric.LimitAlarmHi.PriorityInt = l.GetElementInt(10);
                    tagNumeric.LimitAlarmHi.Limit.Value = l.GetElementInt(11);
                }

                //HiHi alarm
                if (l.GetElement(12).ToUpper() == "TRUE")
                {
                    tagNumeric.IsLimitAlarmHiHiEnabled = true;
                    string limHiHiMsg = l.GetElement(13).Replace("@.", "#");
                    tagNumeric.LimitAlarmHiHi.MessageString = limHiHiMsg;
                    tagNumeric.LimitAlarmHiHi.PriorityInt = l.GetElementInt(14);
                    tagNumeric.LimitAlarmHiHi.Limit.Value = l.GetElementInt(15);
                }

                //Lo alarm
                if (l.GetElement(16).ToUpper() == "TRUE")
                {
                    tagNumeric.IsLimitAlarmLoEnabled = true;
                    string limLoMsg = l.GetElement(17).Replace("@.", "#");
                    tagNumeric.LimitAlarmLo.MessageString = limLoMsg;
                    tagNumeric.LimitAlarmLo.PriorityInt = l.GetElementInt(18);
                    tagNumeric.LimitAlarmLo.Limit.Value = l.GetElementInt(19);
                }

                //LoLo alarm
                if (l.GetElement(20).ToUpper() == "TRUE")
                {
                    tagNumeric.IsLimitAlarmLoLoEnabled = true;
                    string limLoLoMsg = l.GetElement(21).Replace("@.", "#");
                    tagNumeric.LimitAlarmLoLo.MessageString = limLoLoMsg;
                    tagNumeric.LimitAlarmLoLo.PriorityInt = l.GetElementInt(22);
                    tagNumeric.LimitAlarmLoLo.Limit.Value = l.GetElementInt(23);
                }

                //Deviation alarm
                if (l.GetElement(24).ToUpper() == "TRUE")
                {
                    tagNumeric.IsDeviationAlarmEnabled = true;
                    string devMsg = l.GetElement(25).Replace("@.", "#");
                    tagNumeric.DeviationAlarm.MessageString = devMsg;
                    tagNumeric.DeviationAlarm.PriorityInt = l.GetElementInt(26);
                    tagNumeric.DeviationAlarm.TimeToLevelUp.Value = l.GetElementInt(27);
                    tagNumeric.DeviationAlarm.Variance.Value = l.GetElementInt(28);
                }

                //Freeze alarm
                if (l.GetElement(29).ToUpper() == "TRUE")
                {
                    tagNumeric.IsFreezeAlarmEnabled = true;
                    string freezeMsg = l.GetElement(30).Replace("@.", "#");
                    tagNumeric.FreezeAlarm.MessageString = freezeMsg;
                    tagNumeric.FreezeAlarm.PriorityInt = l.GetElementInt(31);
                    tagNumeric.FreezeAlarm.DeadBand.Value = l.GetElementInt(32);
                    tagNumeric.FreezeAlarm.Time.Value = l.GetElementInt(33);
                }

                //Watchdog alarm
                if (l.GetElement(34).ToUpper() == "TRUE")
                {
                    tagNumeric.IsWatchDogAlarmEnabled = true;
                    string watchDogMsg = l.GetElement(35).Replace("@.", "#");
                    tagNumeric.WatchDogAlarm.MessageString = watchDogMsg;
                    tagNumeric.WatchDogAlarm.PriorityInt = l.GetElementInt(36);
                    tagNumeric.WatchDogAlarm.Time.Value = l.GetElementInt(37);
                }

                //Enumeration alarm
                if (l.GetElement(44).ToUpper() == "TRUE")
                {
                    tagNumeric.IsEnumerationAlarmEnabled = true;
                    string enumAlCol = l.GetElement(45);
                    tagNumeric.EnumerationAlarm.NameString = enumAlCol;
                }

                // Unlike the alarm groups, these four values are written on every numeric row
                // whatever the columns hold.
                double minVal = l.GetElementDouble(46);
                tagNumeric.MinValue.Value = minVal;

                double maxVal = l.GetElementDouble(47);
                tagNumeric.MaxValue.Value = maxVal;

                string engUnits = l.GetElement(48);
                tagNumeric.EngUnits.Value = engUnits;

                string initVal = l.GetElement(49);
                tagNumeric.SetPoint.Value = initVal;
            }
            else if (itag is ITagBool tagBool)
            {
                // Boolean tags read two alarm groups of three columns each: 38-40 for the true
                // alarm and 41-43 for the false alarm.
                if (l.GetElement(38).ToUpper() == "TRUE")
                {
                    tagBool.IsBooleanAlarmTrueEnabled = true;
                    string boolTrueAlMsg = l.GetElement(39).Replace("@.", "#");
                    tagBool.BooleanAlarm.MessageString = boolTrueAlMsg;
                    tagBool.BooleanAlarm.PriorityInt = l.GetElementInt(40);
                }

                if (l.GetElement(41).ToUpper() == "TRUE")
                {
                    tagBool.IsBooleanAlarmFalseEnabled = true;
                    string boolFalseAlMsg = l.GetElement(42).Replace("@.", "#");
                    tagBool.BooleanAlarmFalse.MessageString = boolFalseAlMsg;
                    tagBool.BooleanAlarmFalse.PriorityInt = l.GetElementInt(43);
                }
            }

            // Columns 50 onward apply to every tag type; double quotes are removed from the
            // description.
            string description = l.GetElement(50);
            itag.Description.Value = description.Replace("\"", "");

            string retentive = l.GetElement(51);
            // bool.TryParse ignores case, so TRUE parses; any other text gives false.
            itag.RetentiveValue.Value = bool.TryParse(retentive.ToUpper(), out bool r) ? r : false;

            // A using statement accepts a null reference, so the URI is disposed only if CommURI
            // implements IDisposable. Columns 52-54 pass through StringLine.FormatImportTrigger
            // before becoming server, group and item.
            ICommURI uri = new CommURI("");
            using (uri as IDisposable)
            {
                uri.Server = StringLine.FormatImportTrigger(l.GetElement(52));
                uri.Group = StringLine.FormatImportTrigger(l.GetElement(53));
                uri.Item = StringLine.FormatImportTrigger(l.GetElement(54));
                itag.Comm.Value = uri.Uri;
            }

            string initialValue = l.GetElement(55);
            // The initial value is converted by tag type: strings lose their double quotes,
            // booleans parse as in the retentive column, and every other type keeps the raw text.
            if (itag is ITagString)
            {
                itag.InitialValue.Value = initialValue.Replace("\"", "");
            }
            else if (itag is ITagBool)
            {
                itag.InitialValue.Value = bool.TryParse(initialValue.ToUpper(), out bool b) ? b : false;
            }
            else
            {
                itag.InitialValue.Value = initialValue;
            }

            int access = l.GetElementInt(56);
            itag.OPCAccess.Value = access;

            itag.ValueOnBadQuality.Value = l.GetElementBool(57);

            itag.IsViewerTag = l.GetElementBool(58);

            // Columns 59 and 60 are handed to AlarmsUtil.SetSaveHist together with the tag's
            // NameInternal.
            AlarmsUtil.SetSaveHist(((AbstractTag)itag).NameInternal, l.GetElementBool(59), l.GetElementInt(60), itag);
        }
    }
}
