using System;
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

        /// <summary>
        /// The runtime's system: this process's own, or, asked from a client, the runtime's over
        /// the helpers service.
        /// </summary>
        public static string GetRuntimeOperationalSystem(bool askRuntime)
        {
            if (askRuntime)
                return Kernel.Clients.HelpersServiceClients.GetRuntimeOperationalSystem();
            return OperatingSystem.IsWindows() ? "Windows" : OperatingSystem.IsLinux() ? "Linux" : System.Runtime.InteropServices.RuntimeInformation.OSDescription;
        }

        public static bool IsRuntimeWindows(bool askRuntime) => askRuntime ? Kernel.Clients.HelpersServiceClients.IsRuntimeWindows() : OperatingSystem.IsWindows();

        public static bool IsRuntimeLinux(bool askRuntime) => askRuntime ? Kernel.Clients.HelpersServiceClients.IsRuntimeLinux() : OperatingSystem.IsLinux();
    }
}
