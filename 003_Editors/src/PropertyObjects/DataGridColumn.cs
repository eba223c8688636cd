using ConfigSuite;
using System;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Collections.Generic;
using Kernel.Tag;

namespace Editors.PropertyObjects
{
    /// <summary>
    /// DataGridColumn - Class for representing attributes of a datagrid column.
    /// Adds additional functionality in the designer: property change handling and undo
    /// </summary>
    [DataContract(Name = "DataGridColumn", Namespace = "Editors.PropertyObjects")]
    public class DataGridColumn : AbstractPropertyContainer, ICloneable, IComparable
    {
        /// <summary>
        /// Name of the column
        /// </summary>
        [DataMember(Name = "Name")]
        private string _name;
        /// <summary>
        /// tag of the column
        /// </summary>
        [DataMember(Name = "Tag")]
        private string _tag = string.Empty;
        /// <summary>
        /// Header of the column
        /// </summary>
        [DataMember(Name = "Header")]
        private string _header;
        /// <summary>
        /// Width of the column
        /// </summary>
        [DataMember(Name = "Width")]
        private int _width;
        /// <summary>
        /// IsDateTime of the column
        /// </summary>
        [DataMember(Name = "IsDateTime")]
        private bool _isDateTime;
        /// <summary>
        /// Hide of the column
        /// </summary>
        [DataMember(Name = "HideColumn")]
        private bool _hideColumn;
        /// <summary>
        /// Type of the column
        /// </summary>
        [DataMember(Name = "TypeColumn")]
        private int _typeColumn;
        /// <summary>
        /// CellContentAlignment of the column
        /// </summary>
        [DataMember(Name = "CellAlign")]
        private int _cellAlign;
        /// <summary>
        /// HeaderAlign of the column
        /// </summary>
        [DataMember(Name = "HeaderAlign")]
        private int _headerAlign = 1;
        /// <summary>
        /// DateColumn
        /// </summary>
        [DataMember(Name = "DateColumn")]
        private string _dateColumn;

        /// <summary>
        /// Original header of the column
        /// </summary>
        private string _originalHeader;

        private string _historyTagType;

        /// <summary>
        /// Get column type.
        /// </summary>
        public delegate int GetDatagridType();
        private GetDatagridType _getDatagridTypeEvent;

        /// <summary>
        /// Get the screen tags.
        /// </summary>
        public delegate Dictionary<string, string> GetScreenTags();
        private GetScreenTags _getScreenTagsEvent;

        public delegate bool CheckIsGraphicsEditor();
        private CheckIsGraphicsEditor _checkIsGraphicsEditor;

        /// <summary>
        /// Ctor of class DataGridColumn.
        /// </summary>
        /// <param name="name">Name of the column</param>
        /// <param name="header">header text of the DG column</param>
        /// <param name="tag">tag of the DG column</param>
        /// <param name="width">width of the column</param>
        /// <param name="isDateTime">is the entry a date</param>
        /// <param name="hideColumn">hide column in runtime screen</param>
        /// <param name="typeColumn">type of the column</param>
        /// <param name="dateColumn">validation date column</param>
        /// <param name="headerAlign">alignment of the header content</param>
        /// <param name="cellAlign">alignment of the column</param>
        public DataGridColumn(string name, string header, string tag, int width, bool isDateTime = false, bool hideColumn = false, int typeColumn = 0, string dateColumn = "", int headerAlign = 1, int cellAlign = 0)
        {
            // DataContractSerializer does not run this constructor or the field initializers. A
            // deserialized column missing the Tag or HeaderAlign members gets null and 0, not
            // string.Empty and 1.
            _name = name;
            _header = header;
            _tag = tag;
            _width = width;
            _isDateTime = isDateTime;
            _hideColumn = hideColumn;
            _typeColumn = typeColumn;
            _dateColumn = dateColumn;
            _headerAlign = headerAlign;
            _cellAlign = cellAlign;
        }


        /// <summary>
        /// Property Name
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // Assigning an equal value returns early. No undo entry or change notification is
                // produced for a no-op.
                if (_name == value)

                    return;
                // SetChanging is skipped while an undo or redo is being replayed, so replaying
                // does not record a new undo step. SetChanged still fires, so views refresh either
                // way.
                if (!InUndoRedo)
                    SetChanging("Name");
                _name = value;
                SetChanged("Name");
            }
        }

        /// <summary>
        /// Tag of the column
        /// </summary>
        public string Tag
        {
            get { return _tag; ; }
            set
            {
                if (_tag == value)

                    return;
                if (!InUndoRedo)
                    SetChanging("Tag");
                _tag = value;
                _historyTagType = null;
                SetChanged("Tag");
            }
        }

        /// <summary>
        /// Header of the column
        /// </summary>
        public string Header
        {
            get { return _header; ; }
            set
            {
                if (_header == value)

                    return;
                if (!InUndoRedo)
                    SetChanging("Header");
                _header = value;
                SetChanged("Header");
            }
        }

        /// <summary>
        /// Width of the column
        /// </summary>
        public int Width
        {
            get { return _width; }
            set
            {
                if (_width == value)

                    return;
                if (!InUndoRedo)
                    SetChanging("Width");
                _width = value;
                SetChanged("Width");
            }
        }

        /// <summary>
        /// Handles date/time entry
        /// </summary>
        public bool IsDateTime
        {
            get { return _isDateTime; }
            set
            {
                // This setter has no equality check and no SetChanging call. Every assignment
                // raises SetChanged, even when the value is the same.
                _isDateTime = value;
                SetChanged("IsDateTime");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string HistoryTagType
        {
            get
            {
                if (_isDateTime)

                    return null;
                // The tag type is looked up in TagManager once per tag and then cached in
                // _historyTagType; setting Tag clears the cache. Date/time columns always yield null, whatever the tag. An empty tag yields null
                // without a lookup, so a later lookup can still happen once a tag is set.
                if ((!string.IsNullOrEmpty(Tag)) && (_historyTagType == null))

                    _historyTagType = TagManager.GetTagType(Tag, false);

                return _historyTagType;
            }
        }

        /// <summary>
        /// Hides the column in runtime mode
        /// </summary>
        public bool HideColumn
        {
            get { return _hideColumn; }
            set
            {
                if (_hideColumn == value)

                    return;
                if (!InUndoRedo)
                    SetChanging("HideColumn");
                _hideColumn = value;
                SetChanged("HideColumn");
            }
        }

        /// <summary>
        /// Hide row
        /// </summary>
        public string HideRow
        {
            get
            {
                // Table types 0 and 4 give "4" and every other type gives "3". With no type
                // handler registered, Type is 0, so the result is "4".
                if ((Type == 0) || (Type == 4))

                    return "4";

                return "3";
            }
        }

        /// <summary>
        /// Type of the column
        /// </summary>
        public int TypeColumn
        {
            get
            {
                // The stored column type is exposed only at runtime or when the host reports table
                // type 4. In every other case the getter returns -1. Clone reads the stored field,
                // so a copy keeps the real column type.
                if (RuntimeConfiguration.Program.IsRuntime || Type == 4)
                    return _typeColumn;
                return -1;
            }
            set
            {
                if (_typeColumn == value)

                    return;
                if (!InUndoRedo)
                    SetChanging("TypeColumn");
                _typeColumn = value;
                SetChanged("TypeColumn");
            }
        }

        /// <summary>
        /// Date validation column
        /// </summary>
        public string DateColumn
        {
            get { return _dateColumn; }
            set
            {
                if (_dateColumn == value)

                    return;
                if (!InUndoRedo)
                    SetChanging("DateColumn");
                _dateColumn = value;
                SetChanged("DateColumn");
            }
        }

        /// <summary>
        /// Get the type of the column
        /// </summary>
        public int Type
        {
            get
            {
                // With no handler registered, the table type falls back to 0. HideRow, TypeColumn
                // and anything else reading Type then behave as for type 0.
                if (_getDatagridTypeEvent != null)

                    return _getDatagridTypeEvent();

                return 0;
            }
        }

        /// <summary>
        /// Original header of the column
        /// </summary>
        public string OriginalHeader
        {
            get
            {
                // OriginalHeader follows Header until it is assigned explicitly. It is not a data
                // member, so after a save and load it falls back to Header again.
                if (_originalHeader != null)

                    return _originalHeader;

                return Header;
            }
            set
            {
                _originalHeader = value;
            }
        }

        /// <summary>
        /// CellAlign of the column
        /// </summary>
        public int CellAlign
        {
            get { return _cellAlign; }
            set
            {
                if (_cellAlign == value)

                    return;
                if (!InUndoRedo)
                    SetChanging("CellAlign");
                _cellAlign = value;
                SetChanged("CellAlign");
            }
        }

        /// <summary>
        /// HeaderAlign of the column
        /// </summary>
        public int HeaderAlign
        {
            get { return _headerAlign; }
            set
            {
                if (_headerAlign == value)

                    return;
                if (!InUndoRedo)
                    SetChanging("HeaderAlign");
                _headerAlign = value;
                SetChanged("HeaderAlign");
            }
        }

        public bool IsGraphicsEditor
        {
            get
            {
                // Without a registered handler, the column reports that it is not in the graphics
                // editor.
                if (_checkIsGraphicsEditor != null)

                    return _checkIsGraphicsEditor();

                return false;
            }
        }

        /// <summary>
        /// Method to register datatype handler
        /// </summary>
        public event GetDatagridType GetDatagridTypeEvent
        {
            add
            {
                GetDatagridType tempEventHandler;
                GetDatagridType currentEventHandler = _getDatagridTypeEvent;
                // This is a lock-free add. Delegates are immutable, so a new combined delegate is
                // built and swapped in only if the field still holds the value that was read. If
                // another thread changed the field in between, the loop reads the new value and
                // tries again.
                do
                {
                    tempEventHandler = currentEventHandler;
                    var newEventHandler =
                        (GetDatagridType)Delegate.Combine(tempEventHandler, value);
                    currentEventHandler = System.Threading.Interlocked.CompareExchange(ref _getDatagridTypeEvent, newEventHandler, tempEventHandler);
                } while (currentEventHandler != tempEventHandler);

            }
            remove
            {
                GetDatagridType tempEventHandler;
                GetDatagridType currentEventHandler = _getDatagridTypeEvent;
                // This is the same compare-and-swap retry as the add accessor. Removing a handler
                // that is not in the list leaves the field unchanged and ends the loop on the
                // first pass.
                do
                {
                    tempEventHandler = currentEventHandler;
                    var newEventHandler =
                        (GetDatagridType)Delegate.Remove(tempEventHandler, value);
                    currentEventHandler = System.Threading.Interlocked.CompareExchange(ref _getDatagridTypeEvent, newEventHandler, tempEventHandler);
                } while (currentEventHandler != tempEventHandler);
            }
        }

        public void RegisterGetDatagridTypeEvent(GetDatagridType handler)
        {
            // Any entry with the same method and target is removed first. Registering the same
            // handler twice therefore leaves exactly one copy, and the call returns one result,
            // not the last of several.
            if (_getDatagridTypeEvent != null)
            {
                UnregisterGetDatagridTypeEvent(handler);
            }
            GetDatagridTypeEvent += handler;
        }

        public void UnregisterGetDatagridTypeEvent(GetDatagridType handler)
        {
            if (_getDatagridTypeEvent != null)
            {
                System.Delegate[] delegateList =
                    _getDatagridTypeEvent.GetInvocationList();
                Delegate d;
                for (int i = 0; i < delegateList.Length; i++)
                {
                    d = delegateList[i];
                    // Matching is by method and target rather than by delegate identity. A freshly
                    // created delegate for the same instance method therefore removes the one
                    // registered earlier.
                    if (d.Method == handler.Method)
                    {
                        if (d.Target == handler.Target)
                        {
                            GetDatagridTypeEvent -= (GetDatagridType)d;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Method to register screen tag handler
        /// </summary>
        public event GetScreenTags GetScreenTagsEvent
        {
            add
            {
                GetScreenTags tempEventHandler;
                GetScreenTags currentEventHandler = _getScreenTagsEvent;
                do
                {
                    tempEventHandler = currentEventHandler;
                    var newEventHandler =
                        (GetScreenTags)Delegate.Combine(tempEventHandler, value);
                    currentEventHandler = System.Threading.Interlocked.CompareExchange(ref _getScreenTagsEvent, newEventHandler, tempEventHandler);
                } while (currentEventHandler != tempEventHandler);

            }
            remove
            {
                GetScreenTags tempEventHandler;
                GetScreenTags currentEventHandler = _getScreenTagsEvent;
                do
                {
                    tempEventHandler = currentEventHandler;
                    var newEventHandler =
                        (GetScreenTags)Delegate.Remove(tempEventHandler, value);
                    currentEventHandler = System.Threading.Interlocked.CompareExchange(ref _getScreenTagsEvent, newEventHandler, tempEventHandler);
                } while (currentEventHandler != tempEventHandler);
            }
        }

        /// <summary>
        /// This follows the same remove-then-add rule as RegisterGetDatagridTypeEvent, so a handler
        /// is never listed twice.
        /// </summary>
        public void RegisterGetScreenTagsEvent(GetScreenTags handler)
        {
            if (_getScreenTagsEvent != null)
            {
                UnregisterGetScreenTagsEvent(handler);
            }
            GetScreenTagsEvent += handler;
        }

        public void UnregisterGetScreenTagsEvent(GetScreenTags handler)
        {
            if (_getScreenTagsEvent != null)
            {
                System.Delegate[] delegateList =
                    _getScreenTagsEvent.GetInvocationList();
                Delegate d;
                for (int i = 0; i < delegateList.Length; i++)
                {
                    d = delegateList[i];
                    if (d.Method == handler.Method)
                    {
                        if (d.Target == handler.Target)
                        {
                            GetScreenTagsEvent -= (GetScreenTags)d;
                        }
                    }

                }
            }
        }

        public Dictionary<string, string> GetScreenTagDictionary()
        {
            // Returns null when no handler is registered, so callers must handle null. With
            // several handlers, only the last one's dictionary is returned.
            if (_getScreenTagsEvent != null)
                return _getScreenTagsEvent();

            return null;
        }

        public event CheckIsGraphicsEditor CheckIsGraphicsEditorEvent
        {
            add
            {
                CheckIsGraphicsEditor tempEventHandler;
                CheckIsGraphicsEditor currentEventHandler = _checkIsGraphicsEditor;
                do
                {
                    tempEventHandler = currentEventHandler;
                    var newEventHandler =
                        (CheckIsGraphicsEditor)Delegate.Combine(tempEventHandler, value);
                    currentEventHandler = System.Threading.Interlocked.CompareExchange(ref _checkIsGraphicsEditor, newEventHandler, tempEventHandler);
                } while (currentEventHandler != tempEventHandler);

            }
            remove
            {
                CheckIsGraphicsEditor tempEventHandler;
                CheckIsGraphicsEditor currentEventHandler = _checkIsGraphicsEditor;
                do
                {
                    tempEventHandler = currentEventHandler;
                    var newEventHandler =
                        (CheckIsGraphicsEditor)Delegate.Remove(tempEventHandler, value);
                    currentEventHandler = System.Threading.Interlocked.CompareExchange(ref _checkIsGraphicsEditor, newEventHandler, tempEventHandler);
                } while (currentEventHandler != tempEventHandler);
            }
        }

        /// <summary>
        /// This follows the same remove-then-add rule as the other Register methods.
        /// </summary>
        public void RegisterCheckIsGraphicsEditor(CheckIsGraphicsEditor handler)
        {
            if (_checkIsGraphicsEditor != null)
            {
                UnregisterCheckIsGraphicsEditor(handler);
            }
            CheckIsGraphicsEditorEvent += handler;
        }

        public void UnregisterCheckIsGraphicsEditor(CheckIsGraphicsEditor handler)
        {
            if (_checkIsGraphicsEditor != null)
            {
                System.Delegate[] delegateList =
                    _checkIsGraphicsEditor.GetInvocationList();
                Delegate d;
                for (int i = 0; i < delegateList.Length; i++)
                {
                    d = delegateList[i];
                    if (d.Method == handler.Method)
                    {
                        if (d.Target == handler.Target)
                        {
                            CheckIsGraphicsEditorEvent -= (CheckIsGraphicsEditor)d;
                        }
                    }

                }
            }
        }

        #region Implementation of: ICloneable

        /// <summary>
        /// Clone an instance of this type.
        /// </summary>
        public object Clone()
        {
            // The constructor takes the values through the public getters, except the column type,
            // which is read from the stored field. Handlers and OriginalHeader are not
            // carried over.
            return new DataGridColumn(Name, Header, Tag, Width, IsDateTime, HideColumn, _typeColumn, DateColumn, HeaderAlign, CellAlign);
        }

        #endregion

        #region Implementation of: IComparable

        /// <summary>
        /// This serves as an equality test, not an ordering. It returns 0 when the columns match
        /// and 1 otherwise, never -1. TypeColumn and DateColumn are not compared, so columns
        /// differing only in those count as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            var x = obj as DataGridColumn;
            // Null or a non-column object counts as different.
            if (x == null)

                return 1;
            if (x.Name != Name)

                return 1;
            if (x.Header != Header)

                return 1;
            if (x.Tag != Tag)

                return 1;
            if (x.Width != Width)

                return 1;
            if (x.IsDateTime != IsDateTime)

                return 1;
            if (x.HideColumn != HideColumn)

                return 1;
            if (x.CellAlign != CellAlign)

                return 1;
            if (x.HeaderAlign != HeaderAlign)

                return 1;

            return 0;
        }

        #endregion

        #region Overrides of Object

        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls are ignored once the flag is set.
            if (_disposed)

                return;
            // Fields are cleared only on explicit disposal, not from a finalizer path.
            if (disposing)
            {
                _name = null;
                _header = null;
            }
            // The base class is disposed before the flag is set, so a failure in the base leaves
            // the flag false.
            base.Dispose(disposing);
            _disposed = true;
        }

        #endregion
    }
}
