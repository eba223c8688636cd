using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ServiceCommonTypes;
using Kernel.Tag;
using ServiceCommonTypes.Tags;

namespace Editors.Controls
{
   /// <summary>
   /// Tag Cache updated when there is a Tag or TagBase modified. Primarily to be Data source for Tag/TagBase picking.
   /// Entire retrival happens when user requests.
   /// Single Tag/TagBase Updates - Add, Rename, Delete happen during any tag change occurance.
   /// </summary>
   public class TagPickerFeeder
    {
        //To Implement singleton
        private static TagPickerFeeder m_Instance = null;
        List<TagPickerFeederItem> m_Feeder = null;

        //Singleton creation of TagsPicker
        private TagPickerFeeder()
        {
            m_Feeder = new List<TagPickerFeederItem>();
        }

        private void OnUpdateTagPickerFeeder(string strName, string tagType, string strDocument)
        {
            UpdateTagsPickerAddTag(strName, tagType, strDocument);
        }

        /// <summary>
        /// Singleton Instance
        /// </summary>
        public static TagPickerFeeder Instance
        {
            get
            {
                if (null == m_Instance)
                {
                    m_Instance = new TagPickerFeeder();
                    // The handler is registered once, when the single instance is first created.
                    m_Instance.RegisterTagPickerFeederHandler(); // register for new tags
                }

                return m_Instance;
            }
        }

       private void RegisterTagPickerFeederHandler()
        {
            TagManager.RegisterOnUpdateTagPickerFeeder(new TagManager.UpdateTagPickerFeederHandler(OnUpdateTagPickerFeeder));
        }

        private void UnRegisterTagPickerFeederHandler()
        {
            TagManager.UnregisterOnUpdateTagPickerFeeder(new TagManager.UpdateTagPickerFeederHandler(OnUpdateTagPickerFeeder));
        }

        /// <summary>
        /// Client can call this API to get the Tags Feeder, 
        /// </summary>
        public List<TagPickerFeederItem> Feeder
        {
            get 
            {
                return m_Feeder;
            }
        }

        /// <summary>
        /// Entire Retrieval of Tags.
        /// </summary>
        public void RetrieveTagsToTagsPickerFeeder()
        {
            m_Feeder.Clear();
            // The list is replaced rather than refilled, so a list reference taken earlier from
            // Feeder keeps its cleared, empty contents.
            m_Feeder = ViewerTagManager.RetrieveFeederItems();
        }

        /// <summary>
        /// Update Tags & Tag Base List based on the changes.
        /// Called from Update Feeder, 
        /// 1. Added New tag or changed in TagManager
        /// </summary>
        /// <param name="manager"></param>
        public void UpdateTagsPickerFeeder(TagManager manager)
        {
            // Add/Change & Delete Tags.
            if (manager != null)
            {
                int itTag = 0;
                // Deleted Tag/TagBase from database loop
                for (itTag = 0; itTag < m_Feeder.Count; itTag++)
                {
                    if (m_Feeder[itTag].Document != manager.Name)
                        continue;

                    bool bFound = false;
                    int itCurTag = 0;

                    // Find Tag of the manager matching the Feeder Tag.
                    for (itCurTag = 0; itCurTag < manager.Tags.Count; itCurTag++)
                    {
                        if ((manager.Tags[itCurTag] as ITypeString).AtomicName != m_Feeder[itTag].Name)
                            continue;
                        
                        // Only reached when the names already match, so this keeps the name
                        // unchanged and only the type can change.
                        m_Feeder[itTag].Name = (manager.Tags[itCurTag] as ITypeString).AtomicName;

                        if ((manager.Tags[itCurTag] as ITypeString).StringType != m_Feeder[itTag].Type)
                            m_Feeder[itTag].Type = (manager.Tags[itCurTag] as ITypeString).StringType;

                        bFound = true;
                        break;
                    }

                    // Delete Tag i.e...Renamed or Deleted from database.
                    if (!bFound)
                    {
                        m_Feeder.RemoveAt(itTag);
                        itTag--;
                    }
                }

                int iItemIndex = 0;
                //Find New Tags from database and update Feeder
                for (itTag = 0; itTag < manager.Tags.Count; itTag++)
                {
                    int iCurTagIndex = 0;
                    bool bFound = false;

                    // Finds the first item of this document; when there is none, the index ends at
                    // Count and new tags go to the end of the list.
                    for (iCurTagIndex = 0; iCurTagIndex < m_Feeder.Count; iCurTagIndex++)
                    {
                        if (m_Feeder[iCurTagIndex].Document == manager.Name)
                            break;
                    }

                    // The search starts at the document's first item, so items of this document
                    // placed before it are never compared.
                    for (iItemIndex = iCurTagIndex; iItemIndex < m_Feeder.Count; iItemIndex++)
                    {
                        if (m_Feeder[iItemIndex].Document == manager.Name && (manager.Tags[itTag] as ITypeString).AtomicName == m_Feeder[iItemIndex].Name)
                        {
                            bFound = true;
                            break;
                        }
                    }

                    // If new tag found then add the atomic tag.
                    if (!bFound)
                        m_Feeder.Insert(iCurTagIndex, new TagPickerFeederItem((manager.Tags[itTag] as ITypeString).AtomicName, (manager.Tags[itTag] as ITypeString).StringType, manager.Name));
                }
            }
        }

        /// <summary>
        /// Update the TagList Data source on Rename of the document
        /// 1. Update/Rename to the new name from the old name
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="oldName"></param>
        public void UpdateTagsPickerFeederOnRenameDocument(TagManager manager, string oldName)
        {
            bool bFound = false;
            // Every item of the old document is renamed, whether or not its items sit next to each
            // other.
            foreach (TagPickerFeederItem oItem in m_Feeder)
            {
                if (oItem.Document != oldName)
                    continue;
                oItem.Document = manager.Name;
                bFound = true;
            }
        }

        /// <summary>
        /// Update the TagList Data source on Delete of the document
        /// </summary>
        /// <param name="document"></param>
        public void UpdateTagsPickerFeederOnDeleteDocument(string document)
        {
            int index = 0;
            // Every item of this document is removed, whether or not its items sit next to each
            // other.
            for (index = 0; index < m_Feeder.Count; index++)
            {
                TagPickerFeederItem oItem = Feeder[index];
                if (oItem.Document != document)
                {
                    continue;
                }
                else
                {
                    m_Feeder.Remove(oItem);
                    // A removal steps the index back so the item that shifts into this slot is
                    // still checked.
                    index--;
                }
            }
        }

        /// <summary>
        /// Create and insert new TagPickerFeederItem to m_Feeder.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="document"></param>
        public void UpdateTagsPickerAddTag(string name, string type, string document)
        {
            // No check for duplicates, so a name already in the list is added a second time.
            m_Feeder.Add(new TagPickerFeederItem(name, type, document));
        }

        /// <summary>
        /// Find index of the TagPickerFeederItem from m_Feeder and delete tag
        /// </summary>
        /// <param name="name"></param>
        public void UpdateTagsPickerRemoveTag(string name)
        {
            // Matches by name alone, so only the first item with that name is removed, whatever
            // its document.
            int iFindTag = m_Feeder.FindIndex(oItem => oItem.Name == name);
            if (iFindTag >= 0)
                m_Feeder.RemoveAt(iFindTag);
        }

        /// <summary>
        /// Unregistration and cleanup prior to Deletion.
        /// </summary>
        public static void Dispose()
        {
            // Calling this more than once, or before Instance was ever read, does nothing.
            if (m_Instance == null)
                return;

            // The handler is unregistered with a new delegate for the same instance method and
            // target, which compares equal to the one that was registered.
            m_Instance.UnRegisterTagPickerFeederHandler();

            // The next read of Instance builds a new, empty feeder and registers its handler
            // again.
            m_Instance = null;
        }
    }
}
