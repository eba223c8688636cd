namespace App.Configuration
{
    /// <summary>Kinds of the screen tasks GEngine queues and runs one by one.</summary>
    internal static class LoadModes
    {
        /// <summary>
        /// What a queued entry asks for; the pending cache task of a screen is found by its label
        /// among the Cache entries.
        /// </summary>
        internal enum CacheTaskKind
        {
            /// <summary>Open the screen (paths cache reset first) with the entry's tags.</summary>
            ClearCache,
            /// <summary>Close the screen and drop its stored view settings.</summary>
            UnCache,
            /// <summary>Load the screen into the cache without showing it.</summary>
            Cache
        }
    }
}
