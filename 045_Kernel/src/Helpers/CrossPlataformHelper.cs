namespace Kernel.Helpers
{
    /// <summary>
    /// Tells Unix-style paths from Windows-style ones, whatever system the code runs on.
    /// </summary>
    public static class CrossPlataformHelper
    {
        /// <summary>
        /// True for a rooted Unix path ("/..."), or one that separates with '/' and holds no '\'.
        /// </summary>
        public static bool IsUnixTypeOSPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            return path.StartsWith("/") || (path.Contains('/') && !path.Contains('\\'));
        }
    }
}
