/*
 * Keeps a growable list of tag entries that starts empty under either constructor; one constructor
 * sets only Label, the other only the stored document, so the unset field stays null.
 */
using System.Collections.Generic;

namespace TagCollections
{
    class TagList
    {
        IList<TagModel.TagEntry> entries;
        public object Label;
        object document;

       public TagList(string label)
        {
            entries = new List<TagModel.TagEntry>();

            Label = label;
        }

        public TagList(OPCHDAClientEditor.OPCHDADocument document)
        {
            entries = new List<TagModel.TagEntry>();

            this.document = document;
        }

        public void AddTag(TagModel.TagEntry entry) { entries.Add(entry); }
        /// <summary>
        /// Removes only the first equal entry; a missing entry leaves the list unchanged.
        /// </summary>
        public void RemoveTag(TagModel.TagEntry entry) { entries.Remove(entry); }

        static object logicalFactory;
        static TagList()
        {
            logicalFactory = new Kernel.Logic.LogicalFactory();
        }
    }
}
