namespace App.Configuration
{
    /// <summary>Kinds of the screen tasks GEngine queues and runs one by one.</summary>
    internal static class LoadModes
    {
        /// <summary>
        /// What a queued entry asks for. The engine queues under one name and runs under another
        /// (OpenScreen is run as ClearCache, Primary as UnCache, Secondary as Cache); ByLabel finds
        /// the pending cache task of a screen.
        /// </summary>
        internal enum CacheTaskKind
        {
            /// <summary>Open the screen (paths cache reset first) with the entry's tags.</summary>
            ClearCache,
            /// <summary>Close the screen and drop its stored view settings.</summary>
            UnCache,
            /// <summary>Load the screen into the cache without showing it.</summary>
            Cache,
            OpenScreen = ClearCache,
            Primary = UnCache,
            Secondary = Cache,
            ByLabel = Cache
        }
    }
}
