/*
 * Builds, starts and stops an ASP.NET Core web host whose port, scheme and HTTPS certificate come
 * from the static ProjectSettingsHandler settings. Main builds the host through CreateHostBuilder,
 * keeps it in the static _host and starts it without waiting, so StopServer can later stop that
 * same instance. CreateHostBuilder fills a list of URLs, registers Startup and, in HTTPS mode,
 * adds a Kestrel endpoint whose certificate source is chosen by CertType. GetMyIpAddress supplies
 * the machine's address for one of those URLs by a DNS lookup of the host name.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace WebAppServerApi
{
    public class Program
    {
        /// <summary>
        /// Shared by Main and StopServer; it stays null until Build succeeds, which StopServer
        /// checks.
        /// </summary>
        private static IHost _host = null;

        public static void Main(string[] args)
        {
            string sMessage;
            try
            {
                _host = CreateHostBuilder(args).Build();
                #pragma warning disable CS4014
                // RunAsync is launched without awaiting, so Main returns while the host keeps
                // running, and _host is the only handle for stopping it.
                _host.RunAsync();
                #pragma warning restore CS4014
            }
            catch (Exception ex)
            {
                sMessage = "Failed to start the WebApi Server. Exception: " + ex.Message;
                Console.WriteLine(sMessage);
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Web, sMessage);
            }
        }

        public static void StopServer()
        {
            if (_host != null)
            {
                #pragma warning disable CS4014
                // StopAsync is not awaited, so StopServer returns before shutdown finishes; before
                // Main has built the host this call does nothing.
                _host.StopAsync();
                #pragma warning restore CS4014
            }
        }

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    try
                    {
                        string[] urls = new string[3];

                        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                        {
                            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsHttps) urls[0] = $"https://localhost:{ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort}";
                            else urls[0] = $"http://localhost:{ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort}";

                            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsHttps) urls[1] = $"https://{GetMyIpAddress()}:{ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort}";
                            else urls[1] = $"http://{GetMyIpAddress()}:{ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort}";
                        }

                        if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsHttps) urls[2] = $"https://{IPAddress.Any}:{ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort}";
                        else urls[2] = $"http://{IPAddress.Any}:{ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort}";

                        webBuilder.UseStartup<Startup>();
                        // When Kestrel endpoints are set in code, as the HTTPS branch below does,
                        // Kestrel binds those and overrides these URLs, so in HTTPS mode the
                        // single Listen call decides where connections are accepted.
                        webBuilder.UseUrls(urls);

                        if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsHttps)
                        {
                            // This delegate runs later, when Kestrel's options are built at host
                            // start, so its throws are not caught by the catch at the end of this
                            // lambda.
                            webBuilder.ConfigureKestrel(options =>
                            {
                                // Binds every IPv4 interface on the same WebPort the URLs use.
                                options.Listen(IPAddress.Any, ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort, listenOptions =>
                                {
                                    string sMessage;

                                    // CertType 1 expects a separate certificate and key file,
                                    // CertType 2 a PFX with password; any other value stops the
                                    // start, as a missing file does.
                                    if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CertType == 1)
                                    {
                                        // Both the certificate path and the key path must be set;
                                        // either one empty ends with the same message.
                                        if (string.IsNullOrEmpty(ConfigSuite.ProjectSettings.ProjectSettingsHandler.PathCrt))
                                        {
                                            sMessage = "Failed to start the WebApi Server. Please make sure the certificate is selected.";
                                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Web, sMessage);
                                            Console.WriteLine(sMessage);
                                            // Throwing keeps this endpoint from serving plain
                                            // HTTP when HTTPS was requested.
                                            throw new InvalidOperationException(sMessage);
                                        }
                                        if (string.IsNullOrEmpty(ConfigSuite.ProjectSettings.ProjectSettingsHandler.PathKey))
                                        {
                                            sMessage = "Failed to start the WebApi Server. Please make sure the certificate is selected.";
                                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Web, sMessage);
                                            Console.WriteLine(sMessage);
                                            throw new InvalidOperationException(sMessage);
                                        }
                                        listenOptions.UseHttps(ConfigSuite.ProjectSettings.ProjectSettingsHandler.PathCrt, ConfigSuite.ProjectSettings.ProjectSettingsHandler.PathKey);
                                    }
                                    else if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CertType == 2)
                                    {
                                        // An empty PFX path stops the start, while the password is
                                        // passed on as it is.
                                        if (string.IsNullOrEmpty(ConfigSuite.ProjectSettings.ProjectSettingsHandler.PathPfx))
                                        {
                                            sMessage = "Failed to start the WebApi Server. Please make sure the certificate is selected.";
                                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Web, sMessage);
                                            Console.WriteLine(sMessage);
                                            throw new InvalidOperationException(sMessage);
                                        }
                                        listenOptions.UseHttps(ConfigSuite.ProjectSettings.ProjectSettingsHandler.PathPfx, ConfigSuite.ProjectSettings.ProjectSettingsHandler.PathPfxPassword);
                                    }
                                    else
                                    {
                                        sMessage = "Failed to start the WebApi Server. Please check the configuration.";
                                        Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Web, sMessage);
                                        Console.WriteLine(sMessage);
                                        throw new InvalidOperationException(sMessage);
                                    }
                                });
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error goes only to the console, and the steps after the failing one
                        // are skipped: a DNS failure in GetMyIpAddress, for example, leaves the
                        // builder without Startup or URLs while Build still goes on.
                        Console.WriteLine("WebApi Exception:" + ex.Message);
                    }
                });

        // Get Host IP Address that is used to establish a connection
        private static string GetMyIpAddress()
        {
            // Resolves this machine's own host name to its address list; a failed lookup throws
            // into the caller's catch.
            var host = Dns.GetHostEntry(Dns.GetHostName());

            IPAddress[] addresses = host.AddressList;

            for (int i = 0; i < addresses.Length; ++i)
            {
                IPAddress ip = addresses[i];

                // Returns the first IPv4 address in the order DNS lists them, skipping IPv6
                // entries.
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }

            // With no IPv4 address the loopback is used, so slot 1 then points to the same host as
            // localhost.
            return "127.0.0.1";
        }
    }
}
