/*
 * Builds and runs a web host whose app setup comes from Startup, with its own URL taken from
 * project settings, and adds a Kestrel endpoint on the gRPC port that uses TLS 1.2 and requires
 * client certificates. Main builds the host, keeps it in a static field and starts it, and
 * StopServer later uses that field to ask it to shut down.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.AspNetCore.Server.Kestrel.Https;
using Microsoft.Extensions.Hosting;

namespace GrpcService
{
    public class Program
    {
        /// <summary>
        /// Null until Main has built the host, so StopServer must check it.
        /// </summary>
        private static IHost? host;

        public static void Main(string[] args)
        {
            // Lets Kestrel offer HTTP/2 on Windows 8.1, where it is otherwise turned off.
            AppContext.SetSwitch("Microsoft.AspNetCore.Server.Kestrel.EnableWindows81Http2", true);

            host = Program.CreateHostBuilder(args).Build();
            // Starts the host without waiting for it to finish.
            host.RunAsync();
        }

        public static void StopServer()
        {
            if (host != null)
                host.StopAsync().GetAwaiter();
        }

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    webBuilder.UseStartup<Startup>();
                    webBuilder.UseUrls(ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsHttps ? "https://localhost:" + ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort.ToString() : "http://localhost:" + ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort.ToString());

                    webBuilder.UseKestrel(opts =>
                    {
                        // IPAddress.Any binds every IPv4 interface on the gRPC port.
                        opts.Listen(IPAddress.Any, ConfigSuite.Configuration.ValroVoPorts.GrpcServerPort,
                            listenOptions =>
                            {
                                // Set Protocols Kestrel
                                listenOptions.Protocols = HttpProtocols.Http1AndHttp2;
                                var path = Kernel.Helpers.Paths.AppendInstallPath("certs" + Path.DirectorySeparatorChar + "ValroVoGrpcServer.pfx");
                                var httpsOptions = new HttpsConnectionAdapterOptions();
                                // A client that sends no certificate fails the TLS handshake, and
                                // any certificate that is sent is checked by
                                // ValidationClientCertificate.
                                httpsOptions.ClientCertificateMode = ClientCertificateMode.RequireCertificate;
                                httpsOptions.SslProtocols = SslProtocols.Tls12;
                                // Loading the PFX throws if the file at path is missing or the
                                // password does not match.
                                httpsOptions.ServerCertificate = new X509Certificate2(path, "<CERTIFICATE_PASSWORD>");
                                httpsOptions.ClientCertificateValidation = Kernel.Helpers.GrpcCertificateHelper.ValidationClientCertificate;
                                listenOptions.UseHttps(httpsOptions);
                            });

                    });
                });
    }
}
