/*
 * Holds one alarm entry for a screen, bound to either a single tag or a tag group, and persisted
 * through data-contract serialization. The tag name is the key: setting TagName clears the cached
 * tag, type, description and alarm fields, refreshes the group id for groups, and raises change
 * notifications for the dependent display properties. TagType and TagDescription look up the tag
 * through TagManager on first read and keep the result in fields until the name changes. After
 * loading, a group's name is rebuilt from its stored group id. UpdateScreenTag swaps in a new name
 * while remembering the first one, which OriginalName then reports.
 */
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;

namespace Graphics.Objects.Properties
{
    [DataContract(Name = "GAlarmItem", Namespace = "Graphics.Objects.Properties")]
    public partial class GAlarmItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDisposable, ScreenTagDic
    {
        /// <summary>
        /// Serialized as "Tag". For groups, this holds the group name, which is replaced on load
        /// from the stored group id.
        /// </summary>
        [DataMember(Name = "Tag")]
        private string rawTag;
        [DataMember(Name = "TagDescription")]
        private string tagDescription;
        [DataMember(Name = "AckCommentary")]
        private string ackCommentary;
        [DataMember(Name = "TagFullName")]
        private string tagFullName;
        [DataMember(Name = "Fields")]
        private AlarmFields alarmFields;
        [DataMember(Name = "AlarmProperties")]
        private Dictionary<int, List<GAlarmTagProperty>> alarmProperties;
        [DataMember(Name = "IsGroup")]
        private bool isGroup;
        [DataMember(Name = "GroupId")]
        private string _groupId;
        /// <summary>
        /// Cleared whenever TagName changes, so a tag resolved for an old name is not reused.
        /// </summary>
        private ITag cachedTag;
        private bool isDirty;

        private Dictionary<ITagProperty, IEvent> _tagActiveEvents;
        private bool isAcknowledged;

        private string tagValue = "";
        private Dictionary<string, string> screenTags;
        private string screenTagName;
        private string tagTypeName = "";
        [DataMember(Name = "HasError")]
        private bool hasError;
        [DataMember(Name = "ShowTagPicker")]
        private Visibility showTagPicker = Visibility.Collapsed;
        private PropertyChangedEventHandler propertyChanged;
        private bool inUndoRedo;
        private PropertyChangingEventHandler propertyChanging;
        private bool? allSelectedAux;
        private bool disposed;

        /// <summary>
        /// Only the properties dictionary is created here. All name fields stay null until they are
        /// set.
        /// </summary>
        public GAlarmItem()
        {
            alarmProperties = new Dictionary<int, List<GAlarmTagProperty>>();
        }

        public GAlarmItem(string tagName)
            : this(tagName, false)
        {
        }

        public GAlarmItem(string tagName, bool isGroup)
        {
            rawTag = tagName;
            tagFullName = tagName;
            this.isGroup = isGroup;
            // The group id is resolved from the name. It stays null if TagManager returns an empty
            // result.
            if (isGroup)
            {
                string assetType = TagManager.GetTagsGroupId(tagName);
                if (!string.IsNullOrEmpty(assetType))
                    _groupId = assetType;
            }
            alarmProperties = new Dictionary<int, List<GAlarmTagProperty>>();
        }

        /// <summary>
        /// Runs after deserialization. For a group with a stored id, the name is replaced by
        /// whatever TagManager currently reports for that id. The stored name is kept if the id or
        /// the lookup is empty.
        /// </summary>
        [OnDeserialized]
        private void RestoreGroupName(StreamingContext c)
        {
            if (!isGroup)
                return;
            if (string.IsNullOrEmpty(_groupId))
                return;
            string name = TagManager.GetTagsGroupName(_groupId);
            if (string.IsNullOrEmpty(name))
                return;
            rawTag = name;
        }

        public Dictionary<string, string> ScreenTagDic
        {
            get { return screenTags; }
            set { screenTags = value; }
        }

        /// <summary>
        /// Returns the name recorded by the first UpdateScreenTag call, or else the current raw
        /// tag.
        /// </summary>
        public string OriginalName
        {
            get
            {
                if (string.IsNullOrEmpty(screenTagName))
                {
                    return rawTag;
                }
                else
                {
                    return screenTagName;
                }
            }
           
        }
        
        public string TagName
        {
            get
            {
                return rawTag;
            }
            set
            {
                // Empty or unchanged names are ignored, and no notifications are raised for them.
                if (string.IsNullOrEmpty(value)) return;
                if (value == rawTag) return;
                // The PropertyChanging notification is skipped while InUndoRedo is set. The
                // PropertyChanged notifications below fire either way.
                if (!InUndoRedo) OnPropertyChanging("TagName");
                rawTag = value;
                // Resetting these fields makes TagType and TagDescription look up the new tag on
                // their next read.
                cachedTag = null;
                tagTypeName = "";
                tagDescription = "";
                alarmFields = AlarmFields.None;
                if (IsGroup)
                {
                    // Unlike the constructor, this overwrites _groupId even when the lookup
                    // returns null or empty.
                    string assetType = TagManager.GetTagsGroupId(rawTag);
                    _groupId = assetType;
                }
                OnPropertyChanged("TagName");
                OnPropertyChanged("DetailsVisibility");
                OnPropertyChanged("DetailsBoolVisibility");
                OnPropertyChanged("HiHi");
                OnPropertyChanged("Hi");
                OnPropertyChanged("Lo");
                OnPropertyChanged("LoLo");
                OnPropertyChanged("Deviation");
                OnPropertyChanged("Freeze");
                OnPropertyChanged("WatchDog");
                OnPropertyChanged("True");
                OnPropertyChanged("False");
                OnPropertyChanged("ValidTag");
            }
        }

        public bool IsGroup
        {
            get { return isGroup; }
            set
            {
                if (isGroup == value) return;
                isGroup = value;
                OnPropertyChanged("IsGroup");
                OnPropertyChanged("IsGroupVisibility");
                OnPropertyChanged("IsTagVisibility");
            }
        }

        public string GroupId
        {
            get
            {
                return _groupId;
            }
        }

        public Visibility IsGroupVisibility
        {
            get
            {
                if (isGroup)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        public Visibility IsTagVisibility
        {
            get
            {
                if (isGroup)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public string TagType
        {
            get
            {
                // The lookup runs only while the cached type is empty. An unknown tag leaves it
                // empty, so the lookup is repeated on each read.
                if (string.IsNullOrEmpty(tagTypeName) && TagName != null)
                {
                    ITag tag = TagManager.GetITag(TagName);
                    if (tag != null)
                        tagTypeName = tag.Type.ToString();
                }
                // The ?? guard covers a null field, for example after data-contract
                // deserialization, which skips field initializers.
                return tagTypeName ?? "";
            }
            set
            {
                tagTypeName = value;
            }
        }

        public string TagFullName
        {
            get
            {
                return tagFullName;
            }
            set
            {
                tagFullName = value;
            }
        }
        
        /// <summary>
        /// Assign new tag name scenarios
        /// </summary>
        /// <param name="newTag"></param>
        public void UpdateScreenTag(string newTag)
        {
            // Only the first call records the original name. For example, starting at "A", calling
            // with "B" and then "C" leaves OriginalName as "A". No caches are reset and no
            // notifications are raised here.
            if (screenTagName == null) screenTagName = rawTag;
            rawTag = newTag;
            tagFullName = newTag;
        }

        public string Name
        {
            get
            {
                return TagName ?? "*null*";
            }
        }

        public string TagDescription
        {
            get
            {
                // An empty cached value counts as not cached, so a tag without a description is
                // looked up again on every read.
                if (!string.IsNullOrEmpty(tagDescription))
                    return tagDescription;
                if (Tag is null)
                {
                    if (TagName is null)
                    {
                        tagDescription = "";
                        return tagDescription;
                    }
                    ITag tag = TagManager.GetITag(TagName);
                    // When the tag is not found, the current field (null or empty) is returned and
                    // nothing is cached.
                    if (tag is null)
                        return tagDescription;
                    tagDescription = tag.Description != null ? tag.Description.Value.ToString() : "";
                    return tagDescription;
                }
                tagDescription = Tag.Description != null ? Tag.Description.Value.ToString() : "";
                return tagDescription;
            }
            set
            {
                // The new text is also written through to the tag's Description.Value when both
                // exist.
                if (Tag != null && Tag.Description != null)
                    Tag.Description.Value = value;
                tagDescription = value;
            }
        }

        public string AckCommentary
        {
            get
            {
                return ackCommentary;
            }
            set
            {
                ackCommentary = value;
            }
        }

        public string TagValue
        {
            get
            {
                return tagValue;
            }
            set
            {
                tagValue = value;
            }
        }

        public bool HasError
        {
            get
            {
                return hasError;
            }
            set
            {
                // Only the two details visibility notifications are raised here; no notification
                // is raised for HasError itself.
                hasError = value;
                OnPropertyChanged("DetailsVisibility");
                OnPropertyChanged("DetailsBoolVisibility");
            }
        }
    }
}
