/*
 * Stores a list of tag group items and an alarm notification as a serializable editor document.
 * Saving gives the document a GUID id the first time, runs the base save, then registers that id
 * against the document's full name with the tag manager. Tag searches record a reference for each
 * matching item, can rename the matches, and save once at the end.
 */
using Editors;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TagsGroupEditor
{
    [System.Runtime.Serialization.DataContract(Name = "TagsGroupDocument", Namespace = "TagsGroupEditor")]
    public class TagsGroupDocument : AbstractDocument, IReferencedObject
    {
        #region Fields

        /// <summary>
        /// Serialized under the contract name RecipeItems, not the field name, so stored data
        /// depends on that name staying unchanged.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "RecipeItems")]
        private List<TagsGroupItem> _tagsGroupItems;

        [System.Runtime.Serialization.DataMember(Name = "AlarmNotification")]
        private AlarmNotification _alarmNotification;
        [System.Runtime.Serialization.DataMember(Name = "Id")]
        private string _id;


        #endregion

        public TagsGroupDocument()
        {
            _tagsGroupItems = new List<TagsGroupItem>();
            _alarmNotification = new AlarmNotification();
        }

        #region Properties

        public List<TagsGroupItem> Tags
        {
            get
            {
                // Recreates the list when it is null, for example after deserializing data that
                // lacks this member, so callers can iterate without a null check.
                if (_tagsGroupItems == null)
                {
                    _tagsGroupItems = new List<TagsGroupItem>();
                }

                return _tagsGroupItems;
            }

            set { _tagsGroupItems = value; }
        }
        public AlarmNotification AlarmNotification
        {
            get
            {
                return _alarmNotification;
            }
            set
            {
                _alarmNotification = value;
            }
        }

        public string Id
        {
            get { return _id; }
        }
        #endregion

        public override void Save()
        {
            // The id is assigned only on the first save and reused afterwards, so the tag manager
            // entry keeps the same key.
            if (string.IsNullOrEmpty(_id))
            {
                _id = Guid.NewGuid().ToString();
            }

            base.Save();

            TagManager.UpdateTagsGroupDic(_id, FullNameDocument);
        }

        #region Serialization and deserialization

        /// <summary>
        /// Data-contract deserialization does not run the constructor, so a notification missing
        /// from stored data would otherwise stay null.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext i)
        {
            if (_alarmNotification == null)
            {
                _alarmNotification = new AlarmNotification();
            }
        }
        #endregion
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            List<MessageData> refs = new List<MessageData>();
            bool doSave = false;

            int listCount = 0;
            listCount = refs.Count;
            foreach (TagsGroupItem item in Tags)
            {
                listCount = refs.Count;
                base.SearchTags(searchEntry, item.TagName, refs, new TagsGroupEditorReference(Name, item.TagName), isCaseSensitive, isMatchWholeWord);

                if (refs.Count > listCount)
                {
                    if (replace == true)
                    {
                        doSave = true;
                        item.TagName = newName;
                        listCount = refs.Count;
                    }

                    ((TagsGroupEditorReference)refs[refs.Count - 1].m_Reference).Line = Tags.IndexOf(item);
                }
            }

            // Saves once after all renames rather than once per item, which also refreshes the tag
            // manager entry.
            if (doSave)
            {
                Save();
            }

            return refs;
        }

        public override IList<object> getLogicalObjects()
        {
            List<object> list = new List<object>();
            foreach (TagsGroupItem i in Tags)
            {
                // Items with a null or empty tag name are left out of the logical objects.
                if (!string.IsNullOrEmpty(i.TagName))
                {
                    list.Add(i);
                }
            }

            return list;

        }

        public override string getLogicalObjectDescription(Object logicalObject)
        {
            TagsGroupItem item = logicalObject as TagsGroupItem;
            if (item != null)
            {
                return item.TagName;
            }
            return "";
        }


        public override EditorReference GetEditorReference()
        {
            return new TagsGroupEditorReference(base.Name);
        }
    }
}
