using System.Net;
using System.Net.Sockets;
using ConfigSuite.Configuration;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Grpc.Core;
using Grpc.Net.Client;
using GrpcProto.Protos;
using Kernel.Clients;
using Kernel.Helpers;
using Kernel.Security;
using Kernel.Tag;
using Xunit;

namespace Tests
{
	public class GrpcServiceTests
	{
		/// <summary>
		/// The install folder holding the certificates the build makes (bin/certs at the root of the tree).
		/// </summary>
		private static string CertificatesInstallPath()
		{
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
				foreach (string install in new[] { dir.FullName, Path.Combine(dir.FullName, "bin") })
					if (File.Exists(Path.Combine(install, "certs", "ValroVoGrpcServer.pfx")))
						return install;
			throw new FileNotFoundException("certs/ValroVoGrpcServer.pfx: build 066_GrpcServiceServices first");
		}

		/// <summary>
		/// Starts the server in-process as the runtime does, on a free port of this machine, and runs the body.
		/// </summary>
		internal static void WithServer(Action<int> body)
		{
			string oldInstallPath = Paths.InstallPath;
			int oldPort = ValroVoPorts.GrpcServerPort;
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			try
			{
				Paths.InstallPath = CertificatesInstallPath();
				ValroVoPorts.GrpcServerPort = port;
				GrpcService.Program.Main(new string[0]);
				var watch = System.Diagnostics.Stopwatch.StartNew();
				while (true)
				{
					try
					{
						using (new TcpClient("127.0.0.1", port))
							break;
					}
					catch (SocketException) when (watch.ElapsedMilliseconds < 15000)
					{
						Thread.Sleep(100);
					}
				}
				body(port);
			}
			finally
			{
				GrpcService.Program.StopServer();
				GrpcCertificateHelper.CloseGrpcChannel();
				ValroVoPorts.GrpcServerPort = oldPort;
				Paths.InstallPath = oldInstallPath;
			}
		}

		[Fact]
		public void KernelsClientsSetAndReadATagAndReadTheActiveAlarms()
		{
			try
			{
				string folder = Directory.CreateTempSubdirectory().FullName;
				Paths.Project = Path.Combine(folder, "Test.prj");
				ProjectSettingsHandler.newProjectSettings(Paths.Project);
				SecurityHandler.init();
				Assert.True(ProjectSettingsHandler.initProjectSettings(Paths.Project));
				TagManager.Reset();
				Assert.True(TagManager.CreateTag("Plant", "Level", "Integer"));
				TagManager.Reset();
				Program.IsRuntime = true;
				TagManager.Init(false, true);
				TagManager.EnableHi("Level", 10);

				WithServer(port =>
				{
					// The client the viewer's engine runs: it connects with the client certificate.
					var tags = new TagsClientEngine();
					tags.RunServers();
					try
					{
						Assert.Empty(tags.GetAllAlarmedTags(null, null, 0));
						tags.ChangeTagProperty(new Dictionary<string, object> { { "Level", 15 } });
						Assert.Equal(new[] { "15" }, tags.GetTagValues("Level", ""));
						Assert.Equal(new List<string> { "Plant/Level" }, tags.GetAllAlarmedTags(null, null, 0));
					}
					finally
					{
						tags.StopServers();
					}
				});
			}
			finally
			{
				Program.IsRuntime = false;
				TagManager.Reset();
				ProjectSettingsHandler.CloseProjectSettings(false);
			}
		}

		[Fact]
		public void ACallWithoutAClientCertificateIsRefused()
		{
			WithServer(port =>
			{
				var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = (_, _, _, _) => true };
				using var channel = GrpcChannel.ForAddress($"https://localhost:{port}", new GrpcChannelOptions { HttpHandler = handler });
				// The handshake is refused (Unavailable) or, when the client sees it complete first, the
				// connection is dropped before an answer: the call fails either way.
				Assert.Throws<RpcException>(() => new Tags.TagsClient(channel).GetTagValues(new GetTagValuesRequest { TagName = "Level" }));
			});
		}
	}
}
