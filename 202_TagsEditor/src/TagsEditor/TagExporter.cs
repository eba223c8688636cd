/*
 * Writes the tags of a TagManager to a delimited text file, one row per tag, using the export
 * separator from project settings. Export opens the file, writes a version line and hands the
 * writer to saveHeaders, which writes a 61-name column header and then walks the top-level tags.
 * Each row is built in one shared StringBuilder by saveTag or saveParent, which clear it before
 * filling it, and the caller writes it out straight after. Structure rows also record their type's
 * .dt path in the udts list, which callers read through udtsToExport once Export has run.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;
using Kernel.Tag;
using Kernel.Helpers;
using Kernel.Alarm;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using AlarmsEditor.Util;
using System.Windows;

/**
 * @file Class to exports tags to csv.
 * 
 * 
 */
namespace TagsEditor
{
    /// <summary>
    /// Exporter bound to one output file and one TagManager; the parameterless constructor leaves
    /// both unset, so only an instance built with the two-argument constructor can run Export.
    /// </summary>
    public class TagExporter
    {
        /// <summary>
        /// Full path of the output file, created or overwritten by Export.
        /// </summary>
        private string _file;
        /// <summary>
        /// Tag container whose Tags collection is walked to produce the rows.
        /// </summary>
        private TagManager _tm;
        /// <summary>
        /// Field delimiter placed before every column after the first, read once at construction
        /// from ProjectSettingsHandler.ExportSeparator.
        /// </summary>
        private string _separator;
        /// <summary>
        /// First character of _separator, set only when that string is non-empty.
        /// </summary>
        private char _sep;
        /// <summary>
        /// UDT file paths (UDTPath + type + ".dt") seen while writing structure rows, kept without
        /// duplicates and never cleared, so repeated Export calls on one instance keep adding to
        /// it.
        /// </summary>
        private List<string> udts;

        /// <summary>
        /// Runs before the two-argument constructor through this(), so the separator and the udts
        /// list are ready before the file and manager are stored.
        /// </summary>
        public TagExporter()
        {
            udts = new List<string>();
            // Gets the configured separator
            _separator = ProjectSettingsHandler.ExportSeparator;
            if (_separator != null && _separator.Length > 0)
                _sep = _separator[0];
        }
        /**
         * @brief Constructor. Initializes internal attributes with the file and tag manager passed as parameters
         * 
         * @param[in] file: string containing the complete path of the file to be exported
         * @param[in] tm: TagManager which contains the tags to be exported.
         */
        public TagExporter(string file, TagManager tm) : this()
        {
            _file = file;
            _tm = tm;
        }

        /// <summary>
        /// Exposes the live udts list rather than a copy; it is filled only as saveTag(TagManager)
        /// writes rows, so it is complete only after Export returns.
        /// </summary>
        public List<string> udtsToExport
        {
            get { return udts; }
        }

        /**
         * @brief Main method. 
         * 
         * It creates a StreamWriter for the file defined in the constructor ans adds the header. Then
         * it iterates over the TagManager defined in the constructor calling the save method for each tag in
         * it. 
         * 
         * @return true if no exception occurred, false otherwise
         */
        public bool Export(ref List<string> filesCreated)
        {
            // Stays false unless every write finishes; any exception thrown while opening or
            // writing leads to false.
            bool ret = false;
            try
            {
                // FileMode.Create makes a new file or truncates an existing one, so earlier
                // contents are lost even if the export later fails.
                using (FileStream f = new FileStream(_file,FileMode.Create, FileAccess.Write))
                {
                    // The path is recorded as soon as the file is open, before anything is
                    // written, so the caller's list holds it even when a later write throws.
                    filesCreated.Add(_file);
                    // Encoding.UTF8 makes the StreamWriter emit a byte order mark at the start of
                    // the file; disposing the writer flushes the rows and closes the underlying
                    // stream.
                    using (StreamWriter a = new StreamWriter(f, Encoding.UTF8))
                    {
                        // The first line is a two-field version line, name then the configured
                        // version value, joined by the separator, ahead of the column header.
                        a.WriteLine("Quamelin Valrovo version" + _separator + ConfigSuite.Configuration.Version.PhiSuiteVersion);
                        saveHeaders(a);
                    }
                }
                ret = true;
            }
            catch (Exception e)
            {
                // Errors are reported to the user in a dialog owned by the application's main
                // window instead of being passed on; the caller only sees the false return.
                WPFHelpers.Dialogs.CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, StringTable.Export_Message + e.Message);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Writes the header line and then one or more rows per top-level entry of _tm.Tags,
        /// dispatching on whether the entry is a plain tag, a vector or a structure.
        /// </summary>
        private void saveHeaders(StreamWriter a)
        {
            StringBuilder aux = new StringBuilder();

            // The header has 61 names in a fixed order: 8 identity and dimension columns, 30
            // numeric alarm columns, 6 boolean alarm columns, 2 enumeration, 4 numeric value
            // columns and 11 trailing columns. saveTag(ITag) always fills these 61 positions, so
            // adding or moving a name here needs the same change there.
            a.WriteLine("%Name" + _separator + "Type" + _separator + "IsDynamic" + _separator + "Dynamic Comm" + _separator + "Dimension" + _separator + "Size1" + _separator + "Size2" + _separator + "Size3" + _separator +
                "IsLimitAlarmHiEnabled" + _separator + "MessageAlarmHi" + _separator + "PriorityAlarmHi" + _separator + "LimitAlarmHi" + _separator +
                "IsLimitAlarmHiHiEnabled" + _separator + "MessageAlarmHiHi" + _separator + "PriorityAlarmHiHi" + _separator + "LimitAlarmHiHi" + _separator +
                "IsLimitAlarmLoEnabled" + _separator + "MessageAlarmLo" + _separator + "PriorityAlarmLo" + _separator + "LimitAlarmLo" + _separator +
                "IsLimitAlarmLoLoEnabled" + _separator + "MessageAlarmLoLo" + _separator + "PriorityAlarmLoLo" + _separator + "LimitAlarmLoLo" + _separator +
                "IsDeviationAlarmEnabled" + _separator + "MessageAlarmDeviation" + _separator + "PriorityAlarmDeviation" + _separator + "TimeToLevelUpAlarmDeviation" + _separator + "VarianceAlarmDeviation" + _separator +
                "IsFreezeAlarmEnabled" + _separator + "MessageAlarmFreeze" + _separator + "PriorityAlarmFreeze" + _separator + "DeadBandAlarmFreeze" + _separator + "TimeAlarmFreeze" + _separator +
                "IsWatchDogAlarmEnabled" + _separator + "MessageAlarmsWatchDog" + _separator + "PriorityAlarmsWatchDog" + _separator + "TimeAlarmsWatchDog" + _separator +
                "IsBooleanAlarmTrueEnabled" + _separator + "MessageBooleanAlarmTrue" + _separator + "PriorityBooleanAlarmTrue" + _separator +
                "IsBooleanAlarmFalseEnabled" + _separator + "MessageBooleanAlarmFalse" + _separator + "PriorityBooleanAlarmFalse" + _separator +
                "IsEnumerationEnabled" + _separator + "EnumerationName" + _separator +
                "MinValue" + _separator + "MaxValue" + _separator + "EngUnits" + _separator + "SetPoint" + _separator +
                "Description" + _separator + "RetentiveValue" + _separator +
                "Server" + _separator + "Group" + _separator + "Item" + _separator + "InitialValue" + _separator + "OPCAccess" + _separator + "ValueOnBadQuality" + _separator +
                "IsViewerTag" + _separator + "SaveHistory" + _separator + "DaysToKeep");

            // Holds dynamic vectors whose Size1 is "0"; it is cleared at the end of each loop
            // pass, so it never holds more than the current vector.
            List<DynamicVector> dynamicVectors = new List<DynamicVector>();

            foreach (object o in _tm.Tags)
            {
                // Defaults for a non-vector entry: dimension 0, not dynamic, empty communication
                // and empty size columns.
                string dimension = "0";
                string isDynamic = "False";
                string comm = string.Empty;
                string size1 = "";
                string size2 = "";
                string size3 = "";

                // A plain tag at top level produces exactly one full row with the defaults above.
                if (o is ITag)
                {
                    saveTag(o as ITag, isDynamic, comm, dimension, size1, size2, size3, ref aux);
                    a.WriteLine(aux.ToString());
                }
                else if (o is AbstractVector)
                {
                    AbstractVector vector = (AbstractVector)o;

                    // Checked before the Vector1Dim branch so a dynamic vector gets IsDynamic True
                    // and its Comm value; its Size1 is read through a Vector1Dim cast.
                    if (o is DynamicVector)
                    {
                        isDynamic = "True";
                        comm = ((DynamicVector)o).Comm;
                        dimension = "1";
                        size1 = ((Vector1Dim)o).Size1.ValueString;
                        // For example a dynamic vector whose Size1 reads "0" is queued so that
                        // after its element rows an extra row for the vector itself is written by
                        // saveParent.
                        if (size1 == "0")
                            dynamicVectors.Add((DynamicVector)o);
                    }
                    else if (o is Vector1Dim)
                    {
                        dimension = "1";
                        size1 = ((Vector1Dim)o).Size1.ValueString;
                    }
                    else if (o is Vector2Dim)
                    {
                        dimension = "2";
                        size1 = ((Vector2Dim)o).Size1.ValueString;
                        size2 = ((Vector2Dim)o).Size2.ValueString;
                    }
                    else if (o is Vector3Dim)
                    {
                        dimension = "3";
                        size1 = ((Vector3Dim)o).Size1.ValueString;
                        size2 = ((Vector3Dim)o).Size2.ValueString;
                        size3 = ((Vector3Dim)o).Size3.ValueString;
                    }

                    // One structure row describing the vector's element type is written from
                    // Current if that is a TagManager, else from getSample if that is; when
                    // neither is, no such row appears.
                    object current = vector.Current;
                    if (current is TagManager)
                    {
                        saveTag(current as TagManager, isDynamic, comm, dimension, size1, size2, size3, ref aux);
                        a.WriteLine(aux.ToString());
                    }
                    else
                    {
                        object sample = vector.getSample();
                        if (sample is TagManager)
                        {
                            saveTag(sample as TagManager, isDynamic, comm, dimension, size1, size2, size3, ref aux);
                            a.WriteLine(aux.ToString());
                        }
                    }

                    // Element tags are first looked up by the vector's atomic name through
                    // TagManager.GetAllITags; every element row inherits the vector's dynamic,
                    // comm, dimension and size values.
                    IList<ITag> elements = TagManager.GetAllITags(((AbstractTypeString)vector).AtomicName, (Dictionary<string, string>)null);
                    if (elements.Count != 0)
                    {
                        foreach (ITag element in elements)
                        {
                            saveTag(element, isDynamic, comm, dimension, size1, size2, size3, ref aux);
                            a.WriteLine(aux.ToString());
                        }
                    }
                    else
                    {
                        // Used only when the name lookup returns nothing: each element of GetTags
                        // becomes a structure row if it is a TagManager, otherwise a full tag row.
                        foreach (object element in vector.GetTags())
                        {
                            if (element is TagManager)
                                saveTag(element as TagManager, isDynamic, comm, dimension, size1, size2, size3, ref aux);
                            else
                                saveTag(element as ITag, isDynamic, comm, dimension, size1, size2, size3, ref aux);
                            a.WriteLine(aux.ToString());
                        }
                    }

                    // Runs after the element rows, so the saveParent row for a zero-sized dynamic
                    // vector always comes last among that vector's rows.
                    foreach (DynamicVector dynamicVector in dynamicVectors)
                    {
                        saveParent(dynamicVector, ref aux);
                        a.WriteLine(aux.ToString());
                    }
                }
                else if (o is TagManager)
                {
                    // A top-level structure gives its own structure row first, then one full row
                    // for each tag in FlatTags, all with dimension 0 and not dynamic.
                    saveTag(o as TagManager, isDynamic, comm, dimension, size1, size2, size3, ref aux);
                    a.WriteLine(aux.ToString());

                    foreach (ITag tag in ((TagManager)o).FlatTags)
                    {
                        saveTag(tag, isDynamic, comm, dimension, size1, size2, size3, ref aux);
                        a.WriteLine(aux.ToString());
                    }
                }

                // Resets the queue so a queued dynamic vector is never written again for a later
                // entry.
                dynamicVectors.Clear();
            }
        }

        /// <summary>
        /// Fills aux with the 8 leading columns for a dynamic vector: its name with commas turned
        /// into '|', its type, True, its Comm, dimension 1 and sizes 0, 0, 0; all later columns are
        /// left off. A null vector leaves aux untouched.
        /// </summary>
        private void saveParent(DynamicVector tag, ref StringBuilder aux)
        {
            if (tag == null)
                return;

            aux.Remove(0, aux.Length);
            aux.Append(tag.AtomicName.Replace(",", "|"));
            aux.Append(_separator + tag.StringType);
            aux.Append(_separator + "True");
            aux.Append(_separator + tag.Comm);
            aux.Append(_separator + 1);
            aux.Append(_separator + 0);
            aux.Append(_separator + 0);
            aux.Append(_separator + 0);
        }

        /// <summary>
        /// Builds a structure row with only the 8 leading columns. A null manager returns early
        /// without clearing aux, so aux keeps whatever it held before.
        /// </summary>
        private void saveTag(TagManager a, string isDynamic, string comm, string dimension, string currentSize1, string currentSize2, string currentSize3, ref StringBuilder aux)
        {
            if (a == null)
                return;

            // For example a manager whose StringType is Motor adds UDTPath + "Motor.dt" once,
            // however many rows of that type are written.
            string udtName = Paths.UDTPath + a.StringType + ".dt";
            if (!udts.Contains(udtName))
                udts.Add(udtName);

            // Commas in the partial path are stored as '|', and everything from the first '[' on
            // is cut, so a path ending in Pump[3] is written ending in Pump.
            string assetName = Paths.GetParcialPath(a.Name).Replace(",", "|");
            if (assetName.Contains("["))
                assetName = assetName.Substring(0, assetName.IndexOf("["));

            aux.Remove(0, aux.Length);
            aux.Append(assetName);
            aux.Append(_separator + a.StringType);
            aux.Append(_separator + isDynamic);
            aux.Append(_separator + comm);
            aux.Append(_separator + dimension);
            aux.Append(_separator + currentSize1);
            aux.Append(_separator + currentSize2);
            aux.Append(_separator + currentSize3);
        }

        /// <summary>
        /// Builds a full 61-column row for one tag. After the 8 leading columns, the 42
        /// type-specific columns are filled for numeric tags, for boolean tags, or left empty for
        /// other types, and the 11 trailing columns are always written.
        /// </summary>
        private void saveTag(ITag a, string isDynamic, string comm, string dimension, string currentSize1, string currentSize2, string currentSize3, ref StringBuilder aux)
        {
            aux.Remove(0, aux.Length);
            aux.Append(Paths.GetParcialPath(a.Name.ValueString).Replace(",", "|"));
            aux.Append(_separator + a.StringType);
            aux.Append(_separator + isDynamic);
            aux.Append(_separator + comm);
            aux.Append(_separator + dimension);
            aux.Append(_separator + currentSize1);
            aux.Append(_separator + currentSize2);
            aux.Append(_separator + currentSize3);

            // For a numeric tag each alarm group writes its enabled flag, then its values when
            // enabled or the same number of empty fields when not, so columns line up whichever
            // alarms are on.
            ITagNumeric aux2 = a as ITagNumeric;
            if (aux2 != null)
            {
                aux.Append(_separator + aux2.IsLimitAlarmHiEnabled);
                if (aux2.IsLimitAlarmHiEnabled)
                {
                    aux.Append(_separator + aux2.LimitAlarmHi.MessageString);
                    aux.Append(_separator + aux2.LimitAlarmHi.PriorityInt);
                    aux.Append(_separator + aux2.LimitAlarmHi.Limit.Value);
                }
                else
                    appendSeparators(ref aux, 3);

                aux.Append(_separator + aux2.IsLimitAlarmHiHiEnabled);
                if (aux2.IsLimitAlarmHiHiEnabled)
                {
                    aux.Append(_separator + aux2.LimitAlarmHiHi.MessageString);
                    aux.Append(_separator + aux2.LimitAlarmHiHi.PriorityInt);
                    aux.Append(_separator + aux2.LimitAlarmHiHi.Limit.Value);
                }
                else
                    appendSeparators(ref aux, 3);

                aux.Append(_separator + aux2.IsLimitAlarmLoEnabled);
                if (aux2.IsLimitAlarmLoEnabled)
                {
                    aux.Append(_separator + aux2.LimitAlarmLo.MessageString);
                    aux.Append(_separator + aux2.LimitAlarmLo.PriorityInt);
                    aux.Append(_separator + aux2.LimitAlarmLo.Limit.Value);
                }
                else
                    appendSeparators(ref aux, 3);

                aux.Append(_separator + aux2.IsLimitAlarmLoLoEnabled);
                if (aux2.IsLimitAlarmLoLoEnabled)
                {
                    aux.Append(_separator + aux2.LimitAlarmLoLo.MessageString);
                    aux.Append(_separator + aux2.LimitAlarmLoLo.PriorityInt);
                    aux.Append(_separator + aux2.LimitAlarmLoLo.Limit.Value);
                }
                else
                    appendSeparators(ref aux, 3);

                // Deviation and freeze groups carry four fields after the flag, so four separators
                // stand in when they are disabled.
                aux.Append(_separator + aux2.IsDeviationAlarmEnabled);
                if (aux2.IsDeviationAlarmEnabled)
                {
                    aux.Append(_separator + aux2.DeviationAlarm.MessageString);
                    aux.Append(_separator + aux2.DeviationAlarm.PriorityInt);
                    aux.Append(_separator + aux2.DeviationAlarm.TimeToLevelUp.Value);
                    aux.Append(_separator + aux2.DeviationAlarm.Variance.Value);
                }
                else
                    appendSeparators(ref aux, 4);

                aux.Append(_separator + aux2.IsFreezeAlarmEnabled);
                if (aux2.IsFreezeAlarmEnabled)
                {
                    aux.Append(_separator + aux2.FreezeAlarm.MessageString);
                    aux.Append(_separator + aux2.FreezeAlarm.PriorityInt);
                    aux.Append(_separator + aux2.FreezeAlarm.DeadBand.Value);
                    aux.Append(_separator + aux2.FreezeAlarm.Time.Value);
                }
                else
                    appendSeparators(ref aux, 4);

                aux.Append(_separator + aux2.IsWatchDogAlarmEnabled);
                if (aux2.IsWatchDogAlarmEnabled)
                {
                    aux.Append(_separator + aux2.WatchDogAlarm.MessageString);
                    aux.Append(_separator + aux2.WatchDogAlarm.PriorityInt);
                    aux.Append(_separator + aux2.WatchDogAlarm.Time.Value);
                }
                else
                    appendSeparators(ref aux, 3);

                // Boolean alarm columns
                appendSeparators(ref aux, 6);

                // The enumeration flag is followed by the enumeration name or one empty field,
                // then the four numeric value columns close the 42-column block.
                aux.Append(_separator + aux2.IsEnumerationAlarmEnabled);
                if (aux2.IsEnumerationAlarmEnabled)
                    aux.Append(_separator + aux2.EnumerationAlarm.Name);
                else
                    appendSeparators(ref aux, 1);

                aux.Append(_separator + aux2.MinValue.Value);
                aux.Append(_separator + aux2.MaxValue.Value);
                aux.Append(_separator + aux2.EngUnits.Value);
                aux.Append(_separator + aux2.SetPoint.Value);
            }
            else
            {
                // A boolean tag leaves the 30 numeric alarm columns empty, fills the two boolean
                // alarm groups of three fields each, then leaves the 6 enumeration and value
                // columns empty: 30 + 6 + 6 = 42. A tag of neither kind gets 42 empty fields.
                ITagBool aux3 = a as ITagBool;
                if (aux3 != null)
                {
                    // Numeric alarm columns
                    appendSeparators(ref aux, 30);

                    aux.Append(_separator + aux3.IsBooleanAlarmTrueEnabled);
                    if (aux3.IsBooleanAlarmTrueEnabled)
                    {
                        aux.Append(_separator + aux3.BooleanAlarm.MessageString);
                        aux.Append(_separator + aux3.BooleanAlarm.PriorityInt);
                    }
                    else
                        appendSeparators(ref aux, 2);

                    aux.Append(_separator + aux3.IsBooleanAlarmFalseEnabled);
                    if (aux3.IsBooleanAlarmFalseEnabled)
                    {
                        aux.Append(_separator + aux3.BooleanAlarmFalse.MessageString);
                        aux.Append(_separator + aux3.BooleanAlarmFalse.PriorityInt);
                    }
                    else
                        appendSeparators(ref aux, 2);

                    // Enumeration and numeric value columns
                    appendSeparators(ref aux, 6);
                }
                else
                    appendSeparators(ref aux, 42);
            }

            // The description goes through StringLine.ExportWithQuotes, unlike most other columns,
            // which are appended as raw values.
            aux.Append(_separator + Kernel.Helpers.StringLine.ExportWithQuotes(a.Description.ValueString));
            aux.Append(_separator + a.RetentiveValue.Value);

            // Server, Group and Item come from the tag's communication URI and each goes through
            // StringLine.FormatExportTrigger.
            ICommURI uriInfo = a.CommUri;
            aux.Append(_separator + Kernel.Helpers.StringLine.FormatExportTrigger(uriInfo.Server));
            aux.Append(_separator + Kernel.Helpers.StringLine.FormatExportTrigger(uriInfo.Group));
            aux.Append(_separator + Kernel.Helpers.StringLine.FormatExportTrigger(uriInfo.Item));

            // String tags write their initial value through ExportWithQuotes using its string
            // form; other tags append the raw Value.
            if (a is ITagString)
                aux.Append(_separator + Kernel.Helpers.StringLine.ExportWithQuotes(a.InitialValue.ValueString));
            else
                aux.Append(_separator + a.InitialValue.Value);

            aux.Append(_separator + a.OPCAccess.Value);
            aux.Append(_separator + a.ValueOnBadQuality.Value);
            aux.Append(_separator + a.IsViewerTag);

            // The tag is cast to AbstractTag to reach NameInternal for the history lookup. The
            // first list entry fills SaveHistory and the second DaysToKeep; a null or short list
            // falls back to "false" and "0".
            List<string> historyList = AlarmsUtil.GetSaveHist(((AbstractTag)a).NameInternal, false);
            aux.Append(_separator + (historyList != null && historyList.Count > 0 ? historyList[0] : "false"));
            aux.Append(_separator + (historyList != null && historyList.Count > 1 ? historyList[1] : "0"));
        }

        /// <summary>
        /// Appends count separators and nothing else, giving count empty fields; for example count
        /// 3 adds three empty fields after the field already written.
        /// </summary>
        private void appendSeparators(ref StringBuilder aux, int count)
        {
            for (int i = 0; i < count; i++)
                aux.Append(_separator);
        }
    }

}
