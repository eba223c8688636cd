/*
 * Keeps a table of per-state message display settings (message text, matching value, text,
 * background and border colors, and three blink flags) inside a DataSet that is serialized as a
 * data contract. The constructor builds the nine columns in ColumnIndex order, seeds two rows and
 * then hooks the table's row events. After deserialization the same hooks are attached again, and
 * Dispose detaches them. The hooks snapshot row values, renumber the State column after deletions
 * and pass row values to RowChanged subscribers. The lookup helpers compare the Value column with
 * a string according to TagType, parsing both sides as integer, float, boolean-like or DateTime
 * and falling back to case-insensitive text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;


namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Only the ConfigurationSet field is marked as a data member, so the table contents are the
    /// serialized state, while the event wiring and the row snapshots must be rebuilt or start
    /// empty.
    /// </summary>
    [DataContract(Name = "GPropSmartMessageSettings", Namespace = "Graphics.Objects.Properties")]
    public class GPropSmartMessageSettings : AbstractPropertyContainer, IComparable, ICloneable, IDisposable, IScreenTagProperty, IGraphicProperty, ICommonProperty, ITooltip
    {
        #region IEvents event delegate

        /// <summary>
        /// Backing delegate for RowChanged; the add and remove accessors update it without locks.
        /// </summary>
        private OnRowChanged RowChangedEvt;

        #endregion

        #region IEvents Implementation

        public event OnRowChanged RowChanged
        {
            // Reads the current delegate, combines it with the new handler and swaps it in only if
            // the field still holds what was read. If another thread changed the field in between,
            // the loop retries with the fresh value.
            add
            {
                OnRowChanged newEvt;
                OnRowChanged original;
                do
                {
                    original = RowChangedEvt;
                    newEvt = (OnRowChanged)Delegate.Combine(original, value);
                }
                while (original != Interlocked.CompareExchange(ref RowChangedEvt, newEvt, original));
            }
            // Delegate.Remove yields null when the last handler goes, so the null checks in
            // RowChangedEvent and RowDeletedEvent then skip raising the event.
            remove
            {
                OnRowChanged oldEvt;
                OnRowChanged original;
                do
                {
                    original = RowChangedEvt;
                    oldEvt = (OnRowChanged)Delegate.Remove(original, value);
                }
                while (original != Interlocked.CompareExchange(ref RowChangedEvt, oldEvt, original));
            }
        }

        #endregion


        #region Data

        /// <summary>
        /// The serialized state; ConfigurationTable always reads the first table of this set.
        /// </summary>
        [DataMember(Name = "ConfigurationSet")]
        public DataSet ConfigurationSet;

        #endregion
        #region Ctor

        public GPropSmartMessageSettings()
        {
            // Instances built by the constructor start with this flag true; the set accessor only
            // raises a change notification when the value actually differs.
            _isCommonPropertyEqual = true;
            ConfigurationSet = new DataSet();
            // The DataSet was created on the line above with no tables, so ConfigurationTable is
            // null here and the table is always added.
            if (ConfigurationTable == null)
            {
                // Columns are added below in the same order as ColumnIndex, because
                // RowChangedEvent indexes ItemArray with (int)ColumnIndex.Value; the first one,
                // State, is an auto-increment integer that allows null.
                ConfigurationSet.Tables.Add(new DataTable("MessagesSettings"));
            }

            // Create the identity column
            ConfigurationTable.Columns.Add(new DataColumn
            {
                DataType = Type.GetType("System.Int32"),
                ColumnName = ColumnIndex.State.ToString(),
                AutoIncrement = true,
                AllowDBNull = true,
            });
            // Create second column.
            ConfigurationTable.Columns.Add(new DataColumn
            {
                DataType = Type.GetType("System.String"),
                ColumnName = ColumnIndex.Message.ToString(),
                ReadOnly = false,
                Unique = false,
                DefaultValue = string.Empty,
                AllowDBNull = false
            });
            // Value is the column that GetRowsWithValue, GetDuplicatedRows and IsValueDuplicated
            // compare against; it defaults to an empty string and rejects null.
            ConfigurationTable.Columns.Add(new DataColumn
            {
                DataType = Type.GetType("System.String"),
                ColumnName = ColumnIndex.Value.ToString(),
                ReadOnly = false,
                Unique = false,
                DefaultValue = string.Empty,
                AllowDBNull = false
            });
            // The color columns hold the text form of a brush, with defaults taken from the static
            // color fields.
            ConfigurationTable.Columns.Add(new DataColumn
            {
                DataType = Type.GetType("System.String"),
                ColumnName = ColumnIndex.TextColor.ToString(),
                ReadOnly = false,
                Unique = false,
                DefaultValue = DefaultTextColor,
                AllowDBNull = false
            });
            ConfigurationTable.Columns.Add(new DataColumn
            {
                DataType = Type.GetType("System.String"),
                ColumnName = ColumnIndex.BackgroundColor.ToString(),
                ReadOnly = false,
                Unique = false,
                DefaultValue = DefaultBackgroundColor,
                AllowDBNull = false
            });
            ConfigurationTable.Columns.Add(new DataColumn
            {
                DataType = Type.GetType("System.String"),
                ColumnName = ColumnIndex.BorderColor.ToString(),
                ReadOnly = false,
                Unique = false,
                DefaultValue = DefaultBorderColor,
                AllowDBNull = false
            });
            // The three blink columns are booleans defaulting to false; unlike the string columns
            // they leave AllowDBNull at its default.
            ConfigurationTable.Columns.Add(new DataColumn
            {
                DataType = Type.GetType("System.Boolean"),
                ColumnName = ColumnIndex.TextBlink.ToString(),
                ReadOnly = false,
                Unique = false,
                DefaultValue = false
            });
            ConfigurationTable.Columns.Add(new DataColumn
            {
                DataType = Type.GetType("System.Boolean"),
                ColumnName = ColumnIndex.RectangleBlink.ToString(),
                ReadOnly = false,
                Unique = false,
                DefaultValue = false
            });
            ConfigurationTable.Columns.Add(new DataColumn
            {
                DataType = Type.GetType("System.Boolean"),
                ColumnName = ColumnIndex.BorderBlink.ToString(),
                ReadOnly = false,
                Unique = false,
                DefaultValue = false
            });

            // Row 0 carries a null State and "----" as its Value; ReIndexTable starts at index 1,
            // so this row is never renumbered.
            var newRow0 = ConfigurationTable.NewRow();
            newRow0[ColumnIndex.State.ToString()] = DBNull.Value;
            newRow0[ColumnIndex.Value.ToString()] = "----";
            ConfigurationTable.Rows.Add(newRow0);

            // The second row takes the default for every column and the next auto-increment State;
            // TableOnTableNewRow is not attached yet, so no clamping happens.
            var newRow = ConfigurationTable.NewRow();
            ConfigurationTable.Rows.Add(newRow);

            // This affects the DataTable's own string comparisons; the LINQ lookups in this class
            // choose their comparison explicitly.
            ConfigurationTable.CaseSensitive = false;

            // The handlers are attached after seeding, so the two seed rows raise no RowChanged
            // notifications.
            ConfigurationTable.TableNewRow += TableOnTableNewRow;
            ConfigurationTable.RowChanging += RowChangingEvent;
            ConfigurationTable.RowChanged += RowChangedEvent;
            ConfigurationTable.RowDeleting += RowDeletingEvent;
            ConfigurationTable.RowDeleted += RowDeletedEvent;
        }

        #endregion

        #region Serializer

        /// <summary>
        /// Data contract deserialization does not run the constructor, and DataTable event
        /// subscriptions are not serialized, so the handlers have to be attached again to the
        /// deserialized table.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            ConfigurationTable.TableNewRow += TableOnTableNewRow;
            ConfigurationTable.RowChanging += RowChangingEvent;
            ConfigurationTable.RowChanged += RowChangedEvent;
            ConfigurationTable.RowDeleting += RowDeletingEvent;
            ConfigurationTable.RowDeleted += RowDeletedEvent;
        }

        #endregion 

        #region Event
        /// <summary>
        /// The auto-increment counter keeps rising after deletes and clears, so it can run ahead of
        /// the row count. The new row is not in Rows yet, so Rows.Count is the next number in
        /// ReIndexTable's scheme. Example: with rows [placeholder, 1, 2] and an auto value of 7,
        /// State becomes 3.
        /// </summary>
        private void TableOnTableNewRow(object sender, DataTableNewRowEventArgs args)
        {
            if ((int)args.Row[ColumnIndex.State.ToString()] > ConfigurationTable.Rows.Count)
            {
                args.Row[ColumnIndex.State.ToString()] = ConfigurationTable.Rows.Count;
            }
        }
        /// <summary>
        /// Only edits to an existing row are recorded; adds and deletes leave _rowChanging
        /// untouched.
        /// </summary>
        private void RowChangingEvent(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action != DataRowAction.Change)
                return;

            // IndexOf returns -1 for a row that is not in the table, and that case takes the row's
            // ItemArray directly.
            var rowIndex = e.Row.Table.Rows.IndexOf(e.Row);
            // While the edit is pending, the Current version still holds the values from before
            // the edit.
            var rowChange = rowIndex == -1 ? e.Row.ItemArray : e.Row.Table.Columns.Cast<DataColumn>().Select(c => e.Row[c, DataRowVersion.Current]).ToArray();
            _rowChanging = rowChange;
        }
        /// <summary>
        /// Add raises one notification carrying the new values. Change raises two, first the values
        /// from before the edit and then the new ones.
        /// </summary>
        private void RowChangedEvent(object sender, DataRowChangeEventArgs e)
        {
            if (RowChangedEvt == null)
                return;

            if (e.Action == DataRowAction.Add)
                RowChangedEvt(this, e.Row.ItemArray);

            if (e.Action == DataRowAction.Change)
            {
                // Both operands are typed object, so this is a reference comparison of the old and
                // new Value cells, not a text comparison.
                if (_rowChanging[(int)ColumnIndex.Value] != e.Row[(int)ColumnIndex.Value])
                {
                    RowChangedEvt(this, _rowChanging);
                    RowChangedEvt(this, e.Row.ItemArray);
                }
            }
        }
        /// <summary>
        /// Renumbers State as 1, 2, 3 and so on over rows from index 1, skipping deleted rows.
        /// Example: [placeholder, A=1, deleted B, C=3] gives A=1 and C=2.
        /// </summary>
        public void ReIndexTable()
        {
            // InUndoRedo is forced on while the State cells are rewritten and then restored to its
            // earlier value, so an outer caller that had already set it keeps its setting.
            var temp = InUndoRedo;
            InUndoRedo = true;
            var state = 1;
            for (int i = 1; i < ConfigurationTable.Rows.Count; i++)
            {
                // Reading or writing a column of a deleted row throws, so such rows are passed
                // over and do not use up a number.
                if (ConfigurationTable.Rows[i].RowState == DataRowState.Deleted)
                    continue;
                ConfigurationTable.Rows[i][ColumnIndex.State.ToString()] = state++;
            }
            InUndoRedo = temp;
        }
        /// <summary>
        /// Values of a deleted row cannot be read through ItemArray after deletion, so they are
        /// captured here for RowDeletedEvent.
        /// </summary>
        private void RowDeletingEvent(object sender, DataRowChangeEventArgs e)
        {
            _rowDeleting = e.Row.ItemArray;
        }
        /// <summary>
        /// Renumbering runs even when nobody is subscribed, and it runs before subscribers receive
        /// the deleted row's values.
        /// </summary>
        private void RowDeletedEvent(object sender, DataRowChangeEventArgs e)
        {
            ReIndexTable();
            if (RowChangedEvt == null)
                return;
            RowChangedEvt(this, _rowDeleting);
        }
        /// <summary>
        /// Replaces every row with copies of the given table's rows, and the copies keep their
        /// State values.
        /// </summary>
        public void ImportTable(DataTable dataTable)
        {
            ConfigurationTable.Rows.Clear();
            foreach (DataRow row in dataTable.Rows)
            {
                ConfigurationTable.ImportRow(row);
            }
        }
        /// <summary>
        /// The new instance builds its own DataSet, schema and seed rows. Its seed rows are cleared
        /// and this table's rows are copied in, so the two objects share no rows. Only rows are
        /// copied; TagType keeps its default in the clone.
        /// </summary>
        public object Clone()
        {
            var doNewObj = new GPropSmartMessageSettings();

            doNewObj.ConfigurationTable.Rows.Clear();

            foreach (DataRow row in ConfigurationTable.Rows)
            {
                doNewObj.ConfigurationTable.ImportRow(row);
            }

            return doNewObj;
        }
        /// <summary>
        /// Every instance compares as equal to any object.
        /// </summary>
        public int CompareTo(object obj)
        {
            return 0;
        }
        /// <summary>
        /// Handlers are detached before the table is disposed and while ConfigurationSet is still
        /// set, because ConfigurationTable reads through the set. Once ConfigurationSet is nulled,
        /// ConfigurationTable returns null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            base.Dispose(disposing);

            if (ConfigurationTable != null)
            {
                ConfigurationTable.TableNewRow -= TableOnTableNewRow;
                ConfigurationTable.RowChanging -= RowChangingEvent;
                ConfigurationTable.RowChanged -= RowChangedEvent;
                ConfigurationTable.RowDeleting -= RowDeletingEvent;
                ConfigurationTable.RowDeleted -= RowDeletedEvent;

                ConfigurationTable.Dispose();
            }

            if (ConfigurationSet != null)
            {
                ConfigurationSet.Tables.Clear();
                ConfigurationSet.Dispose();
                ConfigurationSet = null;
            }

            _disposed = true;
        }
        /// <summary>
        /// Always returns null, whatever the arguments.
        /// </summary>
        public virtual string GetScreenTag(string sTemp, bool needHookEvent)
        {
            return null;
        }
        /// <summary>
        /// Always reports success and adds nothing to errors.
        /// </summary>
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;
        }
        /// <summary>
        /// Row snapshots handed from the changing and deleting handlers to their matching changed
        /// and deleted handlers. They rely on the table raising each pair in order for the same
        /// row.
        /// </summary>
        private object[] _rowChanging, _rowDeleting;

        [Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get { return _isCommonPropertyEqual; }
            set
            {
                if (_isCommonPropertyEqual == value)
                    return;

                _isCommonPropertyEqual = value;
                SetChanged("IsCommonPropertyEqual");
            }
        }

        public void SetValue(object updatedObject, string propertyName)
        {
        }

        public void CloneValidationEvents(object oTargetObject)
        {
        }

        public bool HasError { get { return false; } }

        [Browsable(false)]
        public static string Tooltip
        {
            get
            {
                return ProjectSettingsHandler.ShowTooltip ? ConfigSuite.Internationalization.StringTable.PropertyGrid_Config_SmartMessageConfig : null;
            }
        }

        /// <summary>
        /// Raises a change notification under the name "TooltipName".
        /// </summary>
        public void UpdateTooltip()
        {
            SetChanged("TooltipName");
        }
        #endregion

        #region Methods
        #region Helpers
        /// <summary>
        /// Reads a string as a boolean. The return value says whether it could be read and result
        /// holds the value. The text is trimmed, "true" and "false" match in any case, and other
        /// text must parse as the integer 0 or 1. Examples: " TRUE " gives (true, true), "01" gives
        /// (true, true), and "2" gives (false, false). Non-string input, including null, gives
        /// (false, false).
        /// </summary>
        private static bool KindaBoolean(object value, out bool result)
        {
            int intValue;

            if (value is string)
            {
                value = ((string)value).Trim();
                if (string.IsNullOrWhiteSpace((string)value))
                {
                    result = false;
                    return false;
                }

                if (((string)value).Equals("True", StringComparison.OrdinalIgnoreCase))
                {
                    result = true;
                    return true;
                }
                if (((string)value).Equals("False", StringComparison.OrdinalIgnoreCase))
                {
                    result = false;
                    return true;
                }
                if (!int.TryParse((string)value, out intValue) || (intValue != 0 && intValue != 1))
                {
                    result = false;
                    return false;
                }

                result = intValue == 1;
                return true;
            }

            result = false;
            return false;
        }
        /// <summary>
        /// Returns the Rows indexes whose Value equals the given value under TagType rules. If the
        /// value does not parse as that type, the break falls through to the case-insensitive text
        /// comparison below. Example for Integer: "5" matches both "5" and "05", and rows whose
        /// text does not parse are skipped.
        /// </summary>
        public int[] GetRowsWithValue(string value)
        {
            var ConfigurationCollection = ConfigurationTable.AsEnumerable();
            var type = TagType;
            switch (type)
            {
                case EnumTagType.Integer:
                    {
                        if (int.TryParse(value, out var valueInt))
                        {
                            var query = ConfigurationCollection
                                       .Where(row => int.TryParse(row.Field<string>(ColumnIndex.Value.ToString()), out var intRow) && valueInt == intRow)
                                       .Select(row => ConfigurationTable.Rows.IndexOf(row));

                            return query.ToArray();
                        }
                        break;
                    }
                // Float and DateTime parsing use the current culture, and the parsed values must
                // be exactly equal.
                case EnumTagType.Float:
                    {
                        if (float.TryParse(value, out var valueFloat))
                        {
                            var query = ConfigurationCollection
                                       .Where(row => float.TryParse(row.Field<string>(ColumnIndex.Value.ToString()), out var floatRow) && valueFloat == floatRow)
                                       .Select(row => ConfigurationTable.Rows.IndexOf(row));

                            return query.ToArray();
                        }
                        break;
                    }
                case EnumTagType.Boolean:
                    {
                        if (KindaBoolean(value, out var valueBool))
                        {
                            var query = ConfigurationCollection
                                       .Where(row => KindaBoolean(row.Field<string>(ColumnIndex.Value.ToString()), out var boolRow) && valueBool == boolRow)
                                       .Select(row => ConfigurationTable.Rows.IndexOf(row));

                            return query.ToArray();
                        }
                        break;
                    }
                case EnumTagType.DateTime:
                    {
                        if (DateTime.TryParse(value, out var valueDateTime))
                        {
                            var query = ConfigurationCollection
                                       .Where(row => DateTime.TryParse(row.Field<string>(ColumnIndex.Value.ToString()), out var dateRow) && valueDateTime == dateRow)
                                       .Select(row => ConfigurationTable.Rows.IndexOf(row));

                            return query.ToArray();
                        }
                        break;
                    }
            }
            // Covers the String and None types and any typed value that failed to parse. The
            // placeholder row is included if its Value matches.
            var query2 = ConfigurationCollection
                       .Where(row => value.Equals(row.Field<string>(ColumnIndex.Value.ToString()), StringComparison.OrdinalIgnoreCase))
                       .Select(row => ConfigurationTable.Rows.IndexOf(row));

            return query2.ToArray();
        }
        /// <summary>
        /// Maps each row's Value to a key, keeps the keys shared by more than one row and returns
        /// the indexes of every row holding such a key. A TagType without a case returns an empty
        /// set.
        /// </summary>
        public HashSet<int> GetDuplicatedRows()
        {
            HashSet<int> result = null;
            var ConfigurationCollection = ConfigurationTable.AsEnumerable();
            var type = TagType;
            switch (type)
            {
                case EnumTagType.None:
                case EnumTagType.String:
                    {
                        // Keys are the raw text compared with default, case-sensitive equality, so
                        // "Abc" and "abc" are not grouped. Empty values are never reported.
                        var listValue = ConfigurationCollection
                                   .GroupBy(row => row.Field<string>(ColumnIndex.Value.ToString()))
                                   .Where(group => group.Count() > 1 && !string.IsNullOrEmpty(group.Key))
                                   .Select(group => group.Key);
                        var query = ConfigurationCollection
                                   .Where(row => listValue.Contains(row["Value"]))
                                   .Select(row => ConfigurationTable.Rows.IndexOf(row));
                        result = query.ToHashSet();
                        break;
                    }
                case EnumTagType.Integer:
                    {
                        // A value that parses as an integer is keyed by its canonical form, so "7"
                        // and "07" share the key "7" and both rows are returned. Text that does
                        // not parse keeps its raw form as the key.
                        var listValue = ConfigurationCollection
                                   .GroupBy(row => int.TryParse(row.Field<string>(ColumnIndex.Value.ToString()), out var intValue) ? intValue.ToString() : row.Field<string>(ColumnIndex.Value.ToString()))
                                   .Where(group => group.Count() > 1 && !string.IsNullOrEmpty(group.Key))
                                   .Select(group => group.Key);
                        var query = ConfigurationCollection
                                   .Where(row => listValue.Contains(int.TryParse(row.Field<string>(ColumnIndex.Value.ToString()), out var intValue) ? intValue.ToString() : row.Field<string>(ColumnIndex.Value.ToString())))
                                   .Select(row => ConfigurationTable.Rows.IndexOf(row));
                        result = query.ToHashSet();
                        break;
                    }
                case EnumTagType.Float:
                    {
                        // Parsed floats are keyed in invariant-culture form, so "1.50" and "1.5"
                        // both become "1.5".
                        var listValue = ConfigurationCollection
                                   .GroupBy(row => row.Field<string>(ColumnIndex.Value.ToString())
                                   is var rowStr && float.TryParse(rowStr, out var floatValue) ? floatValue.ToString(CultureInfo.InvariantCulture) : row.Field<string>(ColumnIndex.Value.ToString()))
                                   .Where(group => group.Count() > 1 && !string.IsNullOrEmpty(group.Key))
                                   .Select(group => group.Key);
                        var query = ConfigurationCollection
                                   .Where(row => listValue.Contains(row.Field<string>(ColumnIndex.Value.ToString())
                                   is var rowStr && float.TryParse(rowStr, out var floatValue) ? floatValue.ToString(CultureInfo.InvariantCulture) : row.Field<string>(ColumnIndex.Value.ToString())))
                                   .Select(row => ConfigurationTable.Rows.IndexOf(row));
                        result = query.ToHashSet();
                        break;
                    }
                case EnumTagType.Boolean:
                    {
                        // Boolean-like values are keyed as "True" or "False", so "1", "true" and
                        // "TRUE" fall into one group.
                        var listValue = ConfigurationCollection
                                   .GroupBy(row => row.Field<string>(ColumnIndex.Value.ToString())
                                   is var rowStr && KindaBoolean(rowStr, out var boolValue) ? boolValue.ToString(CultureInfo.InvariantCulture) : row.Field<string>(ColumnIndex.Value.ToString()))
                                   .Where(group => group.Count() > 1 && !string.IsNullOrEmpty(group.Key))
                                   .Select(group => group.Key);
                        var query = ConfigurationCollection
                                   .Where(row => listValue.Contains(row.Field<string>(ColumnIndex.Value.ToString())
                                   is var rowStr && KindaBoolean(rowStr, out var boolValue) ? boolValue.ToString(CultureInfo.InvariantCulture) : row.Field<string>(ColumnIndex.Value.ToString())))
                                   .Select(row => ConfigurationTable.Rows.IndexOf(row));
                        result = query.ToHashSet();
                        break;
                    }
                case EnumTagType.DateTime:
                    {
                        // Parsed dates are keyed by their invariant-culture text, so different
                        // spellings of the same moment match.
                        var listValue = ConfigurationCollection
                                   .GroupBy(row => row.Field<string>(ColumnIndex.Value.ToString())
                                   is var rowStr && DateTime.TryParse(rowStr, out var dateValue) ? dateValue.ToString(CultureInfo.InvariantCulture) : row.Field<string>(ColumnIndex.Value.ToString()))
                                   .Where(group => group.Count() > 1 && !string.IsNullOrEmpty(group.Key))
                                   .Select(group => group.Key);
                        var query = ConfigurationCollection
                                   .Where(row => listValue.Contains(row.Field<string>(ColumnIndex.Value.ToString())
                                   is var rowStr && DateTime.TryParse(rowStr, out var dateValue) ? dateValue.ToString(CultureInfo.InvariantCulture) : row.Field<string>(ColumnIndex.Value.ToString())))
                                   .Select(row => ConfigurationTable.Rows.IndexOf(row));
                        result = query.ToHashSet();
                        break;
                    }
            }
            return result ?? new HashSet<int>();
        }
        /// <summary>
        /// Returns true as soon as any row matches under the same TagType rules as
        /// GetRowsWithValue. A single match is enough, so a value already stored in one row counts
        /// as duplicated.
        /// </summary>
        public bool IsValueDuplicated(string value)
        {
            var ConfigurationCollection = ConfigurationTable.AsEnumerable();
            var type = TagType;
            switch (type)
            {
                case EnumTagType.Integer:
                    {
                        if (int.TryParse(value, out var valueInt))
                        {
                            return ConfigurationCollection
                                  .Any(row => int.TryParse(row.Field<string>(ColumnIndex.Value.ToString()), out var intRow) && valueInt == intRow);
                        }
                        break;
                    }
                case EnumTagType.Float:
                    {
                        if (float.TryParse(value, out var valueFloat))
                        {
                            return ConfigurationCollection
                                  .Any(row => float.TryParse(row.Field<string>(ColumnIndex.Value.ToString()), out var floatRow) && valueFloat == floatRow);
                        }
                        break;
                    }
                case EnumTagType.Boolean:
                    {
                        if (KindaBoolean(value, out var valueBool))
                        {
                            return ConfigurationCollection
                                  .Any(row => KindaBoolean(row.Field<string>(ColumnIndex.Value.ToString()), out var boolRow) && valueBool == boolRow);
                        }
                        break;
                    }
                case EnumTagType.DateTime:
                    {
                        if (DateTime.TryParse(value, out var valueDate))
                        {
                            return ConfigurationCollection
                                  .Any(row => DateTime.TryParse(row.Field<string>(ColumnIndex.Value.ToString()), out var dateRow) && valueDate == dateRow);
                        }
                        break;
                    }
            }
            return ConfigurationCollection
                  .Any(row => value.Equals(row.Field<string>(ColumnIndex.Value.ToString()), StringComparison.OrdinalIgnoreCase));
        }
        #endregion
        #endregion

        #region Properties
        public DataGrid AttachedDataGrid { get; set; }
        /// <summary>
        /// Selects the comparison mode used by the lookup helpers. Changing it only raises a
        /// notification and re-evaluates nothing.
        /// </summary>
        public EnumTagType TagType
        {
            get { return tagType; }
            set
            {
                if (tagType == value)
                    return;
                tagType = value;
                SetChanged("TagType");
            }
        }
        /// <summary>
        /// Returns null when ConfigurationSet is null, which happens after Dispose, or when the set
        /// has no tables, which happens briefly in the constructor.
        /// </summary>
        public DataTable ConfigurationTable
        {
            get
            {
                if (ConfigurationSet != null && ConfigurationSet.Tables.Count != 0)
                {
                    return ConfigurationSet.Tables[0];
                }

                return null;
            }
        }
        #endregion

        #region Fields

        #region Default colors
        /// <summary>
        /// Computed once when the type initializes and used as the default values of the color
        /// columns.
        /// </summary>
        private static readonly string DefaultBackgroundColor = Brushes.White.ToString();
        private static readonly string DefaultTextColor = Brushes.Black.ToString();
        private static readonly string DefaultBorderColor = Brushes.Black.ToString();

        #endregion

        private bool _isCommonPropertyEqual;

        /// <summary>
        /// The tag type.
        /// </summary>
        public EnumTagType tagType;
        #endregion

        #region Enums
        /// <summary>
        /// Each member's name is a column name (through ToString) and its ordinal is the column
        /// position (through an int cast), so the order must match the constructor's column order.
        /// </summary>
        public enum ColumnIndex
        {
            State,
            Message,
            Value,
            TextColor,
            BackgroundColor,
            BorderColor,
            TextBlink,
            RectangleBlink,
            BorderBlink
        };
        #endregion
    }
}
