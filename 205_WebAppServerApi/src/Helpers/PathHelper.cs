using System.IO;
using WebAppServerApi.Controllers;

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

            // With a trailing separator the folder itself counts as inside too.
            string fullPath = Path.GetFullPath(Path.Combine(folder, path));
            return TagController.IsInsideFolder(folder, fullPath + Path.DirectorySeparatorChar) ? fullPath : null;
        }
    }
}
