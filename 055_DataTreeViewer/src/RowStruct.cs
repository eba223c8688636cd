/*
 * Holds one row of a tag tree: a link to its parent row, the tag property and event list it shows,
 * type and flag data, and four display strings (name, value, timestamp, quality). Only those four
 * string setters raise PropertyChanged, and only when the text actually changes, so a bound view
 * refreshes just the cells that differ. Read-only state is not stored but computed from the flags
 * and row type on each read. The event's backing field is kept out of serialization, so
 * subscribers are not serialized along with the row.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Kernel.Tag;


namespace DataTreeViewer
{
    [Serializable()]
    public class RowStruct : INotifyPropertyChanged
    {
        public const string RowStructError = "Error";
        /// <summary>
        /// Reference to the containing row; this class never reads it, so code that walks up the
        /// tree relies on whoever builds the rows setting it.
        /// </summary>
        private RowStruct parentRow;
        private ITagProperty tagProperty;
        private RowStructType rowTypeValue;
        private string rowStringTypeValue;
        private List<ITagEvent> tagEvents;
        private List<string> expressionTagList;
        private bool enabled;
        private Type valueType;
        private string iTagText;
        private bool propFlag;
        private bool typeOrSystemTag;
        private bool zeroLevel;
        private string deletedText;
        private string tagNameValue;
        private string valueText;
        private string timeStampText;
        private string qualityText;
        public RowStruct parent
        {
            get
            {
                return this.parentRow;
            }
            set
            {
                this.parentRow = value;
            }
        }
        public ITagProperty Tag
        {
            get
            {
                return this.tagProperty;
            }
            set
            {
                this.tagProperty = value;
            }
        }
        public RowStructType rowType
        {
            get
            {
                return this.rowTypeValue;
            }
            set
            {
                this.rowTypeValue = value;
            }
        }
        public string rowStringType
        {
            get
            {
                return this.rowStringTypeValue;
            }
            set
            {
                this.rowStringTypeValue = value;
            }
        }
        public List<ITagEvent> tagEvent
        {
            get
            {
                return this.tagEvents;
            }
            set
            {
                this.tagEvents = value;
            }
        }
        public List<string> expressionTags
        {
            get
            {
                return this.expressionTagList;
            }
            set
            {
                this.expressionTagList = value;
            }
        }
        public bool isEnabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                this.enabled = value;
            }
        }
        public Type type
        {
            get
            {
                return this.valueType;
            }
            set
            {
                this.valueType = value;
            }
        }
        public string isITag
        {
            get
            {
                return this.iTagText;
            }
            set
            {
                this.iTagText = value;
            }
        }
        public bool isProp
        {
            get
            {
                return this.propFlag;
            }
            set
            {
                this.propFlag = value;
            }
        }
        public bool IsTypeOrSystemTag
        {
            get
            {
                return this.typeOrSystemTag;
            }
            set
            {
                this.typeOrSystemTag = value;
            }
        }
        public bool IsZeroLevel
        {
            get
            {
                return this.zeroLevel;
            }
            set
            {
                this.zeroLevel = value;
            }
        }
        public string isDeleted
        {
            get
            {
                return this.deletedText;
            }
            set
            {
                this.deletedText = value;
            }
        }
        public string tagName
        {
            get
            {
                return this.tagNameValue;
            }
            set
            {
                // String equality here compares contents, so assigning the same text again falls
                // into the empty branch and raises no notification.
                if (this.tagNameValue == value)
                {
                }
                else
                {
                    this.tagNameValue = value;
                    this.SetChanged(nameof(tagName));
                }
            }
        }
        public string value
        {
            get
            {
                return this.valueText;
            }
            set
            {
                if (this.valueText == value)
                {
                }
                else
                {
                    this.valueText = value;
                    // The literal matches the property name, which is the name listeners receive
                    // in the event arguments.
                    this.SetChanged("value");
                }
            }
        }
        public string timeStamp
        {
            get
            {
                return this.timeStampText;
            }
            set
            {
                if (this.timeStampText == value)
                {
                }
                else
                {
                    this.timeStampText = value;
                    this.SetChanged(nameof(timeStamp));
                }
            }
        }
        public string quality
        {
            get
            {
                return this.qualityText;
            }
            set
            {
                if (this.qualityText == value)
                {
                }
                else
                {
                    this.qualityText = value;
                    this.SetChanged(nameof(quality));
                }
            }
        }
        public bool isReadOnly
        {
            get
            {
                // A zero-level row is read-only regardless of the other flags.
                if (this.IsZeroLevel)
                {
                    return true;
                }
                if (this.isProp)
                {
                    return true;
                }
                // With IsZeroLevel and isProp both false the result follows IsTypeOrSystemTag
                // alone; for example false, false, true gives true.
                return this.IsTypeOrSystemTag;
            }
            // The empty setter discards any assignment, so the value can only change through the
            // three flags it reads.
            set
            {
            }
        }
        /// <summary>
        /// Adds row-type rules on top of isReadOnly: a row whose name may be editable can still
        /// have a read-only value.
        /// </summary>
        public bool isReadOnlyValue
        {
            get
            {
                if (this.isReadOnly)
                {
                    return true;
                }
                // The enum is cast to int to test for -1 as well as Root; for example a row with
                // all three flags false and rowType Root returns true here while isReadOnly is
                // false.
                return (int)this.rowType == -1 || this.rowType == RowStructType.Root;
            }
            // Assignments are ignored, as with isReadOnly.
            set
            {
            }
        }
        /// <summary>
        /// The field target applies NonSerialized to the compiler-generated delegate field behind
        /// the event, since the event itself cannot carry that attribute.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, so other code can raise a notification for any property name; with no
        /// subscribers it does nothing.
        /// </summary>
        public void SetChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// The four display strings start as empty strings rather than null, so the first
        /// assignment of "" counts as no change and raises no event; every other field keeps its
        /// default of null or false.
        /// </summary>
        public RowStruct()
        {
            this.tagNameValue = "";
            this.valueText = "";
            this.timeStampText = "";
            this.qualityText = "";
        }
    }

}
