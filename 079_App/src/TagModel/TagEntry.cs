/*
 * Pairs a tag with a string key, both stored as given.
 */
namespace TagModel
{
    class TagEntry
    {
        public object tag, key;
        public TagEntry(Kernel.Tag.ITag tag, string key) { this.tag = tag; this.key = key; }
    }
}
