namespace Graphics.Objects
{
    /// <summary>
    /// The viewer's state: whether the data source is a screen tag (LoadComponentData sets it
    /// from the screen tag table, TagReferences from the document's screen tags; MatchColumnTag
    /// and the row refresh read it) and whether it is a dynamic vector.
    /// </summary>
    public partial class MultiTagViewer
    {
        private bool IsScreenTag;

        /// <summary>The data source names a dynamic vector (its HTML reload unsubscribes first).</summary>
        private bool isDynamicVectorSource;

        private sealed partial class PredicateCache
        {
            /// <summary>The shared instance, as ImageFilter.CachedFilter; nothing assigns it yet.</summary>
            internal static PredicateCache CachedInstance;
        }
    }
}
