using System;
using System.IO;

namespace WebAppServerApi.Helpers
{
    public class PathHelper
    {
        /// <summary>
        /// Gives the full path of a path a client posts, a relative one taken under folder (as
        /// the function library combines a relative path with the project folder), or null when
        /// the path is null or falls outside folder.
        /// </summary>
        public static string InFolder(string folder, string path)
        {
            if (path == null)
                return null;

            // The trailing separator keeps a sibling folder whose name starts with the folder's
            // name out; GetFullPath folds any ".." first. The folder itself counts as inside.
            string root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(folder)) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(root, path));

            return (fullPath + Path.DirectorySeparatorChar).StartsWith(root, StringComparison.Ordinal) ? fullPath : null;
        }
    }
}
