/*
 * Pairs a position with a TagWrapper so that equality and hashing depend only on which wrapper
 * object is held, never on Index.
 */
using System.Runtime.CompilerServices;
using TagsEditor.Controls.TagsList;

namespace TagsEditor
{
    public class IndexTagWrapper
    {
        public int Index { get; set; }

        public TagWrapper Wrapper { get; set; }

        public IndexTagWrapper(int nIndex)
        {
            this.Index = nIndex;

            this.Wrapper = null;
        }

        public IndexTagWrapper(TagWrapper oWrapper)
        {
            // Without a position, Index defaults to -1.
            this.Index = -1;

            this.Wrapper = oWrapper;
        }

        public IndexTagWrapper(int nIndex, TagWrapper oWrapper)
        {
            this.Index = nIndex;

            this.Wrapper = oWrapper;
        }

        public override bool Equals(object obj)
        {
            IndexTagWrapper t = obj as IndexTagWrapper;

            if (t == null)
                return false;

            // Casting to object forces reference comparison, so two instances holding null are
            // equal.
            return (object)t.Wrapper == (object)this.Wrapper;
        }

        public override int GetHashCode()
        {
            // The identity hash ignores any override on TagWrapper, matching the reference check
            // in Equals.
            return RuntimeHelpers.GetHashCode(this.Wrapper);
        }
    }
}
