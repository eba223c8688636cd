using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Ellipse = Avalonia.Controls.Shapes.Ellipse;
using Avalonia.Headless;
using Avalonia.Media;
using ConfigSuite.Internationalization;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.AppClient;
using Kernel.Helpers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using RedundancyLORVOTIX.Avalonia;
using Xunit;

namespace Tests
{
	public class RedundancyTests
	{
		// A master listener whose server status the test sets.
		class MasterListenerStub : MasterListener.MasterListenerBase
		{
			public static RedundancyHelper.StatusOfServer Status;

			public override Task<ServerStatusReply> ServerStatus(ServerStatusRequest request, ServerCallContext context)
				=> Task.FromResult(new ServerStatusReply { ServerStatus = (int)Status });
		}

		public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<Application>().UseHeadless(new AvaloniaHeadlessPlatformOptions());

		static void Call(RedundancyServerWindow window, string name, params object[] args)
			=> typeof(RedundancyServerWindow).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).Invoke(window, args);

		static void SetClient(MasterListenerClientHelper client)
			=> typeof(RedundancyServerWindow).GetField("clientLocal", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, client);

		[Fact]
		public async Task WindowShowsTheStatusTheMasterListenerReports()
		{
			string oldInstallPath = Paths.InstallPath;
			string install = Directory.CreateTempSubdirectory().FullName;
			Directory.CreateDirectory(Path.Combine(install, "certs"));
			File.Copy(Path.Combine(oldInstallPath, "Kernel.dll"), Path.Combine(install, "Kernel.dll"));
			// The listener presents the runtime's server certificate; the client loads its own.
			string pfx = Path.Combine(install, "certs", "ValroVoGrpcServer.pfx");
			RemoteToolsTests.WriteCertificate(pfx);
			RemoteToolsTests.WriteCertificate(Path.Combine(install, "certs", "ValroVoGrpcClient.pfx"));
			using var certificate = X509CertificateLoader.LoadPkcs12FromFile(pfx, "<certificate-password>");
			Paths.InstallPath = install;

			int port = TestProject.FreePort();

			var builder = WebApplication.CreateBuilder();
			builder.WebHost.ConfigureKestrel(o => o.Listen(IPAddress.Loopback, port, l => { l.Protocols = HttpProtocols.Http2; l.UseHttps(certificate); }));
			builder.Services.AddGrpc();
			await using var app = builder.Build();
			app.MapGrpcService<MasterListenerStub>();
			await app.StartAsync();

			using var session = HeadlessUnitTestSession.StartNew(typeof(RedundancyTests));
			try
			{
				await session.Dispatch(() =>
				{
					var window = new RedundancyServerWindow();
					SetClient(new MasterListenerClientHelper("127.0.0.1", port));
					window.Show();
					var flag = window.FindControl<Ellipse>("eFlag");
					var label = window.FindControl<TextBlock>("lblStatus");
					var toggle = window.FindControl<ToggleButton>("btnRunStop");

					// The poll asks the listener, the refresh shows what it answered.
					void Poll(RedundancyHelper.StatusOfServer status)
					{
						MasterListenerStub.Status = status;
						Call(window, "GetRedundancyServerStatus", new object[] { null });
						Call(window, "RefreshRedundancyState");
					}

					Poll(RedundancyHelper.StatusOfServer.Running);
					Assert.Same(Brushes.LightGreen, flag.Fill);
					Assert.Equal(StringTable.RedundancyServer_ActiveStatus, label.Text);
					Assert.Equal(StringTable.RedundancyServer_btnStop, toggle.Content);
					Assert.True(toggle.IsChecked);

					Poll(RedundancyHelper.StatusOfServer.Waiting);
					Assert.Equal(StringTable.RedundancyServer_WaitingStatus, label.Text);
					Assert.Equal(StringTable.RedundancyServer_btnStop, toggle.Content);

					Poll(RedundancyHelper.StatusOfServer.NotAvailable);
					Assert.Same(Brushes.Red, flag.Fill);
					Assert.Equal(StringTable.RedundancyServer_StoppedStatus, label.Text);
					Assert.Equal(StringTable.RedundancyServer_btnRun, toggle.Content);
					Assert.False(toggle.IsChecked);
					Assert.True(window.FindControl<TextBox>("txtProjectPath").IsEnabled);

					// No listener at all: "not available", shown as stopped.
					Poll(RedundancyHelper.StatusOfServer.Running);
					SetClient(new MasterListenerClientHelper("127.0.0.1", 1));
					Call(window, "GetRedundancyServerStatus", new object[] { null });
					Call(window, "RefreshRedundancyState");
					Assert.Same(Brushes.Red, flag.Fill);
					Assert.Equal(StringTable.RedundancyServer_StoppedStatus, label.Text);
					window.Close();
				}, CancellationToken.None);
			}
			finally
			{
				await app.StopAsync();
				Paths.InstallPath = oldInstallPath;
			}
		}
	}
}
