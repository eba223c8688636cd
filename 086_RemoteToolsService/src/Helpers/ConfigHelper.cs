using Microsoft.Extensions.Configuration;
using System;

namespace RemoteToolsService.Helpers
{
    /// <summary>
    /// Settings of the service, read from RemoteToolsService.json in the install folder; an
    /// environment variable RemoteTools_&lt;Key&gt; overrides the file. BasePath is the folder the
    /// logs go under; User and Password are what Connect checks (no User: every caller connects).
    /// </summary>
    public static class ConfigHelper
    {
        public static string BasePath { get; private set; }
        public static string User { get; private set; }
        public static string Password { get; private set; }

        public static void BuildConfig()
        {
            var config = new ConfigurationBuilder()
                .SetBasePath(AppContext.BaseDirectory)
                .AddJsonFile("RemoteToolsService.json", optional: true)
                .AddEnvironmentVariables("RemoteTools_")
                .Build();

            BasePath = config["BasePath"];
            User = config["User"];
            Password = config["Password"];
        }
    }
}
