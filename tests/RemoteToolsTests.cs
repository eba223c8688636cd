using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using ConfigSuite.Configuration;
using Google.Protobuf;
using Grpc.Core;
using Grpc.Net.Client;
using Kernel.Helpers;
using Kernel.License;
using Microsoft.Extensions.Hosting;
using RemoteToolsService.Protos;
using Xunit;

namespace Tests
{
	public class RemoteToolsTests
	{
		// Self-signed certificates of the kind GrpcCertificateHelper accepts, in a throwaway install folder.
		internal static void WriteCertificate(string path)
		{
			using var key = RSA.Create(2048);
			var request = new CertificateRequest("CN=Quamelin, E=info@quamelin.example", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			using var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
			File.WriteAllBytes(path, certificate.Export(X509ContentType.Pfx, "<certificate-password>"));
		}

		[Fact]
		public async Task EditorConnectsUploadsAndReadsTheLicence()
		{
			string oldInstallPath = Paths.InstallPath;
			string install = Directory.CreateTempSubdirectory().FullName;
			Directory.CreateDirectory(Path.Combine(install, "certs"));
			WriteCertificate(Path.Combine(install, "certs", "RemoteToolsService.pfx"));
			WriteCertificate(Path.Combine(install, "certs", "RemoteToolsClient.pfx"));
			Paths.InstallPath = install;
			Environment.SetEnvironmentVariable("RemoteTools_User", "editor");
			Environment.SetEnvironmentVariable("RemoteTools_Password", "secret");

			using var host = RemoteToolsService.Program.CreateHostBuilder(new[] { "--address", "127.0.0.1" }).Build();
			await host.StartAsync();
			try
			{
				var channel = GrpcCertificateHelper.CreateRemoteToolsChannel("127.0.0.1", ValroVoPorts.RemoteToolsPort);

				var target = new Target.TargetClient(channel);
				var connected = target.Connect(new ConnectRequest { User = "editor", Passsword = "secret" });
				Assert.True(connected.Status);
				Assert.Equal(ConfigSuite.Configuration.Version.JalleTixVersion, connected.RemoteVertsion);
				Assert.False(target.Connect(new ConnectRequest { User = "editor", Passsword = "wrong" }).Status);

				// A self-signed certificate of the same name and e-mail with another key is not the installed client's: refused.
				string stranger = Path.Combine(install, "stranger.pfx");
				WriteCertificate(stranger);
				var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = (_, _, _, _) => true };
				handler.ClientCertificates.Add(X509CertificateLoader.LoadPkcs12FromFile(stranger, "<certificate-password>"));
				using (var strangerChannel = GrpcChannel.ForAddress($"https://127.0.0.1:{ValroVoPorts.RemoteToolsPort}", new GrpcChannelOptions { HttpHandler = handler }))
					Assert.Throws<RpcException>(() => new Target.TargetClient(strangerChannel).Connect(new ConnectRequest { User = "editor", Passsword = "secret" }));

				// The editor sends the zipped project in chunks (2-byte length first), then an empty chunk.
				var zip = new MemoryStream();
				using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
				using (var writer = new StreamWriter(archive.CreateEntry("Demo/Demo.prj").Open()))
					writer.Write("<Project/>");
				byte[] zipBytes = zip.ToArray();
				byte[] chunk = new byte[zipBytes.Length + 2];
				chunk[0] = (byte)(zipBytes.Length >> 8);
				chunk[1] = (byte)zipBytes.Length;
				zipBytes.CopyTo(chunk, 2);

				string projects = Path.Combine(install, "Projects");
				string demo = Path.Combine(projects, "Demo");
				var project = new Project.ProjectClient(channel);
				project.UploadProject(new UploadProjectRequest { TargetPath = projects, FolderName = "Demo", ProjectBytes = ByteString.CopyFrom(chunk) });
				var uploaded = project.UploadProject(new UploadProjectRequest { TargetPath = projects, FolderName = "Demo", ProjectBytes = ByteString.CopyFrom(new byte[2]) });
				Assert.Equal(0, uploaded.Status);
				Assert.Equal(1, project.CanUpload(new CanUploadRequest { TargetPath = projects, ProjectName = "Demo" }).Status);
				// Stopping the target's runtime: none runs after the stop, which answers success (0).
				Assert.Equal(0, project.StopRemote(new StopRemoteRequest()).Status);

				project.SendFiles(new SendFilesRequest { TagetPath = demo, Files = { { "notes.txt", ByteString.CopyFromUtf8("hello") } } });

				var files = project.GetRemoteFiles(new GetRemoteFilesRequest { Files = { Path.Combine(demo, "Demo.prj"), Path.Combine(demo, "notes.txt") } }).Files;
				Assert.Equal("<Project/>", files["Demo.prj"].ToStringUtf8());
				Assert.Equal("hello", files["notes.txt"].ToStringUtf8());

				// No licence on this machine: the product's own check reports it.
				var license = new License.LicenseClient(channel);
				Assert.Equal(LicenseApi.Status.None, (LicenseApi.Status)license.GetLicenseStatus(new GetLicenseStatusRequest()).Status);
				Assert.False(license.HasLicense(new HasLicenseRequest()).HasLicense);
			}
			finally
			{
				await host.StopAsync();
				Paths.InstallPath = oldInstallPath;
				Environment.SetEnvironmentVariable("RemoteTools_User", null);
				Environment.SetEnvironmentVariable("RemoteTools_Password", null);
			}
		}

		[Fact]
		public async Task CallsAreRefusedUntilARightConnect()
		{
			string oldInstallPath = Paths.InstallPath;
			string install = Directory.CreateTempSubdirectory().FullName;
			Directory.CreateDirectory(Path.Combine(install, "certs"));
			WriteCertificate(Path.Combine(install, "certs", "RemoteToolsService.pfx"));
			WriteCertificate(Path.Combine(install, "certs", "RemoteToolsClient.pfx"));
			Paths.InstallPath = install;
			Environment.SetEnvironmentVariable("RemoteTools_User", "operator");
			Environment.SetEnvironmentVariable("RemoteTools_Password", "secret");

			using var host = RemoteToolsService.Program.CreateHostBuilder(new[] { "--address", "127.0.0.1" }).Build();
			await host.StartAsync();
			try
			{
				var channel = GrpcCertificateHelper.CreateRemoteToolsChannel("127.0.0.1", ValroVoPorts.RemoteToolsPort);
				var target = new Target.TargetClient(channel);
				var project = new Project.ProjectClient(channel);
				Assert.Equal(Grpc.Core.StatusCode.Unauthenticated, Assert.Throws<Grpc.Core.RpcException>(() => target.GetLogs(new GetLogsRequest())).StatusCode);
				Assert.False(target.Connect(new ConnectRequest { User = "operator", Passsword = "wrong" }).Status);
				Assert.Equal(Grpc.Core.StatusCode.Unauthenticated, Assert.Throws<Grpc.Core.RpcException>(() => project.GetGrpcPort(new GetGrpcPortRequest())).StatusCode);

				Assert.True(target.Connect(new ConnectRequest { User = "operator", Passsword = "secret" }).Status);
				target.GetLogs(new GetLogsRequest());
				Assert.Equal(ValroVoPorts.GrpcServerPort, project.GetGrpcPort(new GetGrpcPortRequest()).Port);
			}
			finally
			{
				await host.StopAsync();
				Paths.InstallPath = oldInstallPath;
				Environment.SetEnvironmentVariable("RemoteTools_User", null);
				Environment.SetEnvironmentVariable("RemoteTools_Password", null);
			}
		}
	}
}
