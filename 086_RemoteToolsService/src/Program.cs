using System.Net;
using System.Security.Cryptography.X509Certificates;
using ConfigSuite.Configuration;
using Kernel.Helpers;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.AspNetCore.Server.Kestrel.Https;
using RemoteToolsService.Services;

namespace RemoteToolsService
{
    public class Program
    {
        public static void Main(string[] args)
        {
            CreateHostBuilder(args).Build().Run();
        }

        /// <summary>
        /// Serves the Target, Project, Redundancy and License services on RemoteToolsPort over
        /// mutual TLS: the server presents certs/RemoteToolsService.pfx and accepts only clients
        /// with the RemoteTools client certificate. "--address 127.0.0.1" limits it to one address
        /// (default: every address).
        /// </summary>
        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    webBuilder.UseKestrel((context, opts) =>
                    {
                        var address = IPAddress.Parse(context.Configuration["address"] ?? "0.0.0.0");
                        var path = Paths.AppendInstallPath("certs" + Path.DirectorySeparatorChar + "RemoteToolsService.pfx");

                        opts.Listen(address, ValroVoPorts.RemoteToolsPort, listenOptions =>
                        {
                            listenOptions.Protocols = HttpProtocols.Http2;
                            listenOptions.UseHttps(new HttpsConnectionAdapterOptions
                            {
                                ClientCertificateMode = ClientCertificateMode.RequireCertificate,
                                ClientCertificateValidation = GrpcCertificateHelper.ValidationRemoteToolsClientCertificate,
                                ServerCertificate = new X509Certificate2(path, "<certificate-password>")
                            });
                        });
                    });
                    webBuilder.ConfigureServices(services => services.AddGrpc(options =>
                    {
                        // Projects and files travel in single messages: no 4 MB limit.
                        options.MaxReceiveMessageSize = null;
                        options.MaxSendMessageSize = null;
                    }));
                    webBuilder.Configure(app =>
                    {
                        app.UseRouting();
                        app.UseEndpoints(endpoints =>
                        {
                            endpoints.MapGrpcService<TargetService>();
                            endpoints.MapGrpcService<ProjectService>();
                            endpoints.MapGrpcService<RedundancyService>();
                            endpoints.MapGrpcService<LicenseService>();
                        });
                    });
                });
    }
}
