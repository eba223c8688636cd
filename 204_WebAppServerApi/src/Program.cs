/*
 * Starts an ASP.NET Core web host whose port and HTTPS settings come from ConfigSuite project
 * settings. Main builds the host through CreateHostBuilder and starts it. The host is kept in a
 * static field so StopServer can stop it later. CreateHostBuilder selects Startup, gathers the
 * listen URLs and sets up a Kestrel listener. The listener's certificate source is chosen by
 * CertType. Certificate or configuration problems are logged, shown in a message box and thrown.
 */
using Kernel.Helpers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System;
using System.Net;
using WebAppServerApi;

namespace WebAppServerApi
{
    public class Program
    {
        /// <summary>
        /// Set only by Main. Until Main has built a host it stays null, and StopServer then does
        /// nothing.
        /// </summary>
        static IHost webApiHost = null;
        
        public static void Main(string[] args)
        {
            try
            {
                webApiHost = CreateHostBuilder(args).Build();
                // RunAsync starts the host and returns its task, which is not awaited here.
                // StopServer is the path that ends the host.
                webApiHost.RunAsync();
            }
            catch (Exception ex)
            {
                // Reached when building or synchronously starting the host throws. The message is
                // shown first and then logged at Error severity.
                var message = $"Failed to start the WebApi Server. Exception: {ex.Message}";
                System.Windows.MessageBox.Show(message);
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Native, message);
            }
        }

        /// <summary>
        /// Requests shutdown through StopAsync without waiting for it to finish.
        /// </summary>
        public static void StopServer()
        {
            if (webApiHost != null)
            {
                webApiHost.StopAsync();
            }
        }

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    try
                    {
                        webBuilder.UseStartup<Startup>();

                        string[] urls = new String[3];
                        if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsHttps)
                            urls[0] = $"https://localhost:{ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort}";
                        else
                            urls[0] = $"http://localhost:{ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort}";

                        // GetAccessIP is called separately in each branch, so only one DNS lookup
                        // happens for this slot.
                        if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsHttps)
                            urls[1] = $"https://{Program.GetAccessIP()}:{ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort}";
                        else
                            urls[1] = $"http://{Program.GetAccessIP()}:{ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort}";

                        // Off Windows, urls[2] stays null and UseUrls is never called.
                        if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
                        {
                            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsHttps)
                                urls[2] = $"https://{IPAddress.Any}:{ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort}";
                            else
                                urls[2] = $"http://{IPAddress.Any}:{ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort}";

                            webBuilder.UseUrls(urls);
                        }

                        webBuilder.ConfigureKestrel(options =>
                        {
                            // IPAddress.Any binds every IPv4 interface on WebPort. When IsHttps is
                            // false, the callback adds nothing, so the listener serves plain HTTP.
                            options.Listen(IPAddress.Any, ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort, listenOptions =>
                            {
                                if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsHttps)
                                {
                                    // CertType 1 expects a separate certificate file and key file.
                                    // Both paths must be non-empty before UseHttps is called.
                                    if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CertType == 1)
                                    {
                                        if (!String.IsNullOrEmpty(ConfigSuite.ProjectSettings.ProjectSettingsHandler.PathCrt))
                                        {
                                            if (!String.IsNullOrEmpty(ConfigSuite.ProjectSettings.ProjectSettingsHandler.PathKey))
                                            {
                                                listenOptions.UseHttps(ConfigSuite.ProjectSettings.ProjectSettingsHandler.PathCrt, ConfigSuite.ProjectSettings.ProjectSettingsHandler.PathKey);
                                            }
                                            else
                                            {
                                                var errorMsg = "Failed to start the WebApi Server. Please make sure the certificate is selected.";
                                                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Native, errorMsg);
                                                System.Windows.MessageBox.Show(errorMsg);
                                                // Throwing keeps this listener from serving plain
                                                // HTTP when HTTPS was chosen.
                                                throw new InvalidOperationException(errorMsg);
                                            }
                                        }
                                        else
                                        {
                                            // Reached when PathCrt is empty, whether or not
                                            // PathKey is set.
                                            var errorMsg = "Failed to start the WebApi Server. Please make sure the certificate is selected.";
                                            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Native, errorMsg);
                                            System.Windows.MessageBox.Show(errorMsg);
                                            throw new InvalidOperationException(errorMsg);
                                        }
                                    }
                                    else if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CertType == 2)
                                    {
                                        // CertType 2 loads a PFX file with its password. Only the
                                        // path is checked, so an empty password is passed through
                                        // as is.
                                        if (!String.IsNullOrEmpty(ConfigSuite.ProjectSettings.ProjectSettingsHandler.PathPfx))
                                        {
                                            listenOptions.UseHttps(ConfigSuite.ProjectSettings.ProjectSettingsHandler.PathPfx, ConfigSuite.ProjectSettings.ProjectSettingsHandler.PathPfxPassword);
                                        }
                                        else
                                        {
                                            var errorMsg = "Failed to start the WebApi Server. Please make sure the certificate is selected.";
                                            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Native, errorMsg);
                                            System.Windows.MessageBox.Show(errorMsg);
                                            throw new InvalidOperationException(errorMsg);
                                        }
                                    }
                                    else
                                    {
                                        // Any CertType other than 1 or 2 ends up here, even when
                                        // certificate paths are filled in.
                                        var errorMsg = "Failed to start the WebApi Server. Please check the configuration.";
                                        RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Native, errorMsg);
                                        System.Windows.MessageBox.Show(errorMsg);
                                        throw new InvalidOperationException(errorMsg);
                                    }
                                }
                            });
                        });
                    }
                    catch (Exception ex)
                    {
                        // Catches errors raised while registering these settings and only shows
                        // them. The listener callback runs later, when Kestrel reads its options.
                        System.Windows.MessageBox.Show("WebApi Exception:" + ex.Message);
                    }
                }
            );
        
        /// <summary>
        /// Resolves the local host name through DNS and returns the first IPv4 address in the order
        /// DNS gives them. IPv6 entries are skipped.
        /// </summary>
        private static String GetAccessIP()
        {
            var host = Dns.GetHostEntry(Dns.GetHostName());
            var ipArray = host.AddressList;
            foreach (var ip in ipArray)
            {
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }
            // Used when DNS returns no IPv4 address, so the URL still gets a loopback address.
            return "127.0.0.1";
        }

    }
}
