/*
 * Builds and starts a generic host that runs the Startup class on Kestrel. It listens on every
 * address at the configured gRPC port, over TLS 1.2, and requires each client to present a
 * certificate. Main keeps the built host in a static field so StopServer can stop that same
 * instance later. StopServer does nothing if Main has not built the host.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using Kernel.Helpers;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.AspNetCore.Server.Kestrel.Https;
using Microsoft.Extensions.Hosting;

namespace GrpcService;

public class Program
{
    static IHost host;

    public static void Main(string[] args)
    {
        // This switch lets Kestrel offer HTTP/2 over TLS on Windows 8.1 and Server 2012 R2, and
        // gRPC needs HTTP/2.
        AppContext.SetSwitch("Microsoft.AspNetCore.Server.Kestrel.EnableWindows81Http2", true);
        host = CreateHostBuilder(args).Build();
        // Start returns once the host starts, so Main does not block. Later
        // shutdown goes through StopServer.
        host.Start();
    }

    public static void StopServer()
    {
        if(host is not null)
        {
            // The returned task is not awaited, so StopServer returns before shutdown completes.
            host.StopAsync();
        }
    }

    public static IHostBuilder CreateHostBuilder(string[] args) =>
        Host.CreateDefaultBuilder(args)
            .ConfigureWebHostDefaults(webBuilder =>
            {
                webBuilder.UseStartup<Startup>();

                // The Listen call below overrides these URLs: the web port is served by WebAppServerApi,
                // which the runtime starts in the same process.
                webBuilder.UseUrls(ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsHttps ? "https://localhost:" + ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort.ToString() : "http://localhost:" + ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort.ToString());

                webBuilder.UseKestrel(opts =>
                {
                    // The PFX file is resolved under the certs folder of the install path, using
                    // the platform's directory separator.
                    var path = Paths.AppendInstallPath(@"certs" + Path.DirectorySeparatorChar.ToString() + "ValroVoGrpcServer.pfx");

                    opts.Listen(IPAddress.Any, ConfigSuite.Configuration.ValroVoPorts.GrpcServerPort, listenOptions =>
                    {
                        // On a TLS endpoint, ALPN negotiates HTTP/2 for gRPC clients while
                        // HTTP/1.1 clients can still connect.
                        listenOptions.Protocols = HttpProtocols.Http1AndHttp2;
                        // With RequireCertificate, a handshake without a client certificate fails,
                        // and any certificate that is sent is accepted or rejected by the helper
                        // callback.
                        var httpsConnectionOptions = new HttpsConnectionAdapterOptions
                        {
                            ClientCertificateMode = ClientCertificateMode.RequireCertificate,
                            SslProtocols = SslProtocols.Tls12,
                            ClientCertificateValidation = GrpcCertificateHelper.ValidationClientCertificate,
                            ServerCertificate = new X509Certificate2(path, "<certificate-password>")
                        };

                        listenOptions.UseHttps(httpsConnectionOptions);
                    });
                });

            });
}
