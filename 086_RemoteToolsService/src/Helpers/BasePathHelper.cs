using Kernel.Helpers;

namespace RemoteToolsService.Helpers
{
    public static class BasePathHelper
    {
        /// <summary>
        /// The configured base path, or the install folder when none is configured.
        /// </summary>
        public static string GetBasePath(string basePath)
        {
            return string.IsNullOrEmpty(basePath) ? Paths.InstallPath : basePath;
        }
    }
}
