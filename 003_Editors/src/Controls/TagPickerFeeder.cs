/*
 * Keeps one shared, ordered list of tag picker entries, each holding a name, a type and the
 * document it belongs to. The list is either rebuilt in full, from the viewer's feeder items or
 * from a set of tag managers, or patched in place when a manager's tags change or a document is
 * renamed or deleted. The patch methods expect each document's entries to sit in one contiguous
 * block, and single-tag insertion keeps that order. The single instance is created on first access
 * to Instance, which also registers a TagManager callback that adds viewer-reported tags. Dispose
 * removes that callback and drops the instance, so the next access builds a fresh, empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kernel.Tag;
using ServiceCommonTypes.Tags;

namespace Editors.Controls
{
    public class TagPickerFeeder
    {

        /// <summary>
        /// Lazily created by Instance and reset to null by Dispose.
        /// </summary>
        private static TagPickerFeeder _instance;        

        /// <summary>
        /// Entries grouped in contiguous per-document blocks; the rename, delete and update methods
        /// stop scanning once they leave a block.
        /// </summary>
        private List<TagPickerFeederItem> _tagPickerFeeder;
        #region Constructors

        /// <summary>
        /// Private so that instances come only from Instance, which also performs the callback
        /// registration.
        /// </summary>
        private TagPickerFeeder()
        {
            _tagPickerFeeder = new List<TagPickerFeederItem>();
        }

        
        /// <summary>
        /// Called by TagManager when the viewer reports a tag; the tag is added to its document's
        /// entries without a duplicate check.
        /// </summary>
        private void OnViewerTagChangeUpdateTagPickerFeeder(string name, string type, string doc)
        {            
            UpdateTagsPickerAddTag(name, type, doc);            
        }
        #endregion Constructors

        #region Properties

        public static TagPickerFeeder Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TagPickerFeeder();
                    // Registration happens once, together with creation; after Dispose the next
                    // access registers again.
                    _instance.RegisterTagPickerFeederUpdate();
                }
                return _instance;
            }
        }

        
        private void RegisterTagPickerFeederUpdate()
        {
            Kernel.Tag.TagManager.RegisterOnUpdateTagPickerFeeder(OnViewerTagChangeUpdateTagPickerFeeder);
        }

        private void UnregisterTagPickerFeederUpdate()
        {
            Kernel.Tag.TagManager.UnregisterOnUpdateTagPickerFeeder(OnViewerTagChangeUpdateTagPickerFeeder);
        }

        public List<TagPickerFeederItem> Feeder
        {
            get { return this._tagPickerFeeder; }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Clears the list and then fills it from one of two sources, depending on whether the
        /// viewer tag manager is running.
        /// </summary>
        public void AddTagsToTagsPickerFeeder(Dictionary<string, TagManager> managers, HashSet<string> filters = null, List<string> blockedTagDocuments = null)
        {
            this._tagPickerFeeder.Clear();

            if (ViewerTagManager.IsRunning)
            {
                var originalTags = Kernel.Tag.ViewerTagManager.RetrieveFeederItems();
                var list = new List<TagPickerFeederItem>();
                // Without filters or blocked documents, the viewer's items are used as returned.
                if (filters != null || blockedTagDocuments != null)
                {
                    for (int i = 0; i < originalTags.Count; i++)
                    {
                        if (filters == null || !filters.Contains(originalTags[i].Type))
                        {
                            // Documents are compared after turning '/' into '\' and upper-casing,
                            // so blockedTagDocuments entries must already be in that form to
                            // match.
                            if (blockedTagDocuments == null || !blockedTagDocuments.Contains(originalTags[i].Document.Replace("/", "\\").ToUpper()))
                                list.Add(originalTags[i]);
                        }
                    }
                    this._tagPickerFeeder = list;
                }
                else
                    this._tagPickerFeeder = originalTags;
            }
            else
            {
                // Without the viewer, entries are built manager by manager, so each manager's tags
                // form one block under its Name.
                foreach (var tagManager in managers.Values)
                {
                    var tmpCollection = tagManager.Tags;

                    //If no filter specified
                    if (filters == null || filters.Count == 0)
                    {
                        //Adding all tags
                        foreach (var t in tmpCollection)
                        {
                            this._tagPickerFeeder.Add(new TagPickerFeederItem(((ITypeString)t).AtomicName, ((ITypeString)t).StringType, tagManager.Name));
                        }
                    }
                    else
                    {
                        foreach (var t in tmpCollection)
                        {
                            // Nested TagManager entries are always kept; ITag and AbstractVector
                            // entries are kept only when their type is not filtered out. Other
                            // elements are skipped.
                            if ((t is ITag && !filters.Contains((t as ITag).StringType)) ||
                                t is TagManager ||
                                (t is AbstractVector && !filters.Contains((t as AbstractVector).StringType)))
                            {
                                this._tagPickerFeeder.Add(new TagPickerFeederItem(((ITypeString)t).AtomicName, ((ITypeString)t).StringType, tagManager.Name));
                            }
                        }
                    }
                }
            }
        }

        public void RetrieveTagsToTagsPickerFeeder()
        {
            //Update tag picker                        
            this._tagPickerFeeder.Clear();
            // The cleared list is replaced by the viewer's items, not merged with them.
            this._tagPickerFeeder = ViewerTagManager.RetrieveFeederItems();
        }

        /// <summary>
        /// Brings the manager's block in line with manager.Tags: the first pass updates or adds
        /// entries, and the second pass removes stale ones. Example: with [A:x, B:y, B:z] and
        /// manager B holding y and w, y is matched, w is appended after B:z, then B:z is removed,
        /// leaving [A:x, B:y, B:w].
        /// </summary>
        public void UpdateTagsPickerFeeder(TagManager manager)
        {            
            if (manager == null)
                return;

            bool tagFound = false;

            // Stays 0 when the document has no entries; the inner loop then breaks at once on
            // another document's entry, so every tag is added.
            int indexBeginningTags = 0;
            //the next index marks the insertion point in the List of tags picker
            for (int i = 0; i < _tagPickerFeeder.Count; i++)
            {
                if (_tagPickerFeeder[i].Document == manager.Name)
                {
                    indexBeginningTags = i;
                    break;
                }
            }
            
            var tmpCollection = manager.Tags;

            for (int index = 0; index < tmpCollection.Count; index++)
            {
                for (int j = indexBeginningTags; j < _tagPickerFeeder.Count; ++j)
                {
                    if (_tagPickerFeeder[j].Document != manager.Name)
                        break;

                    if (((ITypeString)tmpCollection[index]).AtomicName != _tagPickerFeeder[j].Name) continue;

                    // A name match with a different type rewrites the entry in place rather than
                    // adding a second entry.
                    if (((ITypeString)tmpCollection[index]).StringType != _tagPickerFeeder[j].Type)
                    {
                        //update the tag
                        this._tagPickerFeeder[j].Name = ((ITypeString)tmpCollection[index]).AtomicName;
                        this._tagPickerFeeder[j].Type = ((ITypeString)tmpCollection[index]).StringType;
                    }
                    tagFound = true;
                    break;
                }

                //Add tag if not found
                if (!tagFound)
                {
                    var itemToAdd = tmpCollection[index] as ITypeString;

                    if (itemToAdd != null)
                        UpdateTagsPickerAddTag(itemToAdd.AtomicName, itemToAdd.StringType, manager.Name);
                }

                // Reset for each tag, so one match does not count as a match for the next tag.
                tagFound = false;
            }

            // This second pass walks the document block and removes every entry that no longer
            // matches a tag of the manager.
            int indexEndTags = indexBeginningTags;
            // Needed because the scan may start at 0 before the block, as when the block was only
            // just appended at the end; entries of other documents are skipped until the block is
            // reached.
            bool found = false;
            while (indexEndTags < _tagPickerFeeder.Count)
            {
                // Once the block has been entered, the first entry of another document ends it.
                if (_tagPickerFeeder[indexEndTags].Document != manager.Name)
                {
                    if (found)
                        break;
                    indexEndTags++;
                    continue;
                }
                found = true;
                int flag = 0;
                bool remove = true;
                while (true)
                {
                    if (flag < tmpCollection.Count)
                    {
                        // Both name and type must match for an entry to stay, which is why the
                        // first pass already aligned the types.
                        if (((ITypeString)tmpCollection[flag]).AtomicName == _tagPickerFeeder[indexEndTags].Name &&
                            ((ITypeString)tmpCollection[flag]).StringType == _tagPickerFeeder[indexEndTags].Type)
                        {
                            remove = false;
                            break;
                        }
                        else
                        {
                            flag++;
                            continue;
                        }
                    }
                    else
                        break;
                }

                // A kept entry moves the walk on; a removed one brings the next entry to this index.
                if (!remove)
                    indexEndTags++;
                else
                    this._tagPickerFeeder.RemoveAt(indexEndTags);                
            }
        }

        /// <summary>
        /// This method updates the tag picker feeder when the name of a document (folder) is changed
        /// </summary>
        /// <param name="oldName">Old document name</param>
        public void UpdateTagsPickerFeederOnRenameDocument(TagManager manager, string oldName)
        {
            // Only the first contiguous block with oldName is renamed; scanning stops at the first
            // entry after it. If oldName is absent, nothing changes.
            bool toUpdate = false;
            foreach (var tag in this._tagPickerFeeder)
            {
                //tag belongs to that document
                if (tag.Document == oldName)
                {
                    tag.Document = manager.Name;
                    toUpdate = true;
                }
                else if (toUpdate)
                    break;

            }
        }

        /// <summary>
        /// This method updates the tag picker feeder when a document is deleted
        /// </summary>
        /// <param name="document">Deleted document name</param>
        public void UpdateTagsPickerFeederOnDeleteDocument(string document)
        {                                    
            // Deletes the document's contiguous block and stops at the first entry after it.
            bool ended = false;
            int i = 0;
            while (true)
            {
                if (i >= Feeder.Count)
                    break;
                var tag = Feeder[i];

                if (tag.Document == document)
                {
                    this._tagPickerFeeder.Remove(tag);
                    ended = true;
                    // The removal moves the next entry into index i, so i is not advanced.
                    continue;
                }

                if (ended)
                    break;

                ++i;
            }                    
        }

        /// <summary>
        /// FindLastIndex gives -1 for an unknown document, which makes insertAt 0 and the entry is
        /// appended. Example: for [A, A, B], adding to A inserts at 2, and adding to C appends at
        /// 3.
        /// </summary>
        public void UpdateTagsPickerAddTag(string name, string type, string document)
        {                     
            // Insert right after the document block so that its entries stay contiguous.
            int insertAt = this._tagPickerFeeder.FindLastIndex(t => t.Document == document) + 1;
            this._tagPickerFeeder.Insert(insertAt == 0 ? this._tagPickerFeeder.Count : insertAt, new TagPickerFeederItem(name, type, document));
        }

        public void UpdateTagsPickerRemoveTag(string name)
        {
            // Matches by name alone across all documents and removes only the first match in list
            // order.
            var iIndex = this._tagPickerFeeder.FindIndex(oItem => oItem.Name == name);

            if (iIndex < 0)
                return;

            this._tagPickerFeeder.RemoveAt(iIndex);                
        }

        #endregion Methods

        #region Final

        /// <summary>
        /// Libero eventuali risorse
        /// </summary>
        public static void Dispose()
        {
            // Unregistering before nulling the instance stops the TagManager callback from
            // reaching a discarded instance.
            if (_instance != null)
            {
                _instance.UnregisterTagPickerFeederUpdate();
                _instance = null;
            }
        }

        #endregion
    }
}
