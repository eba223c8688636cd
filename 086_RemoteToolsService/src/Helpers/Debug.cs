namespace RemoteToolsService.Helpers
{
    public static class Debug
    {
        /// <summary>
        /// True while the service runs under a debugger: the runtimes it starts are then started
        /// in debug context too (IsDebugContext=true).
        /// </summary>
        public static bool IsDebugContext => System.Diagnostics.Debugger.IsAttached;
    }
}
