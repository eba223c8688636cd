using System.Net;
using System.Net.Sockets;
using ConfigSuite.Configuration;
using ConfigSuite.RuntimeConfiguration;
using Grpc.Core;
using Grpc.Net.Client;
using GrpcProto.Protos;
using Kernel.Helpers;
using Xunit;
using static Tests.TestProject;

namespace Tests
{
	public class GrpcServiceTests
	{
		/// <summary>
		/// Starts the server in-process as the runtime does, on a free port of this machine, and runs the body.
		/// </summary>
		internal static void WithServer(Action<int> body)
		{
			string oldInstallPath = Paths.InstallPath;
			int oldPort = ValroVoPorts.GrpcServerPort;
			int port = FreePort();
			try
			{
				// The install folder holding the certificates the build makes (bin/certs at the root of the tree).
				Paths.InstallPath = Path.GetDirectoryName(Path.GetDirectoryName(FindUp(Path.Combine("certs", "ValroVoGrpcServer.pfx"))));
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
				// As the Viewer's disconnect: the cached helpers client goes with the channel.
				Kernel.Clients.HelpersServiceClients.Close();
				GrpcCertificateHelper.CloseGrpcChannel();
				ValroVoPorts.GrpcServerPort = oldPort;
				Paths.InstallPath = oldInstallPath;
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

		[Fact]
		public void MainFailsWhenTheGrpcPortIsTaken()
		{
			string oldInstallPath = Paths.InstallPath;
			int oldPort = ValroVoPorts.GrpcServerPort;
			var taken = new TcpListener(IPAddress.Any, 0);
			taken.Start();
			try
			{
				Paths.InstallPath = Path.GetDirectoryName(Path.GetDirectoryName(FindUp(Path.Combine("certs", "ValroVoGrpcServer.pfx"))));
				ValroVoPorts.GrpcServerPort = ((IPEndPoint)taken.LocalEndpoint).Port;
				// The runtime must learn that its server did not start, not go on without it.
				Assert.ThrowsAny<Exception>(() => GrpcService.Program.Main(new string[0]));
			}
			finally
			{
				GrpcService.Program.StopServer();
				taken.Stop();
				ValroVoPorts.GrpcServerPort = oldPort;
				Paths.InstallPath = oldInstallPath;
			}
		}

		[Fact]
		public void AWriteThatFailsIsNotReportedAsWritten()
		{
			WithServer(port =>
			{
				// A file in a folder that does not exist cannot be written.
				string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "data.txt");
				var reply = new Files.FilesClient(GrpcCertificateHelper.CreateGrpcChannel()).Write(
					new WriteRequest { FileName = file, Contents = Google.Protobuf.ByteString.CopyFromUtf8("x") });
				Assert.False(reply.HasWritten);
			});
		}
	}
}
